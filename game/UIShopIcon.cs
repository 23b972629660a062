/*
 * Drives one shop entry. SetShopIcon fills its labels and sprites from the ShopData row for an id,
 * and a buy click leads through a confirm window to either a store purchase or a server purchase.
 * The server path is a chain of requests whose replies all return to HandleResponse:
 * do_purchase_item, then show_userinfo, then a list request chosen by category. ShopData,
 * ShopDataID and m_newHumanID carry state across these replies, so SetShopIcon must have run
 * before any buy. Child widgets are bound by name in Awake.
 */
using LitJson;

public class UIShopIcon : UnityEngine.MonoBehaviour, INetworkResponseListener
{
	public UISprite m_moneyIcon;
	
	public UILabel m_price;
	public UILabel m_desc;
	
	public UISprite m_itemIcon;
	
	public UILabel m_name;
	
	public int ShopDataID;
	public SIDEFINE.ShopData ShopData;
	
	/// <summary>
	/// Holds the added_human_id from a successful purchase. It stays 0 until one succeeds, and the
	/// list_humaninfo branch opens the gacha UI only when it is above 0.
	/// </summary>
	private int m_newHumanID;

	/// <summary>
	/// Dispatches on the command name of each reply. Only the purchase reply is checked for
	/// SUCCESS; the later steps act on any reply they receive.
	/// </summary>
	void INetworkResponseListener.HandleResponse(INetworkResponse response)
	{
		int iCode = response.GetCODE();
        string sCmd = response.GetCMD();
        string sMessage = response.GetMSG();
		JsonData pData = response.GetData() as JsonData;
        ENetworkResponseType er = response.GetValid();
    	
    	if (sCmd == "do_purchase_item")
    	{
    		if (er == ENetworkResponseType.SUCCESS)
			{
				// Keep the new unit's id for the gacha screen, then request user info; its reply
				// continues the chain below.
				m_newHumanID = (int)pData["added_human_id"];
				StartCoroutine(SINETCMD.Instance.show_userinfo(this, SIINFO.Instance.UserInfo.id));
			}
    	}
    	else if (sCmd == "show_userinfo")
    	{
			// Category picks the next step: 0 reloads humans, 1 reloads items, and 2 and 3 end the
			// chain here with a notice window. Any other value only resets the top menu.
			if (ShopData.category == 0)
			{
        		StartCoroutine(SINETCMD.Instance.list_humaninfo(this, SIINFO.Instance.UserInfo.id));
			}
			else if (ShopData.category == 1)
			{
				StartCoroutine(SINETCMD.Instance.list_iteminfo(this, SIINFO.Instance.UserInfo.id));
			}
			else if (ShopData.category == 2)
			{
				SIUI.Instance.CloseWaitingTimer();

				UnityEngine.GameObject goNoticeWindow = SIUI.Instance.OpenNoticeWindow();
				UINoticeWindow noticeWindow = goNoticeWindow.GetComponent<UINoticeWindow>();
				
				noticeWindow.SetTitle(SILANGUAGE.Instance.langList[0]);
				noticeWindow.SetDesc(SILANGUAGE.Instance.langList[131]);
				noticeWindow.SetStyle(UINoticeWindow.EStyle.One);
				noticeWindow.SetYes(SILANGUAGE.Instance.langList[20]);
			}
			else if (ShopData.category == 3)
			{
				SIUI.Instance.CloseWaitingTimer();
				
				UnityEngine.GameObject goNoticeWindow = SIUI.Instance.OpenNoticeWindow();
				UINoticeWindow noticeWindow = goNoticeWindow.GetComponent<UINoticeWindow>();
				
				noticeWindow.SetTitle(SILANGUAGE.Instance.langList[0]);
				noticeWindow.SetDesc(SILANGUAGE.Instance.langList[132]);
				noticeWindow.SetStyle(UINoticeWindow.EStyle.One);
				noticeWindow.SetYes(SILANGUAGE.Instance.langList[20]);
			}

			// Runs for every category, after the branch above.
			SIUI.Instance.TopMenuResetInfo();
    	}
		else if (sCmd == "list_humaninfo")
		{
			SIUI.Instance.CloseWaitingTimer();
				
			// The gacha result is shown only in the two scene names handled here. In any other
			// scene, or without a new id, this reply just closes the waiting timer.
			if (m_newHumanID > 0)
			{
				if (UnityEngine.Application.loadedLevelName == "StartMenu")
				{
					StartMenuManager.Instance.GatchaUI.OpenUI(m_newHumanID, ShopDataID);
				}
				else if (UnityEngine.Application.loadedLevelName == "BattleMap")
				{
					BattleMapManager.Instance.GatchaUI.OpenUI(m_newHumanID, ShopDataID);
				}
			}
		}
		else if (sCmd == "list_iteminfo")
		{
			SIUI.Instance.CloseWaitingTimer();
			
			// Re-running SetShopIcon refreshes the owned count shown in an item entry's name after
			// the item list was reloaded.
			SetShopIcon(ShopDataID);
			
			UnityEngine.GameObject goNoticeWindow = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow noticeWindow = goNoticeWindow.GetComponent<UINoticeWindow>();
			
			noticeWindow.SetTitle(SILANGUAGE.Instance.langList[0]);
			noticeWindow.SetDesc(SILANGUAGE.Instance.langList[133]);
			noticeWindow.SetStyle(UINoticeWindow.EStyle.One);
			noticeWindow.SetYes(SILANGUAGE.Instance.langList[20]);
		}
    }
	
