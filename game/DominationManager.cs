/*
 * Runs a stage of back-to-back one-on-one fights, either a domination stage or a PvP match,
 * between the player's three team slots and a list of enemies. Start sums both sides' HP and picks
 * a domain, then Reset builds each round and hands off to GameStart. Update polls HP and calls
 * StageOver, whose Result leads to NextRound after a win or OpenContinue after a draw or loss, and
 * both call Reset again. When every enemy is beaten or no hero is left, a server command goes out
 * and HandleResponse applies the reply. Attacks are serialized through eGameState and
 * stackAttackData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// Implements INetworkResponseListener so the SINETCMD commands it starts with itself as listener
/// report back through HandleResponse. The dead_slot flags it reads and writes are kept on
/// SIINFO.Instance.UserInfo rather than on this component.
/// </summary>
public class DominationManager : MonoBehaviour, INetworkResponseListener {
	public UIRanking		UIRanking;
	/// <summary>
	/// Count of entries in SIINFO.Instance.CurrentBattleEnemyList, set in Awake. Reset sends the
	/// clear command once DefeatedEnemyNum reaches it.
	/// </summary>
	public int				MaxEnemyNum;
	/// <summary>
	/// Index of the enemy being fought in CurrentBattleEnemyList. Result raises it by one after
	/// each win only. A draw or loss leaves it unchanged, so the same enemy is fought again.
	/// </summary>
	public int				DefeatedEnemyNum;
	
	/// <summary>
	/// Set in Awake and returned by Instance. Nothing here clears it when the object is destroyed.
	/// </summary>
	private static DominationManager	instance;
	public UIStatusBar 		uiStatusBar;
	
	public CameraPathBezierAnimator		camPathMe;
	public CameraPathBezierAnimator		camPathEnemy;
	
	public GameObject 					goEffectGradeCombo;
	public GameObject 					goEffectGradeMiss;
	public GameObject 					goEffectGradeNormal;
	public GameObject 					goEffectGradeGood;
	public GameObject 					goEffectGradePerfect;
	public GameObject 					pivotEffectGrade;
	
	public UIBattle						uiBattle;
	public UIAtlas						uiAtlas;
	public GameObject					goPlate;
	
	public RewardUI						RewardUI;
	public GatchaUI						GatchaUI;
	public GatchaUIFront				GatchaUIFront;
	public PvpResultUI					PvpResultUI;
	
	public GameObject					goHPBar;
	public GameObject					goHPBarEnemy2;
	
	public GameObject					goUIRoundNoticeCenter;
	public GameObject					goUIRoundNoticeTop;
	
	public GameObject					goUIBossNoticeTop;
	
	public GameObject					goUIContinueNotice;
	
	private	GameObject					goSkyBox;
	private GameObject					goWorld;
	
	public GameObject					Arrow1;
	public GameObject					Arrow2;
	public GameObject					Arrow3;
	
	/// <summary>
	/// Number of rounds set up so far. Reset reads it for the music track and the round number, and
	/// only adds one at its very end.
	/// </summary>
	private int						battleCount;
	
	private Human					humanMe;
	private Human					humanEnemy;
	
	/// <summary>
	/// Domain row chosen in Start. Its id selects the map, sky and dust assets, and its weather
	/// field selects the weather prefab.
	/// </summary>
	public SIDEFINE.DomainData		domainData;
	
	public enum EGameState {
		None = 0,
		Started,
		Finished,
		ActionFreeze,
		PrepareAction,
	}
	
	/// <summary>
	/// Gates Update and the attack queue. It is None while a round is built and after the intros,
	/// and PrepareAction during an intro. It becomes Started once GameStart runs, ActionFreeze
	/// while an attack plays, and Finished from StageOver until the next Reset.
	/// </summary>
	public EGameState		eGameState;
	
	public enum EGameResult {
		None = 0,
		Draw,
		Win,
		Lose,
	}
	
	/// <summary>
	/// Set by StageOver and read by Result. It stays None if StageOver runs while neither fighter
	/// is at or below 0 HP.
	/// </summary>
	public EGameResult		eGameResult;
	
	private GameObject					goOptionEagle;
	private MeleeWeaponTrail[]			eagleTrails;
	
	private GameObject					goWeather;
	private GameObject					goDustMy;
	private GameObject					goDustEnemy;
	/// <summary>
	/// HP each fighter had when Reset destroyed it, handed as the starting HP to the next Setup
	/// call. Both are 0 on the first round, since no fighter exists yet.
	/// </summary>
	private int							currentMyHeroHP;
	private int							currentEnemyHeroHP;
	
	/// <summary>
	/// Sums of the team's and all enemies' starting HP, computed in Start with one shared health
	/// formula. The clear command sends totalHeroHP, and GetRemainedEnemyDamageRatio divides by
	/// totalEnemyHP.
	/// </summary>
	public int							totalHeroHP;
	public int							totalEnemyHP;
	/// <summary>
	/// Filled in only by Reset's clear branch, from the current hero's HP plus the full HP of each
	/// filled team slot after it.
	/// </summary>
	public int							remainedHeroHP;
	public int							remainedEnemyHP;
	/// <summary>
	/// Clamped and read by GetRemainedEnemyDamageRatio. perfectNum and comboNum are sent with the
	/// PvE clear command.
	/// </summary>
	public int							totalEnemyDamage;
	public int							perfectNum;
	public int							comboNum;
	
	/// <summary>
	/// Set by StageOver and cleared by Reset. While it is true, Attack and AttackCombo start no new
	/// strike.
	/// </summary>
	public bool							isBattleFinished;
	
	/// <summary>
	/// Pending attacks, last in first out. Attack and AttackCombo push every request and pop it
	/// straight back when no attack is playing. Otherwise the request waits for AttackFinished,
	/// which replays the newest one first.
	/// </summary>
	public Stack<AttackData>			stackAttackData = new Stack<AttackData>();
	public struct	AttackData {
		public	HumanAction.EAttackType		type;
		public	HumanAction.EAttackPower	power;
	}
	
	//get response of network command
	void INetworkResponseListener.HandleResponse (INetworkResponse response)
	{
		// Each case first closes the waiting timer and puts Time.timeScale back to 1 before
		// looking at the result, so a reply that is not SUCCESS still unblocks the screen. A cmd
		// matching no case is ignored.
		string cmd				= response.GetCMD();
		ENetworkResponseType valid 	= response.GetValid();
		JsonData json			= response.GetData() as JsonData;
		
		switch(cmd){
		case "do_update_domination_clear":
			SIUI.Instance.CloseWaitingTimer();
			Time.timeScale = 1.0f;
			
			if(valid ==  ENetworkResponseType.SUCCESS)
			{
				// Every field is read with LitJson's explicit int cast, so the reply has to carry
				// each key read here as an integer value.
				int ret_total_score							= (int)json["total_score"];
				int ret_reward_gold							= (int)json["reward_gold"];
				int ret_reward_exp							= (int)json["reward_exp"];
				int ret_additional_gold						= (int)json["additional_gold"];
				int ret_card_reward_type					= (int)json["card_reward_type"];
				
				int ret_added_human_id						= (int)json["added_human_id"];
				int ret_new_human_info_id					= (int)json["new_human_info_id"];
				int ret_added_item_id						= (int)json["added_item_id"];
				int ret_added_gold							= (int)json["added_gold"];
				
				int ret_added_exp_01						= (int)json["added_exp_01"];
				int ret_cur_exp_01							= (int)json["cur_exp_01"];
				int ret_added_exp_02						= (int)json["added_exp_02"];
				int ret_cur_exp_02							= (int)json["cur_exp_02"];
				int ret_added_exp_03						= (int)json["added_exp_03"];
				int ret_cur_exp_03							= (int)json["cur_exp_03"];
				int ret_cur_gold							= (int)json["cur_gold"];
				int ret_cur_cash 							= (int)json["cur_cash"];
				int ret_reward_cash							= (int)json["reward_cash"];
				// The server's current totals replace the local gold and cash rather than the
				// rewards being added to them. TopMenuResetInfo is called only after both are
				// written.
				SIINFO.Instance.UserInfo.gold				= ret_cur_gold;
				SIINFO.Instance.UserInfo.cash				= ret_cur_cash;
				
				SIUI.Instance.TopMenuResetInfo();
				
				//Accepts response parameter
				SIINFO.Instance.IsGivingCashForStageClear 		= (bool)json["giving_cash"];
				
				// A positive new_human_info_id means a hero was granted. It is registered locally
				// under that id at level 1 with no exp, power-up or keeper role, pointing at
				// added_human_id.
				if(ret_new_human_info_id > 0)
				{
					SIDEFINE.HumanInfo newHumanInfo = new SIDEFINE.HumanInfo();
					newHumanInfo.id						= ret_new_human_info_id;
					newHumanInfo.user_id				= SIINFO.Instance.UserInfo.id;
					newHumanInfo.human_id				= ret_added_human_id;
					newHumanInfo.cur_exp				= 0;
					newHumanInfo.cur_level				= 1;
					newHumanInfo.domain_keeper			= 0;
					newHumanInfo.cur_powerup			= 0;
					newHumanInfo.cur_max_level			= SIDEFINE.MAX_HUMAN_LEVEL;
					SIINFO.Instance.DictHumanInfo.Add(ret_new_human_info_id, newHumanInfo);
				}
				
				// The leading true selects the clear result. The fail case below calls the same
				// method with false and zeros in place of score, extra gold, card type and added
				// rewards.
				RewardUI.OpenUI(true,
				           	ret_total_score, 
							ret_reward_gold, 
							ret_additional_gold, 
							ret_added_exp_01, 
							ret_added_exp_02, 
							ret_added_exp_03, 
							ret_cur_exp_01, 
							ret_cur_exp_02, 
							ret_cur_exp_03, 
							ret_card_reward_type, 
							ret_added_gold,
							ret_added_human_id,
							ret_added_item_id,
							ret_reward_cash);
			}
			else
			{
				// failed
			}
			break;
			
		case "do_update_domination_fail":
			SIUI.Instance.CloseWaitingTimer();
			Time.timeScale = 1.0f;
			
			if(valid == ENetworkResponseType.SUCCESS)
			{
				// On a PvE failure only gold, exp and cash values are read. No hero or item is
				// added.
				int ret_reward_gold							= (int)json["reward_gold"];
				int ret_reward_exp							= (int)json["reward_exp"];
				int ret_added_exp_01						= (int)json["added_exp_01"];
				int ret_cur_exp_01							= (int)json["cur_exp_01"];
				int ret_added_exp_02						= (int)json["added_exp_02"];
				int ret_cur_exp_02							= (int)json["cur_exp_02"];
				int ret_added_exp_03						= (int)json["added_exp_03"];
				int ret_cur_exp_03							= (int)json["cur_exp_03"];
				int ret_cur_gold							= (int)json["cur_gold"];
				int ret_cur_cash							= (int)json["cur_cash"];
				int ret_reward_cash							= (int)json["reward_cash"];
				SIINFO.Instance.UserInfo.gold				= ret_cur_gold;
				SIINFO.Instance.UserInfo.cash				= ret_cur_cash;
				
				SIUI.Instance.TopMenuResetInfo();
				
				RewardUI.OpenUI(false,
				           	0, 
							ret_reward_gold, 
							0,
							ret_added_exp_01, 
							ret_added_exp_02, 
							ret_added_exp_03, 
							ret_cur_exp_01, 
							ret_cur_exp_02, 
							ret_cur_exp_03, 
							0, 
							0,
							0,
							0,
							ret_reward_cash);
			}
			break;
			
		case "do_revive":
			SIUI.Instance.CloseWaitingTimer();
			Time.timeScale = 1.0f;
			
			// Cash from the reply replaces the local value before Revive clears every dead flag
			// and rebuilds the round.
			SIINFO.Instance.UserInfo.cash	= (int)json["cash"];
			
			SIUI.Instance.TopMenuResetInfo();
			
			StartCoroutine(Revive());
			break;
			
		case "do_update_pvp_clear":
			SIUI.Instance.CloseWaitingTimer();
			Time.timeScale = 1.0f;
			
			if(valid ==  ENetworkResponseType.SUCCESS)
			{
				int ret_clear_grade							= (int)json["clear_grade"];
				int ret_stage_score							= (int)json["stage_score"];
				int ret_battle_score						= (int)json["battle_score"];
				int ret_gold								= (int)json["gold"];
				int ret_cash								= (int)json["cash"];
				SIINFO.Instance.UserInfo.gold				= ret_gold;
				SIINFO.Instance.UserInfo.cash				= ret_cash;
				SIUI.Instance.TopMenuResetInfo();
				
				// giving_cash and unification are read as bool casts and stored on SIINFO.
				SIINFO.Instance.IsGivingCashForStageClear 		= (bool)json["giving_cash"];
				SIINFO.Instance.IsUnified 	= (bool)json["unification"];
				
				PvpResultUI.OpenUI(true,
				           	ret_stage_score, 
							ret_battle_score, 
							1500,
							ret_clear_grade);
			}
			else
			{
				// failed
			}
			break;
			
		case "do_update_pvp_fail":
			SIUI.Instance.CloseWaitingTimer();
			Time.timeScale = 1.0f;
			
			if(valid == ENetworkResponseType.SUCCESS)
			{
				// A PvP loss passes only battle_score to PvpResultUI, with 0 in every other
				// numeric argument.
				int ret_battle_score						= (int)json["battle_score"];
				
				PvpResultUI.OpenUI(false,
				           	0, 
							ret_battle_score, 
							0,
							0);
			}
			break;
		}
	}
	
	public static DominationManager Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Runs before Start, so Instance and MaxEnemyNum are set before the first Reset. MaxEnemyNum
	/// depends on CurrentBattleEnemyList already being filled when this component wakes.
	/// </summary>
	void Awake(){
		instance = this;
		MaxEnemyNum = SIINFO.Instance.CurrentBattleEnemyList.Count;
	}

	public int BattleCount
	{
		get
		{
			return battleCount;
		}
	}
	
	public Human HumanMe
	{
		get
		{
			return humanMe;
		}
	}
	public Human HumanEnemy
	{
		get
		{
			return humanEnemy;
		}
	}
	
	public void OpenRankingUI() {
		UIRanking.SetActive(true);
	}
	
	/// <summary>
	/// Hides the ranking, reward, gacha and PvP result panels and stops the music. It then shows
	/// the plate, opens the waiting timer, and yields one frame at a time until SIATLAS reports
	/// Ready, before reading any battle data.
	/// </summary>
	IEnumerator Start () {

		UIRanking.SetActive(false);

		BGMPlayer.Instance.StopBGM();

		RewardUI.gameObject.SetActive(false);
		GatchaUI.gameObject.SetActive(false);
		GatchaUIFront.gameObject.SetActive(false);
		PvpResultUI.gameObject.SetActive(false);
		
		goPlate.GetComponent<UISprite>().enabled = true;
		
		SIUI.Instance.OpenWaitingTimer();
		
		while(true)
		{
			if(SIATLAS.Instance.Ready)
			{
				break;
			}
			yield return null;
		}
		
		int enemyIndex = 0;
		// Sums every enemy's HP with the formula also used for heroes: health plus health × (0.04
		// + grade/100) × level, then plus 5% of that per power-up. For health 1000, grade 0, level
		// 5 and power_up 2: 1000 + 200 = 1200, then 1200 + 120 = 1320. Each int cast truncates.
		foreach(SIDEFINE.BattleEnemyData enemyData in SIINFO.Instance.CurrentBattleEnemyList)
		{
			SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, enemyData.human_id);
			int humanHealth = humanData.health + (int)(humanData.health * (0.04 + (humanData.grade / 100.0f)) * enemyData.human_level);
			humanHealth	=	humanHealth + (int)(humanHealth * enemyData.power_up * 0.05f);
			totalEnemyHP += humanHealth;
			enemyIndex++;
		}
		
		// A slot id of 0 or below means the slot is empty. It is marked dead, so Reset, Result and
		// OpenContinue pass over it, and its HP is not counted. A filled slot's flag is set false
		// here, whatever it held before.
		if(SIINFO.Instance.UserInfo.team_slot_0 > 0) {
			SIINFO.Instance.UserInfo.dead_slot_0 = false;
			SIDEFINE.HumanInfo	humanInfo = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_0);
			SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);
			int humanHealth = humanData.health + (int)(humanData.health * (0.04 + (humanData.grade / 100.0f)) * humanInfo.cur_level);
			humanHealth	=	humanHealth + (int)(humanHealth * humanInfo.cur_powerup * 0.05f);
			totalHeroHP += humanHealth;
		}
		else {
			SIINFO.Instance.UserInfo.dead_slot_0 = true;
		}
		
		if(SIINFO.Instance.UserInfo.team_slot_1 > 0) {
			SIINFO.Instance.UserInfo.dead_slot_1 = false;
			SIDEFINE.HumanInfo	humanInfo = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_1);
			SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);
			int humanHealth = humanData.health + (int)(humanData.health * (0.04 + (humanData.grade / 100.0f)) * humanInfo.cur_level);
			humanHealth	=	humanHealth + (int)(humanHealth * humanInfo.cur_powerup * 0.05f);
			totalHeroHP += humanHealth;
		}
		else {
			SIINFO.Instance.UserInfo.dead_slot_1 = true;
		}
		
		if(SIINFO.Instance.UserInfo.team_slot_2 > 0) {
			SIINFO.Instance.UserInfo.dead_slot_2 = false;
			SIDEFINE.HumanInfo	humanInfo = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_2);
			SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);
			int humanHealth = humanData.health + (int)(humanData.health * (0.04 + (humanData.grade / 100.0f)) * humanInfo.cur_level);
			humanHealth	=	humanHealth + (int)(humanHealth * humanInfo.cur_powerup * 0.05f);
			totalHeroHP += humanHealth;
		}
		else {
			SIINFO.Instance.UserInfo.dead_slot_2 = true;
		}
		
		battleCount = 0;
		// PvE uses the domain of the current stage. PvP picks a domain id from 1 to 6, because
		// Random.Range's int overload excludes the upper bound.
		if(!SIINFO.Instance.IsPvp)
		{
			domainData = (SIDEFINE.DomainData)
				SIINFO.Instance.GetData(
					SIINFO.EDataType.DomainData, 
					SIINFO.Instance.CurrentBattleStageData.domain);
		}
		else
		{
			int domain = UnityEngine.Random.Range(1, 7);
			domainData = (SIDEFINE.DomainData)
				SIINFO.Instance.GetData(
					SIINFO.EDataType.DomainData, domain);
		}
		
		// Start ends only after the first round is built and both intros have played. GameStart
		// runs on its own.
		yield return StartCoroutine(Reset());
	}
	
	public void SetTotalHeroHP()
	{
		SIDEFINE.HumanInfo humanInfo = new SIDEFINE.HumanInfo();
		if(SIINFO.Instance.UserInfo.team_slot_0 > 0) {
			humanInfo	=	(SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_0);
		}
	}
	
	public void SetRemainedHeroHP()
	{
	}
	
	/// <summary>
	/// Either ends the stage or builds the next round. When at least one round has been played and
	/// every enemy is defeated, it sends the clear command and stops. Otherwise it tears down the
	/// previous map and fighters, spawns new ones, plays both intros and starts GameStart. It is
	/// reached from Start, NextRound, OpenContinue and Revive.
	/// </summary>
	IEnumerator Reset()
	{
		goPlate.GetComponent<UISprite>().enabled	= true;
		goPlate.GetComponent<TweenColor>().enabled 	= false;
		
		uiBattle.Reset();
		goHPBar.GetComponent<UIHPBar>().Reset();
		goHPBarEnemy2.GetComponent<UIHPBar>().Reset();
		
		// The hero comes from the first slot, in order 0, 1, 2, whose dead flag is false. Result
		// marks slots dead in the same order, so each loss moves on to the next team member.
		int myHumanInfoID = 0;
		if(!SIINFO.Instance.UserInfo.dead_slot_0) {
			myHumanInfoID = SIINFO.Instance.UserInfo.team_slot_0;
		}
		else if(!SIINFO.Instance.UserInfo.dead_slot_1) {
			myHumanInfoID = SIINFO.Instance.UserInfo.team_slot_1;
		}
		else if(!SIINFO.Instance.UserInfo.dead_slot_2) {
			myHumanInfoID = SIINFO.Instance.UserInfo.team_slot_2;
		}
		
		// Clearing this lets Attack and StageOver act again in the new round.
		isBattleFinished			= false;
		
		// Setting None first stops Update from polling HP while the old fighters are destroyed and
		// replaced below.
		eGameState					= EGameState.None;
		eGameResult					= EGameResult.None;
		
		// Requiring battleCount != 0 means the first Reset, and the one right after Revive, never
		// count as a clear.
		if(battleCount != 0  && DefeatedEnemyNum >= MaxEnemyNum)
		{
			SIUI.Instance.OpenWaitingTimer();
			
			int user_id					= SIINFO.Instance.UserInfo.id;
			int stage_num				= SIINFO.Instance.CurrentStageIndex;
			// 5 - battleCount is only a starting value. Each branch below overwrites it when
			// humanMe matches a team slot.
			int remained_human_num		= 5 - battleCount;
			int item_slot_0				= SIINFO.Instance.UserInfo.accessory_slot_0;
			int item_slot_1				= SIINFO.Instance.UserInfo.accessory_slot_1;
			int item_slot_2				= SIINFO.Instance.UserInfo.accessory_slot_2;
			
			// humanMe is still the last round's fighter here, because this path never reaches the
			// destroy below. Slots are tested from 2 down to 0. The match sets the heroes left and
			// adds the fighter's current HP plus the full formula HP of each filled later slot.
			// Example: hero in slot 0 with 300 HP, slots 1 and 2 worth 1320 and 1500, gives
			// remained_human_num 2 and remainedHeroHP 3120.
			if(SIINFO.Instance.UserInfo.team_slot_2 == humanMe.InfoID)
			{
				remained_human_num = 0;
				remainedHeroHP += humanMe.HP;
			}
			else if(SIINFO.Instance.UserInfo.team_slot_1 == humanMe.InfoID)
			{
				remained_human_num = 1;
				remainedHeroHP += humanMe.HP;
				
				if(SIINFO.Instance.UserInfo.team_slot_2 > 0)
				{
					SIDEFINE.HumanInfo	humanInfo = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_2);
					SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);
					int humanHealth = humanData.health + (int)(humanData.health * (0.04 + (humanData.grade / 100.0f)) * humanInfo.cur_level);
					humanHealth	=	humanHealth + (int)(humanHealth * humanInfo.cur_powerup * 0.05f);
					remainedHeroHP += humanHealth;
				}
			}
			else if(SIINFO.Instance.UserInfo.team_slot_0 == humanMe.InfoID)
			{
				remained_human_num = 2;
				remainedHeroHP += humanMe.HP;
				
				if(SIINFO.Instance.UserInfo.team_slot_1 > 0)
				{
					SIDEFINE.HumanInfo	humanInfo = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_1);
					SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);
					int humanHealth = humanData.health + (int)(humanData.health * (0.04 + (humanData.grade / 100.0f)) * humanInfo.cur_level);
					humanHealth	=	humanHealth + (int)(humanHealth * humanInfo.cur_powerup * 0.05f);
					remainedHeroHP += humanHealth;
				}
				
				if(SIINFO.Instance.UserInfo.team_slot_2 > 0)
				{
					SIDEFINE.HumanInfo	humanInfo = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_2);
					SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);
					int humanHealth = humanData.health + (int)(humanData.health * (0.04 + (humanData.grade / 100.0f)) * humanInfo.cur_level);
					humanHealth	=	humanHealth + (int)(humanHealth * humanInfo.cur_powerup * 0.05f);
					remainedHeroHP += humanHealth;
				}
			}
			
			// PvE sends stage, team HP totals, perfect and combo counts and the cash-paid AP flag.
			// PvP sends the enemy user and PvP stage instead. Either reply arrives in
			// HandleResponse.
			if(!SIINFO.Instance.IsPvp)
			{
				StartCoroutine
				(
					SINETCMD.Instance.do_update_domination_clear
					(
						this, 
						user_id, 
						stage_num, 
						remained_human_num, 
						totalHeroHP, 
						remainedHeroHP,
						perfectNum,
						comboNum,
						item_slot_0,
						item_slot_1,
						item_slot_2,
						SIINFO.Instance.IsAPByCash
					)
				);
			}
			else
			{
				int enemy_user_id			= SIINFO.Instance.CurrentPvpEnemyID;
				int pvp_stage_num			= SIINFO.Instance.CurrentPvpStageIndex;
				
				StartCoroutine
				(
					SINETCMD.Instance.do_update_pvp_clear
					(
						this, 
						user_id, 
						enemy_user_id, 
						pvp_stage_num, 
						totalHeroHP, 
						remainedHeroHP,
						item_slot_0,
						item_slot_1,
						item_slot_2
					)
				);
			}
			
			// Reset ends with the last round's scene left standing and the waiting timer open
			// until the reply arrives.
			yield break;
		}
		
		// The previous map is removed before a new one is loaded. On the first call goWorld is
		// still null.
		Destroy(goWorld);
		
		if(humanMe != null)
		{
			// When the opponent is flagged dead and this fighter's HP is at or below 0, as after a
			// draw, its HP is raised to 1 so it re-enters alive. A draw changes neither
			// DefeatedEnemyNum nor any dead flag, so the same pair meet again.
			if(humanMe.targetHuman.isDead && humanMe.HP <= 0)
			{
				humanMe.HP = 1;
			}
			// The HP must be read before Destroy, because it feeds the next Setup call.
			currentMyHeroHP	= humanMe.HP;
			Destroy(humanMe.gameObject);
		}
		
		if(humanEnemy != null) 
		{
			if(humanEnemy.targetHuman.isDead && humanEnemy.HP <= 0)
			{
				humanEnemy.HP = 1;
			}
			
			currentEnemyHeroHP	= humanEnemy.HP;
			Destroy(humanEnemy.gameObject);
		}
		
		goUIRoundNoticeCenter.SetActive(false);
		goUIRoundNoticeTop.SetActive(false);
		goUIBossNoticeTop.SetActive(false);
		goUIContinueNotice.SetActive(false);
		
		// battleCount values 0 to 4 each start their own battle track. Higher counts start none.
		switch(battleCount)
		{
		case 0 :
			BGMPlayer.Instance.PlayBGM("BGM_Battle_01", SIINFO.Instance.bgmVolume);
			break;
		case 1 :
			BGMPlayer.Instance.PlayBGM("BGM_Battle_02", SIINFO.Instance.bgmVolume);
			break;
		case 2 :
			BGMPlayer.Instance.PlayBGM("BGM_Battle_03", SIINFO.Instance.bgmVolume);
			break;
		case 3 :
			BGMPlayer.Instance.PlayBGM("BGM_Battle_04", SIINFO.Instance.bgmVolume);
			break;
		case 4 :
			BGMPlayer.Instance.PlayBGM("BGM_Battle_05", SIINFO.Instance.bgmVolume);
			break;
		}
		
		// add field mesh
		GameObject goMapComponent = Instantiate(Resources.Load("Prefab/Component/BoneAutoStageScrollComponent")) as GameObject;
		// The map is parented under the scene object named Components with identity position,
		// rotation and scale. Its MapID then follows the domain.
		goMapComponent.transform.parent = GameObject.Find("Components").transform;
		goMapComponent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		goMapComponent.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		goMapComponent.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		goMapComponent.GetComponent<BoneAutoStageScrollComponent>().MapID = domainData.id;
		
		
		goWorld = goMapComponent;
		
		// Sky and weather are awaited in turn, so the fighters spawn only after both loads end,
		// whether they succeeded or not.
		yield return StartCoroutine(AddSky());
		yield return StartCoroutine(AddWeather());
		
		// add my human
		GameObject goHuman = Instantiate(Resources.Load("Prefab/Human")) as GameObject;
		// Both fighters share one prefab turned 270 degrees. The player's sits at the origin; the
		// enemy's sits 3 units along z with x scale -1, which mirrors it.
		goHuman.transform.parent = GameObject.Find("Scene").transform;
		goHuman.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		goHuman.transform.localEulerAngles = new Vector3(0.0f, 270.0f, 0.0f);
		goHuman.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		Human human = goHuman.GetComponent<Human>();
		human.goManager = gameObject;
		
		// Setup is awaited before InfoID is assigned and the run animations start. InfoID is what
		// Reset's clear branch compares with the team slots.
		SIDEFINE.HumanInfo currHumanInfo = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, myHumanInfoID);
		yield return StartCoroutine
		(
			human.Setup
			(
				currHumanInfo.human_id, 
				currHumanInfo.cur_level, 
				true, 
				currentMyHeroHP,
				currHumanInfo.cur_powerup
			)
		);
		human.InfoID = myHumanInfoID;
		human.actHuman.AttackRun();
		human.actHorse.Run();
		goHPBar.GetComponent<UIHPBar>().SetDamage(human.HP, human.HPMax, 0);
		
		// The AI stays off through the intros and is switched back on by GameStart.
		if(human.aiHuman)
			human.aiHuman.gameObject.SetActive(false);
		
		AddOptionEagle(human);
		
		humanMe = human;
		
		goHuman = Instantiate(Resources.Load("Prefab/Human")) as GameObject;
		goHuman.transform.parent = GameObject.Find("Scene").transform;
		goHuman.transform.localPosition = new Vector3(0.0f, 0.0f, 3.0f);
		goHuman.transform.localEulerAngles = new Vector3(0.0f, 270.0f, 0.0f);
		goHuman.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		
		human = goHuman.GetComponent<Human>();
		human.goManager = gameObject;
		
		
		// The enemy's id, level and power-up all come from entry DefeatedEnemyNum of the enemy
		// list. Its starting HP is the value saved from the previous enemy object.
		yield return StartCoroutine
		(
			human.Setup
			(
				SIINFO.Instance.CurrentBattleEnemyList[DefeatedEnemyNum].human_id, 
				SIINFO.Instance.CurrentBattleEnemyList[DefeatedEnemyNum].human_level, 
				false, 
				currentEnemyHeroHP,
				SIINFO.Instance.CurrentBattleEnemyList[DefeatedEnemyNum].power_up
			)
		);
		
		human.actHuman.AttackRun();
		human.actHorse.Run();
		goHPBarEnemy2.GetComponent<UIHPBar>().SetDamage(human.HP, human.HPMax, 0);
		
		if(human.aiHuman)
			human.aiHuman.gameObject.SetActive(false);
		
		humanEnemy = human;
		// Each fighter targets the other. The next Reset reads targetHuman.isDead when carrying HP
		// over.
		humanMe.targetHuman = humanEnemy;
		humanEnemy.targetHuman = humanMe;
		
		uiStatusBar.ResetSlots();
		
		SIDEFINE.HumanData humanDataMe = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanMe.DataID);
		SIDEFINE.HumanData humanDataEnemy = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanEnemy.DataID);
		SIDEFINE.HorseData horseDataMe = (SIDEFINE.HorseData)SIINFO.Instance.GetData(SIINFO.EDataType.HorseData, humanDataMe.horse_id);
		SIDEFINE.HorseData horseDataEnemy = (SIDEFINE.HorseData)SIINFO.Instance.GetData(SIINFO.EDataType.HorseData, humanDataMe.horse_id);
		int soundIdMe = horseDataMe.sound_shout;
		int soundIdEnemy = horseDataEnemy.sound_shout;
		
		// The dust effects load one after the other, each under its fighter's pivotEffects
		// transform.
		yield return StartCoroutine(AddDust(goDustMy, humanMe.pivotEffects.transform, domainData.id));
		yield return StartCoroutine(AddDust(goDustEnemy, humanEnemy.pivotEffects.transform, domainData.id));
		
		// Once the scene is built, the plate's color tween is re-enabled, rewound and played
		// forward.
		goPlate.GetComponent<TweenColor>().enabled 	= true;
		goPlate.GetComponent<TweenColor>().ResetToBeginning();
		goPlate.GetComponent<TweenColor>().PlayForward();
		
		// Each side's shout is chosen by human_type 1 to 4 and a random 0 or 1. It is started
		// without waiting, so it overlaps the intro. PrepareActions is awaited, so the player's
		// intro ends before the enemy's begins. A human_type outside 1 to 4 skips that side's
		// shout and intro.
		int soundIndex = UnityEngine.Random.Range(0, 2);
		switch(humanDataMe.human_type)
		{
		case 1:
			if(soundIndex == 0) {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Man1));
				yield return StartCoroutine(PrepareActions(HumanMe));
			}
			else {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Man2));
				yield return StartCoroutine(PrepareActions(HumanMe));
			}
			break;
		case 2:
			if(soundIndex == 0) {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Woman1));
				yield return StartCoroutine(PrepareActions(HumanMe));
			}
			else {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Woman2));
				yield return StartCoroutine(PrepareActions(HumanMe));
			}
			break;
		case 3:
			if(soundIndex == 0) {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Beast1));
				yield return StartCoroutine(PrepareActions(HumanMe));
			}
			else {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Beast2));
				yield return StartCoroutine(PrepareActions(HumanMe));
			}
			break;
		case 4:
			if(soundIndex == 0) {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Devil1));
				yield return StartCoroutine(PrepareActions(HumanMe));
			}
			else {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Devil2));
				yield return StartCoroutine(PrepareActions(HumanMe));
			}
			break;
		}
		
		soundIndex = UnityEngine.Random.Range(0, 2);
		switch(humanDataEnemy.human_type)
		{
		case 1:
			if(soundIndex == 0) {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Man1));
				yield return StartCoroutine(PrepareActions(HumanEnemy));
			}
			else {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Man2));
				yield return StartCoroutine(PrepareActions(HumanEnemy));
			}
			break;
		case 2:
			if(soundIndex == 0) {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Woman1));
				yield return StartCoroutine(PrepareActions(HumanEnemy));
			}
			else {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Woman2));
				yield return StartCoroutine(PrepareActions(HumanEnemy));
			}
			break;
		case 3:
			if(soundIndex == 0) {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Beast1));
				yield return StartCoroutine(PrepareActions(HumanEnemy));
			}
			else {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Beast2));
				yield return StartCoroutine(PrepareActions(HumanEnemy));
			}
			break;
		case 4:
			if(soundIndex == 0) {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Devil1));
				yield return StartCoroutine(PrepareActions(HumanEnemy));
			}
			else {
				StartCoroutine(PrepareActionSound(SISOUND.ESoundName.Shout_Devil2));
				yield return StartCoroutine(PrepareActions(HumanEnemy));
			}
			break;
		}
		
		// After both intros the camera paths are stopped and the main camera returns to a fixed
		// pose and field of view for the fight.
		camPathMe.Stop();
		camPathEnemy.Stop();
		Camera.main.transform.localPosition 					= new Vector3(-4.917866f, 2.177936f, -4.994775f);
		Camera.main.transform.localEulerAngles 				= new Vector3(365.8491f, 35.80255f, 1.235931f);
		Camera.main.fieldOfView = 34.2f;
		
		goUIRoundNoticeCenter.SetActive(true);
		// The notices show battleCount + 1 because the counter is only raised at the end of this
		// method.
		goUIRoundNoticeCenter.GetComponent<RoundNoticeCenter>().RoundCount = battleCount + 1;
		SIUTIL.Instance.FindChild(goUIRoundNoticeCenter.transform, "SpriteBattle").gameObject.GetComponent<TweenPosition>().ResetToBeginning();
		SIUTIL.Instance.FindChild(goUIRoundNoticeCenter.transform, "SpriteBattle").gameObject.GetComponent<TweenPosition>().enabled = true;
		SIUTIL.Instance.FindChild(goUIRoundNoticeCenter.transform, "SpriteNumber").gameObject.GetComponent<TweenPosition>().ResetToBeginning();
		SIUTIL.Instance.FindChild(goUIRoundNoticeCenter.transform, "SpriteNumber").gameObject.GetComponent<TweenPosition>().enabled = true;
		
		goUIRoundNoticeTop.SetActive(true);
		goUIRoundNoticeTop.GetComponent<RoundNoticeTop>().RoundCount = battleCount + 1;
		
		// GameStart is not awaited, so battleCount is raised and Reset ends while the one-second
		// round notice is still up.
		StartCoroutine(GameStart());
		
		battleCount++;
	}

	/// <summary>
	/// Closes the waiting timer that Start opened and hides the plate sprite.
	/// </summary>
	public void OnPlateTweenFinished()
	{	
		SIUI.Instance.CloseWaitingTimer();
		
		goPlate.GetComponent<UISprite>().enabled = false;
	}
	
	IEnumerator	PrepareActionSound(SISOUND.ESoundName	soundName)
	{
		// The shout plays 0.3 s after this coroutine starts, at the effect volume.
		yield return new WaitForSeconds(0.3f);
		SISOUND.Instance.Play(soundName, SIINFO.Instance.effectVolume);
	}
	
	/// <summary>
	/// Sets PrepareAction, plays the camera path for the fighter's side, and waits for the
	/// fighter's own PrepareAction coroutine. It then returns to None, which Update treats as not
	/// fighting until GameStart sets Started.
	/// </summary>
	IEnumerator PrepareActions(Human src)
	{
		eGameState	= EGameState.PrepareAction;
		if(src.IsMyPlayer)
		{
			camPathMe.Play();
		}
		else
		{
			camPathEnemy.Play();
		}
		yield return StartCoroutine(src.actHuman.PrepareAction());
		eGameState	= EGameState.None;
	}
	
	/// <summary>
	/// Keeps the round notice up for one second, then starts the fight: state Started, both AIs on,
	/// item slots enabled and combo items set.
	/// </summary>
	IEnumerator GameStart()
	{
		yield return new WaitForSeconds(1.0f);
		goUIRoundNoticeCenter.SetActive(false);
		eGameState	= EGameState.Started;

		if(HumanMe.aiHuman)
			HumanMe.aiHuman.gameObject.SetActive(true);
		
		if(HumanEnemy.aiHuman)
			HumanEnemy.aiHuman.gameObject.SetActive(true);
		
		uiBattle.EnableItemSlot(true);
		uiBattle.SetComboItems();
	}
	
	/// <summary>
	/// Destroys the given object, then requests the domain's bottom smoke effect from the Effects
	/// bundle. On success it places the effect under the pivot, 1.5 units forward, turned around
	/// and squashed in y. On failure nothing is spawned.
	/// </summary>
	IEnumerator AddDust(GameObject go, Transform pivot, int attribute) {
		Destroy(go);
		
		AssetBundleListener response = new AssetBundleListener();
		yield return StartCoroutine(SIABM.Instance.Get(response, (int)SIABM.EID.Effects, "bottom_smoke" + domainData.id.ToString(), typeof(GameObject), true));
		if(response.response.GetValid() == SIABM.EABMResponseType.SUCCESS) {
			go = Instantiate(response.response.GetObj()) as GameObject;
			go.transform.parent = pivot;
			go.transform.localPosition = new Vector3(0, 0, 1.5f);
			go.transform.localEulerAngles = new Vector3(0, 180.0f, 0);
			go.transform.localScale = new Vector3(1, 0.471018553f, 1);
		}
	}
	
	IEnumerator AddSky() {
		Destroy(goSkyBox);
		
		AssetBundleListener response = new AssetBundleListener();
		// The old sky is destroyed before the request. goSkyBox is reassigned only when the
		// domain's sky loads successfully, and the new sky goes under the object named SkyBox with
		// a fixed transform.
		yield return StartCoroutine(SIABM.Instance.Get(response, (int)SIABM.EID.DominationStages, "s" + domainData.id.ToString(), typeof(GameObject), true));
		if(response.response.GetValid() == SIABM.EABMResponseType.SUCCESS) {
			GameObject goSkyField = Instantiate(response.response.GetObj()) as GameObject;
			goSkyField.transform.parent = GameObject.Find("SkyBox").transform;
			goSkyField.transform.localPosition = new Vector3(13.1750166f, -5.67222548f, 3.723179f);
			goSkyField.transform.localEulerAngles = new Vector3(270, 180.0f, 0);
			goSkyField.transform.localScale = new Vector3(129.424286f, 43.6331062f, 19.4169769f);
			
			goSkyBox	= goSkyField;
		}
	}
	
	IEnumerator AddWeather() {
		// The old weather is destroyed even when the new domain has none. A null or empty prefab
		// name ends the coroutine without any weather.
		Destroy(goWeather);
		
		string prefabName = SIDEFINE.Instance.GetDomainWeatherPrefabName(domainData.weather);
		if(string.IsNullOrEmpty(prefabName))
		{
			yield break;
		}
		
		AssetBundleListener response = new AssetBundleListener();
		yield return StartCoroutine(SIABM.Instance.Get(response, (int)SIABM.EID.DominationWeathers, prefabName, typeof(GameObject), true));
		if(response.response.GetValid() == SIABM.EABMResponseType.SUCCESS) {
			goWeather = Instantiate(response.response.GetObj()) as GameObject;
			goWeather.transform.parent = GameObject.Find("Weather").transform;
			goWeather.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			goWeather.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			goWeather.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
	}
	
	void AddOptionEagle(Human src) {
		Destroy(goOptionEagle);
	}
	
	private IEnumerator EagleAni() {
		foreach(MeleeWeaponTrail trail in eagleTrails) {
			 trail.Emit	= true;
		 }
		 goOptionEagle.GetComponent<Animator>().SetBool("IsAttack", true);
		 yield return new WaitForEndOfFrame();
		 goOptionEagle.GetComponent<Animator>().SetBool("IsAttack", false);
		 float delay			= 0.767f;
		 yield return new WaitForSeconds(delay);
		 foreach(MeleeWeaponTrail trail in eagleTrails) {
			 trail.Emit	= false;
		 }
		 yield return new WaitForSeconds(2.0f);
		 humanEnemy.eState = Human.EState.None;
	}
	
	/// <summary>
	/// Shows the miss grade effect at the pivot's x and z with y fixed at -0.3, and plays a sound.
	/// It touches neither eGameState nor the attack stack.
	/// </summary>
	public void AttackMiss()
	{
		GameObject 	goEffect	= Instantiate(goEffectGradeMiss) as GameObject;
		GameObject	goPivot		= pivotEffectGrade;
		goEffect.transform.position	= new Vector3(goPivot.transform.position.x,
			-0.3f,
			goPivot.transform.position.z);
		SISOUND.Instance.Play(SISOUND.ESoundName.MenuBtnOff, SIINFO.Instance.effectVolume);
	}

	/// <summary>
	/// Non-combo attacks go through the coroutine, which shows the grade and waits one second
	/// before striking. Combo attacks go straight to AttackCombo, which strikes in the same frame.
	/// </summary>
	public void Attack(HumanAction.EAttackType type, HumanAction.EAttackPower power, bool comboEffect = false, bool isCameraRandom = false)
	{
		if(!comboEffect)
		{
			StartCoroutine(Attack(type, power, comboEffect, true, isCameraRandom));
		}
		else
		{
			AttackCombo(type, power, comboEffect, isCameraRandom);
		}
	}
	
	IEnumerator Attack(HumanAction.EAttackType type, HumanAction.EAttackPower power, bool comboEffect, bool isCoroutine, bool isCameraRandom)
	{
		// After StageOver the request is dropped without ever being pushed.
		if(isBattleFinished)
			yield break;
			
		
		AttackData	_data;
		_data.type = type;
		_data.power = power;
		
		// The request is pushed and, when nothing is playing, popped right back, so the pop
		// returns this same request. If an attack is already playing, it stays on the stack for
		// AttackFinished.
		stackAttackData.Push(_data);
		
		
		if(eGameState != EGameState.ActionFreeze)
		{
			eGameState = EGameState.ActionFreeze;
			
			AttackData	 data	= stackAttackData.Pop();
			
			if(comboEffect)
			{
				GameObject 	goEffect	= Instantiate(goEffectGradeCombo) as GameObject;
				GameObject	goPivot		= pivotEffectGrade;
				goEffect.transform.position	= new Vector3(goPivot.transform.position.x,
					-0.3f,
					goPivot.transform.position.z);
				
				SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, HumanMe.DataID);
				SISOUND.Instance.Play(SISOUND.ESoundName.AttackText, SIINFO.Instance.effectVolume);
			}
			else
			{
				// Normal, Good and Perfect each spawn their own grade effect at the pivot's x and
				// z with y at -0.3. Any other power shows no effect but still strikes after the
				// wait.
				if(data.power == HumanAction.EAttackPower.Normal)
				{
					GameObject 	goEffect	= Instantiate(goEffectGradeNormal) as GameObject;
					GameObject	goPivot		= pivotEffectGrade;
					goEffect.transform.position	= new Vector3(goPivot.transform.position.x,
						-0.3f,
						goPivot.transform.position.z);
					SISOUND.Instance.Play(SISOUND.ESoundName.AttackText, SIINFO.Instance.effectVolume);
				}
				else if(data.power == HumanAction.EAttackPower.Good)
				{
					GameObject 	goEffect	= Instantiate(goEffectGradeGood) as GameObject;
					GameObject	goPivot		= pivotEffectGrade;
					goEffect.transform.position	= new Vector3(goPivot.transform.position.x,
						-0.3f,
						goPivot.transform.position.z);
					SISOUND.Instance.Play(SISOUND.ESoundName.AttackText, SIINFO.Instance.effectVolume);
				}
				else if(data.power == HumanAction.EAttackPower.Perfect)
				{
					GameObject 	goEffect	= Instantiate(goEffectGradePerfect) as GameObject;
					GameObject	goPivot		= pivotEffectGrade;
					goEffect.transform.position	= new Vector3(goPivot.transform.position.x,
						-0.3f,
						goPivot.transform.position.z);
					SISOUND.Instance.Play(SISOUND.ESoundName.AttackText, SIINFO.Instance.effectVolume);
				}
			}
			
			// The state stays ActionFreeze through this second, so requests made meanwhile are
			// queued.
			yield return new WaitForSeconds(1.0f);
			
			HumanMe.actHuman.Attack(data.type, data.power, true, false, isCameraRandom);
		}
	}
	
	
	/// <summary>
	/// Queues like the Attack coroutine but strikes without any delay. The request is pushed even
	/// after the battle has finished, and AttackFinished then clears it.
	/// </summary>
	public void AttackCombo(HumanAction.EAttackType type, HumanAction.EAttackPower power, bool comboEffect, bool isCameraRandom)
	{
		AttackData	_data;
		_data.type = type;
		_data.power = power;
		
		stackAttackData.Push(_data);
		
		if(eGameState != EGameState.ActionFreeze && isBattleFinished == false)
		{
			eGameState = EGameState.ActionFreeze;
			 
			AttackData	 data	= stackAttackData.Pop();
			
			if(comboEffect)
			{
				GameObject 	goEffect	= Instantiate(goEffectGradeCombo) as GameObject;
				GameObject	goPivot		= pivotEffectGrade;
				goEffect.transform.position	= new Vector3(goPivot.transform.position.x,
					-0.3f,
					goPivot.transform.position.z);
				
				SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, HumanMe.DataID);
				SISOUND.Instance.Play(SISOUND.ESoundName.AttackText, SIINFO.Instance.effectVolume);
			}
			else
			{
				if(data.power == HumanAction.EAttackPower.Normal)
				{
					GameObject 	goEffect	= Instantiate(goEffectGradeNormal) as GameObject;
					GameObject	goPivot		= pivotEffectGrade;
					goEffect.transform.position	= new Vector3(goPivot.transform.position.x,
						-0.3f,
						goPivot.transform.position.z);
					SISOUND.Instance.Play(SISOUND.ESoundName.AttackText, SIINFO.Instance.effectVolume);
				}
				else if(data.power == HumanAction.EAttackPower.Good)
				{
					GameObject 	goEffect	= Instantiate(goEffectGradeGood) as GameObject;
					GameObject	goPivot		= pivotEffectGrade;
					goEffect.transform.position	= new Vector3(goPivot.transform.position.x,
						-0.3f,
						goPivot.transform.position.z);
					SISOUND.Instance.Play(SISOUND.ESoundName.AttackText, SIINFO.Instance.effectVolume);
				}
				else if(data.power == HumanAction.EAttackPower.Perfect)
				{
					GameObject 	goEffect	= Instantiate(goEffectGradePerfect) as GameObject;
					GameObject	goPivot		= pivotEffectGrade;
					goEffect.transform.position	= new Vector3(goPivot.transform.position.x,
						-0.3f,
						goPivot.transform.position.z);
					SISOUND.Instance.Play(SISOUND.ESoundName.AttackText, SIINFO.Instance.effectVolume);
				}
			}
			HumanMe.actHuman.Attack(data.type, data.power, true, false, isCameraRandom);
		}
		// The state is set to ActionFreeze even when the branch above was skipped, unless the
		// battle has finished. AttackFinished is then the only path back to Started.
		if(eGameState != EGameState.Finished)
			eGameState = EGameState.ActionFreeze;
	}
	
	/// <summary>
	/// After StageOver it only restores Time.timeScale and drops the queue. With nothing queued it
	/// restores Time.timeScale and returns the state to Started. Otherwise it replays a queued
	/// request and the state stays ActionFreeze.
	/// </summary>
	public void AttackFinished()
	{
		if(eGameState == EGameState.Finished)
		{
			if(Time.timeScale < 1.0f)
			{
				Time.timeScale = 1.0f;
			}
			stackAttackData.Clear();
			return;
		}
		
		if(stackAttackData.Count <= 0)
		{
			if(Time.timeScale < 1.0f)
			{
				Time.timeScale = 1.0f;
			}	
			eGameState = EGameState.Started;
		}
		else
		{
			// Pop takes the newest queued request. It strikes with no grade effect and with camera
			// randomness off.
			AttackData	 data	= stackAttackData.Pop();
			
			if(stackAttackData.Count <= 0)
			{
				HumanMe.actHuman.Attack(data.type, data.power, true, false, false);
			}
			else
			{
				HumanMe.actHuman.Attack(data.type, data.power, true, false, false);
			}
		}
	}
	
	/// <summary>
	/// Stops only Arrow1's animation.
	/// </summary>
	public void ResetArrow() {
		Arrow1.GetComponent<Animation>().Stop();
	}
	
	/// <summary>
	/// Ranks 1 to 3 stop the matching arrow's clip, set it to half speed and replay it. Any other
	/// rank does nothing.
	/// </summary>
	public void ShootArrow(int rank) {
		switch(rank) {
		case 1:
			Arrow1.GetComponent<Animation>().Stop();
			Arrow1.GetComponent<Animation>()["Arrow_01"].speed = 0.5f;
			Arrow1.GetComponent<Animation>().Play();
			break;
		case 2:
			Arrow2.GetComponent<Animation>().Stop();
			Arrow2.GetComponent<Animation>()["Arrow_02"].speed = 0.5f;
			Arrow2.GetComponent<Animation>().Play();
			break;
		case 3:
			Arrow3.GetComponent<Animation>().Stop();
			Arrow3.GetComponent<Animation>()["Arrow_03"].speed = 0.5f;
			Arrow3.GetComponent<Animation>().Play();
			break;
		}
	}
	
	/// <summary>
	/// Handles the revive prompt opened by OpenContinue. No reports the failure, sending for PvE
	/// the share of enemy HP dealt as damage. Yes asks the server for a revive, whose reply reaches
	/// the do_revive case of HandleResponse. Any other button type does nothing.
	/// </summary>
	void ConfirmRevive(UINoticeWindow.EType type) {
		if(type == UINoticeWindow.EType.No) {
			SIUI.Instance.OpenWaitingTimer();
			
			int user_id					= SIINFO.Instance.UserInfo.id;
			int stage_num				= SIINFO.Instance.CurrentStageIndex;
			int item_slot_0				= SIINFO.Instance.UserInfo.accessory_slot_0;
			int item_slot_1				= SIINFO.Instance.UserInfo.accessory_slot_1;
			int item_slot_2				= SIINFO.Instance.UserInfo.accessory_slot_2;
			int enemy_hp_ratio			= GetRemainedEnemyDamageRatio();
			
			if(!SIINFO.Instance.IsPvp)
			{
				StartCoroutine
				(
					SINETCMD.Instance.do_update_domination_fail
						(
							this, 
							user_id, 
							stage_num,
							enemy_hp_ratio,
							item_slot_0,
							item_slot_1,
							item_slot_2
						)
				);
			}
			else
			{
				StartCoroutine
				(
					SINETCMD.Instance.do_update_pvp_fail
						(
							this, 
							user_id, 
							item_slot_0,
							item_slot_1,
							item_slot_2
						)
				);
			}
		}
		else if(type == UINoticeWindow.EType.Yes) {
			SIUI.Instance.OpenWaitingTimer();
			// ask revive to server
			StartCoroutine(SINETCMD.Instance.do_revive(this, SIINFO.Instance.UserInfo.id));
		}
	}
	
	/// <summary>
	/// Clamps totalEnemyDamage into 0..totalEnemyHP, writing the clamped value back to the field.
	/// It returns the damage as a truncated percentage: 1500 against 4000 total gives 37.5,
	/// returned as 37.
	/// </summary>
	public int GetRemainedEnemyDamageRatio()
	{
		if(totalEnemyDamage <= 0)
		{
			totalEnemyDamage = 0;
		}
		if(totalEnemyDamage >= totalEnemyHP)
		{
			totalEnemyDamage = totalEnemyHP;
		}
		return (int)(((float)totalEnemyDamage / totalEnemyHP) * 100.0f);
	}
	
	/// <summary>
	/// A paid revive restores all three slots and resets battleCount to 0. Because of that reset,
	/// the next Reset skips the clear check and plays the first battle track again. remainedHeroHP
	/// goes back to 0, as at the start, since the clear adds the heroes' HP to it; DefeatedEnemyNum
	/// is kept, so the fight resumes at the same enemy.
	/// </summary>
	IEnumerator Revive() {
		SIINFO.Instance.UserInfo.dead_slot_0 = false;
		SIINFO.Instance.UserInfo.dead_slot_1 = false;
		SIINFO.Instance.UserInfo.dead_slot_2 = false;
		
		battleCount = 0;
		
		remainedHeroHP = 0;
		
		// Shows the opaque white plate and rewinds its tween, as NextRound does, before Reset
		// rebuilds the round.
		goPlate.GetComponent<UISprite>().enabled = true;
		goPlate.GetComponent<UISprite>().color = Color.white;
		goPlate.GetComponent<TweenColor>().enabled = false;
		goPlate.GetComponent<TweenColor>().ResetToBeginning();
		yield return new WaitForSeconds(0.1f);
		
		StartCoroutine(Reset());
	}
	
	/// <summary>
	/// Waits five seconds after a draw or loss. If any slot is still alive, the next round is
	/// built. With none left, a PvE player holding at least 2 cash gets the revive prompt, and
	/// every other case has the failure sent at once.
	/// </summary>
	IEnumerator OpenContinue() {
		yield return new WaitForSeconds(5.0f);
		
		bool roundLeft = false;
		// The chain only asks whether any of the three dead flags is false.
		if(!SIINFO.Instance.UserInfo.dead_slot_0) {
			roundLeft = true;
		}
		else if(!SIINFO.Instance.UserInfo.dead_slot_1) {
			roundLeft = true;
		}
		else if(!SIINFO.Instance.UserInfo.dead_slot_2) {
			roundLeft = true;
		}
		
		if(!roundLeft) {
			if(SIINFO.Instance.UserInfo.cash >= 2 && !SIINFO.Instance.IsPvp) {
				string message = SILANGUAGE.Instance.langList[106];
				GameObject goUI 		= SIUI.Instance.OpenNoticeWindow();
				UINoticeWindow noti 	= goUI.GetComponent<UINoticeWindow>();
				noti.SetDesc(message);
				noti.Confirm 			+= ConfirmRevive;
			}
			else {
				SIUI.Instance.OpenWaitingTimer();
				
				int user_id					= SIINFO.Instance.UserInfo.id;
				int stage_num				= SIINFO.Instance.CurrentStageIndex;
				int item_slot_0				= SIINFO.Instance.UserInfo.accessory_slot_0;
				int item_slot_1				= SIINFO.Instance.UserInfo.accessory_slot_1;
				int item_slot_2				= SIINFO.Instance.UserInfo.accessory_slot_2;
				int enemy_hp_ratio			= GetRemainedEnemyDamageRatio();
				
				if(!SIINFO.Instance.IsPvp)
				{
					StartCoroutine
					(
						SINETCMD.Instance.do_update_domination_fail
							(
								this, 
								user_id, 
								stage_num,
								enemy_hp_ratio,
								item_slot_0,
								item_slot_1,
								item_slot_2
							)
					);
				}
				else
				{
					StartCoroutine
					(
						SINETCMD.Instance.do_update_pvp_fail
							(
								this, 
								user_id, 
								item_slot_0,
								item_slot_1,
								item_slot_2
							)
					);
				}
			}
		}
		else {
			goPlate.GetComponent<UISprite>().enabled = true;
			goPlate.GetComponent<UISprite>().color = Color.white;
			goPlate.GetComponent<TweenColor>().enabled = false;
			goPlate.GetComponent<TweenColor>().ResetToBeginning();
			yield return new WaitForSeconds(0.1f);
			
			StartCoroutine(Reset());
		}
	}
	
	/// <summary>
	/// Used after a win. It waits five seconds, then covers the screen with the white plate,
	/// rewinds the plate tween, and starts Reset after another 0.1 s.
	/// </summary>
	IEnumerator NextRound() {
		yield return new WaitForSeconds(5.0f);
		goPlate.GetComponent<UISprite>().enabled = true;
		goPlate.GetComponent<UISprite>().color = Color.white;
		goPlate.GetComponent<TweenColor>().enabled = false;
		goPlate.GetComponent<TweenColor>().ResetToBeginning();
		yield return new WaitForSeconds(0.1f);
		
		StartCoroutine(Reset());
	}

	/// <summary>
	/// Waits for the end of the frame and lifts Time.timeScale back to 1 if it was lowered, then
	/// acts on eGameResult. None gets no further handling.
	/// </summary>
	IEnumerator Result()
	{
		Debug.Log(eGameResult);
		yield return new WaitForEndOfFrame();
		if(Time.timeScale < 1.0f)
		{
			Time.timeScale = 1.0f;
		}
		if(eGameResult == EGameResult.Draw)
		{
			StartCoroutine(OpenContinue());
		}
		else if(eGameResult == EGameResult.Win)
		{
			GameObject go			= Instantiate(Resources.Load("Prefab/Effect/EffectVictoryText")) as GameObject;
			GameObject pivot		= GameObject.Find("CameraDepth40");
			go.transform.parent		= pivot.transform;
			go.transform.localPosition 	= new Vector3(0.0f, 0.0f, 0.0f);
			go.transform.localEulerAngles 	= new Vector3(0.0f, 0.0f, 0.0f);
			go.transform.localScale 	= new Vector3(1.0f, 1.0f, 1.0f);
			
			// Only a win moves on to the next enemy. The hero and the HP it has left carry into
			// the Reset that NextRound starts.
			DefeatedEnemyNum++;
			
			StartCoroutine(NextRound());
		}
		else if(eGameResult == EGameResult.Lose)
		{
			GameObject go			= Instantiate(Resources.Load("Prefab/Effect/EffectDefeatText")) as GameObject;
			
			GameObject pivot		= GameObject.Find("CameraDepth40");
			go.transform.parent		= pivot.transform;
			go.transform.localPosition 	= new Vector3(0.0f, 0.0f, 0.0f);
			go.transform.localEulerAngles 	= new Vector3(0.0f, 0.0f, 0.0f);
			go.transform.localScale 	= new Vector3(1.0f, 1.0f, 1.0f);
			
			// The first living slot is marked dead, the same order Reset uses to pick the hero, so
			// the flag falls on the fighter just used.
			if(!SIINFO.Instance.UserInfo.dead_slot_0) {
				SIINFO.Instance.UserInfo.dead_slot_0 = true;
			}
			else if(!SIINFO.Instance.UserInfo.dead_slot_1) {
				SIINFO.Instance.UserInfo.dead_slot_1 = true;
			}
			else if(!SIINFO.Instance.UserInfo.dead_slot_2) {
				SIINFO.Instance.UserInfo.dead_slot_2 = true;
			}
			
			StartCoroutine(OpenContinue());
		}
	}
	
	/// <summary>
	/// Ends the current round once; the guard makes later calls from Update return at once. Both HP
	/// at or below 0 is a Draw, only the player's is a Lose, only the enemy's is a Win. Each
	/// loser's death cry is picked by human_type and a random 0 or 1, and Result follows.
	/// </summary>
	public void StageOver()
	{
		if(eGameState == EGameState.Finished || isBattleFinished)
			return;
		
		isBattleFinished = true;
			
		eGameState = EGameState.Finished;
		
		// Both AIs are turned off so neither side keeps acting after the round ends.
		if(HumanMe.aiHuman)
			HumanMe.aiHuman.gameObject.SetActive(false);
		
		if(HumanEnemy.aiHuman)
			HumanEnemy.aiHuman.gameObject.SetActive(false);
			
		if(HumanMe.HP <= 0 && HumanEnemy.HP <= 0)
		{
			HumanMe.actHuman.Lose();
			HumanEnemy.actHuman.Lose();
			
			SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, HumanMe.DataID);
			
			int soundIndex = UnityEngine.Random.Range(0, 2);
			switch(humanData.human_type)
			{
			case 1:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Man1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Man2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			case 2:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Woman1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Woman2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			case 3:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Beast1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Beast2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			case 4:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Devil1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Devil2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			}
			
			humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, HumanEnemy.DataID);
			soundIndex = UnityEngine.Random.Range(0, 2);
			switch(humanData.human_type)
			{
			case 1:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Man1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Man2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			case 2:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Woman1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Woman2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			case 3:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Beast1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Beast2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			case 4:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Devil1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Devil2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			}
			
			eGameResult = EGameResult.Draw;
		}
		else if(HumanMe.HP <= 0)
		{
			HumanMe.actHuman.Lose();
			HumanEnemy.actHuman.Win();
			
			SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, HumanMe.DataID);
			
			int soundIndex = UnityEngine.Random.Range(0, 2);
			switch(humanData.human_type)
			{
			case 1:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Man1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Man2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			case 2:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Woman1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Woman2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			case 3:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Beast1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Beast2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			case 4:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Devil1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Devil2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			}
			
			eGameResult = EGameResult.Lose;
		}
		else if(HumanEnemy.HP <= 0)
		{
			HumanMe.actHuman.Win();
			HumanEnemy.actHuman.Lose();
			
			SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, HumanEnemy.DataID);
			
			int soundIndex = UnityEngine.Random.Range(0, 2);
			switch(humanData.human_type)
			{
			case 1:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Man1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Man2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			case 2:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Woman1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Woman2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			case 3:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Beast1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Beast2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			case 4:
				if(soundIndex == 0) {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Devil1, SIINFO.Instance.effectVolume, 1.0f);
				}
				else {
					SISOUND.Instance.Play(SISOUND.ESoundName.Death_Devil2, SIINFO.Instance.effectVolume, 1.0f);
				}
				break;
			}
			
			eGameResult = EGameResult.Win;
		}
		StartCoroutine(Result());
	}
	
	/// <summary>
	/// Yes loads the battle map scene for PvE or the PvP map scene for PvP. Any other answer does
	/// nothing here.
	/// </summary>
	void ConfirmBack(UINoticeWindow.EType type) {
		if(type == UINoticeWindow.EType.Yes) {
			if(!SIINFO.Instance.IsPvp) {
				SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.BattleMap);
			} else {
				SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.PvpMap);
			}
		}
	}
	
	void Update () {
		// Each press of Escape opens another leave prompt.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			string message = SILANGUAGE.Instance.langList[107];
			GameObject goUI 		= SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow noti 	= goUI.GetComponent<UINoticeWindow>();
			noti.SetDesc(message);
			noti.Confirm 			+= ConfirmBack;
		}
		// eGameState is None before the first Reset, during Reset's teardown and rebuild, and
		// after the intros until GameStart. HP is therefore not read from destroyed or missing
		// fighters. Once a fighter is at or below 0, StageOver runs each frame, but its guard
		// ignores every call after the first.
		if(eGameState != EGameState.None)
		{
			if(HumanMe.HP <= 0 || HumanEnemy.HP <= 0)
			{
				StageOver();
			}
		}
	}
	
	/// <summary>
	/// Stores the reply from an SIABM.Get request. Callers read response only after awaiting the
	/// Get coroutine.
	/// </summary>
	private class AssetBundleListener : SIABM.IABMResponseListener {
		public SIABM.IABMResponse		response;
		//get response of AssetBundle request
		void SIABM.IABMResponseListener.HandleResponse (SIABM.IABMResponse response)
		{
			this.response = response;
		}
	}
}
