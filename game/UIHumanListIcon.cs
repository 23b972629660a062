/*
 * Shows one owned human as an icon in a list. Setting HumanInfoID looks up that record and passes
 * its human_id to HumanDataID. That setter then redraws the icon, grade stars, level label and
 * power-up label, reading both records. Clicks go up to ancestors as OnClickPanel unless
 * spriteSelect is showing.
 */
using UnityEngine;
using System.Collections.Generic;

using static SIDEFINE;

public class UIHumanListIcon : MonoBehaviour
{
	public UISprite spriteMastered;
	public UISprite spriteTeamMemberIndex;
	public UISprite spriteIcon;
	public UISprite spriteSelected;
	public UISprite spriteSelect;
	public UISprite spriteDisabled;
	public UILabel labelLevel;
	public UILabel labelGrade;
	/// <summary>
	/// Grade N lights the first N entries, so grade 6 needs at least six sprites here.
	/// </summary>
	public List<UISprite> listStars = new List<UISprite>();
	
	public int teamSlotIndex = -1;

	private int humanInfoID = -1;
	private int humanDataID = -1;
	
	public int HumanInfoID {
		get { return humanInfoID;  }
		set { 
			humanInfoID = value;
			
			// humanInfoID must be stored first because the HumanInfo getter looks up by it. This
			// call then redraws the whole icon.
			HumanDataID  = HumanInfo.human_id;
		}
	}
	
	public HumanInfo HumanInfo
	{
		get { return (HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, humanInfoID);  }    
	}
	
	public int HumanDataID {
		get { return humanDataID;  }
		set { 
			humanDataID = value;
			
			spriteIcon.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.HumanIcons);
			spriteIcon.spriteName = HumanData.asset_name;
			
			// Hides all stars first so a lower grade leaves none of an earlier grade's stars
			// visible.
			foreach(UISprite sprite in listStars)
			{
				sprite.enabled = false;
			}
			// Same spacing as the team slot's stars, 35 units apart, but raised to y = 40. For
			// example, grade 2 puts stars at (-20, 40) and (15, 40). A grade outside 1–6 shows no
			// stars.
			if(HumanData.grade == 1)
			{
				listStars[0].enabled = true;
				listStars[0].transform.localPosition = new Vector3(0f, 40f, 0f);
			}
			else if(HumanData.grade == 2)
			{
				listStars[0].enabled = true;
				listStars[0].transform.localPosition = new Vector3(-20f, 40f, 0f);
				
				listStars[1].enabled = true;
				listStars[1].transform.localPosition = new Vector3(15f, 40f, 0f);
			}
			else if(HumanData.grade == 3)
			{
				listStars[0].enabled = true;
				listStars[0].transform.localPosition = new Vector3(-35f, 40f, 0f);
				
				listStars[1].enabled = true;
				listStars[1].transform.localPosition = new Vector3(0f, 40f, 0f);
				
				listStars[2].enabled = true;
				listStars[2].transform.localPosition = new Vector3(35f, 40f, 0f);
			}
			else if(HumanData.grade == 4)
			{
				listStars[0].enabled = true;
				listStars[0].transform.localPosition = new Vector3(-55f, 40f, 0f);
				
				listStars[1].enabled = true;
				listStars[1].transform.localPosition = new Vector3(-20f, 40f, 0f);
				
				listStars[2].enabled = true;
				listStars[2].transform.localPosition = new Vector3(15f, 40f, 0f);
				
				listStars[3].enabled = true;
				listStars[3].transform.localPosition = new Vector3(50f, 40f, 0f);
			}
			else if(HumanData.grade == 5)
			{
				listStars[0].enabled = true;
				listStars[0].transform.localPosition = new Vector3(-70f, 40f, 0f);
				
				listStars[1].enabled = true;
				listStars[1].transform.localPosition = new Vector3(-35f, 40f, 0f);
				
				listStars[2].enabled = true;
				listStars[2].transform.localPosition = new Vector3(0f, 40f, 0f);
				
				listStars[3].enabled = true;
				listStars[3].transform.localPosition = new Vector3(35f, 40f, 0f);
				
				listStars[4].enabled = true;
				listStars[4].transform.localPosition = new Vector3(70f, 40f, 0f);
			}
			else if(HumanData.grade == 6)
			{
				listStars[0].enabled = true;
				listStars[0].transform.localPosition = new Vector3(-90f, 40f, 0f);
				
				listStars[1].enabled = true;
				listStars[1].transform.localPosition = new Vector3(-55f, 40f, 0f);
									
				listStars[2].enabled = true;
				listStars[2].transform.localPosition = new Vector3(-20f, 40f, 0f);
				
				listStars[3].enabled = true;
				listStars[3].transform.localPosition = new Vector3(15f, 40f, 0f);
				
				listStars[4].enabled = true;
				listStars[4].transform.localPosition = new Vector3(50f, 40f, 0f);
				
				listStars[5].enabled = true;
				listStars[5].transform.localPosition = new Vector3(85f, 40f, 0f);
			}
			// Level and power-up come from the HumanInfo record, while icon and stars come from
			// HumanData.
			labelLevel.text = "Lv." + HumanInfo.cur_level.ToString();
			// [00ff00] is an NGUI colour tag that draws the text green; for example, cur_powerup 3
			// shows a green "+3".
			labelGrade.text = "[00ff00]+" + HumanInfo.cur_powerup.ToString();
			
			// Zero or negative power-up hides the label, so only a bonus of +1 or more appears.
			if(HumanInfo.cur_powerup <= 0)
				labelGrade.enabled = false;
			else
				labelGrade.enabled = true;
		}
	}
	
	public HumanData HumanData
	{
		get { return (HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanDataID);  }    
	}
		
	void OnClick()
	{
		// While spriteSelect is showing, clicks are ignored and no message is sent.
		if(spriteSelect.enabled)
			return;

		// Passes this icon to OnClickPanel on this object or any ancestor, with no error if none
		// handles it.
		SendMessageUpwards("OnClickPanel", this, SendMessageOptions.DontRequireReceiver);
	}	
}
