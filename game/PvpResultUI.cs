/*
 * Shows the end-of-match PvP result panel and counts its figures up on screen. OpenUI stores the
 * target stage score, battle score and gold, plays the win or loss sound and title, and sets the
 * state to ADD_STAGE_SCORE. Update then acts on that state every frame, feeding a step to the
 * matching Increment method, which moves to the next state once its total reaches the target.
 * After gold, OnShowGrade waits half a second before SHOW_GRADE, SetStamp picks the grade sprite,
 * and FINISHED shows the confirm button; OnConfirmTweenFinished loads the PvpMap scene. Awake must
 * run before OpenUI, because it finds the child widgets that every later step writes to.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class PvpResultUI : MonoBehaviour {
	
	/// <summary>
	/// Phases of the result animation, in the order Update walks through them; NONE makes Update do
	/// nothing, as during the half-second wait before SHOW_GRADE.
	/// </summary>
	public enum EffectStatus
	{
		NONE,
		ADD_STAGE_SCORE,
		ADD_BATTLE_SCORE,
		ADD_GOLD,
		SHOW_GRADE,
		FINISHED
	}

	/// <summary>
	/// Seconds each count-up phase aims to take, since the per-frame step is the target times
	/// deltaTime divided by this.
	/// </summary>
	public const float AddingDuration = 1.0f;

	private EffectStatus m_effectStatus;
	
	private UISprite	 m_spriteStamp;
	private UISprite	 m_spriteTitle;
	
	private UILabel		 m_stageScore;
	private UILabel		 m_battleScore;
	private UILabel		 m_gold;
	
	private GameObject    m_confirmButton;
	private UILabel       m_labelBtnConfirm;
	private UILabel       m_stageScoreText;
	private UILabel       m_battleScoreText;
	private UILabel       m_rewardText;
	
	private int m_clearGrade;
	
	/// <summary>
	/// Amount added so far in the current phase; Update clamps steps against it, and each Increment
	/// method resets it to 0 when its phase ends so the next phase counts from zero.
	/// </summary>
	private int m_accumulatedNum;
	
	private int m_stageScoreNum;
	private int m_curStageScore;
	
	private int m_battleScoreNum;
	private int m_curBattleScore;
	
	private int m_goldAmountNum;
	private int m_curGoldAmount;

	private bool m_isCleared;

	private bool m_isOnShowGrade;
	
	/// <summary>
	/// clearGrade is read by SetStamp only when isCleared is true, where 1 to 5 pick the D, C, B, A
	/// or S stamp.
	/// </summary>
	public void OpenUI( bool isCleared, int stageScore, int battleScore, int goldAmount, int clearGrade )
	{
		gameObject.SetActive(true);
		
		m_isCleared = isCleared;
		m_clearGrade = clearGrade;
		
		if( isCleared )
		{
			// sound
			SISOUND.Instance.Play( SISOUND.ESoundName.Result_Success, SIINFO.Instance.effectVolume );
			// image
			m_spriteTitle.spriteName = "Score_Victory";
		}
		else
		{
			// sound		
			SISOUND.Instance.Play( SISOUND.ESoundName.Result_Fail, SIINFO.Instance.effectVolume );
			// image
			m_spriteTitle.spriteName = "Score_Defeat";	
		}

		// 플래이트 블러 활성화
		DominationManager.Instance.goPlate.GetComponent<UISprite>().enabled = true;
		DominationManager.Instance.goPlate.GetComponent<UISprite>().color = Color.white;
		
		// 플래이트가 보이도록 처리
		DominationManager.Instance.goPlate.GetComponent<TweenColor>().enabled = true;
		DominationManager.Instance.goPlate.GetComponent<TweenColor>().ResetToBeginning();
		// 배경음 끔
		BGMPlayer.Instance.StopBGM();

		m_stageScoreNum = stageScore;
		m_battleScoreNum = battleScore;
		m_goldAmountNum = goldAmount;
		
		// sound
		GetComponent<AudioSource>().Stop();
			
		// Setting the state here starts the counting in the next Update; Stop followed by Play
		// restarts the counting sound from its beginning.
		m_effectStatus = EffectStatus.ADD_STAGE_SCORE;
		GetComponent<AudioSource>().Play();
	}
	
	public void CloseUI()
	{
	}		
	
	public void IncrementStageScore( int addedStageScore )
	{
		m_curStageScore = m_curStageScore + addedStageScore;
		m_stageScore.text = m_curStageScore.ToString();
		
		// Reaching or passing the target ends the stage phase; a target of 0 ends it on the first
		// call, because a step of 0 still passes the check.
		if( m_curStageScore >= m_stageScoreNum )
		{
			// sound
			GetComponent<AudioSource>().Stop();
			
			m_effectStatus = EffectStatus.ADD_BATTLE_SCORE;

			GetComponent<AudioSource>().Play();		

			m_accumulatedNum = 0;			
		}
	}
	
	public void IncrementBattleScore( int addedBattleScore )
	{
		m_curBattleScore = m_curBattleScore + addedBattleScore;
		m_battleScore.text = m_curBattleScore.ToString();
		
		if( m_curBattleScore >= m_battleScoreNum )
		{
			// sound
			GetComponent<AudioSource>().Stop();
				
			m_effectStatus = EffectStatus.ADD_GOLD;
				
			GetComponent<AudioSource>().Play();

			m_accumulatedNum = 0;
		}
	}
	
	public void IncrementGold( int addedGold )
	{
		m_curGoldAmount = m_curGoldAmount + addedGold;
		m_gold.text = m_curGoldAmount.ToString();
		
		if( m_curGoldAmount >= m_goldAmountNum )
		{
			// sound
			GetComponent<AudioSource>().Stop();

			m_accumulatedNum = 0;
			
			// NONE halts Update's counting while the coroutine below waits, so no extra gold is
			// added before the grade is shown.
			m_effectStatus = EffectStatus.NONE;
			
			// sound
			SISOUND.Instance.Play( SISOUND.ESoundName.Result_Stamp, SIINFO.Instance.effectVolume, 1f, 0f);
				
			StartCoroutine(OnShowGrade());			
		}
		
		
	}	
	
	public void SetStamp()
	{		
		if( m_isCleared )
		{
			// A grade outside 1 to 5 sets no sprite, leaving whatever the stamp already shows.
			if( m_clearGrade == 1 )
			{
				m_spriteStamp.spriteName = "Score_Ani_D";
			}
			else if( m_clearGrade == 2 )
			{
				m_spriteStamp.spriteName = "Score_Ani_C";
			}
			else if( m_clearGrade == 3 )
			{
				m_spriteStamp.spriteName = "Score_Ani_B";
			}
			else if( m_clearGrade == 4 )
			{
				m_spriteStamp.spriteName = "Score_Ani_A";
			}
			else if( m_clearGrade == 5 )
			{
				m_spriteStamp.spriteName = "Score_Ani_S";
			}				
		}
		else
		{
			m_spriteStamp.spriteName = "Score_Ani_F";
		}	
		
		m_effectStatus = EffectStatus.FINISHED;
	}		
	
	private void OnClickConfirm( GameObject go )
	{
		TweenScale tweenScale = go.GetComponent<TweenScale>();
				
		// 버튼 움직이는 중에는 클릭할 수 없음
		if( tweenScale.enabled )
		{
			return;
		}
		
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
		
		SISOUND.Instance.Play( SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume );
	}	
	
	public void OnConfirmTweenFinished()
	{
		SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.PvpMap);	
	}
		
	public void OnFinished()
	{
		m_confirmButton.SetActive(true);
	}
		
	
	private void OnGetChildObject(GameObject obj)
	{
		// Children are matched by name; a widget with no matching child stays null, and if two
		// children share a name, the last one found wins.
		Transform[] childList = obj.GetComponentsInChildren<Transform>();
		foreach ( Transform c in childList )
		{
			switch( c.name )
			{
			case "ConfirmButton":
				m_confirmButton = c.gameObject;
				m_labelBtnConfirm = c.GetComponentInChildren<UILabel>();
				m_labelBtnConfirm.text = SILANGUAGE.Instance.langList[20];
				// The button stays hidden until the FINISHED state calls OnFinished.
				m_confirmButton.SetActive(false);
				break;
			case "Stamp":
				m_spriteStamp = c.GetComponent<UISprite>();
				break;
			case "Title":
				m_spriteTitle = c.GetComponent<UISprite>();
				break;
			case "StageScore":
				m_stageScore = c.GetComponent<UILabel>();
				break;
			case "BattleScore":
				m_battleScore = c.GetComponent<UILabel>();
				break;
			case "Reward":
				m_gold = c.GetComponent<UILabel>();
				break;
			case "StageScoreText":
				m_stageScoreText = c.GetComponent<UILabel>();
				m_stageScoreText.text = SILANGUAGE.Instance.langList[75];
				break;
			case "BattleScoreText":
				m_battleScoreText = c.GetComponent<UILabel>();
				m_battleScoreText.text = SILANGUAGE.Instance.langList[94];
				break;
			case "RewardText":
				m_rewardText = c.GetComponent<UILabel>();
				m_rewardText.text = SILANGUAGE.Instance.langList[95];
				break;
			}
		}
	}
	
	void Awake () {
		OnGetChildObject( gameObject );
	}

	void Start () {
	}
	
	private IEnumerator OnShowGrade()
	{
		m_isOnShowGrade = true;
		yield return new WaitForSeconds(0.5f);
		m_effectStatus = EffectStatus.SHOW_GRADE;	
	}
	
	void Update () {
		switch( m_effectStatus )
		{
			case EffectStatus.ADD_STAGE_SCORE:
					// With a target of 600 at deltaTime 0.016, the step is 600 × 0.016 / 1 = 9.6,
					// which truncates to 9. With a target of 30 at 60 fps, the step truncates to 0
					// and is raised to 1, so small totals count one point per frame.
					int stageScoreAdded = (int)( m_stageScoreNum * Time.deltaTime / AddingDuration );
					if( stageScoreAdded <= 0 )
					{
						stageScoreAdded = 1;
					}
					// Clamps the last step so the total lands exactly on the target; for example,
					// 597 already added plus a step of 9 becomes a step of 3.
					if( m_accumulatedNum + stageScoreAdded >= m_stageScoreNum )
					{
						stageScoreAdded = m_stageScoreNum - m_accumulatedNum;
					}
					
					m_accumulatedNum += stageScoreAdded;
					
					IncrementStageScore( stageScoreAdded );
				break;
			case EffectStatus.ADD_BATTLE_SCORE:
					// This phase and the gold phase follow the same step, minimum and clamp rules
					// as the stage score phase.
					int battleScoreAdded = (int)( m_battleScoreNum * Time.deltaTime / AddingDuration );
					if( battleScoreAdded <= 0 )
					{
						battleScoreAdded = 1;
					}
					if( m_accumulatedNum + battleScoreAdded >= m_battleScoreNum )
					{
						battleScoreAdded = m_battleScoreNum - m_accumulatedNum;
					}
				
					m_accumulatedNum += battleScoreAdded;
				
					IncrementBattleScore( battleScoreAdded );
				break;
			case EffectStatus.ADD_GOLD:
					int goldAdded = (int)( m_goldAmountNum * Time.deltaTime / AddingDuration );
					if( goldAdded <= 0 )
					{
						goldAdded = 1;
					}
					if( m_accumulatedNum + goldAdded >= m_goldAmountNum )
					{
						goldAdded = m_goldAmountNum - m_accumulatedNum;
					}
				
					m_accumulatedNum += goldAdded;
				
					IncrementGold( goldAdded );
				break;
			case EffectStatus.SHOW_GRADE:
					// Enables the stamp animation on each frame of this state; once it reports it
					// is no longer playing, SetStamp swaps in the final grade sprite and moves the
					// state to FINISHED.
					UISpriteAnimation animation = m_spriteStamp.gameObject.GetComponent<UISpriteAnimation>();
					animation.enabled = true;
				
					if( m_spriteStamp.gameObject.GetComponent<UISpriteAnimation>().isPlaying == false )
					{
						SetStamp();
					}
				break;
			case EffectStatus.FINISHED:
					// Runs on every frame after the grade is stamped; activating the already
					// active button again has no further effect.
					OnFinished();
				break;
		}
	}
}
