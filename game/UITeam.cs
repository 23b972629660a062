/*
 * Runs a team-management screen. It builds a five-column grid of icons from SIINFO's DictHumanInfo
 * and sorts it by level or grade. The user picks a character from the grid or from one of three
 * team slots, and the screen shows that character's stats, stars and a horse-and-rider 3D preview.
 * Equip, unequip and sell send server commands, and the replies come back through HandleResponse
 * to update SIINFO and redraw the screen. Sorting, icon badges and button states all read the
 * SIINFO team_slot_0..2 values, so they must stay in sync with the slot components. Awake must
 * bind child references by name before Start builds the grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class UITeam : MonoBehaviour, INetworkResponseListener 
{
	/// <summary>
	/// TeamSlot means the current pick came from one of the three slots and ListSlot means it came
	/// from the grid. The SelectHumanType setter uses this to decide whether Equip or UnEquip is
	/// clickable.
	/// </summary>
	public enum ESelectHumanType { TeamSlot, ListSlot };
	public enum ESortType { Level, Grade };
	
	public GameObject goIconPanelOwnedHumans;
	public GameObject	pivotOwnedHumanList;
	public UIScrollView scrollViewOwned;
	public UISprite 	spriteBtnPowerup;
	public UILabel		labelBtnPowerup;
	public UISprite 	spriteBtnEvolve;
	public UILabel		labelBtnEvolve;
	public UILabel		labelSortLeft;
	public UILabel		labelSortRight;
	public UILabel		labelBtnSell;
	public UILabel 		labelMsg;
	public GameObject goCenterMsg;
	public GameObject	goTeamSlotArrowList;
	public UILabel	labelAttackPower;
	public UILabel	labelDefensePower;
	public UILabel	labelHealth;
	public UILabel	labelExp;
	public UILabel	labelLevel;
	public UILabel	labelMaxPowerup;
	public GameObject goExpBarScale;
	public UISprite 	spriteBtnEquip;
	public UILabel		labelBtnEquip;
	public UISprite		spriteBtnUnEquip;
	public UILabel		labelBtnUnEquip;
	public GameObject	pivotPreview;
	public GameObject	goClipCamera;
	public UILabel	 labelHumanName;
	public GameObject goInfo;
	
	public List<UIHumanInfoTeamSlot> listTeamSlot = new List<UIHumanInfoTeamSlot>();
	public List<UISprite> listStars = new List<UISprite>();
	public List<UIHumanListIcon> listIcons = new List<UIHumanListIcon>();
	
	/// <summary>
	/// A value of -1 in either ID means nothing is selected. The HumanInfoID, HumanDataID and
	/// OnClickPanel paths all test against -1.
	/// </summary>
	private int humanInfoID = -1;
	private int humanDataID = -1;
	
	private ESortType sortType;
	private ESelectHumanType selectHumanType;
	
	private GameObject goHorse = null;
	private GameObject goHuman = null;	
	
	/// <summary>
	/// Acts only on "do_set_team_slot" and "do_sell_human" replies. Any other command leaves the
	/// screen as it is.
	/// </summary>
	void INetworkResponseListener.HandleResponse(INetworkResponse response)
	{
		int code = response.GetCODE();
		string cmd	= response.GetCMD();
		string msg 	= response.GetMSG();
		JsonData data = response.GetData() as JsonData;
		ENetworkResponseType valid = response.GetValid();

		switch(cmd)
		{
			case "do_set_team_slot":
			{
				SIUI.Instance.CloseWaitingTimer();
				// slot_type 0, 1 and 2 map to team_slot_0..2. The same value later indexes
				// listTeamSlot, so the list order must match the slot numbers.
				int slotType = (int)data["slot_type"];
				int infoID = (int)data["human_info_id"];
				if(slotType == 0)
					SIINFO.Instance.UserInfo.team_slot_0 = infoID;
				else if(slotType == 1)
					SIINFO.Instance.UserInfo.team_slot_1 = infoID;
				else if(slotType == 2)
					SIINFO.Instance.UserInfo.team_slot_2 = infoID;

				// A stored ID of 0 or less becomes -1 in the slot component, which is the
				// class-wide marker for an empty slot. For example, an unequip reply with
				// human_info_id 0 for slot 1 sets team_slot_1 to 0, and
				// listTeamSlot[1].HumanInfoID then becomes -1.
				if(SIINFO.Instance.UserInfo.team_slot_0 > 0)
					listTeamSlot[0].HumanInfoID = SIINFO.Instance.UserInfo.team_slot_0;
				else
					listTeamSlot[0].HumanInfoID = -1;
				if(SIINFO.Instance.UserInfo.team_slot_1 > 0)
					listTeamSlot[1].HumanInfoID = SIINFO.Instance.UserInfo.team_slot_1;
				else
					listTeamSlot[1].HumanInfoID = -1;
				if(SIINFO.Instance.UserInfo.team_slot_2 > 0)
					listTeamSlot[2].HumanInfoID = SIINFO.Instance.UserInfo.team_slot_2;
				else
					listTeamSlot[2].HumanInfoID = -1;
				
				// Re-sorting is needed because both comparers rank team members first, so a change
				// in membership moves icons in the grid.
				if(sortType == ESortType.Level)
					SortLevel();
				else if(sortType == ESortType.Grade)
					SortGrade();
				
				ResetMainHuman();

				// An infoID of 0 or less means a slot was just emptied, so selection moves to the
				// first slot that is still filled. Otherwise the slot that was just filled is
				// selected. The arrow list was switched off before the request was sent, so
				// OnClickTeamSlot takes its select branch here and does not send another request.
				if(infoID <= 0)
				{
					foreach(UIHumanInfoTeamSlot comp in listTeamSlot)
					{
						if(comp.HumanInfoID != -1)
						{
							OnClickTeamSlot(comp);
							break;
						}
					}
				}
				else
					OnClickTeamSlot(listTeamSlot[slotType]);
			} break;
			// Clears the selection, the preview models, the info panel, the name and the stars
			// before rebuilding. With humanInfoID at -1, GenerateOwnedHumans does not reselect any
			// icon.
			case "do_sell_human":
			{
				HumanInfoID = -1;
				HumanDataID = -1;
				DestroyImmediate(goHorse);
				DestroyImmediate(goHuman);				
				goInfo.SetActive(false);
				labelHumanName.text = string.Empty;
				
				foreach(UISprite star in listStars)
					star.enabled = false;
								
				SIUI.Instance.CloseWaitingTimer();
				int listID = (int)data["human_list_id"];
				// The sold entry is removed from DictHumanInfo under human_list_id before the grid
				// is rebuilt from that dictionary, so the sold icon does not come back. The gold
				// total is taken from the server reply.
				SIINFO.Instance.DictHumanInfo.Remove(listID);
				SIINFO.Instance.UserInfo.gold = (int)data["gold_amount"];
				if(SIUI.Instance)
					SIUI.Instance.TopMenuCoinOneShot (0.5f);	
				SIUI.Instance.TopMenuResetInfo();
				GenerateOwnedHumans();
			} break;
		}
	}
	
	/// <summary>
	/// The setter re-sorts and re-lays out the grid on every assignment, even when the value is
	/// unchanged. Assigning it is how other code forces a refresh.
	/// </summary>
	public ESortType SortType
	{
		get	{ return sortType;  }
		set
		{
			sortType = value;
			if(sortType == ESortType.Grade)
				SortGrade();
			else if(sortType == ESortType.Level)
				SortLevel();
		}
	}
	
	
			
	void OnClickExit()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume);
		SIUI.Instance.CloseUI(SIUI.EOpenUIType.Team);
	}

	void OnClickSortLeft()
	{
		SortType = ESortType.Level;
	}

	void OnClickSortRight()
	{
		SortType = ESortType.Grade;
	}

	/// <summary>
	/// Destroy is deferred by Unity to the end of the frame, but the list is emptied at once, so
	/// new icons can be added in the same frame.
	/// </summary>
	void ClearList()
	{
		foreach(UIHumanListIcon comp in listIcons)
			GameObject.Destroy (comp.gameObject);
		listIcons.Clear ();
	}
	
	/// <summary>
	/// The 0.1 s wait lets the deferred destroys and the new icon positions take effect before the
	/// scroll view recalculates its position.
	/// </summary>
	IEnumerator LateScrollBar()
	{
		yield return new WaitForSeconds(0.1f);
		scrollViewOwned.ResetPosition();
	}
	
	/// <summary>
	/// Creates one icon per owned entry on a 98 x 130 grid, five per row, starting at (65, -63).
	/// For example, the seventh icon (Count 6) gets column 1 and row 1, which places it at (163,
	/// -193). The later sort calls Reorder, which overwrites these positions.
	/// </summary>
	void GenerateOwnedHumans()
	{
		goIconPanelOwnedHumans.SetActive(true);
		ClearList();
		foreach(KeyValuePair<int, SIDEFINE.HumanInfo> pair in SIINFO.Instance.DictHumanInfo)
		{
			SIDEFINE.HumanInfo info = pair.Value;
			SIDEFINE.HumanData data = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, info.human_id);
			
			float x = (listIcons.Count % 5) * 98f;
			int row = listIcons.Count / 5;
			float y = row * 130.0f;
			GameObject go = Instantiate(Resources.Load("UI/UIHuman/UIHumanListIconTemplate")) as GameObject;
			go.transform.parent = pivotOwnedHumanList.transform;
			go.transform.localPosition = new Vector3(65.0f+x, -63.0f-y, 0.0f);
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = Vector3.one;
			
			UIHumanListIcon icon = go.GetComponent<UIHumanListIcon>();
			icon.HumanInfoID = info.id;
			listIcons.Add(icon);
		}
		// Rebuilding always returns the sort to Level, so a Grade sort chosen earlier is dropped.
		SortType = ESortType.Level;
		StartCoroutine(LateScrollBar());	
		// A selection that survives the rebuild is clicked again so its highlight and info panel
		// match the new icons.
		if(humanInfoID != -1)
			OnClickPanel();
	}

	/// <summary>
	/// Both comparers are built with desc true. The active sort label gets the highlight color and
	/// the other is grayed out.
	/// </summary>
	void SortLevel()
	{
		sortOnLevel s = new sortOnLevel(true);
		listIcons.Sort(s);
		labelSortLeft.color = new Color(248f/255f, 218f/255f, 140f/255f);
		labelSortRight.color = Color.gray;
		Reorder ();
	}

	void SortGrade()
	{
		sortOnGrade s = new sortOnGrade(true);
		listIcons.Sort(s);
		labelSortRight.color = new Color(248f/255f, 218f/255f, 140f/255f);
		labelSortLeft.color = Color.gray;
		Reorder ();
	}

	/// <summary>
	/// Uses the same grid formula as GenerateOwnedHumans, but with the icon's index after sorting.
	/// It then refreshes the team badges and the scroll position.
	/// </summary>
	void Reorder()
	{
		int i=0;
		foreach(UIHumanListIcon comp in listIcons)
		{
			float x = (i % 5) * 98f;
			int row = i / 5;
			float y = row * 130.0f;
			comp.gameObject.transform.localPosition = new Vector3(65.0f+x, -63.0f-y, 0.0f);			
			i++;			
		}		
		ResetMainHuman();
		StartCoroutine(LateScrollBar());
	}

	/// <summary>
	/// An icon whose ID matches a team slot gets the selected overlay and a badge numbered 01, 02
	/// or 03 for slots 0, 1 and 2, and its select highlight is turned off. All other icons have the
	/// overlay hidden. Icons with ID -1 are skipped and keep their current overlay.
	/// </summary>
	void ResetMainHuman()
	{
		foreach(UIHumanListIcon comp in listIcons)
		{
			if(comp.HumanInfoID != -1)
			{
				if(SIINFO.Instance.UserInfo.team_slot_0 == comp.HumanInfoID)
				{				
					comp.spriteSelected.gameObject.SetActive(true);
					comp.spriteTeamMemberIndex.spriteName = "UI_Avatar_choice_01";
					comp.spriteSelect.enabled = false;
				}
				else if(SIINFO.Instance.UserInfo.team_slot_1 == comp.HumanInfoID)
				{
					comp.spriteSelected.gameObject.SetActive(true);
					comp.spriteTeamMemberIndex.spriteName = "UI_Avatar_choice_02";
					comp.spriteSelect.enabled = false;
				}
				else if(SIINFO.Instance.UserInfo.team_slot_2 == comp.HumanInfoID)
				{
					comp.spriteSelected.gameObject.SetActive(true);
					comp.spriteTeamMemberIndex.spriteName = "UI_Avatar_choice_03";
					comp.spriteSelect.enabled = false;
				}
				else
				{
					comp.spriteSelected.gameObject.SetActive(false);
				}
			}
		}
	}

	public void ClearListSelect()
	{
		foreach(UIHumanListIcon comp in listIcons)
			comp.spriteSelect.enabled = false;
	}

	/// <summary>
	/// Switching to ListSlot first clears every highlight. HumanInfoID is set before HumanDataID
	/// because the HumanDataID setter reads HumanInfo for the level, exp and stats.
	/// </summary>
	void OnClickPanel(UIHumanListIcon panel)
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Avatar_Click, SIINFO.Instance.effectVolume);
		SelectHumanType = ESelectHumanType.ListSlot;
		HumanInfoID = panel.HumanInfoID;
		HumanDataID = panel.HumanDataID;
		// An icon whose overlay is inactive is not on the team, so it is simply highlighted. A
		// team member is passed to its slot instead, which moves the selection to that slot and
		// switches the mode to TeamSlot.
		if(!panel.spriteSelected.gameObject.activeSelf)
			panel.spriteSelect.enabled = true;
		else
		{
			if(panel.HumanInfoID != -1)
				OnTeamSlotSelect(panel.HumanInfoID);
		}
	}
	
	/// <summary>
	/// Finds the icon for the current humanInfoID and clicks it again. If no icon matches, nothing
	/// happens.
	/// </summary>
	public void OnClickPanel()
	{
		foreach(UIHumanListIcon panel in listIcons)
		{
			if(panel.HumanInfoID == humanInfoID)
			{
				OnClickPanel(panel);
				break;	
			}
		}
	}
	
	/// <summary>
	/// Every assignment clears the list and slot highlights and hides the arrow list through
	/// ClearTeamSelect. It then makes only one of Equip and UnEquip clickable. For ListSlot, the
	/// HumanDataID setter may turn Equip off again when the pick is already on the team.
	/// </summary>
	public ESelectHumanType SelectHumanType
	{
		get	{	return selectHumanType; }
		set
		{
			selectHumanType = value;
			ClearTeamSelect();
			ClearListSelect();
			if(selectHumanType == ESelectHumanType.ListSlot)
			{
				spriteBtnEquip.spriteName = "large_buttons_on";
				spriteBtnUnEquip.spriteName = "large_buttons_off";
				labelBtnEquip.color = new Color(248f/255f, 218f/255f, 140f/255f);
				labelBtnUnEquip.color = Color.gray;

				spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = true;
				spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = false;
			}
			else if(selectHumanType == ESelectHumanType.TeamSlot)
			{		
				spriteBtnEquip.spriteName = "large_buttons_off";
				spriteBtnUnEquip.spriteName = "large_buttons_on";
				labelBtnEquip.color = Color.gray;
				labelBtnUnEquip.color = new Color(248f/255f, 218f/255f, 140f/255f);

				spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
				spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}
		
	/// <summary>
	/// Copies human_id into the humanDataID field directly, so the HumanDataID setter and its
	/// screen refresh do not run here. Callers set HumanDataID afterwards to redraw.
	/// </summary>
	public int HumanInfoID
	{
		get	{	return humanInfoID;	}
		set
		{
			humanInfoID = value;
			if(HumanInfo != null)
				humanDataID = HumanInfo.human_id;
		}
	}
	
	/// <summary>
	/// Fetched from SIINFO on each access rather than cached, so it reflects the latest data after
	/// a server reply.
	/// </summary>
	public SIDEFINE.HumanInfo HumanInfo
	{
		get
		{
			return 	(SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, humanInfoID);	
		}
	}

	/// <summary>
	/// All info-panel redrawing happens in this setter. If HumanData for the new ID is null, the
	/// field is stored and nothing else changes.
	/// </summary>
	public int HumanDataID
	{
		get	{	return humanDataID;	}
		set
		{
			humanDataID = value;
			if(HumanData != null)
			{
				StartCoroutine( LoadPreview() );
				
				if(humanInfoID != -1)
				{
					// The code treats GetHumanMaxExp as a running total and subtracts the previous
					// level's value to get progress within the current level. If it returned 100
					// for level 1 and 250 for level 2, a level-2 character with cur_exp 160 would
					// show "60/150" and a bar scale of 0.4.
					float curMaxExp = SIUTIL.Instance.GetHumanMaxExp(HumanInfo.cur_level, HumanData.grade);
					float curExp 	= HumanInfo.cur_exp;
					if(HumanInfo.cur_level > 1)
					{
						curMaxExp -= SIUTIL.Instance.GetHumanMaxExp(HumanInfo.cur_level-1, HumanData.grade);
						curExp    -= SIUTIL.Instance.GetHumanMaxExp(HumanInfo.cur_level-1, HumanData.grade);
					}
					
					labelExp.text = "" + (curExp) + "/" + (curMaxExp);
					labelLevel.text = "Lv. " + HumanInfo.cur_level + " / " + HumanInfo.cur_max_level;
					labelMaxPowerup.text = SILANGUAGE.Instance.langList[40] + " : " + HumanData.max_powerup;
					goExpBarScale.transform.localScale = new Vector3(curExp/curMaxExp,1f,1f);
					// At the level cap, the exp text and a full bar replace the computed values.
					if(HumanInfo.cur_level == HumanInfo.cur_max_level)
					{
						labelExp.text = "Full Level";
						goExpBarScale.transform.localScale = Vector3.one;
					}
					goInfo.SetActive(true);
				}
				else
				{
					goInfo.SetActive(false);
				}
								
				// In list mode, Equip is clickable only if the picked character is not already in
				// any of the three slots.
				if(selectHumanType == ESelectHumanType.ListSlot)
				{
					if( HumanInfoID != -1 &&
						HumanInfoID != SIINFO.Instance.UserInfo.team_slot_0 &&
						HumanInfoID != SIINFO.Instance.UserInfo.team_slot_1 &&
						HumanInfoID != SIINFO.Instance.UserInfo.team_slot_2 )
					{
						labelBtnEquip.color = SIUI.Instance.colorNormalFont;
						spriteBtnEquip.gameObject.gameObject.GetComponent<BoxCollider>().enabled = true;
					}
					else
					{
						labelBtnEquip.color = SIUI.Instance.colorDisableFont;
						spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
					}
				}
				
				// Each stat is the base plus base × (0.04 + grade/100) × level, and then plus 5%
				// of that result for each powerup, with every step truncated to an int. For
				// example, attack 100 at grade 3, level 10 and powerup 2 gives 100 + 70 = 170,
				// then 170 + 17 = 187.
				int attack 	= HumanData.attack  + (int)((HumanData.attack  * (0.04f+HumanData.grade/100.0f))*HumanInfo.cur_level);
				attack 		+= (int)((attack*HumanInfo.cur_powerup)*0.05f);
				int health 	= HumanData.health  + (int)((HumanData.health  * (0.04f+HumanData.grade/100.0f))*HumanInfo.cur_level);
				health		+= (int)((health*HumanInfo.cur_powerup)*0.05f);
				int defense = HumanData.defense + (int)((HumanData.defense * (0.04f+HumanData.grade/100.0f))*HumanInfo.cur_level);
				defense		+= (int)((defense*HumanInfo.cur_powerup)*0.05f);
				
				labelAttackPower.text = attack.ToString();
				labelDefensePower.text = defense.ToString();
				labelHealth.text = health.ToString();
				
				// The "[00ff00]" tag is an NGUI color code, so the "+n" powerup count shows in
				// green after the name.
				int powerup = ((SIDEFINE.HumanInfo)SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, HumanInfoID)).cur_powerup;
				if( powerup <= 0)
					labelHumanName.text = HumanData.name;
				else
					labelHumanName.text = HumanData.name + " [00ff00]+" + powerup;
				
				// Grades 1 to 6 turn on that many star sprites, 30 units apart and centered on x =
				// 30. Grade 3, for instance, uses 0, 30 and 60. Any other grade leaves every star
				// hidden. listStars is indexed in the order OnGetChildObject found the sprites.
				foreach(UISprite star in listStars)
					star.enabled = false;
				
				if(HumanData.grade == 1)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(30f, 0f, 0f);
				}
				else if(HumanData.grade == 2)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(15f, 0f, 0f);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(45f, 0f, 0f);
				}
				else if(HumanData.grade == 3)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(0f, 0f, 0f);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(30f, 0f, 0f);
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(60f, 0f, 0f);
				}
				else if(HumanData.grade == 4)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-15f, 0f, 0f);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(15f, 0f, 0f);
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(45f, 0f, 0f);
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(75f, 0f, 0f);
				}
				else if(HumanData.grade == 5)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-30f, 0f, 0f);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(0f, 0f, 0f);
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(30f, 0f, 0f);
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(60f, 0f, 0f);
					listStars[4].enabled = true;
					listStars[4].transform.localPosition = new Vector3(90f, 0f, 0f);
				}
				else if(HumanData.grade == 6)
				{
					listStars[0].enabled = true;
					listStars[0].transform.localPosition = new Vector3(-45f, 0f, 0f);
					listStars[1].enabled = true;
					listStars[1].transform.localPosition = new Vector3(-15f, 0f, 0f);
					listStars[2].enabled = true;
					listStars[2].transform.localPosition = new Vector3(15f, 0f, 0f);
					listStars[3].enabled = true;
					listStars[3].transform.localPosition = new Vector3(45f, 0f, 0f);
					listStars[4].enabled = true;
					listStars[4].transform.localPosition = new Vector3(75f, 0f, 0f);
					listStars[5].enabled = true;
					listStars[5].transform.localPosition = new Vector3(105f, 0f, 0f);
				}
			}
		}
	}
	
	public SIDEFINE.HumanData HumanData
	{
		get
		{
			return 	(SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanDataID);			
		}
	}
	
	/// <summary>
	/// The horse loads before the rider because the rider is attached to a child of the horse. The
	/// layer change runs after both loads, when the rider is already inside the horse's hierarchy.
	/// </summary>
	IEnumerator LoadPreview()
	{
		DestroyImmediate(goHorse);
		DestroyImmediate(goHuman);
		yield return StartCoroutine(LoadHorse(HumanData.horse_id));
		yield return StartCoroutine(LoadHuman(HumanData.id));

		SIUTIL.Instance.SetLayerRecursively(goHorse, LayerMask.NameToLayer("Depth30"));
	}
		
	/// <summary>
	/// Waits on the asset bundle request, then reads the result that the listener captured. If the
	/// load fails, no horse is made, goHorse stays null and LoadHuman places no rider.
	/// </summary>
	IEnumerator LoadHorse(int horseID)
	{
		SIDEFINE.HorseData horseData = (SIDEFINE.HorseData)SIINFO.Instance.GetData(SIINFO.EDataType.HorseData, horseID);

		AssetBundleListener listener = new AssetBundleListener();
		yield return StartCoroutine( SIABM.Instance.Get(listener, (int)SIABM.EID.HorseModels, horseData.asset_name, typeof(GameObject), true) );
		if(listener.response.GetValid() == SIABM.EABMResponseType.SUCCESS)
		{
			// Another load may have placed a horse while this one was waiting, so any existing
			// horse is removed before the new one is instantiated.
			if(goHorse != null)
				DestroyImmediate(goHorse);
			goHorse = Instantiate(listener.response.GetObj() ) as GameObject;
			goHorse.transform.parent = pivotPreview.transform;
			goHorse.transform.localPosition = Vector3.zero;
			goHorse.transform.localEulerAngles = Vector3.zero;
			goHorse.transform.localScale = Vector3.one;
		}
	}
	
	IEnumerator LoadHuman(int humanID)
	{
		SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanID);

		AssetBundleListener listener = new AssetBundleListener();
		yield return StartCoroutine( SIABM.Instance.Get(listener, (int)SIABM.EID.HumanModels, humanData.asset_name, typeof(GameObject), true) );
		// The rider is created only when the load succeeded and a horse exists to carry it.
		if(listener.response.GetValid() == SIABM.EABMResponseType.SUCCESS && goHorse != null)
		{
			if(goHuman != null)
				DestroyImmediate(goHuman);
			goHuman = Instantiate(listener.response.GetObj() ) as GameObject;
			// Needs a child named "Point002" on the horse model; without a horse no rider is made.
			goHuman.transform.parent = SIUTIL.Instance.FindChild(goHorse.transform, "Point002").transform;
			goHuman.transform.localPosition = new Vector3(-0.10f, -1.45f, 0.0f);
			goHuman.transform.localEulerAngles = new Vector3(0.0f, 270.0f, 0.0f);
			goHuman.transform.localScale = new Vector3(0.6696017f, 0.6696017f, 0.6696017f);		
			// The preview coroutine does not finish until the rider's shaders have been
			// reassigned.
			yield return StartCoroutine(SIUTIL.Instance.ReassignShader(goHuman));
		}
	}
		
	/// <summary>
	/// Clicks are ignored while the scale tween is running. The click only replays the tween and
	/// plays a sound; the equip step itself is in OnEquipTweenFinished.
	/// </summary>
	void OnClickEquip(GameObject go)
	{
		TweenScale comp = go.GetComponent<TweenScale>();
		if(comp.enabled)
			return;
		comp.ResetToBeginning();
		comp.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);
	}
	
	/// <summary>
	/// Arms equip mode. The arrow list goes active, and the next team slot click sends
	/// do_set_team_slot with the current selection for that slot.
	/// </summary>
	public void OnEquipTweenFinished()
	{
		labelBtnEquip.color = SIUI.Instance.colorDisableFont;
		spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
		goTeamSlotArrowList.SetActive(true);
	}
	
	void OnClickUnEquip(GameObject go)
	{
		TweenScale comp = go.GetComponent<TweenScale>();
		if(comp.enabled)
			return;
		comp.ResetToBeginning();
		comp.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);		
	}
	
	/// <summary>
	/// Sends a clear (ID 0) for the highlighted slot only when more than one slot is filled, so the
	/// last team member cannot be removed. In that case the faded center message langList[135] is
	/// shown instead. If no slot is highlighted, no request is sent.
	/// </summary>
	public void OnUnEquipTweenFinished()
	{
		int count = 0;
		foreach(UIHumanInfoTeamSlot comp in listTeamSlot)
		{
			if(comp.HumanInfoID != -1)
				count++;
		}
		
		if(count > 1)
		{
			foreach(UIHumanInfoTeamSlot comp in listTeamSlot)
			{
				if(comp.spriteSelect.enabled == true)
				{
					SIUI.Instance.OpenWaitingTimer();
					StartCoroutine( SINETCMD.Instance.do_set_team_slot(this, SIINFO.Instance.UserInfo.id, (int)comp.eSlotNumber, 0) );
					break;
				}
			}
		}
		else
		{
			goCenterMsg.SetActive(true);
			goCenterMsg.GetComponent<UILabel>().text = SILANGUAGE.Instance.langList[135];
			goCenterMsg.GetComponent<TweenAlpha>().enabled = true;
			goCenterMsg.GetComponent<TweenAlpha>().ResetToBeginning();
			goCenterMsg.GetComponent<TweenAlpha>().PlayForward();
		}
	}

	public void OnCenterMsgFinish()
	{
		goCenterMsg.SetActive(false);
	}
	
	void OnClickEvolve(GameObject go)
	{
		TweenScale comp = go.GetComponent<TweenScale>();
		if(comp.enabled)
			return;
		comp.ResetToBeginning();
		comp.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);		
	}
	
	/// <summary>
	/// Checks run in order: no selection (&lt;= 0, so 0 also counts), on the team, below the level
	/// cap or powerup cap, grade 6 or above. Each failed check shows a one-button notice with its
	/// own text. A maxed, unequipped character below grade 6, such as level 30/30, powerup 5/5,
	/// grade 4, opens the Reinforcement screen.
	/// </summary>
	public void OnEvolveTweenFinished()
	{		
		if(HumanInfoID <= 0)
		{
			GameObject go = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow window = go.GetComponent<UINoticeWindow>();
			window.SetTitle(SILANGUAGE.Instance.langList[0]);
			window.SetDesc(SILANGUAGE.Instance.langList[121]);
			window.SetStyle(UINoticeWindow.EStyle.One);
			window.SetYes(SILANGUAGE.Instance.langList[20]);	
		}
		else if(	SIINFO.Instance.UserInfo.team_slot_0 == HumanInfo.id ||
					SIINFO.Instance.UserInfo.team_slot_1 == HumanInfo.id ||
					SIINFO.Instance.UserInfo.team_slot_2 == HumanInfo.id 	)
		{
			GameObject go = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow window = go.GetComponent<UINoticeWindow>();
			window.SetTitle(SILANGUAGE.Instance.langList[0]);
			window.SetDesc(SILANGUAGE.Instance.langList[122]);
			window.SetStyle(UINoticeWindow.EStyle.One);
			window.SetYes(SILANGUAGE.Instance.langList[20]);									
		}
		else if(	HumanInfo.cur_level < HumanInfo.cur_max_level ||
					HumanInfo.cur_powerup < HumanData.max_powerup )			
		{
			GameObject go = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow window = go.GetComponent<UINoticeWindow>();
			window.SetTitle(SILANGUAGE.Instance.langList[0]);
			window.SetDesc(SILANGUAGE.Instance.langList[123]);
			window.SetStyle(UINoticeWindow.EStyle.One);
			window.SetYes(SILANGUAGE.Instance.langList[20]);									
		}
		else if(HumanData.grade >= 6)
		{
			GameObject go = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow window = go.GetComponent<UINoticeWindow>();
			window.SetTitle(SILANGUAGE.Instance.langList[0]);
			window.SetDesc(SILANGUAGE.Instance.langList[124]);
			window.SetStyle(UINoticeWindow.EStyle.One);
			window.SetYes(SILANGUAGE.Instance.langList[20]);			
		}
		else
		{
			// OpenUI runs first so that GetUI can find the Reinforcement component, and the mode
			// is set on it afterwards.
			SIUI.Instance.OpenUI(SIUI.EOpenUIType.Reinforcement, HumanInfoID, HumanDataID, false);
			SIUI.Instance.GetUI(SIUI.EOpenUIType.Reinforcement).GetComponent<UIReinforcement>().ReinforceState = UIReinforcement.EReinforceState.Evolution;
		}
	}	
	
	void OnClickPowerup(GameObject go)
	{
		TweenScale comp = go.GetComponent<TweenScale>();
		if(comp.enabled)
			return;
		comp.ResetToBeginning();
		comp.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);				
	}
	
	/// <summary>
	/// Unlike evolve, powerup allows team members. Only a missing selection or a reached
	/// max_powerup shows a notice.
	/// </summary>
	public void OnPowerupTweenFinished()
	{
		if(HumanInfoID == -1)
		{
			GameObject go = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow window = go.GetComponent<UINoticeWindow>();
			window.SetTitle(SILANGUAGE.Instance.langList[0]);
			window.SetDesc(SILANGUAGE.Instance.langList[125]);
			window.SetStyle(UINoticeWindow.EStyle.One);
			window.SetYes(SILANGUAGE.Instance.langList[20]);									
		}
		else if(HumanInfo.cur_powerup >= HumanData.max_powerup)
		{
			GameObject go = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow window = go.GetComponent<UINoticeWindow>();
			window.SetTitle(SILANGUAGE.Instance.langList[0]);
			window.SetDesc(SILANGUAGE.Instance.langList[19]);
			window.SetStyle(UINoticeWindow.EStyle.One);
			window.SetYes(SILANGUAGE.Instance.langList[20]);									
		}
		else
		{
			SIUI.Instance.OpenUI(SIUI.EOpenUIType.Reinforcement, HumanInfoID, HumanDataID, false);	
			SIUI.Instance.GetUI(SIUI.EOpenUIType.Reinforcement).GetComponent<UIReinforcement>().ReinforceState = UIReinforcement.EReinforceState.Powerup;
		}
	}
	
	void OnClickSell(GameObject go)
	{
		TweenScale comp = go.GetComponent<TweenScale>();
		if(comp.enabled)
			return;
		comp.ResetToBeginning();
		comp.PlayForward();
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);		
	}
	
	/// <summary>
	/// Team members cannot be sold. Otherwise, langList[128] is filled with the name and price, and
	/// the answer goes through the window's Confirm event to ConfirmSell. No SetStyle call is made
	/// here, so the window keeps its default style.
	/// </summary>
	public void OnSellTweenFinished()
	{
		if(HumanInfoID == -1)
		{
			GameObject go = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow window = go.GetComponent<UINoticeWindow>();
			window.SetTitle(SILANGUAGE.Instance.langList[0]);
			window.SetDesc(SILANGUAGE.Instance.langList[126]);
			window.SetStyle(UINoticeWindow.EStyle.One);
			window.SetYes(SILANGUAGE.Instance.langList[20]);									
		}
		else if(SIINFO.Instance.UserInfo.team_slot_0 == HumanInfo.id ||
				SIINFO.Instance.UserInfo.team_slot_1 == HumanInfo.id ||
				SIINFO.Instance.UserInfo.team_slot_2 == HumanInfo.id	)
		{
			GameObject go = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow window = go.GetComponent<UINoticeWindow>();
			window.SetTitle(SILANGUAGE.Instance.langList[0]);
			window.SetDesc(SILANGUAGE.Instance.langList[127]);
			window.SetStyle(UINoticeWindow.EStyle.One);
			window.SetYes(SILANGUAGE.Instance.langList[20]);												
		}
		else
		{
			SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, HumanInfo.human_id);
			string desc = string.Empty;
			desc = string.Format(SILANGUAGE.Instance.langList[128], humanData.name, humanData.price );
					
			GameObject go = SIUI.Instance.OpenNoticeWindow();
			UINoticeWindow window = go.GetComponent<UINoticeWindow>();
			window.SetTitle(SILANGUAGE.Instance.langList[0]);
			window.SetDesc(desc);
			window.Confirm += ConfirmSell;
		}
	}
	
	/// <summary>
	/// Sells whatever HumanInfo is selected when the answer arrives. The reply is handled by the
	/// "do_sell_human" case in HandleResponse.
	/// </summary>
	void ConfirmSell(UINoticeWindow.EType type)
	{
		if(type == UINoticeWindow.EType.Yes)
		{
			SIUI.Instance.OpenWaitingTimer();
			StartCoroutine( SINETCMD.Instance.do_sell_human(this, SIINFO.Instance.UserInfo.id, HumanInfo.id) );
		}
	}
	
	/// <summary>
	/// Clicks the first slot holding the given ID. If no slot holds it, nothing happens.
	/// </summary>
	void OnTeamSlotSelect(int id)
	{
		foreach(UIHumanInfoTeamSlot comp in listTeamSlot)
		{
			if(comp.HumanInfoID == id)
			{
				OnClickTeamSlot(comp);
				break;
			}
		}
	}
	
	/// <summary>
	/// Has two modes. When equip is armed (arrow list active), the clicked slot receives the
	/// current HumanInfoID, whether that slot is empty or filled. The arrow list is switched off
	/// first so a second click does not send again. Otherwise an empty slot is ignored and a filled
	/// one becomes the selection, with HumanInfoID set before HumanDataID.
	/// </summary>
	void OnClickTeamSlot(UIHumanInfoTeamSlot comp)
	{	
		if(goTeamSlotArrowList.activeSelf)
		{
			SISOUND.Instance.Play (SISOUND.ESoundName.UI_Button_Equip, SIINFO.Instance.effectVolume);
			goTeamSlotArrowList.SetActive(false);
			SIUI.Instance.OpenWaitingTimer();
			StartCoroutine( SINETCMD.Instance.do_set_team_slot(this, SIINFO.Instance.UserInfo.id, (int)comp.eSlotNumber, HumanInfoID) );
		}
		else
		{
			if(comp.HumanInfoID == -1)
				return;
			
			SISOUND.Instance.Play(SISOUND.ESoundName.UI_Avatar_Click, SIINFO.Instance.effectVolume);					
			int count = 0;
			SelectHumanType = ESelectHumanType.TeamSlot;
			foreach(UIHumanInfoTeamSlot info in listTeamSlot)
			{
				if(info.spriteSelect.enabled == true && info.HumanInfoID == comp.HumanInfoID )
					return;
				info.spriteSelect.enabled = false;
				if(info.HumanInfoID != -1)
					count++;
			}
			comp.spriteSelect.enabled = true;
			HumanInfoID = comp.HumanInfoID;
			HumanDataID = comp.HumanDataID;						
		}
	}
	
	/// <summary>
	/// Hiding the arrow list here also cancels an armed equip.
	/// </summary>
	public void ClearTeamSelect()
	{
		goTeamSlotArrowList.SetActive(false);
		foreach(UIHumanInfoTeamSlot comp in listTeamSlot)
			comp.spriteSelect.enabled = false;
	}
	
	/// <summary>
	/// Binds fields by exact child name and sets localized button texts. GetComponentsInChildren
	/// uses its default here, which skips inactive objects, so these children must be active when
	/// Awake runs. Slot1..3 and MainStar1..6 are appended in hierarchy order, which must match slot
	/// indices 0..2 and the star order used for grades.
	/// </summary>
	void OnGetChildObject(GameObject obj)
	{
		Transform[] arrayTransform = obj.GetComponentsInChildren<Transform>();
		foreach(Transform trans in arrayTransform)
		{
			switch(trans.name)
			{
			case "IconPanelOwnedHumans":	goIconPanelOwnedHumans = trans.gameObject;	break;
			case "ClipPanelOwned": 			pivotOwnedHumanList = trans.gameObject;
											scrollViewOwned 	= trans.GetComponent<UIScrollView>();	break;
			case "BtnPowerup":				spriteBtnPowerup	= trans.GetComponent<UISprite>();
											labelBtnPowerup		= trans.GetComponentInChildren<UILabel>();
											labelBtnPowerup.text = SILANGUAGE.Instance.langList[11];
											break;
			case "BtnEvolve":				spriteBtnEvolve		= trans.GetComponent<UISprite>();
											labelBtnEvolve		= trans.GetComponentInChildren<UILabel>();
											labelBtnEvolve.text = SILANGUAGE.Instance.langList[12];
											break;
			case "BtnSortLeft":				labelSortLeft		= trans.GetComponentInChildren<UILabel>();
											labelSortLeft.text = SILANGUAGE.Instance.langList[13];
											break;
			case "BtnSortRight":			labelSortRight		= trans.GetComponentInChildren<UILabel>();
											labelSortRight.text = SILANGUAGE.Instance.langList[14];
											break;
			case "CenterMsg":				goCenterMsg			= trans.gameObject;
											goCenterMsg.SetActive(false);
											break;
			case "Slot1": case "Slot2": case "Slot3":
											listTeamSlot.Add(trans.GetComponent<UIHumanInfoTeamSlot>());
											break;
			case "ArrowList":				goTeamSlotArrowList	= trans.gameObject;
											goTeamSlotArrowList.gameObject.SetActive(false);
											break;
			case "AttackPower":				labelAttackPower	= trans.GetComponentInChildren<UILabel>();
											break;
			case "DefensePower":			labelDefensePower	= trans.GetComponentInChildren<UILabel>();
											break;
			case "Health":					labelHealth			= trans.GetComponentInChildren<UILabel>();
											break;
			case "LableExp":				labelExp			= trans.GetComponent<UILabel>();
											break;								
			case "LabelLevel":				labelLevel			= trans.GetComponent<UILabel>();
											break;
			case "MaxPowerup":				labelMaxPowerup		= trans.GetComponent<UILabel>();
											break;
			case "ExpBarScale":				goExpBarScale		= trans.gameObject;
											break;								
			case "BtnEqip":					spriteBtnEquip		= trans.GetComponent<UISprite>();
											labelBtnEquip		= trans.GetComponentInChildren<UILabel>();
											labelBtnEquip.text = SILANGUAGE.Instance.langList[17];
											break;
			case "BtnUneqip":				spriteBtnUnEquip	= trans.GetComponent<UISprite>();
											labelBtnUnEquip		= trans.GetComponentInChildren<UILabel>();
											labelBtnUnEquip.text = SILANGUAGE.Instance.langList[18];
											break;
			case "PivotPosition":			pivotPreview		= trans.gameObject;								
											break;
			case "ClipCamera":				goClipCamera		= trans.gameObject;
											break;
			case "HumanName":				labelHumanName		= trans.GetComponentInChildren<UILabel>();
											labelHumanName.text	= string.Empty;
											break;
			case "MainStar1": case "MainStar2": case "MainStar3":  case "MainStar4": case "MainStar5": case "MainStar6":
											listStars.Add(trans.GetComponent<UISprite>());
											break;
			case "Info":					goInfo				= trans.gameObject;
											break;
			case "BtnSell":					labelBtnSell		= trans.GetComponentInChildren<UILabel>();
											labelBtnSell.text = SILANGUAGE.Instance.langList[16];
											break;
			case "HelpMsg":					labelMsg			= trans.GetComponent<UILabel>();
											labelMsg.text = SILANGUAGE.Instance.langList[15];
											break;
			}
		}
	}
	
	/// <summary>
	/// Binds the children, points the clip viewport at the scene camera named "CameraDepth20", and
	/// hides the info panel until something is picked.
	/// </summary>
	void Awake()
	{
		OnGetChildObject(gameObject);
		goClipCamera.GetComponent<UIViewport>().sourceCamera = GameObject.Find("CameraDepth20").GetComponent<Camera>();		
		goInfo.SetActive( false );
	}
	
	/// <summary>
	/// The grid is built before the slot components get their IDs. Its sort and badges read
	/// SIINFO's team slots directly, so this order works. Both Equip and UnEquip stay off until the
	/// first selection.
	/// </summary>
	void Start () 
	{
		GenerateOwnedHumans();		
		if(SIINFO.Instance.UserInfo.team_slot_0 > 0)
			listTeamSlot[0].HumanInfoID = SIINFO.Instance.UserInfo.team_slot_0;
		else
			listTeamSlot[0].HumanInfoID = -1;
		if(SIINFO.Instance.UserInfo.team_slot_1 > 0)
			listTeamSlot[1].HumanInfoID = SIINFO.Instance.UserInfo.team_slot_1;
		else
			listTeamSlot[1].HumanInfoID = -1;
		if(SIINFO.Instance.UserInfo.team_slot_2 > 0)
			listTeamSlot[2].HumanInfoID = SIINFO.Instance.UserInfo.team_slot_2;
		else
			listTeamSlot[2].HumanInfoID = -1;
		
		spriteBtnEquip.spriteName = "large_buttons_off";
		spriteBtnUnEquip.spriteName = "large_buttons_off";		
		labelBtnEquip.color = Color.gray;
		labelBtnUnEquip.color = Color.gray;
		
		spriteBtnEquip.gameObject.GetComponent<BoxCollider>().enabled = false;
		spriteBtnUnEquip.GetComponent<BoxCollider>().enabled = false;
	}
		
	/// <summary>
	/// Sets teamSlotIndex on both icons as a side effect: 3 for slot 0, 2 for slot 1, 1 for slot 2
	/// and -1 otherwise. With desc true, the result is slot 0, slot 1 and slot 2 members first,
	/// then everyone else by level (highest first), then grade (highest first), then name.
	/// </summary>
	public class sortOnLevel : IComparer<UIHumanListIcon> 
	{
		bool desc;
		
		public sortOnLevel (bool desc) 
		{
			this.desc = desc;
		}

		public int Compare (UIHumanListIcon a, UIHumanListIcon b) 
		{
			if(SIINFO.Instance.UserInfo.team_slot_0 == a.HumanInfoID)
				a.teamSlotIndex = 3;
			else if(SIINFO.Instance.UserInfo.team_slot_1 == a.HumanInfoID)
				a.teamSlotIndex = 2;
			else if(SIINFO.Instance.UserInfo.team_slot_2 == a.HumanInfoID)
				a.teamSlotIndex = 1;
			else
				a.teamSlotIndex = -1;
				
			if(SIINFO.Instance.UserInfo.team_slot_0 == b.HumanInfoID)
				b.teamSlotIndex = 3;
			else if(SIINFO.Instance.UserInfo.team_slot_1 == b.HumanInfoID)
				b.teamSlotIndex = 2;
			else if(SIINFO.Instance.UserInfo.team_slot_2 == b.HumanInfoID)
				b.teamSlotIndex = 1;
			else
				b.teamSlotIndex = -1;
			
			// With desc true, compare is -1, so whichever icon ranks higher on the current key is
			// placed first.
			int compare 	= desc ? -1 : 1;
			int compareNext = desc ? 1 : -1;
							
			string aName = string.Empty;
			string bName = string.Empty;
			aName = a.HumanData.name;
			bName = b.HumanData.name;
			
			if(a.teamSlotIndex > b.teamSlotIndex)
				return compare;
			else if(a.teamSlotIndex < b.teamSlotIndex)
				return compareNext;
			else
			{				
				if(a.HumanInfo.cur_level > b.HumanInfo.cur_level)
					return compare;
				else if(a.HumanInfo.cur_level < b.HumanInfo.cur_level)
					return compareNext;
				else
				{		
					if(a.HumanData.grade > b.HumanData.grade)
						return compare;
					else if(a.HumanData.grade < b.HumanData.grade)
						return compareNext;
					else
					{
						// A name that comes earlier in string.CompareTo order returns compare (-1
						// when desc is true), so ties end in ascending name order even in
						// descending mode.
						if(aName.CompareTo(bName) < 0)
							return compare;
						else if(aName.CompareTo(bName) > 0)
							return compareNext; 
						else
							return 0;
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Same ordering as sortOnLevel, except grade is compared before level. For example, a grade-5
	/// level-1 character is placed ahead of a grade-3 level-40 one when neither is on the team.
	/// </summary>
	public class sortOnGrade : IComparer<UIHumanListIcon> 
	{
		bool desc;
		
		public sortOnGrade (bool desc) 
		{
			this.desc = desc;
		}

		public int Compare (UIHumanListIcon a, UIHumanListIcon b) 
		{
			if(SIINFO.Instance.UserInfo.team_slot_0 == a.HumanInfoID)
				a.teamSlotIndex = 3;
			else if(SIINFO.Instance.UserInfo.team_slot_1 == a.HumanInfoID)
				a.teamSlotIndex = 2;
			else if(SIINFO.Instance.UserInfo.team_slot_2 == a.HumanInfoID)
				a.teamSlotIndex = 1;
			else
				a.teamSlotIndex = -1;
				
			if(SIINFO.Instance.UserInfo.team_slot_0 == b.HumanInfoID)
				b.teamSlotIndex = 3;
			else if(SIINFO.Instance.UserInfo.team_slot_1 == b.HumanInfoID)
				b.teamSlotIndex = 2;
			else if(SIINFO.Instance.UserInfo.team_slot_2 == b.HumanInfoID)
				b.teamSlotIndex = 1;
			else
				b.teamSlotIndex = -1;			
			
			int compare 	= desc ? -1 : 1;
			int compareNext = desc ? 1 : -1;
							
			string aName = string.Empty;
			string bName = string.Empty;
			aName = a.HumanData.name;
			bName = b.HumanData.name;
			
			if(a.teamSlotIndex > b.teamSlotIndex)
				return compare;
			else if(a.teamSlotIndex < b.teamSlotIndex)
				return compareNext;
			else
			{
				if(a.HumanData.grade > b.HumanData.grade)
					return compare;
				else if(a.HumanData.grade < b.HumanData.grade)
					return compareNext;
				else
				{				
					if(a.HumanInfo.cur_level > b.HumanInfo.cur_level)
						return compare;
					else if(a.HumanInfo.cur_level < b.HumanInfo.cur_level)
						return compareNext;
					else
					{
						if(aName.CompareTo(bName) < 0)
							return compare;
						else if(aName.CompareTo(bName) > 0)
							return compareNext;
						else
							return 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Holds the most recent response delivered by the asset bundle manager. LoadHorse and
	/// LoadHuman read it once their Get coroutine has finished.
	/// </summary>
	class AssetBundleListener : SIABM.IABMResponseListener
	{
		public SIABM.IABMResponse response;
		void SIABM.IABMResponseListener.HandleResponse (SIABM.IABMResponse response)
		{
			this.response = response;
		}
	}

}
