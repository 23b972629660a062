/*
 * Shows one item in a list with its icon, stack count and rank stars, and reports clicks to a
 * parent. Awake binds the child sprites and hides the selection mark; SetItem fills them from the
 * item's info and data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIItemListIcon : MonoBehaviour
{
	public int							ItemInfoID;
	public int							ItemDataID;

	public SIDEFINE.ItemInfo			ItemInfo;
	public SIDEFINE.ItemData			ItemData;

	public UISprite						ItemIcon;
	public UISprite						SelectMark;

	public UILabel						Stack;

	public List<UISprite>				Stars = new List<UISprite>();	

	public void SetItem(int itemInfoID)
	{
		this.ItemInfoID		= itemInfoID;
		this.ItemInfo		= SIINFO.Instance.GetData(SIINFO.EDataType.ItemInfo, this.ItemInfoID) as SIDEFINE.ItemInfo;
		this.ItemDataID		= this.ItemInfo.item_id;
		this.ItemData		= SIINFO.Instance.GetData(SIINFO.EDataType.ItemData, this.ItemDataID) as SIDEFINE.ItemData;

		this.ItemIcon.spriteName = this.ItemData.icon_name;
		this.Stack.text			 = this.ItemInfo.stack.ToString();

		// The count is shown only for stacks of two or more.
		this.Stack.enabled = this.ItemInfo.stack > 1;

		foreach( UISprite star in Stars )
			star.enabled = false;

		// All stars are cleared first and then the first rank entries are lit, so rank 3 shows
		// three stars.
		for( int i = 0; i < this.ItemData.rank; ++i )
			Stars[i].enabled = true;
	}

	void OnClick()
	{
		// Once the icon is selected, clicks are ignored; otherwise OnClickPanel is sent up the
		// hierarchy with this icon, and no receiver is required.
		if( this.SelectMark.enabled )
			return;

		base.SendMessageUpwards("OnClickPanel", this, SendMessageOptions.DontRequireReceiver);
	}

	// 자식 오브젝트를 찾아 연결하는 함수
	private void OnGetChildObject(GameObject obj)
	{
		Transform[] children = obj.GetComponentsInChildren<Transform>();
		foreach(Transform child in children)
		{
			switch(child.name)
			{
				case "ItemIcon":	this.ItemIcon	=	child.GetComponent<UISprite>();	break;
				case "Select":
									this.SelectMark	=	child.GetComponent<UISprite>();
									this.SelectMark.enabled = false;
									break;
				case "Stack":		this.Stack		=	child.GetComponent<UILabel>();	break;
			}
		}
	}

	void Awake()
	{
		OnGetChildObject(this.gameObject);
	}

	void Start ()
	{
		
	}
	
	void Update ()
	{	
	
	}
}
