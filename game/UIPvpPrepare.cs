/*
 * Drives the screen shown before a PvP match: it shows both teams' profile pictures, names and
 * members, lists the player's owned items in a sorted grid, and lets the player equip or remove
 * items in three accessory slots before starting the battle. Awake finds child UI references by
 * name, and Start fills the team view, the item grid and the equip slots from the shared SIINFO
 * state. Buttons play a scale tween first and do their work only in the matching tween-finished
 * callback. Equip and unequip changes go to the server through SINETCMD coroutines, and
 * HandleResponse writes each reply back into SIINFO, redraws the slots and asks for a fresh item
 * list, whose reply rebuilds the grid and closes the waiting timer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class UIPvpPrepare : MonoBehaviour, INetworkResponseListener {
	public UITexture enemyProfile;
	public UILabel enemyName;
	public UIPvpPrepareTeamSlot enemySlot01;
	public UIPvpPrepareTeamSlot enemySlot02;
	public UIPvpPrepareTeamSlot enemySlot03;
	
	public UITexture playerProfile;
	public UILabel playerName;
	public UIPvpPrepareTeamSlot playerSlot01;
	public UIPvpPrepareTeamSlot playerSlot02;
	public UIPvpPrepareTeamSlot playerSlot03;
	
	/// <summary>
	/// Created as 100x100 textures in SetMember and assigned to the UITextures right away; the
	/// profile download coroutines later load the image into these same instances, so the displayed
	/// picture changes once the download ends.
	/// </summary>
	public Texture2D enemyProfileTexture;
	public Texture2D playerProfileTexture;
	
	
	public GameObject			goIconPanelOwnedItems;
	public GameObject 			pivotOwnedItemList;
	public UIScrollView			scrollViewOwned;
	/// <summary>
	/// While active, the next equip-slot click sends an equip request instead of selecting that
	/// slot; see OnClickEquipSlot.
	/// </summary>
	public GameObject 			goTeamSlotArrowList;
	
	public UISprite 			spriteBtnEquip;
	public UILabel				labelBtnEquip;
	public UISprite				spriteBtnUnEquip;
	public UILabel				labelBtnUnEquip;
	public UILabel				labelTitleTeam;
	public UILabel				labelEquipItemText;
	public UILabel				labelOwnedItemText;
	public UILabel				labelBtnShop;
	public UILabel				labelBtnBattle;
	
	/// <summary>
	/// Records whether the current selection came from an equipped slot or from the owned-item
	/// grid, which decides whether the Equip or the UnEquip button is enabled.
	/// </summary>
	public enum ESelectItemType {
		EquipSlot,
		ListSlot,
	}
	
	private ESelectItemType 	selectItemType;
	
	#region Reference registration
	/// <summary>
	/// Filled in Awake from the children named ItemSlot_01 to ItemSlot_03; the rest of the class
	/// treats the list index 0, 1 and 2 as accessory slot numbers 0, 1 and 2.
	/// </summary>
	public List<UIPvpItemEquipSlot> 	listEquipSlot = new List<UIPvpItemEquipSlot>();
	/// <summary>
	/// Holds the icons now under pivotOwnedItemList; after sorting, the list order is also the grid
	/// order used by Reorder.
	/// </summary>
	public List<UIItemListIcon> 		listIcons = new List<UIItemListIcon>();
	
	#endregion
	
	/// <summary>
	/// -1 means no item is selected; ClearItemInfo resets the buttons but leaves these values as
	/// they are.
	/// </summary>
	private int itemInfoID = -1;
	private int itemDataID = -1;
	
	
	#region INetworkResponseListener implementation
	/// <summary>
	/// Every reply is matched by its command name; other commands fall through the switch and are
	/// ignored.
	/// </summary>
	void INetworkResponseListener.HandleResponse (INetworkResponse response) {
		int code = response.GetCODE();
		string cmd = response.GetCMD();
		string msg = response.GetMSG();
		JsonData data = response.GetData() as JsonData;
		ENetworkResponseType valid = response.GetValid();
		
		switch (cmd) {
		// Reply to an equip request: the returned slot id selects which of the three accessory
		// fields to overwrite with the returned item list id.
		case "do_set_accessory_slot":
			int setSlotId = (int)data["slot_id"];
			int setItemListId = (int)data["item_list_id"];
			
			if (setSlotId == 0) {
				SIINFO.Instance.UserInfo.accessory_slot_0 = setItemListId;
			}
			else if (setSlotId == 1) {
				SIINFO.Instance.UserInfo.accessory_slot_1 = setItemListId;
			}
			else if (setSlotId == 2) {
				SIINFO.Instance.UserInfo.accessory_slot_2 = setItemListId;
			}
			
			// All three slot views are redrawn from SIINFO, not only the changed one, so they
			// always match the stored state.
			listEquipSlot[0].SetItem(SIINFO.Instance.UserInfo.accessory_slot_0);
			listEquipSlot[1].SetItem(SIINFO.Instance.UserInfo.accessory_slot_1);
			listEquipSlot[2].SetItem(SIINFO.Instance.UserInfo.accessory_slot_2);
			
			// The arrow list was hidden when the request was sent, so this call takes the
			// selection branch and highlights the slot that was just filled.
			OnClickEquipSlot(listEquipSlot[setSlotId]);
			
			SIUI.Instance.OpenWaitingTimer();
			// The item list is requested again after the change; its reply rebuilds the grid and
			// closes the waiting timer opened here.
			StartCoroutine(SINETCMD.Instance.list_iteminfo(this, SIINFO.Instance.UserInfo.id));
			break;
		// Reply to an unequip request: the slot field is set to 0, which the rest of the code
		// reads as empty.
		case "do_unset_accessory_slot":
			int unsetSlotId = (int)data["slot_id"];
			int unsetItemListId = (int)data["item_list_id"];
			
			if (unsetSlotId == 0) {
				SIINFO.Instance.UserInfo.accessory_slot_0 = 0;
			}
			else if (unsetSlotId == 1) {
				SIINFO.Instance.UserInfo.accessory_slot_1 = 0;
			}
			else if (unsetSlotId == 2) {
				SIINFO.Instance.UserInfo.accessory_slot_2 = 0;
			}
			
			listEquipSlot[0].SetItem(SIINFO.Instance.UserInfo.accessory_slot_0);
			listEquipSlot[1].SetItem(SIINFO.Instance.UserInfo.accessory_slot_1);
			listEquipSlot[2].SetItem(SIINFO.Instance.UserInfo.accessory_slot_2);
			
			// After a removal the grid is re-sorted, both action buttons are greyed out, and the
			// first slot still holding an item (ItemInfoID above 0) is selected; if no slot holds
			// one, nothing stays selected.
			SortKind();
			ClearItemInfo();
			foreach (UIPvpItemEquipSlot i in listEquipSlot) {
				if (i.ItemInfoID > 0) {
					OnClickEquipSlot(i);
					break;
				}
			}
			
			SIUI.Instance.OpenWaitingTimer();
			StartCoroutine(SINETCMD.Instance.list_iteminfo(this, SIINFO.Instance.UserInfo.id));
			break;
		// Final step of every equip or unequip round trip: rebuild the owned grid, sort it, and
		// close the waiting timer.
		case "list_iteminfo":
			GenerateOwnedItems();
			SortKind();
			
			SIUI.Instance.CloseWaitingTimer();
			break;
		// Reply to the battle start request: the enemy list for the fight is built, the gold
		// amount returned by the server replaces the local value, the top menu is refreshed and
		// the tip screen opens.
		case "do_begin_pvp":
			
			SIUI.Instance.CloseWaitingTimer();
			SetCurrentBattleEnemyList();
			
			int gold_amount = (int)data["gold_amount"];
			
			SIINFO.Instance.UserInfo.gold = gold_amount;
			SIUI.Instance.TopMenuResetInfo();
			
			PvpMapManager.Instance.OpenTipUI();
			break;
		}
	}
	#endregion
	
	//---------------------------------------------
	// ExitUI Button
	//---------------------------------------------
	private void OnClickExit() {
		// The close button does its work on click with no tween, unlike the other buttons on this
		// screen.
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume, 1f, 0f);
		SIUI.Instance.CloseUI(SIUI.EOpenUIType.PvpPrepareUI);
	}
	
	//---------------------------------------------
	// Shop Button
	//---------------------------------------------
	private void OnClickShop(GameObject go) {
		// A running TweenScale stays enabled until it finishes, so clicks during the animation are
		// ignored; the shop opens only in OnShoptTweenFinished.
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween.enabled) {
			return;
		}
		else {
			tween.ResetToBeginning();
			tween.PlayForward();
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1f, 0f);
		}
	}
	
	/// <summary>
	/// Tween-finished callback for the shop button; it only opens the shop list.
	/// </summary>
	public void OnShoptTweenFinished() {
		SIUI.Instance.OpenUI(SIUI.EOpenUIType.ShopList);
	}
	
	//---------------------------------------------
	// BattleStart Button
	//---------------------------------------------
	private void OnClickBattleStart(GameObject go) {
		// Same tween guard as the shop button; the battle actually starts in
		// OnBattleStartTweenFinished.
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween.enabled) {
			return;
		}
		else {
			tween.ResetToBeginning();
			tween.PlayForward();
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1f, 0f);
		}
	}
	
	public void OnBattleStartTweenFinished() {
		StartCoroutine(BattleStart());
	}
	
	/// <summary>
	/// With less than 750 gold a notice window opens and offers the gold shop, and no request is
	/// sent. Otherwise, if isAutoItem is set, slots 0, 1 and 2 are filled in that order, each
	/// followed by an item list request, and then the begin request is sent with this object as
	/// listener so that HandleResponse gets the reply.
	/// </summary>
	private IEnumerator BattleStart() {
		if (SIINFO.Instance.UserInfo.gold < 750) {
			GameObject noti = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow uiNoti = noti.GetComponent<UINoticeWindow>();
			uiNoti.SetTitle(SILANGUAGE.Instance.langList[0]);
			uiNoti.SetDesc(SILANGUAGE.Instance.langList[129]);
			uiNoti.Confirm += new UINoticeWindow.ConfirmHandler(ConfirmGotoGoldShop);
		}
		else {
			SIUI.Instance.OpenWaitingTimer();
			
			if (SIINFO.Instance.isAutoItem) {
				yield return StartCoroutine(FillEmptyItemSlot01());
				// These list requests pass null instead of this as listener, and every step is
				// awaited before the next fill starts.
				yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
				yield return StartCoroutine(FillEmptyItemSlot02());
				yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
				yield return StartCoroutine(FillEmptyItemSlot03());
				yield return StartCoroutine(SINETCMD.Instance.list_iteminfo(null, SIINFO.Instance.UserInfo.id));
			}
			yield return StartCoroutine(SINETCMD.Instance.do_begin_pvp(this, SIINFO.Instance.UserInfo.id));
		}
	}
	
	/// <summary>
	/// Picks one random owned item (stack above 0) and equips it in slot 0, but only when slot 0 is
	/// empty (value 0 or less) and an item was found.
	/// </summary>
	private IEnumerator FillEmptyItemSlot01() {
		List<SIDEFINE.ItemInfo> itemInfoList = new List<SIDEFINE.ItemInfo>();
		foreach (SIDEFINE.ItemInfo i in SIINFO.Instance.DictItemInfo.Values) {
			if (i.stack > 0) {
				itemInfoList.Add(i);
			}
		}
		
		int itemListId = 0;
		// The candidate list holds only items with stack above 0, so the first random pick always
		// succeeds; an empty list leaves itemListId at 0, and then no request is sent.
		while (true) {
			if (itemInfoList.Count <= 0) {
				break;
			}
			int r = UnityEngine.Random.Range(0, itemInfoList.Count);
			if (itemInfoList[r].stack > 0) {
				itemListId = itemInfoList[r].id;
				break;
			}
		}
		
		if (SIINFO.Instance.UserInfo.accessory_slot_0 <= 0) {
			if (itemListId != 0) {
				yield return StartCoroutine(SINETCMD.Instance.do_set_accessory_slot(null, SIINFO.Instance.UserInfo.id, 0, itemListId));
			}
		}
	}
	/// <summary>
	/// Same steps as FillEmptyItemSlot01, applied to accessory slot 1.
	/// </summary>
	private IEnumerator FillEmptyItemSlot02() {
		List<SIDEFINE.ItemInfo> itemInfoList = new List<SIDEFINE.ItemInfo>();
		foreach (SIDEFINE.ItemInfo i in SIINFO.Instance.DictItemInfo.Values) {
			if (i.stack > 0) {
				itemInfoList.Add(i);
			}
		}
		
		int itemListId = 0;
		while (true) {
			if (itemInfoList.Count <= 0) {
				break;
			}
			int r = UnityEngine.Random.Range(0, itemInfoList.Count);
			if (itemInfoList[r].stack > 0) {
				itemListId = itemInfoList[r].id;
				break;
			}
		}
		
		if (SIINFO.Instance.UserInfo.accessory_slot_1 <= 0) {
			if (itemListId != 0) {
				yield return StartCoroutine(SINETCMD.Instance.do_set_accessory_slot(null, SIINFO.Instance.UserInfo.id, 1, itemListId));
			}
		}
	}
	
	/// <summary>
	/// Same steps as FillEmptyItemSlot01, applied to accessory slot 2.
	/// </summary>
	private IEnumerator FillEmptyItemSlot03() {
		List<SIDEFINE.ItemInfo> itemInfoList = new List<SIDEFINE.ItemInfo>();
		foreach (SIDEFINE.ItemInfo i in SIINFO.Instance.DictItemInfo.Values) {
			if (i.stack > 0) {
				itemInfoList.Add(i);
			}
		}
		
		int itemListId = 0;
		while (true) {
			if (itemInfoList.Count <= 0) {
				break;
			}
			int r = UnityEngine.Random.Range(0, itemInfoList.Count);
			if (itemInfoList[r].stack > 0) {
				itemListId = itemInfoList[r].id;
				break;
			}
		}
		
		if (SIINFO.Instance.UserInfo.accessory_slot_2 <= 0) {
			if (itemListId != 0) {
				yield return StartCoroutine(SINETCMD.Instance.do_set_accessory_slot(null, SIINFO.Instance.UserInfo.id, 2, itemListId));
			}
		}
	}
	
	/// <summary>
	/// Answer handler for the low-gold notice: No does nothing, and Yes opens the shop if needed
	/// and switches it to the gold tab.
	/// </summary>
	private void ConfirmGotoGoldShop(UINoticeWindow.EType type) {
		if (type == UINoticeWindow.EType.No) {
		}
		else if (type == UINoticeWindow.EType.Yes) {
			// If the shop list is already open, only its tab is changed; otherwise it is opened
			// first so that GetUI returns it.
			if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList)) {
				SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Gold;
			}
			else {
				SIUI.Instance.OpenUI(SIUI.EOpenUIType.ShopList);
				SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Gold;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the shared enemy list from the three PvP enemy entries in order 01, 02, 03,
	/// skipping any entry whose human id is 0 or less. With only entries 01 and 03 set, the list
	/// holds two items, and entry 03 sits at index 1.
	/// </summary>
	public void SetCurrentBattleEnemyList() {
		SIINFO.Instance.CurrentBattleEnemyList.Clear();
		
		if (SIINFO.Instance.PvpEnemyTeam.human_id_01 > 0) {
			SIDEFINE.BattleEnemyData inputData = new SIDEFINE.BattleEnemyData();
			inputData.human_id = SIINFO.Instance.PvpEnemyTeam.human_id_01;
			inputData.human_level = SIINFO.Instance.PvpEnemyTeam.human_level_01;
			inputData.power_up = SIINFO.Instance.PvpEnemyTeam.human_powerup_01;
			SIINFO.Instance.CurrentBattleEnemyList.Add(inputData);
		}
		if (SIINFO.Instance.PvpEnemyTeam.human_id_02 > 0) {
			SIDEFINE.BattleEnemyData inputData = new SIDEFINE.BattleEnemyData();
			inputData.human_id = SIINFO.Instance.PvpEnemyTeam.human_id_02;
			inputData.human_level = SIINFO.Instance.PvpEnemyTeam.human_level_02;
			inputData.power_up = SIINFO.Instance.PvpEnemyTeam.human_powerup_02;
			SIINFO.Instance.CurrentBattleEnemyList.Add(inputData);
		}
		if (SIINFO.Instance.PvpEnemyTeam.human_id_03 > 0) {
			SIDEFINE.BattleEnemyData inputData = new SIDEFINE.BattleEnemyData();
			inputData.human_id = SIINFO.Instance.PvpEnemyTeam.human_id_03;
			inputData.human_level = SIINFO.Instance.PvpEnemyTeam.human_level_03;
			inputData.power_up = SIINFO.Instance.PvpEnemyTeam.human_powerup_03;
			SIINFO.Instance.CurrentBattleEnemyList.Add(inputData);
		}
	}
	
	//---------------------------------------------
	// Set team information
	//---------------------------------------------
	public void SetMember() {
		// Fresh textures are made on each call, so a download coroutine started here writes into
		// the texture that is assigned below.
		playerProfileTexture = new Texture2D(100, 100);
		enemyProfileTexture = new Texture2D(100, 100);
		
		// 옵젝 비활성화
		playerProfile.gameObject.SetActive(false);
		enemyProfile.gameObject.SetActive(false);
		
		// 게스트 프로필 텍스쳐 설정
		if (SIINFO.Instance.PvpEnemyTeam.facebook_id == "guest") {
			enemyProfileTexture = Resources.Load("UI/Texture/GuestProfile") as Texture2D;
		}
		else {
			StartCoroutine(SetEnemyProfile(SIINFO.Instance.PvpEnemyTeam.facebook_id));
		}
		
		if (SIINFO.Instance.UserInfo.facebook_id == "guest") {
			playerProfileTexture = Resources.Load("UI/Texture/GuestProfile") as Texture2D;
		}
		else {
			StartCoroutine(SetPlayerProfile(SIINFO.Instance.UserInfo.facebook_id));
		}
		
		enemyProfile.mainTexture = (Texture)enemyProfileTexture;
		playerProfile.mainTexture = (Texture)playerProfileTexture;
		
		// 옵젝 활성화
		playerProfile.gameObject.SetActive(true);
		enemyProfile.gameObject.SetActive(true);
		
		enemyName.text = SIINFO.Instance.PvpEnemyTeam.user_name;
		playerName.text = SIINFO.Instance.UserInfo.username;
		
		// enemy team slot set
		if (SIINFO.Instance.PvpEnemyTeam.human_id_01 > 0) {
			// Enemy slots hold human ids that go straight to HumanData. Player slots below hold
			// HumanInfo ids, which are first resolved to a human_id. An id of 0 or less shows the
			// "nothing" slot with grade 0.
			SIDEFINE.HumanData humData = (SIDEFINE.HumanData) SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, SIINFO.Instance.PvpEnemyTeam.human_id_01);
			enemySlot01.SetSlot(humData.asset_name, humData.grade);
		}
		else {
			enemySlot01.SetSlot("nothing", 0);
		}
		
		if (SIINFO.Instance.PvpEnemyTeam.human_id_02 > 0) {
			SIDEFINE.HumanData humData = (SIDEFINE.HumanData) SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, SIINFO.Instance.PvpEnemyTeam.human_id_02);
			enemySlot02.SetSlot(humData.asset_name, humData.grade);
		}
		else {
			enemySlot02.SetSlot("nothing", 0);
		}
		
		if (SIINFO.Instance.PvpEnemyTeam.human_id_03 > 0) {
			SIDEFINE.HumanData humData = (SIDEFINE.HumanData) SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, SIINFO.Instance.PvpEnemyTeam.human_id_03);
			enemySlot03.SetSlot(humData.asset_name, humData.grade);
		}
		else {
			enemySlot03.SetSlot("nothing", 0);
		}
		
		// my team slot set
		if (SIINFO.Instance.UserInfo.team_slot_0 > 0) {
			SIDEFINE.HumanInfo humanInfo = (SIDEFINE.HumanInfo) SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_0);
			SIDEFINE.HumanData humData = (SIDEFINE.HumanData) SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);
			playerSlot01.SetSlot(humData.asset_name, humData.grade);
		}
		else {
			playerSlot01.SetSlot("nothing", 0);
		}
		
		if (SIINFO.Instance.UserInfo.team_slot_1 > 0) {
			SIDEFINE.HumanInfo humanInfo = (SIDEFINE.HumanInfo) SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_1);
			SIDEFINE.HumanData humData = (SIDEFINE.HumanData) SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);
			playerSlot02.SetSlot(humData.asset_name, humData.grade);
		}
		else {
			playerSlot02.SetSlot("nothing", 0);
		}
		
		if (SIINFO.Instance.UserInfo.team_slot_2 > 0) {
			SIDEFINE.HumanInfo humanInfo = (SIDEFINE.HumanInfo) SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_2);
			SIDEFINE.HumanData humData = (SIDEFINE.HumanData) SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);
			playerSlot03.SetSlot(humData.asset_name, humData.grade);
		}
		else {
			playerSlot03.SetSlot("nothing", 0);
		}
	}
	
	/// <summary>
	/// Downloads a 100x100 profile picture for the given id and loads it into enemyProfileTexture,
	/// the texture already shown by enemyProfile.
	/// </summary>
	private IEnumerator SetEnemyProfile(string fb_id) {
		WWW url = new WWW("http://graph.facebook.com/" + fb_id + "/picture?width=100&height=100");
		yield return url;
		url.LoadImageIntoTexture(enemyProfileTexture);
	}
	
	/// <summary>
	/// Same as SetEnemyProfile, but loads into playerProfileTexture.
	/// </summary>
	private IEnumerator SetPlayerProfile(string fb_id) {
		WWW url = new WWW("http://graph.facebook.com/" + fb_id + "/picture?width=100&height=100");
		yield return url;
		url.LoadImageIntoTexture(playerProfileTexture);
	}
	
	//---------------------------------------------
	// list clear
	//---------------------------------------------
	private void ClearList() {
		foreach (UIItemListIcon i in listIcons) {
			Destroy(i.gameObject);
		}
		listIcons.Clear();
	}
	
	//---------------------------------------------
	// screen bar move
	//---------------------------------------------
	private IEnumerator LateScrollBar() {
		yield return new WaitForSeconds(0.1f);
		scrollViewOwned.ResetPosition();
	}
	
	#region OwnItem Process
	//---------------------------------------------
	// generate icon panel
	//---------------------------------------------
	private void GenerateOwnedItems() {
		// Rebuilds the grid from every ItemInfo in SIINFO with a stack above 0, one icon per
		// entry.
		goIconPanelOwnedItems.SetActive(true);
		ClearList();
		foreach (KeyValuePair<int, SIDEFINE.ItemInfo> pair in SIINFO.Instance.DictItemInfo) {
			if (pair.Value.stack <= 0) {
				continue;
			}
			
			SIDEFINE.ItemInfo info = pair.Value;
			SIDEFINE.ItemData dat =(SIDEFINE.ItemData) SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, info.item_id);
			
			// Grid of 4 columns with 110-unit spacing, starting at (-185, -230). For the 6th icon
			// (index 5): column 5 % 4 = 1 gives x = 110 - 185 = -75, and row 5 / 4 = 1 gives y =
			// -230 - 110 = -340.
			float px = 		listIcons.Count % 4 * 110;
			int row = 		listIcons.Count / 4;
			float py = 		row * 110;
			
			GameObject newItem = Instantiate(Resources.Load("UI/UIAccessory/UIItemListIconTemplate")) as GameObject;
			newItem.transform.parent = pivotOwnedItemList.transform;
			newItem.transform.localPosition = new Vector3(px - 185, -230 - py, 0);
			newItem.transform.localEulerAngles = Vector3.zero;
			newItem.transform.localScale = Vector3.one;
			
			UIItemListIcon comp = newItem.GetComponent<UIItemListIcon>();
			comp.SetItem(info.id);
			listIcons.Add(comp);
		}
		
		StartCoroutine(LateScrollBar());
	}
	#endregion
	
	#region Sorting
	//---------------------------------------------
	// Sorting
	//---------------------------------------------
	public class sortOnKind : IComparer<UIItemListIcon> {
		private bool desc;
		
		public sortOnKind(bool desc) {
			this.desc = desc;
		}
		
		public int Compare(UIItemListIcon a, UIItemListIcon b) {
			int valueA = (this.desc) ? -1 : 1;
			int valueB = (this.desc) ? 1 : -1;
			
			if (a.ItemData.type < b.ItemData.type)
				return valueA;
			else if (a.ItemData.type > b.ItemData.type)
				return valueB;
			else {
				if (a.ItemData.rank < b.ItemData.rank)
					return valueA;
				else if (a.ItemData.rank > b.ItemData.rank)
					return valueB;
				else
					return 0;
			}
		}
	}
	
	/// <summary>
	/// Same as sortOnKind but compares rank first and uses type as the tie-breaker.
	/// </summary>
	public class sortOnGrade : IComparer<UIItemListIcon> {
		private bool desc;
		
		public sortOnGrade(bool desc) {
			this.desc = desc;
		}
		
		public int Compare(UIItemListIcon a, UIItemListIcon b) {
			int valueA = (this.desc) ? -1 : 1;
			int valueB = (this.desc) ? 1 : -1;
			
			if (a.ItemData.rank < b.ItemData.rank)
				return valueA;
			else if (a.ItemData.rank > b.ItemData.rank)
				return valueB;
			else {
				if (a.ItemData.type < b.ItemData.type)
					return valueA;
				else if (a.ItemData.type > b.ItemData.type)
					return valueB;
				else
					return 0;
			}
		}
	}
	
	/// <summary>
	/// Sorts listIcons and then moves every icon to match the new order; sorting alone does not
	/// move anything on screen.
	/// </summary>
	private void SortKind() {
		sortOnKind sort = new sortOnKind(true);
		listIcons.Sort(sort);
		Reorder();
	}
	
	private void SortGrade() {
		sortOnGrade sort = new sortOnGrade(true);
		listIcons.Sort(sort);
		Reorder();
	}
	
	/// <summary>
	/// Places icons with the same 4-column, 110-unit layout as GenerateOwnedItems, taking each
	/// icon's position from its index in the sorted list.
	/// </summary>
	private void Reorder() {
		int index = 0;
		foreach (UIItemListIcon i in listIcons) {
			float px = index % 4 * 110;
			int n = index / 4;
			float py = n * 110;
			
			i.gameObject.transform.localPosition = new Vector3(px - 185, -230 - py, 0);
			index++;
		}
		
		StartCoroutine(LateScrollBar());
	}
	#endregion
	
	/// <summary>
	/// Removes the select mark from every grid icon.
	/// </summary>
	public void ClearListSelect() {
		foreach (UIItemListIcon i in listIcons) {
			i.SelectMark.enabled = false;
		}
	}
	
	/// <summary>
	/// Selecting a grid item: the type must be set first, because its setter clears all select
	/// marks, and only then is this panel marked. Setting ItemDataID after ItemInfoID re-enables
	/// the Equip button when the item data exists.
	/// </summary>
	private void OnClickPanel(UIItemListIcon panel) {
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Avatar_Click, SIINFO.Instance.effectVolume, 1f, 0f);
		
		SelectItemType = ESelectItemType.ListSlot;
		ItemInfoID = panel.ItemInfoID;
		ItemDataID = panel.ItemDataID;
		panel.SelectMark.enabled = true;
	}
	
	/// <summary>
	/// Selects the grid icon whose ItemInfoID matches the current selection, if there is one;
	/// otherwise it does nothing.
	/// </summary>
	public void OnClickPanel() {
		foreach (UIItemListIcon i in listIcons) {
			if (i.ItemInfoID == itemInfoID) {
				OnClickPanel(i);
				return;
			}
		}
	}
	
	//-------------------------------------------------
	// 선택된 유형 설정
	//-------------------------------------------------
	public ESelectItemType SelectItemType {
		get {
			
			return selectItemType;
		}
		
		// Every assignment hides the arrow list and clears all slot and grid marks. ListSlot
		// enables only the Equip button and EquipSlot enables only UnEquip, each by sprite name,
		// label color and collider.
		set {
			selectItemType = value;
			
			ClearEquipSelect();
			ClearListSelect();
			
			if (selectItemType == ESelectItemType.ListSlot) {
				spriteBtnEquip.spriteName = "large_buttons_on";
				spriteBtnUnEquip.spriteName = "large_buttons_off";
				
				labelBtnEquip.color = new Color(248f / 255f, 218f / 255f, 140f / 255f);
				labelBtnUnEquip.color = Color.gray;
				
				spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = true;
				spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = false;
			}
			else if (selectItemType == ESelectItemType.EquipSlot) {
				spriteBtnEquip.spriteName = "large_buttons_off";
				spriteBtnUnEquip.spriteName = "large_buttons_on";
				
				labelBtnEquip.color = Color.gray;
				labelBtnUnEquip.color = new Color(248f / 255f, 218f / 255f, 140f / 255f);
				
				spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
				spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}
	
	public int ItemInfoID {
		get {
			
			return itemInfoID;
		}
		
		// Also refreshes itemDataID from the matching ItemInfo. It writes the field directly, so
		// the button logic in the ItemDataID setter does not run here.
		set {
			itemInfoID = value;
			
			if (ItemInfo != null) {
				itemDataID = ItemInfo.item_id;
			}
		}
	}
	
	public SIDEFINE.ItemInfo ItemInfo {
		get {
			
			return (SIDEFINE.ItemInfo) SIINFO.Instance.GetData(SIINFO.EDataType.ItemInfo, itemInfoID);
		}
	}
	
	public int ItemDataID {
		get {
			return itemDataID;
		}
		set {
			itemDataID = value;
			
			// Re-enables the Equip button only for a grid selection that has a valid ItemInfoID
			// and item data that can be found.
			if ((ItemData != null) && (selectItemType == ESelectItemType.ListSlot) && (ItemInfoID != -1)) {
				labelBtnEquip.color = SIUI.Instance.colorNormalFont;
				spriteBtnEquip.gameObject.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}
	
	public SIDEFINE.ItemData ItemData {
		get {
			return (SIDEFINE.ItemData) SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, itemDataID);
		}
	}
	
	//---------------------------------------------
	// setting accessory - Equip Button
	//---------------------------------------------
	private void OnClickEquip(GameObject go) {
		// Same tween guard as the other buttons; equipping starts in OnEquipTweenFinished.
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween.enabled) {
			return;
		}
		else {
			tween.ResetToBeginning();
			tween.PlayForward();
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1f, 0f);
		}
	}
	
	/// <summary>
	/// First step of equipping: disables the Equip button and shows the arrow list. The server
	/// request is sent only when an equip slot is clicked next.
	/// </summary>
	public void OnEquipTweenFinished() {
		labelBtnEquip.color = SIUI.Instance.colorDisableFont;
		spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
		
		goTeamSlotArrowList.SetActive(true);
	}
	
	//---------------------------------------------
	// setting accessory - UnEquip Button
	//---------------------------------------------
	private void OnClickUnEquip(GameObject go) {
		// Same tween guard; the unequip request is sent in OnUnEquipTweenFinished.
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween.enabled) {
			return;
		}
		else {
			tween.ResetToBeginning();
			tween.PlayForward();
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1f, 0f);
		}
	}
	
	/// <summary>
	/// Sends an unset request for the first equip slot that has its select mark on, along with the
	/// selected ItemInfoID; with no marked slot, nothing is sent.
	/// </summary>
	public void OnUnEquipTweenFinished() {
		foreach (UIPvpItemEquipSlot i in listEquipSlot) {
			if (i.SelectMark.enabled) {
				SIUI.Instance.OpenWaitingTimer();
				StartCoroutine(SINETCMD.Instance.do_unset_accessory_slot(this, SIINFO.Instance.UserInfo.id, i.SlotNum, ItemInfoID));
				break;
			}
		}
	}
	
	/// <summary>
	/// Selects the first equip slot holding the given item info id, if any.
	/// </summary>
	private void OnEquipSlotSelect(int id) {
		foreach (UIPvpItemEquipSlot i in listEquipSlot) {
			if (i.ItemInfoID == id) {
				OnClickEquipSlot(i);
				break;
			}
		}
	}
	
	//---------------------------------------------
	// Click Equip Slot
	//---------------------------------------------
	private void OnClickEquipSlot(UIPvpItemEquipSlot comp) {
		// Arrow list shown (after the Equip button): this click sends the selected item to the
		// clicked slot and hides the arrows first, so the reply handler's own call takes the
		// selection branch.
		if (goTeamSlotArrowList.activeSelf) { // equip slot.
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Equip, SIINFO.Instance.effectVolume, 1f, 0f);
			
			goTeamSlotArrowList.SetActive(false);
			
			SIUI.Instance.OpenWaitingTimer();
			StartCoroutine(SINETCMD.Instance.do_set_accessory_slot(this, SIINFO.Instance.UserInfo.id, comp.SlotNum, ItemInfoID));
		}
		else {
			// Selection branch: an empty slot (ItemInfoID 0 or less) ignores the click.
			if (comp.ItemInfoID <= 0) {
				return;
			}
			
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Avatar_Click, SIINFO.Instance.effectVolume, 1f, 0f);
			
			SelectItemType = ESelectItemType.EquipSlot;
			
			foreach (UIPvpItemEquipSlot i in listEquipSlot) {
				if (i.SelectMark.enabled && i.ItemInfoID == comp.ItemInfoID) {
					return;
				}
				i.SelectMark.enabled = false;
			}
			comp.SelectMark.enabled = true;
			
			// The selected ids are copied from the slot so that a later UnEquip sends this slot's
			// item.
			ItemInfoID = comp.ItemInfoID;
			ItemDataID = comp.ItemDataID;
		}
	}
	
	/// <summary>
	/// Hides the arrow list too, which cancels a pending equip step.
	/// </summary>
	public void ClearEquipSelect() {
		goTeamSlotArrowList.SetActive(false);
		foreach (UIPvpItemEquipSlot i in listEquipSlot) {
			i.SelectMark.enabled = false;
		}
	}
	
	/// <summary>
	/// Looks up references by exact child name. GetComponentsInChildren also returns obj itself and
	/// visits children in hierarchy order, and that order decides which ItemSlot goes to which
	/// index of listEquipSlot.
	/// </summary>
	private void OnGetChildObject(GameObject obj) {
		Transform[] trans = obj.GetComponentsInChildren<Transform>();
		
		foreach (Transform i in trans) {
			switch (i.name) {
			case "EnemyProfile":			enemyProfile = i.GetComponent<UITexture>();				break;
			case "EnemyTeamSlot_01":		enemySlot01 = i.GetComponent<UIPvpPrepareTeamSlot>();	break;
			case "EnemyTeamSlot_02":		enemySlot02 = i.GetComponent<UIPvpPrepareTeamSlot>();	break;
			case "EnemyTeamSlot_03":		enemySlot03 = i.GetComponent<UIPvpPrepareTeamSlot>();	break;
			case "EnemyName":				enemyName = i.GetComponent<UILabel>();					break;
			
			case "PlayerProfile":			playerProfile = i.GetComponent<UITexture>();			break;
			case "PlayerTeamSlot_01":		playerSlot01 = i.GetComponent<UIPvpPrepareTeamSlot>();	break;
			case "PlayerTeamSlot_02":		playerSlot02 = i.GetComponent<UIPvpPrepareTeamSlot>();	break;
			case "PlayerTeamSlot_03":		playerSlot03 = i.GetComponent<UIPvpPrepareTeamSlot>();	break;
			case "PlayerName":				playerName = i.GetComponent<UILabel>();					break;
				
			case "IconPanelItem":			goIconPanelOwnedItems = i.gameObject;					break;
				
			case "ClipPanelItem":			pivotOwnedItemList = i.gameObject;
											scrollViewOwned = i.GetComponent<UIScrollView>();		break;
				
			case "ItemSlot_01":
			case "ItemSlot_02":
			case "ItemSlot_03":				listEquipSlot.Add(i.GetComponent<UIPvpItemEquipSlot>());	break;
				
			case "ArrowList":				goTeamSlotArrowList = i.gameObject;
											// Starts hidden so that equip-slot clicks select slots
											// until the Equip button is used.
											goTeamSlotArrowList.gameObject.SetActive(false);		break;
			case "EquipButton":
											spriteBtnEquip = i.GetComponent<UISprite>();
											labelBtnEquip = i.GetComponentInChildren<UILabel>();
											// Button and title texts come from fixed indexes in
											// the language table.
											labelBtnEquip.text = SILANGUAGE.Instance.langList[17];	break;
			
			case "UnEquipButton":
											spriteBtnUnEquip = i.GetComponent<UISprite>();
											labelBtnUnEquip = i.GetComponentInChildren<UILabel>();
											labelBtnUnEquip.text = SILANGUAGE.Instance.langList[18];break;
			
			case "TitleTeam":				labelTitleTeam = i.GetComponent<UILabel>();				labelTitleTeam.text = SILANGUAGE.Instance.langList[87];	break;
			case "EquipItemText":			labelEquipItemText = i.GetComponent<UILabel>();			labelEquipItemText.text = SILANGUAGE.Instance.langList[88]; break;
			case "BtnBattle":				labelBtnBattle = i.GetComponentInChildren<UILabel>();	labelBtnBattle.text = SILANGUAGE.Instance.langList[93]; break;
			case "OwnedItemText":			labelOwnedItemText = i.GetComponent<UILabel>();			labelOwnedItemText.text = SILANGUAGE.Instance.langList[89]; break;
			case "ShopButton":				labelBtnShop = i.GetComponentInChildren<UILabel>();		labelBtnShop.text = SILANGUAGE.Instance.langList[9]; break;
			}
		}
	}
	
	/// <summary>
	/// Runs before Start, so every reference used by SetMember and the grid code is already set.
	/// </summary>
	private void Awake() {
		OnGetChildObject(this.gameObject);
	}
	
	/// <summary>
	/// Fills the team view, builds and sorts the grid, then loads the equipped ids into the slots,
	/// storing -1 for an empty slot (0 or less). Finally both action buttons are greyed out, since
	/// nothing is selected yet.
	/// </summary>
	private void Start() {
		SetMember();
		GenerateOwnedItems();
		SortKind();
		
		if (SIINFO.Instance.UserInfo.accessory_slot_0 > 0) {
			listEquipSlot[0].ItemInfoID = SIINFO.Instance.UserInfo.accessory_slot_0;
		}
		else {
			listEquipSlot[0].ItemInfoID = -1;
		}
		if (SIINFO.Instance.UserInfo.accessory_slot_1 > 0) {
			listEquipSlot[1].ItemInfoID = SIINFO.Instance.UserInfo.accessory_slot_1;
		}
		else {
			listEquipSlot[1].ItemInfoID = -1;
		}
		if (SIINFO.Instance.UserInfo.accessory_slot_2 > 0) {
			listEquipSlot[2].ItemInfoID = SIINFO.Instance.UserInfo.accessory_slot_2;
		}
		else {
			listEquipSlot[2].ItemInfoID = -1;
		}
		
		foreach (UIPvpItemEquipSlot i in listEquipSlot) {
			i.SetItem(i.ItemInfoID);
		}
		
		ClearItemInfo();
	}
	
	//---------------------------------------------
	// 엑세서리 상자 창 정보 초기화
	//---------------------------------------------
	public void ClearItemInfo() {
		// Puts both action buttons in the off state: off sprite, grey label, collider disabled.
		// The selected ids are left unchanged.
		spriteBtnEquip.spriteName = "large_buttons_off";
		spriteBtnUnEquip.spriteName = "large_buttons_off";
		
		labelBtnEquip.color = Color.gray;
		labelBtnUnEquip.color = Color.gray;
		
		spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
		spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = false;
	}
}
