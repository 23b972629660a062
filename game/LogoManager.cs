using UnityEngine;

/// <summary>
/// Logo scene controller: SIConfig's objects are up once every Awake has run, and the game moves on
/// to the Login scene.
/// </summary>
public class LogoManager : MonoBehaviour
{
	void Start()
	{
		SILOADING.Instance.LoadAsync(SIDEFINE.ESceneType.Login);
	}
}
