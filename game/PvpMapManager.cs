/*
 * Runs the PvP map scene with the same panel, click-latch and Escape handling as the battle map,
 * but it marks the session as PvP and plays the PvP track. The Start coroutine fetches the mail
 * list, the stage info and the enemy info in turn, waiting for each before the next. It then fills
 * every PvpBtn in the scene from the results. A pending unification win is shown at the end.
 */
using UnityEngine;
using System.Collections;

public class PvpMapManager : MonoBehaviour {

    public TipUI TipUI;
    public UIUnification UIUnification;
    enum EClickType
    {
        None,
        Home,
        Back
    }
    /// <summary>
    /// Set by the first Home or Back click and never cleared here, so a second click before the
    /// scene loads is ignored.
    /// </summary>
    EClickType eClickType;
    static PvpMapManager instance;
    
    public static PvpMapManager Instance
    {
        get
        {
            return instance;
        }
    }
    
    public GatchaUI GatchaUI;
    public GatchaUIFront GatchaUIFront;
    
    public void OpenTipUI()
    {
        int len = SIINFO.Instance.DictTipHeroData.Count;
        // Ints from Random.Range exclude the maximum, so ids run from 1 to the count: 3 entries
        // give 1, 2 or 3.
        int nRand = UnityEngine.Random.Range(0, len) + 1;
        
        int len2 = SIINFO.Instance.DictTipStringData.Count;
        int nRand2 = UnityEngine.Random.Range(0, len2) + 1;
        
        StartCoroutine(this.TipUI.Open(nRand, nRand2));
    }
    
    public void OpenUIUnification()
    {
        this.UIUnification.SetActive(true);
    }
    
    IEnumerator Start()
    {
        this.TipUI.Close();
        
        this.UIUnification.SetActive(false);
        
        this.GatchaUI.gameObject.SetActive(false);
        this.GatchaUIFront.gameObject.SetActive(false);
        
        BGMPlayer.Instance.PlayBGM("PvP_Music", SIINFO.Instance.bgmVolume);
        
        SIUI.Instance.OpenTopMenu();
        
        yield return StartCoroutine(SINETCMD.Instance.show_mail_list(null, SIINFO.Instance.UserInfo.id));
        
        // Each stage button shows the player's grade building there and the stage's holder.
        yield return StartCoroutine(SINETCMD.Instance.show_pvp_stage_info(null, SIINFO.Instance.UserInfo.id));
        yield return StartCoroutine(SINETCMD.Instance.show_pvp_enemy_info(null, SIINFO.Instance.UserInfo.id));
        foreach (PvpBtn btn in FindObjectsOfType(typeof(PvpBtn)))
        {
            // List.Find returns null when no info has this stage's id, so SetStatus can receive
            // null.
            btn.SetStatus(SIINFO.Instance.ListPvpInfo.Find(info => info.id == btn.stageIndex));
            // Stage indices are 1-based against this list: stage 1 reads element 0. The list
            // therefore needs at least as many entries as the highest stageIndex.
            btn.SetEnemy(SIINFO.Instance.ListPvpEnemyInfo[btn.stageIndex - 1]);
        }
        
        // A won unification is announced once, on the return to the map.
        if (SIINFO.Instance.IsUnified)
        {
            SIINFO.Instance.IsUnified = false;
            OpenUIUnification();
        }
    }
    
    void OnClickHome(GameObject go)
    {
        if (eClickType != EClickType.None)
            return;
            
        eClickType = EClickType.Home;
        
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
        go.GetComponent<TweenScale>().ResetToBeginning();
        go.GetComponent<TweenScale>().enabled = true;
    }
    
    void OnClickBack(GameObject go)
    {
        if (eClickType != EClickType.None)
            return;
            
        eClickType = EClickType.Back;
        
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
        go.GetComponent<TweenScale>().ResetToBeginning();
        go.GetComponent<TweenScale>().enabled = true;
    }
    
    public void OnTweenFinished()
    {
        if (eClickType == EClickType.None)
            return;
            
        switch (eClickType)
        {
        case EClickType.Home:
            SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.StartMenu);
            break;
            
        case EClickType.Back:
            SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.StartMenu);
            break;
        }
    }
    
    void Awake()
    {
        instance = this;
        
        goTopPanel = GameObject.Find("TopPanel");
        
        SIINFO.Instance.IsPvp = true;
    }

    void Update()
    {
        //Escape
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.StartMenu);
        }
        
        // Hides the top panel on every frame in which SIUI reports a UI list, and shows it again
        // otherwise.
        goTopPanel.SetActive(!SIUI.Instance.IsUIList());
    }
    public GameObject goTopPanel;
}
