using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SISOUND : MonoBehaviour 
{
	/// <summary>
	/// Sound name is combined static variable that intialized PrimaryKey Column From SoundData.csv file
	/// </summary>
	public enum ESoundName
	{
		ManAttack = 1,
		HorseRun = 2,
		HorseShout = 3,
		ManDie = 4,
		WomanAttack = 5,
		WomanDie = 6,
		AttackEffect1 = 7,
		AttackEffect2 = 8,
		AttackEffect3 = 9,
		AttackEffect4 = 10,
		AttackEffect5 = 11,
		AttackEffect6 = 12,
		AttackEffect7 = 13,
		AttackEffect8 = 14,
		AttackEffect9 = 15,
		Dragon1 = 16,
		Dragon2 = 17,
		Eagle = 18,
		Cash = 19,
		AttackText = 20,
		ItemPotion = 21,
		ItemShield = 22,
		LevelUp = 23,
		Lose = 24,
		Win = 25,
		Attack1 = 26,
		Attack2 = 27,
		Attack3 = 28,
		MenuBtnError = 29,
		MenuBtnOff = 30,
		MenuBtnOn = 31,
		WeatherThunder1 = 32,
		WeatherThunder2 = 33,
		Combination = 34,
		Coin = 35,
		Building001 = 36,
		Building002 = 37,
		CardMove01 = 38,
		Powerup_Success = 39,
		Powerup_Fail = 40,
		Result_Success = 41,
		UI_Button_Click = 42,
		UI_Button_Close = 43,
		UI_Avatar_Click = 44,
		UI_Button_Equip = 45,	
		Result_Fail = 46,
		Result_Card_Move_Up	 = 47,
		Result_Level_Up = 48, 
		Result_Count = 49, 
		Result_Stamp = 50,
		Death_Beast1 = 51,
		Death_Beast2 = 52,
		Death_Devil1 = 53,
		Death_Devil2 = 54,
		Death_Man1 = 55,
		Death_Man2 = 56,
		Death_Woman1 = 57,
		Death_Woman2 = 58,
		Shout_Beast1 = 59,
		Shout_Beast2 = 60,
		Shout_Devil1 = 61,
		Shout_Devil2 = 62,
		Shout_Man1 = 63,
		Shout_Man2 = 64,
		Shout_Woman1 = 65,
		Shout_Woman2 = 66,
		UI_Hero_Get = 67,
		Horse1 = 68,
		Horse2 = 69,
		Result_Card_Open = 70,
		Arrow = 71,
		Defense1 = 72,
		Defense2 = 73,
		Potion = 74,
		Result_Item_Open = 75,
		UI_Slide = 76,
		Max = 77,
	}

	/// <summary>
	/// SISOUND singleton object
	/// </summary>
	private static SISOUND instance = null;
	
	/// <summary>
	/// Instance is property to get SISOUND object
	/// </summary>
	public static SISOUND Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Intialize the singletone object and clear all the audio clip in dictionary
	/// </summary>
	void Awake()
	{
		// The last SISOUND to wake becomes the instance, and it survives scene loads.
		instance = this;
		DontDestroyOnLoad(this);
		dict.Clear();	
	}

	/// <summary>
	/// Allows you to set the Master Volume through code
	/// </summary>
 	private static float mGlobalVolume = 1f;
	private static AudioListener mListener;
	private static bool mLoaded = false;
	public static float soundVolume 
	{
		get 
		{ 
			// The saved setting is read from PlayerPrefs only on first access and cached after
			// that.
			if (!mLoaded)
			{
				mLoaded = true;
				mGlobalVolume = PlayerPrefs.GetFloat("Sound", 1.0f);
			}
			return mGlobalVolume; 
		}
		set
		{
			// Writing only on change keeps repeated sets of the same value from rewriting
			// PlayerPrefs.
			if (soundVolume != value)
			{
				mLoaded = true;
				mGlobalVolume = value;
				PlayerPrefs.SetFloat("Sound", value);
			}
		}
	}

	#region +++++ Integrated Audio Clip Retrieving and Playing +++++
	Dictionary<string, AudioClip> dict = new Dictionary<string, AudioClip>();
	
	/// <summary>
	/// Preloads the audio clips of all the sound names
	/// </summary>
	public IEnumerator PreloadAll()
	{
		// Walks every value from ManAttack up to but not including Max, so a new sound needs a
		// value below Max and a matching SoundData row.
		for (ESoundName soundName = ESoundName.ManAttack; soundName < ESoundName.Max; soundName++)
		{
			yield return StartCoroutine(GetClipCO(soundName));
		}
	}

	/// <summary>
	/// Loads the clips used in battle one after another, each waiting for the previous load to
	/// finish.
	/// </summary>
	public IEnumerator PreloadBattle()
	{
		yield return StartCoroutine(GetClipCO(ESoundName.Attack1));
		yield return StartCoroutine(GetClipCO(ESoundName.Attack2));
		yield return StartCoroutine(GetClipCO(ESoundName.Attack3));
		yield return StartCoroutine(GetClipCO(ESoundName.AttackEffect1));
		yield return StartCoroutine(GetClipCO(ESoundName.AttackEffect2));
		yield return StartCoroutine(GetClipCO(ESoundName.AttackEffect3));
		yield return StartCoroutine(GetClipCO(ESoundName.AttackEffect4));
		yield return StartCoroutine(GetClipCO(ESoundName.AttackEffect5));
		yield return StartCoroutine(GetClipCO(ESoundName.AttackEffect6));
		yield return StartCoroutine(GetClipCO(ESoundName.AttackEffect7));
		yield return StartCoroutine(GetClipCO(ESoundName.AttackEffect8));
		yield return StartCoroutine(GetClipCO(ESoundName.AttackEffect9));
		yield return StartCoroutine(GetClipCO(ESoundName.Win));
		yield return StartCoroutine(GetClipCO(ESoundName.Lose));
		yield return StartCoroutine(GetClipCO(ESoundName.HorseRun));
		yield return StartCoroutine(GetClipCO(ESoundName.HorseShout));
		yield return StartCoroutine(GetClipCO(ESoundName.ManAttack));
		yield return StartCoroutine(GetClipCO(ESoundName.ManDie));
		yield return StartCoroutine(GetClipCO(ESoundName.WomanAttack));
		yield return StartCoroutine(GetClipCO(ESoundName.WomanDie));
		yield return StartCoroutine(GetClipCO(ESoundName.AttackText));
		yield return StartCoroutine(GetClipCO(ESoundName.Dragon1));
		yield return StartCoroutine(GetClipCO(ESoundName.Dragon2));
	}

	public IEnumerator GetClipCO(ESoundName soundName)
	{
		SIDEFINE.SoundData data = SIINFO.Instance.GetData(SIINFO.EDataType.SoundData, (int)soundName) as SIDEFINE.SoundData;
		// Several sound names may share one asset name, so the cache is keyed by asset name and
		// such a clip is loaded once.
		if (dict.ContainsKey(data.asset_name) == false)
		{
			AssetBundleListener listener = new AssetBundleListener();
			yield return StartCoroutine(SIABM.Instance.Get(listener, (int)SIABM.EID.Sounds, data.asset_name, typeof(AudioClip), true));
			if (listener.response.GetValid() == SIABM.EABMResponseType.SUCCESS)
			{
				AudioClip clip = listener.response.GetObj() as AudioClip;
				// Checked again because another coroutine may have loaded and added the same asset
				// while this one waited; Add would throw on a duplicate key.
				if (dict.ContainsKey(data.asset_name) == false)
				{
					dict.Add(data.asset_name, clip);
				}
			}
		}
	}
	
	/// <summary>
	/// Return the loaded AudioClip which is corresponed to the sound name
	/// </summary>
	/// <param name="soundName">sound name</param>
	/// <returns>AudioClip from the loaded clips dictionary</returns>
	public AudioClip GetClip(ESoundName soundName)
	{
		SIDEFINE.SoundData data = SIINFO.Instance.GetData(SIINFO.EDataType.SoundData, (int)soundName) as SIDEFINE.SoundData;
		// Only clips already loaded by GetClipCO or a preload can be returned; any other name
		// gives null.
		return dict.ContainsKey(data.asset_name) ? dict[data.asset_name] : null;
	}

	/// <summary>
	/// Plays the audio with the effect volume
	/// </summary>
	/// <param name="soundName">sound name</param>
	public void Play(ESoundName soundName, float volume = 1.0f, float pitch = 1f, float delay = 0.0f)
	{
		SIDEFINE.SoundData data = SIINFO.Instance.GetData(SIINFO.EDataType.SoundData, (int)soundName) as SIDEFINE.SoundData;
		// The volume argument is ignored; playback always uses the effect volume from SIINFO.
		StartCoroutine(PlayCO(soundName, data.asset_name, SIINFO.Instance.effectVolume, pitch, delay));
	}
	
	/// <summary>
	/// Loads the clip if needed and plays it through the scene's audio listener
	/// </summary>
	/// <param name="_name">_name.</param>
	/// <param name="volume">Volume.</param>
	public IEnumerator PlayCO(ESoundName soundName, string _name, float volume = 1.0f, float pitch = 1f, float delay = 0.0f)
	{
		// The saved master volume scales the effect volume here, so the 0.01 cutoff below tests
		// the product: 0.5 effect volume at 0.01 master gives 0.005, and nothing plays.
		volume *= soundVolume;
		
		yield return StartCoroutine(GetClipCO(soundName));
		if (volume > 0.01f)
		{
			// The cached listener is dropped once it is destroyed or inactive, as after a scene
			// change, and a new one is searched for.
			if (mListener == null || !NGUITools.GetActive(mListener))
			{
                mListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;

				// With no listener in the scene, one is added to the main camera, or else to any
				// camera; with no camera at all nothing plays.
				if (mListener == null)
				{
					Camera cam = Camera.main;
					if (cam == null) cam = FindObjectOfType(typeof(Camera)) as Camera;
					if (cam != null) mListener = cam.gameObject.AddComponent<AudioListener>();
				}
			}

			if (mListener != null && mListener.enabled && NGUITools.GetActive(mListener.gameObject))
			{
				AudioSource source = mListener.audio;
				
				if (source == null)
				{
					source = mListener.gameObject.AddComponent<AudioSource>();
				}

				// The effect waits out the delay, then plays through PlayOneShot below.
				if (delay > 0f) yield return new WaitForSeconds(delay);
				source.pitch = pitch;
				// Nothing plays when the bundle response was not valid and the clip never reached
				// the cache.
				if (dict.ContainsKey(_name)) source.PlayOneShot(dict[_name], volume);
			}
		}
	}

	#endregion //+++++ Integrated Audio Clip Retrieving and Playing +++++

	private class AssetBundleListener : SIABM.IABMResponseListener
	{
		/// <summary>
		/// Set by the bundle manager callback; read only after the Get coroutine has finished.
		/// </summary>
		public SIABM.IABMResponse response;
		
		void SIABM.IABMResponseListener.HandleResponse(SIABM.IABMResponse response)
		{
			this.response = response;
		}
	}
}
