/*
 * Runs the non-PvP map scene. Awake registers this object as the static instance, finds the top
 * panel and marks the session as not PvP. Start hides the ranking, tip and gacha panels, plays one
 * of two title tracks and opens the top menu. Home and Back clicks only latch a choice and start
 * the button's scale tween, and the load of the start menu waits for OnTweenFinished. Each frame,
 * Escape loads the start menu directly, and the top panel is hidden while SIUI reports a UI list.
 */
using UnityEngine;

public class BattleMapManager : MonoBehaviour
{
    public UIRanking UIRanking;
    public TipUI TipUI;
    enum EClickType
    {
        None,
        Home,
        Back
    }
    /// <summary>
    /// Starts at None, and the first Home or Back click sets it. Nothing here sets it back, so
    /// later clicks are ignored until the scene is loaded again.
    /// </summary>
    EClickType eClickType;
    static BattleMapManager instance;
    
    public static BattleMapManager Instance
    {
        get
        {
            return instance;
        }
    }
    
    public void OpenRankingUI()
    {
        this.UIRanking.SetActive(true);
    }
    
    public GatchaUI GatchaUI;
    public GatchaUIFront GatchaUIFront;
    
    public void OpenTipUI()
    {
        int len = SIINFO.Instance.DictTipHeroData.Count;
        // Random.Range with ints excludes its upper bound, so ids run from 1 to the count: with 4
        // entries nRand is 1 to 4, and an empty dictionary still gives 1.
        int nRand = UnityEngine.Random.Range(0, len) + 1;
        
        int len2 = SIINFO.Instance.DictTipStringData.Count;
        int nRand2 = UnityEngine.Random.Range(0, len2) + 1;
        
        StartCoroutine(this.TipUI.Open(nRand, nRand2));
    }
    
    void Start()
    {
        this.UIRanking.SetActive(false);
        this.TipUI.Close();
        this.GatchaUI.gameObject.SetActive(false);
        this.GatchaUIFront.gameObject.SetActive(false);
        
        // Yields 0 or 1, so each title track has an equal chance.
        int nRand = UnityEngine.Random.Range(0, 2);
        if (nRand == 0)
        {
            BGMPlayer.Instance.PlayBGM("Main_Title", SIINFO.Instance.bgmVolume); 
        }
        else
        {
            BGMPlayer.Instance.PlayBGM("Main_Title_new_hope", SIINFO.Instance.bgmVolume); 
        }

        SIUI.Instance.OpenTopMenu();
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
        
        SIINFO.Instance.IsPvp = false;
    }
    
    void Update()
    {
        //Escape
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.StartMenu);
        }
        
        goTopPanel.SetActive(!SIUI.Instance.IsUIList());
    }
    public GameObject goTopPanel;
}
