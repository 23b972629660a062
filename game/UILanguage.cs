/*
 * Language picker popup. A button click plays the button's scale tween and records the chosen
 * language, and when the tween ends, OnLangTweenFinished applies the choice through SILANGUAGE and
 * destroys the popup.
 */
using UnityEngine;

public class UILanguage : MonoBehaviour {
	
	/// <summary>
	/// Holds the language from the last recognized button until the tween ends.
	/// </summary>
	private SILANGUAGE.LANG		lang;
	
	void OnClickLang(GameObject go){
		TweenScale ts = go.GetComponent<TweenScale>();
		// Clicks during a running tween are ignored, so a button cannot restart its own animation.
		if(ts.enabled)		return;
		ts.ResetToBeginning();
		ts.PlayForward();
		// The button's object name selects both the enum value and a number from 1 to 11 saved
		// under LANGUAGE, which UIOption compares on confirm. An unmatched name changes neither.
		switch(go.name) {
		case "BtnKR": lang = SILANGUAGE.LANG.KR; PlayerPrefs.SetInt("LANGUAGE", 1); break;
		case "BtnEN": lang = SILANGUAGE.LANG.EN; PlayerPrefs.SetInt("LANGUAGE", 2); break;
		case "BtnSP": lang = SILANGUAGE.LANG.SP; PlayerPrefs.SetInt("LANGUAGE", 3); break;
		case "BtnGM": lang = SILANGUAGE.LANG.GM; PlayerPrefs.SetInt("LANGUAGE", 4); break;
		case "BtnFR": lang = SILANGUAGE.LANG.FR; PlayerPrefs.SetInt("LANGUAGE", 5); break;
		case "BtnPT": lang = SILANGUAGE.LANG.PT; PlayerPrefs.SetInt("LANGUAGE", 6); break;
		case "BtnRS": lang = SILANGUAGE.LANG.RS; PlayerPrefs.SetInt("LANGUAGE", 7); break;
		case "BtnTK": lang = SILANGUAGE.LANG.TK; PlayerPrefs.SetInt("LANGUAGE", 8); break;
		case "BtnTH": lang = SILANGUAGE.LANG.TH; PlayerPrefs.SetInt("LANGUAGE", 9); break;
		case "BtnJP": lang = SILANGUAGE.LANG.JP; PlayerPrefs.SetInt("LANGUAGE", 10); break;
		case "BtnTW": lang = SILANGUAGE.LANG.TW; PlayerPrefs.SetInt("LANGUAGE", 11); break;
		}
	}
	
	public void OnLangTweenFinished(){
		SILANGUAGE.Instance.SetLanguage(lang);
		Destroy(this.gameObject);
	}
			
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
