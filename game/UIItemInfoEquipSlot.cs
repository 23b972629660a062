/*
 * Shows one equipped-accessory slot. Awake finds its icon and selection-mark sprites by child
 * name. SetItem looks up the item info record, then the item data record it points to, to set the
 * icon and light one star per rank. A click is passed up the hierarchy unless the slot is already
 * marked as selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIItemInfoEquipSlot : MonoBehaviour
{
	public int ItemInfoID;
	public int ItemDataID;
	public SIDEFINE.ItemInfo ItemInfo;
	public SIDEFINE.ItemData ItemData;
	public int SlotNum;
	public UISprite ItemIcon;
	public List<UISprite> Stars = new List<UISprite>();
	public UISprite SelectMark;

	public void SetItem(int itemInfoID)
	{
		ItemInfoID = itemInfoID;
		// An id of zero or less means an empty slot: the icon becomes sprite "0" and the mark and
		// stars are hidden, while ItemInfo, ItemData and ItemDataID keep whatever they held
		// before.
		if (itemInfoID <= 0) {
			ItemIcon.spriteName = "0";

			SelectMark.enabled = false;			
			foreach (UISprite star in Stars)
				star.enabled = false;
			return;
		}
		ItemInfo = SIINFO.Instance.GetData(SIINFO.EDataType.ItemInfo, ItemInfoID) as SIDEFINE.ItemInfo;
		ItemDataID = ItemInfo.item_id;
		ItemData = SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, ItemDataID) as SIDEFINE.ItemData;

		ItemIcon.spriteName = ItemData.icon_name;

		// All stars are hidden first so a lower rank doesn't leave stars lit from a previous item;
		// rank 3 then lights Stars[0] to Stars[2].
		foreach (UISprite star in Stars)
			star.enabled = false;

		for (int i = 0; i<ItemData.rank; i++)
			Stars[i].enabled = true;
	}

	void OnClick()
	{
		if (SelectMark.enabled)
			return;

		// The first ancestor with an OnClickEquipSlot method receives this slot;
		// DontRequireReceiver keeps Unity from logging an error when no ancestor has one.
		SendMessageUpwards("OnClickEquipSlot", this, SendMessageOptions.DontRequireReceiver);
	}

	void OnGetChildObject(GameObject obj)
	{
		Transform[] children = obj.GetComponentsInChildren<Transform>();
		foreach (Transform child in children)
		{
			switch (child.name)
			{
			case "ItemIcon":
				ItemIcon = child.GetComponent<UISprite>();
				break;
			case "Select":
				SelectMark = child.GetComponent<UISprite>();
				SelectMark.enabled = false;
				break;
			}
		}
	}
	
	void Awake()
	{
		OnGetChildObject(gameObject);
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
