/*
 * Shows a catalogue of non-boss heroes one grade at a time and previews a selected hero. Awake
 * binds UI references by child name, then Start picks grade 1 and calls OnGradeTweenFinished,
 * which highlights that grade's label and rebuilds a five-column icon grid from SIINFO's human
 * data, sorted by name. Grade buttons store the grade in currentGrade and replay a scale tween.
 * Setting HumanDataID, as OnClickPanel does, fills the stats, name and stars and starts a
 * coroutine that loads the horse model, then the rider mounted on it. humanDataID survives grade
 * changes, so a rebuilt grid reselects a hero that is still listed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIHeroBook : MonoBehaviour
{
    public GameObject			goIconPanelOwnedHumans;			///Human Icon panel owned by player object
    public GameObject			pivotOwnedHumanList;			///Just to hold of the list
    public UIScrollView			scrollViewOwned;				///Scroll View for owned human icons

	public UILabel				ownedHeroNum;					///Number of hero owned label

    public UILabel              labelAttackPower;               ///Attack power label
    public UILabel              labelDefensePower;              ///Defense power label
    public UILabel              labelHealth;                    ///Health power label
    public UILabel              labelMaxPowerup;                ///Max power up label

    public GameObject           pivotPreview;                   ///Preview pivot
    public GameObject           goClipCamera;                   ///Clip camera object
    public UILabel              labelHumanName;                 ///Human name label
    public List<UISprite>       listStars = new List<UISprite>();///List of UISprite star
    public GameObject           goInfo;                         ///Human Info panel object

    /// <summary>
    /// 0 means no grade has been chosen yet; 1 to 6 match BtnGrade01 to BtnGrade06, and Start sets
    /// 1. GenerateOwnedHumans lists only humans whose grade equals this value.
    /// </summary>
    public int					currentGrade = 0;				///Check init condition
	public UISprite				spriteBtnGrade01;				///Grade button 1
	public UISprite				spriteBtnGrade02;				///Grade button 2
	public UISprite				spriteBtnGrade03;				///Grade button 3
	public UISprite				spriteBtnGrade04;				///Grade button 4
	public UISprite				spriteBtnGrade05;				///Grade button 5
	public UISprite				spriteBtnGrade06;				///Grade button 6
	public UILabel				labelBtnGrade01;				///Grade button label 1
	public UILabel				labelBtnGrade02;				///Grade button label 2
	public UILabel				labelBtnGrade03;				///Grade button label 3
	public UILabel				labelBtnGrade04;				///Grade button label 4
	public UILabel				labelBtnGrade05;				///Grade button label 5
	public UILabel				labelBtnGrade06;				///Grade button label 6
    public UILabel              labelMsg;                       ///Just to show detail message

	public List<UIHeroBookIcon>	listIcons = new List<UIHeroBookIcon>();		///Individual icons list
	/// <summary>
	/// -1 means no hero is selected. The value is kept across grade changes, so GenerateOwnedHumans
	/// can reselect the same hero if it appears in the new list.
	/// </summary>
	private int					humanDataID = -1;

    /// <summary>
    /// The previewed horse instance. goHuman is parented under its Point002 child, and LoadPreview
    /// destroys both before loading a new pair.
    /// </summary>
    private GameObject          goHorse;
    private GameObject          goHuman;

	#region Handle events

    /// <summary>
    /// Exit
    /// </summary>
    void OnClickExit()
    {
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume, 1, 0);
        SIUI.Instance.CloseUI(SIUI.EOpenUIType.HeroBook);
    }

    /// <summary>
    /// Hero grade selection
    /// </summary>
    /// <param name="go"></param>
    void OnClickGrade(GameObject go)
    {
        // The clicked button's object name picks the grade. Clicking the grade already shown
        // returns at once with no tween or sound, and an unmatched name leaves currentGrade as it
        // was.
        switch (go.name)
        {
            case "BtnGrade01":
                if (currentGrade == 1)
                    return;
                currentGrade = 1;
                break;
            case "BtnGrade02":
                if (currentGrade == 2)
                    return;
                currentGrade = 2;
                break;
            case "BtnGrade03":
                if (currentGrade == 3)
                    return;
                currentGrade = 3;
                break;
            case "BtnGrade04":
                if (currentGrade == 4)
                    return;
                currentGrade = 4;
                break;
            case "BtnGrade05":
                if (currentGrade == 5)
                    return;
                currentGrade = 5;
                break;
            case "BtnGrade06":
                if (currentGrade == 6)
                    return;
                currentGrade = 6;
                break;
        }

        // currentGrade has already changed at this point, so a click while this button's tween is
        // still running switches the grade without restarting the tween or the sound.
        TweenScale tScale = go.GetComponent<TweenScale>();
        if (tScale.enabled)
            return;

        // Rewinding before PlayForward makes the scale animation start from its first frame on
        // every accepted click.
        tScale.ResetToBeginning();
        tScale.PlayForward();
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1, 0);        
    }

    #endregion

    /// <summary>
    /// Event reciever when grade button tween is finished
    /// </summary>
    public void OnGradeTweenFinished()
    {
        // Every grade label is greyed first so that only the selected one ends up highlighted; a
        // currentGrade outside 1 to 6 leaves all six grey.
        spriteBtnGrade01.GetComponentInChildren<UILabel>().color = Color.gray;
        spriteBtnGrade02.GetComponentInChildren<UILabel>().color = Color.gray;
        spriteBtnGrade03.GetComponentInChildren<UILabel>().color = Color.gray;
        spriteBtnGrade04.GetComponentInChildren<UILabel>().color = Color.gray;
        spriteBtnGrade05.GetComponentInChildren<UILabel>().color = Color.gray;
        spriteBtnGrade06.GetComponentInChildren<UILabel>().color = Color.gray;

        switch (currentGrade)
        {
            case 1:
                // The colour components are byte values divided by 255 because Unity's Color takes
                // each channel in the 0 to 1 range.
                spriteBtnGrade01.GetComponentInChildren<UILabel>().color = new Color(248f / 255f, 218f / 255f, 140f / 255f);
                break;
            case 2:
                spriteBtnGrade02.GetComponentInChildren<UILabel>().color = new Color(248f / 255f, 218f / 255f, 140f / 255f);
                break;
            case 3:
                spriteBtnGrade03.GetComponentInChildren<UILabel>().color = new Color(248f / 255f, 218f / 255f, 140f / 255f);
                break;
            case 4:
                spriteBtnGrade04.GetComponentInChildren<UILabel>().color = new Color(248f / 255f, 218f / 255f, 140f / 255f);
                break;
            case 5:
                spriteBtnGrade05.GetComponentInChildren<UILabel>().color = new Color(248f / 255f, 218f / 255f, 140f / 255f);
                break;
            case 6:
                spriteBtnGrade06.GetComponentInChildren<UILabel>().color = new Color(248f / 255f, 218f / 255f, 140f / 255f);
                break;
        }

        // The grid is rebuilt after the highlight, so it shows humans of the grade just
        // highlighted.
        GenerateOwnedHumans();
    }

	/// <summary>
	/// Clear individual icons.
	/// </summary>
	void ClearList()
	{
		// Unity's Destroy removes the objects at the end of the frame, but the list is emptied
		// now, so later counts and layouts start from zero at once.
		foreach(UIHeroBookIcon icon in listIcons)
		{
			Destroy(icon.gameObject);
		}
		listIcons.Clear();
	}

    /// <summary>
    /// Reset scrollbar position after a time
    /// </summary>
    /// <returns></returns>
    private IEnumerator LateScrollBar()
    {
        // Waiting 0.1 seconds lets icons destroyed this frame be removed before the scroll view
        // resets to its starting position.
        yield return new WaitForSeconds(0.1f);
        scrollViewOwned.ResetPosition();
    }

    /// <summary>
    /// Generate humans that is owned by player
    /// </summary>
	private void GenerateOwnedHumans()
	{
        // The panel is activated and every earlier icon is removed before building, so the grid
        // holds only the current grade.
        goIconPanelOwnedHumans.SetActive(true);
		ClearList();
		
		// Every entry in the human data dictionary is checked; only non-boss humans (is_boss 0) of
		// currentGrade get an icon.
		foreach(KeyValuePair<int, SIDEFINE.HumanData> iter in SIINFO.Instance.DictHumanData)
		{
			SIDEFINE.HumanData humanData = iter.Value;
			if(humanData.grade == currentGrade && humanData.is_boss == 0)
			{
				// Five icons per row, 98 apart horizontally and 100 apart vertically, starting
				// from (65, -63). For example, the seventh icon (Count 6) lands in column 1, row
				// 1, at (163, -163).
				float offsetX = (listIcons.Count % 5) * 98f;
				int line = listIcons.Count / 5;
				float offsetY = (line) * 100f;
				
				// The template prefab is loaded from Resources and cloned once per matching human.
				GameObject cloned = Instantiate(Resources.Load("UI/UIHuman/UIHeroBookIconTemplate")) as GameObject;
				
				// After reparenting, position, rotation and scale are set in local space, so the
				// icon sits in the list pivot's grid whatever the template's own transform.
				cloned.transform.parent = pivotOwnedHumanList.transform;
				
				cloned.transform.localPosition = new Vector3(65f + offsetX, -63 - offsetY, 0);
				cloned.transform.localEulerAngles = Vector3.zero;
				cloned.transform.localScale = Vector3.one;
				
				UIHeroBookIcon rosterIcon = cloned.GetComponent<UIHeroBookIcon>();
				// Each icon is given only the human id; the sort later reads the icon's HumanData
				// for grade and name.
				rosterIcon.HumanDataID = humanData.id;
				listIcons.Add(rosterIcon);
			}
		}

        StartCoroutine(LateScrollBar());
        
		// If the selected hero is in the rebuilt list, OnClickPanel() replays its click so it is
		// highlighted again. If it is not, nothing changes and the preview keeps showing the old
		// hero.
		if(humanDataID != -1)
		{
			OnClickPanel();
		}

        // Sorting repositions every icon, overwriting the positions set in the loop above.
        SortGrade();
        // Shows the caption from langList[48], the value GetOwnedHumanNum returns for this grade,
        // and the icon count; for example, a value of 3 with 10 icons reads "caption : 3 / 10".
        ownedHeroNum.text = SILANGUAGE.Instance.langList[48] + " : " + SIINFO.Instance.GetOwnedHumanNum(currentGrade) + " / " + listIcons.Count;
	}

    void SortGrade()
    {
        // false asks for ascending order. Since all listed icons share currentGrade, the order is
        // in practice alphabetical by name.
        sortOnGrade sortOnGrade = new sortOnGrade(false);
        listIcons.Sort(sortOnGrade);

        Reorder();
    }

    private void Reorder()
    {
        int index = 0;
        foreach (UIHeroBookIcon icon in listIcons)
        {
            // Uses the same grid formula as GenerateOwnedHumans, so icons fill the same slots in
            // sorted order; the two formulas must change together.
            float offsetX = (index % 5) * 98f;
            int line = index / 5;
            float offsetY = (line) * 100f;

            icon.gameObject.transform.localPosition = new Vector3(65f + offsetX, -63 - offsetY, 0);
            index++;
        }

        StartCoroutine(LateScrollBar());
    }

	#region Handles events

	/// <summary>
	/// Clear the list of icons Selection.
	/// </summary>
	public void ClearListSelect()
	{
		// Turns off the selection marker on every icon so that OnClickPanel can then mark just
		// one.
		foreach(UIHeroBookIcon icon in listIcons)
		{
			icon.m_selected.enabled = false;
		}
	}

    /// <summary>
    /// Panel is clicked
    /// </summary>
    /// <param name="panel"></param>
    void OnClickPanel(UIHeroBookIcon panel)
    {
        // Assigning the HumanDataID property rather than the field runs its setter, which
        // refreshes the stats and starts the model preview.
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Avatar_Click, SIINFO.Instance.effectVolume, 1, 0);
        HumanDataID = panel.HumanDataID;

        // Markers are cleared before this panel's marker is enabled, so exactly one icon shows as
        // selected.
        ClearListSelect();
        panel.m_selected.enabled = true;
    }

    public void OnClickPanel()
    {
        // Finds the icon holding the stored humanDataID and replays a click on it, sound included.
        // The first match wins, and no match does nothing.
        foreach (UIHeroBookIcon iter in listIcons)
        {
            UIHeroBookIcon panel = (UIHeroBookIcon)iter;
            if (panel.HumanDataID == humanDataID)
            {
                OnClickPanel(panel);
                return;
            }
        }
    }

	/// <summary>
	/// Selected human data id
	/// </summary>
	public int HumanDataID
	{
		get
		{
			return humanDataID;
		}
		set
		{
			// The field is written before HumanData is read, because that getter looks the data up
			// by humanDataID.
			humanDataID = value;
			// When no human data is found for the id, the screen is left unchanged.
			if(HumanData != null)
			{
                // Each call destroys the previous preview first; when quick reselection overlaps
                // the loads, each model that arrives replaces the one before it.
                StartCoroutine(LoadPreview());

			   if(humanDataID != -1)
				{
					// langList[40] supplies the caption shown before the max power-up value.
					labelMaxPowerup.text = SILANGUAGE.Instance.langList[40] + " : " + HumanData.max_powerup;
                    goInfo.SetActive(true);
				}
                else
                {
                    goInfo.SetActive(false);
                }

                int attackPower = HumanData.attack;
                int health = HumanData.health;
                int defensePower = HumanData.defense;
                labelAttackPower.text = attackPower.ToString();
                labelDefensePower.text = defensePower.ToString();
                labelHealth.text = health.ToString();

                labelHumanName.enabled = true;
                labelHumanName.text = HumanData.name;

                // All stars are hidden first. Then the first grade-many stars are shown 30 apart,
                // with each row centred on x = 30: grade 3 uses 0, 30 and 60, and grade 4 uses
                // -15, 15, 45 and 75. listStars must hold at least that many entries in display
                // order, and a grade outside 1 to 6 shows none.
                foreach (UISprite star in listStars)
                {
                    star.enabled = false;
                }

                if (HumanData.grade == 1)
                {
                    listStars[0].enabled = true;
                    listStars[0].transform.localPosition = new Vector3(30f, 0, 0);
                }
                else if (HumanData.grade == 2)
                {
                    listStars[0].enabled = true;
                    listStars[1].enabled = true;
                    listStars[0].transform.localPosition = new Vector3(15f, 0, 0);
                    listStars[1].transform.localPosition = new Vector3(45f, 0, 0);
                }
                else if (HumanData.grade == 3)
                {
                    listStars[0].enabled = true;
                    listStars[1].enabled = true;
                    listStars[2].enabled = true;
                    listStars[0].transform.localPosition = new Vector3(0f, 0, 0);
                    listStars[1].transform.localPosition = new Vector3(30f, 0, 0);
                    listStars[2].transform.localPosition = new Vector3(60f, 0, 0);
                }
                else if (HumanData.grade == 4)
                {
                    listStars[0].enabled = true;
                    listStars[1].enabled = true;
                    listStars[2].enabled = true;
                    listStars[3].enabled = true;
                    listStars[0].transform.localPosition = new Vector3(-15f, 0f, 0);
                    listStars[1].transform.localPosition = new Vector3(15f, 0f, 0);
                    listStars[2].transform.localPosition = new Vector3(45f, 0f, 0);
                    listStars[3].transform.localPosition = new Vector3(75f, 0f, 0);
                }
                else if (HumanData.grade == 5)
                {
                    listStars[0].enabled = true;
                    listStars[1].enabled = true;
                    listStars[2].enabled = true;
                    listStars[3].enabled = true;
                    listStars[4].enabled = true;
                    listStars[0].transform.localPosition = new Vector3(-30f, 0, 0);
                    listStars[1].transform.localPosition = new Vector3(0f, 0, 0);
                    listStars[2].transform.localPosition = new Vector3(30f, 0, 0);
                    listStars[3].transform.localPosition = new Vector3(60f, 0, 0);
                    listStars[4].transform.localPosition = new Vector3(90f, 0, 0);
                }
                else if (HumanData.grade == 6)
                {
                    listStars[0].enabled = true;
                    listStars[1].enabled = true;
                    listStars[2].enabled = true;
                    listStars[3].enabled = true;
                    listStars[4].enabled = true;
                    listStars[5].enabled = true;
                    listStars[0].transform.localPosition = new Vector3(-45f, 0, 0);
                    listStars[1].transform.localPosition = new Vector3(-15f, 0f, 0);
                    listStars[2].transform.localPosition = new Vector3(15f, 0, 0);
                    listStars[3].transform.localPosition = new Vector3(45f, 0, 0);
                    listStars[4].transform.localPosition = new Vector3(75f, 0, 0);
                    listStars[5].transform.localPosition = new Vector3(105f, 0, 0);
                }
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Get humanData by id.
	/// </summary>
	/// <value>The human data.</value>
	public SIDEFINE.HumanData HumanData
	{
		get
		{
			// Looks the data up again on every read, so it always follows the current humanDataID.
			return (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanDataID);
		}
	}
	
	private IEnumerator LoadPreview()
	{
		// The old models go first. The horse loads before the rider because LoadHuman mounts the
		// rider on a child of the horse.
		Destroy(goHorse);
        Destroy(goHuman);
		
		yield return StartCoroutine(LoadHorse(HumanData.horse_id));
		// HumanData is read again after the horse has loaded, so this uses whichever id is
		// selected at that moment.
		yield return StartCoroutine(LoadHuman(HumanData.id));
        // Runs after LoadHuman, so the rider is already under the horse when the horse's layer is
        // set.
        SIUTIL.Instance.SetLayerRecursively(goHorse, LayerMask.NameToLayer("Depth30"));
	}
	
	private IEnumerator LoadHorse(int horseID)
	{
		// The horse row is looked up by the horse id stored on the human data.
		SIDEFINE.HorseData horseData = (SIDEFINE.HorseData)SIINFO.Instance.GetData(SIINFO.EDataType.HorseData, horseID);

		// The listener only keeps the response handed to it, and that response is read once the
		// asset bundle Get coroutine finishes.
		AssetBundleListener abListener = new AssetBundleListener();
		// On a failed load goHorse stays destroyed, and LoadHuman then makes no rider.
		yield return StartCoroutine(SIABM.Instance.Get(abListener, (int)SIABM.EID.HorseModels, horseData.asset_name, typeof(GameObject), true));
		
		// A GetValid() result of 0 is the case this code treats as a successful load.
		if (abListener.response.GetValid() == 0)
		{
			// An earlier selection's load may have finished in the meantime; its model goes.
			Destroy(goHorse);
			goHorse = Instantiate(abListener.response.GetObj()) as GameObject;
			
			// Parented under the preview pivot with an identity local transform, so the model sits
			// exactly at the pivot.
			goHorse.transform.parent = pivotPreview.transform;
			goHorse.transform.localPosition = Vector3.zero;
			goHorse.transform.localEulerAngles = Vector3.zero;
			goHorse.transform.localScale = Vector3.one;
		}
	}
	
	private IEnumerator LoadHuman(int humanID)
	{
		SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, humanID);

		AssetBundleListener abListener = new AssetBundleListener();
		yield return StartCoroutine(SIABM.Instance.Get(abListener, (int)SIABM.EID.HumanModels, humanData.asset_name, typeof(GameObject), true));
		
		// The rider is created only when its load succeeded and a horse exists to carry it.
		if (abListener.response.GetValid() == 0 && goHorse != null)
		{
			Destroy(goHuman);
			goHuman = Instantiate(abListener.response.GetObj()) as GameObject;
			
			// Mounts the rider on the horse's Point002 child with a fixed offset, a 270 degree
			// turn about Y and a uniform 0.6696017 scale.
			goHuman.transform.parent = SIUTIL.Instance.FindChild(goHorse.transform, "Point002").transform;
			goHuman.transform.localPosition = new Vector3(-0.1f, -1.45f, 0);
			goHuman.transform.localEulerAngles = new Vector3(0, 270, 0);
			goHuman.transform.localScale = new Vector3(0.6696017f, 0.6696017f, 0.6696017f);

            // This coroutine does not finish until ReassignShader has run on the new rider, so
            // LoadPreview sets the layer only afterwards.
            yield return StartCoroutine(SIUTIL.Instance.ReassignShader(goHuman));
		}
	}
	
	private void OnGetChildObject(GameObject obj)
	{
		// GetComponentsInChildren without includeInactive skips inactive objects and includes obj
		// itself, so only active objects get bound. Names are matched exactly, and stars are
		// appended in hierarchy order, which decides which star is listStars[0].
		Transform[] children = obj.GetComponentsInChildren<Transform>();
		foreach(Transform child in children)
		{
            switch (child.name)
            {
                case "IconPanelOwnedHumans":
                    goIconPanelOwnedHumans = child.gameObject;
                    break;
                case "ClipPanelOwned":
                    pivotOwnedHumanList = child.gameObject;
                    scrollViewOwned = child.GetComponent<UIScrollView>();
                    break;
                case "AttackPower":
                    labelAttackPower = child.GetComponentInChildren<UILabel>();
                    break;
                case "DefensePower":
                    labelDefensePower = child.GetComponentInChildren<UILabel>();
                    break;
                case "Health":
                    labelHealth = child.GetComponentInChildren<UILabel>();
                    break;
                case "MaxPowerup":
                    labelMaxPowerup = child.GetComponent<UILabel>();
                    break;
                case "PivotPosition":
				    pivotPreview = child.gameObject;
				    break;
                case "ClipCamera":
			        goClipCamera = child.gameObject;
			        break;
                case "HumanName":
                    labelHumanName = child.GetComponentInChildren<UILabel>();
                    break;
                case "MainStar1":
                    listStars.Add(child.GetComponent<UISprite>());
                    break;
                case "MainStar2":
                    listStars.Add(child.GetComponent<UISprite>());
                    break;
                case "MainStar3":
                    listStars.Add(child.GetComponent<UISprite>());
                    break;
                case "MainStar4":
                    listStars.Add(child.GetComponent<UISprite>());
                    break;
                case "MainStar5":
                    listStars.Add(child.GetComponent<UISprite>());
                    break;
                case "MainStar6":
                    listStars.Add(child.GetComponent<UISprite>());
                    break;
				case "Info":
					goInfo = child.gameObject;
					break;
                case "OwnedHeroNum":
					ownedHeroNum = child.GetComponent<UILabel>();
					break;
                case "BtnGrade01":
					spriteBtnGrade01 = child.GetComponent<UISprite>();
					labelBtnGrade01 = child.GetComponentInChildren<UILabel>();
                    // Each grade button's label text comes from langList entries 41 to 46, in
                    // button order.
                    labelBtnGrade01.text = SILANGUAGE.Instance.langList[41];
					break;
                    
                case "BtnGrade02":
					spriteBtnGrade02 = child.GetComponent<UISprite>();
					labelBtnGrade02 = child.GetComponentInChildren<UILabel>();
                    labelBtnGrade02.text = SILANGUAGE.Instance.langList[42];
					break;
                    
                case "BtnGrade03":
					spriteBtnGrade03 = child.GetComponent<UISprite>();
					labelBtnGrade03 = child.GetComponentInChildren<UILabel>();
                    labelBtnGrade03.text = SILANGUAGE.Instance.langList[43];
					break;
                    
                case "BtnGrade04":
					spriteBtnGrade04 = child.GetComponent<UISprite>();
					labelBtnGrade04 = child.GetComponentInChildren<UILabel>();
                    labelBtnGrade04.text = SILANGUAGE.Instance.langList[44];
					break;
                    
                case "BtnGrade05":
					spriteBtnGrade05 = child.GetComponent<UISprite>();
					labelBtnGrade05 = child.GetComponentInChildren<UILabel>();
                    labelBtnGrade05.text = SILANGUAGE.Instance.langList[45];
					break;
                    
                case "BtnGrade06":
					spriteBtnGrade06 = child.GetComponent<UISprite>();
					labelBtnGrade06 = child.GetComponentInChildren<UILabel>();
                    labelBtnGrade06.text = SILANGUAGE.Instance.langList[46];
					break;

                case "HelpMsg":
                    labelMsg = child.GetComponent<UILabel>();
                    // The help message text comes from langList[47].
                    labelMsg.text = SILANGUAGE.Instance.langList[47];
                    break;
            }
		}
	}

    void Awake()
    {
		// Binding runs first because the lines below use goClipCamera, goInfo, labelHumanName and
		// listStars.
		OnGetChildObject(this.gameObject);
        
        // Requires an object named CameraDepth20 with a Camera in the scene; otherwise
        // GameObject.Find returns null and this line throws.
        goClipCamera.GetComponent<UIViewport>().sourceCamera = GameObject.Find("CameraDepth20").GetComponent<Camera>();
        
        // The info panel, name and stars stay hidden until a hero is selected.
        goInfo.SetActive(false);
		labelHumanName.enabled = false;
		foreach(UISprite star in listStars)
		{
			star.enabled = false;
		}
	}

	// Use this for initialization
	void Start () 
	{
        // Sets grade 1 directly and calls OnGradeTweenFinished without the tween, so the first
        // grid appears as soon as the screen starts.
        currentGrade = 1;
        OnGradeTweenFinished();
	}
    
    public class sortOnGrade : IComparer<UIHeroBookIcon>{
        private bool desc = false;

        public sortOnGrade(bool desc)
        {
            this.desc = desc;
        }

        /// <summary>
        /// Orders by grade, then by name using string.CompareTo. With desc false, a lower grade or
        /// an earlier name comes first: grade 2 against grade 3 returns -1, while with desc true it
        /// returns 1. Equal grade and name give 0.
        /// </summary>
        public int Compare(UIHeroBookIcon xi, UIHeroBookIcon yi)
        {
            int asc = desc ? -1 : 1;
            int des = desc ? 1 : -1;

            string x = string.Empty;
            string y = string.Empty;
            
            x = xi.HumanData.name;
            y = yi.HumanData.name;

            if (xi.HumanData.grade > yi.HumanData.grade)
            {
                return asc;
            }
            else if (xi.HumanData.grade < yi.HumanData.grade)
            {
                return des;
            }
            else
            {
                if (x.CompareTo(y) < 0)
                {
                    return des;
                }
                else if (x.CompareTo(y) > 0)
                {
                    return asc;
                }
            }

            return 0;
        }
    }
	
	/// <summary>
	/// Stores the response passed to HandleResponse through the explicit interface implementation,
	/// so LoadHorse and LoadHuman can read it after their Get coroutine.
	/// </summary>
	private class AssetBundleListener : SIABM.IABMResponseListener
	{
		public SIABM.IABMResponse response;
		
		void SIABM.IABMResponseListener.HandleResponse(SIABM.IABMResponse response)
		{
			this.response = response;
		}
	}}
