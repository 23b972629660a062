/*
 * Drives a status bar that shows the player's three team slots and the enemy's three battle slots,
 * each with an icon, a level label, grade stars and selected or disabled overlays. Awake first
 * binds the level labels, info labels and star sprites by child name through OnGetChildObject. It
 * then fills levels and stars from the SIINFO singleton: UserInfo team slots for the player,
 * CurrentBattleEnemyList for the enemy. ResetSlots sets icons and overlays from
 * DominationManager's current humans and defeated-enemy count. The binding step must run before
 * any star list is indexed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStatusBar : MonoBehaviour
{
	/// <summary>
	/// Icon for own slot 1. The Disable and Selected sprites after it are overlays that CheckMe
	/// switches on and off; slots 2 and 3 follow the same pattern.
	/// </summary>
	public UISprite spriteMySlot1;
	public UISprite spriteMySlot1Disable;
	public UISprite spriteMySlot1Selected;
	
	public UISprite spriteMySlot2;
	public UISprite spriteMySlot2Disable;
	public UISprite spriteMySlot2Selected;
	
	public UISprite spriteMySlot3;
	public UISprite spriteMySlot3Disable;
	public UISprite spriteMySlot3Selected;
	
	/// <summary>
	/// Icon for enemy slot 1 with its overlays, set by CheckEnemy. When the slot has no enemy,
	/// CheckEnemy deactivates this sprite's whole GameObject instead of blanking it.
	/// </summary>
	public UISprite spriteEnemySlot1;
	public UISprite spriteEnemySlot1Disable;
	public UISprite spriteEnemySlot1Selected;
	
	public UISprite spriteEnemySlot2;
	public UISprite spriteEnemySlot2Disable;
	public UISprite spriteEnemySlot2Selected;
	
	public UISprite spriteEnemySlot3;
	public UISprite spriteEnemySlot3Disable;
	public UISprite spriteEnemySlot3Selected;
	
	/// <summary>
	/// Reassigned in OnGetChildObject from the child with the matching name, so a child of that
	/// name overrides whatever the inspector held.
	/// </summary>
	public UILabel labelEnemySlot01Lv;
	public UILabel labelEnemySlot02Lv;
	public UILabel labelEnemySlot03Lv;
	
	public UILabel labelMySlot01Lv;
	public UILabel labelMySlot02Lv;
	public UILabel labelMySlot03Lv;
	
	/// <summary>
	/// Both info labels are only ever cleared in this class.
	/// </summary>
	public UILabel enemyInfo;
	public UILabel myInfo;
	
	/// <summary>
	/// Each list starts empty and is appended to in OnGetChildObject. Element j is the (j+1)-th
	/// star switched on for a grade, so a grade of g lights elements 0 to g-1.
	/// </summary>
	public List<UISprite> spriteEnemySlot01Stars = new List<UISprite>();
	public List<UISprite> spriteEnemySlot02Stars = new List<UISprite>();
	public List<UISprite> spriteEnemySlot03Stars = new List<UISprite>();
	public List<UISprite> spriteMySlot01Stars = new List<UISprite>();
	public List<UISprite> spriteMySlot02Stars = new List<UISprite>();
	public List<UISprite> spriteMySlot03Stars = new List<UISprite>();
	
	public void SetMyGradeLv()
	{
		Debug.Log( "SetMyGradeLv" );
		// An id above zero marks the slot as occupied. CheckMe instead treats any nonzero id as
		// occupied, so the two methods differ for negative ids.
		if (SIINFO.Instance.UserInfo.team_slot_0 > 0) {
			labelMySlot01Lv.enabled = true;
			// The level comes from the per-user HumanInfo record, while the grade comes from the
			// HumanData record reached through its human_id.
			labelMySlot01Lv.text = "Lv. " + ((SIDEFINE.HumanInfo)SIINFO.Instance.GetData (SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_0)).cur_level.ToString();
			SIDEFINE.HumanInfo humanInfo = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_0);
			SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);
			int grade = humanData.grade;
			// All stars are turned off before the first grade of them are turned on, so a lower
			// grade left by an earlier call does not keep extra stars lit. For example, grade 3
			// leaves elements 0 to 2 on and 3 to 5 off.
			foreach (UISprite item in spriteMySlot01Stars) {
				item.enabled = false;
			}
			// The grade must not exceed the number of stars bound for this slot, at most six by
			// name, or the index goes out of range.
			for (int j = 0; j < grade; j++) {
				spriteMySlot01Stars[j].enabled = true;
			}
		} else {
			// An empty slot hides its level label and every star.
			labelMySlot01Lv.enabled = false;
			foreach (UISprite item in spriteMySlot01Stars) {
				item.enabled = false;
			}
		}
		
		// Slot 2 repeats the slot 1 steps using team_slot_1 and its own label and star list.
		if (SIINFO.Instance.UserInfo.team_slot_1 > 0) {
			labelMySlot02Lv.enabled = true;
			labelMySlot02Lv.text = "Lv. " + ((SIDEFINE.HumanInfo)SIINFO.Instance.GetData (SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_1)).cur_level.ToString();
			SIDEFINE.HumanInfo humanInfo = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_1);
			SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);
			int grade = humanData.grade;
			foreach (UISprite item in spriteMySlot02Stars) {
				item.enabled = false;
			}
			for (int j = 0; j < grade; j++) {
				spriteMySlot02Stars[j].enabled = true;
			}
		} else {
			labelMySlot02Lv.enabled = false;
			foreach (UISprite item in spriteMySlot02Stars) {
				item.enabled = false;
			}
		}
		
		// Slot 3 repeats the same steps using team_slot_2.
		if (SIINFO.Instance.UserInfo.team_slot_2 > 0) {
			labelMySlot03Lv.enabled = true;
			labelMySlot03Lv.text = "Lv. " + ((SIDEFINE.HumanInfo)SIINFO.Instance.GetData (SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_2)).cur_level.ToString();
			SIDEFINE.HumanInfo humanInfo = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_2);
			SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);
			int grade = humanData.grade;
			foreach (UISprite item in spriteMySlot03Stars) {
				item.enabled = false;
			}
			for (int j = 0; j < grade; j++) {
				spriteMySlot03Stars[j].enabled = true;
			}
		} else {
			labelMySlot03Lv.enabled = false;
			foreach (UISprite item in spriteMySlot03Stars) {
				item.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Enemy slots are filled in list order. A slot with no enemy entry gets a blank level; its
	/// stars are left as they were.
	/// </summary>
	public void SetEnemyGradeLv()
	{
		// One grade variable is shared by all three slots, but each block reassigns it before use.
		int grade = 0;
		// All three labels are blanked up front, so only the slots that the list count reaches get
		// a level.
		labelEnemySlot01Lv.text = string.Empty;
		labelEnemySlot02Lv.text = string.Empty;
		labelEnemySlot03Lv.text = string.Empty;
		// Slots map to list positions 0, 1 and 2. A list of two entries fills slots 1 and 2 and
		// leaves slot 3 blank.
		if (SIINFO.Instance.CurrentBattleEnemyList.Count >= 1) {
			labelEnemySlot01Lv.text = "Lv. " + SIINFO.Instance.CurrentBattleEnemyList[0].human_level.ToString();
			grade = ((SIDEFINE.HumanData)SIINFO.Instance.GetData (SIINFO.EDataType.HumanData, SIINFO.Instance.CurrentBattleEnemyList[0].human_id)).grade;
			foreach (UISprite item in spriteEnemySlot01Stars) {
				item.enabled = false;
			}
			// As with own slots, the grade must not exceed the bound star count for that slot.
			for (int j = 0; j < grade; j++) {
				spriteEnemySlot01Stars[j].enabled = true;
			}
		}
		
		if (SIINFO.Instance.CurrentBattleEnemyList.Count >= 2) {
			labelEnemySlot02Lv.text = "Lv. " + SIINFO.Instance.CurrentBattleEnemyList[1].human_level.ToString();
			grade = ((SIDEFINE.HumanData)SIINFO.Instance.GetData (SIINFO.EDataType.HumanData, SIINFO.Instance.CurrentBattleEnemyList[1].human_id)).grade;
			foreach (UISprite item in spriteEnemySlot02Stars) {
				item.enabled = false;
			}
			for (int j = 0; j < grade; j++) {
				spriteEnemySlot02Stars[j].enabled = true;
			}
		}
		
		if (SIINFO.Instance.CurrentBattleEnemyList.Count >= 3) {
			labelEnemySlot03Lv.text = "Lv. " + SIINFO.Instance.CurrentBattleEnemyList[2].human_level.ToString();
			grade = ((SIDEFINE.HumanData)SIINFO.Instance.GetData (SIINFO.EDataType.HumanData, SIINFO.Instance.CurrentBattleEnemyList[2].human_id)).grade;
			foreach (UISprite item in spriteEnemySlot03Stars) {
				item.enabled = false;
			}
			for (int j = 0; j < grade; j++) {
				spriteEnemySlot03Stars[j].enabled = true;
			}
		}
	}
	
	private void CheckMe()
	{
		SIDEFINE.HumanInfo humanInfo = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, DominationManager.Instance.HumanMe.InfoID);
		SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanInfo.human_id);

		int attack = humanData.attack;
		attack += (int)(attack * (0.04+(humanData.grade / 100f)) * DominationManager.Instance.HumanMe.Level);
		attack += (int)(attack * DominationManager.Instance.HumanMe.Powerup * 0.05f);
		
		int health = humanData.health;
		health += (int)(health * (0.04+(humanData.grade / 100f)) * DominationManager.Instance.HumanMe.Level);
		health += (int)(health * DominationManager.Instance.HumanMe.Powerup * 0.05f);
		
		int defense = humanData.defense;
		defense += (int)(defense * (0.04+(humanData.grade / 100f)) * DominationManager.Instance.HumanMe.Level);
		defense += (int)(defense * DominationManager.Instance.HumanMe.Powerup * 0.05f);
		
		// The label is only cleared here; nothing in this class writes text to it.
		myInfo.text = string.Empty;
		
		//각 아군슬롯의 아이콘 표시 처리.
		if (SIINFO.Instance.UserInfo.team_slot_0 != 0) {
			// An occupied slot shows the HumanData asset_name as its sprite in the HumanIcons
			// atlas.
			SIDEFINE.HumanInfo info = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_0);
			SIDEFINE.HumanData data = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, info.human_id);
			spriteMySlot1.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.HumanIcons);
			spriteMySlot1.spriteName = data.asset_name;
		} else {
			// An empty slot still uses the HumanIcons atlas but shows the sprite named "nothing".
			spriteMySlot1.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.HumanIcons);
			spriteMySlot1.spriteName = "nothing";
		}
		
		if (SIINFO.Instance.UserInfo.team_slot_1 != 0) {
			SIDEFINE.HumanInfo info = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_1);
			SIDEFINE.HumanData data = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, info.human_id);
			spriteMySlot2.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.HumanIcons);
			spriteMySlot2.spriteName = data.asset_name;
		} else {
			spriteMySlot2.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.HumanIcons);
			spriteMySlot2.spriteName = "nothing";
		}
		
		if (SIINFO.Instance.UserInfo.team_slot_2 != 0) {
			SIDEFINE.HumanInfo info = (SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, SIINFO.Instance.UserInfo.team_slot_2);
			SIDEFINE.HumanData data = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, info.human_id);
			spriteMySlot3.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.HumanIcons);
			spriteMySlot3.spriteName = data.asset_name;
		} else {
			spriteMySlot3.atlas = SIATLAS.Instance.GetAtlas(SIATLAS.EAtlas.HumanIcons);
			spriteMySlot3.spriteName = "nothing";
		}
		
		//각 아군슬롯의 상태 표시 처리.
		spriteMySlot1Disable.enabled = false;
		// Every overlay is cleared first, so each branch below only has to switch on what it
		// needs.
		spriteMySlot1Selected.enabled = false;
		spriteMySlot2Disable.enabled = false;
		spriteMySlot2Selected.enabled = false;
		spriteMySlot3Disable.enabled = false;
		spriteMySlot3Selected.enabled = false;
		
		// The slot holding the current fighter is the one whose id equals HumanMe.InfoID. The
		// else-if chain means only the first matching slot is treated as current.
		if (SIINFO.Instance.UserInfo.team_slot_0 == DominationManager.Instance.HumanMe.InfoID) {
			spriteMySlot1Selected.enabled = true;
			spriteMySlot1Disable.enabled = false;
			
			// A dead current fighter shows Disable instead of Selected.
			if (SIINFO.Instance.UserInfo.dead_slot_0 == true) {
				spriteMySlot1Selected.enabled = false;
				spriteMySlot1Disable.enabled = true;
			} else {
				spriteMySlot1Selected.enabled = true;
			}
			
			spriteMySlot2Disable.enabled = false;
			spriteMySlot2Selected.enabled = false;
			spriteMySlot3Disable.enabled = false;
			spriteMySlot3Selected.enabled = false;
			
		} else if (SIINFO.Instance.UserInfo.team_slot_1 == DominationManager.Instance.HumanMe.InfoID) {
			spriteMySlot2Selected.enabled = true;
			spriteMySlot2Disable.enabled = false;
			
			if (SIINFO.Instance.UserInfo.dead_slot_1 == true) {
				spriteMySlot2Selected.enabled = false;
				spriteMySlot2Disable.enabled = true;
			} else {
				spriteMySlot2Selected.enabled = true;
			}
			
			// When the current fighter is in slot 2, slot 1 is shown disabled and slot 3 is left
			// clear. When it is in slot 3, both earlier slots are disabled.
			spriteMySlot1Disable.enabled = true;
			spriteMySlot1Selected.enabled = false;
			spriteMySlot3Disable.enabled = false;
			spriteMySlot3Selected.enabled = false;
		} else if (SIINFO.Instance.UserInfo.team_slot_2 == DominationManager.Instance.HumanMe.InfoID) {
			spriteMySlot3Selected.enabled = true;
			spriteMySlot3Disable.enabled = false;
			
			if (SIINFO.Instance.UserInfo.dead_slot_2 == true) {
				spriteMySlot3Selected.enabled = false;
				spriteMySlot3Disable.enabled = true;
			} else {
				spriteMySlot3Selected.enabled = true;
			}
			
			spriteMySlot1Disable.enabled = true;
			spriteMySlot1Selected.enabled = false;
			spriteMySlot2Disable.enabled = true;
			spriteMySlot2Selected.enabled = false;
		} else {
			// When no slot holds the current fighter, every occupied slot shows Disable and every
			// empty slot shows no overlay.
			if (SIINFO.Instance.UserInfo.team_slot_0 != 0) {
				spriteMySlot1Disable.enabled = true;
				spriteMySlot1Selected.enabled = false;
			} else {
				spriteMySlot1Disable.enabled = false;
				spriteMySlot1Selected.enabled = false;
			}
			
			if (SIINFO.Instance.UserInfo.team_slot_1 != 0) {
				spriteMySlot2Disable.enabled = true;
				spriteMySlot2Selected.enabled = false;
			} else {
				spriteMySlot2Disable.enabled = false;
				spriteMySlot2Selected.enabled = false;
			}
			
			if (SIINFO.Instance.UserInfo.team_slot_2 != 0) {
				spriteMySlot3Disable.enabled = true;
				spriteMySlot3Selected.enabled = false;
			} else {
				spriteMySlot3Disable.enabled = false;
				spriteMySlot3Selected.enabled = false;
			}
		}
	}
	
	private void CheckEnemy()
	{
		SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, DominationManager.Instance.HumanEnemy.DataID);
		int attack = humanData.attack;
		attack += (int)(attack * (0.04+(humanData.grade / 100f)) * DominationManager.Instance.HumanEnemy.Level);
		
		int health = humanData.health;
		health += (int)(health * (0.04+(humanData.grade / 100f)) * DominationManager.Instance.HumanEnemy.Level);
		
		int defense = humanData.defense;
		defense += (int)(defense * (0.04+(humanData.grade / 100f)) * DominationManager.Instance.HumanEnemy.Level);
		
		// The label is only cleared here; nothing in this class writes text to it.
		enemyInfo.text = string.Empty;

		// A slot needs both a list entry and a nonzero human_id before it gets an icon.
		if (SIINFO.Instance.CurrentBattleEnemyList.Count >= 1 && SIINFO.Instance.CurrentBattleEnemyList [0].human_id != 0) {
			SIDEFINE.HumanData data = (SIDEFINE.HumanData)SIINFO.Instance.GetData (SIINFO.EDataType.HumanData, SIINFO.Instance.CurrentBattleEnemyList [0].human_id);
			spriteEnemySlot1.atlas = SIATLAS.Instance.GetAtlas (SIATLAS.EAtlas.HumanIcons);
			spriteEnemySlot1.spriteName = data.asset_name;
		} else {
			// The slot is hidden by deactivating its GameObject. This method never calls
			// SetActive(true), so a later call that finds a filled slot sets the icon on an object
			// that is still inactive.
			spriteEnemySlot1.gameObject.SetActive (false);
		}

		if (SIINFO.Instance.CurrentBattleEnemyList.Count >= 2 && SIINFO.Instance.CurrentBattleEnemyList [1].human_id != 0) {
			SIDEFINE.HumanData data = (SIDEFINE.HumanData)SIINFO.Instance.GetData (SIINFO.EDataType.HumanData, SIINFO.Instance.CurrentBattleEnemyList [1].human_id);
			spriteEnemySlot2.atlas = SIATLAS.Instance.GetAtlas (SIATLAS.EAtlas.HumanIcons);
			spriteEnemySlot2.spriteName = data.asset_name;
		} else {
			spriteEnemySlot2.gameObject.SetActive (false);
		}

		if (SIINFO.Instance.CurrentBattleEnemyList.Count >= 3 && SIINFO.Instance.CurrentBattleEnemyList [2].human_id != 0) {
			SIDEFINE.HumanData data = (SIDEFINE.HumanData)SIINFO.Instance.GetData (SIINFO.EDataType.HumanData, SIINFO.Instance.CurrentBattleEnemyList [2].human_id);
			spriteEnemySlot3.atlas = SIATLAS.Instance.GetAtlas (SIATLAS.EAtlas.HumanIcons);
			spriteEnemySlot3.spriteName = data.asset_name;
		} else {
			spriteEnemySlot3.gameObject.SetActive (false);
		}

		// The defeated count N disables the first N enemy slots and selects slot N+1. For example,
		// N = 2 disables slots 1 and 2 and selects slot 3, and N = 3 disables all three with none
		// selected. Any other value leaves every enemy overlay as it was.
		if (DominationManager.Instance.DefeatedEnemyNum == 0) {
			spriteEnemySlot1Disable.enabled = false;
			spriteEnemySlot2Disable.enabled = false;
			spriteEnemySlot3Disable.enabled = false;
			
			spriteEnemySlot1Selected.enabled = true;
			spriteEnemySlot2Selected.enabled = false;
			spriteEnemySlot3Selected.enabled = false;
		} else if (DominationManager.Instance.DefeatedEnemyNum == 1) {
			spriteEnemySlot1Disable.enabled = true;
			spriteEnemySlot2Disable.enabled = false;
			spriteEnemySlot3Disable.enabled = false;
			
			spriteEnemySlot1Selected.enabled = false;
			spriteEnemySlot2Selected.enabled = true;
			spriteEnemySlot3Selected.enabled = false;
		} else if (DominationManager.Instance.DefeatedEnemyNum == 2) {
			spriteEnemySlot1Disable.enabled = true;
			spriteEnemySlot2Disable.enabled = true;
			spriteEnemySlot3Disable.enabled = false;
			
			spriteEnemySlot1Selected.enabled = false;
			spriteEnemySlot2Selected.enabled = false;
			spriteEnemySlot3Selected.enabled = true;
		} else if (DominationManager.Instance.DefeatedEnemyNum == 3) {
			spriteEnemySlot1Disable.enabled = true;
			spriteEnemySlot2Disable.enabled = true;
			spriteEnemySlot3Disable.enabled = true;
			
			spriteEnemySlot1Selected.enabled = false;
			spriteEnemySlot2Selected.enabled = false;
			spriteEnemySlot3Selected.enabled = false;
		}
	}
	
	/// <summary>
	/// Refreshes only icons and overlays. Levels and stars change only through SetMyGradeLv and
	/// SetEnemyGradeLv.
	/// </summary>
	public void ResetSlots()
	{
		CheckMe();
		CheckEnemy();
	}
	
	/// <summary>
	/// Binds labels and star sprites to fields by exact child name. Names that match no case are
	/// ignored.
	/// </summary>
	private void OnGetChildObject(GameObject obj)
    {
        // With the default argument, GetComponentsInChildren returns obj's own Transform plus
        // those of active descendants, so inactive children are not bound. The stars are appended
        // in the order this array returns them, not sorted by the number in their names.
        Transform[] trArray = obj.GetComponentsInChildren<Transform>();
 
        foreach (Transform tr in trArray)
        {
			switch (tr.name)
			{
				case "EnemySlot01Lv":
					labelEnemySlot01Lv = tr.GetComponent<UILabel>();
				break;
			
				case "EnemySlot02Lv":
					labelEnemySlot02Lv = tr.GetComponent<UILabel>();
				break;
				
				case "EnemySlot03Lv":
					labelEnemySlot03Lv = tr.GetComponent<UILabel>();
				break;
				
				case "MySlot01Lv":
					labelMySlot01Lv = tr.GetComponent<UILabel>();
				break;
				
				case "MySlot02Lv":
					labelMySlot02Lv = tr.GetComponent<UILabel>();
				break;
				
				case "MySlot03Lv":
					labelMySlot03Lv = tr.GetComponent<UILabel>();
				break;
				
				// Each star list grows on every call, so binding more than once would add the same
				// sprites again.
				case "EnemySlot01Star01":
				case "EnemySlot01Star02":
				case "EnemySlot01Star03":
				case "EnemySlot01Star04":
				case "EnemySlot01Star05":
				case "EnemySlot01Star06":
					spriteEnemySlot01Stars.Add(tr.GetComponent<UISprite>());
				break;
				
				case "EnemySlot02Star01":
				case "EnemySlot02Star02":
				case "EnemySlot02Star03":
				case "EnemySlot02Star04":
				case "EnemySlot02Star05":
				case "EnemySlot02Star06":
					spriteEnemySlot02Stars.Add(tr.GetComponent<UISprite>());
				break;
				
				case "EnemySlot03Star01":
				case "EnemySlot03Star02":
				case "EnemySlot03Star03":
				case "EnemySlot03Star04":
				case "EnemySlot03Star05":
				case "EnemySlot03Star06":
					spriteEnemySlot03Stars.Add(tr.GetComponent<UISprite>());
				break;
				
				case "MySlot01Star01":
				case "MySlot01Star02":
				case "MySlot01Star03":
				case "MySlot01Star04":
				case "MySlot01Star05":
				case "MySlot01Star06":
					spriteMySlot01Stars.Add(tr.GetComponent<UISprite>());
				break;
				
				case "MySlot02Star01":
				case "MySlot02Star02":
				case "MySlot02Star03":
				case "MySlot02Star04":
				case "MySlot02Star05":
				case "MySlot02Star06":
					spriteMySlot02Stars.Add(tr.GetComponent<UISprite>());
				break;
				
				case "MySlot03Star01":
				case "MySlot03Star02":
				case "MySlot03Star03":
				case "MySlot03Star04":
				case "MySlot03Star05":
				case "MySlot03Star06":
					spriteMySlot03Stars.Add(tr.GetComponent<UISprite>());
				break;
				
				// A name with no matching UILabel would leave the field null, and the later .text
				// writes would then fail.
				case "EnemyInfo":
					enemyInfo = tr.GetComponent<UILabel>();
				break;
				
				case "MyInfo":
					myInfo = tr.GetComponent<UILabel>();
				break;
			}
        }
    }
	
	// Use this for initialization
	void Awake () {
		// Awake runs before Start, so SIINFO's user and enemy data must already be loaded when
		// this object wakes.
		Debug.Log( "Awake" );
		// Binding has to come first because the two grade methods below index the star lists and
		// write to the level labels it fills.
		OnGetChildObject(gameObject);
		
		SetMyGradeLv();
		SetEnemyGradeLv();
	}
	
	private void Star()
	{
	}
}
