/*
 * Runs an accessory inventory screen for battle preparation. It builds a grid of owned items from
 * SIINFO.Instance.DictItemInfo, sorts it by kind or grade, shows the details of the selected item,
 * and equips or unequips items in three accessory slots by sending server commands. Server replies
 * arrive in HandleResponse, which updates UserInfo's accessory_slot fields, refreshes the slot
 * widgets and requests list_iteminfo again; that reply rebuilds and re-sorts the grid. Awake wires
 * every widget by child name, so Start and all handlers depend on it having run. The battle button
 * spends normal or cash AP, can auto-fill empty slots first, and the do_update_ap reply then
 * builds the enemy list.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class UIBattleItemInventory : MonoBehaviour, INetworkResponseListener
{	
	/// <summary>
	/// OnGetChildObject reassigns these public references from child names during Awake, so any
	/// inspector value is overwritten when a matching child exists.
	/// </summary>
	public GameObject goIconPanelOwnedItems;
	public GameObject pivotOwnedItemList;
	public UIScrollView scrollViewOwned;
	
	public UILabel labelSortLeft;
	public UILabel labelSortRight;
	
	public UILabel labelBtnHero;
	public UILabel labelBtnItem;
	/// <summary>
	/// Awake appends Slot1–Slot3 in hierarchy traversal order, and indexes 0–2 are then treated as
	/// accessory slots 0–2, so that order must match the slot numbers.
	/// </summary>
	public List<UIItemInfoEquipSlot> listEquipSlot = new List<UIItemInfoEquipSlot>();
	public GameObject goTeamSlotArrowList;
	public UISprite spriteBtnEquip;
	public UILabel labelBtnEquip;
	public UISprite spriteBtnUnEquip;
	public UILabel labelBtnUnEquip;
	
	public UILabel labelItemName;
	public UILabel labelDesc;
	public UISprite spriteIcon;
	/// <summary>
	/// Filled with MainStar1–MainStar5; the ItemDataID setter indexes up to [4] for rank 5.
	/// </summary>
	public List<UISprite> listStars = new List<UISprite>();
	
	public UILabel labelBattle;
	public UILabel labelRanking;
	
	/// <summary>
	/// Holds one icon per owned item with stack &gt; 0; after a sort, the list order is the grid
	/// order that Reorder lays out.
	/// </summary>
	public List<UIItemListIcon> listIcons = new List<UIItemListIcon>();
	
	ESortType _sortType = ESortType.Kind;
	/// <summary>
	/// Records whether the current selection came from the owned list or from an equip slot, which
	/// decides whether Equip or UnEquip is the active button.
	/// </summary>
	ESelectItemType _selectItemType = ESelectItemType.ListSlot;
	
	
	public enum ESortType
	{
		Kind,
		Grade,
	}
	
	public enum ESelectItemType
	{
		EquipSlot,
		ListSlot,
	}
	
	/// <summary>
	/// Dispatches server replies by command name; data is read as JsonData with its fields cast to
	/// int, so each branch expects its keys to be present.
	/// </summary>
	void INetworkResponseListener.HandleResponse(INetworkResponse response) 
	{
		int code = response.GetCODE();
		string cmd = response.GetCMD();
		string msg = response.GetMSG();
		JsonData data = response.GetData() as JsonData;
		ENetworkResponseType errType = response.GetValid();
		
		switch(cmd)
		{
			case "do_set_accessory_slot":
			{
				// slot_id chooses the UserInfo field here and also indexes listEquipSlot below, so
				// it must be 0, 1 or 2.
				int slotId = (int)data["slot_id"];
				int itemListId = (int)data["item_list_id"];
				if(slotId == 0)
				{
					SIINFO.Instance.UserInfo.accessory_slot_0 = itemListId;
				}
				else if(slotId == 1)
				{
					SIINFO.Instance.UserInfo.accessory_slot_1 = itemListId;
				}
				else if(slotId == 2)
				{
					SIINFO.Instance.UserInfo.accessory_slot_2 = itemListId;
				}
				// All three slot widgets are refreshed from the stored ids, not just the one that
				// changed.
				listEquipSlot[0].SetItem(SIINFO.Instance.UserInfo.accessory_slot_0);
				listEquipSlot[1].SetItem(SIINFO.Instance.UserInfo.accessory_slot_1);
				listEquipSlot[2].SetItem(SIINFO.Instance.UserInfo.accessory_slot_2);
				
				
				// OnClickEquipSlot hid the arrow list before sending this request, so this call
				// takes its selection branch and selects the newly filled slot instead of sending
				// another set command.
				OnClickEquipSlot(listEquipSlot[slotId]);
				
				SIUI.Instance.OpenWaitingTimer();
				// The list_iteminfo reply rebuilds the grid, re-sorts it and closes the waiting
				// timer opened just above.
				StartCoroutine(SINETCMD.Instance.list_iteminfo(this, SIINFO.Instance.UserInfo.id));
			}
			break;
			
			case "do_unset_accessory_slot":
			{
				int slotId = (int)data["slot_id"];
				int itemListId = (int)data["item_list_id"];
				if(slotId == 0)
				{
					SIINFO.Instance.UserInfo.accessory_slot_0 = 0;
				}
				else if(slotId == 1)
				{
					SIINFO.Instance.UserInfo.accessory_slot_1 = 0;
				}
				else if(slotId == 2)
				{
					SIINFO.Instance.UserInfo.accessory_slot_2 = 0;
				}
				listEquipSlot[0].SetItem(SIINFO.Instance.UserInfo.accessory_slot_0);
				listEquipSlot[1].SetItem(SIINFO.Instance.UserInfo.accessory_slot_1);
				listEquipSlot[2].SetItem(SIINFO.Instance.UserInfo.accessory_slot_2);
				
				// The grid is re-sorted in the current mode, then the detail panel is blanked and
				// the first slot that still holds an item (ItemInfoID > 0) is selected; if every
				// slot is empty, the panel stays cleared.
				if(SortType == ESortType.Kind)
				{
					SortKind();
				}
				else if(SortType == ESortType.Grade)
				{
					SortGrade();
				}
				
				ClearItemInfo();
				
				foreach(UIItemInfoEquipSlot comp in listEquipSlot)
				{
					if(comp.ItemInfoID > 0)
					{
						OnClickEquipSlot(comp);
						break;
					}
				}
				
				SIUI.Instance.OpenWaitingTimer();
				StartCoroutine(SINETCMD.Instance.list_iteminfo(this, SIINFO.Instance.UserInfo.id));
			}
			break;
			
			case "list_iteminfo":
			{
				// The grid is rebuilt from DictItemInfo and then re-sorted, so icon positions from
				// GenerateOwnedItems are replaced by Reorder's.
				GenerateOwnedItems();
				if(SortType == ESortType.Kind)
				{
					SortKind();
				}
				else if(SortType == ESortType.Grade)
				{
					SortGrade();
				}
				
				SIUI.Instance.CloseWaitingTimer();
			}
			break;
			
			case "do_update_ap":
			{
				SIUI.Instance.CloseWaitingTimer();
				
				int apNum = (int)data["ap_num"];
				int apByCashNum = (int)data["ap_by_cash_num"];
				// An is_recount value of 1 resets APTimeLeft to 300; any other value leaves the
				// timer as it is.
				if((int)data["is_recount"] == 1)
				{
					SIINFO.Instance.APTimeLeft = 300;
				}
				SIINFO.Instance.UserInfo.ap = apNum;
				SIINFO.Instance.UserInfo.ap_by_cash = apByCashNum;

				SIUI.Instance.TopMenuResetInfo();	
				
				// The stage data must be loaded before SetCurrentBattleEnemyList runs, because
				// that method reads enemy counts, grades, levels and fixed ids from it.
				SIINFO.Instance.CurrentBattleStageData = (SIDEFINE.BattleStageData)SIINFO.Instance.GetData(SIINFO.EDataType.BattleStage, SIINFO.Instance.CurrentStageIndex);
				SetCurrentBattleEnemyList();
				BattleMapManager.Instance.OpenTipUI();
			}
			break;
		}
	}
	
	//좌측하단 정렬방식 전환
	public ESortType SortType
	{
		// Assigning this property sorts immediately, even when the value does not change; Start
		// relies on this after building the grid.
		get
		{
			return _sortType;
		}
		set
		{
			_sortType = value;
			
			if(_sortType == ESortType.Grade)
			{
				SortGrade();
			}
			else if(_sortType == ESortType.Kind)
			{
				SortKind();
			}	
		}
	}
	
	//exit
	void OnClickExit()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume);
		SIUI.Instance.CloseUI(SIUI.EOpenUIType.BattleItemInventory);
		
	}
	
	//좌측 하단 정렬버튼 종류
	void OnClickSortLeft()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
		SortType = ESortType.Kind;
	}
	
	//좌측 하단 정렬 버튼 등급
	void OnClickSortRight()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
		SortType = ESortType.Grade;
	}
	
	void OnClickHero()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
		SIUI.Instance.OpenUI(SIUI.EOpenUIType.BattleTeam, -1, -1, false);
	}
	
	/// <summary>
	/// A click only plays the button's scale tween. If the tween is still enabled it is assumed to
	/// be running, so repeated clicks are ignored, and the battle itself starts from
	/// OnBattleStartTweenFinished.
	/// </summary>
	void OnClickBattleStart(GameObject go)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if(tween.enabled == true)
		{
			return;
		}
		
		tween.ResetToBeginning();
		tween.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
	}
	
	public void OnBattleStartTweenFinished()
	{
		StartCoroutine(BattleStart());
	}
	
	/// <summary>
	/// Has three outcomes. With ap &gt; 0, normal AP is used (IsAPByCash = 0). With ap &lt;= 0 and
	/// ap_by_cash &gt; 0, cash AP is used (IsAPByCash = 1); for example ap 0 and ap_by_cash 2 take
	/// this path. With both at 0 or below, a notice opens whose confirm goes to the shop.
	/// </summary>
	IEnumerator BattleStart()
	{
		if(SIINFO.Instance.UserInfo.ap <= 0)
		{
			if(SIINFO.Instance.UserInfo.ap_by_cash <= 0)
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
				// Each yield return StartCoroutine waits for that coroutine to finish, so the
				// three slot fills and the list refreshes between them run strictly one after
				// another.
				if(SIINFO.Instance.isAutoItem == true)
				{
					yield return StartCoroutine(FillEmptyItemSlot01());
					yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
					yield return StartCoroutine(FillEmptyItemSlot02());
					yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
					yield return StartCoroutine(FillEmptyItemSlot03());
					yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
				}
				
				// Passing this sends the reply to the do_update_ap case, which closes the waiting
				// timer opened here and prepares the enemies.
				yield return StartCoroutine(SINETCMD.Instance.do_update_ap(this, SIINFO.Instance.UserInfo.id, 0));
			}
		}
		else
		{
			SIINFO.Instance.IsAPByCash = 0;
			
			SIUI.Instance.OpenWaitingTimer();
			if(SIINFO.Instance.isAutoItem == true)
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
	/// Collects every item with stack &gt; 0 and picks one at random for accessory slot 0, sending
	/// a set command only if that slot is empty (&lt;= 0). With no stocked items, itemListId stays
	/// 0 and nothing is sent. The three fill methods choose independently, so the same item id can
	/// be picked for more than one slot.
	/// </summary>
	IEnumerator FillEmptyItemSlot01()
	{
		List<SIDEFINE.ItemInfo> itemInfoList = new List<SIDEFINE.ItemInfo>();
		foreach(SIDEFINE.ItemInfo itemInfo in SIINFO.Instance.DictItemInfo.Values)
		{
			if(itemInfo.stack > 0)
			{
				itemInfoList.Add(itemInfo);
			}
		}
		
		int index = 0;
		int itemListId = 0;
		while(itemInfoList.Count > 0)
		{
			// Random.Range with int arguments excludes the maximum; with 4 candidates it returns 0
			// to 3.
			index = Random.Range(0, itemInfoList.Count);
			
			// Every candidate already has stack > 0, so this check passes and the loop ends on its
			// first pass; an empty list skips the loop.
			if(itemInfoList[index].stack > 0)
			{
				itemListId = itemInfoList[index].id;
				break;
			}
		}
		
		if((SIINFO.Instance.UserInfo.accessory_slot_0 <= 0) && (itemListId != 0))
		{
			yield return StartCoroutine(SINETCMD.Instance.do_set_accessory_slot(null, SIINFO.Instance.UserInfo.id, 0, itemListId));
		}
	}
	

	/// <summary>
	/// Same as FillEmptyItemSlot01, but it checks accessory_slot_1 and sends slot number 1.
	/// </summary>
	IEnumerator FillEmptyItemSlot02()
	{
		List<SIDEFINE.ItemInfo> itemInfoList = new List<SIDEFINE.ItemInfo>();
		foreach(SIDEFINE.ItemInfo itemInfo in SIINFO.Instance.DictItemInfo.Values)
		{
			if(itemInfo.stack > 0)
			{
				itemInfoList.Add(itemInfo);
			}
		}
		
		int index = 0;
		int itemListId = 0;
		while(itemInfoList.Count > 0)
		{
			index = Random.Range(0, itemInfoList.Count);
			
			if(itemInfoList[index].stack > 0)
			{
				itemListId = itemInfoList[index].id;
				break;
			}
		}
		
		if((SIINFO.Instance.UserInfo.accessory_slot_1 <= 0) && (itemListId != 0))
		{
			yield return StartCoroutine(SINETCMD.Instance.do_set_accessory_slot(null, SIINFO.Instance.UserInfo.id, 1, itemListId));
		}
		
	}
	
	
	/// <summary>
	/// Same as FillEmptyItemSlot01, but it checks accessory_slot_2 and sends slot number 2.
	/// </summary>
	IEnumerator FillEmptyItemSlot03()
	{
		List<SIDEFINE.ItemInfo> itemInfoList = new List<SIDEFINE.ItemInfo>();
		foreach(SIDEFINE.ItemInfo itemInfo in SIINFO.Instance.DictItemInfo.Values)
		{
			if(itemInfo.stack > 0)
			{
				itemInfoList.Add(itemInfo);
			}
		}
		
		int index = 0;
		int itemListId = 0;
		while(itemInfoList.Count > 0)
		{
			index = Random.Range(0, itemInfoList.Count);
			
			if(itemInfoList[index].stack > 0)
			{
				itemListId = itemInfoList[index].id;
				break;
			}
		}

		if((SIINFO.Instance.UserInfo.accessory_slot_2 <= 0) && (itemListId != 0))
		{
			yield return StartCoroutine(SINETCMD.Instance.do_set_accessory_slot(null, SIINFO.Instance.UserInfo.id, 2, itemListId));
		}
	}
		
	/// <summary>
	/// No returns at once. Yes switches the shop to its Knife tab, opening the shop first if it is
	/// not already open. Any other EType value does nothing.
	/// </summary>
	void ConfirmGotoKnifeShop(UINoticeWindow.EType type)
	{
		if(type == UINoticeWindow.EType.No)
		{
			return;
		}
		
		if(type == UINoticeWindow.EType.Yes)
		{
			if(SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList))
			{
				SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Knife;
			}
			else
			{
				SIUI.Instance.OpenUI(SIUI.EOpenUIType.ShopList, -1, -1, false);
				SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Knife;
			}
		}
	}
	
	/// <summary>
	/// Uses the same tween guard as the battle button; the ranking UI opens from
	/// OnRankingTweenFinished.
	/// </summary>
	void OnClickRanking(GameObject go)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if(tween.enabled == true)
		{
			return;
		}
		
		tween.ResetToBeginning();
		tween.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
	}
	
	public void OnRankingTweenFinished()	
	{
		BattleMapManager.Instance.OpenRankingUI();
	}

	/// <summary>
	/// For each of enemy_num enemies, picks a grade uniformly between that enemy's min and max
	/// inclusive, then a random human of that grade, and does the same for level. For example, min
	/// 2 and max 4 becomes Random.Range(2, 5), which gives 2, 3 or 4.
	/// </summary>
	public void SetCurrentBattleEnemyList()
	{
		// Cleared first so repeated calls replace the enemy list instead of adding to it.
		SIINFO.Instance.CurrentBattleEnemyList.Clear();
		
		for(int i = 0; i < SIINFO.Instance.CurrentBattleStageData.enemy_num; i++)
		{
			int enemyHumanId = 0;
			int minGradeNum = SIINFO.Instance.CurrentBattleStageData.enemy_min_grades[i];
			int maxGradeNum = SIINFO.Instance.CurrentBattleStageData.enemy_max_grades[i];
			int randomGradeNum = Random.Range(minGradeNum, maxGradeNum+1);
			
			enemyHumanId = SIINFO.Instance.GetRandomHumanIdWithGrade(randomGradeNum);
			
			// Only the first three enemies have fixed overrides; a value other than -1 replaces
			// the random choice, and any enemies after the third are always random.
			switch(i)
			{
				case 0:
				if(SIINFO.Instance.CurrentBattleStageData.fixed_human_id_01 != -1)
				{
					enemyHumanId = SIINFO.Instance.CurrentBattleStageData.fixed_human_id_01;
				}
				break;
				case 1:
				if(SIINFO.Instance.CurrentBattleStageData.fixed_human_id_02 != -1)
				{
					enemyHumanId = SIINFO.Instance.CurrentBattleStageData.fixed_human_id_02;
				}
				break;
				case 2:
				if(SIINFO.Instance.CurrentBattleStageData.fixed_human_id_03 != -1)
				{
					enemyHumanId = SIINFO.Instance.CurrentBattleStageData.fixed_human_id_03;
				}
				break;
			}
			
			
			int enemyHumanLevel = 0;
			int minLevelNum = SIINFO.Instance.CurrentBattleStageData.enemy_min_levels[i];
			int maxLevelNum = SIINFO.Instance.CurrentBattleStageData.enemy_max_levels[i];
			enemyHumanLevel = Random.Range(minLevelNum, maxLevelNum+1);
			
			switch(i)
			{
				case 0:
				if(SIINFO.Instance.CurrentBattleStageData.fixed_human_level_01 != -1)
				{
					enemyHumanLevel= SIINFO.Instance.CurrentBattleStageData.fixed_human_level_01;
				}
				break;
				case 1:
				if(SIINFO.Instance.CurrentBattleStageData.fixed_human_level_02 != -1)
				{
					enemyHumanLevel = SIINFO.Instance.CurrentBattleStageData.fixed_human_level_02;
				}
				break;
				case 2:
				if(SIINFO.Instance.CurrentBattleStageData.fixed_human_level_03 != -1)
				{
					enemyHumanLevel = SIINFO.Instance.CurrentBattleStageData.fixed_human_level_03;
				}
				break;
			}
			

			SIDEFINE.BattleEnemyData enemyData = new SIDEFINE.BattleEnemyData();
			enemyData.human_id = enemyHumanId;
			enemyData.human_level = enemyHumanLevel;
			enemyData.power_up = 0;
			
			SIINFO.Instance.CurrentBattleEnemyList.Add(enemyData);
		}
	}
	
	/// <summary>
	/// Destroy removes the objects at the end of the frame, but the list is emptied now, so new
	/// icons can be counted from zero at once.
	/// </summary>
	void ClearList()
	{
		foreach(UIItemListIcon comp in listIcons)
		{
			Destroy(comp.gameObject);
		}
		listIcons.Clear();
	}
	
	/// <summary>
	/// Resets the scroll view 0.1 seconds later instead of immediately; every rebuild and every
	/// reorder starts one of these.
	/// </summary>
	IEnumerator LateScrollBar()
	{
		yield return new WaitForSeconds(0.1f);
		scrollViewOwned.ResetPosition();
	}
	
	/// <summary>
	/// Lays the icons out five per row, 98 units apart horizontally and 100 vertically, starting at
	/// (65, -63). For example, the seventh icon (count 6) goes to column 1, row 1, at (163, -163).
	/// </summary>
	void GenerateOwnedItems()
	{
		goIconPanelOwnedItems.SetActive(true);
		ClearList();
		
		foreach(KeyValuePair<int, SIDEFINE.ItemInfo> pair in SIINFO.Instance.DictItemInfo)
		{
			if(pair.Value.stack <= 0)
			{
				continue;
			}
			
			SIDEFINE.ItemInfo itemInfo = (SIDEFINE.ItemInfo)pair.Value;
			SIDEFINE.ItemData itemData = (SIDEFINE.ItemData)SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, itemInfo.item_id);
			float xInterval = (listIcons.Count%5)*98f;
			int yLine = (listIcons.Count/5);
			
			float yInterval = yLine*100f;
			
			GameObject goOwnedPanel = Instantiate(Resources.Load("UI/UIAccessory/UIItemListIconTemplate")) as GameObject;
			// The parent is set first, then local position, rotation and scale are reset, so the
			// icon is placed in the pivot's space.
			goOwnedPanel.transform.parent = pivotOwnedItemList.transform;
			goOwnedPanel.transform.localPosition = new Vector3(65f+xInterval, -63f-yInterval, 0f);
			goOwnedPanel.transform.localEulerAngles = Vector3.zero;
			goOwnedPanel.transform.localScale = Vector3.one;
			
			UIItemListIcon itemPanel = goOwnedPanel.GetComponent<UIItemListIcon>();
			// The icon is given the inventory entry's id (itemInfo.id), not the item_id of its
			// definition.
			itemPanel.SetItem(itemInfo.id);
			
			listIcons.Add(itemPanel);
		}
		
		StartCoroutine(LateScrollBar());
	}
	
	/// <summary>
	/// Orders icons by ItemData.type and breaks ties by rank; icons equal in both compare as 0.
	/// </summary>
	public class sortOnKind : IComparer<UIItemListIcon>
	{
		bool desc = false;
		public sortOnKind( bool desc )
		{
			this.desc = desc;
		}
		
		public int Compare(UIItemListIcon a, UIItemListIcon b)
		{
			// With desc true, a lower type or rank returns -1 and sorts first, as in the item
			// inventory and the PvP preparation lists.
			int num1 = (desc)?-1:1;
			int num2 = (desc)?1:-1;
			
			//type 비교
			if(a.ItemData.type < b.ItemData.type)
			{
				return num1;
			}
			else if(a.ItemData.type > b.ItemData.type)
			{
				return num2;
			}
			else
			{
				//grade 비교
				if(a.ItemData.rank < b.ItemData.rank)
				{
					return num1;
				}
				else if(a.ItemData.rank > b.ItemData.rank)
				{
					return num2;
				}
				else
				{
					//동일
					return 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Orders by rank first, then by type. For example, with (type 2, rank 1) and (type 1, rank 3),
	/// this comparer puts the rank 1 item first, while sortOnKind puts the type 1 item first.
	/// </summary>
	public class sortOnGrade : IComparer<UIItemListIcon>
	{
		bool desc = false;
		public sortOnGrade( bool desc )
		{
			this.desc = desc;
		}
		
		public int Compare(UIItemListIcon a, UIItemListIcon b)
		{
			int num1 = (desc)?-1:1;
			int num2 = (desc)?1:-1;
			
			//grade 비교
			if(a.ItemData.rank < b.ItemData.rank)
			{
				return num1;
			}
			else if(a.ItemData.rank > b.ItemData.rank)
			{
				return num2;
			}
			else
			{
				//type 비교
				if(a.ItemData.type < b.ItemData.type)
				{
					return num1;
				}
				else if(a.ItemData.type > b.ItemData.type)
				{
					return num2;
				}
				else
				{
					//동일
					return 0;
				}
			}
		}
	}
	
	void SortKind()
	{
		// Both sorts are built with true, which the comparers sort ascending; List.Sort is not
		// stable, so equal items may swap places between sorts.
		sortOnKind sort = new sortOnKind(true);
		listIcons.Sort(sort);
		
		// The active sort label gets the same highlight colour the equip buttons use, and the
		// other label turns grey.
		labelSortLeft.color = new Color(248f/255f, 218f/255f, 140f/255f);
		labelSortRight.color = Color.gray;
		
		Reorder();
	}
	
	void SortGrade()
	{
		sortOnGrade sort = new sortOnGrade(true);
		listIcons.Sort(sort);
		
		labelSortRight.color = new Color(248f/255f, 218f/255f, 140f/255f);
		labelSortLeft.color = Color.gray;
		
		Reorder();
	}
	
	/// <summary>
	/// Uses the same five-column formula as GenerateOwnedItems, so the two must be changed
	/// together.
	/// </summary>
	void Reorder()
	{
		int count = 0;
		
		foreach(UIItemListIcon comp in listIcons)
		{
			float xInterval = (count%5)*98f;
			int yLine = (count/5);
			
			float yInterval = yLine*100f;
			
			comp.gameObject.transform.localPosition = new Vector3(65f+xInterval, -63f-yInterval, 0f);
			
			count++;
		}
		
		StartCoroutine(LateScrollBar());
	}
	
	
	/// <summary>
	/// Selects the first equip slot holding the given item id; if no slot holds it, nothing
	/// happens.
	/// </summary>
	void OnEquipSlotSelect(int id)
	{
		foreach(UIItemInfoEquipSlot comp in listEquipSlot)
		{
			if(comp.ItemInfoID == id)
			{
				OnClickEquipSlot(comp);
				break;
			}
		}
	}
	
	public void ClearListSelect()
	{
		foreach(UIItemListIcon comp in listIcons)
		{
			comp.SelectMark.enabled = false;
		}
	}
	
	/// <summary>
	/// The SelectItemType setter runs first and clears every mark, so only this panel stays marked.
	/// ItemInfoID is set before ItemDataID because the ItemDataID setter fills the details only
	/// when itemInfoID is not -1.
	/// </summary>
	void OnClickPanel(UIItemListIcon panel)
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Avatar_Click, SIINFO.Instance.effectVolume);
		
		SelectItemType = ESelectItemType.ListSlot;
		
		ItemInfoID = panel.ItemInfoID;
		ItemDataID = panel.ItemDataID;
		
		panel.SelectMark.enabled = true;
	}
	
	/// <summary>
	/// Re-selects the icon that matches the current itemInfoID, for example after the grid has been
	/// rebuilt; nothing happens if no icon matches.
	/// </summary>
	public void OnClickPanel()
	{
		foreach(UIItemListIcon comp in listIcons)
		{
			if(comp.ItemInfoID == itemInfoID)
			{
				OnClickPanel(comp);
				break;
			}
		}
	}
	
	/// <summary>
	/// Clears the marks on both sides and hides the arrow list through ClearEquipSelect. ListSlot
	/// then enables only the Equip button, and EquipSlot enables only UnEquip.
	/// </summary>
	public ESelectItemType SelectItemType
	{
		get
		{
			return _selectItemType;
		}
		set
		{
			_selectItemType = value;
			ClearEquipSelect();
			ClearListSelect();
			
			if(_selectItemType == ESelectItemType.ListSlot)
			{
				spriteBtnEquip.spriteName = "large_buttons_on";
				spriteBtnUnEquip.spriteName = "large_buttons_off";
				labelBtnEquip.color = new Color(248f/255f, 218f/255f, 140f/255f);
				labelBtnUnEquip.color = Color.gray;
				
				spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = true;
				spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = false;
				
			}
			else if(_selectItemType == ESelectItemType.EquipSlot)
			{
				spriteBtnEquip.spriteName = "large_buttons_off";
				spriteBtnUnEquip.spriteName = "large_buttons_on";
				labelBtnEquip.color = Color.gray;
				labelBtnUnEquip.color = new Color(248f/255f, 218f/255f, 140f/255f);
				
				spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
				spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}

	/// <summary>
	/// A value of -1 means nothing is selected.
	/// </summary>
	int itemInfoID = -1;
	int itemDataID = -1;
	
	public int ItemInfoID
	{
		get
		{
			return itemInfoID;
		}
		
		set
		{
			// The setter also takes itemDataID from the entry's item_id when the lookup succeeds,
			// but it writes the field directly, so the details panel is not refreshed until
			// ItemDataID is assigned.
			itemInfoID = value;
			if(ItemInfo != null)
			{
				itemDataID = ItemInfo.item_id;
			}
			
		}
	}
	
	public SIDEFINE.ItemInfo ItemInfo
	{
		get
		{
			// Looks the entry up again on every access; nothing is cached.
			return (SIDEFINE.ItemInfo)SIINFO.Instance.GetData(SIINFO.EDataType.ItemInfo, itemInfoID);
		}
	}
	
	public int ItemDataID
	{
		get
		{
			return itemDataID;
		}
		set
		{
			// Fills the details only when the item definition is found and an entry is selected.
			// Name and description come from the current language's fields; a language missing
			// from this chain leaves the labels unchanged.
			itemDataID = value;
			
			if(ItemData != null)
			{
				if(itemInfoID != -1)
				{
					labelItemName.enabled = true;
					labelDesc.enabled = true;
					
					spriteIcon.spriteName = ItemData.icon_name;
					
					if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.KR)
					{
						labelItemName.text = ItemData.name;
						labelDesc.text = ItemData.desc;
					}
					else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.EN)
					{
						labelItemName.text = ItemData.name_en;
						labelDesc.text = ItemData.desc_en;
					}
					else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.SP)
					{
						labelItemName.text = ItemData.name_sp;
						labelDesc.text = ItemData.desc_sp;
					}
					else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.GM)
					{
						labelItemName.text = ItemData.name_gm;
						labelDesc.text = ItemData.desc_gm;
					}
					else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.FR)
					{
						labelItemName.text = ItemData.name_fr;
						labelDesc.text = ItemData.desc_fr;
					}
					else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.PT)
					{
						labelItemName.text = ItemData.name_pt;
						labelDesc.text = ItemData.desc_pt;
					}
					else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.RS)
					{
						labelItemName.text = ItemData.name_rs;
						labelDesc.text = ItemData.desc_rs;
					}
					else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TK)
					{
						labelItemName.text = ItemData.name_tk;
						labelDesc.text = ItemData.desc_tk;
					}
					else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TH)
					{
						labelItemName.text = ItemData.name_th;
						labelDesc.text = ItemData.desc_th;
					}
					else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.JP)
					{
						labelItemName.text = ItemData.name_jp;
						labelDesc.text = ItemData.desc_jp;
					}
					else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TW)
					{
						labelItemName.text = ItemData.name_tw;
						labelDesc.text = ItemData.desc_tw;
					}
					
					
				}
				
				// When the selection came from the owned list, the Equip button is enabled again.
				if(_selectItemType == ESelectItemType.ListSlot && ItemInfoID != -1)
				{
					labelBtnEquip.color = SIUI.Instance.colorNormalFont;
					spriteBtnEquip.gameObject.gameObject.GetComponent<BoxCollider>().enabled = true;
				}
				
				// All stars are hidden first, then one is shown per rank, 30 units apart and
				// centred on x = 30. For example, rank 3 uses 0, 30 and 60. Ranks outside 1–5 show
				// no stars.
				foreach(UISprite comp in listStars)
				{
					comp.enabled = false;
				}
				
				if(ItemData.rank == 1)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(30f, 0f, 0f);
				}
				else if(ItemData.rank == 2)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(15f, 0f, 0f);
						
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(45f, 0f, 0f);
				}
				else if(ItemData.rank == 3)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(0f, 0f, 0f);
						
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(30f, 0f, 0f);
						
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(60f, 0f, 0f);
				}
				else if(ItemData.rank == 4)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-15f, 0f, 0f);
						
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(15f, 0f, 0f);
						
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(45f, 0f, 0f);
					
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(75f, 0f, 0f);
				}
				else if(ItemData.rank == 5)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-30f, 0f, 0f);
						
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(0, 0f, 0f);
						
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(30f, 0f, 0f);
					
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(60f, 0f, 0f);
					
					listStars[4].enabled = true;
					listStars[4].transform.localPosition = new Vector3(90f, 0f, 0f);
				}
			}
		}
	}
	
	public SIDEFINE.ItemData ItemData
	{
		get
		{
			return (SIDEFINE.ItemData)SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, itemDataID);
		}
	}
	//장착 버튼 클릭
	void OnClickEquip(GameObject go)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if(tween.enabled == true)
		{
			return;
		}
		
		tween.ResetToBeginning();
		tween.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
	}
	
	/// <summary>
	/// Equip is disabled and the slot arrows are shown; the next slot click then sends
	/// do_set_accessory_slot with the current ItemInfoID.
	/// </summary>
	public void OnEquipTweenFinished()	
	{
		labelBtnEquip.color = SIUI.Instance.colorDisableFont;
		spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
		goTeamSlotArrowList.SetActive(true);
	}
	
	void OnClickUnEquip(GameObject go)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if(tween.enabled == true)
		{
			return;
		}
		
		tween.ResetToBeginning();
		tween.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
	}
	
	/// <summary>
	/// Unequips the first equip slot whose mark is on; if no slot is marked, nothing is sent and no
	/// waiting timer opens.
	/// </summary>
	public void OnUnEquipTweenFinished()	
	{
		foreach(UIItemInfoEquipSlot comp in listEquipSlot)
		{
			if(comp.SelectMark.enabled == true)
			{
				SIUI.Instance.OpenWaitingTimer();
				StartCoroutine(SINETCMD.Instance.do_unset_accessory_slot(this, SIINFO.Instance.UserInfo.id, comp.SlotNum, ItemInfoID));
				break;
			}
		}
	}
	
	/// <summary>
	/// Hiding the arrow list here also cancels a pending equip, since OnClickEquipSlot checks
	/// whether it is visible.
	/// </summary>
	public void ClearEquipSelect()
	{
		goTeamSlotArrowList.SetActive(false);
		foreach(UIItemInfoEquipSlot comp in listEquipSlot)
		{
			comp.SelectMark.enabled = false;
		}
	}
	
	/// <summary>
	/// Has two modes. With the arrows visible, an equip is pending and the clicked slot is filled
	/// even if it already holds an item. Otherwise a slot with ItemInfoID &lt;= 0 is ignored, and
	/// an occupied slot becomes the selection.
	/// </summary>
	void OnClickEquipSlot(UIItemInfoEquipSlot comp)
	{
		if(goTeamSlotArrowList.activeSelf == true)
		{
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Equip, SIINFO.Instance.effectVolume);
			
			goTeamSlotArrowList.SetActive(false);
			
			SIUI.Instance.OpenWaitingTimer();
			StartCoroutine(SINETCMD.Instance.do_set_accessory_slot(this, SIINFO.Instance.UserInfo.id, comp.SlotNum, ItemInfoID));
		}
		else
		{
			if(comp.ItemInfoID <= 0)
			{
				return;
			}
			else
			{
				SISOUND.Instance.Play(SISOUND.ESoundName.UI_Avatar_Click, SIINFO.Instance.effectVolume);
				
				SelectItemType = ESelectItemType.EquipSlot;
				
				
				foreach(UIItemInfoEquipSlot comp1 in listEquipSlot)
				{
					if(comp1.SelectMark.enabled == true)
					{
						if(comp1.ItemInfoID == comp.ItemInfoID)
						{
							return;
						}
					}
					comp1.SelectMark.enabled = false;
				}
				// ItemInfoID is set before ItemDataID so the ItemDataID setter sees a selected
				// entry and fills the details.
				comp.SelectMark.enabled = true;
				
				ItemInfoID = comp.ItemInfoID;
				ItemDataID = comp.ItemDataID;
			}
		}
	}
	
	/// <summary>
	/// Walks obj and every descendant, matching exact names. For single fields, the last match
	/// wins; the slot and star lists get every match appended. Labels receive their text from fixed
	/// langList indexes.
	/// </summary>
	void OnGetChildObject(GameObject obj)
	{
		Transform[]	transforms = (Transform[])obj.GetComponentsInChildren<Transform>(); 
	
		foreach(Transform t in transforms)
		{
			switch(t.name)
			{
			case "IconPanelOwnedItems":
				goIconPanelOwnedItems = t.gameObject;
				break;
				
			case "ClipPanelOwned":
				pivotOwnedItemList = t.gameObject;
				scrollViewOwned = t.GetComponent<UIScrollView>();
				break;
				
			case "BtnSortLeft":
				labelSortLeft = t.GetComponentInChildren<UILabel>();
				labelSortLeft.text = SILANGUAGE.Instance.langList[49];
				break;
				
			case "BtnSortRight":
				labelSortRight = t.GetComponentInChildren<UILabel>();
				labelSortRight.text = SILANGUAGE.Instance.langList[14];
				break;
				
			case "BtnHero":
				labelBtnHero = t.GetComponentInChildren<UILabel>();
				labelBtnHero.text = SILANGUAGE.Instance.langList[91];
				labelBtnHero.color = Color.gray;
				break;
				
			case "BtnItem":
				labelBtnItem = t.GetComponentInChildren<UILabel>();
				labelBtnItem.text = SILANGUAGE.Instance.langList[8];
				break;
								
			case "Slot1":
			case "Slot2":
			case "Slot3":
				listEquipSlot.Add(t.GetComponent<UIItemInfoEquipSlot>());
				break;

			case "ArrowList":
				goTeamSlotArrowList = t.gameObject;
				goTeamSlotArrowList.gameObject.SetActive(false);
				break;
				
			case "BtnEqip":
				spriteBtnEquip = t.GetComponent<UISprite>();
				labelBtnEquip = t.GetComponentInChildren<UILabel>();
				labelBtnEquip.text = SILANGUAGE.Instance.langList[17];
				break;
				
			case "BtnUneqip":
				spriteBtnUnEquip = t.GetComponent<UISprite>();
				labelBtnUnEquip = t.GetComponentInChildren<UILabel>();
				labelBtnUnEquip.text = SILANGUAGE.Instance.langList[18];
				break;
				
			case "ItemName":
				labelItemName = t.GetComponentInChildren<UILabel>();
				break;
				
			case "Desc":
				labelDesc = t.GetComponent<UILabel>();
				break;
				
			case "MainIcon":
				spriteIcon = t.GetComponent<UISprite>();
				break;
				
			case "MainStar1":
			case "MainStar2":
			case "MainStar3":
			case "MainStar4":
			case "MainStar5":
				listStars.Add(t.GetComponent<UISprite>());
				break;
				
			case "BtnBattle":	
				labelBattle = t.GetComponentInChildren<UILabel>();
				labelBattle.text = SILANGUAGE.Instance.langList[93];
				break;
				
			case "BtnRanking":	
				labelRanking = t.GetComponentInChildren<UILabel>();
				labelRanking.text = SILANGUAGE.Instance.langList[92];
				break;		
			}
		}
	}
	
	/// <summary>
	/// Runs before Start, so every widget field is wired before Start and the handlers use it.
	/// </summary>
	void Awake()
	{
		OnGetChildObject(gameObject);
	}
	
	// Use this for initialization
	void Start () 
	{
		// Builds the grid, and then setting SortType sorts it. Stored slot ids <= 0 become -1
		// before each slot draws itself, and ClearItemInfo leaves nothing selected.
		GenerateOwnedItems();
		SortType = ESortType.Kind;
		
		if(SIINFO.Instance.UserInfo.accessory_slot_0 > 0)
		{
			listEquipSlot[0].ItemInfoID = SIINFO.Instance.UserInfo.accessory_slot_0;
		}
		else
		{
			listEquipSlot[0].ItemInfoID = -1;
		}
		
		if(SIINFO.Instance.UserInfo.accessory_slot_1 > 0)
		{
			listEquipSlot[1].ItemInfoID = SIINFO.Instance.UserInfo.accessory_slot_1;
		}
		else
		{
			listEquipSlot[1].ItemInfoID = -1;
		}
		
		if(SIINFO.Instance.UserInfo.accessory_slot_2 > 0)
		{
			listEquipSlot[2].ItemInfoID = SIINFO.Instance.UserInfo.accessory_slot_2;
		}
		else
		{
			listEquipSlot[2].ItemInfoID = -1;
		}
		
		foreach(UIItemInfoEquipSlot comp in listEquipSlot)
		{
			comp.SetItem(comp.ItemInfoID);
		}
		
		ClearItemInfo();
	}
	
	/// <summary>
	/// Hides the name, description and stars, greys both buttons and disables their colliders, so
	/// neither Equip nor UnEquip can be clicked until something is selected.
	/// </summary>
	public void ClearItemInfo()
	{
		labelItemName.enabled = false;
		labelDesc.enabled = false;
		
		foreach(UISprite comp in listStars)
		{
			comp.enabled = false;
		}
		
		spriteIcon.spriteName = "0";
		spriteBtnEquip.spriteName = "large_buttons_off";
		spriteBtnUnEquip.spriteName = "large_buttons_off";
		labelBtnEquip.color = Color.gray;
		labelBtnUnEquip.color = Color.gray;
		
		spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
		spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = false;
	}
}
