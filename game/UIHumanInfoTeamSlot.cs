/*
 * Shows one team member in a numbered team slot. Assigning HumanInfoID looks up that record and
 * copies its human_id into HumanDataID, whose setter redraws the icon and grade stars from the
 * HumanData record. A value of -1 at either step, or a HumanInfo lookup that returns null, clears
 * the slot instead. Start picks the slot-number sprite from eSlotNumber, and a click passes the
 * slot up to ancestors as OnClickTeamSlot.
 */
using UnityEngine;
using System.Collections.Generic;

using static SIDEFINE;

public class UIHumanInfoTeamSlot : MonoBehaviour
{
	/// <summary>
	/// Start maps each of these values to its own number sprite.
	/// </summary>
	public enum ESlotNumber
	{
		Slot1,
		Slot2,
		Slot3,
	}
	public UISprite spriteIcon;
	public UISprite spriteMastered;
	public UISprite spriteNumber;
	public UISprite spriteSelect;
	public ESlotNumber eSlotNumber;
	/// <summary>
	/// Star sprites in grade order; grade N lights the first N entries, so grade 6 needs at least
	/// six entries here.
	/// </summary>
	public List<UISprite> listStars = new List<UISprite>();
	/// <summary>
	/// -1 marks an empty slot; both IDs start empty until a setter is called.
	/// </summary>
	private int humanInfoID = -1;
	private int humanDataID = -1;
	
	public int HumanInfoID {
		get { return humanInfoID;  }
		set { 
			// Stored before the checks because the HumanInfo getter looks the record up by this
			// field.
			humanInfoID = value;
			
			if(humanInfoID == -1)
			{
				HumanDataID = -1;
			}
			else if(HumanInfo == null)
			{
				// Clears the slot like an empty one.
				HumanDataID = -1;
			}
			else
			{
				// Handing the record's human_id on runs the HumanDataID setter, which redraws the
				// icon and stars.
				HumanDataID  = HumanInfo.human_id;
			}
		}
	}
	
	public HumanInfo HumanInfo
	{
		// Looks the record up again on every read, so it always follows the current humanInfoID.
		get { return (HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, humanInfoID);  }    
	}
	
	public int HumanDataID {
		get { return humanDataID;  }
		set { 
			humanDataID = value;
			
			// -1 resets the slot: icon set to the "nothing" sprite, mastered and select markers
			// hidden, no stars.
			if(humanDataID == -1)
			{
				spriteIcon.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.HumanIcons);
				spriteIcon.spriteName = "nothing";  
				
				spriteMastered.enabled = false;
				spriteSelect.enabled = false;
				
				foreach(UISprite sprite in listStars)
				{
					sprite.enabled = false;
				}
			}
			else
			{				
				spriteIcon.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.HumanIcons);
				spriteIcon.spriteName = HumanData.asset_name;
				
				// Hides every star first so a lower grade does not keep stars left over from an
				// earlier, higher grade.
				foreach(UISprite sprite in listStars)
				{
					sprite.enabled = false;
				}
				// Stars sit 35 units apart on local x. Odd counts centre on 0 (grade 3: -35, 0,
				// 35). Even counts put the middle pair at -20 and 15. A grade outside 1–6 leaves
				// all stars hidden.
				if(HumanData.grade == 1)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(0f, 0f, 0f);
				}
				else if(HumanData.grade == 2)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-20f, 0f, 0f);
					
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(15f, 0f, 0f);
				}
				else if(HumanData.grade == 3)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-35f, 0f, 0f);
					
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(0f, 0f, 0f);
					
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(35f, 0f, 0f);
				}
				else if(HumanData.grade == 4)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-55f, 0f, 0f);
					
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(-20f, 0f, 0f);
					
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(15f, 0f, 0f);
					
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(50f, 0f, 0f);
				}
				else if(HumanData.grade == 5)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-70f, 0f, 0f);
					
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(-35f, 0f, 0f);
					
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(0f, 0f, 0f);
					
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(35f, 0f, 0f);
					
					listStars[4].enabled = true;
					listStars[4].transform.localPosition = new Vector3(70f, 0f, 0f);
				}
				else if(HumanData.grade == 6)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-90f, 0f, 0f);
					
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(-55f, 0f, 0f);
										
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(-20f, 0f, 0f);
					
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(15f, 0f, 0f);
					
					listStars[4].enabled = true;
					listStars[4].transform.localPosition = new Vector3(50f, 0f, 0f);
					
					listStars[5].enabled = true;
					listStars[5].transform.localPosition = new Vector3(85f, 0f, 0f);
				}
			}
		}
	}
	
	public HumanData HumanData
	{
		get { return (HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanDataID);  }    
	}
		
	void Start() 
	{
		// Only the sprite name changes; the atlas stays whatever spriteNumber already has.
		if(eSlotNumber == ESlotNumber.Slot1)
			spriteNumber.spriteName = "UI_Avatar_choice_01";
		else if(eSlotNumber == ESlotNumber.Slot2)
			spriteNumber.spriteName = "UI_Avatar_choice_02";
		else if(eSlotNumber == ESlotNumber.Slot3)
			spriteNumber.spriteName = "UI_Avatar_choice_03";
	}

	void OnClick()
	{
		// Calls OnClickTeamSlot with this slot on this object and its ancestors;
		// DontRequireReceiver avoids an error when none handles it.
		SendMessageUpwards("OnClickTeamSlot", this, SendMessageOptions.DontRequireReceiver);
	}	
}
