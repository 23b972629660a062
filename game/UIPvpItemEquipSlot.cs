/*
 * Shows one equipped item in a PvP slot with its icon and a row of rank stars. SetItem resolves
 * the item-info id to its item data through SIINFO, then sets the icon and lights one star per
 * rank. Awake collects the select mark and star sprites from the children, and a click is passed
 * up to parents unless the slot is already selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPvpItemEquipSlot : MonoBehaviour
{
    public int ItemInfoID;
    public int ItemDataID;
    public SIDEFINE.ItemInfo ItemInfo;
    public SIDEFINE.ItemData ItemData;
    public int SlotNum;
    public List<UISprite> Stars = new List<UISprite>();

	public UISprite ItemIcon;
	public UISprite SelectMark;

    public void SetItem(int itemInfoID)
    {
        ItemInfoID = itemInfoID;
        // An id of 0 or less clears the slot: the icon is set to "0", and the select mark and all
        // stars are hidden.
        if (itemInfoID <= 0)
        {
            ItemIcon.spriteName = "0";
            SelectMark.enabled = false;
            foreach (UISprite item in Stars)
            {
                item.enabled = false;
            }
            return;
        }

        ItemInfo = (SIDEFINE.ItemInfo)SIINFO.Instance.GetData(SIINFO.EDataType.ItemInfo, ItemInfoID);
        ItemDataID = ItemInfo.item_id;
        ItemData = (SIDEFINE.ItemData)SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, ItemDataID);
        ItemIcon.spriteName = ItemData.icon_name;

        foreach (UISprite item in Stars)
        {
            item.enabled = false;
        }
        // Rank lights the first stars in order, so rank 3 shows Stars[0] to Stars[2]. A rank
        // higher than the number of collected stars throws.
        for (int i = 0; i < ItemData.rank; i++)
        {
            Stars[i].enabled = true;
        }
    }

    void OnClick()
    {
        // A selected slot ignores further clicks, and the parent receives OnClickEquipSlot with
        // this slot; with no receiver, nothing happens.
        if(SelectMark.enabled)
        {
            return;
        }

        this.SendMessageUpwards("OnClickEquipSlot", this, SendMessageOptions.DontRequireReceiver);
    }

    void OnGetChildObject(GameObject obj)
    {
        Transform[] transArray = obj.GetComponentsInChildren<Transform>();
        foreach (Transform child in transArray)
        {
            switch (child.name)
            {
                // Stars are added in hierarchy order, not by name, so Stars[i] matches StarN only
                // if the children are laid out in that order.
                case "Select":
                    SelectMark = child.GetComponent<UISprite>();
                    SelectMark.enabled = false;
                    break;
                case "Star1":
                case "Star2":
                case "Star3":
                case "Star4":
                case "Star5":
                case "Star6":
                    Stars.Add(child.GetComponent<UISprite>());
                    break;
            }
        }
    }
    void Awake()
    {
        // The icon sprite sits on this object itself, not on a child.
        ItemIcon = GetComponent<UISprite>();
		OnGetChildObject( this.gameObject ) ;
    }
	
	private void Start( )
	{
		
	}
	
	private void Update()
	{
	
	}
}
