/*
 * Shows a hero's name line and grade stars on a label and a row of sprites. Setting HumanInfoID
 * looks up the owned record and forwards its human_id to HumanDataID. Setting HumanDataID, whether
 * directly or by that path, redraws the label and stars from the static data found by that id. The
 * value -1 on either setter hides the label and every star. Both lookup properties query SIINFO on
 * every access, so the display reflects whatever the tables hold at the moment of the set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISelectedHumanInfo : MonoBehaviour 
{
	public UILabel labelName;
	/// <summary>
	/// A grade of n uses entries 0 to n-1, so the list must hold at least as many sprites as the
	/// highest grade shown, up to six.
	/// </summary>
	public List<UISprite> listStars = new List<UISprite>();

	int humanInfoID = -1;
	public int HumanInfoID
	{
		set
		{
			humanInfoID = value;
			// -1 means no record, and an id with no matching record is handled the same way, so
			// both clear the display through HumanDataID.
			if (humanInfoID == -1)
			{
				this.HumanDataID = -1;
			}
			else if (this.HumanInfo == null)
			{
				this.HumanDataID = -1;
			}
			else
			{
				this.HumanDataID = this.HumanInfo.human_id;
			}
		}

		get
		{
			return humanInfoID;
		}
	}

	public SIDEFINE.HumanInfo HumanInfo
	{
		get
		{
			return (SIDEFINE.HumanInfo) SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, this.humanInfoID);
		}
	}

	int humanDataID = -1;
	public int HumanDataID
	{
		set
		{
			humanDataID = value;
			if (humanDataID == -1)
			{
				this.labelName.enabled = false;
				foreach (UISprite tempSprite in this.listStars)
				{
					tempSprite.enabled = false;
				}
			}
			else
			{
				this.labelName.enabled = true;
				this.labelName.text = this.HumanData.name;
				// A hero given by its data id alone has no record, so only its name shows.
				if (this.HumanInfo != null && this.HumanInfo.cur_powerup > 0)
					labelName.text = "[e8b630]Lv. " + this.HumanInfo.cur_level + " [ffffff]" + this.HumanData.name + " [00ff00]+" + this.HumanInfo.cur_powerup;
				else if (this.HumanInfo != null)
					labelName.text = "[e8b630]Lv. " + this.HumanInfo.cur_level + " [ffffff]" + this.HumanData.name;
					

				// Every star is hidden before the grade chosen below turns some back on, so a
				// lower grade shown after a higher one leaves no stale stars; grades outside 1 to
				// 6 end with none shown.
				foreach (UISprite tempSprite in this.listStars)
				{
					tempSprite.enabled = false;
				}

				// Stars sit 20 units apart, centred on zero: grade n puts star i at 20*i -
				// 10*(n-1), so grade 4 gives -30, -10, 10, 30 and grade 1 gives a single star at
				// 0.
				if (this.HumanData.grade == 1)
				{
					this.listStars[0].enabled = true;
					this.listStars[0].transform.localPosition = new Vector3(0f, 0f, 0f);
				}
				else if (this.HumanData.grade == 2)
				{
					this.listStars[0].enabled = true;
					this.listStars[0].transform.localPosition = new Vector3(-10f, 0f, 0f);
					this.listStars[1].enabled = true;
					this.listStars[1].transform.localPosition = new Vector3(10f, 0f, 0f);
				}
				else if (this.HumanData.grade == 3)
				{
					this.listStars[0].enabled = true;
					this.listStars[0].transform.localPosition = new Vector3(-20f, 0f, 0f);
					this.listStars[1].enabled = true;
					this.listStars[1].transform.localPosition = new Vector3(0f, 0f, 0f);
					this.listStars[2].enabled = true;
					this.listStars[2].transform.localPosition = new Vector3(20f, 0f, 0f);
				}
				else if (this.HumanData.grade == 4)
				{
					this.listStars[0].enabled = true;
					this.listStars[0].transform.localPosition = new Vector3(-30f, 0f, 0f);
					this.listStars[1].enabled = true;
					this.listStars[1].transform.localPosition = new Vector3(-10f, 0f, 0f);
					this.listStars[2].enabled = true;
					this.listStars[2].transform.localPosition = new Vector3(10f, 0f, 0f);
					this.listStars[3].enabled = true;
					this.listStars[3].transform.localPosition = new Vector3(30f, 0f, 0f);
				}
				else if (this.HumanData.grade == 5)
				{
					this.listStars[0].enabled = true;
					this.listStars[0].transform.localPosition = new Vector3(-40f, 0f, 0f);
					this.listStars[1].enabled = true;
					this.listStars[1].transform.localPosition = new Vector3(-20f, 0f, 0f);
					this.listStars[2].enabled = true;
					this.listStars[2].transform.localPosition = new Vector3(-0f, 0f, 0f);
					this.listStars[3].enabled = true;
					this.listStars[3].transform.localPosition = new Vector3(20f, 0f, 0f);
					this.listStars[4].enabled = true;
					this.listStars[4].transform.localPosition = new Vector3(40f, 0f, 0f);
				}
				else if (this.HumanData.grade == 6)
				{
					this.listStars[0].enabled = true;
					this.listStars[0].transform.localPosition = new Vector3(-50f, 0f, 0f);
					this.listStars[1].enabled = true;
					this.listStars[1].transform.localPosition = new Vector3(-30f, 0f, 0f);
					this.listStars[2].enabled = true;
					this.listStars[2].transform.localPosition = new Vector3(-10f, 0f, 0f);
					this.listStars[3].enabled = true;
					this.listStars[3].transform.localPosition = new Vector3(10f, 0f, 0f);
					this.listStars[4].enabled = true;
					this.listStars[4].transform.localPosition = new Vector3(30f, 0f, 0f);
					this.listStars[5].enabled = true;
					this.listStars[5].transform.localPosition = new Vector3(50f, 0f, 0f);
				}
			}
		}

		get
		{
			return humanDataID;
		}
	}

	public SIDEFINE.HumanData HumanData
	{
		get
		{
			// Reads humanDataID, so it resolves whichever id was last set, whether directly or
			// through HumanInfoID.
			return (SIDEFINE.HumanData) SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, this.humanDataID);
		}
	}
}
