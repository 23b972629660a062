/*
 * A button for one PvP stage that shows a building for the player's grade there and the name and
 * picture of whoever holds it. SetStatus must run before SetEnemy, because SetEnemy reads the win
 * flag that SetStatus stores. A click plays a scale tween, and OnTweenFinished fetches ranking
 * data and opens the ranking window.
 */
using UnityEngine;
using System.Collections;

public class PvpBtn : MonoBehaviour
{
	public int stageIndex;
	public int score;
	public int win;
	public int grade;
	public int enemyID;
	public string facebookID;
	public string userName;
	
	public enum STAGE_STATUS
	{
		/// <summary>
		/// The values match the server grades 0 to 5, so SetStatus maps each grade to the member
		/// with the same number.
		/// </summary>
		READY = 0,
		RANK1 = 1,
		RANK2 = 2,
		RANK3 = 3,
		RANK4 = 4,
		RANK5 = 5
	};
	
	public STAGE_STATUS StageStatus = STAGE_STATUS.READY;
	
	public UISprite spriteBuilding;
	public TweenScale tsButton;
	
	public UITexture ownerProfile;
	public Texture2D profileTexture;
	
	public UILabel labelUserName;
	
	/// <summary>
	/// Finds the widgets on this object and its children at runtime, overwriting any set in the
	/// inspector. The blank 60 by 60 texture is replaced when SetEnemy loads a picture.
	/// </summary>
	void Awake()
	{
		spriteBuilding = gameObject.GetComponent<UISprite>();
		tsButton = gameObject.GetComponent<TweenScale>();		
		ownerProfile = gameObject.GetComponentInChildren<UITexture>();
		labelUserName = gameObject.GetComponentInChildren<UILabel>();
		profileTexture = new Texture2D(60, 60);
	}
	
	void Start()
	{
	}
	
	void OnClick()
	{
		// The tween disables itself when it finishes, so a click during the animation is dropped.
		if (tsButton.enabled)
			return;
		tsButton.ResetToBeginning();
		tsButton.PlayForward();
	}
	
	/// <summary>
	/// The chosen stage and its holder become the next match's; the ranking opens with the
	/// stage's records and the holder's team fetched.
	/// </summary>
	public void OnTweenFinished()
	{
		StartCoroutine(OpenRanking());
	}
	
	/// <summary>
	/// The stage and enemy are stored globally before the requests, so later screens can read them.
	/// The three requests run one after another, each awaited, and the window opens only after the
	/// last.
	/// </summary>
	IEnumerator OpenRanking()
	{
		SIINFO.Instance.CurrentPvpStageIndex = stageIndex;
		SIINFO.Instance.CurrentPvpEnemyID = enemyID;
		yield return StartCoroutine(SINETCMD.Instance.show_pvp_my_info(null, SIINFO.Instance.UserInfo.id, stageIndex));
		yield return StartCoroutine(SINETCMD.Instance.show_pvp_ranking_info(null));
		yield return StartCoroutine(SINETCMD.Instance.show_pvp_enemy_team(null, enemyID));
		SIUI.Instance.OpenUI(SIUI.EOpenUIType.PvpRankingUI, -1, -1, true);
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// READY and RANK1 share the first house sprite, and each higher rank has its own.
	/// </summary>
	public void SetBuilding()
	{
		switch(StageStatus)
		{
			case STAGE_STATUS.READY:
			spriteBuilding.spriteName = "PVP_House_Level_01";
			break;
			case STAGE_STATUS.RANK1:
			spriteBuilding.spriteName = "PVP_House_Level_01";
			break;
			case STAGE_STATUS.RANK2:
			spriteBuilding.spriteName = "PVP_House_Level_02";
			break;
			case STAGE_STATUS.RANK3:
			spriteBuilding.spriteName = "PVP_House_Level_03";
			break;
			case STAGE_STATUS.RANK4:
			spriteBuilding.spriteName = "PVP_House_Level_04";
			break;
			case STAGE_STATUS.RANK5:
			spriteBuilding.spriteName = "PVP_House_Level_05";
			break;
		}		
	}
	
	/// <summary>
	/// Grades 0 or below give READY and 1 to 5 give the matching rank. A grade above 5 keeps the
	/// previous StageStatus, so the building does not change.
	/// </summary>
	public void SetStatus(SIDEFINE.PvpInfo pvpInfo)
	{
	    score = pvpInfo.score;
		win = pvpInfo.win;
		grade =	pvpInfo.grade;

		SIDEFINE.StageScoreData stageScoreData = (SIDEFINE.StageScoreData)SIINFO.Instance.GetData(SIINFO.EDataType.StageScoreData, stageIndex);
		
		if(grade <= 0)
		{
			StageStatus = STAGE_STATUS.READY;
		}		
		else if(grade == 1)
		{
			StageStatus = STAGE_STATUS.RANK1;
		}
		else if(grade == 2)
		{
			StageStatus = STAGE_STATUS.RANK2;
		}
		else if(grade == 3)
		{
			StageStatus = STAGE_STATUS.RANK3;
		}
		else if(grade == 4)
		{
			StageStatus = STAGE_STATUS.RANK4;
		}
		else if(grade == 5)
		{
			StageStatus = STAGE_STATUS.RANK5;
		}
		
		SetBuilding();
	}
	
	/// <summary>
	/// When win is 1, the player's own picture and name are shown instead of the enemy's. enemyID
	/// still comes from the enemy info, so OpenRanking fetches the same team either way.
	/// </summary>
	public void SetEnemy(SIDEFINE.PvpEnemyInfo pvpEnemyInfo)
	{
		enemyID = pvpEnemyInfo.enemy_id;
		facebookID = pvpEnemyInfo.facebook_id;
		userName = pvpEnemyInfo.user_name;
		
		if(win == 1)
		{
			profileTexture = Resources.Load("UI/Texture/Pvp_User") as Texture2D;
			userName = SIINFO.Instance.UserInfo.username;
		}
		else
		{
			profileTexture = Resources.Load("UI/Texture/Pvp_Enemy") as Texture2D;
		}		

		ownerProfile.mainTexture = profileTexture;
		labelUserName.text = userName;
	}
	
    IEnumerator SetProfile(string fb_id)
    {
		WWW url = new WWW("http://graph.facebook.com/"+fb_id+"/picture");
		yield return url;
		url.LoadImageIntoTexture(profileTexture);
    }
}
