/*
 * Runs a shop window with five tabs, each listing the shop entries of one category as a horizontal
 * row of icons. Awake finds the tab buttons, scroll panel and notice label among the children by
 * name and sets the tab captions from the language table. Start then opens the Hero tab unless a
 * tab was already chosen. Choosing a tab through TabState rebuilds the icon row from SIINFO's shop
 * dictionary, lights that tab's button sprite, dims the others and sets the notice text. listIcons
 * holds the current tab's icons so the next rebuild can destroy them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static SIDEFINE;

public class UIShop : MonoBehaviour 
{
	/// <summary>
	/// Each tab maps to one ShopData category: Hero 0, Item 1, Gold 2, Knife 3, Cash 4; None is
	/// only the state before any tab is chosen.
	/// </summary>
	public enum ETabState
	{
		None,
		Hero,
		Item,
		Gold,
		Knife,
		Cash,
	}

	// 아이콘 정보관리
	UISprite m_spriteTabHero;
	UISprite m_spriteTabItem;
	UISprite m_spriteTabGold;
	UISprite m_spriteTabKnife;
	UISprite m_spriteTabCash;
	UILabel	 m_labelTabHero;
	UILabel	 m_labelTabItem;
	UILabel	 m_labelTabGold;
	UILabel	 m_labelTabKnife;
	UILabel	 m_labelTabCash;

	GameObject m_pivotIcons;
	UIScrollView m_scrollView;
	UILabel		 m_labelNotice;

	/// <summary>
	/// Icons made by the last rebuild; their count also sets the x of the next icon.
	/// </summary>
	List<UIShopIcon> listIcons = new List<UIShopIcon>();
	
	ETabState tabState = ETabState.None;

	public ETabState TabState
	{
		get
		{
			return tabState;
		}
		set
		{
			// Every branch uses references found in Awake, so this setter must not run before
			// Awake. Setting None stores it without changing the view, while setting the current
			// tab again still rebuilds its icons.
			tabState = value;
			
			if (tabState == ETabState.Hero)
			{
				// The rebuild is started before the sprites change; ClearIcons inside it drops the
				// previous tab's icons first.
				StartCoroutine(GenerateIconHero());
				m_spriteTabHero.spriteName = "large_buttons_on";
				m_spriteTabItem.spriteName = "large_buttons_off";
				m_spriteTabGold.spriteName = "large_buttons_off";
				m_spriteTabKnife.spriteName = "large_buttons_off";
				m_spriteTabCash.spriteName = "large_buttons_off";

				m_labelNotice.text = SILANGUAGE.Instance.langList[57];
			}

			else if (tabState == ETabState.Item)
			{
				StartCoroutine(GenerateIconItem());
				m_spriteTabHero.spriteName = "large_buttons_off";
				m_spriteTabItem.spriteName = "large_buttons_on";
				m_spriteTabGold.spriteName = "large_buttons_off";
				m_spriteTabKnife.spriteName = "large_buttons_off";
				m_spriteTabCash.spriteName = "large_buttons_off";

				m_labelNotice.text = SILANGUAGE.Instance.langList[58];
			}

			else if (tabState == ETabState.Gold)
			{
				StartCoroutine(GenerateIconGold());
				m_spriteTabHero.spriteName = "large_buttons_off";
				m_spriteTabItem.spriteName = "large_buttons_off";
				m_spriteTabGold.spriteName = "large_buttons_on";
				m_spriteTabKnife.spriteName = "large_buttons_off";
				m_spriteTabCash.spriteName = "large_buttons_off";

				m_labelNotice.text = SILANGUAGE.Instance.langList[59];
			}

			else if (tabState == ETabState.Knife)
			{
				StartCoroutine(GenerateIconKnife());
				m_spriteTabHero.spriteName = "large_buttons_off";
				m_spriteTabItem.spriteName = "large_buttons_off";
				m_spriteTabGold.spriteName = "large_buttons_off";
				m_spriteTabKnife.spriteName = "large_buttons_on";
				m_spriteTabCash.spriteName = "large_buttons_off";

				m_labelNotice.text = SILANGUAGE.Instance.langList[60];
			}

			else if (tabState == ETabState.Cash)
			{
				StartCoroutine(GenerateIconCash());
				m_spriteTabHero.spriteName = "large_buttons_off";
				m_spriteTabItem.spriteName = "large_buttons_off";
				m_spriteTabGold.spriteName = "large_buttons_off";
				m_spriteTabKnife.spriteName = "large_buttons_off";
				m_spriteTabCash.spriteName = "large_buttons_on";	

				m_labelNotice.text = SILANGUAGE.Instance.langList[61];
			}
		}
	}

	void Start () 
	{
		// Falls back to Hero only when nothing set a tab before Start, so a caller can open the
		// shop on another tab by setting TabState first.
		if (this.TabState == ETabState.None)
		{
			this.TabState = ETabState.Hero;
		}
	}

	void OnClickExit()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume, 1f, 0f);
		SIUI.Instance.CloseUI(SIUI.EOpenUIType.ShopList);	
	}
	
	/// <summary>
	/// Tabs are matched by the clicked object's name, which must equal the names OnGetChildObject
	/// looks for; any other name leaves the tab unchanged.
	/// </summary>
	void OnClickTab(GameObject go)
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1f, 0f);

		if (go.name == "BtnHero")
		{
			this.TabState = ETabState.Hero;
		}
		if (go.name == "BtnItem")
		{
			this.TabState = ETabState.Item;	
		}
		else if (go.name == "BtnGold")
		{
			this.TabState = ETabState.Gold;
		}
		else if (go.name == "BtnKnife")
		{
			this.TabState = ETabState.Knife;
		}
		else if (go.name == "BtnCash")
		{
			this.TabState = ETabState.Cash;
		}
	}
	
	/// <summary>
	/// Destroy removes the objects only at the end of the frame, but the list is cleared now so new
	/// icons are counted from zero.
	/// </summary>
	void ClearIcons()
	{
		foreach (UIShopIcon icon in this.listIcons)
		{
			Destroy(icon.gameObject);
		}
		this.listIcons.Clear();
	}

	IEnumerator GenerateIconHero()
	{
		this.ClearIcons();

		foreach (KeyValuePair<int, ShopData> pair in SIINFO.Instance.DictShopData)
		{
			ShopData data = pair.Value;

			if (data.category != 0)
				continue;

			// Icons are laid 360 units apart in the order the dictionary enumerates them, as in
			// every generator: the first matching entry sits at 0, the third at 720.
			float x = this.listIcons.Count * 360f;
			float y = 0f;

			// The prefab is loaded from Resources for each icon; parenting it under the clip panel
			// and resetting its local transform lets the panel's space decide its position,
			// rotation and scale.
			GameObject go = Instantiate(Resources.Load("UI/UIShop/ShopItemTemplate")) as GameObject;
			go.transform.parent = this.m_pivotIcons.transform;
			go.transform.localPosition = new Vector3(x, y, 0f);
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = Vector3.one;

			UIShopIcon icon = go.GetComponent<UIShopIcon>();
			icon.SetShopIcon(data.id);
			this.listIcons.Add(icon);
		}
		
		// Resetting after all icons exist lets the scroll view measure the new row and move back
		// to its start.
		this.m_scrollView.ResetPosition();

		// StartCoroutine runs this body up to its single yield at once, so the icons exist before
		// the TabState setter returns.
		yield return null;
	}

	IEnumerator GenerateIconItem()
	{
		this.ClearIcons();
		
		foreach (KeyValuePair<int, ShopData> pair in SIINFO.Instance.DictShopData)
		{
			ShopData data = pair.Value;

			if (data.category != 1)
				continue;

			float x = this.listIcons.Count * 360f;
			float y = 0f;

			// Item entries use a separate consumable template; every other category uses
			// ShopItemTemplate.
			GameObject go = Instantiate(Resources.Load("UI/UIShop/ShopConsumeItemTemplate")) as GameObject;
			go.transform.parent = this.m_pivotIcons.transform;
			go.transform.localPosition = new Vector3(x, y, 0f);
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = Vector3.one;
			
			UIShopIcon icon = go.GetComponent<UIShopIcon>();
			icon.SetShopIcon(data.id);
			this.listIcons.Add(icon);
		}

		this.m_scrollView.ResetPosition();

		yield return null;
	}

	IEnumerator GenerateIconGold()
	{
		this.ClearIcons();
		
		foreach (KeyValuePair<int, ShopData> pair in SIINFO.Instance.DictShopData)
		{
			ShopData data = pair.Value;

			if (data.category != 2)
				continue;

			float x = this.listIcons.Count * 360f;
			float y = 0f;

			GameObject go = Instantiate(Resources.Load("UI/UIShop/ShopItemTemplate")) as GameObject;
			go.transform.parent = this.m_pivotIcons.transform;
			go.transform.localPosition = new Vector3(x, y, 0f);
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = Vector3.one;
			
			UIShopIcon icon = go.GetComponent<UIShopIcon>();
			icon.SetShopIcon(data.id);
			this.listIcons.Add(icon);
		}
		
		this.m_scrollView.ResetPosition();
		
		yield return null;
	}

	IEnumerator GenerateIconKnife()
	{
		this.ClearIcons();
		
		foreach (KeyValuePair<int, ShopData> pair in SIINFO.Instance.DictShopData)
		{
			ShopData data = pair.Value;
			
			if (data.category != 3)
				continue;

			float x = this.listIcons.Count * 360f;
			float y = 0f;

			GameObject go = Instantiate(Resources.Load("UI/UIShop/ShopItemTemplate")) as GameObject;
			go.transform.parent = this.m_pivotIcons.transform;
			go.transform.localPosition = new Vector3(x, y, 0f);
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = Vector3.one;
			
			UIShopIcon icon = go.GetComponent<UIShopIcon>();
			icon.SetShopIcon(data.id);
			this.listIcons.Add(icon);
		}
		
		this.m_scrollView.ResetPosition();
		
		yield return null;
	}

	IEnumerator GenerateIconCash()
	{
		this.ClearIcons();
		
		foreach (KeyValuePair<int, ShopData> pair in SIINFO.Instance.DictShopData)
		{
			ShopData data = pair.Value;

			if (data.category != 4)
				continue;

			float x = this.listIcons.Count * 360f;
			float y = 0f;

			GameObject go = Instantiate(Resources.Load("UI/UIShop/ShopItemTemplate")) as GameObject;
			go.transform.parent = this.m_pivotIcons.transform;
			go.transform.localPosition = new Vector3(x, y, 0f);
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = Vector3.one;
			
			UIShopIcon icon = go.GetComponent<UIShopIcon>();
			icon.SetShopIcon(data.id);
			this.listIcons.Add(icon);
		}
		
		this.m_scrollView.ResetPosition();
		
		yield return null;
	}

	void OnGetChildObject(GameObject obj)
	{
		// GetComponentsInChildren includes obj itself and, by default, only active children; if a
		// name occurred twice, the later match would overwrite the earlier one.
		Transform[] children = obj.GetComponentsInChildren<Transform>();

		foreach (Transform child in children)
		{
			switch (child.name)
			{
				case "BtnCash":
					this.m_spriteTabCash = child.GetComponent<UISprite>();
					this.m_labelTabCash = child.GetComponentInChildren<UILabel>();
					// Captions are set once, here, from language entries 51 to 55; the per-tab
					// notice texts use entries 57 to 61.
					this.m_labelTabCash.text = SILANGUAGE.Instance.langList[55];
					break;
				case "BtnGold":
					this.m_spriteTabGold = child.GetComponent<UISprite>();
					this.m_labelTabGold = child.GetComponentInChildren<UILabel>();
					this.m_labelTabGold.text = SILANGUAGE.Instance.langList[53];
					break;
				case "BtnHero":
					this.m_spriteTabHero = child.GetComponent<UISprite>();
					this.m_labelTabHero = child.GetComponentInChildren<UILabel>();
					this.m_labelTabHero.text = SILANGUAGE.Instance.langList[51];
					break;
				case "BtnItem":
					this.m_spriteTabItem = child.GetComponent<UISprite>();
					this.m_labelTabItem = child.GetComponentInChildren<UILabel>();
					this.m_labelTabItem.text = SILANGUAGE.Instance.langList[52];
					break;
				case "BtnKnife":
					this.m_spriteTabKnife = child.GetComponent<UISprite>();
					this.m_labelTabKnife = child.GetComponentInChildren<UILabel>();
					this.m_labelTabKnife.text = SILANGUAGE.Instance.langList[54];
					break;
				// The same ClipPanel object is both the parent of the icons and the scroll view
				// that ResetPosition moves.
				case "ClipPanel":
					this.m_pivotIcons = child.gameObject;
					this.m_scrollView = child.GetComponent<UIScrollView>();
					break;
				case "Notice":
					this.m_labelNotice = child.GetComponent<UILabel>();
					break;
			}
		}
	}
	
	void Awake()
	{
		// Awake runs before Start, so these references are in place when Start sets the first tab.
		OnGetChildObject(this.gameObject);
	}
}
