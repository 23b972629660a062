/*
 * Runs a team-setup screen: it lays out every owned character as a sortable icon grid, shows three
 * team slots, and fills a detail panel with stats, grade stars and a 3D preview of a human model
 * mounted on a horse model. Clicking an icon or a slot sets HumanInfoID and then HumanDataID, and
 * the HumanDataID setter redraws the panel. Equip and unequip send do_set_team_slot;
 * HandleResponse writes the answer into SIINFO's user info, refreshes the slots, re-sorts and
 * reselects. Starting a battle can first fill empty accessory slots, then sends do_update_ap,
 * whose answer builds the enemy list. Awake must bind the widgets by child name before Start
 * builds the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBattleTeam : MonoBehaviour, INetworkResponseListener
{
	/// <summary>
	/// Order used for the owned-character grid; team members come first in both orders.
	/// </summary>
	public enum ESortType
	{
		Level,
		Grade
	}

	/// <summary>
	/// Which side the current selection came from; it decides whether Equip or Unequip is the
	/// active button.
	/// </summary>
	public enum ESelectHumanType
	{
		TeamSlot,
		ListSlot
	}

	/// <summary>
	/// Filled in Awake in hierarchy order of the children named Slot1 to Slot3; indexes 0 to 2 are
	/// matched to team_slot_0 to team_slot_2 everywhere below.
	/// </summary>
	public List<UIHumanInfoTeamSlot> listTeamSlot = new List<UIHumanInfoTeamSlot>();

	/// <summary>
	/// Up to six grade star sprites, collected in hierarchy order; the grade switch in HumanDataID
	/// reads indexes up to 5.
	/// </summary>
	public List<UISprite> listStars = new List<UISprite>();

	public GameObject goIconPanelOwnedHumans;

	public GameObject pivotOwnedHumanList;

	public UIScrollView scrollViewOwned;

	public UILabel labelBtnHero;

	public UILabel labelBtnItem;

	public UILabel labelSortLeft;

	public UILabel labelSortRight;

	public UILabel labelBattle;

	public UILabel labelRanking;

	public GameObject goCenterMsg;

	/// <summary>
	/// Icons currently in the grid; their order after sorting is also their grid position.
	/// </summary>
	public List<UIHumanListIcon> listIcons = new List<UIHumanListIcon>();

	public GameObject goTeamSlotArrowList;

	public UILabel labelAttackPower;

	public UILabel labelDefensePower;

	public UILabel labelHealth;

	public UILabel labelExp;

	public UILabel labelLevel;

	public UILabel labelMaxPowerup;

	public GameObject goExpBarScale;

	public UISprite spriteBtnEquip;

	public UILabel labelBtnEquip;

	public UISprite spriteBtnUnEquip;

	public UILabel labelBtnUnEquip;

	public GameObject pivotPreview;

	public GameObject goClipCamera;

	public UILabel labelHumanName;

	public GameObject goInfo;

	/// <summary>
	/// Backing field for SortType; HandleResponse reads it directly so a re-sort does not play
	/// through the setter twice.
	/// </summary>
	private ESortType sortType;

	private ESelectHumanType selectHumanType;

	/// <summary>
	/// The selected owned-character record id, or -1 when nothing is selected; GenerateOwnedHumans
	/// reselects it after rebuilding the grid.
	/// </summary>
	private int humanInfoID = -1;

	/// <summary>
	/// Id used to look up the selected character's static data; the HumanInfoID setter also fills
	/// it, without redrawing anything.
	/// </summary>
	private int humanDataID = -1;

	/// <summary>
	/// Preview instances; the human model is parented under a child of goHorse, so both are
	/// destroyed and rebuilt together in LoadPreview.
	/// </summary>
	private GameObject goHorse;

	private GameObject goHuman;

	public ESortType SortType
	{
		get
		{
			return sortType;
		}
		// Every assignment re-sorts, even when the value does not change, so setting it doubles as
		// a refresh.
		set
		{
			sortType = value;
			if (sortType == ESortType.Grade)
			{
				SortGrade();
			}
			else if (sortType == ESortType.Level)
			{
				SortLevel();
			}
		}
	}

	/// <summary>
	/// Closes this screen through SIUI after playing the close sound.
	/// </summary>
	private void OnClickExit()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume);
		SIUI.Instance.CloseUI(SIUI.EOpenUIType.BattleTeam);
	}

	private void OnClickSortLeft()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
		SortType = ESortType.Level;
	}

	private void OnClickSortRight()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
		SortType = ESortType.Grade;
	}

	private void OnClickItem()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
		SIUI.Instance.OpenUI(SIUI.EOpenUIType.BattleItemInventory);
	}

	/// <summary>
	/// The click only plays the press animation; the enabled check ignores new clicks while the
	/// tween is still running. The battle flow itself starts in OnBattleStartTweenFinished.
	/// </summary>
	private void OnClickBattleStart(GameObject go)
	{
		TweenScale component = go.GetComponent<TweenScale>();
		if (!component.enabled)
		{
			component.ResetToBeginning();
			component.PlayForward();
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
		}
	}

	public void OnBattleStartTweenFinished()
	{
		StartCoroutine(BattleStart());
	}

	/// <summary>
	/// With regular AP left it flags IsAPByCash 0; with none but cash AP left it flags 1; with
	/// neither it only opens a notice whose Yes leads to the shop. The waiting timer opened here is
	/// closed in HandleResponse when do_update_ap answers, and passing this as listener is what
	/// routes that answer there.
	/// </summary>
	private IEnumerator BattleStart()
	{
		if (SIINFO.Instance.UserInfo.ap <= 0)
		{
			if (SIINFO.Instance.UserInfo.ap_by_cash <= 0)
			{
				GameObject goUI = SIUI.Instance.OpenNoticeWindow();
				UINoticeWindow noti = goUI.GetComponent<UINoticeWindow>();
				noti.SetTitle(SILANGUAGE.Instance.langList[0]);
				noti.SetDesc(SILANGUAGE.Instance.langList[115]);
				noti.Confirm += ConfirmGotoKnifeShop;
			}
			else
			{
				SIINFO.Instance.IsAPByCash = 1;
				SIUI.Instance.OpenWaitingTimer();
				// Each slot is filled in turn, and a list_iteminfo request finishes before the
				// next fill, so each fill reads DictItemInfo only after the previous request is
				// done.
				if (SIINFO.Instance.isAutoItem)
				{
					yield return StartCoroutine(FillEmptyItemSlot01());
					yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
					yield return StartCoroutine(FillEmptyItemSlot02());
					yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
					yield return StartCoroutine(FillEmptyItemSlot03());
					yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
				}
				yield return StartCoroutine(SINETCMD.Instance.do_update_ap(this, SIINFO.Instance.UserInfo.id, 0));
			}
		}
		else
		{
			SIINFO.Instance.IsAPByCash = 0;
			SIUI.Instance.OpenWaitingTimer();
			if (SIINFO.Instance.isAutoItem)
			{
				yield return StartCoroutine(FillEmptyItemSlot01());
				yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
				yield return StartCoroutine(FillEmptyItemSlot02());
				yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
				yield return StartCoroutine(FillEmptyItemSlot03());
				yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
			}
			yield return StartCoroutine(SINETCMD.Instance.do_update_ap(this, SIINFO.Instance.UserInfo.id, 0));
		}
	}

	/// <summary>
	/// Picks a random item with a positive stack and puts it in accessory slot 0, but only if that
	/// slot is empty (value 0 or less).
	/// </summary>
	private IEnumerator FillEmptyItemSlot01()
	{
		List<SIDEFINE.ItemInfo> itemInfoList = new List<SIDEFINE.ItemInfo>();
		foreach (SIDEFINE.ItemInfo itemInfo in SIINFO.Instance.DictItemInfo.Values)
		{
			if (itemInfo.stack > 0)
			{
				itemInfoList.Add(itemInfo);
			}
		}
		int itemListId = 0;
		// Every entry in the list already has stack above 0, so the first random pick ends the
		// loop; with an empty list the loop is skipped and itemListId stays 0, which sends
		// nothing.
		while (itemInfoList.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, itemInfoList.Count);
			if (itemInfoList[index].stack > 0)
			{
				itemListId = itemInfoList[index].id;
				break;
			}
		}
		if (SIINFO.Instance.UserInfo.accessory_slot_0 <= 0 && itemListId != 0)
		{
			yield return StartCoroutine(SINETCMD.Instance.do_set_accessory_slot(null, SIINFO.Instance.UserInfo.id, 0, itemListId));
		}
	}

	/// <summary>
	/// Same as FillEmptyItemSlot01, for accessory slot 1.
	/// </summary>
	private IEnumerator FillEmptyItemSlot02()
	{
		List<SIDEFINE.ItemInfo> itemInfoList = new List<SIDEFINE.ItemInfo>();
		foreach (SIDEFINE.ItemInfo itemInfo in SIINFO.Instance.DictItemInfo.Values)
		{
			if (itemInfo.stack > 0)
			{
				itemInfoList.Add(itemInfo);
			}
		}
		int itemListId = 0;
		while (itemInfoList.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, itemInfoList.Count);
			if (itemInfoList[index].stack > 0)
			{
				itemListId = itemInfoList[index].id;
				break;
			}
		}
		if (SIINFO.Instance.UserInfo.accessory_slot_1 <= 0 && itemListId != 0)
		{
			yield return StartCoroutine(SINETCMD.Instance.do_set_accessory_slot(null, SIINFO.Instance.UserInfo.id, 1, itemListId));
		}
	}

	/// <summary>
	/// Same as FillEmptyItemSlot01, for accessory slot 2.
	/// </summary>
	private IEnumerator FillEmptyItemSlot03()
	{
		List<SIDEFINE.ItemInfo> itemInfoList = new List<SIDEFINE.ItemInfo>();
		foreach (SIDEFINE.ItemInfo itemInfo in SIINFO.Instance.DictItemInfo.Values)
		{
			if (itemInfo.stack > 0)
			{
				itemInfoList.Add(itemInfo);
			}
		}
		int itemListId = 0;
		while (itemInfoList.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, itemInfoList.Count);
			if (itemInfoList[index].stack > 0)
			{
				itemListId = itemInfoList[index].id;
				break;
			}
		}
		if (SIINFO.Instance.UserInfo.accessory_slot_2 <= 0 && itemListId != 0)
		{
			yield return StartCoroutine(SINETCMD.Instance.do_set_accessory_slot(null, SIINFO.Instance.UserInfo.id, 2, itemListId));
		}
	}

	/// <summary>
	/// Only the Yes answer acts: it opens the shop list if needed and switches it to the Knife tab;
	/// other answers do nothing.
	/// </summary>
	private void ConfirmGotoKnifeShop(UINoticeWindow.EType type)
	{
		switch (type)
		{
		case UINoticeWindow.EType.Yes:
			// If the shop is already open it is reused, so a second window is not created.
			if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList) != null)
			{
				SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Knife;
			}
			else
			{
				SIUI.Instance.OpenUI(SIUI.EOpenUIType.ShopList);
				SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Knife;
			}
			break;
		}
	}

	/// <summary>
	/// Same press-animation guard as the battle button; the ranking UI is opened in
	/// OnRankingTweenFinished.
	/// </summary>
	private void OnClickRanking(GameObject go)
	{
		TweenScale component = go.GetComponent<TweenScale>();
		if (!component.enabled)
		{
			component.ResetToBeginning();
			component.PlayForward();
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
		}
	}

	public void OnRankingTweenFinished()
	{
		BattleMapManager.Instance.OpenRankingUI();
	}

	/// <summary>
	/// Handles the server answers for requests this screen sends with itself as listener. Only
	/// do_set_team_slot and do_update_ap are handled; code, msg and valid are read but not used to
	/// branch.
	/// </summary>
	void INetworkResponseListener.HandleResponse(INetworkResponse response)
	{
		int code = response.GetCODE();
		string cmd = response.GetCMD();
		string msg = response.GetMSG();
		object data = response.GetData();
		ENetworkResponseType valid = response.GetValid();
		switch (cmd)
		{
		case "do_set_team_slot":
		{
			SIUI.Instance.CloseWaitingTimer();
			// The JSON values are cast straight to int; slot_type is the slot index 0 to 2 and
			// human_info_id is 0 when the slot was emptied by Unequip.
			int slotType = (int)((data as LitJson.JsonData)["slot_type"]);
			int slotHumanInfoID = (int)((data as LitJson.JsonData)["human_info_id"]);
			switch (slotType)
			{
			case 0:
				SIINFO.Instance.UserInfo.team_slot_0 = slotHumanInfoID;
				break;
			case 1:
				SIINFO.Instance.UserInfo.team_slot_1 = slotHumanInfoID;
				break;
			case 2:
				SIINFO.Instance.UserInfo.team_slot_2 = slotHumanInfoID;
				break;
			}
			// Non-positive ids in user info mean an empty slot, and the slot widgets use -1 for
			// that.
			if (SIINFO.Instance.UserInfo.team_slot_0 > 0)
			{
				listTeamSlot[0].HumanInfoID = SIINFO.Instance.UserInfo.team_slot_0;
			}
			else
			{
				listTeamSlot[0].HumanInfoID = -1;
			}
			if (SIINFO.Instance.UserInfo.team_slot_1 > 0)
			{
				listTeamSlot[1].HumanInfoID = SIINFO.Instance.UserInfo.team_slot_1;
			}
			else
			{
				listTeamSlot[1].HumanInfoID = -1;
			}
			if (SIINFO.Instance.UserInfo.team_slot_2 > 0)
			{
				listTeamSlot[2].HumanInfoID = SIINFO.Instance.UserInfo.team_slot_2;
			}
			else
			{
				listTeamSlot[2].HumanInfoID = -1;
			}
			// Re-sorting moves the new team members to the front of the grid and updates their
			// team badges.
			if (sortType == ESortType.Level)
			{
				SortLevel();
			}
			else if (sortType == ESortType.Grade)
			{
				SortGrade();
			}
			ResetMainHuman();
			// After an equip the slot just filled is selected; after an unequip the first slot
			// still holding someone is selected instead.
			if (slotHumanInfoID > 0)
			{
				OnClickTeamSlot(listTeamSlot[slotType]);
				break;
			}
			foreach (UIHumanInfoTeamSlot item in listTeamSlot)
			{
				if (item.HumanInfoID != -1)
				{
					OnClickTeamSlot(item);
					break;
				}
			}
			break;
		}
		case "do_update_ap":
		{
			SIUI.Instance.CloseWaitingTimer();
			int apNum = (int)((data as LitJson.JsonData)["ap_num"]);
			int apByCashNum = (int)((data as LitJson.JsonData)["ap_by_cash_num"]);
			// An is_recount value of 1 restarts the AP timer at 300 seconds.
			if ((int)((data as LitJson.JsonData)["is_recount"]) == 1)
			{
				SIINFO.Instance.APTimeLeft = 300f;
			}
			SIINFO.Instance.UserInfo.ap = apNum;
			SIINFO.Instance.UserInfo.ap_by_cash = apByCashNum;
			SIUI.Instance.TopMenuResetInfo();
			// The stage data is reloaded for CurrentStageIndex before the enemy list is built from
			// it.
			SIINFO.Instance.CurrentBattleStageData = (SIDEFINE.BattleStageData)(object)SIINFO.Instance.GetData(SIINFO.EDataType.BattleStage, SIINFO.Instance.CurrentStageIndex);
			SetCurrentBattleEnemyList();
			BattleMapManager.Instance.OpenTipUI();
			break;
		}
		}
	}

	/// <summary>
	/// Rebuilds CurrentBattleEnemyList from CurrentBattleStageData: one entry per enemy_num, each
	/// with a random grade and level in its stage range. For the first three enemies, fixed id and
	/// level fields override the random values unless they are -1. The min and max arrays must hold
	/// at least enemy_num entries.
	/// </summary>
	public void SetCurrentBattleEnemyList()
	{
		SIINFO.Instance.CurrentBattleEnemyList.Clear();
		for (int i = 0; i < SIINFO.Instance.CurrentBattleStageData.enemy_num; i++)
		{
			int human_id = 0;
			int minGrade = SIINFO.Instance.CurrentBattleStageData.enemy_min_grades[i];
			int maxGrade = SIINFO.Instance.CurrentBattleStageData.enemy_max_grades[i];
			// Random.Range with ints excludes the upper bound, so the +1 makes maxGrade reachable:
			// min 2 and max 4 give 2, 3 or 4.
			int grade = UnityEngine.Random.Range(minGrade, maxGrade + 1);
			human_id = SIINFO.Instance.GetRandomHumanIdWithGrade(grade);
			// A random human is still drawn before this override, so a fixed id only replaces the
			// result.
			switch (i)
			{
			case 0:
				if (SIINFO.Instance.CurrentBattleStageData.fixed_human_id_01 != -1)
				{
					human_id = SIINFO.Instance.CurrentBattleStageData.fixed_human_id_01;
				}
				break;
			case 1:
				if (SIINFO.Instance.CurrentBattleStageData.fixed_human_id_02 != -1)
				{
					human_id = SIINFO.Instance.CurrentBattleStageData.fixed_human_id_02;
				}
				break;
			case 2:
				if (SIINFO.Instance.CurrentBattleStageData.fixed_human_id_03 != -1)
				{
					human_id = SIINFO.Instance.CurrentBattleStageData.fixed_human_id_03;
				}
				break;
			}
			int human_level = 0;
			int minLevel = SIINFO.Instance.CurrentBattleStageData.enemy_min_levels[i];
			int maxLevel = SIINFO.Instance.CurrentBattleStageData.enemy_max_levels[i];
			// Same inclusive range as for grade: min 5 and max 5 always give 5.
			human_level = UnityEngine.Random.Range(minLevel, maxLevel + 1);
			switch (i)
			{
			case 0:
				if (SIINFO.Instance.CurrentBattleStageData.fixed_human_level_01 != -1)
				{
					human_level = SIINFO.Instance.CurrentBattleStageData.fixed_human_level_01;
				}
				break;
			case 1:
				if (SIINFO.Instance.CurrentBattleStageData.fixed_human_level_02 != -1)
				{
					human_level = SIINFO.Instance.CurrentBattleStageData.fixed_human_level_02;
				}
				break;
			case 2:
				if (SIINFO.Instance.CurrentBattleStageData.fixed_human_level_03 != -1)
				{
					human_level = SIINFO.Instance.CurrentBattleStageData.fixed_human_level_03;
				}
				break;
			}
			SIDEFINE.BattleEnemyData item = new SIDEFINE.BattleEnemyData
			{
				human_id = human_id,
				human_level = human_level,
				power_up = 0
			};
			SIINFO.Instance.CurrentBattleEnemyList.Add(item);
		}
	}

	/// <summary>
	/// Object.Destroy takes effect at the end of the frame, but the list is emptied at once so new
	/// icons start at index 0.
	/// </summary>
	private void ClearList()
	{
		foreach (UIHumanListIcon listIcon in listIcons)
		{
			UnityEngine.Object.Destroy(listIcon.gameObject);
		}
		listIcons.Clear();
	}

	/// <summary>
	/// The scroll position is reset 0.1 seconds later instead of immediately, after the icons have
	/// been placed.
	/// </summary>
	private IEnumerator LateScrollBar()
	{
		yield return new WaitForSeconds(0.1f);
		scrollViewOwned.ResetPosition();
	}

	/// <summary>
	/// Creates one icon per entry in DictHumanInfo from the template resource, then sorts by level,
	/// which also sets the final grid positions.
	/// </summary>
	private void GenerateOwnedHumans()
	{
		goIconPanelOwnedHumans.SetActive(true);
		ClearList();
		foreach (KeyValuePair<int, SIDEFINE.HumanInfo> item in SIINFO.Instance.DictHumanInfo)
		{
			SIDEFINE.HumanInfo value = item.Value;
			SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)(object)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, value.human_id);
			// The grid has 5 columns, 98 apart, with rows 130 apart, offset by (65, -63): the 8th
			// icon (count 7) goes to column 2, row 1, at (261, -193).
			float x = (listIcons.Count % 5) * 98f;
			int row = listIcons.Count / 5;
			float y = row * 130f;
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("UI/UIHuman/UIHumanListIconTemplate")) as GameObject;
			gameObject.transform.parent = pivotOwnedHumanList.transform;
			gameObject.transform.localPosition = new Vector3(65f + x, -63f - y, 0f);
			gameObject.transform.localEulerAngles = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			UIHumanListIcon component = gameObject.GetComponent<UIHumanListIcon>();
			component.HumanInfoID = value.id;
			listIcons.Add(component);
		}
		SortType = ESortType.Level;
		StartCoroutine(LateScrollBar());
		// After a rebuild the earlier selection is restored by clicking its new icon again.
		if (humanInfoID != -1)
		{
			OnClickPanel();
		}
	}

	/// <summary>
	/// Orders icons by team slot (slot 0, then 1, then 2, then the rest), then level, then grade,
	/// then name. With desc true, greaterResult is -1, so higher values sort first.
	/// </summary>
	public class sortOnLevel : IComparer<UIHumanListIcon>
	{
		private bool desc;

		public sortOnLevel(bool desc)
		{
			this.desc = desc;
		}

		/// <summary>
		/// As a side effect, sets teamSlotIndex on both icons: 3 for slot 0, 2 for slot 1, 1 for
		/// slot 2 and -1 for non-members. This makes slot 0 the highest key.
		/// </summary>
		public int Compare(UIHumanListIcon a, UIHumanListIcon b)
		{
			if (SIINFO.Instance.UserInfo.team_slot_0 == a.HumanInfoID)
			{
				a.teamSlotIndex = 3;
			}
			else if (SIINFO.Instance.UserInfo.team_slot_1 == a.HumanInfoID)
			{
				a.teamSlotIndex = 2;
			}
			else if (SIINFO.Instance.UserInfo.team_slot_2 == a.HumanInfoID)
			{
				a.teamSlotIndex = 1;
			}
			else
			{
				a.teamSlotIndex = -1;
			}
			if (SIINFO.Instance.UserInfo.team_slot_0 == b.HumanInfoID)
			{
				b.teamSlotIndex = 3;
			}
			else if (SIINFO.Instance.UserInfo.team_slot_1 == b.HumanInfoID)
			{
				b.teamSlotIndex = 2;
			}
			else if (SIINFO.Instance.UserInfo.team_slot_2 == b.HumanInfoID)
			{
				b.teamSlotIndex = 1;
			}
			else
			{
				b.teamSlotIndex = -1;
			}
			int greaterResult = (!desc) ? 1 : (-1);
			int lessResult = (!desc) ? (-1) : 1;
			string strA = string.Empty;
			string strB = string.Empty;
			strA = a.HumanData.name;
			strB = b.HumanData.name;
			if (a.teamSlotIndex > b.teamSlotIndex)
			{
				return greaterResult;
			}
			if (a.teamSlotIndex < b.teamSlotIndex)
			{
				return lessResult;
			}
			if (a.HumanInfo.cur_level > b.HumanInfo.cur_level)
			{
				return greaterResult;
			}
			if (a.HumanInfo.cur_level < b.HumanInfo.cur_level)
			{
				return lessResult;
			}
			if (a.HumanData.grade > b.HumanData.grade)
			{
				return greaterResult;
			}
			if (a.HumanData.grade < b.HumanData.grade)
			{
				return lessResult;
			}
			// The name test is inverted from the numeric keys: with desc true, "Ann" before "Bob"
			// returns -1, so names still sort alphabetically ascending.
			if (string.Compare(strA, strB) < 0)
			{
				return greaterResult;
			}
			if (string.Compare(strA, strB) > 0)
			{
				return lessResult;
			}
			return 0;
		}
	}

	/// <summary>
	/// Same as sortOnLevel, but grade is compared before level.
	/// </summary>
	public class sortOnGrade : IComparer<UIHumanListIcon>
	{
		private bool desc;

		public sortOnGrade(bool desc)
		{
			this.desc = desc;
		}

		public int Compare(UIHumanListIcon a, UIHumanListIcon b)
		{
			if (SIINFO.Instance.UserInfo.team_slot_0 == a.HumanInfoID)
			{
				a.teamSlotIndex = 3;
			}
			else if (SIINFO.Instance.UserInfo.team_slot_1 == a.HumanInfoID)
			{
				a.teamSlotIndex = 2;
			}
			else if (SIINFO.Instance.UserInfo.team_slot_2 == a.HumanInfoID)
			{
				a.teamSlotIndex = 1;
			}
			else
			{
				a.teamSlotIndex = -1;
			}
			if (SIINFO.Instance.UserInfo.team_slot_0 == b.HumanInfoID)
			{
				b.teamSlotIndex = 3;
			}
			else if (SIINFO.Instance.UserInfo.team_slot_1 == b.HumanInfoID)
			{
				b.teamSlotIndex = 2;
			}
			else if (SIINFO.Instance.UserInfo.team_slot_2 == b.HumanInfoID)
			{
				b.teamSlotIndex = 1;
			}
			else
			{
				b.teamSlotIndex = -1;
			}
			int greaterResult = (!desc) ? 1 : (-1);
			int lessResult = (!desc) ? (-1) : 1;
			string strA = string.Empty;
			string strB = string.Empty;
			strA = a.HumanData.name;
			strB = b.HumanData.name;
			if (a.teamSlotIndex > b.teamSlotIndex)
			{
				return greaterResult;
			}
			if (a.teamSlotIndex < b.teamSlotIndex)
			{
				return lessResult;
			}
			if (a.HumanData.grade > b.HumanData.grade)
			{
				return greaterResult;
			}
			if (a.HumanData.grade < b.HumanData.grade)
			{
				return lessResult;
			}
			if (a.HumanInfo.cur_level > b.HumanInfo.cur_level)
			{
				return greaterResult;
			}
			if (a.HumanInfo.cur_level < b.HumanInfo.cur_level)
			{
				return lessResult;
			}
			if (string.Compare(strA, strB) < 0)
			{
				return greaterResult;
			}
			if (string.Compare(strA, strB) > 0)
			{
				return lessResult;
			}
			return 0;
		}
	}

	/// <summary>
	/// List.Sort is not stable, so icons equal on every key can change order between sorts.
	/// </summary>
	private void SortLevel()
	{
		sortOnLevel comparer = new sortOnLevel(true);
		listIcons.Sort(comparer);
		// The active sort label gets the highlight color used elsewhere for active buttons; the
		// other one turns gray.
		labelSortLeft.color = new Color(0.972549f, 0.854902f, 140f / 255f);
		labelSortRight.color = Color.gray;
		Reorder();
	}

	private void SortGrade()
	{
		sortOnGrade comparer = new sortOnGrade(true);
		listIcons.Sort(comparer);
		labelSortRight.color = new Color(0.972549f, 0.854902f, 140f / 255f);
		labelSortLeft.color = Color.gray;
		Reorder();
	}

	/// <summary>
	/// Moves each icon to the grid cell for its position in the sorted list, using the same
	/// 5-column layout as GenerateOwnedHumans. It then refreshes the team badges and the scroll
	/// position.
	/// </summary>
	private void Reorder()
	{
		int index = 0;
		foreach (UIHumanListIcon listIcon in listIcons)
		{
			float x = (index % 5) * 98f;
			int row = index / 5;
			float y = row * 130f;
			listIcon.gameObject.transform.localPosition = new Vector3(65f + x, -63f - y, 0f);
			index++;
		}
		ResetMainHuman();
		StartCoroutine(LateScrollBar());
	}

	/// <summary>
	/// Shows the selected overlay and slot number badge on icons of team members, and clears their
	/// select highlight; other icons lose the overlay. Icons with id -1 are skipped.
	/// </summary>
	private void ResetMainHuman()
	{
		foreach (UIHumanListIcon listIcon in listIcons)
		{
			if (listIcon.HumanInfoID == -1)
			{
				continue;
			}
			if (SIINFO.Instance.UserInfo.team_slot_0 == listIcon.HumanInfoID)
			{
				listIcon.spriteSelected.gameObject.SetActive(true);
				listIcon.spriteTeamMemberIndex.spriteName = "UI_Avatar_choice_01";
				listIcon.spriteSelect.enabled = false;
			}
			else if (SIINFO.Instance.UserInfo.team_slot_1 == listIcon.HumanInfoID)
			{
				listIcon.spriteSelected.gameObject.SetActive(true);
				listIcon.spriteTeamMemberIndex.spriteName = "UI_Avatar_choice_02";
				listIcon.spriteSelect.enabled = false;
			}
			else if (SIINFO.Instance.UserInfo.team_slot_2 == listIcon.HumanInfoID)
			{
				listIcon.spriteSelected.gameObject.SetActive(true);
				listIcon.spriteTeamMemberIndex.spriteName = "UI_Avatar_choice_03";
				listIcon.spriteSelect.enabled = false;
			}
			else
			{
				listIcon.spriteSelected.gameObject.SetActive(false);
			}
		}
	}

	public void ClearListSelect()
	{
		foreach (UIHumanListIcon listIcon in listIcons)
		{
			listIcon.spriteSelect.enabled = false;
		}
	}

	/// <summary>
	/// HumanInfoID is set before HumanDataID because the HumanDataID setter reads HumanInfo through
	/// humanInfoID. An icon that is not on the team gets the select highlight; a team member is
	/// handed to its team slot instead, which switches the mode to TeamSlot.
	/// </summary>
	private void OnClickPanel(UIHumanListIcon panel)
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Avatar_Click, SIINFO.Instance.effectVolume);
		// Setting the mode first clears any earlier highlight in both the grid and the team slots.
		SelectHumanType = ESelectHumanType.ListSlot;
		HumanInfoID = panel.HumanInfoID;
		HumanDataID = panel.HumanDataID;
		if (!panel.spriteSelected.gameObject.activeSelf)
		{
			panel.spriteSelect.enabled = true;
		}
		else if (panel.HumanInfoID != -1)
		{
			OnTeamSlotSelect(panel.HumanInfoID);
		}
	}

	/// <summary>
	/// Clicks the grid icon whose id matches humanInfoID; if none matches, nothing happens.
	/// </summary>
	public void OnClickPanel()
	{
		foreach (UIHumanListIcon listIcon in listIcons)
		{
			if (listIcon.HumanInfoID == humanInfoID)
			{
				OnClickPanel(listIcon);
				break;
			}
		}
	}

	/// <summary>
	/// Every assignment clears all highlights and hides the slot arrows. ListSlot enables only the
	/// Equip button and TeamSlot enables only Unequip, by swapping sprites, label colors and
	/// colliders.
	/// </summary>
	public ESelectHumanType SelectHumanType
	{
		get
		{
			return selectHumanType;
		}
		set
		{
			selectHumanType = value;
			ClearTeamSelect();
			ClearListSelect();
			if (selectHumanType == ESelectHumanType.ListSlot)
			{
				spriteBtnEquip.spriteName = "large_buttons_on";
				spriteBtnUnEquip.spriteName = "large_buttons_off";
				labelBtnEquip.color = new Color(0.972549f, 0.854902f, 140f / 255f);
				labelBtnUnEquip.color = Color.gray;
				spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = true;
				spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = false;
			}
			else if (selectHumanType == ESelectHumanType.TeamSlot)
			{
				spriteBtnEquip.spriteName = "large_buttons_off";
				spriteBtnUnEquip.spriteName = "large_buttons_on";
				labelBtnEquip.color = Color.gray;
				labelBtnUnEquip.color = new Color(0.972549f, 0.854902f, 140f / 255f);
				spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
				spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}

	/// <summary>
	/// Also copies the matching static-data id into humanDataID when a record exists; the panel is
	/// not redrawn until HumanDataID is set.
	/// </summary>
	public int HumanInfoID
	{
		get
		{
			return humanInfoID;
		}
		set
		{
			humanInfoID = value;
			if (HumanInfo != null)
			{
				humanDataID = HumanInfo.human_id;
			}
		}
	}

	/// <summary>
	/// Looked up through SIINFO on every read, not cached, so it always reflects the current
	/// humanInfoID.
	/// </summary>
	public SIDEFINE.HumanInfo HumanInfo
	{
		get
		{
			return (SIDEFINE.HumanInfo)(object)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, humanInfoID);
		}
	}

	/// <summary>
	/// Setting a value with existing static data restarts the 3D preview and redraws the whole
	/// detail panel: experience, level, stats, name and stars. With humanInfoID -1 the info block
	/// is hidden.
	/// </summary>
	public int HumanDataID
	{
		get
		{
			return humanDataID;
		}
		set
		{
			humanDataID = value;
			if (HumanData != null)
			{
				StartCoroutine(LoadPreview());
				if (humanInfoID != -1)
				{
					// Experience is shown relative to the current level: both values subtract the
					// amount returned for the previous level. With 250 for this level, 100 for the
					// previous one and cur_exp 160, the label reads 60/150 and the bar scale is
					// 0.4.
					float maxExp = SIUTIL.Instance.GetHumanMaxExp(HumanInfo.cur_level, HumanData.grade);
					float curExp = HumanInfo.cur_exp;
					if (HumanInfo.cur_level > 1)
					{
						maxExp -= SIUTIL.Instance.GetHumanMaxExp(HumanInfo.cur_level - 1, HumanData.grade);
						curExp -= SIUTIL.Instance.GetHumanMaxExp(HumanInfo.cur_level - 1, HumanData.grade);
					}
					labelExp.text = string.Empty + curExp + "/" + maxExp;
					labelLevel.text = "Lv. " + HumanInfo.cur_level + " / " + HumanInfo.cur_max_level;
					labelMaxPowerup.text = SILANGUAGE.Instance.langList[40] + " : " + HumanData.max_powerup;
					goExpBarScale.transform.localScale = new Vector3(curExp / maxExp, 1f, 1f);
					// At the level cap the label and a full bar replace the computed values.
					if (HumanInfo.cur_level == HumanInfo.cur_max_level)
					{
						labelExp.text = "Full Level";
						goExpBarScale.transform.localScale = Vector3.one;
					}
					goInfo.SetActive(true);
				}
				else
				{
					goInfo.SetActive(false);
				}
				if (selectHumanType == ESelectHumanType.ListSlot)
				{
					// In the grid mode, Equip is enabled only for a real character who is not
					// already in any team slot.
					if (HumanInfoID != -1 && HumanInfoID != SIINFO.Instance.UserInfo.team_slot_0 && HumanInfoID != SIINFO.Instance.UserInfo.team_slot_1 && HumanInfoID != SIINFO.Instance.UserInfo.team_slot_2)
					{
						labelBtnEquip.color = SIUI.Instance.colorNormalFont;
						spriteBtnEquip.gameObject.gameObject.GetComponent<BoxCollider>().enabled = true;
					}
					else
					{
						labelBtnEquip.color = SIUI.Instance.colorDisableFont;
						spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
					}
				}
				// Each stat grows by (0.04 + grade/100) times level, and then by 5% per power-up,
				// with truncation at each step. Attack 100, grade 3 and level 10 give 100 + 70 =
				// 170; 2 power-ups then add 17, for 187.
				int attack = HumanData.attack;
				attack += (int)(attack * (0.04 + HumanData.grade / 100f) * HumanInfo.cur_level);
				attack += (int)((float)attack * (float)HumanInfo.cur_powerup * 0.05f);
				int health = HumanData.health;
				health += (int)(health * (0.04 + HumanData.grade / 100f) * HumanInfo.cur_level);
				health += (int)((float)health * (float)HumanInfo.cur_powerup * 0.05f);
				int defense = HumanData.defense;
				defense += (int)(defense * (0.04 + HumanData.grade / 100f) * HumanInfo.cur_level);
				defense += (int)((float)defense * (float)HumanInfo.cur_powerup * 0.05f);
				labelAttackPower.text = attack.ToString();
				labelDefensePower.text = defense.ToString();
				labelHealth.text = health.ToString();
				int cur_powerup = ((SIDEFINE.HumanInfo)(object)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, humanInfoID)).cur_powerup;
				if (cur_powerup <= 0)
				{
					labelHumanName.text = HumanData.name;
				}
				else
				{
					// The power-up count is appended using the label's inline color markup.
					labelHumanName.text = HumanData.name + " [00ff00]+" + cur_powerup;
				}
				// All stars are hidden first, so a grade outside 1 to 6 shows none.
				foreach (UISprite listStar in listStars)
				{
					listStar.enabled = false;
				}
				// Stars are 30 apart and centred on x = 30 for every grade: one star sits at 30,
				// and six run from -45 to 105.
				switch (HumanData.grade)
				{
				case 1:
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(30f, 0f, 0f);
					break;
				case 2:
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(15f, 0f, 0f);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(45f, 0f, 0f);
					break;
				case 3:
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(0f, 0f, 0f);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(30f, 0f, 0f);
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(60f, 0f, 0f);
					break;
				case 4:
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-15f, 0f, 0f);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(15f, 0f, 0f);
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(45f, 0f, 0f);
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(75f, 0f, 0f);
					break;
				case 5:
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-30f, 0f, 0f);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(0f, 0f, 0f);
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(30f, 0f, 0f);
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(60f, 0f, 0f);
					listStars[4].enabled = true;
					listStars[4].transform.localPosition = new Vector3(90f, 0f, 0f);
					break;
				case 6:
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-45f, 0f, 0f);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(-15f, 0f, 0f);
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(15f, 0f, 0f);
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(45f, 0f, 0f);
					listStars[4].enabled = true;
					listStars[4].transform.localPosition = new Vector3(75f, 0f, 0f);
					listStars[5].enabled = true;
					listStars[5].transform.localPosition = new Vector3(105f, 0f, 0f);
					break;
				}
			}
		}
	}

	public SIDEFINE.HumanData HumanData
	{
		get
		{
			return (SIDEFINE.HumanData)(object)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanDataID);
		}
	}

	/// <summary>
	/// The human is loaded after the horse because it is attached to a child transform of the horse
	/// model. The layer is set after both loads finish.
	/// </summary>
	private IEnumerator LoadPreview()
	{
		UnityEngine.Object.Destroy(goHorse);
		UnityEngine.Object.Destroy(goHuman);
		yield return StartCoroutine(LoadHorse(HumanData.horse_id));
		yield return StartCoroutine(LoadHuman(HumanData.id));
		SIUTIL.Instance.SetLayerRecursively(goHorse, LayerMask.NameToLayer("Depth30"));
	}

	/// <summary>
	/// The asset is loaded from the horse model bundle by the asset_name in the horse data. The
	/// AssetBundleListener holds the response once SIABM.Get finishes.
	/// </summary>
	private IEnumerator LoadHorse(int horseID)
	{
		SIDEFINE.HorseData horseData = (SIDEFINE.HorseData)(object)SIINFO.Instance.GetData(SIINFO.EDataType.HorseData, horseID);
		AssetBundleListener assetBundleListener = new AssetBundleListener();
		yield return StartCoroutine(SIABM.Instance.Get(assetBundleListener, (int)SIABM.EID.HorseModels, horseData.asset_name, typeof(GameObject), true));
		if (assetBundleListener.response.GetValid() == SIABM.EABMResponseType.SUCCESS)
		{
			// An earlier selection's load may have finished in the meantime; its model goes.
			UnityEngine.Object.Destroy(goHorse);
			goHorse = (UnityEngine.Object.Instantiate(assetBundleListener.response.GetObj()) as GameObject);
			goHorse.transform.parent = pivotPreview.transform;
			goHorse.transform.localPosition = Vector3.zero;
			goHorse.transform.localEulerAngles = Vector3.zero;
			goHorse.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Loads the human model and mounts it under the Point002 child of the current horse. It uses a
	/// fixed offset, a 270-degree turn and a uniform scale, then reassigns its shaders.
	/// </summary>
	private IEnumerator LoadHuman(int humanID)
	{
		SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)(object)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanID);
		AssetBundleListener assetBundleListener = new AssetBundleListener();
		yield return StartCoroutine(SIABM.Instance.Get(assetBundleListener, (int)SIABM.EID.HumanModels, humanData.asset_name, typeof(GameObject), true));
		// Without a horse there is no mount point, so the rider is not made.
		if (assetBundleListener.response.GetValid() == SIABM.EABMResponseType.SUCCESS && goHorse != null)
		{
			UnityEngine.Object.Destroy(goHuman);
			goHuman = (UnityEngine.Object.Instantiate(assetBundleListener.response.GetObj()) as GameObject);
			goHuman.transform.parent = SIUTIL.Instance.FindChild(goHorse.transform, "Point002").transform;
			goHuman.transform.localPosition = new Vector3(-0.1f, -1.45f, 0f);
			goHuman.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
			goHuman.transform.localScale = new Vector3(0.6696017f, 0.6696017f, 0.6696017f);
			yield return StartCoroutine(SIUTIL.Instance.ReassignShader(goHuman));
		}
	}

	/// <summary>
	/// Same press-animation guard; the equip step continues in OnEquipTweenFinished.
	/// </summary>
	private void OnClickEquip(GameObject go)
	{
		TweenScale component = go.GetComponent<TweenScale>();
		if (!component.enabled)
		{
			component.ResetToBeginning();
			component.PlayForward();
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
		}
	}

	/// <summary>
	/// Equip only arms the team slot arrows; the next team slot click in OnClickTeamSlot sends the
	/// request with the selected HumanInfoID.
	/// </summary>
	public void OnEquipTweenFinished()
	{
		labelBtnEquip.color = SIUI.Instance.colorDisableFont;
		spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
		goTeamSlotArrowList.SetActive(true);
	}

	/// <summary>
	/// Same press-animation guard; the removal itself is in OnUnEquipTweenFinished.
	/// </summary>
	private void OnClickUnEquip(GameObject go)
	{
		TweenScale component = go.GetComponent<TweenScale>();
		if (!component.enabled)
		{
			component.ResetToBeginning();
			component.PlayForward();
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
		}
	}

	/// <summary>
	/// A removal is sent only while more than one slot is filled, so the team never goes empty. It
	/// sends id 0 for the highlighted slot; otherwise a localized message fades in.
	/// </summary>
	public void OnUnEquipTweenFinished()
	{
		int filledCount = 0;
		foreach (UIHumanInfoTeamSlot item in listTeamSlot)
		{
			if (item.HumanInfoID != -1)
			{
				filledCount++;
			}
		}
		if (filledCount > 1)
		{
			foreach (UIHumanInfoTeamSlot slot in listTeamSlot)
			{
				if (slot.spriteSelect.enabled)
				{
					SIUI.Instance.OpenWaitingTimer();
					StartCoroutine(SINETCMD.Instance.do_set_team_slot(this, SIINFO.Instance.UserInfo.id, (int)slot.eSlotNumber, 0));
					break;
				}
			}
			return;
		}
		goCenterMsg.SetActive(true);
		goCenterMsg.GetComponent<UILabel>().text = SILANGUAGE.Instance.langList[135];
		goCenterMsg.GetComponent<TweenAlpha>().enabled = true;
		goCenterMsg.GetComponent<TweenAlpha>().ResetToBeginning();
		goCenterMsg.GetComponent<TweenAlpha>().PlayForward();
	}

	/// <summary>
	/// Hides the center message once its fade has finished.
	/// </summary>
	public void OnCenterMsgFinish()
	{
		goCenterMsg.SetActive(false);
	}

	/// <summary>
	/// Selects the team slot that holds the given id; if none holds it, nothing happens.
	/// </summary>
	private void OnTeamSlotSelect(int id)
	{
		foreach (UIHumanInfoTeamSlot item in listTeamSlot)
		{
			if (item.HumanInfoID == id)
			{
				OnClickTeamSlot(item);
				break;
			}
		}
	}

	/// <summary>
	/// While the arrows are shown, a click equips the selected character into that slot through the
	/// server. Otherwise a filled slot becomes the selection in TeamSlot mode and its character
	/// fills the detail panel, while an empty slot is ignored.
	/// </summary>
	private void OnClickTeamSlot(UIHumanInfoTeamSlot comp)
	{
		if (goTeamSlotArrowList.activeSelf)
		{
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Equip, SIINFO.Instance.effectVolume);
			goTeamSlotArrowList.SetActive(false);
			SIUI.Instance.OpenWaitingTimer();
			// The arrows are hidden before the request so a second click cannot send another
			// equip.
			StartCoroutine(SINETCMD.Instance.do_set_team_slot(this, SIINFO.Instance.UserInfo.id, (int)comp.eSlotNumber, HumanInfoID));
		}
		else
		{
			if (comp.HumanInfoID == -1)
			{
				return;
			}
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Avatar_Click, SIINFO.Instance.effectVolume);
			int filledCount = 0;
			// The mode setter clears every highlight before the loop below runs.
			SelectHumanType = ESelectHumanType.TeamSlot;
			foreach (UIHumanInfoTeamSlot item in listTeamSlot)
			{
				if (item.spriteSelect.enabled && item.HumanInfoID == comp.HumanInfoID)
				{
					return;
				}
				item.spriteSelect.enabled = false;
				if (item.HumanInfoID != -1)
				{
					filledCount++;
				}
			}
			comp.spriteSelect.enabled = true;
			HumanInfoID = comp.HumanInfoID;
			HumanDataID = comp.HumanDataID;
		}
	}

	/// <summary>
	/// Also hides the equip arrows, so changing the mode cancels a pending equip.
	/// </summary>
	public void ClearTeamSelect()
	{
		goTeamSlotArrowList.SetActive(false);
		foreach (UIHumanInfoTeamSlot item in listTeamSlot)
		{
			item.spriteSelect.enabled = false;
		}
	}

	/// <summary>
	/// Binds widgets by child name across this object's hierarchy and sets their localized texts.
	/// GetComponentsInChildren skips inactive children by default, so a widget that starts inactive
	/// is not bound. Slots and stars are appended to the lists in hierarchy order.
	/// </summary>
	private void OnGetChildObject(GameObject obj)
	{
		Transform[] componentsInChildren = obj.GetComponentsInChildren<Transform>();
		foreach (Transform transform in componentsInChildren)
		{
			switch (transform.name)
			{
			case "IconPanelOwnedHumans":
				goIconPanelOwnedHumans = transform.gameObject;
				break;
			case "ClipPanelOwned":
				pivotOwnedHumanList = transform.gameObject;
				scrollViewOwned = transform.GetComponent<UIScrollView>();
				break;
			case "BtnHero":
				labelBtnHero = transform.GetComponentInChildren<UILabel>();
				labelBtnHero.text = SILANGUAGE.Instance.langList[91];
				break;
			case "BtnItem":
				labelBtnItem = transform.GetComponentInChildren<UILabel>();
				labelBtnItem.text = SILANGUAGE.Instance.langList[8];
				labelBtnItem.color = Color.gray;
				break;
			case "BtnSortLeft":
				labelSortLeft = transform.GetComponentInChildren<UILabel>();
				labelSortLeft.text = SILANGUAGE.Instance.langList[13];
				break;
			case "BtnSortRight":
				labelSortRight = transform.GetComponentInChildren<UILabel>();
				labelSortRight.text = SILANGUAGE.Instance.langList[14];
				break;
			case "CenterMsg":
				goCenterMsg = transform.gameObject;
				goCenterMsg.SetActive(false);
				break;
			case "Slot1":
			case "Slot2":
			case "Slot3":
				listTeamSlot.Add(transform.GetComponent<UIHumanInfoTeamSlot>());
				break;
			case "ArrowList":
				goTeamSlotArrowList = transform.gameObject;
				goTeamSlotArrowList.gameObject.SetActive(false);
				break;
			case "AttackPower":
				labelAttackPower = transform.GetComponentInChildren<UILabel>();
				break;
			case "DefensePower":
				labelDefensePower = transform.GetComponentInChildren<UILabel>();
				break;
			case "Health":
				labelHealth = transform.GetComponentInChildren<UILabel>();
				break;
			case "LableExp":
				labelExp = transform.GetComponent<UILabel>();
				break;
			case "LabelLevel":
				labelLevel = transform.GetComponent<UILabel>();
				break;
			case "MaxPowerup":
				labelMaxPowerup = transform.GetComponent<UILabel>();
				break;
			case "ExpBarScale":
				goExpBarScale = transform.gameObject;
				break;
			case "BtnEqip":
				spriteBtnEquip = transform.GetComponent<UISprite>();
				labelBtnEquip = transform.GetComponentInChildren<UILabel>();
				labelBtnEquip.text = SILANGUAGE.Instance.langList[17];
				break;
			case "BtnUneqip":
				spriteBtnUnEquip = transform.GetComponent<UISprite>();
				labelBtnUnEquip = transform.GetComponentInChildren<UILabel>();
				labelBtnUnEquip.text = SILANGUAGE.Instance.langList[18];
				break;
			case "PivotPosition":
				pivotPreview = transform.gameObject;
				break;
			case "ClipCamera":
				goClipCamera = transform.gameObject;
				break;
			case "HumanName":
				labelHumanName = transform.GetComponentInChildren<UILabel>();
				labelHumanName.text = string.Empty;
				break;
			case "MainStar1":
			case "MainStar2":
			case "MainStar3":
			case "MainStar4":
			case "MainStar5":
			case "MainStar6":
				listStars.Add(transform.GetComponent<UISprite>());
				break;
			case "Info":
				goInfo = transform.gameObject;
				break;
			case "BtnBattle":
				labelBattle = transform.GetComponentInChildren<UILabel>();
				labelBattle.text = SILANGUAGE.Instance.langList[93];
				break;
			case "BtnRanking":
				labelRanking = transform.GetComponentInChildren<UILabel>();
				labelRanking.text = SILANGUAGE.Instance.langList[92];
				break;
			}
		}
	}

	/// <summary>
	/// Widgets must be bound here, before Start and the grid build use them; the preview viewport
	/// is pointed at the camera found by the name CameraDepth20.
	/// </summary>
	private void Awake()
	{
		OnGetChildObject(base.gameObject);
		goClipCamera.GetComponent<UIViewport>().sourceCamera = GameObject.Find("CameraDepth20").GetComponent<Camera>();
		goInfo.SetActive(false);
	}

	/// <summary>
	/// The grid is built before the slots are filled. Both Equip and Unequip start disabled until
	/// something is selected.
	/// </summary>
	private void Start()
	{
		GenerateOwnedHumans();
		if (SIINFO.Instance.UserInfo.team_slot_0 > 0)
		{
			listTeamSlot[0].HumanInfoID = SIINFO.Instance.UserInfo.team_slot_0;
		}
		else
		{
			listTeamSlot[0].HumanInfoID = -1;
		}
		if (SIINFO.Instance.UserInfo.team_slot_1 > 0)
		{
			listTeamSlot[1].HumanInfoID = SIINFO.Instance.UserInfo.team_slot_1;
		}
		else
		{
			listTeamSlot[1].HumanInfoID = -1;
		}
		if (SIINFO.Instance.UserInfo.team_slot_2 > 0)
		{
			listTeamSlot[2].HumanInfoID = SIINFO.Instance.UserInfo.team_slot_2;
		}
		else
		{
			listTeamSlot[2].HumanInfoID = -1;
		}
		spriteBtnEquip.spriteName = "large_buttons_off";
		spriteBtnUnEquip.spriteName = "large_buttons_off";
		labelBtnEquip.color = Color.gray;
		labelBtnUnEquip.color = Color.gray;
		spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
		spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Stores the last asset response so a coroutine can read it after SIABM.Get has finished.
	/// </summary>
	private class AssetBundleListener : SIABM.IABMResponseListener
	{
		public SIABM.IABMResponse response;

		void SIABM.IABMResponseListener.HandleResponse(SIABM.IABMResponse response)
		{
			this.response = response;
		}
	}
}
