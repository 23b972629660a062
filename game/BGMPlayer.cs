using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the background music. A persistent singleton placed in the Logo scene; its AudioSource
/// loops the track named in MusicData, whose clip comes from the Musics bundle.
/// </summary>
public class BGMPlayer : MonoBehaviour
{
	private static BGMPlayer instance;
	public static BGMPlayer Instance { get { return instance; } }

	private string currentName;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Asking for the track already playing leaves it playing from where it is.
	/// </summary>
	public void PlayBGM(string name, float volume)
	{
		AudioSource source = GetComponent<AudioSource>();
		if (name == currentName && source.isPlaying)
		{
			source.volume = volume;
			return;
		}
		currentName = name;
		StartCoroutine(PlayCO(name, volume));
	}

	IEnumerator PlayCO(string name, float volume)
	{
		SIDEFINE.MusicData music = null;
		foreach (SIDEFINE.MusicData data in SIINFO.Instance.DictMusicData.Values)
		{
			if (data.name == name)
			{
				music = data;
			}
		}
		if (music == null)
		{
			Debug.LogError("BGMPlayer: no music " + name);
			yield break;
		}

		AssetBundleListener listener = new AssetBundleListener();
		yield return StartCoroutine(SIABM.Instance.Get(listener, (int)SIABM.EID.Musics, music.asset_name, typeof(AudioClip)));
		// A later request may have replaced this one while the clip loaded.
		if (listener.response.GetValid() != SIABM.EABMResponseType.SUCCESS || currentName != name)
		{
			yield break;
		}

		AudioSource source = GetComponent<AudioSource>();
		source.Stop();
		source.clip = listener.response.GetObj() as AudioClip;
		source.loop = true;
		source.volume = volume;
		source.Play();
	}

	public void StopBGM()
	{
		currentName = null;
		GetComponent<AudioSource>().Stop();
	}

	public void SetVolume(float volume)
	{
		GetComponent<AudioSource>().volume = volume;
	}

	private class AssetBundleListener : SIABM.IABMResponseListener
	{
		public SIABM.IABMResponse response;

		void SIABM.IABMResponseListener.HandleResponse(SIABM.IABMResponse response)
		{
			this.response = response;
		}
	}
}
