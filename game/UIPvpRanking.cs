/*
 * Drives the PvP ranking screen: a scrollable list of ranked players, the local player's own
 * statistics, and buttons leading to the reward panel and to battle preparation. Awake wires every
 * field by child name and writes the fixed labels from the language list. Start then hides the
 * reward panel, builds one row per entry in the shared ranking list and fills in the player's
 * numbers. The button clicks only play a press tween and a sound; the follow-up actions sit in
 * OnRewardTweenFinished and OnBattlePrepareTweenFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIPvpRanking : MonoBehaviour 
{
	/// <summary>
	/// Child panel found in Awake. Start hides it, and OnRewardTweenFinished shows it, which also
	/// rebuilds its list.
	/// </summary>
	public UIPvpReward 	uiPvpReward;
	
	public GameObject 	goIconPanelRanking;	
	public GameObject 	pivotRankingList;
	public UIScrollView scrollViewRanking;
	
	public	UILabel	m_myRanking;
	public	UILabel	m_stageScore;
	public	UILabel	m_battleScore;
	public	UILabel	m_battleNum;
	public	UILabel	m_winNum;
	public	UILabel	m_loseNum;
		
	public	UILabel	m_titleRanking;
	public	UILabel	m_titleInfo;
	public	UILabel	m_titleReward;
	public	UILabel	m_myRankingText;
	public	UILabel	m_stageScoreText;
	public	UILabel	m_battleScoreText;
	public	UILabel	m_battleNumText;
	public	UILabel	m_winNumText;
	public	UILabel	m_loseNumText;	
	public	UILabel	m_battleCostText;	
	public	UILabel	m_battlePrizeText;
	public	UILabel	m_rewardBtnText;
	public	UILabel	m_battleBtnText;

	/// <summary>
	/// Rows currently shown. ClearList destroys their objects before each rebuild, so rows never
	/// pile up.
	/// </summary>
	public List<UIPvpRankingTemplate> listIcons = new List< UIPvpRankingTemplate >();

	public UIPvpRanking() : base()
	{
	}
	
	public void OnClickExit()
	{
		// Closes this screen through the shared UI manager, using its type, rather than
		// deactivating this object here.
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume, 1.0f);
		SIUI.Instance.CloseUI(SIUI.EOpenUIType.PvpRankingUI);
	}

	void OnClickReward(GameObject go)
	{
		// An enabled tween is treated as still playing, so presses during the animation are
		// ignored instead of restarting it. The button must carry a TweenScale; otherwise ts is
		// null and the next line throws.
		TweenScale ts = go.GetComponent<TweenScale>();
        if (ts.enabled == true)
        {
            return;
        }
        else
        {
            // Rewinding before playing makes every accepted press run the full animation from its
            // start.
            ts.ResetToBeginning();
            ts.PlayForward();
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1.0f);
        }
	}
	
	public void OnRewardTweenFinished()
	{
		// Activating the panel also makes it regenerate its reward rows.
		uiPvpReward.SetActive(true);
	}

	void OnClickBattlePrepare(GameObject go)
	{
		TweenScale ts = go.GetComponent<TweenScale>();
        if (ts.enabled == true)
        {
            return;
        }
        else
        {
            ts.ResetToBeginning();
            ts.PlayForward();
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1.0f);
        }
	}
			
	public void OnBattlePrepareTweenFinished()
	{
		SIUI.Instance.OpenUI(SIUI.EOpenUIType.PvpPrepareUI, -1, -1, true);
	}
		
	private void ClearList() 
	{
		foreach( UIPvpRankingTemplate item in listIcons)
		{
			Destroy( item.gameObject );
		}
		listIcons.Clear();
	}
	
	private void GenerateRanking()
	{
		// The icon panel is turned on before rows are added under the clip panel.
		goIconPanelRanking.SetActive(true);
		// Clearing first keeps listIcons.Count equal to index, so the row offset and the shown
		// rank stay in step.
		ClearList();
		
		int index = 0;
		// Rows follow the order of the shared list. The rank shown comes from the position in that
		// list, not from the entry itself.
		foreach (SIDEFINE.PvpRankingInfo info in SIINFO.Instance.ListPvpRankingInfo) 
		{		
			int row = listIcons.Count;
			
			// Row offset from the count already placed, e.g. the third row (row 2) sits at y 215 -
			// 240 = -25.
			float dy = row * 120;
			
			// Each row is a fresh copy of a prefab loaded from Resources.
			GameObject goUIPvpRankingTemplate = Instantiate(Resources.Load("UI/UIPvp/UIPvpRankingTemplate")) as GameObject;
			// Setting parent this way keeps the world transform, so local position, rotation and
			// scale are reset explicitly afterwards.
			goUIPvpRankingTemplate.transform.parent = pivotRankingList.transform;
			goUIPvpRankingTemplate.transform.localPosition = new Vector3(-5, 215.0f - dy, 0);
			goUIPvpRankingTemplate.transform.localEulerAngles = Vector3.zero;
			goUIPvpRankingTemplate.transform.localScale = Vector3.one;
			
			// For an active prefab, the row's Awake has already wired its labels during
			// Instantiate, so SetRankingTemplate can be called right away.
			UIPvpRankingTemplate uiPvpRankingTemplate = goUIPvpRankingTemplate.GetComponent<UIPvpRankingTemplate>();
			// index+1 turns the zero-based position into a 1-based rank, so the first entry shows
			// 1.
			uiPvpRankingTemplate.SetRankingTemplate(info.asset_name, info.username, index+1, info.score);
			listIcons.Add( uiPvpRankingTemplate );
			
			++index;
		}
		
		// The scroll view is reset a short moment later rather than now, once the new rows are in
		// place under it.
		StartCoroutine( LateScrollBar() );
	}

	public void	SetMyInfo()
	{
		// The ranking is shown as a caption followed by a percentage. Both scores share one unit
		// string from the language list, and the three counts share another.
		m_myRanking.text = SILANGUAGE.Instance.langList[84] + " " + SIINFO.Instance.PvpMyInfo.ranking + "%";
		m_stageScore.text = SIINFO.Instance.PvpMyInfo.stage_score + " " + SILANGUAGE.Instance.langList[85];
		m_battleScore.text = SIINFO.Instance.PvpMyInfo.battle_score + " " + SILANGUAGE.Instance.langList[85];
		m_battleNum.text = SIINFO.Instance.PvpMyInfo.battle_num + " " + SILANGUAGE.Instance.langList[86];
		m_winNum.text = SIINFO.Instance.PvpMyInfo.win + " " + SILANGUAGE.Instance.langList[86];
		m_loseNum.text = SIINFO.Instance.PvpMyInfo.lose + " " + SILANGUAGE.Instance.langList[86];
	}
	
	private IEnumerator LateScrollBar()
	{		
		yield return new WaitForSeconds(0.1f);
		scrollViewRanking.ResetPosition();
	}
	
	/// <summary>
	/// Label texts are written here only once, so they follow the language active at Awake and are
	/// not refreshed later.
	/// </summary>
	private void OnGetChildObject(GameObject obj)
	{
		Transform[] childs = obj.GetComponentsInChildren<Transform>();
		foreach (Transform c in childs)
		{
            switch (c.name)
            {		
			case "UIPvpReward":	
				uiPvpReward = c.GetComponent<UIPvpReward>();
				break;

			case "IconPanelRanking":	
				goIconPanelRanking = c.gameObject;
				break;	
			case "ClipPanelRanking":		
				// The clip panel is both the parent for new rows and the scroll view that
				// LateScrollBar resets.
				pivotRankingList = c.gameObject;
				scrollViewRanking = c.GetComponent<UIScrollView>();
				break;

			case "MyRanking":	
				m_myRanking = c.GetComponent<UILabel>();
				break;
			case "StageScore":		
				m_stageScore = c.GetComponent<UILabel>();
				break;
			case "BattleScore":	
				m_battleScore = c.GetComponent<UILabel>();
				break;
			case "BattleNum":		
				m_battleNum = c.GetComponent<UILabel>();
				break;
			case "VictoryNum":	
				m_winNum = c.GetComponent<UILabel>();
				break;
			case "LoseNum":		
				m_loseNum = c.GetComponent<UILabel>();
				break;
				
			case "TitleRanking":	
				m_titleRanking = c.GetComponent<UILabel>();
				m_titleRanking.text = SILANGUAGE.Instance.langList[72];
				break;
			case "TitleInfo":	
				m_titleInfo = c.GetComponent<UILabel>();
				m_titleInfo.text = SILANGUAGE.Instance.langList[73];
				break;
			case "TitleReward":	
				m_titleReward = c.GetComponent<UILabel>();
				m_titleReward.text = SILANGUAGE.Instance.langList[136];
				break;

			case "MyRankingText":	
				m_myRankingText = c.GetComponent<UILabel>();
				m_myRankingText.text = SILANGUAGE.Instance.langList[74];
				break;
			case "StageScoreText":	
				m_stageScoreText = c.GetComponent<UILabel>();
				m_stageScoreText.text = SILANGUAGE.Instance.langList[75];
				break;
			case "BattleScoreText":	
				m_battleScoreText = c.GetComponent<UILabel>();
				m_battleScoreText.text = SILANGUAGE.Instance.langList[76];
				break;
			case "BattleNumText":	
				m_battleNumText = c.GetComponent<UILabel>();
				m_battleNumText.text = SILANGUAGE.Instance.langList[77];
				break;
			case "VictoryNumText":	
				m_winNumText = c.GetComponent<UILabel>();
				m_winNumText.text = SILANGUAGE.Instance.langList[78];
				break;
			case "LoseNumText":	
				m_loseNumText = c.GetComponent<UILabel>();
				m_loseNumText.text = SILANGUAGE.Instance.langList[79];
				break;
			case "BattleCostText":	
				m_battleCostText = c.GetComponent<UILabel>();
				m_battleCostText.text = SILANGUAGE.Instance.langList[80];
				break;	
			case "BattlePrizeText":	
				m_battlePrizeText = c.GetComponent<UILabel>();
				m_battlePrizeText.text = SILANGUAGE.Instance.langList[81];
				break;
			case "RewardButton":	
				// The button's label may sit on a child, so this searches the button and its
				// descendants.
				m_rewardBtnText = c.GetComponentInChildren<UILabel>();
				m_rewardBtnText.text = SILANGUAGE.Instance.langList[82];
				break;
			case "BtnBattle":	
				m_battleBtnText = c.GetComponentInChildren<UILabel>();
				m_battleBtnText.text = SILANGUAGE.Instance.langList[83];
				break;
            }
        }
    }

    void Awake () 
	{
    	OnGetChildObject(gameObject);
    }
		
    // Use this for initialization
    void Start () 
	{
		// The reward panel is hidden before the list is built, so the screen opens on the ranking
		// view.
		uiPvpReward.SetActive(false);
		GenerateRanking();
		SetMyInfo();
    }
    
    // Update is called once per frame
    void Update () 
	{
	
    }
}
