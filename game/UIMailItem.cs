/*
 * One row of the mail box. SetMailItem fills the sender, the localized message, the reward icon
 * and the profile picture from a mail entry, and the get button starts a chain of server requests.
 * The claim goes out when the button tween ends. HandleResponse then answers each reply with the
 * next request, choosing by reward type whether to refresh heroes, items or only user info. After
 * a successful claim, every path ends with show_mail_list, whose reply rebuilds the whole mail
 * box.
 */
using UnityEngine;
using System.Collections;

public class UIMailItem : MonoBehaviour, INetworkResponseListener {
	
	/// <summary>
	/// Mail id sent with the reward claim.
	/// </summary>
	private int m_id;
	/// <summary>
	/// Reward type from the mail entry; it picks the letter sprite and which refresh follows
	/// show_userinfo.
	/// </summary>
	private int m_reward_type;
	/// <summary>
	/// Sender id used to build the profile picture request.
	/// </summary>
	private string m_sender_facebook_id;
	
	private UISprite m_btnGet;
	private UITexture m_profile;
	private UILabel m_message;
	private UILabel m_sender_name;
	
	/// <summary>
	/// Per-row texture that receives the downloaded picture, or the loaded operator texture.
	/// </summary>
	private Texture2D m_profileTexture;
	
	/// <summary>
	/// Human id added by the last successful claim; it stays 0 until then, and only a positive
	/// value opens the gacha UI.
	/// </summary>
	private int	m_newHumanID;
	
