using UnityEngine;

/// <summary>
/// Hands the sign-in plug-in's events on to the login screen. A persistent object placed in the
/// Logo scene; UIOption destroys it before the game restarts.
/// </summary>
public class ZZFacebookEventListener : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable()
	{
		FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
	}

	void OnDisable()
	{
		FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
	}

	/// <summary>
	/// An opened session logs the player in on the login screen.
	/// </summary>
	void sessionOpenedEvent()
	{
		UILogin.Instance().SetLoginStatus(true);
	}
}
