/*
 * Holds a hero data id; TweenFinishedFlash shows the child object and hands that id to the info
 * display.
 */
using UnityEngine;

public class UIRewardAlmostTop : MonoBehaviour 
{
	public GameObject goChild;
	public UISelectedHumanInfo uiHumanInfo;

	int humanDataID = 0;
	public int HumanDataID
	{
		set
		{
			humanDataID = value;
		}

		get
		{
			return humanDataID;
		}
	}
	
	public void TweenFinishedFlash()
	{
		goChild.gameObject.SetActive(true);
		uiHumanInfo.HumanDataID = humanDataID;
	}
}
