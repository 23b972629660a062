using UnityEngine;

/// <summary>
/// Start menu scene controller, the sibling of BattleMapManager: it hides the gacha views and opens
/// the top menu.
/// </summary>
public class StartMenuManager : MonoBehaviour
{
	static StartMenuManager instance;

	public static StartMenuManager Instance
	{
		get
		{
			return instance;
		}
	}

	public GatchaUI GatchaUI;
	public GatchaUIFront GatchaUIFront;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		this.GatchaUI.gameObject.SetActive(false);
		this.GatchaUIFront.gameObject.SetActive(false);

		SIUI.Instance.OpenTopMenu();
	}
}
