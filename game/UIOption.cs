/*
 * Options window. Awake finds the controls by child name and fills their labels from the language
 * list, and Start loads the current volumes and toggles from SIINFO and remembers the saved
 * language code. Each change handler writes the new value to SIINFO and PlayerPrefs at once.
 * Confirm closes the window unless the saved language code differs from the one remembered in
 * Start. In that case it destroys several named objects and the BGM player and reloads from the
 * Logo scene.
 */
using UnityEngine;

public class UIOption : MonoBehaviour
{
	private UISlider m_sliderBGM;
	private UISlider m_sliderEffect;
	private UIToggle m_toggleVibrate;
	private UIToggle m_toggleAutoItem;
	
	private UILabel m_title;
	private UILabel m_labelBGM;
	private UILabel m_labelEffect;
	private UILabel m_labelVibrate;
	private UILabel m_labelAutoItem;
	private UILabel m_labelConfirm;
	private UILabel m_labelLanguage;
	
	/// <summary>
	/// Language code read in Start; it is 0 when no LANGUAGE key exists.
	/// </summary>
	private int prevLanguage = 0;
	
	void Awake() {
		// Must run before the label assignments, which use the fields it sets.
		OnGetChildObject(gameObject);
		
		m_labelConfirm.text = SILANGUAGE.Instance.langList[ 20 ];
		m_labelEffect.text = SILANGUAGE.Instance.langList[ 69 ];
		m_labelVibrate.text = SILANGUAGE.Instance.langList[ 70 ];
		m_labelBGM.text = SILANGUAGE.Instance.langList[ 68 ];
		m_title.text = SILANGUAGE.Instance.langList[ 67 ];
		m_labelAutoItem.text = SILANGUAGE.Instance.langList[71];
		m_labelLanguage.text = SILANGUAGE.Instance.langList[137];
	}
	
	void Start() {
		// The controls start from SIINFO's values, not from PlayerPrefs directly.
		m_sliderBGM.value = SIINFO.Instance.bgmVolume;
		m_sliderEffect.value = SIINFO.Instance.effectVolume;
		
		m_toggleVibrate.value = SIINFO.Instance.isVibrate;
		m_toggleAutoItem.value = SIINFO.Instance.isAutoItem;
		
		if(PlayerPrefs.HasKey("LANGUAGE")){
			prevLanguage = PlayerPrefs.GetInt("LANGUAGE");
		} else {
			prevLanguage = 0;
		}
	}
	
	public void OnChangeBGM() {
		// The BGM volume reaches BGMPlayer at once, while the effect volume is only passed to
		// later SISOUND.Play calls.
		SIINFO.Instance.bgmVolume = m_sliderBGM.value;
		
		BGMPlayer.Instance.SetVolume( SIINFO.Instance.bgmVolume );
		PlayerPrefs.SetFloat ("BGM_VOL", SIINFO.Instance.bgmVolume);
	}
	
	public void OnChangeEffect() {
		SIINFO.Instance.effectVolume = m_sliderEffect.value;
		
		PlayerPrefs.SetFloat ("EFFECT_VOL", SIINFO.Instance.effectVolume);
	}

	public void OnChangeVibrate() {
		SIINFO.Instance.isVibrate = m_toggleVibrate.value;
		
		// The flag is saved as 1 or 0, since PlayerPrefs has no bool setter.
		int intVibrate = 0;
		if( SIINFO.Instance.isVibrate )		intVibrate = 1;
		else									intVibrate = 0;
		
		PlayerPrefs.SetInt ("VIBRATE", intVibrate);
	}
	
	public void OnChangeItem() {
		SIINFO.Instance.isAutoItem = m_toggleAutoItem.value;
		
		int intAutoItem = 0;
		if( SIINFO.Instance.isAutoItem )		intAutoItem = 1;
		else									intAutoItem = 0;
		
		PlayerPrefs.SetInt ("AUTOITEM", intAutoItem);
	}
	
