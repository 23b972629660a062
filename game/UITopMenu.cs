/*
 * Keeps a top bar in step with the shared user data. Awake finds the labels and sprites by child
 * name, then Start and any later caller run ResetInfo, which copies gold, cash, energy, the refill
 * timer and the mail state from SIINFO into them. The gold, cash and energy buttons open the shop
 * and start a coroutine that waits for it before picking a tab. The coupon, option and mail
 * buttons only play a scale tween and a click sound; the matching TweenFinished method opens the
 * screen. SetCoinPlay starts the coin animation, and Update stops it once its time runs out.
 */
using System.Collections;

/// <summary>
/// Top status bar: gold, gems, energy icons, refill timer, mail mark, and buttons that open other
/// screens.
/// </summary>
public class UITopMenu : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Energy cap; SetTimeLeft shows FULL once ap reaches it and no timer is running.
    /// </summary>
    private const int MaxAP = 5;

    /// <summary>
    /// Copy of ap taken in ResetInfo; it sets how many knife icons are shown.
    /// </summary>
    private int m_currentAP;
    
    private UISpriteAnimation m_spriteCoinAnimation;      
    
    private UISprite m_spriteCoin;
    
    private UILabel m_labelGold;
    
    private UILabel m_labelCash;
    
    private UILabel m_labelKnifeByCash;
    
    private UILabel m_labelTimeLeft;
    
    private UISprite m_newMark;
	
	/// <summary>
	/// ResetInfo hides every icon, then shows the first ap of them; for example, ap 3 turns on
	/// entries 0 to 2.
	/// </summary>
	public System.Collections.Generic.List<UnityEngine.GameObject> m_goKnifeList;
	
	/// <summary>
	/// Elapsed play time and its limit; SetCoinPlay resets the first and sets the second, and
	/// Update compares them.
	/// </summary>
	private float fCoinTime = 0.0f;
	private float fCoinMaxTime = 0.2f;

    void Start()
    {
        ResetInfo();
    }
	
	/// <summary>
	/// Re-reads all values from SIINFO; call it after any change to the user data.
	/// </summary>
	public void ResetInfo()
	{
        m_currentAP = SIINFO.Instance.UserInfo.ap;
		m_labelGold.text = SIUTIL.Instance.ConvertComma(SIINFO.Instance.UserInfo.gold);
		m_labelCash.text = SIUTIL.Instance.ConvertComma(SIINFO.Instance.UserInfo.cash);
		// For example, ap_by_cash 2 shows "(+2)".
		m_labelKnifeByCash.text = "(+"+SIINFO.Instance.UserInfo.ap_by_cash.ToString()+")";
		
		SetTimeLeft();
		
		foreach (UnityEngine.GameObject goKnife in m_goKnifeList)
		{
			goKnife.SetActive(false);
		}

		// Needs at least ap entries in m_goKnifeList, or indexing throws.
		for (int i = 0 ; i < m_currentAP ; ++i)
		{
			m_goKnifeList[i].SetActive(true);
		}
		
		if (SIINFO.Instance.MailItemList.Count > 0)
		{
			m_newMark.enabled = true;
		}
		else
		{
			m_newMark.enabled = false;
		}
	}
	
	public void SetTimeLeft()
	{
		// Shows FULL only when there is no timer and ap has reached MaxAP; otherwise it shows
		// minutes:seconds, e.g. 125 seconds shows "02:05".
		if (SIINFO.Instance.APTimeLeft == 0.0f && SIINFO.Instance.UserInfo.ap >= MaxAP)
        {
			m_labelTimeLeft.text = "FULL";
		}
		else
		{
			// Both casts drop fractions rather than rounding, so 59.9 seconds shows "00:59".
			int nMinute = (int)(SIINFO.Instance.APTimeLeft / 60f);
            int nSec = (int)(SIINFO.Instance.APTimeLeft % 60f);
				
			m_labelTimeLeft.text = string.Format("{0:00}", nMinute) + ":" + string.Format("{0:00}", nSec);
		}
	}
	
	private void OnClickGold(UnityEngine.GameObject go)
	{
		SIUI.Instance.OpenUI(SIUI.EOpenUIType.ShopList, -1, -1, true);
		StartCoroutine(ClickGoldCO());
	}
	
	/// <summary>
	/// Waits frame by frame until the shop list exists, then selects the tab; it loops forever if
	/// the shop never opens.
	/// </summary>
	private IEnumerator ClickGoldCO()
	{
		while (true)
		{
			// Checked once per frame, so the tab is set on the first frame the shop is found.
			if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList)) break;
			yield return null;
		}
		
		if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList))
		{
			SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Gold;
		}
	}
	
	private void OnClickCash(UnityEngine.GameObject go)
	{
		SIUI.Instance.OpenUI(SIUI.EOpenUIType.ShopList, -1, -1, true);
		StartCoroutine(ClickCashCO());
	}

	
	/// <summary>
	/// Same wait as ClickGoldCO, but it selects the Cash tab.
	/// </summary>
	private IEnumerator ClickCashCO()
	{
		while (true)
		{
			if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList)) break;
			yield return null;
		}
		
		if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList))
		{
			SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Cash;
		}
	}
	
	private void OnClickAP(UnityEngine.GameObject go)
	{
		SIUI.Instance.OpenUI(SIUI.EOpenUIType.ShopList, -1, -1, true);
		StartCoroutine(ClickAPCO());
	}

	
	private IEnumerator ClickAPCO()
	{
		while (true)
		{
			if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList)) break;
			yield return null;
		}
		
		if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList))
		{
			SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Knife;
		}
	}
	
	private void OnClickCoupon(UnityEngine.GameObject go)
	{
		TweenScale tw = go.GetComponent<TweenScale>();
		// An enabled tween means it is still playing, so repeated taps during the animation are
		// ignored and the screen opens once.
		if (tw.enabled == true) return;
		tw.ResetToBeginning();
		tw.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
	}
	
	/// <summary>
	/// Not called within this class; it completes the click started in OnClickCoupon by opening the
	/// coupon screen.
	/// </summary>
	public void OnCouponTweenFinished()
	{
		SIUI.Instance.OpenUI(SIUI.EOpenUIType.CouponUI, -1, -1, true);
	}
	
	private void OnClickOption(UnityEngine.GameObject go)
	{
		TweenScale tw = go.GetComponent<TweenScale>();
		if (tw.enabled == true) return;
		tw.ResetToBeginning();
		tw.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
	}
	
	public void OnOptionTweenFinished()
	{
		SIUI.Instance.OpenUI(SIUI.EOpenUIType.OptionUI, -1, -1, true);
	}
	
	private void OnClickMail(UnityEngine.GameObject go)
	{
		TweenScale tw = go.GetComponent<TweenScale>();
		if (tw.enabled == true) return;
		tw.ResetToBeginning();
		tw.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
	}
	
	public void OnMailTweenFinished()
	{
		SIUI.Instance.OpenUI(SIUI.EOpenUIType.MailBoxUI, -1, -1, true);
	}
	
	/// <summary>
	/// Plays the coin animation for fTime seconds; Update stops it afterwards.
	/// </summary>
	public void SetCoinPlay(float fTime)
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.Coin, SIINFO.Instance.effectVolume);
		
		fCoinTime = 0.0f;
		// Calling it again during a play restarts the count from zero with the new limit.
		fCoinMaxTime = fTime;
		m_spriteCoinAnimation.enabled = true;
	}
	
	private void OnGetChildObject(UnityEngine.GameObject obj)
	{
		// The results include obj's own transform and all nested children; if two children share a
		// name, the one found last wins.
		UnityEngine.Transform[] childTransforms = obj.GetComponentsInChildren<UnityEngine.Transform>();
		foreach (UnityEngine.Transform childTransform in childTransforms)
		{
			switch (childTransform.name)
			{
			case "Icon_gold":
				m_spriteCoin = childTransform.GetComponent<UISprite>();
				m_spriteCoinAnimation = childTransform.GetComponent<UISpriteAnimation>();
				break;
			case "GoldNum":
				m_labelGold = childTransform.GetComponent<UILabel>();
				break;
			case "CashNum":
				m_labelCash = childTransform.GetComponent<UILabel>();
				break;
            case "KnifeByCash":
                m_labelKnifeByCash = childTransform.GetComponent<UILabel>();
                break;
            case "TimeLeft":
				m_labelTimeLeft = childTransform.GetComponent<UILabel>();
				break;
			case "NewMark":
				m_newMark = childTransform.GetComponent<UISprite>();
				// Hidden until ResetInfo finds mail.
				m_newMark.enabled = false;
				break;
			}
		}
	}
	
	void Awake()
	{
		// Must run before ResetInfo in Start and before Update, since both use these fields
		// without null checks.
		OnGetChildObject(this.gameObject);
	}
	
	void Update()
	{
		// Throws if Awake found no child named Icon_gold.
		if (m_spriteCoinAnimation.enabled == true)
		{
			fCoinTime += UnityEngine.Time.deltaTime;
			if (fCoinTime > fCoinMaxTime)
			{
				// Resets the coin to its first frame so it stops on a still image.
				m_spriteCoin.spriteName = "slice_001";	
				m_spriteCoinAnimation.enabled = false;			
			}
		}
	}
}
