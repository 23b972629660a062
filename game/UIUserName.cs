/// <summary>
/// Copies the current user's name from SIINFO into labelName every frame.
/// </summary>
public class UIUserName : UnityEngine.MonoBehaviour 
{
	public UILabel labelName;
	
	void Update()
	{
		this.labelName.text = SIINFO.Instance.UserInfo.username;
	}
}
