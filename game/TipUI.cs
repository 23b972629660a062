/*
 * Fills the battle-loading tip from SIINFO's TipHero and TipString rows, then starts loading the
 * Domination scene after SHOW_TIME seconds. Open is an iterator, so it does nothing unless its
 * caller runs it with StartCoroutine. A missing row leaves the matching widgets as they were.
 * Names and messages follow SILANGUAGE's current language.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tip shown while a battle loads: a hero with its name and grade, and a line of advice. Open
/// shows both, then loads the Domination scene.
/// </summary>
public class TipUI : MonoBehaviour
{
	/// <summary>
	/// Seconds the tip stays up before the battle starts loading.
	/// </summary>
	private const float SHOW_TIME = 1.0f;

	public UITexture textureHero;
	public UILabel labelName;
	public List<UISprite> listStars;
	public UILabel labelTip;

	public IEnumerator Open(int tipHeroId, int tipStringId)
	{
		gameObject.SetActive(true);

		SIDEFINE.TipHeroData hero = SIINFO.Instance.GetData(SIINFO.EDataType.TipHero, tipHeroId) as SIDEFINE.TipHeroData;
		if (hero != null)
		{
			// The image name is a path below a Resources/UI/Texture folder, and `as Texture` gives
			// null for an asset of another type.
			textureHero.mainTexture = Resources.Load("UI/Texture/" + hero.image) as Texture;
			labelName.text = GetName(hero);
			for (int i = 0; i < listStars.Count; i++)
			{
				// One star is lit per grade: grade 3 with five stars lights indices 0 to 2 and
				// hides 3 and 4, and a grade above the list's count lights them all.
				listStars[i].gameObject.SetActive(i < hero.grade);
			}
		}

		SIDEFINE.TipStringData tip = SIINFO.Instance.GetData(SIINFO.EDataType.TipString, tipStringId) as SIDEFINE.TipStringData;
		if (tip != null)
		{
			labelTip.text = GetMessage(tip);
		}

		// WaitForSeconds counts scaled game time, so a zero Time.timeScale holds the scene load
		// back.
		yield return new WaitForSeconds(SHOW_TIME);

		SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.Domination);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	private string GetName(SIDEFINE.TipHeroData data)
	{
		switch (SILANGUAGE.Instance.lang)
		{
		case SILANGUAGE.LANG.EN: return data.name_en;
		case SILANGUAGE.LANG.SP: return data.name_sp;
		case SILANGUAGE.LANG.GM: return data.name_gm;
		case SILANGUAGE.LANG.FR: return data.name_fr;
		case SILANGUAGE.LANG.PT: return data.name_pt;
		case SILANGUAGE.LANG.RS: return data.name_rs;
		case SILANGUAGE.LANG.TK: return data.name_tk;
		case SILANGUAGE.LANG.TH: return data.name_th;
		case SILANGUAGE.LANG.JP: return data.name_jp;
		case SILANGUAGE.LANG.TW: return data.name_tw;
		// Any language without its own case falls back to the untagged name field, as GetMessage
		// does for the message.
		default: return data.name;
		}
	}

	private string GetMessage(SIDEFINE.TipStringData data)
	{
		switch (SILANGUAGE.Instance.lang)
		{
		case SILANGUAGE.LANG.EN: return data.message_en;
		case SILANGUAGE.LANG.SP: return data.message_sp;
		case SILANGUAGE.LANG.GM: return data.message_gm;
		case SILANGUAGE.LANG.FR: return data.message_fr;
		case SILANGUAGE.LANG.PT: return data.message_pt;
		case SILANGUAGE.LANG.RS: return data.message_rs;
		case SILANGUAGE.LANG.TK: return data.message_tk;
		case SILANGUAGE.LANG.TH: return data.message_th;
		case SILANGUAGE.LANG.JP: return data.message_jp;
		case SILANGUAGE.LANG.TW: return data.message_tw;
		default: return data.message;
		}
	}
}
