/*
 * Holds the master tables and player records the client fetches from its server, plus local
 * settings, in one singleton that survives scene loads. Sync is the coroutine that fills it: it
 * asks SINETCMD for meta, user info and the announcement, downloads every master table only when
 * Meta.dirty is set, then requests the player's records and waits on four netsync flags. SetData
 * takes a JSON object holding a "num" count and entries under the keys "0", "1" and so on, empties
 * the collection chosen by EDataType and rebuilds it; GetData and the Dict properties read the
 * result. Update and CountDown run the AP refill timer, and its server reply returns through
 * HandleResponse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public partial class SIINFO : MonoBehaviour, INetworkResponseListener {

    /// <summary>
    /// The server version this client speaks; the Loading scene refuses play on any other.
    /// </summary>
    public const int SERVERVERSION = 5;
    /// <summary>
    /// Length in seconds of one AP refill period. HandleResponse restarts APTimeLeft at this value
    /// when the server answers with is_recount 1, and Update counts it down by Time.deltaTime until
    /// it drops below zero.
    /// </summary>
    public const float TotalAPTime = 300.0f;

    /// <summary>
    /// Selects which collection SetData rebuilds and GetData reads. The members have no explicit
    /// values, so each integer follows declaration order; inserting a member in the middle shifts
    /// every later value for anything that stores or sends these as numbers.
    /// </summary>
    public enum EDataType {
        ItemData,
        ItemInfo,
        AssetBundleData,
        AddedReward,
        BattleStage,
        DailyQuestData,
        DailyQuestInfo,
        DomainData,
        DominationData,
        EvolutionCostData,
        HorseData,
        HumanExpData,
        HumanData,
        HumanOwned,
        HumanInfo,
        MissionData,
        MissionInfo,
        MusicData,
        PowerupAddExpData,
        PowerupCostData,
        PowerupPossibilityData,
        ReinforcementFormData,
        ShopData,
        SkillData,
        SoundData,
        StageScoreData,
        StageInfo,
        PvpInfo,
        PvpEnemyInfo,
        PvpRankingInfo,
        UserExpData,
        FriendInfo,
        TipHero,
        TipString,
        PVPReward,
    };

    // 싱글턴 선언부
    private static SIINFO instance;

    // 서버에서 받아온 마스터 데이타 및 유저 데이타들은 전부 여기 저장해둔다
    // 앱내에서 사용할 메타 데이타
    private SIDEFINE.Meta meta = new SIDEFINE.Meta();
    /// <summary>
    /// Cleared at the start of Sync and set true only at its very end, so code polling SyncReady
    /// can tell that a whole sync has finished; the public setter lets other code reset it as well.
    /// </summary>
    private bool syncReady;

    /// <summary>
    /// Sync clears these four flags and then waits until all of them are true, but Sync itself
    /// never sets any of them to true; each must be set from outside Sync for the wait to end.
    /// </summary>
    public bool netsyncItemInfo;
    public bool netsyncDailyQuestInfo;
    public bool netsyncHumanInfo;
    public bool netsyncMissionInfo;

    // 서버에서 받아온 사용자 데이타
    public int CurrentStageIndex;//현재 스테이지 index.
    public SIDEFINE.BattleStageData CurrentBattleStageData = new SIDEFINE.BattleStageData(); //현재 정보
    public List<SIDEFINE.BattleEnemyData> CurrentBattleEnemyList = new List<SIDEFINE.BattleEnemyData>(); //적 List 정보.
    public float BattleMapCameraLastSize;
    public Vector3 BattleMapCameraLastPosition = Vector3.zero;
    public float PvpMapCameraLastSize;
    public Vector3 PvpMapCameraLastPosition = Vector3.zero;

    public bool IsGivingCashForStageClear;

    
    public bool IsUnified;//로그인 주체.
    public int IsAPByCash;//현재 AP 상태
    /// <summary>
    /// Seconds left until the next AP point. Any value above zero makes Update call CountDown every
    /// frame; exactly zero halts the countdown.
    /// </summary>
    public float APTimeLeft;//AP리필남은 시간.
    public string Announcement;//Notice
    public bool isAnnouncementShown = false;
    
    public int isNewbee;

    /// <summary>
    /// Defaults used when PlayerPrefs holds no saved value; Awake overwrites each one only if its
    /// key exists.
    /// </summary>
    public float bgmVolume = 1.0f;
    public float effectVolume = 1.0f;
    public bool isVibrate = true;
    public bool isAutoItem = true;//장수 strengthen 아이템 자동 사용

    /// <summary>
    /// Created lazily by the UserInfo getter, so reading UserInfo never returns null.
    /// </summary>
    private SIDEFINE.UserInfo userInfo;
    private List<SIDEFINE.RankingInfo> rankingInfo = new List<SIDEFINE.RankingInfo>();
    private List<SIDEFINE.MailItem> mailItemList = new List<SIDEFINE.MailItem>();
    
    /// <summary>
    /// Keyed by the facebook_id string rather than an int, which is why it has its own
    /// GetFriendInfo lookup instead of a case in GetData.
    /// </summary>
    private Dictionary<string, SIDEFINE.FriendInfo> dictFriendInfo = new Dictionary<string, SIDEFINE.FriendInfo>();

    // 서버 데이타 저장용
    private Dictionary<int, SIDEFINE.ItemData> dictItemData = new Dictionary<int, SIDEFINE.ItemData>();
    private Dictionary<int, SIDEFINE.ItemInfo> dictItemInfo = new Dictionary<int, SIDEFINE.ItemInfo>();
    /// <summary>
    /// Unlike the other collections, SetData never clears this one; it updates entries whose id
    /// already exists and adds new ones, so ids absent from a later response remain.
    /// </summary>
    private Dictionary<int, SIDEFINE.AssetBundleData> dictAssetBundleData = new Dictionary<int, SIDEFINE.AssetBundleData>();
    private Dictionary<int, SIDEFINE.AddedRewardData> dictAddedRewardData = new Dictionary<int, SIDEFINE.AddedRewardData>();
    private Dictionary<int, SIDEFINE.BattleStageData> dictBattleStageData = new Dictionary<int, SIDEFINE.BattleStageData>();
    private Dictionary<int, SIDEFINE.DailyQuestData> dictDailyQuestData = new Dictionary<int, SIDEFINE.DailyQuestData>();
    private Dictionary<int, SIDEFINE.DailyQuestInfo> dictDailyQuestInfo = new Dictionary<int, SIDEFINE.DailyQuestInfo>();
    private Dictionary<int, SIDEFINE.DomainData> dictDomainData = new Dictionary<int, SIDEFINE.DomainData>();
    private Dictionary<int, SIDEFINE.DominationData> dictDominationData = new Dictionary<int, SIDEFINE.DominationData>();
    private Dictionary<int, SIDEFINE.EvolutionCostData> dictEvolutionCostData = new Dictionary<int, SIDEFINE.EvolutionCostData>();
    private Dictionary<int, SIDEFINE.HorseData> dictHorseData = new Dictionary<int, SIDEFINE.HorseData>();
    /// <summary>
    /// Keyed by level, not by an id field.
    /// </summary>
    private Dictionary<int, SIDEFINE.HumanExpData> dictHumanExpData = new Dictionary<int, SIDEFINE.HumanExpData>();
    private Dictionary<int, SIDEFINE.HumanData> dictHumanData = new Dictionary<int, SIDEFINE.HumanData>();
    private Dictionary<int, SIDEFINE.HumanOwned> dictHumanOwned = new Dictionary<int, SIDEFINE.HumanOwned>();
    /// <summary>
    /// Keyed by each record's own id, not by human_id; ContainHumanInfo has to scan values to find
    /// a human_id.
    /// </summary>
    private Dictionary<int, SIDEFINE.HumanInfo> dictHumanInfo = new Dictionary<int, SIDEFINE.HumanInfo>();
    private Dictionary<int, SIDEFINE.MissionData> dictMissionData = new Dictionary<int, SIDEFINE.MissionData>();
    private Dictionary<int, SIDEFINE.MissionInfo> dictMissionInfo = new Dictionary<int, SIDEFINE.MissionInfo>();
    private Dictionary<int, SIDEFINE.MusicData> dictMusicData = new Dictionary<int, SIDEFINE.MusicData>();
    private Dictionary<int, SIDEFINE.PowerupAddExpData> dictPowerupAddExpData = new Dictionary<int, SIDEFINE.PowerupAddExpData>();
    private Dictionary<int, SIDEFINE.PowerupCostData> dictPowerupCostData = new Dictionary<int, SIDEFINE.PowerupCostData>();
    private Dictionary<int, SIDEFINE.PowerupPossibilityData> dictPowerupPossibilityData = new Dictionary<int, SIDEFINE.PowerupPossibilityData>();
    /// <summary>
    /// Keyed by grade, not by an id field.
    /// </summary>
    private Dictionary<int, SIDEFINE.ReinforcementFormData> dictReinforcementFormData = new Dictionary<int, SIDEFINE.ReinforcementFormData>();
    private Dictionary<int, SIDEFINE.ShopData> dictShopData = new Dictionary<int, SIDEFINE.ShopData>();
    private Dictionary<int, SIDEFINE.SkillData> dictSkillData = new Dictionary<int, SIDEFINE.SkillData>();
    private Dictionary<int, SIDEFINE.SoundData> dictSoundData = new Dictionary<int, SIDEFINE.SoundData>();
    private Dictionary<int, SIDEFINE.StageScoreData> dictStageScoreData = new Dictionary<int, SIDEFINE.StageScoreData>();
    private Dictionary<int, SIDEFINE.StageInfo> dictStageInfo = new Dictionary<int, SIDEFINE.StageInfo>();


    /// <summary>
    /// Keyed by level, not by an id field.
    /// </summary>
    private Dictionary<int, SIDEFINE.UserExpData> dictUserExpData = new Dictionary<int, SIDEFINE.UserExpData>();

    private Dictionary<int, SIDEFINE.TipHeroData> dictTipHeroData = new Dictionary<int, SIDEFINE.TipHeroData>();
    private Dictionary<int, SIDEFINE.TipStringData> dictTipStringData = new Dictionary<int, SIDEFINE.TipStringData>();

    private Dictionary<int, SIDEFINE.PVPRewardData> dictPvpRewardData = new Dictionary<int, SIDEFINE.PVPRewardData>();


    //PVP
    public List<SIDEFINE.PvpInfo> ListPvpInfo = new List<SIDEFINE.PvpInfo>();
    /// <summary>
    /// These PVP lists are appended in response order by SetData and have no case in GetData, so
    /// they are read directly through these public fields.
    /// </summary>
    public List<SIDEFINE.PvpEnemyInfo> ListPvpEnemyInfo = new List<SIDEFINE.PvpEnemyInfo>();
    public List<SIDEFINE.PvpRankingInfo> ListPvpRankingInfo = new List<SIDEFINE.PvpRankingInfo>();

    public int CurrentPvpStageIndex;//현재 스테이지 index.
    public int CurrentPvpEnemyID;//현재 Pvp Current Player ID
    public SIDEFINE.PvpMyInfo PvpMyInfo = new SIDEFINE.PvpMyInfo();//내정보.
    public SIDEFINE.PvpEnemyTeam PvpEnemyTeam = new SIDEFINE.PvpEnemyTeam();
    public bool IsPvp;//PVP 하고 있는 지?



    /// <summary>
    /// Receives replies to requests that passed this object as listener, such as the do_update_ap
    /// call in CountDown. Only the "do_update_ap" command is acted on; any other cmd falls through
    /// the switch and changes nothing.
    /// </summary>
    void INetworkResponseListener.HandleResponse(INetworkResponse response)
    {
        int code = response.GetCODE();
        string cmd = response.GetCMD();
        string msg = response.GetMSG();
        // The as cast gives null when the payload is not JsonData; the do_update_ap branch indexes
        // it directly, so that branch depends on the reply carrying ap_num, ap_by_cash_num and
        // is_recount.
        JsonData data = response.GetData() as JsonData;
        ENetworkResponseType type = response.GetValid();

        switch (cmd)
        {
            case "do_update_ap":
                SIUI.Instance.CloseWaitingTimer();
                int ap_num = (int)data["ap_num"];
                int ap_by_cash_num = (int)data["ap_by_cash_num"];
                int isRecount = (int)data["is_recount"];
                // is_recount 1 starts another full period so Update keeps counting; any other
                // value sets APTimeLeft to 0, which stops Update from calling CountDown until
                // something sets it above zero again. Example: reply with is_recount 1 gives 300.0
                // and counting resumes; is_recount 0 gives 0.0 and the timer stays idle.
                if (isRecount == 1) {
                    //최대 충전 갯수.
                    APTimeLeft = SIINFO.TotalAPTime;
                }
                else { 
                    APTimeLeft = 0.0f;
                
                }
                // Written through the singleton rather than this; both are the same object once
                // Awake has run.
                Instance.UserInfo.ap = ap_num;
                Instance.UserInfo.ap_by_cash = ap_by_cash_num;

                // Refreshes the top menu so the new AP values show at once.
                SIUI.Instance.TopMenuResetInfo();
                break;

        }
    }


    // 인스턴스 호출
    public static SIINFO Instance
    {
        // Returns whatever Awake stored last: null before any SIINFO has woken, and if a second
        // SIINFO wakes it replaces the first as the instance.
        get
        {
            return instance;
        }
    }

    // Use this for initialization
    void Awake()
    {

        instance = this;

        // Keeps the object alive across scene loads, so the cached tables, settings and AP timer
        // outlive the scene that created it.
        DontDestroyOnLoad(this);


        // Each setting is read only when its key exists, so a first launch keeps the field
        // defaults.
        if (PlayerPrefs.HasKey("BGM_VOL"))
        {
            bgmVolume = PlayerPrefs.GetFloat("BGM_VOL");
        }
        if (PlayerPrefs.HasKey("EFFECT_VOL"))
        {
            effectVolume = PlayerPrefs.GetFloat("EFFECT_VOL");
        }
        if (PlayerPrefs.HasKey("VIBRATE"))
        {
            int vib = PlayerPrefs.GetInt("VIBRATE");
            // Stored as an int: 0 means off and any other value means on.
            if (vib == 0)
            {
                // 진동 OFF
                isVibrate = false;
            }
            else
            {
                // 진동 ON
                isVibrate = true;
            }
        }

        if (PlayerPrefs.HasKey("AUTOITEM"))
        {
            int autoItem = PlayerPrefs.GetInt("AUTOITEM");
            // Same int encoding as VIBRATE: 0 turns automatic item use off, any other value turns
            // it on.
            if (autoItem == 0)
            {
                // 장수 자동 강화 OFF
                isAutoItem = false;
            }
            else
            {
                // 장수 자동 강화 ON
                isAutoItem = true;
            }
        }
    }


    // 메타 데이타 리턴
    public SIDEFINE.Meta Meta
    {
        get
        {
            return meta;
        }
    }

    public bool SyncReady
    {
        get
        {
            return syncReady;
        }

        set
        {
            syncReady = value;
        }
    }

    // 서버 데이타와 싱크
    public IEnumerator Sync(bool verbose = true)
    {
        // Clearing the ready flag first lets code polling SyncReady see that a new sync is under
        // way.
        syncReady = false;

        // 싱크 작업에 들어간다. 싱크 작업이 복잡해지면 순서를 따로 강제해야 할수도 있다.

        // 초기화
        netsyncItemInfo = false;
        // The flags are reset before any request is made, so a true left over from an earlier sync
        // cannot end the wait loop below early.
        netsyncDailyQuestInfo = false;
        netsyncHumanInfo = false;
        netsyncMissionInfo = false;

        // 메타 데이타 싱크 작업
        yield return StartCoroutine(SINETCMD.Instance.show_meta(null));
        // Requests run one at a time: yield return on StartCoroutine suspends Sync until that
        // request coroutine ends before the next starts. User info is requested with UserInfo.id,
        // so that id must already be set before Sync is started; show_meta has already finished by
        // the time the Meta.dirty test below runs.
        yield return StartCoroutine(SINETCMD.Instance.show_userinfo(null, SIINFO.Instance.UserInfo.id));
        yield return StartCoroutine(SINETCMD.Instance.show_announcement(null));

        // Master tables are downloaded only when Meta.dirty is true, and the flag is cleared only
        // after every list and the asset bundle sync have finished; if Sync stops partway through
        // this block, dirty stays true and the next Sync downloads all of them again.
        if (Meta.dirty == true)
        {
            yield return StartCoroutine(SINETCMD.Instance.list_itemdata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_added_rewarddata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_battle_stagedata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_daily_questdata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_domaindata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_evolution_costdata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_horsedata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_human_expdata(null));
            Debug.Log("LANGUAGE"+(int)SILANGUAGE.Instance.lang);
            // The human table is requested with the current language passed as an int, and because
            // it sits inside the dirty block, a later language change reaches this table only when
            // Meta.dirty is true again.
            yield return StartCoroutine(SINETCMD.Instance.list_humandata(null, (int)SILANGUAGE.Instance.lang));
            yield return StartCoroutine(SINETCMD.Instance.list_missiondata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_musicdata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_powerup_add_expdata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_powerup_costdata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_powerup_possibilitydata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_reinforcement_formdata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_shopdata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_skilldata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_sounddata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_stage_scoredata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_user_expdata(null));
            yield return StartCoroutine(SINETCMD.Instance.list_tip_hero(null));
            yield return StartCoroutine(SINETCMD.Instance.list_tip_string(null));
            yield return StartCoroutine(SINETCMD.Instance.list_pvp_reward(null));
            // Asset bundles sync last, after every table, and receive the verbose flag given to
            // Sync.
            yield return StartCoroutine(SIABM.Instance.Sync(verbose)); // 에셋번들

            Meta.dirty = false;
        }

        // 유저 데이타 싱크 작업
        yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
        yield return StartCoroutine(SINETCMD.Instance.list_daily_questinfo(null, SIINFO.Instance.UserInfo.id));
        yield return StartCoroutine(SINETCMD.Instance.list_humaninfo(null, SIINFO.Instance.UserInfo.id));
        yield return StartCoroutine(SINETCMD.Instance.list_human_owned(null, SIINFO.Instance.UserInfo.id));
        yield return StartCoroutine(SINETCMD.Instance.list_missioninfo(null, SIINFO.Instance.UserInfo.id));

        // Polls once per frame until all four netsync flags are true. The request coroutines above
        // having ended does not exit this loop on its own; if any flag stays false, Sync never
        // reaches the line that sets syncReady.
        while (true)
        {
            if ((netsyncItemInfo == true) && (netsyncDailyQuestInfo == true) && (netsyncHumanInfo == true) && (netsyncMissionInfo == true))
            {
                break;
            }

            yield return null;
        }

        // 끝나면 체크해둔다
        syncReady = true;
    }

    /// <summary>
    /// Creates the record on first read, so callers can write fields such as ap or id before any
    /// server data arrives.
    /// </summary>
    public SIDEFINE.UserInfo UserInfo
    {
        get
        {
            if (userInfo == null)
            {
                userInfo = new SIDEFINE.UserInfo();
            }

            return userInfo;
        }
    }

    public List<SIDEFINE.RankingInfo> RankingInfo
    {
        get
        {
            return rankingInfo;
        }
    }

    public List<SIDEFINE.MailItem> MailItemList
    {
        get
        {
            return mailItemList;
        }
    }

    public Dictionary<string, SIDEFINE.FriendInfo> DictFriendInfo
    {
        get
        {
            return dictFriendInfo;
        }
    }

    public Dictionary<int, SIDEFINE.ItemData> DictItemData
    {
        get
        {
            return dictItemData;
        }
    }

    public Dictionary<int, SIDEFINE.ItemInfo> DictItemInfo
    {
        get
        {
            return dictItemInfo;
        }
    }

    public Dictionary<int, SIDEFINE.AssetBundleData> DictAssetBundleData
    {
        get
        {
            return dictAssetBundleData;
        }
    }

    public Dictionary<int, SIDEFINE.AddedRewardData> DictAddedRewardData
    {
        get
        {
            return dictAddedRewardData;
        }
    }

    public Dictionary<int, SIDEFINE.BattleStageData> DictBattleStageData
    {
        get
        {
            return dictBattleStageData;
        }
    }

    public Dictionary<int, SIDEFINE.DailyQuestData> DictDailyQuestData
    {
        get
        {
            return dictDailyQuestData;
        }
    }

    public Dictionary<int, SIDEFINE.DailyQuestInfo> DictDailyQuestInfo
    {
        get
        {
            return dictDailyQuestInfo;
        }
    }

    public Dictionary<int, SIDEFINE.DomainData> DictDomainData
    {
        get
        {
            return dictDomainData;
        }
    }

    public Dictionary<int, SIDEFINE.DominationData> DictDominationData
    {
        get
        {
            return dictDominationData;
        }
    }

    public Dictionary<int, SIDEFINE.EvolutionCostData> DictEvolutionCostData
    {
        get
        {
            return dictEvolutionCostData;
        }
    }

    public Dictionary<int, SIDEFINE.HorseData> DictHorseData
    {
        get
        {
            return dictHorseData;
        }
    }

    public Dictionary<int, SIDEFINE.HumanExpData> DictHumanExpData
    {
        get
        {
            return dictHumanExpData;
        }
    }

    public Dictionary<int, SIDEFINE.HumanData> DictHumanData
    {
        get
        {
            return dictHumanData;
        }
    }

    public Dictionary<int, SIDEFINE.HumanOwned> DictHumanOwned
    {
        get
        {
            return dictHumanOwned;
        }
    }

    public Dictionary<int, SIDEFINE.HumanInfo> DictHumanInfo
    {
        get
        {
            return dictHumanInfo;
        }
    }

    public Dictionary<int, SIDEFINE.MissionData> DictMissionData
    {
        get
        {
            return dictMissionData;
        }
    }

    public Dictionary<int, SIDEFINE.MissionInfo> DictMissionInfo
    {
        get
        {
            return dictMissionInfo;
        }
    }

    public Dictionary<int, SIDEFINE.MusicData> DictMusicData
    {
        get
        {
            return dictMusicData;
        }
    }

    public Dictionary<int, SIDEFINE.PowerupAddExpData> DictPowerupAddExpData
    {
        get
        {
            return dictPowerupAddExpData;
        }
    }

    public Dictionary<int, SIDEFINE.PowerupCostData> DictPowerupCostData
    {
        get
        {
            return dictPowerupCostData;
        }
    }

    public Dictionary<int, SIDEFINE.PowerupPossibilityData> DictPowerupPossibilityData
    {
        get
        {
            return dictPowerupPossibilityData;
        }
    }

    public Dictionary<int, SIDEFINE.ReinforcementFormData> DictReinforcementFormData
    {
        get
        {
            return dictReinforcementFormData;
        }
    }

    public Dictionary<int, SIDEFINE.ShopData> DictShopData
    {
        get
        {
            return dictShopData;
        }
    }

    public Dictionary<int, SIDEFINE.SkillData> DictSkillData
    {
        get
        {
            return dictSkillData;
        }
    }

    public Dictionary<int, SIDEFINE.SoundData> DictSoundData
    {
        get
        {
            return dictSoundData;
        }
    }

    public Dictionary<int, SIDEFINE.StageScoreData> DictStageScoreData
    {
        get
        {
            return dictStageScoreData;
        }
    }

    public Dictionary<int, SIDEFINE.StageInfo> DictStageInfo
    {
        get
        {
            return dictStageInfo;
        }
    }

    public Dictionary<int, SIDEFINE.UserExpData> DictUserExpData
    {
        get
        {
            return dictUserExpData;
        }
    }

    public Dictionary<int, SIDEFINE.TipHeroData> DictTipHeroData
    {
        get
        {
            return dictTipHeroData;
        }
    }

    public Dictionary<int, SIDEFINE.TipStringData> DictTipStringData
    {
        get
        {
            return dictTipStringData;
        }
    }

    public Dictionary<int, SIDEFINE.PVPRewardData> DictPvpRewardData
    {
        get
        {
            return dictPvpRewardData;
        }
    }

    /// <summary>
    /// Counts HumanOwned entries whose owned value is non-zero; entries with owned 0 exist in the
    /// table but are not counted. Returns 0 when the table is empty.
    /// </summary>
    public int GetOwnedHumanNum()
    {
        int total = 0;
        foreach (KeyValuePair<int, SIDEFINE.HumanOwned> pair in SIINFO.Instance.DictHumanOwned)
        {
            if (pair.Value.owned != 0)
            {
                total++;
            }
        }
        return total;
    }

    /// <summary>
    /// Same count restricted to one grade, reading each human's grade from HumanData by the
    /// HumanOwned id, so HumanData must be loaded first. Example: entries id 3 (grade 2, owned 1),
    /// id 5 (grade 2, owned 0) and id 7 (grade 3, owned 1) give 1 for grade 2.
    /// </summary>
    public int GetOwnedHumanNum(int grade)
    {
        int total = 0;
        foreach (KeyValuePair< int, SIDEFINE.HumanOwned> pair in SIINFO.Instance.DictHumanOwned)
        {
            SIDEFINE.HumanData hd = GetData(SIINFO.EDataType.HumanData, pair.Value.id) as SIDEFINE.HumanData;
            if ((pair.Value.owned != 0) && (hd.grade == grade))
            {
                total ++;
            }
        }

        return total;
    }

    /// <summary>
    /// Rebuilds the ranking list from an object holding num and entries keyed "0" to num-1, sorts
    /// it, then numbers ranks from 1.
    /// </summary>
    public void SetRankingData(JsonData data)
    {
        // 서버에서 받아온 데이타로 실제 게임 데이타를 생성한다
        rankingInfo.Clear();

        int num = (int)data["num"];
        SIDEFINE.RankingInfo info;
        for (int i = 0; i < num; i++)
        {
            info = new SIDEFINE.RankingInfo();
            info.SetData(data["" + i]);
            rankingInfo.Add(info);
        }


        // desc true puts the highest score first and breaks ties by name in ascending CompareTo
        // order. Example: (80, "b"), (50, "c"), (80, "a") become (80, "a"), (80, "b"), (50, "c").
        sortOnScore sortObj = new sortOnScore(true);
        rankingInfo.Sort(sortObj);

        // Ranks follow list position alone, so equal scores still get distinct ranks: the example
        // above yields 1, 2 and 3.
        for(int i=0; i<rankingInfo.Count; i++)
        {
            rankingInfo[i].rank = i+1;
        }
    }


    /// <summary>
    /// Rebuilds the mail list with the same num and index layout as the rankings, sorts it by id
    /// and refreshes the top menu afterwards.
    /// </summary>
    public void SetMailItemListData(JsonData data)
    {
        // 서버에서 받아온 데이타로 실제 게임 데이타를 생성한다
        mailItemList.Clear();

        int num = (int)data["num"];
        SIDEFINE.MailItem info;
        for (int i = 0; i < num; i++)
        {
            info = new SIDEFINE.MailItem();
            info.SetData(data["" + i]);
            mailItemList.Add(info);
        }


        // With desc false sortOnID returns a positive value when a.id > b.id, so smaller ids come
        // first: ids 9, 2, 5 end as 2, 5, 9.
        sortOnID sortObj = new sortOnID(false);
        mailItemList.Sort(sortObj);

        SIUI.Instance.TopMenuResetInfo();
    }


    
    public void SetMyPvpInfo(JsonData data)
    {
        // The whole response object is handed to PvpMyInfo, which parses it itself; unlike
        // SetData, no collection is cleared here.
        PvpMyInfo.SetData(data);
    }


    public void SetPvpEnemyTeam(JsonData data)
    {
        // Passes the full response to PvpEnemyTeam for parsing, replacing nothing else in this
        // class.
        PvpEnemyTeam.SetData(data);
    }

    /// <summary>
    /// Replaces the one collection chosen by type with the records in data. The first switch
    /// empties the target and the loop then parses data["0"] through data[num-1] into new objects;
    /// with num 3 the keys read are "0", "1" and "2", and with num 0 the collection is left empty.
    /// </summary>
    public void SetData(SIINFO.EDataType type, JsonData data)
    {
        switch (type)
        {
            case EDataType.ItemData:
                dictItemData.Clear();
                break;
            case EDataType.ItemInfo:
                dictItemInfo.Clear();
                break;
            // Asset bundle records are merged rather than replaced, so this case deliberately
            // clears nothing.
            case EDataType.AssetBundleData:
                break;
            case EDataType.AddedReward:
                // Cleared through the property, which returns the same dictionary as the backing
                // field.
                DictAddedRewardData.Clear();
                break;
            case EDataType.BattleStage:
                DictBattleStageData.Clear();
                break;
            case EDataType.DailyQuestData:
                dictDailyQuestData.Clear();
                break;
            case EDataType.DailyQuestInfo:
                dictDailyQuestInfo.Clear();
                break;
            case EDataType.DomainData:
                dictDomainData.Clear();
                break;
            case EDataType.DominationData:
                dictDominationData.Clear();
                break;
            case EDataType.EvolutionCostData:
                dictEvolutionCostData.Clear();
                break;
            case EDataType.HorseData:
                dictHorseData.Clear();
                break;
            case EDataType.HumanExpData:
                dictHumanExpData.Clear();
                break;
            case EDataType.HumanData:
                dictHumanData.Clear();
                break;
            case EDataType.HumanOwned:
                dictHumanOwned.Clear();
                break;
            case EDataType.HumanInfo:
                dictHumanInfo.Clear();
                break;
            case EDataType.MissionData:
                dictMissionData.Clear();
                break;
            case EDataType.MissionInfo:
                dictMissionInfo.Clear();
                break;
            case EDataType.MusicData:
                dictMusicData.Clear();
                break;
            case EDataType.PowerupAddExpData:
                dictPowerupAddExpData.Clear();
                break;
            case EDataType.PowerupCostData:
                dictPowerupCostData.Clear();
                break;
            case EDataType.PowerupPossibilityData:
                dictPowerupPossibilityData.Clear();
                break;
            case EDataType.ReinforcementFormData:
                dictReinforcementFormData.Clear();
                break;
            case EDataType.ShopData:
                dictShopData.Clear();
                break;
            case EDataType.SkillData:
                dictSkillData.Clear();
                break;
            case EDataType.SoundData:
                dictSoundData.Clear();
                break;
            case EDataType.StageScoreData:
                dictStageScoreData.Clear();
                break;
            case EDataType.StageInfo:
                dictStageInfo.Clear();
                break;


            case EDataType.PvpInfo:
                ListPvpInfo.Clear();
                break;



            case EDataType.PvpEnemyInfo:
                ListPvpEnemyInfo.Clear();
                break;
            case EDataType.PvpRankingInfo:
                ListPvpRankingInfo.Clear();
                break;


            case EDataType.UserExpData:
                dictUserExpData.Clear();
                break;
            case EDataType.FriendInfo:
                dictFriendInfo.Clear();
                break;

            case EDataType.TipHero:
                dictTipHeroData.Clear();
                break;
            case EDataType.TipString:
                dictTipStringData.Clear();
                break;

            case EDataType.PVPReward:
                dictPvpRewardData.Clear();
                break;

            default:
                break;
        }


        // 서버에서 받아온 데이타로 실제 게임 데이타를 생성한다
        int num = (int)data["num"];
        // Dictionary.Add throws ArgumentException on a repeated key, so an id appearing twice in
        // one response stops the rebuild partway, with the earlier entries already added and the
        // cleared data gone.
        for (int i = 0; i < num; i++)
        {
            switch (type)
            {
                case EDataType.ItemData:
                    {
                        SIDEFINE.ItemData info = new SIDEFINE.ItemData();
                        info.SetData(data["" + i]);
                        dictItemData.Add(info.id, info);
                    }
                    break;
                case EDataType.ItemInfo:
                    {
                        SIDEFINE.ItemInfo info = new SIDEFINE.ItemInfo();
                        info.SetData(data["" + i]);
                        dictItemInfo.Add(info.id, info);
                    }
                    break;
                case EDataType.AssetBundleData:
                    {
                        // The id is read straight from the JSON first so an existing record can be
                        // found before a new object is built.
                        int id = (int)data["" + i]["id"];
                        if (dictAssetBundleData.ContainsKey(id) == true)
                        {
                            // Updating the stored object in place keeps any reference other code
                            // already holds to it pointing at current data.
                            dictAssetBundleData[id].SetData(data["" + i]);
                        }
                        else
                        {
                            SIDEFINE.AssetBundleData info = new SIDEFINE.AssetBundleData();
                            info.SetData(data["" + i]);
                            dictAssetBundleData.Add(id, info);
                        }
                    }
                    break;
                case EDataType.AddedReward:
                    {
                        SIDEFINE.AddedRewardData info = new SIDEFINE.AddedRewardData();
                        info.SetData(data["" + i]);
                        DictAddedRewardData.Add(info.id, info);
                    }
                    break;
                case EDataType.BattleStage:
                    {
                        SIDEFINE.BattleStageData info = new SIDEFINE.BattleStageData();
                        info.SetData(data["" + i]);
                        DictBattleStageData.Add(info.id, info);
                    }
                    break;
                case EDataType.DailyQuestData:
                    {
                        SIDEFINE.DailyQuestData info = new SIDEFINE.DailyQuestData();
                        info.SetData(data["" + i]);
                        dictDailyQuestData.Add(info.id, info);
                    }
                    break;
                case EDataType.DailyQuestInfo:
                    {
                        SIDEFINE.DailyQuestInfo info = new SIDEFINE.DailyQuestInfo();
                        info.SetData(data["" + i]);
                        dictDailyQuestInfo.Add(info.id, info);
                    }
                    break;
                case EDataType.DomainData:
                    {
                        SIDEFINE.DomainData info = new SIDEFINE.DomainData();
                        info.SetData(data["" + i]);
                        dictDomainData.Add(info.id, info);
                    }
                    break;
                case EDataType.DominationData:
                    {
                        SIDEFINE.DominationData info = new SIDEFINE.DominationData();
                        info.SetData(data["" + i]);
                        dictDominationData.Add(info.id, info);
                    }
                    break;
                case EDataType.EvolutionCostData:
                    {
                        SIDEFINE.EvolutionCostData info = new SIDEFINE.EvolutionCostData();
                        info.SetData(data["" + i]);
                        dictEvolutionCostData.Add(info.id, info);
                    }
                    break;
                case EDataType.HorseData:
                    {
                        SIDEFINE.HorseData info = new SIDEFINE.HorseData();
                        info.SetData(data["" + i]);
                        dictHorseData.Add(info.id, info);
                    }
                    break;
                case EDataType.HumanExpData:
                    {
                        SIDEFINE.HumanExpData info = new SIDEFINE.HumanExpData();
                        info.SetData(data["" + i]);
                        // Keyed by level, so GetData(HumanExpData, n) looks up level n.
                        dictHumanExpData.Add(info.level, info);
                    }
                    break;
                case EDataType.HumanData:
                    {
                        SIDEFINE.HumanData info = new SIDEFINE.HumanData();
                        info.SetData(data["" + i]);
                        dictHumanData.Add(info.id, info);
                    }
                    break;
                case EDataType.HumanOwned:
                    {
                        SIDEFINE.HumanOwned info = new SIDEFINE.HumanOwned();
                        info.SetData(data["" + i]);
                        dictHumanOwned.Add(info.id, info);
                    }
                    break;
                case EDataType.HumanInfo:
                    {
                        SIDEFINE.HumanInfo info = new SIDEFINE.HumanInfo();
                        info.SetData(data["" + i]);
                        dictHumanInfo.Add(info.id, info);
                    }
                    break;
                case EDataType.MissionData:
                    {
                        SIDEFINE.MissionData info = new SIDEFINE.MissionData();
                        info.SetData(data["" + i]);
                        dictMissionData.Add(info.id, info);
                    }
                    break;
                case EDataType.MissionInfo:
                    {
                        SIDEFINE.MissionInfo info = new SIDEFINE.MissionInfo();
                        info.SetData(data["" + i]);
                        dictMissionInfo.Add(info.id, info);
                    }
                    break;
                case EDataType.MusicData:
                    {
                        SIDEFINE.MusicData info = new SIDEFINE.MusicData();
                        info.SetData(data["" + i]);
                        dictMusicData.Add(info.id, info);
                    }
                    break;
                case EDataType.PowerupAddExpData:
                    {
                        SIDEFINE.PowerupAddExpData info = new SIDEFINE.PowerupAddExpData();
                        info.SetData(data["" + i]);
                        dictPowerupAddExpData.Add(info.id, info);
                    }
                    break;
                case EDataType.PowerupCostData:
                    {
                        SIDEFINE.PowerupCostData info = new SIDEFINE.PowerupCostData();
                        info.SetData(data["" + i]);
                        dictPowerupCostData.Add(info.id, info);
                    }
                    break;
                case EDataType.PowerupPossibilityData:
                    {
                        SIDEFINE.PowerupPossibilityData info = new SIDEFINE.PowerupPossibilityData();
                        info.SetData(data["" + i]);
                        dictPowerupPossibilityData.Add(info.id, info);
                    }
                    break;
                case EDataType.ReinforcementFormData:
                    {
                        SIDEFINE.ReinforcementFormData info = new SIDEFINE.ReinforcementFormData();
                        info.SetData(data["" + i]);
                        // Keyed by grade, so GetData(ReinforcementFormData, n) looks up grade n.
                        dictReinforcementFormData.Add(info.grade, info);
                    }
                    break;
                case EDataType.ShopData:
                    {
                        SIDEFINE.ShopData info = new SIDEFINE.ShopData();
                        info.SetData(data["" + i]);
                        dictShopData.Add(info.id, info);
                    }
                    break;
                case EDataType.SkillData:
                    {
                        SIDEFINE.SkillData info = new SIDEFINE.SkillData();
                        info.SetData(data["" + i]);
                        dictSkillData.Add(info.id, info);
                    }
                    break;
                case EDataType.SoundData:
                    {
                        SIDEFINE.SoundData info = new SIDEFINE.SoundData();
                        info.SetData(data["" + i]);
                        dictSoundData.Add(info.id, info);
                    }
                    break;
                case EDataType.StageScoreData:
                    {
                        SIDEFINE.StageScoreData info = new SIDEFINE.StageScoreData();
                        info.SetData(data["" + i]);
                        dictStageScoreData.Add(info.id, info);
                    }
                    break;
                case EDataType.StageInfo:
                    {
                        SIDEFINE.StageInfo info = new SIDEFINE.StageInfo();
                        info.SetData(data["" + i]);
                        dictStageInfo.Add(info.id, info);
                    }
                    break;


                case EDataType.PvpInfo:
                    {
                        SIDEFINE.PvpInfo info = new SIDEFINE.PvpInfo();
                        info.SetData(data["" + i]);
                        // PVP entries are appended rather than keyed, so they keep response order
                        // and repeated values do not throw.
                        ListPvpInfo.Add(info);
                    }
                    break;
                case EDataType.PvpEnemyInfo:
                    {
                        SIDEFINE.PvpEnemyInfo info = new SIDEFINE.PvpEnemyInfo();
                        info.SetData(data["" + i]);
                        ListPvpEnemyInfo.Add(info);
                    }
                    break;
                case EDataType.PvpRankingInfo:
                    {
                        SIDEFINE.PvpRankingInfo info = new SIDEFINE.PvpRankingInfo();
                        info.SetData(data["" + i]);
                        ListPvpRankingInfo.Add(info);
                    }
                    break;

                case EDataType.UserExpData:
                    {
                        SIDEFINE.UserExpData info = new SIDEFINE.UserExpData();
                        info.SetData(data["" + i]);
                        // Keyed by level, so GetData(UserExpData, n) looks up level n.
                        dictUserExpData.Add(info.level, info);
                    }
                    break;
                case EDataType.FriendInfo:
                    {
                        SIDEFINE.FriendInfo info = new SIDEFINE.FriendInfo();
                        info.SetData(data["" + i]);
                        // Keyed by facebook_id; a repeated facebook_id throws the same way as a
                        // repeated int id.
                        dictFriendInfo.Add(info.facebook_id, info);
                    }
                    break;

                case EDataType.TipHero:
                    {
                        SIDEFINE.TipHeroData info = new SIDEFINE.TipHeroData();
                        info.SetData(data[""+i]);
                        dictTipHeroData.Add(info.id, info);
                    }
                    break;
                case EDataType.TipString:
                    {
                        SIDEFINE.TipStringData info = new SIDEFINE.TipStringData();
                        info.SetData(data["" + i]);
                        dictTipStringData.Add(info.id, info);
                    }
                    break;

                case EDataType.PVPReward:
                    {
                        SIDEFINE.PVPRewardData info = new SIDEFINE.PVPRewardData();
                        info.SetData(data["" + i]);
                        dictPvpRewardData.Add(info.id, info);
                    }
                    break;

                // A type with no case here parses nothing, though num is still read and the loop
                // still runs.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the record for id from the dictionary chosen by type, or null when the id is absent;
    /// callers cast the DataBase result to the concrete type. PvpInfo, PvpEnemyInfo, PvpRankingInfo
    /// and FriendInfo have no case and fall to the default null.
    /// </summary>
    public SIDEFINE.DataBase GetData(EDataType type, int id)
    {
        switch (type)
        {
            case EDataType.ItemData:
                {
                    SIDEFINE.ItemData info = null;
                    // TryGetValue leaves info null on a miss, so an unknown id yields null instead
                    // of an exception.
                    dictItemData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.ItemInfo:
                {
                    SIDEFINE.ItemInfo info = null;
                    dictItemInfo.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.AssetBundleData:
                {
                    SIDEFINE.AssetBundleData info = null;
                    dictAssetBundleData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.AddedReward:
                {
                    SIDEFINE.AddedRewardData info = null;
                    dictAddedRewardData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.BattleStage:
                {
                    SIDEFINE.BattleStageData info = null;
                    dictBattleStageData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.DailyQuestData:
                {
                    SIDEFINE.DailyQuestData info = null;
                    dictDailyQuestData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.DailyQuestInfo: 
                {
                    SIDEFINE.DailyQuestInfo info = null;
                    dictDailyQuestInfo.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.DomainData: 
                {
                    SIDEFINE.DomainData info = null;
                    dictDomainData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.DominationData: 
                {
                    SIDEFINE.DominationData info = null;
                    dictDominationData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.EvolutionCostData: 
                {
                    SIDEFINE.EvolutionCostData info = null;
                    dictEvolutionCostData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.HorseData: 
                {
                    SIDEFINE.HorseData info = null;
                    dictHorseData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.HumanExpData:
                {
                    SIDEFINE.HumanExpData info = null;
                    // id here is a level, matching how SetData keyed this table.
                    dictHumanExpData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.HumanData: 
                {
                    SIDEFINE.HumanData info = null;
                    dictHumanData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.HumanOwned: 
                {
                    SIDEFINE.HumanOwned info = null;
                    dictHumanOwned.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.HumanInfo: 
                {
                    SIDEFINE.HumanInfo info = null;
                    dictHumanInfo.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.MissionData: 
                {
                    SIDEFINE.MissionData info = null;
                    dictMissionData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.MissionInfo: 
                {
                    SIDEFINE.MissionInfo info = null;
                    dictMissionInfo.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.MusicData:
                {
                    SIDEFINE.MusicData info = null;
                    dictMusicData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.PowerupAddExpData: 
                {
                    SIDEFINE.PowerupAddExpData info = null;
                    dictPowerupAddExpData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.PowerupCostData: 
                {
                    SIDEFINE.PowerupCostData info = null;
                    dictPowerupCostData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.PowerupPossibilityData: 
                {
                    SIDEFINE.PowerupPossibilityData info = null;
                    dictPowerupPossibilityData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.ReinforcementFormData: 
                {
                    SIDEFINE.ReinforcementFormData info = null;
                    // id here is a grade, matching how SetData keyed this table.
                    dictReinforcementFormData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.ShopData: 
                {
                    SIDEFINE.ShopData info = null;
                    dictShopData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.SkillData: 
                {
                    SIDEFINE.SkillData info = null;
                    dictSkillData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.SoundData:
                {
                    SIDEFINE.SoundData info = null;
                    dictSoundData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.StageScoreData: 
                {
                    SIDEFINE.StageScoreData info = null;
                    dictStageScoreData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.StageInfo: 
                {
                    SIDEFINE.StageInfo info = null;
                    dictStageInfo.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.UserExpData: 
                {
                    SIDEFINE.UserExpData info = null;
                    // id here is a level, matching how SetData keyed this table.
                    dictUserExpData.TryGetValue(id, out info);
                    return info;
                }

            case EDataType.TipHero:
                {
                    SIDEFINE.TipHeroData info = null;
                    dictTipHeroData.TryGetValue(id, out info);
                    return info;
                }
            case EDataType.TipString:
                {
                    SIDEFINE.TipStringData info = null;
                    dictTipStringData.TryGetValue(id, out info);
                    return info;
                }

            case EDataType.PVPReward:
                {
                    SIDEFINE.PVPRewardData info = null;
                    dictPvpRewardData.TryGetValue(id, out info);
                    return info;
                }

            default:
                break;
        }

        return null;
    }

    

    /// <summary>
    /// Returns null for an unknown facebook_id; TryGetValue throws ArgumentNullException if
    /// facebook_id itself is null.
    /// </summary>
    public SIDEFINE.FriendInfo GetFriendInfo(string facebook_id)
    {
        SIDEFINE.FriendInfo info = null;
        dictFriendInfo.TryGetValue(facebook_id, out info);
        return info;
    }

    /// <summary>
    /// Scans every HumanInfo value for a matching human_id, since the dictionary key is each
    /// record's own id and a key lookup would test something else. Returns false when the table is
    /// empty.
    /// </summary>
    public bool ContainHumanInfo(int id)
    {
        foreach (KeyValuePair<int, SIDEFINE.HumanInfo> pair in DictHumanInfo)
        {
            if (pair.Value.human_id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starts from 1, so it returns 1 when there are no HumanInfo records or all are skipped.
    /// Records with domain_keeper 1 are skipped unless includeDomainKeeper is true. Example: grades
    /// 2 and 4 with the grade 4 human a domain keeper give 2 by default and 4 with the flag set.
    /// </summary>
    public int GetHighestGradeInHumanInfos(bool includeDomainKeeper = false)
    {
        int grade = 1;
        foreach (KeyValuePair<int, SIDEFINE.HumanInfo> pair in DictHumanInfo)
        {
            if ((includeDomainKeeper == false) && (pair.Value.domain_keeper == 1)) continue;
            SIDEFINE.HumanData hData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, pair.Value.human_id) as SIDEFINE.HumanData;

            if (grade < hData.grade)
            {
                grade = hData.grade;
            }
        }

        return grade;
    }

    /// <summary>
    /// Gathers the ids of non-boss HumanData entries of the given grade and returns one at random;
    /// Random.Range with int bounds excludes the upper bound, so each index from 0 to Count-1 can
    /// be picked.
    /// </summary>
    public int GetRandomHumanIdWithGrade(int grade)
    {
        List<int> tmpHumanIdList = new List<int>();

        tmpHumanIdList.Clear();
        foreach (KeyValuePair<int, SIDEFINE.HumanData> pair in DictHumanData)
        {
            if ((pair.Value.grade == grade) && (pair.Value.is_boss == 0))
            {
                tmpHumanIdList.Add(pair.Value.id);
            }
        }

        int rand = Random.Range(0, tmpHumanIdList.Count);
        return tmpHumanIdList[rand];
    }

    /// <summary>
    /// Adds up stack across every ItemInfo record with this item_id, since one item can be split
    /// over several records: stacks 5 and 3 give 8. Returns 0 when none match.
    /// </summary>
    public int GetOwnedItemNum(int itemId)
    {
        int num = 0;

        foreach (KeyValuePair<int, SIDEFINE.ItemInfo> pair in DictItemInfo)
        {
            if (pair.Value.item_id == itemId)
            {
                num += pair.Value.stack;
            }
        }

        return num;
    }

    /// <summary>
    /// Subtracts the frame time; once the timer passes below zero it is pinned to 0 and one
    /// do_update_ap request asking for one AP is started with this object as listener. Pinning to 0
    /// stops Update from calling again, so no further request goes out until HandleResponse sets
    /// the timer. Example: 0.01 left and deltaTime 0.016 give -0.006, which becomes 0 and sends one
    /// request.
    /// </summary>
    public void CountDown()
    {
        APTimeLeft -= Time.deltaTime;
        if (SIINFO.Instance.APTimeLeft < 0.0f)
        {
            APTimeLeft = 0.0f;
            StartCoroutine(SINETCMD.Instance.do_update_ap(this, SIINFO.Instance.UserInfo.id, 1)); // ap+1
        }
        // Runs on every counting frame so the displayed time keeps ticking.
        SIUI.Instance.TopMenuResetInfo();
    }

    /// <summary>
    /// Runs every frame on the persistent object, so the AP timer keeps counting across scene
    /// changes.
    /// </summary>
    void Update()
    {
        if (APTimeLeft > 0f)
            CountDown();
    }
}