	void OnClickConfirm(GameObject go) {
		TweenScale ts = go.GetComponent<TweenScale>();
		if(ts.enabled)		return;
		
		ts.ResetToBeginning();
		ts.PlayForward();
		
		SISOUND.Instance.Play (SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1, 0);
	}
	
	public void OnConfirmTweenFinished(){
		// Example: with no LANGUAGE key, prevLanguage is 0. Picking EN in the popup saves 2, so 0
		// != 2 and the game reloads. Confirming without a pick reads the default 0 and only closes
		// the window.
		if(prevLanguage != PlayerPrefs.GetInt("LANGUAGE")){
			// The named listener and manager objects and the BGM player are destroyed immediately,
			// before Meta is marked dirty and the Logo scene load starts.
			GameObject facebookEventListener = GameObject.Find("ZZFacebookEventListener");
			GameObject iabEventListener = GameObject.Find("ZZIABEventListener");
			GameObject iabManager = GameObject.Find("ZZIABManager");
			
			DestroyImmediate(facebookEventListener);
			DestroyImmediate(iabEventListener);
			DestroyImmediate(iabManager);
			
			BGMPlayer.Instance.StopBGM();
			DestroyImmediate(BGMPlayer.Instance.gameObject);
			
			SIINFO.Instance.Meta.dirty = true;
			SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.Logo);
			
		} else {
			SIUI.Instance.CloseUI(SIUI.EOpenUIType.OptionUI);
		}
	}
	
	void OnClickLanguage(GameObject go){
		TweenScale ts = go.GetComponent<TweenScale>();
		if(ts.enabled) return;
		
		ts.ResetToBeginning();
		ts.PlayForward();
		
		SISOUND.Instance.Play (SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1, 0);
	}
	
//	语言弹出窗口处理
	public void OnLanguageTweenFinished(){
		// Spawns the language popup under the Panel child of CameraDepth20 at y -40. If no Panel
		// is found, the popup is left unparented where it spawned.
		GameObject objLang = Instantiate(Resources.Load("UI/UIEtc/UILanguage")) as GameObject;
		Transform pivotObj = SIUTIL.Instance.FindChild(GameObject.Find("CameraDepth20").transform, "Panel");
		if(pivotObj) {
			objLang.transform.parent = pivotObj;
			objLang.transform.localPosition = new Vector3(0, -40f, 0);
			objLang.transform.localScale = Vector3.one;
			objLang.transform.localEulerAngles = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Buttons are matched by object name, and their labels come from the first UILabel found on or
	/// under them.
	/// </summary>
	void OnGetChildObject(GameObject obj) {
		Transform[] children = obj.GetComponentsInChildren<Transform>();
			
		foreach(Transform t in children) {
			switch(t.name)
			{
			case "SliderBGM":
				m_sliderBGM = t.GetComponent<UISlider>();
				break;
				
			case "SliderEffect":
				m_sliderEffect = t.GetComponent<UISlider>();
				break;
				
           case "ToggleVibrate":
               m_toggleVibrate = t.GetComponent<UIToggle>();
               break;
			
			case "ToggleItem":
				m_toggleAutoItem = t.GetComponent<UIToggle>();
				break;
				
			case "ConfirmButton":
				m_labelConfirm = t.GetComponentInChildren<UILabel>();
				break;
				
			case "LabelEffect":
				m_labelEffect = t.GetComponent<UILabel>();
				break;
				
           case "LabelVibrate":
               m_labelVibrate = t.GetComponent<UILabel>();
               break;
				
           case "LabelBGM":
               m_labelBGM = t.GetComponent<UILabel>();
               break;
			
			case "Title":
				m_title = t.GetComponent<UILabel>();
				break;
			case "LabelItem":
				m_labelAutoItem = t.GetComponent<UILabel>();
				break;
				
			case "LanguageButton":
				m_labelLanguage = t.GetComponentInChildren<UILabel>();
				break;
			}
		}
	}
	
	void Update ()
	{
		
	}
}