	/// <summary>
	/// Loads the ShopData row for the id and writes it into every widget. Text for the current
	/// language comes from per-language fields; a language not listed leaves name and description
	/// as they were.
	/// </summary>
	public void SetShopIcon(int shopDataID)
	{
		ShopDataID = shopDataID;
		ShopData = (SIDEFINE.ShopData)SIINFO.Instance.GetData(SIINFO.EDataType.ShopData, ShopDataID);	
		
		// Icon size is reset on each call. money_type 0 shows the gold sprite, 1 the jewel sprite
		// and 2 hides the icon; any other value leaves the icon as it was.
		m_moneyIcon.width = 50;
		m_moneyIcon.height = 50;
		switch (ShopData.money_type)
		{
		case 0:
			m_moneyIcon.gameObject.SetActive(true);
			m_moneyIcon.spriteName = "Icon_gold";
			break;
		case 1:
			m_moneyIcon.gameObject.SetActive(true);
			m_moneyIcon.spriteName = "Icon_jewel";
			break;
		case 2:
			m_moneyIcon.gameObject.SetActive(false);
			break;
		}
		
		
		m_price.text = ShopData.price.ToString();
		// Real-money entries replace the plain number with a currency prefix. KR uses price, JP
		// uses price_jp and every other language uses price_en; for example, EN with price_en 5
		// shows "$ 5".
		if (ShopData.money_type == 2)
		{
			if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.KR)
			{
				m_price.text = "\\ " + ShopData.price.ToString();
			}
			else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.JP)
			{
				m_price.text = "JPY " + ShopData.price_jp.ToString();
			}
			else
			{
				m_price.text = "$ " + ShopData.price_en.ToString();
			}
			
		}
		
		m_itemIcon.spriteName = ShopData.asset_name;
		
		if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.KR)
		{
			m_name.text = ShopData.name;
			m_desc.text = ShopData.desc;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.EN)
		{
			m_name.text = ShopData.name_en;
			m_desc.text = ShopData.desc_en;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.SP)
		{
			m_name.text = ShopData.name_sp;
			m_desc.text = ShopData.desc_sp;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.GM)
		{
			m_name.text = ShopData.name_gm;
			m_desc.text = ShopData.desc_gm;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.FR)
		{
			m_name.text = ShopData.name_fr;
			m_desc.text = ShopData.desc_fr;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.PT)
		{
			m_name.text = ShopData.name_pt;
			m_desc.text = ShopData.desc_pt;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.RS)
		{
			m_name.text = ShopData.name_rs;
			m_desc.text = ShopData.desc_rs;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TK)
		{
			m_name.text = ShopData.name_tk;
			m_desc.text = ShopData.desc_tk;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TH)
		{
			m_name.text = ShopData.name_th;
			m_desc.text = ShopData.desc_th;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.JP)
		{
			m_name.text = ShopData.name_jp;
			m_desc.text = ShopData.desc_jp;
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TW)
		{
			m_name.text = ShopData.name_tw;
			m_desc.text = ShopData.desc_tw;
		}
		
		// Item entries override the name with the langList[56] format, filled with the localized
		// name and the count the user owns from GetOwnedItemNum.
		if (ShopData.category == 1)
		{
			int nOwned = SIINFO.Instance.GetOwnedItemNum(ShopData.item_id);
			if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.KR)
			{
				m_name.text = string.Format(SILANGUAGE.Instance.langList[56], ShopData.name, nOwned);
			}
			else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.EN)
			{
				m_name.text = string.Format(SILANGUAGE.Instance.langList[56], ShopData.name_en, nOwned);
			}
			else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.SP)
			{
				m_name.text = string.Format(SILANGUAGE.Instance.langList[56], ShopData.name_sp, nOwned);
			}
			else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.GM)
			{
				m_name.text = string.Format(SILANGUAGE.Instance.langList[56], ShopData.name_gm, nOwned);
			}
			else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.FR)
			{
				m_name.text = string.Format(SILANGUAGE.Instance.langList[56], ShopData.name_fr, nOwned);
			}
			else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.PT)
			{
				m_name.text = string.Format(SILANGUAGE.Instance.langList[56], ShopData.name_pt, nOwned);
			}
			else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.RS)
			{
				m_name.text = string.Format(SILANGUAGE.Instance.langList[56], ShopData.name_rs, nOwned);
			}
			else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TK)
			{
				m_name.text = string.Format(SILANGUAGE.Instance.langList[56], ShopData.name_tk, nOwned);
			}
			else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TH)
			{
				m_name.text = string.Format(SILANGUAGE.Instance.langList[56], ShopData.name_th, nOwned);
			}
			else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.JP)
			{
				m_name.text = string.Format(SILANGUAGE.Instance.langList[56], ShopData.name_jp, nOwned);
			}
			else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TW)
			{
				m_name.text = string.Format(SILANGUAGE.Instance.langList[56], ShopData.name_tw, nOwned);
			}
		}
	}
	
	private void OnClickBuy(UnityEngine.GameObject go)
	{
		// A click is ignored while the scale tween is still enabled, so the animation can't
		// restart mid-play. Otherwise it replays from the start with a click sound.
		TweenScale tw = go.GetComponent<TweenScale>();
		if (tw.enabled == true) return;
		tw.ResetToBeginning();
		tw.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
	}
	
	public void OnClickBuyTweenFinished()
	{
		// Builds the confirm text from langList[114] and the localized name, then opens a notice
		// whose Confirm handler depends on currency and balance. The text stays empty for an
		// unlisted language.
		string notice = string.Empty;
		
		if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.KR)
		{
			notice = string.Format(SILANGUAGE.Instance.langList[114], ShopData.name);
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.EN)
		{
			notice = string.Format(SILANGUAGE.Instance.langList[114], ShopData.name_en);
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.SP)
		{
			notice = string.Format(SILANGUAGE.Instance.langList[114], ShopData.name_sp);
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.GM)
		{
			notice = string.Format(SILANGUAGE.Instance.langList[114], ShopData.name_gm);
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.FR)
		{
			notice = string.Format(SILANGUAGE.Instance.langList[114], ShopData.name_fr);
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.PT)
		{
			notice = string.Format(SILANGUAGE.Instance.langList[114], ShopData.name_pt);
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.RS)
		{
			notice = string.Format(SILANGUAGE.Instance.langList[114], ShopData.name_rs);
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TK)
		{
			notice = string.Format(SILANGUAGE.Instance.langList[114], ShopData.name_tk);
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TH)
		{
			notice = string.Format(SILANGUAGE.Instance.langList[114], ShopData.name_th);
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.JP)
		{
			notice = string.Format(SILANGUAGE.Instance.langList[114], ShopData.name_jp);
		}
		else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TW)
		{
			notice = string.Format(SILANGUAGE.Instance.langList[114], ShopData.name_tw);
		}
		
		if (ShopData.money_type == 1) // cash
		{
			// Balance is checked here before any request. With cash 30 and price 50 the user is
			// offered the cash tab instead of the purchase; an equal balance counts as enough.
			if (SIINFO.Instance.UserInfo.cash < ShopData.price)
			{
				UnityEngine.GameObject goNoticeWindow = SIUI.Instance.OpenNoticeWindow();
				UINoticeWindow noticeWindow = goNoticeWindow.GetComponent<UINoticeWindow>();
				
				noticeWindow.SetTitle(SILANGUAGE.Instance.langList[0]);
				noticeWindow.SetDesc(SILANGUAGE.Instance.langList[104]);
				noticeWindow.Confirm += ConfirmGotoCashShop;
			}
			else
			{
				UnityEngine.GameObject goNoticeWindow = SIUI.Instance.OpenNoticeWindow();
				UINoticeWindow noticeWindow = goNoticeWindow.GetComponent<UINoticeWindow>();
				
				noticeWindow.SetDesc(notice);
				noticeWindow.Confirm += ConfirmBuy;
			}
		}
		else if (ShopData.money_type == 0) // gold
		{
			if (SIINFO.Instance.UserInfo.gold < ShopData.price)
			{
				UnityEngine.GameObject goNoticeWindow = SIUI.Instance.OpenNoticeWindow();
				UINoticeWindow noticeWindow = goNoticeWindow.GetComponent<UINoticeWindow>();
				
				noticeWindow.SetTitle(SILANGUAGE.Instance.langList[0]);
				noticeWindow.SetDesc(SILANGUAGE.Instance.langList[113]);
				noticeWindow.Confirm += ConfirmGotoGoldShop;
			}
			else
			{
				UnityEngine.GameObject goNoticeWindow = SIUI.Instance.OpenNoticeWindow();
				UINoticeWindow noticeWindow = goNoticeWindow.GetComponent<UINoticeWindow>();
				
				noticeWindow.SetDesc(notice);
				noticeWindow.Confirm += ConfirmBuy;
			}
		}
		else if (ShopData.money_type == 2) // real money
		{
			// Real-money entries skip the balance check and go straight to the confirm window.
			UnityEngine.GameObject goNoticeWindow = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow noticeWindow = goNoticeWindow.GetComponent<UINoticeWindow>();
			
			noticeWindow.SetDesc(notice);
			noticeWindow.Confirm += ConfirmBuy;
		}
	}

	private void ConfirmGotoCashShop(UINoticeWindow.EType type)
	{
		if (type == UINoticeWindow.EType.No)
		{
		}
		else if (type == UINoticeWindow.EType.Yes)
		{
			// The GetUI result is tested through Unity's object truth check, so the tab switches
			// only when the shop list UI exists. Choosing No does nothing.
			if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList))
			{
				SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Cash;
			}
		}
	}	

	private void ConfirmGotoGoldShop(UINoticeWindow.EType type)
	{
		if (type == UINoticeWindow.EType.No)
		{
		}
		else if (type == UINoticeWindow.EType.Yes)
		{
			if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList))
			{
				SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Gold;
			}
		}
	}
	
	private void ConfirmBuy(UINoticeWindow.EType type)
	{
		if (type == UINoticeWindow.EType.Yes)
		{
			// Real-money entries go to ZZIABManager by shop id. Only ids 25 to 28 are mapped; any
			// other id does nothing.
			if (ShopData.money_type == 2) // real money
			{
				switch (ShopData.id)
				{
				case 25: // cash_01
					ZZIABManager.Instance.PurchaseProduct(ZZIABManager.ITEM_TYPE.cash_01);
					break;
				case 26: // cash_02
					ZZIABManager.Instance.PurchaseProduct(ZZIABManager.ITEM_TYPE.cash_02);
					break;
				case 27: // cash_03
					ZZIABManager.Instance.PurchaseProduct(ZZIABManager.ITEM_TYPE.cash_03);
					break;
				case 28: // cash_04
					ZZIABManager.Instance.PurchaseProduct(ZZIABManager.ITEM_TYPE.cash_04);
					break;
				}
			}
			else
			{
				// Other currencies go to the server, and the waiting timer opened here is closed
				// in HandleResponse where the chain ends.
				SIUI.Instance.OpenWaitingTimer();
				StartCoroutine(SINETCMD.Instance.do_purchase_item(this, SIINFO.Instance.UserInfo.id, ShopDataID, 0));
			}
		}
	}
	
	private void OnGetChildObject(UnityEngine.GameObject obj)
	{
		// Matches every Transform under obj, itself included, by exact name. When two share a name
		// the later one found wins; a name not found leaves the field as assigned in the
		// inspector.
		UnityEngine.Transform[] childTransforms = obj.GetComponentsInChildren<UnityEngine.Transform>();
		foreach (UnityEngine.Transform childTransform in childTransforms)
		{
			switch (childTransform.name)
			{
			case "MoneyIcon":
				m_moneyIcon = childTransform.GetComponent<UISprite>();
				break;
			case "Price":
				m_price = childTransform.GetComponent<UILabel>();
				break;
			case "Desc":
				m_desc = childTransform.GetComponent<UILabel>();
				break;
			case "ItemIcon":
				m_itemIcon = childTransform.GetComponent<UISprite>();
				break;
			case "Name":
				m_name = childTransform.GetComponent<UILabel>();
				break;
			}
		}
	}
	
	void Awake()
	{
		// Binds the widgets on wake, replacing inspector values wherever a child with the matching
		// name exists.
		OnGetChildObject(this.gameObject);
	}
}
