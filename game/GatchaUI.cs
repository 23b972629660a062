/*
 * Shows a newly gained hero: its stats, a horse-and-rider preview loaded from asset bundles, and a
 * button that buys the same shop item again at a discount. Awake binds child widgets by name, and
 * OpenUI fills them and opens the front panel of the current scene. Button clicks only start a
 * scale tween; the tween-finished methods do the work. A repeat purchase runs do_purchase_item,
 * then show_userinfo, then list_humaninfo, which reopens the panel through the scene manager with
 * the new hero. The shop item, its ID and the price that OpenUI sets are read later by that
 * purchase chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class GatchaUI : MonoBehaviour, INetworkResponseListener {
    /// <summary>
    /// Keeps the last asset bundle response so a coroutine can read it once the Get coroutine has
    /// finished.
    /// </summary>
    private class AssetBundleListener : SIABM.IABMResponseListener {
        public SIABM.IABMResponse response;
        void SIABM.IABMResponseListener.HandleResponse(SIABM.IABMResponse response) {
            this.response = response;
        }
    }

    private SIDEFINE.HumanData m_humanData;
    private SIDEFINE.ShopData m_shopData;

    private GameObject m_goHorse;
    private GameObject m_goHuman;

    private UILabel m_labelAttack;
    private UILabel m_labelDefense;

    private UISprite m_effect01;
    private UISprite m_effect02;
    private UILabel m_labelHealth;

    private GameObject m_goHumanPivot;
    private UILabel m_labelLevel;

    private UILabel m_labelMaxPowerup;

    private UISprite m_confirmButton;
    private UILabel m_confirmText;

    private UISprite m_onceAgainButton;
    private UILabel m_onceAgainText;
    private UISprite m_onceAgainMoneyIcon;
    private UILabel m_onceAgainPrice;

    private int m_price;
    private int m_shopDataID;
    private int m_newHumanID;

    /// <summary>
    /// Each reply starts the next request in the purchase chain. The waiting timer opened by
    /// ConfirmBuy closes on a failed purchase or when the hero list arrives.
    /// </summary>
    void INetworkResponseListener.HandleResponse(INetworkResponse response) {
        int code = response.GetCODE();
        string cmd = response.GetCMD();
        string msg = response.GetMSG();

        JsonData data = response.GetData() as JsonData;
        ENetworkResponseType valid = response.GetValid();

        switch (cmd) {
            case "do_purchase_item":
                if (valid == ENetworkResponseType.SUCCESS) {
                    // The new hero ID is kept until list_humaninfo uses it to reopen the panel.
                    m_newHumanID = (int)data["added_human_id"];
                    StartCoroutine(SINETCMD.Instance.show_userinfo(this, SIINFO.Instance.UserInfo.id));
                } else {
                    SIUI.Instance.CloseWaitingTimer();
                }
                break;

            case "show_userinfo":
                // Only category 0 items go on to fetch the hero list. For other categories the
                // chain ends here, after the top menu is refreshed.
                if (m_shopData.category == 0) {
                    StartCoroutine(SINETCMD.Instance.list_humaninfo(this, SIINFO.Instance.UserInfo.id));
                }

                SIUI.Instance.TopMenuResetInfo();
                break;

            case "list_humaninfo":
                SIUI.Instance.CloseWaitingTimer();
                // The panel reopens only in StartMenu and BattleMap. In any other scene the hero
                // list reply closes the timer and nothing more happens.
                if (m_newHumanID > 0) {
                    if (Application.loadedLevelName == "StartMenu") {
                        StartMenuManager.Instance.GatchaUI.OpenUI(m_newHumanID, m_shopDataID);
                    } else if (Application.loadedLevelName == "BattleMap") {
                        BattleMapManager.Instance.GatchaUI.OpenUI(m_newHumanID, m_shopDataID);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Needs Awake to have bound the widgets first. A shopDataID of 0 means the hero did not come
    /// from a shop item, so there is nothing to buy again. The preview loads in the background
    /// while the labels are filled at once.
    /// </summary>
    public void OpenUI(int humanDataID, int shopDataID) {
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Hero_Get, SIINFO.Instance.effectVolume, 1f, 0f);

        gameObject.SetActive(true);

        m_shopDataID = shopDataID;
        m_humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanDataID);

        StartCoroutine(LoadPreview());

        m_labelAttack.text = m_humanData.attack.ToString();
        m_labelDefense.text = m_humanData.defense.ToString();
        m_labelHealth.text = m_humanData.health.ToString();
        m_labelLevel.text = "Lv. 1 / 30";
        m_labelMaxPowerup.text = SILANGUAGE.Instance.langList[40] + " : " + m_humanData.max_powerup;

        // The front panel belongs to the scene manager, so it is looked up by the loaded scene
        // name. In other scenes no front panel opens.
        if (Application.loadedLevelName == "Domination") {
            DominationManager.Instance.GatchaUIFront.OpenUI(humanDataID);
        } else if (Application.loadedLevelName == "StartMenu") {
            StartMenuManager.Instance.GatchaUIFront.OpenUI(humanDataID);
        } else if (Application.loadedLevelName == "BattleMap") {
            BattleMapManager.Instance.GatchaUIFront.OpenUI(humanDataID);
        }

        if (m_shopDataID == 0) {
            // With no repeat button, the confirm button moves to the centre instead of sitting
            // beside it.
            if (m_onceAgainButton != null) {
                m_onceAgainButton.gameObject.SetActive(false);
                m_confirmButton.transform.localPosition = new Vector3(0, -250, 0);
            }
        } else {
            // The shop item is kept so that OnOnceAgainTweenFinished can read its name, currency
            // and price.
            m_shopData = (SIDEFINE.ShopData)SIINFO.Instance.GetData(SIINFO.EDataType.ShopData, m_shopDataID);

            m_onceAgainButton.gameObject.SetActive(true);
            m_confirmButton.transform.localPosition = new Vector3(110, -250, 0);
            m_onceAgainButton.transform.localPosition = new Vector3(-110, -250, 0);

            m_onceAgainText.text = SILANGUAGE.Instance.langList[138];

            // money_type 0 is gold and any other value shows the jewel icon. The two icons need
            // different sizes.
            if (m_shopData.money_type == 0) {
                m_onceAgainMoneyIcon.spriteName = "Icon_gold";
                m_onceAgainMoneyIcon.width = 20;
                m_onceAgainMoneyIcon.height = 20;
            } else {
                m_onceAgainMoneyIcon.spriteName = "Icon_jewel";
                m_onceAgainMoneyIcon.width = 30;
                m_onceAgainMoneyIcon.height = 30;
            }

            // The repeat price is 10 percent off, with the discount cut to a whole number. For
            // example, 150 gives 150 - 15 = 135, and 99 gives 99 - 9 = 90.
            m_price = m_shopData.price - (int)(m_shopData.price * 0.1f);

            m_onceAgainPrice.text = m_price.ToString();
        }

        // The top menu stays closed while the panel is open. OnConfirmTweenFinished reopens it in
        // StartMenu and BattleMap.
        SIUI.Instance.CloseTopMenu();
    }

    private void OnClickConfirm(GameObject go) {
        TweenScale ts = go.GetComponent<TweenScale>();
        // A tween disables itself when done, so clicks made while it still plays are ignored
        // instead of restarting it.
        if (ts.enabled) return; ts.ResetToBeginning(); ts.PlayForward();
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1f, 0f);
    }

    /// <summary>
    /// Hides this panel and the scene's front panel. The top menu returns only in the two scenes
    /// whose managers can reopen this panel after a purchase.
    /// </summary>
    public void OnConfirmTweenFinished() {
        gameObject.SetActive(false);

        if (Application.loadedLevelName == "Domination") {
            DominationManager.Instance.GatchaUIFront.gameObject.SetActive(false);
        } else if (Application.loadedLevelName == "StartMenu") {
            StartMenuManager.Instance.GatchaUIFront.gameObject.SetActive(false);
            SIUI.Instance.OpenTopMenu();
        } else if (Application.loadedLevelName == "BattleMap") {
            BattleMapManager.Instance.GatchaUIFront.gameObject.SetActive(false);
            SIUI.Instance.OpenTopMenu();
        }
    }

    private void OnClickOnceAgain(GameObject go) {
        TweenScale ts = go.GetComponent<TweenScale>();
        if (ts.enabled) return; ts.ResetToBeginning(); ts.PlayForward();
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1f, 0f);
    }

    /// <summary>
    /// The prompt is a localized format string filled with the item name in the current language.
    /// For a language not listed, the message stays empty.
    /// </summary>
    public void OnOnceAgainTweenFinished() {
        string message = string.Empty;

        if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.KR) {
            message = string.Format(SILANGUAGE.Instance.langList[114], m_shopData.name);
        } else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.EN) {
            message = string.Format(SILANGUAGE.Instance.langList[114], m_shopData.name_en);
        } else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.SP) {
            message = string.Format(SILANGUAGE.Instance.langList[114], m_shopData.name_sp);
        } else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.GM) {
            message = string.Format(SILANGUAGE.Instance.langList[114], m_shopData.name_gm);
        } else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.FR) {
            message = string.Format(SILANGUAGE.Instance.langList[114], m_shopData.name_fr);
        } else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.PT) {
            message = string.Format(SILANGUAGE.Instance.langList[114], m_shopData.name_pt);
        } else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.RS) {
            message = string.Format(SILANGUAGE.Instance.langList[114], m_shopData.name_rs);
        } else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TK) {
            message = string.Format(SILANGUAGE.Instance.langList[114], m_shopData.name_tk);
        } else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TH) {
            message = string.Format(SILANGUAGE.Instance.langList[114], m_shopData.name_th);
        } else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.JP) {
            message = string.Format(SILANGUAGE.Instance.langList[114], m_shopData.name_jp);
        } else if (SILANGUAGE.Instance.lang == SILANGUAGE.LANG.TW) {
            message = string.Format(SILANGUAGE.Instance.langList[114], m_shopData.name_tw);
        }
        
        // Funds are checked against the discounted m_price, not the shop price. money_type 1
        // checks cash and 0 checks gold; any other value opens no window.
        if (m_shopData.money_type == 1) {
            if (SIINFO.Instance.UserInfo.cash < m_price) {
                GameObject go = SIUI.Instance.OpenNoticeWindow();
                UINoticeWindow noticeWindow = go.GetComponent<UINoticeWindow>();
                noticeWindow.SetTitle(SILANGUAGE.Instance.langList[0]);
                noticeWindow.SetDesc(SILANGUAGE.Instance.langList[104]);
                // When funds are short, confirming leads to the cash tab of the shop instead of
                // buying.
                noticeWindow.Confirm += new UINoticeWindow.ConfirmHandler(ConfirmGotoCashShop);
            } else {
                GameObject go = SIUI.Instance.OpenNoticeWindow();
                UINoticeWindow noticeWindow = go.GetComponent<UINoticeWindow>();
                noticeWindow.SetDesc(message);
                noticeWindow.Confirm += new UINoticeWindow.ConfirmHandler(ConfirmBuy);
            }
        } else if (m_shopData.money_type == 0) {
            if (SIINFO.Instance.UserInfo.gold < m_price) {
                GameObject go = SIUI.Instance.OpenNoticeWindow();
                UINoticeWindow noticeWindow = go.GetComponent<UINoticeWindow>();
                noticeWindow.SetTitle(SILANGUAGE.Instance.langList[0]);
                noticeWindow.SetDesc(SILANGUAGE.Instance.langList[113]);
                noticeWindow.Confirm += new UINoticeWindow.ConfirmHandler(ConfirmGotoGoldShop);
            } else {
                GameObject go = SIUI.Instance.OpenNoticeWindow();
                UINoticeWindow noticeWindow = go.GetComponent<UINoticeWindow>();
                noticeWindow.SetDesc(message);
                noticeWindow.Confirm += new UINoticeWindow.ConfirmHandler(ConfirmBuy);
            }
        }
    }

    /// <summary>
    /// Switches the tab only when the shop list UI is present. A No answer does nothing.
    /// </summary>
    private void ConfirmGotoCashShop(UINoticeWindow.EType type) {
        if (type == UINoticeWindow.EType.No) return;
        if (type == UINoticeWindow.EType.Yes) {
            if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList)) {
                SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Cash;
            }
        }
    }

    private void ConfirmGotoGoldShop(UINoticeWindow.EType type) {
        if (type == UINoticeWindow.EType.No) return;
        if (type == UINoticeWindow.EType.Yes) {
            if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList)) {
                SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Gold;
            }
        }
    }

    /// <summary>
    /// The waiting timer stays open until HandleResponse closes it, on a failed purchase or when
    /// the hero list arrives.
    /// </summary>
    private void ConfirmBuy(UINoticeWindow.EType type) {
        if (type == UINoticeWindow.EType.Yes) {
            SIUI.Instance.OpenWaitingTimer();
            StartCoroutine(SINETCMD.Instance.do_purchase_item(this, SIINFO.Instance.UserInfo.id, m_shopDataID, 1));
        }
    }

    /// <summary>
    /// The old models are removed first so a reopened panel does not show two previews.
    /// </summary>
    private IEnumerator LoadPreview() {
        Destroy(m_goHorse);
        Destroy(m_goHuman);

        // The horse must load before the rider, because the rider is attached to a point inside
        // the horse model.
        yield return StartCoroutine(LoadHorse(m_humanData.horse_id));
        yield return StartCoroutine(LoadHuman(m_humanData.id));

        // The rider is a child of the horse, so setting layers recursively from the horse covers
        // both.
        SIUTIL.Instance.SetLayerRecursively(m_goHorse, LayerMask.NameToLayer("Depth30"));
    }

    /// <summary>
    /// If the bundle request does not succeed, no horse is made and m_goHorse is not set here.
    /// </summary>
    private IEnumerator LoadHorse(int horseID) {
        SIDEFINE.HorseData horseData = (SIDEFINE.HorseData)SIINFO.Instance.GetData(SIINFO.EDataType.HorseData, horseID);

        Debug.Log(horseData.asset_name);

        AssetBundleListener assetBundleListener = new AssetBundleListener();
        yield return StartCoroutine(SIABM.Instance.Get(assetBundleListener, (int)SIABM.EID.HorseModels, horseData.asset_name, typeof(GameObject), true));
        SIABM.EABMResponseType valid = assetBundleListener.response.GetValid();

        if (valid == SIABM.EABMResponseType.SUCCESS) {
            m_goHorse = Instantiate(assetBundleListener.response.GetObj()) as GameObject;
            m_goHorse.transform.parent = m_goHumanPivot.transform;
            m_goHorse.transform.localPosition = new Vector3(0, -1.5f, 0);
            // The two-argument Vector3 leaves z at 0, so the horse only turns about the vertical
            // axis.
            m_goHorse.transform.localEulerAngles = new Vector3(0, -210);
            m_goHorse.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        }
    }

    /// <summary>
    /// The data is looked up again by ID, so this works from an ID alone, not from m_humanData.
    /// </summary>
    private IEnumerator LoadHuman(int humanID) {
        SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanID);

        AssetBundleListener assetBundleListener = new AssetBundleListener();
        yield return StartCoroutine(SIABM.Instance.Get(assetBundleListener, (int)SIABM.EID.HumanModels, humanData.asset_name, typeof(GameObject), true));
        SIABM.EABMResponseType valid = assetBundleListener.response.GetValid();

        // Without a horse there is no mount point, so the rider is not made.
        if (valid == SIABM.EABMResponseType.SUCCESS && m_goHorse != null) {
            m_goHuman = Instantiate(assetBundleListener.response.GetObj()) as GameObject;
            m_goHuman.transform.parent = SIUTIL.Instance.FindChild(m_goHorse.transform, "Point002").transform;
            m_goHuman.transform.localPosition = new Vector3(-0.1f, -1.45f, 0);
            m_goHuman.transform.localEulerAngles = new Vector3(0, 270, 0);
            m_goHuman.transform.localScale = new Vector3(0.6696017f, 0.6696017f, 0.6696017f);

            // The rider's shaders are reassigned after it is created and placed, and the preview
            // finishes only after that step.
            yield return StartCoroutine(SIUTIL.Instance.ReassignShader(m_goHuman));
        }
    }

    /// <summary>
    /// Walks every transform under obj, including obj itself, and binds each known name to its
    /// field. A name that is absent leaves its field null, and a repeated name keeps the last
    /// match. The confirm text is localized only here.
    /// </summary>
    private void OnGetChildObject(GameObject obj) {
        Transform[] childList = obj.GetComponentsInChildren<Transform>();
        foreach (Transform child in childList) {
            switch (child.name) {
                case "AttackPower":
                    m_labelAttack = child.GetComponentInChildren<UILabel>();
                    break;
                case "DefensePower":
                    m_labelDefense = child.GetComponentInChildren<UILabel>();
                    break;
                case "Effect01":
                    m_effect01 = child.GetComponent<UISprite>();
                    break;
                case "Effect02":
                    m_effect02 = child.GetComponent<UISprite>();
                    break;
                case "Health":
                    m_labelHealth = child.GetComponentInChildren<UILabel>();
                    break;
                case "HumanPivot":
                    m_goHumanPivot = child.gameObject;
                    break;
                case "LabelLevel":
                    m_labelLevel = child.GetComponent<UILabel>();
                    break;
                case "MaxPowerup":
                    m_labelMaxPowerup = child.GetComponent<UILabel>();
                    break;
                case "ConfirmButton":
                    m_confirmButton = child.GetComponent<UISprite>();
                    m_confirmText = child.GetComponentInChildren<UILabel>();
                    m_confirmText.text = SILANGUAGE.Instance.langList[20];
                    break;
                case "OnceAgainButton":
                    m_onceAgainButton = child.GetComponent<UISprite>();
                    break;
                case "OnceAgainText":
                    m_onceAgainText = child.GetComponent<UILabel>();
                    break;
                case "OnceAgainMoneyIcon":
                    m_onceAgainMoneyIcon = child.GetComponent<UISprite>();
                    break;
                case "OnceAgainPrice":
                    m_onceAgainPrice = child.GetComponent<UILabel>();
                    break;
            }
        }
    }

    /// <summary>
    /// Runs before OpenUI or Update can use the bound widgets.
    /// </summary>
    void Awake() {
        OnGetChildObject(gameObject);
    }

    void Start() {

    }

    void Update() {
        // The two effects turn in opposite directions by 0.1 degree each frame, so the speed
        // depends on frame rate, about 6 degrees a second at 60 frames. They stop when timeScale
        // is 0.
        m_effect01.transform.localEulerAngles = new Vector3(0, 0, m_effect01.transform.localEulerAngles.z + 0.1f * Time.timeScale);
        m_effect02.transform.localEulerAngles = new Vector3(0, 0, m_effect02.transform.localEulerAngles.z + -0.1f * Time.timeScale);
    }
}