	void Awake () {
		// Runs during Instantiate for an active prefab, so the child references exist before
		// UIMailBox calls SetMailItem.
		OnGetChildObject(this.gameObject);
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void INetworkResponseListener.HandleResponse (INetworkResponse response)
	{
		int err = response.GetCODE();
		string cmd = response.GetCMD();
		string msg = response.GetMSG();
		LitJson.JsonData data = response.GetData() as LitJson.JsonData;
		ENetworkResponseType validType = response.GetValid();
		
		switch(cmd) {
		// On success, the added_human_id field is read as an int and user info is requested next.
		// A failed claim only closes the waiting timer.
		case "do_get_mail_reward":
			if(validType == ENetworkResponseType.SUCCESS) {
				m_newHumanID = (int)data["added_human_id"];
				
				StartCoroutine(SINETCMD.Instance.show_userinfo(this, SIINFO.Instance.UserInfo.id));
			} else {
				SIUI.Instance.CloseWaitingTimer();
			}
			break;
		
		case "show_userinfo":
			// The three hero exchange types refresh the hero list. Gold, jewel and point close the
			// timer, refresh the top menu and fetch the mail list here. Every other type refreshes
			// the item list.
			if(m_reward_type == (int)SInewConst.MAIL_REWARD.HERO_EXCHANGE_1 ||
				m_reward_type == (int)SInewConst.MAIL_REWARD.HERO_EXCHANGE_2 ||
				m_reward_type == (int)SInewConst.MAIL_REWARD.HERO_EXCHANGE_17) {
				
				StartCoroutine(SINETCMD.Instance.list_humaninfo(this, SIINFO.Instance.UserInfo.id));
				
			} else if(m_reward_type == (int)SInewConst.MAIL_REWARD.GOLD ||
						m_reward_type == (int)SInewConst.MAIL_REWARD.DRAGON_JEWEL ||
						m_reward_type == (int)SInewConst.MAIL_REWARD.POINT) {
				
				SIUI.Instance.CloseWaitingTimer();
				
				SIUI.Instance.TopMenuResetInfo();
				
				StartCoroutine(SINETCMD.Instance.show_mail_list(this, SIINFO.Instance.UserInfo.id));
			} else {
				StartCoroutine(SINETCMD.Instance.list_iteminfo(this, SIINFO.Instance.UserInfo.id));
			}
			break;
		
		case "list_humaninfo":
			SIUI.Instance.CloseWaitingTimer();
			
			// The gacha UI opens only in the StartMenu or BattleMap scene, and only when a human
			// was added.
			if(m_newHumanID > 0) {
				if(Application.loadedLevelName == "StartMenu") {
					StartMenuManager.Instance.GatchaUI.OpenUI(m_newHumanID, 0);
				} else if(Application.loadedLevelName == "BattleMap") {
					BattleMapManager.Instance.GatchaUI.OpenUI(m_newHumanID, 0);
				}
			}
			
			SIUI.Instance.TopMenuResetInfo();
			
			StartCoroutine(SINETCMD.Instance.show_mail_list(this, SIINFO.Instance.UserInfo.id));
			break;
		
		case "list_iteminfo":
			SIUI.Instance.CloseWaitingTimer();
			
			SIUI.Instance.TopMenuResetInfo();
			
			StartCoroutine(SINETCMD.Instance.show_mail_list(this, SIINFO.Instance.UserInfo.id));
			break;
		
		case "show_mail_list":
			// Rebuilds the mail box through SIUI, which destroys this row along with the others.
			UIMailBox mailBox = SIUI.Instance.GetUI(SIUI.EOpenUIType.MailBoxUI).GetComponent<UIMailBox>();
			mailBox.GenerateMailItem();
			break;
		}
	}
	
	public void SetMailItem(SIDEFINE.MailItem mailItem) {
		m_id = mailItem.id;
		m_reward_type = mailItem.reward_type;
		m_sender_facebook_id = mailItem.sender_facebook_id;
		m_sender_name.text = mailItem.sender_name;
		
		// Korean uses the base message field; any other language with no branch here leaves the
		// message label unchanged.
		if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.KR) {
			m_message.text = mailItem.message;
		} else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.EN) {
			m_message.text = mailItem.message_en;
		} else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.SP) {
			m_message.text = mailItem.message_sp;
		} else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.GM) {
			m_message.text = mailItem.message_gm;
		} else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.FR) {
			m_message.text = mailItem.message_fr;
		} else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.PT) {
			m_message.text = mailItem.message_pt;
		} else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.RS) {
			m_message.text = mailItem.message_rs;
		} else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TK) {
			m_message.text = mailItem.message_tk;
		} else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TH) {
			m_message.text = mailItem.message_th;
		} else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.JP) {
			m_message.text = mailItem.message_jp;
		} else if(SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TW) {
			m_message.text = mailItem.message_tw;
		}
		
		// Maps the reward type to a letter sprite; HERO_EXCHANGE_1 and HERO_EXCHANGE_2 share one
		// sprite, and HERO_EXCHANGE_17 has its own.
		string strMailResourceName = string.Empty;
		switch(m_reward_type) {
		case (int)SInewConst.MAIL_REWARD.GOLD:
			strMailResourceName = "Letter_Gold";
			break;
		case (int)SInewConst.MAIL_REWARD.HERO_EXCHANGE_1:
			strMailResourceName = "Letter_Hero_01";
			break;
		case (int)SInewConst.MAIL_REWARD.HERO_EXCHANGE_2:
			strMailResourceName = "Letter_Hero_01";
			break;
		case (int)SInewConst.MAIL_REWARD.ITEM_ARROW_UP_T1:
			strMailResourceName = "Letter_Item_Action_Arrow_01";
			break;
		case (int)SInewConst.MAIL_REWARD.ITEM_ARROW_UP_T2:
			strMailResourceName = "Letter_Item_Action_Arrow_02";
			break;
		case (int)SInewConst.MAIL_REWARD.ITEM_ARROW_UP_T3:
			strMailResourceName = "Letter_Item_Action_Arrow_03";
			break;
		case (int)SInewConst.MAIL_REWARD.ITEM_COMBO_UP_T1:
			strMailResourceName = "Letter_Item_Action_Combo_01";
			break;
		case (int)SInewConst.MAIL_REWARD.ITEM_COMBO_UP_T2:
			strMailResourceName = "Letter_Item_Action_Combo_02";
			break;
		case (int)SInewConst.MAIL_REWARD.ITEM_COMBO_UP_T3:
			strMailResourceName = "Letter_Item_Action_Combo_03";
			break;
		case (int)SInewConst.MAIL_REWARD.ITEM_DEFENSE_UP_T1:
			strMailResourceName = "Letter_Item_Action_Defense_01";
			break;
		case (int)SInewConst.MAIL_REWARD.ITEM_DEFENSE_UP_T2:
			strMailResourceName = "Letter_Item_Action_Defense_02";
			break;
		case (int)SInewConst.MAIL_REWARD.ITEM_DEFENSE_UP_T3:
			strMailResourceName = "Letter_Item_Action_Defense_03";
			break;
		case (int)SInewConst.MAIL_REWARD.ITEM_POTION_UP_T1:
			strMailResourceName = "Letter_Item_Action_Potion_01";
			break;
		case (int)SInewConst.MAIL_REWARD.ITEM_POTION_UP_T2:
			strMailResourceName = "Letter_Item_Action_Potion_02";
			break;
		case (int)SInewConst.MAIL_REWARD.ITEM_POTION_UP_T3:
			strMailResourceName = "Letter_Item_Action_Potion_03";
			break;
		case (int)SInewConst.MAIL_REWARD.DRAGON_JEWEL:
			strMailResourceName = "Letter_Jewel";
			break;
		case (int)SInewConst.MAIL_REWARD.POINT:
			strMailResourceName = "Letter_Sword";
			break;
		case (int)SInewConst.MAIL_REWARD.HERO_EXCHANGE_17:
			strMailResourceName = "Letter_Hero_02";
			break;
		}
		m_btnGet.spriteName = strMailResourceName;
		
		// A 110x110 texture is created for each row. For normal senders it is assigned now and
		// filled in place when the download finishes.
		m_profileTexture = new Texture2D(110,110);		
		
		// The operator sender name gets a fixed resource texture instead, and the texture just
		// created is destroyed.
		if(m_sender_name.text != "HB GM") {
			StartCoroutine(SetProfile(m_sender_facebook_id));
			m_profile.mainTexture = m_profileTexture;
		} else {
			Destroy(m_profileTexture);
			m_profileTexture = Resources.Load("UI/Texture/Letter_Operator") as Texture2D;
			m_profile.mainTexture = m_profileTexture;
		}
	}
	
	/// <summary>
	/// Requests the sender's picture from the Facebook Graph picture endpoint, loads the result
	/// into m_profileTexture, then disposes the request.
	/// </summary>
	IEnumerator SetProfile(string fb_id) {
		WWW url = new WWW("http://graph.facebook.com/" + fb_id + "/picture");
		yield return url;
		url.LoadImageIntoTexture(m_profileTexture);
		url.Dispose();
	}

	void OnDestroy() {
		// The operator picture is a loaded asset, not a texture of this row.
		if(m_sender_name.text != "HB GM")
			Destroy(m_profileTexture);
	}
	
	void OnClickGet(GameObject go) {
		TweenScale ts = go.GetComponent<TweenScale>();
		// A click during a running tween is ignored, so one tween leads to at most one claim.
		if (ts.enabled)
			return;
		
		ts.ResetToBeginning();
		ts.PlayForward();
		
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1f, 0f);
	}
	
	/// <summary>
	/// Runs when the button tween ends. The waiting timer opened here is closed by a failed claim or
	/// by one of the later replies in the chain.
	/// </summary>
	public void OnGetTweenFinished() {
		SIUI.Instance.OpenWaitingTimer();
		
		StartCoroutine(SINETCMD.Instance.do_get_mail_reward(this, m_id));
	}
	
	/// <summary>
	/// Caches children by name: BtnGet's sprite shows the reward icon, and SetMailItem fills the
	/// labels and the profile texture.
	/// </summary>
	void OnGetChildObject(GameObject obj) {
		Transform[] children = obj.GetComponentsInChildren<Transform>();
			
		foreach(Transform t in children) {
			switch(t.name)
			{
			case "BtnGet":
				m_btnGet = t.GetComponent<UISprite>();
				break;
				
			case "Message":
				m_message = t.GetComponent<UILabel>();
				break;
			
			case "Profile":
				m_profile = t.GetComponent<UITexture>();
				break;
				
			case "SenderName":
				m_sender_name = t.GetComponent<UILabel>();
				break;
			}
		}
	}
}
