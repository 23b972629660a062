/*
 * Runs the accessory inventory screen: a five-column grid of owned items, three equip slots and a
 * detail pane with equip and unequip buttons. Start builds the grid from
 * SIINFO.Instance.DictItemInfo, sorts it and fills the slots from the user's accessory_slot
 * fields. Selecting a grid icon or a slot sets ItemInfoID and then ItemDataID, and the ItemDataID
 * setter redraws the detail pane. Equipping shows ArrowList, so the next slot click sends
 * do_set_accessory_slot; unequipping sends do_unset_accessory_slot for the marked slot.
 * HandleResponse stores the result in UserInfo, redraws the slots and requests list_iteminfo,
 * whose reply rebuilds and re-sorts the grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Passed as this to the SINETCMD coroutines, so their replies come back through HandleResponse.
/// </summary>
public class UIItemInventory : MonoBehaviour, INetworkResponseListener
{
	public GameObject goIconPanelOwnedItems;
	public GameObject pivotOwnedItemList;
	public UIScrollView scrollViewOwned;
	public UILabel labelSortLeft;
	public UILabel labelSortRight;

	/// <summary>
	/// Filled in Awake from the Slot1 to Slot3 children in hierarchy order; the index doubles as
	/// the server slot id 0 to 2 in HandleResponse and Start.
	/// </summary>
	public List<UIItemInfoEquipSlot> listEquipSlot = new List<UIItemInfoEquipSlot>();
	/// <summary>
	/// Active only while waiting for the user to pick a target slot after pressing equip;
	/// OnClickEquipSlot reads it to choose between equipping and selecting.
	/// </summary>
	public GameObject goTeamSlotArrowList;

	/// <summary>
	/// The detail pane's five stars, MainStar1 to MainStar5, shown and placed by rank in the
	/// ItemDataID setter.
	/// </summary>
	public List<UISprite> listStars = new List<UISprite>();
	public List<UIItemListIcon> listIcons = new List<UIItemListIcon>();

	public UISprite spriteBtnEquip;
	public UILabel labelBtnEquip;
	public UISprite spriteBtnUnEquip;
	public UILabel labelBtnUnEquip;

	public UILabel labelItemName;
	public UILabel labelDesc;
	public UISprite spriteIcon;

	public UILabel labelMsg;

	#region "network"
	/// <summary>
	/// Only the command name picks the branch; the two slot commands expect jd to carry integer
	/// slot_id and item_list_id fields.
	/// </summary>
	public void HandleResponse(INetworkResponse response)
	{
		int code = response.GetCODE ();
		string cmd = response.GetCMD ();
		string msg = response.GetMSG();
		JsonData jd = response.GetData () as JsonData;
		ENetworkResponseType valid = response.GetValid ();

		switch (cmd)
		{	
		case "do_set_accessory_slot":
		{
			int slot_id = (int)jd["slot_id"];
			int item_list_id = (int)jd["item_list_id"];

			// Only slot ids 0, 1 and 2 map to a user field; item_list_id becomes the stored item
			// info id of that slot.
			if (slot_id == 0)
				SIINFO.Instance.UserInfo.accessory_slot_0 = item_list_id;
			else if (slot_id == 1)
				SIINFO.Instance.UserInfo.accessory_slot_1 = item_list_id;
			else if (slot_id == 2)
				SIINFO.Instance.UserInfo.accessory_slot_2 = item_list_id;

			// All three slots are redrawn from UserInfo, not just the changed one, so every slot
			// matches the stored fields.
			listEquipSlot[0].SetItem(SIINFO.Instance.UserInfo.accessory_slot_0);
			listEquipSlot[1].SetItem(SIINFO.Instance.UserInfo.accessory_slot_1);
			listEquipSlot[2].SetItem(SIINFO.Instance.UserInfo.accessory_slot_2);

			// ArrowList was hidden before the request was sent, so this call takes the selection
			// path and shows the newly equipped item in the pane.
			OnClickEquipSlot(listEquipSlot[slot_id]);

			// UI.
			SIUI.Instance.OpenWaitingTimer();
			// The list_iteminfo reply rebuilds the grid and closes the waiting timer opened just
			// above.
			StartCoroutine(SINETCMD.Instance.list_iteminfo(this, SIINFO.Instance.UserInfo.id));
		}
		break;

		case "do_unset_accessory_slot":
		{
			int slot_id = (int)jd["slot_id"];
			int item_list_id = (int)jd["item_list_id"];

			// The field is set to 0, which SetItem draws as an empty slot.
			if (slot_id == 0)
				SIINFO.Instance.UserInfo.accessory_slot_0 = 0;
			else if (slot_id == 1)
				SIINFO.Instance.UserInfo.accessory_slot_1 = 0;
			else if (slot_id == 2)
				SIINFO.Instance.UserInfo.accessory_slot_2 = 0;
			
			listEquipSlot[0].SetItem(SIINFO.Instance.UserInfo.accessory_slot_0);
			listEquipSlot[1].SetItem(SIINFO.Instance.UserInfo.accessory_slot_1);
			listEquipSlot[2].SetItem(SIINFO.Instance.UserInfo.accessory_slot_2);

			// Re-applying the current sort also recolours the sort labels and moves the icons to
			// their grid positions.
			if (sortType == ESortType.Kind)
				SortKind();
			else if (sortType == ESortType.Grade)
				SortGrade();

			// The pane is cleared, then the first slot still holding an item is selected; with all
			// slots empty the pane stays blank.
			ClearItemInfo();
			foreach (UIItemInfoEquipSlot slot in listEquipSlot)
			{
				if (slot.ItemInfoID > 0)
				{
					OnClickEquipSlot(slot);
					break;
				}
			}

			// UI.
			SIUI.Instance.OpenWaitingTimer();
			StartCoroutine(SINETCMD.Instance.list_iteminfo(this, SIINFO.Instance.UserInfo.id));
		}
		break;

		case "list_iteminfo":
		{
			// The grid is built in dictionary order, so the current sort is applied afterwards.
			GenerateOwnedItems();
			if (sortType == ESortType.Kind)
				SortKind();
			else if (sortType == ESortType.Grade)
				SortGrade();

			SIUI.Instance.CloseWaitingTimer();			
		}
		break;
		}
	}
	#endregion "network"

	#region "command"
	// Sort.
	public enum ESortType { Kind, Grade };
	ESortType sortType = ESortType.Kind;
	public ESortType SortType
	{
		get { return sortType; }
		// Assigning sorts at once, even when the value is unchanged.
		set 
		{ 
			sortType = value; 
			if (sortType == ESortType.Grade)
				SortGrade();
			else if (sortType == ESortType.Kind)
				SortKind();
		}
	}

	void OnClickExit()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume);
		SIUI.Instance.CloseUI(SIUI.EOpenUIType.ItemInventory);			
	}

	void OnClickSortLeft()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
		SortType = ESortType.Kind;
	}

	void OnClickSortRight()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
		SortType = ESortType.Grade;
	}

	/// <summary>
	/// Destroys every icon object and empties the list so a rebuild doesn't leave the old icons
	/// behind.
	/// </summary>
	void ClearList()
	{
		foreach (UIItemListIcon icon in listIcons)
			GameObject.Destroy(icon.gameObject);
		listIcons.Clear();
	}

	IEnumerator LateScrollBar()
	{
		// ResetPosition runs 0.1 seconds after the icons are placed or moved, not in the same
		// frame.
		yield return new WaitForSeconds(0.1f);
		scrollViewOwned.ResetPosition();
	}

	void GenerateOwnedItems()
	{
		goIconPanelOwnedItems.SetActive(true);
		ClearList();

		foreach (KeyValuePair<int, SIDEFINE.ItemInfo> item in SIINFO.Instance.DictItemInfo)		
		{
			SIDEFINE.ItemInfo itemInfo = item.Value;
			// Items with a stack of zero or less get no icon and take no grid cell.
			if (itemInfo.stack <= 0)
				continue;
			SIDEFINE.ItemData itemData = SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, itemInfo.item_id) as SIDEFINE.ItemData;

			// Five columns 98 units apart and rows 100 units apart, counted from the icons already
			// placed: the seventh icon (count 6) lands in column 1, row 1, at local (163, -163).
			float gapX = (listIcons.Count % 5)*2f*49f;
			int row = listIcons.Count / 5;
			float gapY = row*50f*2f;

			// Create icons.
			GameObject goIcon = Instantiate(Resources.Load("UI/UIAccessory/UIItemListIconTemplate")) as GameObject;
			// Parented under the list pivot with zero rotation and unit scale, so the layout uses
			// the pivot's space.
			goIcon.transform.parent = pivotOwnedItemList.transform;
			goIcon.transform.localPosition = new Vector3(65+gapX, -63-gapY, 0);
			goIcon.transform.localEulerAngles = Vector3.zero;
			goIcon.transform.localScale = Vector3.one;

			UIItemListIcon icon = goIcon.GetComponent<UIItemListIcon>();			
			// The icon resolves its own item data from this id; the sort comparers read that
			// ItemData later.
			icon.SetItem(itemInfo.id);

			listIcons.Add(icon);
		}

		StartCoroutine(LateScrollBar());
	}

	void SortKind()
	{
		// With true, Compare returns -1 when a has the smaller key, so List.Sort puts lower types
		// first.
		sortOnKind sort = new sortOnKind(true);
		listIcons.Sort(sort);
		// The colour (248, 218, 140)/255 marks the active sort label; the other is greyed.
		labelSortLeft.color = new Color(248.0f/255.0f, 218.0f/255.0f, 140.0f/255.0f);
		labelSortRight.color = Color.gray;
		Reorder();
	}

	void SortGrade()
	{
		sortOnGrade sort = new sortOnGrade(true);
		listIcons.Sort(sort);
		labelSortRight.color = new Color(248.0f/255.0f, 218.0f/255.0f, 140.0f/255.0f);
		labelSortLeft.color = Color.gray;
		Reorder();
	}

	/// <summary>
	/// Orders by ItemData.type, then by rank on a tie; icons equal in both return 0, and List.Sort
	/// isn't stable, so their order may change between sorts.
	/// </summary>
	public class sortOnKind : IComparer<UIItemListIcon>
	{
		bool desc;		
		public sortOnKind(bool desc)
		{
			this.desc = desc;
		}

		public int Compare(UIItemListIcon a, UIItemListIcon b)
		{
			int smaller = desc ? -1 : 1;
			int larger = desc ? 1 : -1;

			if (a.ItemData.type < b.ItemData.type)
				return smaller;
			else if (a.ItemData.type > b.ItemData.type)
				return larger;
			else
			{
				if (a.ItemData.rank < b.ItemData.rank)
					return smaller;
				else if (a.ItemData.rank > b.ItemData.rank)
					return larger;
			}
			return 0;						
		}
	}

	/// <summary>
	/// Same rules as sortOnKind with the keys swapped: rank first, then type, so rank 2 type 5
	/// comes before rank 3 type 1.
	/// </summary>
	public class sortOnGrade : IComparer<UIItemListIcon>
	{
		bool desc;		
		public sortOnGrade(bool desc)
		{
			this.desc = desc;
		}
		
		public int Compare(UIItemListIcon a, UIItemListIcon b)
		{
			int smaller = desc ? -1 : 1;
			int larger = desc ? 1 : -1;
			
			if (a.ItemData.rank < b.ItemData.rank)
				return smaller;
			else if (a.ItemData.rank > b.ItemData.rank)
				return larger;
			else
			{
				if (a.ItemData.type < b.ItemData.type)
					return smaller;
				else if (a.ItemData.type > b.ItemData.type)
					return larger;
			}
			return 0;						
		}
	}

	/// <summary>
	/// Uses the same grid formula as GenerateOwnedItems, in the list's current order; the two
	/// layouts must be changed together.
	/// </summary>
	void Reorder()
	{
		int listCount = 0;
		foreach (UIItemListIcon icon in listIcons)
		{
			float gapX = (listCount % 5)*2f*49f;
			int row = listCount / 5;
			float gapY = row*50f*2f;

			icon.gameObject.transform.localPosition = new Vector3(65+gapX, -63-gapY, 0);

			listCount++;
		}

		StartCoroutine(LateScrollBar());
	}

	public void ClearListSelect()
	{
		foreach (UIItemListIcon icon in listIcons)
		{
			icon.SelectMark.enabled = false;
		}
	}
	public enum ESelectItemType { EquipSlot, ListSlot };
	ESelectItemType selectItemType = ESelectItemType.EquipSlot;
	public ESelectItemType SelectItemType
	{
		get { return selectItemType; }
		// Setting clears every mark in the slots and the grid, and hides ArrowList, which cancels
		// a pending equip. It then enables only the matching button: Equip for a grid item,
		// UnEquip for a slot. Callers set this before marking their new selection, because doing
		// so afterwards would erase the mark.
		set
		{
			selectItemType = value;

			ClearEquipSelect();
			ClearListSelect();

			if (selectItemType == ESelectItemType.ListSlot)
			{
				spriteBtnEquip.spriteName = "large_buttons_on";
				spriteBtnUnEquip.spriteName = "large_buttons_off";
				labelBtnEquip.color = new Color(248.0f/255.0f, 218.0f/255.0f, 140.0f/255.0f);
				labelBtnUnEquip.color = Color.gray;
				spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = true;
				spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = false;
			}
			else if (selectItemType == ESelectItemType.EquipSlot)
			{
				spriteBtnEquip.spriteName = "large_buttons_off";
				spriteBtnUnEquip.spriteName = "large_buttons_on";
				labelBtnEquip.color = Color.gray;
				labelBtnUnEquip.color = new Color(248.0f/255.0f, 218.0f/255.0f, 140.0f/255.0f);
				spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
				spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}

	/// <summary>
	/// -1 means nothing is selected; the ItemDataID setter checks this before filling the name and
	/// description.
	/// </summary>
	int itemInfoID = -1;
	public int ItemInfoID
	{
		set
		{
			// Copies the info's item_id into the backing field directly, so the pane is not
			// redrawn here; callers then assign ItemDataID to redraw it.
			itemInfoID = value;
			if (ItemInfo != null)
				itemDataID = ItemInfo.item_id;
		}
		get
		{
			return itemInfoID;
		}
	}

	public SIDEFINE.ItemInfo ItemInfo
	{
		// Looked up on every access; null when the id has no record.
		get { return SIINFO.Instance.GetData(SIINFO.EDataType.ItemInfo, itemInfoID) as SIDEFINE.ItemInfo; }
	}

	/// <summary>
	/// Order matters: SelectItemType clears the marks before this icon is marked, and ItemInfoID is
	/// set before ItemDataID because the setter of ItemDataID checks itemInfoID.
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
	/// Re-selects the grid icon whose id equals the current selection; nothing happens when no icon
	/// matches.
	/// </summary>
	public void OnClickPanel()
	{
		foreach (UIItemListIcon panel in listIcons)
		{
			if (panel.ItemInfoID == itemInfoID)
			{
				OnClickPanel(panel);
				break;
			}
		}
	}

	int itemDataID = -1;
	public int ItemDataID
	{
		get
		{
			return itemDataID;
		}
		set
		{
			itemDataID = value;
			// The pane is redrawn only when the data id resolves to a record; for a language
			// outside the listed ones the labels keep their previous text.
			if (ItemData != null)
			{
				if (itemInfoID != -1)
				{
					labelItemName.enabled = true;
					labelDesc.enabled = true;
					
					spriteIcon.spriteName = ItemData.icon_name;
					if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.KR)
					{
						labelItemName.text = ItemData.name;
						labelDesc.text = ItemData.desc;
					}
					else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.EN)
					{
						labelItemName.text = ItemData.name_en;
						labelDesc.text = ItemData.desc_en;
					}
					else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.SP)
					{				
						labelItemName.text = ItemData.name_sp;
						labelDesc.text = ItemData.desc_sp;
					}
					else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.GM)
					{
						labelItemName.text = ItemData.name_gm;
						labelDesc.text = ItemData.desc_gm;
					}
					else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.FR)
					{
						labelItemName.text = ItemData.name_fr;
						labelDesc.text = ItemData.desc_fr;
					}
					else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.PT)
					{
						labelItemName.text = ItemData.name_pt;
						labelDesc.text = ItemData.desc_pt;
					}
					else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.RS)
					{
						labelItemName.text = ItemData.name_rs;
						labelDesc.text = ItemData.desc_rs;
					}
					else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TK)
					{
						labelItemName.text = ItemData.name_tk;
						labelDesc.text = ItemData.desc_tk;
					}
					else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TH)
					{
						labelItemName.text = ItemData.name_th;
						labelDesc.text = ItemData.desc_th;
					}
					else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.JP)
					{
						labelItemName.text = ItemData.name_jp;
						labelDesc.text = ItemData.desc_jp;
					}
					else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TW)
					{
						labelItemName.text = ItemData.name_tw;
						labelDesc.text = ItemData.desc_tw;
					}
				}

				// In grid mode this turns the equip button back on after OnEquipTweenFinished
				// disabled it.
				if (selectItemType == ESelectItemType.ListSlot && ItemInfoID != -1)
				{
					labelBtnEquip.color = SIUI.Instance.colorNormalFont;
					spriteBtnEquip.gameObject.gameObject.GetComponent<BoxCollider>().enabled = true;
				}

				// Stars are 30 units apart around x = 30: rank 1 sits at 30, rank 3 at 0, 30 and
				// 60, rank 5 from -30 to 90. Ranks outside 1 to 5 show no star.
				foreach (UISprite star in listStars)
					star.enabled = false;
						
				if (ItemData.rank == 1)
				{
					listStars[0].enabled = true;	
					listStars[0].transform.localPosition = new Vector3(30, 0, 0);
				}
				else if (ItemData.rank == 2)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(15, 0, 0);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(45, 0, 0);
				}
				else if (ItemData.rank == 3)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(0, 0, 0);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(30, 0, 0);
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(60, 0, 0);
				}
				else if (ItemData.rank == 4)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-15, 0, 0);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(15, 0, 0);
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(45, 0, 0);
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(75, 0, 0);
				}
				else if (ItemData.rank == 5)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-30, 0, 0);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(0, 0, 0);
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(30, 0, 0);
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(60, 0, 0);
					listStars[4].enabled = true;
					listStars[4].transform.localPosition = new Vector3(90, 0, 0);
				}
			}
		}
	}

	public SIDEFINE.ItemData ItemData
	{
		get { return SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, itemDataID) as SIDEFINE.ItemData; }
	}
	
	void OnClickEquip(GameObject go)
	{
		// An enabled TweenScale means the press animation is still playing, so repeated clicks are
		// ignored; this handler only plays the animation and the sound.
		TweenScale ts = go.GetComponent<TweenScale>();
		if (ts.enabled == true)
			return;
		ts.ResetToBeginning();	
		ts.PlayForward();
		
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
	}

	/// <summary>
	/// Greys and disables the equip button and shows ArrowList; the next slot click then sends
	/// do_set_accessory_slot for the selected item.
	/// </summary>
	public void OnEquipTweenFinished()
	{
		labelBtnEquip.color = SIUI.Instance.colorDisableFont;
		spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
		goTeamSlotArrowList.SetActive(true);
	}

	void OnClickUnEquip(GameObject go)
	{
		TweenScale ts = go.GetComponent<TweenScale>();
		if (ts.enabled == true)
			return;
		ts.ResetToBeginning();	
		ts.PlayForward();
		
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
	}
	
	public void OnUnEquipTweenFinished()
	{
		// Sends an unequip for the first slot whose mark is shown, using the item id stored when
		// that slot was clicked; with no marked slot nothing is sent.
		foreach (UIItemInfoEquipSlot slot in listEquipSlot)
		{
			if (slot.SelectMark.enabled == false)
				continue;

			// UI.
			SIUI.Instance.OpenWaitingTimer();
			StartCoroutine(SINETCMD.Instance.do_unset_accessory_slot(this, SIINFO.Instance.UserInfo.id, slot.SlotNum, ItemInfoID));
			break;
		}
	}

	void OnClickSell(GameObject go)
	{
		TweenScale ts = go.GetComponent<TweenScale>();
		if (ts.enabled == true)
			return;
		ts.ResetToBeginning();	
		ts.PlayForward();
		
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
	}
	
	public void OnSellTweenFinished()
	{		
		// Refuses with a one-button notice when nothing is selected; the langList indexes choose
		// the localized title, text and button.
		if (ItemInfoID <= 0)
		{
			GameObject goNoticeWindow = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow comp = goNoticeWindow.GetComponent<UINoticeWindow>();
			comp.SetTitle(SILANGUAGE.Instance.langList[0]);
			comp.SetDesc(SILANGUAGE.Instance.langList[116]);
			comp.SetStyle(UINoticeWindow.EStyle.One);
			comp.SetYes(SILANGUAGE.Instance.langList[20]);
			return;
		}

		// An item in any of the three accessory slots gets a different notice and goes no further.
		if ((SIINFO.Instance.UserInfo.accessory_slot_0 == ItemInfoID) ||
		    (SIINFO.Instance.UserInfo.accessory_slot_1 == ItemInfoID) ||
		    (SIINFO.Instance.UserInfo.accessory_slot_2 == ItemInfoID))
		{
			GameObject goNoticeWindow = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow comp = goNoticeWindow.GetComponent<UINoticeWindow>();
			comp.SetTitle(SILANGUAGE.Instance.langList[0]);
			comp.SetDesc(SILANGUAGE.Instance.langList[117]);
			comp.SetStyle(UINoticeWindow.EStyle.One);
			comp.SetYes(SILANGUAGE.Instance.langList[20]);
			return;
		}
	}

	void OnEquipSlotSelect(int id)
	{
		// Selects the first slot holding the given item info id; with no match the selection stays
		// as it was.
		foreach (UIItemInfoEquipSlot slot in listEquipSlot)
		{
			if (slot.ItemInfoID == id)
			{
				OnClickEquipSlot(slot);
				break;
			}
		}
	}

	void OnClickEquipSlot(UIItemInfoEquipSlot comp)
	{
		// Equip mode..
		if (goTeamSlotArrowList.activeSelf)
		{
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Equip, SIINFO.Instance.effectVolume);

			goTeamSlotArrowList.SetActive(false);

			// UI.
			SIUI.Instance.OpenWaitingTimer();
			StartCoroutine(SINETCMD.Instance.do_set_accessory_slot(this, SIINFO.Instance.UserInfo.id, comp.SlotNum, ItemInfoID));
			return;
		}

		// Outside equip mode an empty slot can't be selected.
		if (comp.ItemInfoID <= 0)
			return;

		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Avatar_Click, SIINFO.Instance.effectVolume);
		SelectItemType = ESelectItemType.EquipSlot;

		foreach (UIItemInfoEquipSlot slot in listEquipSlot)
		{			
			if (slot.SelectMark.enabled == true)
			{
				if (slot.ItemInfoID == comp.ItemInfoID)
					return;
			}
			slot.SelectMark.enabled = false;
		}

		// ItemInfoID is set before ItemDataID, as in OnClickPanel, so the pane shows this slot's
		// item.
		comp.SelectMark.enabled = true;
		
		ItemInfoID = comp.ItemInfoID;
		ItemDataID = comp.ItemDataID;
	}

	public void ClearEquipSelect()
	{
		// Hiding ArrowList here also ends equip mode.
		goTeamSlotArrowList.SetActive(false);

		foreach (UIItemInfoEquipSlot slot in listEquipSlot)
		{
			slot.SelectMark.enabled = false;
		}
	}
	#endregion "command"

	#region "default script"
	void OnGetChildObject(GameObject obj)
	{
		// References are matched by exact child name; GetComponentsInChildren skips inactive
		// children by default.
		Transform[] children = obj.GetComponentsInChildren<Transform>();
		foreach (Transform child in children)
		{
			switch (child.name)
			{
			case "IconPanelOwnedItems":
				goIconPanelOwnedItems = child.gameObject;
				break;
			case "ClipPanelOwned":
				pivotOwnedItemList = child.gameObject;
				scrollViewOwned = child.GetComponent<UIScrollView>();
				break;
			case "BtnSortLeft":
				labelSortLeft = child.GetComponentInChildren<UILabel>();
				labelSortLeft.text = SILANGUAGE.Instance.langList[49];
				break;
			case "BtnSortRight":
				labelSortRight = child.GetComponentInChildren<UILabel>();
				labelSortRight.text = SILANGUAGE.Instance.langList[14];
				break;
			// The three slot children share one case, and their index in the list follows
			// hierarchy order, not the digit in the name.
			case "Slot1":
			case "Slot2":
			case "Slot3":
				UIItemInfoEquipSlot comp = child.GetComponent<UIItemInfoEquipSlot>();
				listEquipSlot.Add(comp);
				break;
			case "ArrowList":
				goTeamSlotArrowList = child.gameObject;
				// Hidden at start so the screen opens in selection mode.
				goTeamSlotArrowList.gameObject.SetActive(false);
				break;
			case "BtnEqip":
				spriteBtnEquip = child.GetComponent<UISprite>();
				labelBtnEquip = child.GetComponentInChildren<UILabel>();
				labelBtnEquip.text = SILANGUAGE.Instance.langList[17];
				break;
			case "BtnUneqip":
				spriteBtnUnEquip = child.GetComponent<UISprite>();
				labelBtnUnEquip = child.GetComponentInChildren<UILabel>();
				labelBtnUnEquip.text = SILANGUAGE.Instance.langList[18];
				break;
			case "ItemName":
				labelItemName = child.GetComponentInChildren<UILabel>();
				break;
			case "Desc":
				labelDesc = child.GetComponent<UILabel>();
				break;
			case "MainIcon":
				spriteIcon = child.GetComponent<UISprite>();
				break;
			case "MainStar1":
			case "MainStar2":
			case "MainStar3":
			case "MainStar4":
			case "MainStar5":
				listStars.Add(child.GetComponent<UISprite>());
				break;
			case "HelpMsg":
				labelMsg = child.GetComponent<UILabel>();
				labelMsg.text = SILANGUAGE.Instance.langList[50];
				break;
			}
		}
	}
	
	void Awake()
	{
		// Runs before Start, so the grid, slot and pane setup in Start find these references.
		OnGetChildObject(gameObject);
	}
	
	// Use this for initialization
	void Start () 
	{
		// Icons are built first, then the SortType setter sorts them; slot ids of zero or less
		// become -1, which SetItem draws as empty.
		GenerateOwnedItems();
		SortType = ESortType.Kind;

		if (SIINFO.Instance.UserInfo.accessory_slot_0 > 0)
			listEquipSlot[0].ItemInfoID = SIINFO.Instance.UserInfo.accessory_slot_0;
		else
			listEquipSlot[0].ItemInfoID = -1;

		if (SIINFO.Instance.UserInfo.accessory_slot_1 > 0)
			listEquipSlot[1].ItemInfoID = SIINFO.Instance.UserInfo.accessory_slot_1;
		else
			listEquipSlot[1].ItemInfoID = -1;

		if (SIINFO.Instance.UserInfo.accessory_slot_2 > 0)
			listEquipSlot[2].ItemInfoID = SIINFO.Instance.UserInfo.accessory_slot_2;
		else
			listEquipSlot[2].ItemInfoID = -1;

		foreach (UIItemInfoEquipSlot slot in listEquipSlot)
		{
			slot.SetItem(slot.ItemInfoID);
		}

		// The pane starts blank with both buttons disabled until something is selected.
		ClearItemInfo();
	}

	public void ClearItemInfo()
	{
		// Hides the pane and disables both buttons without resetting itemInfoID, so ItemInfoID
		// keeps the last selection.
		labelItemName.enabled = false;
		labelDesc.enabled = false;
		
		foreach (UISprite star in listStars)
			star.enabled = false;
		
		spriteIcon.spriteName = "0";
		
		spriteBtnEquip.spriteName = "large_buttons_off";
		spriteBtnUnEquip.spriteName = "large_buttons_off";
		labelBtnEquip.color = Color.gray;
		labelBtnUnEquip.color = Color.gray;
		spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
		spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = false;
	}

	// Update is called once per frame
	void Update () 
	{
	}
	#endregion "default script"
}
