/*
 * Runs the end-of-battle result screen as a frame-driven state machine, with Update switching on
 * m_effectStatus. OpenUI stores the totals and sets ADD_SCORE. Update then counts the battle
 * score, gold, bonus gold and each team slot's experience up toward their targets, and each
 * Increment method moves to the next stage once its target is reached. After a short pause a grade
 * stamp is shown; a cleared battle then lets the player pick one of three cards and click it again
 * to claim a hero, item or gold reward, while a failed battle skips straight to the finish
 * buttons. Awake must cache the named child widgets before OpenUI touches them. The confirm button
 * loads the battle map, optionally after a cash notice, and the ranking button sends a ranking
 * request whose reply arrives at HandleResponse.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;

public class RewardUI : MonoBehaviour, INetworkResponseListener
{
    /// <summary>
    /// Stages of the result sequence in the order Update walks them. NONE is the default, so Update
    /// does nothing until OpenUI sets ADD_SCORE, and a failed battle jumps from SHOW_GRADE straight
    /// to FINISHED.
    /// </summary>
    public enum EffectStatus { 
        NONE = 0, 
        ADD_SCORE,
        ADD_GOLD,
        ADD_ADDITIONAL_GOLD,
        ADD_EXP,
        SHOW_GRADE,
        MOVE_CARD,
        SELECT_CARD,
        SHOW_CARD_RESULT,
        FINISHED,
    };

    /// <summary>
    /// Seconds over which the score, gold and bonus gold each count up. ShowCardResult also waits
    /// this long before revealing the picked card.
    /// </summary>
    public const float AddingDuration = 1.0f;
    /// <summary>
    /// Seconds over which each slot's added experience counts up. All slots run in parallel, so
    /// this phase takes about this long in total, not per slot.
    /// </summary>
    public const float AddingExpDuration = 3.0f;

    /// <summary>
    /// Current stage; every frame Update reads it and the Increment, card and stamp methods move it
    /// forward.
    /// </summary>
    private EffectStatus m_effectStatus;

    private UILabel m_additionalGold;
    private GameObject m_arrowList;
    private UILabel m_battleScore;
    /// <summary>
    /// These three-element arrays are indexed by team slot 0..2, in the same order as
    /// m_humanInfoIdList.
    /// </summary>
    private UISprite[] m_spriteHumans = new UISprite[3];
    private GameObject[] m_levelObjects = new GameObject[3];
    private GameObject[] m_expBarScales = new GameObject[3];
    private UILabel[] m_labelExps = new UILabel[3];
    private UILabel[] m_labelLevels = new UILabel[3];
    
    private UISprite m_spriteCard01;
    private UISprite m_spriteCard02;
    private UISprite m_spriteCard03;

    private TweenPosition m_tpCard01;
    private TweenPosition m_tpCard02;
    private TweenPosition m_tpCard03;

    private BoxCollider m_bcCard01;
    private BoxCollider m_bcCard02;
    private BoxCollider m_bcCard03;

    private UISpriteAnimation m_saCard01;
    private UISpriteAnimation m_saCard02;
    private UISpriteAnimation m_saCard03;

    private UILabel m_gold;
    private UISprite m_spriteStamp;
    private UISprite m_spriteTitle;
    private GameObject m_confirmButton;
    private GameObject m_rankingButton;

    private UISpriteAnimation m_saCoinAni;
    private UILabel m_coinAniAmount;

    /// <summary>
    /// Amount of the current counter (score, gold or bonus gold) added so far. It is reset to 0 at
    /// each stage change so the next counter starts fresh.
    /// </summary>
    private int m_accumulatedNum;

    /// <summary>
    /// Target score passed to OpenUI; m_curBattleScore is the value shown so far and is also what
    /// SetStamp grades.
    /// </summary>
    private int m_battleScoreNum;
    private int m_curBattleScore;

    private int m_goldAmountNum;
    private int m_curGoldAmount;
    private int m_additionalGoldAmountNum;
    private int m_curAdditionalGoldAmount;

    /// <summary>
    /// Per slot: total experience to add, running experience shown, and level shown. The last two
    /// start from the stored HumanInfo in SetHuman.
    /// </summary>
    private int[] m_AddedExps = new int[3];
    private int[] m_curExps = new int[3];
    private int[] m_curLevels = new int[3];

    /// <summary>
    /// Per slot, how much of m_AddedExps has been added so far; it bounds the final step so it
    /// never overshoots.
    /// </summary>
    private int[] m_accumulatedExp = new int[3];

    /// <summary>
    /// Set per slot by OnFinishAddingExp once all of that slot's experience is shown.
    /// </summary>
    private bool[] m_isAddingExpFinished = new bool[3];
    /// <summary>
    /// Experience totals handed to OpenUI, written into the stored HumanInfo once a slot finishes
    /// counting.
    /// </summary>
    private int[] m_finalExps = new int[3];

    /// <summary>
    /// Card picked in SELECT_CARD, from 0 to 2; ShowCardResult reads it to know which card to
    /// reveal.
    /// </summary>
    private int m_selectedCardIndex;

    /// <summary>
    /// Reward kind used by ShowCardResult and the second card click: 0 hero, 1 item, 2 gold.
    /// </summary>
    private int m_cardRewardType;
    private int m_addedGold;
    private int m_addedHumanID;
    private int m_addedItemID;

    private bool m_isCleared;

    /// <summary>
    /// Set by OnShowGrade so that ADD_EXP, which keeps running during the half-second wait, starts
    /// that coroutine only once.
    /// </summary>
    private bool m_isOnShowGrade;

    /// <summary>
    /// When above zero, OnConfirmTweenFinished shows a notice with this amount before leaving the
    /// screen.
    /// </summary>
    private int m_rewardCash;

    /// <summary>
    /// HumanInfo ids of team slots 0..2, filled by OpenUI; a 0 marks an empty slot, which every
    /// per-slot loop skips while still advancing its index.
    /// </summary>
    private List<int> m_humanInfoIdList = new List<int>();

    private UILabel m_labelBtnConfirm;
    private UILabel m_labelBtnRanking;

    private UILabel m_labelGatchaText;
    private UILabel m_labelGoldText;
    private UILabel m_labelBattleScoreText;
    private UILabel m_labelAdditionalGoldText;

    /// <summary>
    /// Handles only the ranking-list reply to the request sent from OnRankingTweenFinished. It
    /// closes the waiting timer opened there and opens the ranking screen; any other command falls
    /// through the switch with no effect.
    /// </summary>
    void INetworkResponseListener.HandleResponse(INetworkResponse response)
    {
        string cmd = response.GetCMD();

        JsonData data = response.GetData() as JsonData;
        ENetworkResponseType result = response.GetValid();

        switch (cmd)
        {
            case "show_ranking_list":
                SIUI.Instance.CloseWaitingTimer();
                DominationManager.Instance.OpenRankingUI();
                break;
        }
    }

    /// <summary>
    /// Entry point for showing results. It shows the screen, sets the victory or defeat title and
    /// sound, resets the plate tween and stops the music. It then loads the team portraits and
    /// experience bars, stores every target for the count-up, and starts the sequence by setting
    /// ADD_SCORE.
    /// </summary>
    public void OpenUI(bool isCleared, int battleScore, int goldAmount, int additionalGoldAmount, 
                        int addedExp01, int addedExp02, int addedExp03,
                        int finalExp01, int finalExp02, int finalExp03,
                        int cardRewardType, int addedGold, int addedHumanID, int addedItemID, int rewardCash
                        )
    {
        // If this is the object's first activation, Unity runs Awake inside this call, so the
        // child widgets are cached before m_spriteTitle and the others are used below.
        this.gameObject.SetActive(true);

        m_isCleared = isCleared;
        if (isCleared)
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.Result_Success, SIINFO.Instance.effectVolume, 1, 0);
            m_spriteTitle.spriteName = "Score_Victory";
        }
        else
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.Result_Fail, SIINFO.Instance.effectVolume, 1, 0);
            m_spriteTitle.spriteName = "Score_Defeat";
        }

        // The plate sprite is turned on at plain white and its color tween is rewound and
        // restarted, so the fade plays from its start each time results open.
        DominationManager.Instance.goPlate.GetComponent<UISprite>().enabled = true;
        DominationManager.Instance.goPlate.GetComponent<UISprite>().color = Color.white;
        DominationManager.Instance.goPlate.GetComponent<TweenColor>().enabled = true;
        DominationManager.Instance.goPlate.GetComponent<TweenColor>().ResetToBeginning();

        BGMPlayer.Instance.StopBGM();

        // The order of these three adds fixes slot indices 0, 1 and 2 for all per-slot arrays and
        // UI widgets.
        m_humanInfoIdList.Add(SIINFO.Instance.UserInfo.team_slot_0);
        m_humanInfoIdList.Add(SIINFO.Instance.UserInfo.team_slot_1);
        m_humanInfoIdList.Add(SIINFO.Instance.UserInfo.team_slot_2);

        // Must come after the list is filled, since SetHuman walks m_humanInfoIdList to decide
        // which panels to show.
        SetHuman();
        
        m_battleScoreNum = battleScore;
        m_goldAmountNum = goldAmount;
        m_additionalGoldAmountNum = additionalGoldAmount;
        m_AddedExps[0] = addedExp01;
        m_AddedExps[1] = addedExp02;
        m_AddedExps[2] = addedExp03;

        m_finalExps[0] = finalExp01;
        m_finalExps[1] = finalExp02;
        m_finalExps[2] = finalExp03;

        m_cardRewardType = cardRewardType;
        m_addedGold = addedGold;
        m_addedHumanID = addedHumanID;
        m_addedItemID = addedItemID;

        m_rewardCash = rewardCash;

        // The looping sound is stopped before Play so it restarts from its start as the score
        // begins counting; setting ADD_SCORE is what lets Update start doing work.
        GetComponent<AudioSource>().Stop();
        m_effectStatus = EffectStatus.ADD_SCORE;
        GetComponent<AudioSource>().Play();
    }

    public void CloseUI()
    {
        
    }

    /// <summary>
    /// Hides all three level panels, then shows one for each filled slot with its portrait, stored
    /// level and experience bar. An empty slot still uses up its index, so with slots {12, 0, 34}
    /// panels 0 and 2 are shown and panel 1 stays hidden.
    /// </summary>
    public void SetHuman()
    {
        for (int i = 0; i < 3; ++i)
        {
            m_levelObjects[i].SetActive(false);
        }

        int nObjIndex = 0;
        foreach (int iter in m_humanInfoIdList)
        {
            int nHumanInfoId = iter;
            if (nHumanInfoId == 0)
            {
                ++nObjIndex;
                continue;
            }

            m_levelObjects[nObjIndex].SetActive(true);

            // Two lookups: the HumanInfo for this team member gives human_id, which keys the
            // HumanData holding the asset name and grade.
            SIDEFINE.HumanInfo humanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, nHumanInfoId) as SIDEFINE.HumanInfo;
            SIDEFINE.HumanData humanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id) as SIDEFINE.HumanData;

            m_spriteHumans[nObjIndex].spriteName = humanData.asset_name;

            // These are the pre-battle values; IncrementExp adds the battle's experience on top of
            // them.
            m_curLevels[nObjIndex] = humanInfo.cur_level;
            m_curExps[nObjIndex] = humanInfo.cur_exp;

            // Exp bar setting
            ResetExpBar(nObjIndex);

            ++nObjIndex;
        }
    }

    /// <summary>
    /// Adds one frame's step to the shown score. Once it reaches the target it restarts the sound,
    /// switches to ADD_GOLD and clears m_accumulatedNum for the gold counter. With a target of 0,
    /// Update passes a step of 0 and this moves on in the same frame.
    /// </summary>
    public void IncrementScore(int addedScore)
    {
        m_curBattleScore += addedScore;
        m_battleScore.text = m_curBattleScore.ToString();

        if (m_curBattleScore >= m_battleScoreNum)
        {
            GetComponent<AudioSource>().Stop();
            m_effectStatus = EffectStatus.ADD_GOLD;
            GetComponent<AudioSource>().Play();
            m_accumulatedNum = 0;
        }
    }

    /// <summary>
    /// Same pattern as IncrementScore for gold; reaching the target moves on to ADD_ADDITIONAL_GOLD
    /// with the counter reset.
    /// </summary>
    public void IncrementGold(int addedGold)
    {
        m_curGoldAmount += addedGold;
        m_gold.text = m_curGoldAmount.ToString();

        if (m_curGoldAmount >= m_goldAmountNum)
        {
            GetComponent<AudioSource>().Stop();
            m_effectStatus = EffectStatus.ADD_ADDITIONAL_GOLD;
            GetComponent<AudioSource>().Play();
            m_accumulatedNum = 0;
        }
    }

    /// <summary>
    /// Same pattern for bonus gold, moving on to ADD_EXP. The sound is stopped and not restarted,
    /// so the experience phase plays only the level-up sounds.
    /// </summary>
    public void IncrementAdditionalGold(int addedAdditionalGold)
    {
        m_curAdditionalGoldAmount += addedAdditionalGold;
        m_additionalGold.text = m_curAdditionalGoldAmount.ToString();

        if (m_curAdditionalGoldAmount >= m_additionalGoldAmountNum)
        {
            GetComponent<AudioSource>().Stop();
            m_effectStatus = EffectStatus.ADD_EXP;
            m_accumulatedNum = 0;
        }
    }

    /// <summary>
    /// Adds one frame's experience to a slot and raises its shown level past every threshold the
    /// new total reaches, then redraws the bar. Empty slots are ignored. It only changes display
    /// state; the stored HumanInfo is updated in Update once the slot finishes.
    /// </summary>
    public void IncrementExp(int addedExp, int slotNum)
    {
        if (m_humanInfoIdList[slotNum] == 0)
        {
            return;
        }

        m_curExps[slotNum] += addedExp;

        SIDEFINE.HumanInfo curHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, m_humanInfoIdList[slotNum]) as SIDEFINE.HumanInfo;
        SIDEFINE.HumanData curHumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, curHumanInfo.human_id) as SIDEFINE.HumanData;

        // A step that crosses several thresholds raises the level past each of them, up to the
        // slot's cur_max_level cap.
        while (m_curLevels[slotNum] < curHumanInfo.cur_max_level &&
            m_curExps[slotNum] >= SIUTIL.Instance.GetHumanMaxExp(m_curLevels[slotNum], curHumanData.grade))
        {
            // Played once per level gained, so a step that crosses two thresholds plays it twice
            // in the same frame.
            SISOUND.Instance.Play(SISOUND.ESoundName.Result_Level_Up, SIINFO.Instance.effectVolume, 1, 0);
            ++m_curLevels[slotNum];
        }

        ResetExpBar(slotNum);
    }

    /// <summary>
    /// Draws a slot's level label and bar. GetHumanMaxExp is used as the total experience at which
    /// a level ends, so above level 1 the previous level's value is subtracted from both figures.
    /// For example, values of 100 for level 2 and 250 for level 3 with 160 experience at level 3
    /// give "60/150" and a bar scale of 0.4. At level 1 the raw values are used.
    /// </summary>
    public void ResetExpBar(int slotNum)
    {
        m_labelLevels[slotNum].text = "LV. " + m_curLevels[slotNum].ToString();

        SIDEFINE.HumanInfo curHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, m_humanInfoIdList[slotNum]) as SIDEFINE.HumanInfo;
        SIDEFINE.HumanData curHumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, curHumanInfo.human_id) as SIDEFINE.HumanData;

        int levelExp = m_curExps[slotNum];
        int maxExp = SIUTIL.Instance.GetHumanMaxExp(m_curLevels[slotNum], curHumanData.grade);
        if (m_curLevels[slotNum] > 1)
        {
            levelExp -= SIUTIL.Instance.GetHumanMaxExp(m_curLevels[slotNum] - 1, curHumanData.grade);
            maxExp -= SIUTIL.Instance.GetHumanMaxExp(m_curLevels[slotNum] - 1, curHumanData.grade);
        }

        m_labelExps[slotNum].text = levelExp + "/" + maxExp;

        // The float cast matters: integer division would keep the bar at 0 until the level is
        // full.
        m_expBarScales[slotNum].transform.localScale = new Vector3((float)levelExp / maxExp, 1, 1);

        // At the slot's level cap the "Full Level" text and a full bar override the figures set
        // above.
        if (m_curLevels[slotNum] == curHumanInfo.cur_max_level)
        {
            m_labelExps[slotNum].text = "Full Level";

            m_expBarScales[slotNum].transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Called from Update when a slot's last step lands. The next frame's ADD_EXP pass then stops
    /// stepping that slot and writes its final experience and level into the stored data.
    /// </summary>
    public void OnFinishAddingExp(int slotNum)
    {
        m_isAddingExpFinished[slotNum] = true;
    }

    /// <summary>
    /// Chooses the grade stamp by comparing the shown score with the stage's four rising
    /// thresholds. With thresholds 100, 200, 300 and 400, a score of 250 falls below score_03 and
    /// gets B, and 400 or more gets S. A cleared battle moves on to MOVE_CARD; a failed one gets F
    /// and goes to FINISHED, skipping the card pick.
    /// </summary>
    public void SetStamp()
    {
        if (m_isCleared == true)
        {
            // The thresholds are looked up by the index of the stage just played.
            SIDEFINE.StageScoreData stageData = SIINFO.Instance.GetData(SIINFO.EDataType.StageScoreData, SIINFO.Instance.CurrentStageIndex) as SIDEFINE.StageScoreData;
            if (m_curBattleScore < stageData.score_01)
            {
                m_spriteStamp.spriteName = "Score_Ani_D";
            }
            else if (m_curBattleScore < stageData.score_02)
            {
                m_spriteStamp.spriteName = "Score_Ani_C";
            }
            else if (m_curBattleScore < stageData.score_03)
            {
                m_spriteStamp.spriteName = "Score_Ani_B";
            }
            else if (m_curBattleScore < stageData.score_04)
            {
                m_spriteStamp.spriteName = "Score_Ani_A";
            }
            else
            {
                m_spriteStamp.spriteName = "Score_Ani_S";
            }
            SISOUND.Instance.Play(SISOUND.ESoundName.Result_Card_Move_Up, SIINFO.Instance.effectVolume, 1, 0);
            m_effectStatus = EffectStatus.MOVE_CARD;
        }
        else
        {
            m_spriteStamp.spriteName = "Score_Ani_F";
            m_effectStatus = EffectStatus.FINISHED;
        }
    }

    /// <summary>
    /// Callback for the cash notice; only Yes loads the battle map, and No leaves the player on
    /// this screen.
    /// </summary>
    private void ConfirmLoadBattleMap(UINoticeWindow.EType type)
    {
        switch (type)
        {
            case UINoticeWindow.EType.No:
                break;
            case UINoticeWindow.EType.Yes:
                SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.BattleMap);
                break;
        }
    }

    /// <summary>
    /// A click is ignored while the button's scale tween is still running, so repeated taps do not
    /// restart it. The navigation itself lives in OnConfirmTweenFinished.
    /// </summary>
    void OnClickConfirm(GameObject go)
    {
        TweenScale tween = go.GetComponent<TweenScale>();
        if (tween.enabled == true)
            return;
        tween.ResetToBeginning();
        tween.PlayForward();
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1, 0);
    }

    /// <summary>
    /// Leaves the result screen for the battle map. If the battle granted cash, it first shows a
    /// one-button notice with the amount formatted into localized string 130, and loading waits for
    /// the Yes callback; otherwise it loads right away.
    /// </summary>
    public void OnConfirmTweenFinished()
    {
        if (m_rewardCash > 0)
        {
            string message = string.Format(SILANGUAGE.Instance.langList[130], m_rewardCash);

            GameObject go = SIUI.Instance.OpenNoticeWindow();
            UINoticeWindow noti = go.GetComponent<UINoticeWindow>();

            noti.SetTitle(SILANGUAGE.Instance.langList[0]);
            noti.SetDesc(message);
            noti.SetStyle(UINoticeWindow.EStyle.One);
            noti.SetYes(SILANGUAGE.Instance.langList[20]);
            // The handler is attached after the window is set up; the scene load then happens only
            // through ConfirmLoadBattleMap.
            noti.Confirm += new UINoticeWindow.ConfirmHandler(ConfirmLoadBattleMap);
        }
        else
        {
            SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.BattleMap);
        }
    }

    /// <summary>
    /// Same guard as OnClickConfirm: a click while the scale tween is running is dropped, and the
    /// request is sent from OnRankingTweenFinished.
    /// </summary>
    void OnClickRanking(GameObject go)
    {
        TweenScale tween = go.GetComponent<TweenScale>();
        if (tween.enabled == true)
            return;
        tween.ResetToBeginning();
        tween.PlayForward();
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1, 0);
    }

    /// <summary>
    /// Builds a JSON array of facebook_id objects, with the player first and then each friend, such
    /// as [{"facebook_id":"a"},{"facebook_id":"b"}]. It sends the array with the current stage
    /// index. The waiting timer opened here is closed in HandleResponse when the reply comes back.
    /// </summary>
    public void OnRankingTweenFinished()
    {
        SIUI.Instance.OpenWaitingTimer();

        StringBuilder sb = new StringBuilder();

        JsonWriter jwFacebookIdList = new JsonWriter(sb);

        jwFacebookIdList.WriteArrayStart();

        // me
        jwFacebookIdList.WriteObjectStart();
        jwFacebookIdList.WritePropertyName("facebook_id");
        jwFacebookIdList.Write(SIINFO.Instance.UserInfo.facebook_id);
        jwFacebookIdList.WriteObjectEnd();

        foreach (SIDEFINE.FriendInfo iter in SIINFO.Instance.DictFriendInfo.Values)
        {
            jwFacebookIdList.WriteObjectStart();
            jwFacebookIdList.WritePropertyName("facebook_id");
            jwFacebookIdList.Write(iter.facebook_id);
            jwFacebookIdList.WriteObjectEnd();
        }
        jwFacebookIdList.WriteArrayEnd();
        
        // Passing this as the listener routes the server reply to HandleResponse.
        StartCoroutine(SINETCMD.Instance.show_ranking_list(this, SIINFO.Instance.CurrentStageIndex, sb.ToString()));
    }

    /// <summary>
    /// Acts only in MOVE_CARD, so if it is called more than once only the first call switches to
    /// SELECT_CARD. It shows the arrows and turns on all three colliders so the cards can be
    /// clicked.
    /// </summary>
    public void OnFinishCardMove()
    {
        if (m_effectStatus == EffectStatus.MOVE_CARD)
        {
            m_effectStatus = EffectStatus.SELECT_CARD;

            m_arrowList.gameObject.SetActive(true);

            m_bcCard01.enabled = true;
            m_bcCard02.enabled = true;
            m_bcCard03.enabled = true;
        }
    }

    /// <summary>
    /// Hides the coin effect once its animation ends, ready for the next time a gold card is
    /// claimed.
    /// </summary>
    public void OnFinishCoinAnimation()
    {
        m_saCoinAni.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles clicks on card 1 in two phases. In SELECT_CARD it picks the card, sends the other
    /// two back and starts the delayed reveal; in SHOW_CARD_RESULT it claims the reward and ends
    /// the sequence. Clicks in any other stage do nothing.
    /// </summary>
    public void OnClickCard01()
    {
        if (m_effectStatus == EffectStatus.SELECT_CARD)
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.CardMove01, SIINFO.Instance.effectVolume, 1, 0);

            m_selectedCardIndex = 0;

            // All colliders go off at once so no second card can be picked while the reveal is
            // pending; ShowCardResult turns back on only the chosen card's collider.
            m_bcCard01.enabled = false;
            m_bcCard02.enabled = false;
            m_bcCard03.enabled = false;

            m_arrowList.gameObject.SetActive(false);

            Vector3 tmpVec3;

            // Swapping from and to reverses the tween, so after ResetToBeginning and PlayForward
            // the unchosen card moves back along the path it came in on.
            tmpVec3 = m_tpCard02.from;
            m_tpCard02.from = m_tpCard02.to;
            m_tpCard02.to = tmpVec3;

            m_tpCard02.enabled = true;
            m_tpCard02.ResetToBeginning();
            m_tpCard02.PlayForward();

            tmpVec3 = m_tpCard03.from;
            m_tpCard03.from = m_tpCard03.to;
            m_tpCard03.to = tmpVec3;

            m_tpCard03.enabled = true;
            m_tpCard03.ResetToBeginning();
            m_tpCard03.PlayForward();

            // Starts the chosen card's flip animation; ShowCardResult stops it when the face is
            // shown.
            m_saCard01.enabled = true;

            StartCoroutine(ShowCardResult());
        }
        else if (m_effectStatus == EffectStatus.SHOW_CARD_RESULT)
        {
            // Second click on the revealed card: a hero opens the gatcha screen with that id, an
            // item replaces the card face with its 120x120 icon, and gold plays the coin effect.
            // Ids of 0 or below show nothing for those two kinds, but the stage still ends as
            // FINISHED.
            m_bcCard01.enabled = false;
            m_bcCard02.enabled = false;
            m_bcCard03.enabled = false;

            switch (m_cardRewardType)
            {
                // hero
                case 0:
                    if (m_addedHumanID > 0)
                    {
                        DominationManager.Instance.GatchaUI.OpenUI(m_addedHumanID, 0);
                    }
                    break;
                // item
                case 1:
                    if (m_addedItemID > 0)
                    {
                        SISOUND.Instance.Play(SISOUND.ESoundName.Result_Item_Open, SIINFO.Instance.effectVolume, 1, 0);

                        SIDEFINE.ItemData itemData = SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, m_addedItemID) as SIDEFINE.ItemData;

                        // The icon comes from the accessory atlas, so the card's atlas is switched
                        // before its sprite name is set.
                        m_spriteCard01.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.AccessoryIcons);
                        m_spriteCard01.spriteName = itemData.icon_name;
                        m_spriteCard01.width = 120;
                        m_spriteCard01.height = 120;
                    }
                    break;
                // money
                case 2:
                    SISOUND.Instance.Play(SISOUND.ESoundName.Coin, SIINFO.Instance.effectVolume, 1, 0);

                    m_coinAniAmount.text = "+" + m_addedGold;

                    m_saCoinAni.gameObject.SetActive(true);
                    m_saCoinAni.enabled = true;
                    // The coin rises from y 45 to y 100 at the chosen card's x, so it appears
                    // above whichever card was picked.
                    m_saCoinAni.gameObject.GetComponent<TweenPosition>().from = new Vector3(m_spriteCard01.transform.localPosition.x, 45, 0);
                    m_saCoinAni.gameObject.GetComponent<TweenPosition>().to = new Vector3(m_spriteCard01.transform.localPosition.x, 100, 0);
                    m_saCoinAni.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    m_saCoinAni.gameObject.GetComponent<TweenPosition>().enabled = true;
                    break;
            }
                        
            m_effectStatus = EffectStatus.FINISHED;
        }
    }

    /// <summary>
    /// Same two-phase flow as OnClickCard01 for card 2; here cards 1 and 3 are the ones sent back.
    /// </summary>
    public void OnClickCard02()
    {
        if (m_effectStatus == EffectStatus.SELECT_CARD)
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.CardMove01, SIINFO.Instance.effectVolume, 1, 0);

            m_selectedCardIndex = 1;

            m_bcCard01.enabled = false;
            m_bcCard02.enabled = false;
            m_bcCard03.enabled = false;

            m_arrowList.gameObject.SetActive(false);

            Vector3 tmpVec3;

            // Reversing card 1's tween sends it back, the same way card 3's tween is reversed
            // below.
            tmpVec3 = m_tpCard01.from;
            m_tpCard01.from = m_tpCard01.to;
            m_tpCard01.to = tmpVec3;

            m_tpCard01.enabled = true;
            m_tpCard01.ResetToBeginning();
            m_tpCard01.PlayForward();

            tmpVec3 = m_tpCard03.from;
            m_tpCard03.from = m_tpCard03.to;
            m_tpCard03.to = tmpVec3;

            m_tpCard03.enabled = true;
            m_tpCard03.ResetToBeginning();
            m_tpCard03.PlayForward();

            // Starts card 2's flip animation; the reveal coroutine stops it.
            m_saCard02.enabled = true;

            StartCoroutine(ShowCardResult());
        }
        else if (m_effectStatus == EffectStatus.SHOW_CARD_RESULT)
        {
            // Claiming from card 2 works as in OnClickCard01, with card 2's sprite and position
            // used for the icon and the coin effect.
            m_bcCard01.enabled = false;
            m_bcCard02.enabled = false;
            m_bcCard03.enabled = false;

            switch (m_cardRewardType)
            {
                // hero
                case 0:
                    if (m_addedHumanID > 0)
                    {
                        DominationManager.Instance.GatchaUI.OpenUI(m_addedHumanID, 0);
                    }
                    break;
                // item
                case 1:
                    if (m_addedItemID > 0)
                    {
                        SISOUND.Instance.Play(SISOUND.ESoundName.Result_Item_Open, SIINFO.Instance.effectVolume, 1, 0);

                        SIDEFINE.ItemData itemData = SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, m_addedItemID) as SIDEFINE.ItemData;

                        m_spriteCard02.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.AccessoryIcons);
                        m_spriteCard02.spriteName = itemData.icon_name;
                        m_spriteCard02.width = 120;
                        m_spriteCard02.height = 120;
                    }
                    break;
                // money
                case 2:
                    SISOUND.Instance.Play(SISOUND.ESoundName.Coin, SIINFO.Instance.effectVolume, 1, 0);

                    m_coinAniAmount.text = "+" + m_addedGold;

                    m_saCoinAni.gameObject.SetActive(true);
                    m_saCoinAni.enabled = true;
                    // The coin effect follows card 2's x position.
                    m_saCoinAni.gameObject.GetComponent<TweenPosition>().from = new Vector3(m_spriteCard02.transform.localPosition.x, 45, 0);
                    m_saCoinAni.gameObject.GetComponent<TweenPosition>().to = new Vector3(m_spriteCard02.transform.localPosition.x, 100, 0);
                    m_saCoinAni.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    m_saCoinAni.gameObject.GetComponent<TweenPosition>().enabled = true;
                    break;
            }

            m_effectStatus = EffectStatus.FINISHED;
        }
    }

    /// <summary>
    /// Same two-phase flow as OnClickCard01 for card 3; here cards 1 and 2 are the ones sent back.
    /// </summary>
    public void OnClickCard03()
    {
        if (m_effectStatus == EffectStatus.SELECT_CARD)
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.CardMove01, SIINFO.Instance.effectVolume, 1, 0);

            m_selectedCardIndex = 2;

            m_bcCard01.enabled = false;
            m_bcCard02.enabled = false;
            m_bcCard03.enabled = false;

            m_arrowList.gameObject.SetActive(false);

            Vector3 tmpVec3;

            // Reversing the tweens of cards 1 and 2 sends both back along their entry paths.
            tmpVec3 = m_tpCard01.from;
            m_tpCard01.from = m_tpCard01.to;
            m_tpCard01.to = tmpVec3;

            m_tpCard01.enabled = true;
            m_tpCard01.ResetToBeginning();
            m_tpCard01.PlayForward();

            tmpVec3 = m_tpCard02.from;
            m_tpCard02.from = m_tpCard02.to;
            m_tpCard02.to = tmpVec3;

            m_tpCard02.enabled = true;
            m_tpCard02.ResetToBeginning();
            m_tpCard02.PlayForward();

            // Starts card 3's flip animation; the reveal coroutine stops it.
            m_saCard03.enabled = true;

            StartCoroutine(ShowCardResult());
        }
        else if (m_effectStatus == EffectStatus.SHOW_CARD_RESULT)
        {
            // Claiming from card 3 works as in OnClickCard01, with card 3's sprite and position
            // used.
            m_bcCard01.enabled = false;
            m_bcCard02.enabled = false;
            m_bcCard03.enabled = false;

            switch (m_cardRewardType)
            {
                // hero
                case 0:
                    if (m_addedHumanID > 0)
                    {
                        DominationManager.Instance.GatchaUI.OpenUI(m_addedHumanID, 0);
                    }
                    break;
                // item
                case 1:
                    if (m_addedItemID > 0)
                    {
                        SISOUND.Instance.Play(SISOUND.ESoundName.Result_Item_Open, SIINFO.Instance.effectVolume, 1, 0);

                        SIDEFINE.ItemData itemData = SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, m_addedItemID) as SIDEFINE.ItemData;

                        m_spriteCard03.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.AccessoryIcons);
                        m_spriteCard03.spriteName = itemData.icon_name;
                        m_spriteCard03.width = 120;
                        m_spriteCard03.height = 120;
                    }
                    break;
                // money
                case 2:
                    SISOUND.Instance.Play(SISOUND.ESoundName.Coin, SIINFO.Instance.effectVolume, 1, 0);

                    m_coinAniAmount.text = "+" + m_addedGold;

                    m_saCoinAni.gameObject.SetActive(true);
                    m_saCoinAni.enabled = true;
                    // The coin effect follows card 3's x position.
                    m_saCoinAni.gameObject.GetComponent<TweenPosition>().from = new Vector3(m_spriteCard03.transform.localPosition.x, 45, 0);
                    m_saCoinAni.gameObject.GetComponent<TweenPosition>().to = new Vector3(m_spriteCard03.transform.localPosition.x, 100, 0);
                    m_saCoinAni.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    m_saCoinAni.gameObject.GetComponent<TweenPosition>().enabled = true;
                    break;
            }

            m_effectStatus = EffectStatus.FINISHED;
        }
    }

    /// <summary>
    /// After AddingDuration seconds it reveals the picked card. It spawns the card effect on that
    /// card, stops its flip, sets the face by reward kind and turns on only that card's collider.
    /// Setting SHOW_CARD_RESULT last means the next click on that card claims the reward; during
    /// the wait all colliders are off, so clicks are not received.
    /// </summary>
    public IEnumerator ShowCardResult()
    {
        yield return new WaitForSeconds(AddingDuration);

        SISOUND.Instance.Play(SISOUND.ESoundName.Result_Card_Open, SIINFO.Instance.effectVolume, 1, 0);
        // A fresh copy of the effect prefab is created for each reveal.
        GameObject go = Instantiate(Resources.Load("Prefab/Effect/Card_FX")) as GameObject;

        switch (m_selectedCardIndex)
        {
            case 0:
                // The parent is set first so the local position and scale that follow center the
                // effect on the card at unit size.
                go.transform.parent = m_spriteCard01.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                m_saCard01.enabled = false;

                if (m_cardRewardType == 0)
                {
                    m_spriteCard01.spriteName = "Score_Card_Hero";
                }
                else if (m_cardRewardType == 1)
                {

                    m_spriteCard01.spriteName = "Score_Card_Accessories";
                }
                else if (m_cardRewardType == 2)
                {

                    m_spriteCard01.spriteName = "Score_Card_Money";
                }

                // Only the chosen card can be clicked again to claim.
                m_bcCard01.enabled = true;
                break;
            case 1:
                go.transform.parent = m_spriteCard02.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                m_saCard02.enabled = false;

                if (m_cardRewardType == 0)
                {

                    m_spriteCard02.spriteName = "Score_Card_Hero";
                }
                else if (m_cardRewardType == 1)
                {

                    m_spriteCard02.spriteName = "Score_Card_Accessories";
                }
                else if (m_cardRewardType == 2)
                {

                    m_spriteCard02.spriteName = "Score_Card_Money";
                }

                m_bcCard02.enabled = true;
                break;
            case 2:
                go.transform.parent = m_spriteCard03.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                m_saCard03.enabled = false;
                
                if (m_cardRewardType == 0)
                {

                    m_spriteCard03.spriteName = "Score_Card_Hero";
                }
                else if (m_cardRewardType == 1)
                {

                    m_spriteCard03.spriteName = "Score_Card_Accessories";
                }
                else if (m_cardRewardType == 2)
                {

                    m_spriteCard03.spriteName = "Score_Card_Money";
                }

                m_bcCard03.enabled = true;
                break;
        }

        m_effectStatus = EffectStatus.SHOW_CARD_RESULT;
    }

    /// <summary>
    /// Called every frame in FINISHED; it shows the confirm and ranking buttons, and activating
    /// them again has no further effect.
    /// </summary>
    public void OnFinished()
    {
        m_confirmButton.SetActive(true);
        m_rankingButton.SetActive(true);
    }

    /// <summary>
    /// Caches widgets by matching each transform's exact name. GetComponentsInChildren with no
    /// argument returns only active objects, so the widgets must be active when this runs. It also
    /// fills the localized button and caption texts, and hides the arrows, coin effect and both
    /// buttons until their stages need them.
    /// </summary>
    void OnGetChildObject(GameObject obj)
    {
        Transform[] transforms = obj.GetComponentsInChildren<Transform>();
        foreach (Transform trans in transforms)
        {
            switch (trans.name)
            {
                case "AdditionalGold":
                    m_additionalGold = trans.GetComponent<UILabel>();
                    break;

                case "ArrowList":
                    m_arrowList = trans.gameObject;
                    // Hidden until OnFinishCardMove asks the player to pick a card.
                    m_arrowList.gameObject.SetActive(false);
                    break;

                case "BattleScore":
                    m_battleScore = trans.GetComponent<UILabel>();
                    break;

                case "Card_01":
                    m_spriteCard01 = trans.GetComponent<UISprite>();
                    m_tpCard01 = trans.GetComponent<TweenPosition>();
                    m_saCard01 = trans.GetComponent<UISpriteAnimation>();
                    m_bcCard01 = trans.GetComponent<BoxCollider>();
                    break;

                case "Card_02":
                    m_spriteCard02 = trans.GetComponent<UISprite>();
                    m_tpCard02 = trans.GetComponent<TweenPosition>();
                    m_saCard02 = trans.GetComponent<UISpriteAnimation>();
                    m_bcCard02 = trans.GetComponent<BoxCollider>();
                    break;

                case "Card_03":
                    m_spriteCard03 = trans.GetComponent<UISprite>();
                    m_tpCard03 = trans.GetComponent<TweenPosition>();
                    m_saCard03 = trans.GetComponent<UISpriteAnimation>();
                    m_bcCard03 = trans.GetComponent<BoxCollider>();
                    break;

                case "CoinAni":
                    m_saCoinAni = trans.GetComponent<UISpriteAnimation>();
                    m_coinAniAmount = trans.GetComponentInChildren<UILabel>();
                    // Hidden until a gold card is claimed; OnFinishCoinAnimation hides it again.
                    m_saCoinAni.gameObject.SetActive(false);
                    break;

                case "Gold":
                    m_gold = trans.GetComponent<UILabel>();
                    break;

                case "Human01":
                    m_spriteHumans[0] = trans.GetComponent<UISprite>();
                    break;
                case "Human02":
                    m_spriteHumans[1] = trans.GetComponent<UISprite>();
                    break;
                case "Human03":
                    m_spriteHumans[2] = trans.GetComponent<UISprite>();
                    break;

                case "Level01":
                    m_levelObjects[0] = trans.gameObject;
                    break;
                case "Level02":
                    m_levelObjects[1] = trans.gameObject;
                    break;
                case "Level03":
                    m_levelObjects[2] = trans.gameObject;
                    break;

                case "ExpBarScale01":
                    m_expBarScales[0] = trans.gameObject;
                    break;
                case "ExpBarScale02":
                    m_expBarScales[1] = trans.gameObject;
                    break;
                case "ExpBarScale03":
                    m_expBarScales[2] = trans.gameObject;
                    break;

                case "LabelExp01":
                    m_labelExps[0] = trans.GetComponent<UILabel>();
                    break;
                case "LabelExp02":
                    m_labelExps[1] = trans.GetComponent<UILabel>();
                    break;
                case "LabelExp03":
                    m_labelExps[2] = trans.GetComponent<UILabel>();
                    break;

                case "LabelLevel01":
                    m_labelLevels[0] = trans.GetComponent<UILabel>();
                    break;
                case "LabelLevel02":
                    m_labelLevels[1] = trans.GetComponent<UILabel>();
                    break;
                case "LabelLevel03":
                    m_labelLevels[2] = trans.GetComponent<UILabel>();
                    break;

                case "Stamp":
                    m_spriteStamp = trans.GetComponent<UISprite>();
                    break;

                case "Title":
                    m_spriteTitle = trans.GetComponent<UISprite>();
                    break;

                case "ConfirmButton":
                    m_confirmButton = trans.gameObject;
                    m_labelBtnConfirm = trans.GetComponentInChildren<UILabel>();
                    m_labelBtnConfirm.text = SILANGUAGE.Instance.langList[20];
                    // Both buttons stay hidden until the sequence reaches FINISHED.
                    m_confirmButton.SetActive(false);
                    break;
                    
                case "RankingButton":
                    m_rankingButton = trans.gameObject;
                    m_labelBtnRanking = trans.GetComponentInChildren<UILabel>();
                    m_labelBtnRanking.text = SILANGUAGE.Instance.langList[92];
                    m_rankingButton.SetActive(false);
                    break;
                
                case "GatchaText":
                    m_labelGatchaText = trans.GetComponent<UILabel>();
                    m_labelGatchaText.text = SILANGUAGE.Instance.langList[98];
                    break;

                case "GoldText":
                    m_labelGoldText = trans.GetComponent<UILabel>();
                    m_labelGoldText.text = SILANGUAGE.Instance.langList[53];
                    break;

                case "BattleScoreText":
                    m_labelBattleScoreText = trans.GetComponent<UILabel>();
                    m_labelBattleScoreText.text = SILANGUAGE.Instance.langList[96];
                    break;

                case "AdditionalGoldText":
                    m_labelAdditionalGoldText = trans.GetComponent<UILabel>();
                    m_labelAdditionalGoldText.text = SILANGUAGE.Instance.langList[97];
                    break;
            }
        }
    }

    /// <summary>
    /// Runs the name lookup once, when the object is first activated, so every field is set before
    /// OpenUI or Update uses it.
    /// </summary>
    void Awake()
    {
        OnGetChildObject(gameObject);
    }

	// Use this for initialization
	void Start ()
    {
	    
	}

    /// <summary>
    /// The flag is set before the wait, so ADD_EXP frames during the half second do not start
    /// another copy; afterwards the stamp stage begins.
    /// </summary>
    private IEnumerator OnShowGrade()
    {
        m_isOnShowGrade = true;

        yield return new WaitForSeconds(0.5f);

        m_effectStatus = EffectStatus.SHOW_GRADE;
    }

    // Update is called once per frame
    void Update ()
    {
        // Idle until OpenUI starts the sequence.
        if (m_effectStatus == EffectStatus.NONE)
        {
            return;
        }

        switch (m_effectStatus)
        {
            case EffectStatus.ADD_SCORE:
                // The step is proportional to frame time so the whole total takes about
                // AddingDuration. A target of 600 at 0.016 s per frame gives 9.6, truncated to 9,
                // so it takes about 67 frames. The minimum of 1 keeps small totals moving: 30 at
                // 60 fps counts 1 per frame for 30 frames.
                int incScore = (int)(m_battleScoreNum * Time.deltaTime / AddingDuration);

                if (incScore <= 0)
                {
                    incScore = 1;
                }

                // The last step is cut to what remains, so the counter lands exactly on the target
                // and IncrementScore sees the match.
                if (m_accumulatedNum + incScore >= m_battleScoreNum)
                {
                    incScore = m_battleScoreNum - m_accumulatedNum;
                }

                m_accumulatedNum += incScore;
                IncrementScore(incScore);
                break;

            case EffectStatus.ADD_GOLD:
                // Same stepping as the score, using the gold target; m_accumulatedNum was reset
                // when the score finished.
                int incGold = (int)(m_goldAmountNum * Time.deltaTime / AddingDuration);

                if (incGold <= 0)
                {
                    incGold = 1;
                }

                if (m_accumulatedNum + incGold >= m_goldAmountNum)
                {
                    incGold = m_goldAmountNum - m_accumulatedNum;
                }

                m_accumulatedNum += incGold;
                IncrementGold(incGold);
                break;

            case EffectStatus.ADD_ADDITIONAL_GOLD:
                // Same stepping for bonus gold, ending in the move to ADD_EXP.
                int incAdditionalGold = (int)(m_additionalGoldAmountNum * Time.deltaTime / AddingDuration);

                if (incAdditionalGold <= 0)
                {
                    incAdditionalGold = 1;
                }

                if (m_accumulatedNum + incAdditionalGold >= m_additionalGoldAmountNum)
                {
                    incAdditionalGold = m_additionalGoldAmountNum - m_accumulatedNum;
                }

                m_accumulatedNum += incAdditionalGold;
                IncrementAdditionalGold(incAdditionalGold);
                break;

            case EffectStatus.ADD_EXP:

                // Experience runs in two passes each frame. The first writes final values for
                // finished slots and checks whether every filled slot is done; empty slots count
                // as done, so an all-empty team goes straight to the grade. The second pass steps
                // the slots still counting.
                bool isAllFinish = true;

                int nIndex = 0;
                foreach (int humanInfoId in m_humanInfoIdList)
                {
                    if (humanInfoId == 0)
                    {
                        ++nIndex;
                        continue;
                    }

                    if (m_isAddingExpFinished[nIndex] == true)
                    {
                        // For a finished slot, the stored HumanInfo takes the final experience
                        // from OpenUI, and its level is recomputed from that value by
                        // GetHumanLevel, capped at cur_max_level. This repeats every frame until
                        // all slots finish.
                        SIDEFINE.HumanInfo humanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, humanInfoId) as SIDEFINE.HumanInfo;
                        SIDEFINE.HumanData humanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id) as SIDEFINE.HumanData;
                        (SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, humanInfoId) as SIDEFINE.HumanInfo).cur_exp = m_finalExps[nIndex];
                        (SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, humanInfoId) as SIDEFINE.HumanInfo).cur_level = SIUTIL.Instance.GetHumanLevel(m_finalExps[nIndex], humanData.grade, humanInfo.cur_max_level);
                    }
                    else
                    {
                        isAllFinish = false;
                    }

                    ++nIndex;
                }

                if (isAllFinish == true)
                {
                    // After the grade coroutine has started, further ADD_EXP frames only redo the
                    // first pass until the status changes.
                    if (m_isOnShowGrade == true)
                    {
                        break;
                    }

                    SISOUND.Instance.Play(SISOUND.ESoundName.Result_Stamp, SIINFO.Instance.effectVolume, 1, 0);

                    StartCoroutine(OnShowGrade());
                    break;
                }


                // Each unfinished slot gets its share of the added experience over
                // AddingExpDuration. With 900 experience at 0.02 s per frame, the step is 6 and
                // takes 150 frames, about 3 s.
                nIndex = 0;
                foreach (int humanInfoId in m_humanInfoIdList)
                {
                    if (humanInfoId == 0)
                    {
                        ++nIndex;
                        continue;
                    }

                    if (m_isAddingExpFinished[nIndex] == true)
                    {
                        ++nIndex;
                        continue;
                    }

                    int incExp = (int)(m_AddedExps[nIndex] * Time.deltaTime / AddingExpDuration);

                    if (incExp <= 0)
                    {
                        incExp = 1;
                    }

                    // The final step is cut to what remains: at 895 of 900 a step of 6 becomes 5,
                    // and the slot is marked finished for the next frame's first pass.
                    if (m_accumulatedExp[nIndex] + incExp >= m_AddedExps[nIndex])
                    {
                        incExp = m_AddedExps[nIndex] - m_accumulatedExp[nIndex];

                        OnFinishAddingExp(nIndex);
                    }

                    m_accumulatedExp[nIndex] += incExp;
                    IncrementExp(incExp, nIndex);

                    ++nIndex;
                }
                break;

            case EffectStatus.SHOW_GRADE:
                // The stamp animation is turned on each frame, and SetStamp runs on the first
                // frame it reports not playing. SetStamp changes the stage, so it runs only once.
                m_spriteStamp.gameObject.GetComponent<UISpriteAnimation>().enabled = true;
                
                if (m_spriteStamp.gameObject.GetComponent<UISpriteAnimation>().isPlaying == false)
                {
                    SetStamp();
                }
                break;

            case EffectStatus.MOVE_CARD:
                // Keeps the three card tweens enabled until OnFinishCardMove moves the sequence to
                // SELECT_CARD.
                m_tpCard01.enabled = true;
                m_tpCard02.enabled = true;
                m_tpCard03.enabled = true;
                break;
            // These two stages only wait for card clicks, handled by the OnClickCard methods and
            // the reveal coroutine.
            case EffectStatus.SELECT_CARD:
                
                break;

            case EffectStatus.SHOW_CARD_RESULT:

                break;

            case EffectStatus.FINISHED:
                // Once the sequence ends, the buttons are shown on every frame in this stage.
                OnFinished();
                break;

            default:
                break;
        }
    }
}
