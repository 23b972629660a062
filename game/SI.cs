/*
 * Keeps one scene-surviving instance that disables screen sleep and applies the SIDEFINE
 * resolution: fullscreen, except windowed on Windows and macOS standalone players. On every resume
 * from pause it reapplies that resolution and requests fresh user info and meta data. Pressing
 * Space saves a screenshot.
 */
using LitJson;
using System;

public class SI : UnityEngine.MonoBehaviour
{
	private static SI instance;
	
	public static SI Instance
	{
		get { return instance; }
	}
	
	void Awake()
	{
		UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		// Instance is set only here, so it is null until this object's Awake has run.
		instance = this;
		UnityEngine.Object.DontDestroyOnLoad(this);
		
		bool isFull = true;
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer ||
			UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer)
		{
			isFull = false;
		}
	
		UnityEngine.Screen.SetResolution(SIDEFINE.WIDTH, SIDEFINE.HEIGHT, isFull);
	}
	
	void OnApplicationPause(bool pauseStatus)
    {
		if (pauseStatus == false)
		{	
			bool isFull = true;
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer ||
				UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer)
			{
				isFull = false;
			}

			UnityEngine.Screen.SetResolution(SIDEFINE.WIDTH, SIDEFINE.HEIGHT, isFull);
			
			StartCoroutine(SINETCMD.Instance.show_userinfo(null, SIINFO.Instance.UserInfo.id));
			StartCoroutine(SINETCMD.Instance.show_meta(null));
		}
    }
	
	void Update()
	{
		if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Space))
		{
			UnityEngine.Application.CaptureScreenshot("Screenshot.png");
		}
	}
}
