/*
 * Runs a screen where one owned card, the target, is strengthened by sacrificing another, the
 * source, either by powerup or by evolution. Awake binds the fields to child objects by name.
 * Start and later Init reset the view and fill a five-column grid of eligible source cards from
 * SIINFO's card dictionary. Tapping an icon sets srcHumanID and the previews, and the action
 * button's tween leads to OnActionTweenFinished, which checks gold and sends a request whose reply
 * HandleResponse stores in fields before starting the effect tweens. FinishEffectMove and the
 * per-frame poll in Update then apply the result to the local card records, remove the source card
 * and show the result; a failed powerup first animates the exp bar over AddExpDuration seconds.
 * Continue leads back to Init, and IsProcessing blocks list taps and action presses from the first
 * action press until Init or the gold prompt clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIReinforcement : MonoBehaviour, INetworkResponseListener
{
    #region EReinforceState
    /// <summary>
    /// Selects the mode that nearly every method here branches on. None is the default value of
    /// reinforceState; in that mode GenerateOwnedHumans builds an empty grid, GetExpectedCost
    /// returns 0 and SetActionButton changes nothing.
    /// </summary>
    public enum EReinforceState
    {
        None,
        Powerup,
        Evolution
    }
    #endregion

    #region ESortType
    /// <summary>
    /// Key used to order listIcons when SortType is set; both keys are applied in descending order
    /// by the comparers below.
    /// </summary>
    public enum ESortType
    {
        Level,
        Grade
    }
    #endregion

    #region UI

    /// <summary>
    /// Star sprites for the target and source slots, filled by OnGetChildObject in hierarchy order;
    /// SetTargetHuman and SetSrcHuman enable the first grade entries of each.
    /// </summary>
    public List<UISprite> spriteTargetStars = new List<UISprite>();
    public List<UISprite> spriteSrcStars = new List<UISprite>();
    public UISprite		spriteBtnAction       = null;
    public UISprite		spriteBtnContinue     = null;
    public UILabel		labelContinue         = null;
    public UILabel		labelAction           = null;
    public UILabel		labelValue            = null;
    
    public UILabel      labelTextTarget       = null;
    public UILabel      labelTextSrc          = null;

    public GameObject	goTarget              = null;
    public GameObject	goSrc                 = null;

    public UISprite		spriteTarget          = null;
    public TweenPosition tpSpriteTarget       = null;
    public UISprite     spriteSrc             = null;

    public UISprite     spritePlus			  = null;

    public GameObject    goTextBG             = null;

    public GameObject   goIconPanelOwnedHumans = null;
    public GameObject   goIconPanelAllHumans   = null;

    public GameObject   pivotOwnedHumanList    = null;
    public GameObject   pivotAllHumanList      = null;

    public UIScrollView scrollViewOwned        = null;
    public UIScrollView scrollViewAll          = null;

    public UISprite     spriteBtnOwnedList     = null;
    public UILabel      labelBtnOwnedList      = null;

    public UILabel      labelSortLeft          = null;
    public UILabel      labelSortRight         = null;

    public UISprite		spriteAvatarEffect01   = null;
    public UISprite		spriteAvatarEffect02   = null;
    public UISprite     spriteAvatarEffectFinish = null;
    public UILabel      labelFailEffect        = null;
    public UILabel      labelFailEffectDesc    = null;
    public UILabel      labelSuccessEffect     = null;
    public GameObject   labelSuccessEffectDesc = null;
    public UILabel      labelCurGrade          = null;
    public UILabel      labelExpectedGrade     = null;
    public UILabel      labelCurMaxLevel       = null;
    public UILabel      labelExpectedMaxLevel  = null;
	
    public UILabel      labelSuccessProb       = null;
    public UILabel      labelSuccessProbDesc   = null;
    public UILabel      labelEvolutionDesc     = null;
    public UILabel      labelResultName        = null;
    public UILabel      labelSuccessAbility    = null;
    public UILabel      labelGradeDesc         = null;
    public UILabel      labelMaxLvDesc         = null;

    public UILabel      labelReinforcementResult        = null;
    public GameObject   goReinforcementResultSuccessDesc = null;
    public GameObject   goReinforcementResultFailDesc    = null;
    public UILabel      labelResultIntension             = null;
    public UILabel      labelResultMaxLv                 = null;
    public UILabel      labelResultCurGrade              = null;
    public UILabel      labelResultExpectedGrade         = null;
    public UILabel      labelResultCurMaxLevel           = null;
    public UILabel      labelResultExpectedMaxLevel      = null;
    public UILabel      labelReinforcementResultFailDesc = null;
    public UISprite     spriteLevelMark                = null;
    public UILabel      labelLevel                     = null;
    public UILabel      labelExp                       = null;
    public GameObject   goExpBarScale                  = null;
    #endregion

    /// <summary>
    /// Seconds over which a failed powerup's exp gain is spread. Update scales each frame's share
    /// of TotalAddedExp by deltaTime divided by this value.
    /// </summary>
    public const float  AddExpDuration  = 3.0f;

    /// <summary>
    /// Backing field of SortType; new ESortType() is the first member, Level, until
    /// GenerateOwnedHumans sets Grade.
    /// </summary>
    private ESortType   sortType        = new ESortType();
    /// <summary>
    /// Ids here are keys of SIINFO.Instance.DictHumanInfo, and -1 means unset. HandleResponse
    /// overwrites both with the ids the server echoes, and ShowEvolutionResult replaces
    /// targetHumanID with the evolved card's id.
    /// </summary>
    public  int         targetHumanID   = -1;
    public  int         srcHumanID      = -1;
    /// <summary>
    /// Ids returned by do_human_evolve: newHumanInfoID becomes the key of the new entry in
    /// DictHumanInfo, and newHumanID is stored as its human_id for the HumanData lookup.
    /// </summary>
    public  int         newHumanInfoID  = -1;
    public  int         newHumanID      = -1;
    public  float       AddExpBeginTime = 0.0f;

    /// <summary>
    /// Backing field of ReinforceState; new EReinforceState() is None until a caller assigns a
    /// mode.
    /// </summary>
    private EReinforceState reinforceState = new EReinforceState();

    /// <summary>
    /// Icons now in the owned grid. Their order in this list is their display order once Reorder
    /// has run, and ClearList destroys them all before each rebuild.
    /// </summary>
    public List<UIHumanListIcon> listIcons = new List<UIHumanListIcon>();

    /// <summary>
    /// Powerup results copied from the response. IsSuccess equal to 1 means success; CurPowerup and
    /// CurMaxLevel are written to the target on success, and CurMaxLevel again after the failure
    /// animation; TotalAddedExp is the exp animated on failure, and FinalExp is the exp written
    /// when that animation ends.
    /// </summary>
    public int          IsSuccess               = 0;
    public int          CurPowerup              = 0;
    public int          CurMaxLevel             = 0;
    public int          TotalAddedExp           = 0;
    public int          FinalExp                = 0;
    /// <summary>
    /// Cash reward from the last powerup response. While it is above 0, leaving the screen asks for
    /// confirmation first; Init does not reset it.
    /// </summary>
    public int          RewardCash              = 0;

    /// <summary>
    /// Exp already added by the current animation. Update compares it with TotalAddedExp to size
    /// the last step, and OnFinishAddingExp sets it back to 0.
    /// </summary>
    public int          AccumulatedAddedExp     = 0;
    /// <summary>
    /// Set by FinishEffectMove and read each frame by Update. It guards the poll of the finish
    /// sprite animation.
    /// </summary>
    public bool         IsPlayingAvatarEffectFinish = false;
    public bool         IsAddingExp             = false;

    /// <summary>
    /// Level and cumulative exp shown while the failure animation runs. ShowPowerupResult seeds
    /// them from the target record, and AddExp advances them; the record itself changes only in
    /// OnFinishAddingExp.
    /// </summary>
    public int          CurLevel                = 0;
    public int          CurExp                  = 0;

    /// <summary>
    /// While set, list taps and new action presses are ignored.
    /// </summary>
    public bool         IsProcessing            = false;

    #region INetworkResponseListener Members

    /// <summary>
    /// Dispatches on the command name of the response; other commands are ignored. DATA is the
    /// LitJson payload, and each field is cast straight to int.
    /// </summary>
    void INetworkResponseListener.HandleResponse(INetworkResponse response) 
    {
        int CODE = response.GetCODE();
        string CMD = response.GetCMD();
        string MSG = response.GetMSG();
        LitJson.JsonData DATA = response.GetData() as LitJson.JsonData;
        ENetworkResponseType valid = response.GetValid();

        switch (CMD)
        {
            case "do_human_powerup":
                {
                    // Every field is read before the validity check, so the response must carry
                    // all of them even when valid is not SUCCESS.
                    IsSuccess = (int)DATA["is_success"];
                    targetHumanID = (int)(DATA["target_human_list_id"]);
                    srcHumanID = (int)(DATA["src_human_list_id"]);
                    CurPowerup = (int)DATA["cur_powerup"];
                    CurMaxLevel = (int)DATA["cur_max_level"];
                    TotalAddedExp = (int)DATA["added_exp"];
                    FinalExp = (int)DATA["cur_exp"];
                    RewardCash = (int)DATA["reward_cash"];

                    // Gold and cash are copied to the local user before the validity check, and
                    // the top menu is refreshed so it shows the new totals.
                    SIINFO.Instance.UserInfo.gold = (int)DATA["gold"];
                    SIINFO.Instance.UserInfo.cash = (int)DATA["cash"];
                    SIUI.Instance.TopMenuResetInfo();

                    // The result effect plays, and the waiting timer closes, only for a valid
                    // response; otherwise it stays open.
                    if (valid == ENetworkResponseType.SUCCESS)
                    {
                        SIUI.Instance.CloseWaitingTimer();
                        ShowReinforcementEffect();
                    }
                }
                break;
            case "do_human_evolve":
                {
                    // The evolve reply carries the ids of both consumed cards and of the card that
                    // replaces them; only gold is refreshed here, cash is not read.
                    targetHumanID = (int)(DATA["target_human_list_id"]);
                    srcHumanID = (int)(DATA["src_human_list_id"]);
                    newHumanInfoID = (int)(DATA["new_human_info_id"]);
                    newHumanID = (int)(DATA["new_human_id"]);

                    SIINFO.Instance.UserInfo.gold = (int)DATA["gold"];
                    SIUI.Instance.TopMenuResetInfo();

                    if (valid == ENetworkResponseType.SUCCESS)
                    {
                        SIUI.Instance.CloseWaitingTimer();
                        ShowReinforcementEffect();
                    }
                }
                break;
            // This command replays the effect without reading any data.
            case "list_humaninfo":
                {
                    SIUI.Instance.CloseWaitingTimer();
                    ShowReinforcementEffect();
                }
                break;
        }
    }

    /// <summary>
    /// Setting it sorts listIcons, recolours the two sort labels and repositions the icons. There
    /// is no equality check, so assigning the current value sorts and lays out the grid again.
    /// </summary>
    public ESortType SortType
    {
        get { return sortType; }
        set
        {
            sortType = value;
            if (sortType == ESortType.Grade)
            {
                SortGrade();
            }
            else if (sortType == ESortType.Level)
            {
                SortLevel();
            }
        }
    }

    /// <summary>
    /// Callback for the exit notice. Any answer other than Yes leaves the screen open; Yes does the
    /// same close as the no-reward path of OnClickExit.
    /// </summary>
    private void ConfirmCloseUI(UINoticeWindow.EType type)
    {
        if (type == UINoticeWindow.EType.No)
        {
            return;
        }
        else if (type == UINoticeWindow.EType.Yes)
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume);
            
            SIUI.Instance.CloseUI(SIUI.EOpenUIType.Reinforcement);
            // The Team screen opens on targetHumanID, which after an evolution already names the
            // new card.
            SIUI.Instance.OpenUI(SIUI.EOpenUIType.Team, targetHumanID, -1, false);
        }
    }

    private void OnClickExit()
    {
        // Leaving with a pending cash reward first shows a one-button notice; the screen closes
        // only when that notice returns Yes.
        if (RewardCash > 0)
        {
            // langList[130] is used as a format string, and its {0} receives the reward amount.
            string desc = string.Format(SILANGUAGE.Instance.langList[130], RewardCash);
            GameObject goWindow = SIUI.Instance.OpenNoticeWindow();
            UINoticeWindow window = goWindow.GetComponent<UINoticeWindow>();
            window.SetTitle(SILANGUAGE.Instance.langList[0]);
            window.SetDesc(desc);
            window.SetStyle(UINoticeWindow.EStyle.One);
            window.SetYes(SILANGUAGE.Instance.langList[20]);
            // Nothing closes here; the close waits for ConfirmCloseUI to receive the answer.
            window.Confirm += ConfirmCloseUI;
        }
        else
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume);

            SIUI.Instance.CloseUI(SIUI.EOpenUIType.Reinforcement);
            SIUI.Instance.OpenUI(SIUI.EOpenUIType.Team, targetHumanID, -1, false);
        }
    }

    /// <summary>
    /// The left button sorts by level and the right by grade. Both orders are descending because
    /// the comparers are built with desc set to true.
    /// </summary>
    private void OnClickSortLeft()
    {
        SortType = ESortType.Level;
    }

    private void OnClickSortRight()
    {
        SortType = ESortType.Grade;
    }

    /// <summary>
    /// Destroys each icon's object and then empties the list, so the grid can be rebuilt from
    /// nothing. Unity carries out Destroy at the end of the frame, not at once.
    /// </summary>
    private void ClearList()
    {
        foreach (UIHumanListIcon icon in listIcons)
        {
            GameObject.Destroy(icon.gameObject);
        }
        listIcons.Clear();
    }

    private IEnumerator LateScrollBar()
    {
        yield return new WaitForSeconds(0.1f);   
    }

    /// <summary>
    /// Rebuilds the owned-card grid for the current mode from DictHumanInfo. In both modes it skips
    /// team members and the target; Evolution adds the grade and growth checks. It places one icon
    /// per kept card, then sorts by grade and scrolls back to the start.
    /// </summary>
    private void GenerateOwnedHumans()
    {
        {
            // Marks the owned-list tab as active with the on sprite and the same gold tint that
            // the sort methods give the active sort label.
            spriteBtnOwnedList.spriteName = "large_buttons_on";
            labelBtnOwnedList.color = new Color(248.0f / 255.0f, 218.0f / 255.0f, 140.0f / 255.0f);
            goIconPanelOwnedHumans.SetActive(true);
            
            // The all-cards panel is hidden; this method fills only the owned list.
            goIconPanelAllHumans.SetActive(false);

            labelSortLeft.text = SILANGUAGE.Instance.langList[13];
            labelSortRight.text = SILANGUAGE.Instance.langList[14];
        
            ClearList();

            if (reinforceState == EReinforceState.Powerup)
            {
                foreach (KeyValuePair<int, SIDEFINE.HumanInfo> pair in SIINFO.Instance.DictHumanInfo)
                {
                    SIDEFINE.HumanInfo info = pair.Value;
                    SIDEFINE.HumanData data = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, info.human_id) as SIDEFINE.HumanData;

                    // Cards placed in any of the three team slots cannot be sacrificed and are
                    // left out of the list.
                    if (SIINFO.Instance.UserInfo.team_slot_0 == info.id ||
                        SIINFO.Instance.UserInfo.team_slot_1 == info.id ||
                        SIINFO.Instance.UserInfo.team_slot_2 == info.id)
                    {
                        continue;
                    }

                    // The target itself is never offered as its own material.
                    if (info.id == targetHumanID)
                    {
                        continue;
                    }


                    // The grid has 5 columns, 98 apart and 130 per row, e.g. the 7th icon (index
                    // 6) sits at column 1, row 1.
                    float x = (listIcons.Count % 5) * 98.0f; // Column
                    int rowCount = listIcons.Count / 5;
                    float y = rowCount * 130.0f;
                
                    // Each icon is a new instance of the list icon template under the owned clip
                    // panel. Offsets 65 and -63 place the first cell, and later rows go downward.
                    GameObject GoListIcon = (GameObject)(GameObject.Instantiate(Resources.Load("UI/UIHuman/UIHumanListIconTemplate")));
                    GoListIcon.transform.parent = pivotOwnedHumanList.transform;
                    GoListIcon.transform.localPosition = new Vector3(65.0f + x, -63.0f - y, 0.0f);
                    GoListIcon.transform.localEulerAngles = Vector3.zero;
		            GoListIcon.transform.localScale = Vector3.one;
                    UIHumanListIcon UIHumanIcon = GoListIcon.GetComponent<UIHumanListIcon>();
                    // The icon keeps the card's list id; OnClickPanel later copies it into
                    // srcHumanID.
                    UIHumanIcon.HumanInfoID = info.id;
                    listIcons.Add(UIHumanIcon);
                }
            }
            else if (reinforceState == EReinforceState.Evolution)
            {
                // The target's grade is looked up once, outside the loop, for the grade match
                // below.
                SIDEFINE.HumanInfo targetHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
                SIDEFINE.HumanData targetHumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, targetHumanInfo.human_id) as SIDEFINE.HumanData;

                foreach (KeyValuePair<int, SIDEFINE.HumanInfo> pair in SIINFO.Instance.DictHumanInfo)
                {
                    SIDEFINE.HumanInfo info = pair.Value;
                    SIDEFINE.HumanData data = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, info.human_id) as SIDEFINE.HumanData;

                    if (SIINFO.Instance.UserInfo.team_slot_0 == info.id ||
                        SIINFO.Instance.UserInfo.team_slot_1 == info.id ||
                        SIINFO.Instance.UserInfo.team_slot_2 == info.id)
                    {
                        continue;
                    }

                    if (info.id == targetHumanID)
                    {
                        continue;
                    }

                    int targetGrade = targetHumanData.grade;
                    int curGrade = data.grade;
                    // Evolution material must share the target's grade and be fully powered up and
                    // at its current level cap.
                    if (targetGrade != curGrade)
                    {
                        continue;
                    }
                    
                    if (info.cur_powerup < data.max_powerup || info.cur_level < info.cur_max_level)
                    {
                        continue;
                    }

                    float x = (listIcons.Count % 5) * 98.0f; // Column
                    int rowCount = listIcons.Count / 5;
                    float y = rowCount * 130.0f;
                
                    GameObject GoListIcon = (GameObject)(GameObject.Instantiate(Resources.Load("UI/UIHuman/UIHumanListIconTemplate")));
                    GoListIcon.transform.parent = pivotOwnedHumanList.transform;
                    GoListIcon.transform.localPosition = new Vector3(65.0f + x, -63.0f - y, 0.0f);
                    GoListIcon.transform.localEulerAngles = Vector3.zero;
		            GoListIcon.transform.localScale = Vector3.one;
                    UIHumanListIcon UIHumanIcon = GoListIcon.GetComponent<UIHumanListIcon>();
                    UIHumanIcon.HumanInfoID = info.id;
                    listIcons.Add(UIHumanIcon);
                }
            }

            // Setting the property both sorts and repositions the icons, so newly built lists
            // always open sorted by grade.
            SortType = ESortType.Grade;

            // Resets the scroll view to its starting position, so a rebuilt list is shown from its
            // first row.
            scrollViewOwned.ResetPosition();
        }
    }

    /// <summary>
    /// Sorts descending by level, lights the left label and greys the right one, then moves the
    /// icons to match the new order.
    /// </summary>
    private void SortLevel()
    {
        sortOnLevel sortLevel = new sortOnLevel(true);
        listIcons.Sort(sortLevel);
        labelSortLeft.color = new Color(248.0f / 255.0f, 218.0f / 255.0f, 140.0f / 255.0f);
        labelSortRight.color = Color.gray;
        Reorder();
    }

    /// <summary>
    /// Mirror of SortLevel for grade, with the label colours swapped.
    /// </summary>
    private void SortGrade()
    {
        sortOnGrade sortGrade = new sortOnGrade(true);
        listIcons.Sort(sortGrade);
        labelSortRight.color = new Color(248.0f / 255.0f, 218.0f / 255.0f, 140.0f / 255.0f);
        labelSortLeft.color = Color.gray;
        Reorder();
    }

    /// <summary>
    /// Places each icon by its index in listIcons, using the same 5-column grid as
    /// GenerateOwnedHumans, so screen positions follow list order. For example, index 12 is column
    /// 2, row 2, at (261, -323).
    /// </summary>
    private void Reorder()
    {
        int count = 0;
        foreach (UIHumanListIcon icon in listIcons)
        {
            float x = (count % 5) * 98.0f; // Column
            int rowCount = count / 5;
            float y = rowCount * 130.0f;
            
            icon.gameObject.transform.localPosition = new Vector3(65.0f + x, -63.0f - y, 0.0f);
            ++count;
        }

        // The coroutine only waits 0.1 s and does nothing afterwards.
        StartCoroutine(LateScrollBar());
    }
    
    #endregion

    /// <summary>
    /// Removes the selection highlight from every icon; srcHumanID and the previews are left as
    /// they are.
    /// </summary>
    public void ClearSelect()
    {
        foreach (UIHumanListIcon icon in listIcons)
        {
            icon.spriteSelect.enabled = false;
        }
    }

	#region Click

    /// <summary>
    /// Handles a tap on a list icon: the card becomes the source, the source slot and previews are
    /// refreshed, the highlight moves and the action button appears.
    /// </summary>
    private void OnClickPanel(UIHumanListIcon panel)
    {
        if (IsProcessing)
        {
            return;
        }

        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Avatar_Click, SIINFO.Instance.effectVolume);

        // Tapping the already chosen card does nothing, so the sound plays but the preview is not
        // rebuilt.
        if (srcHumanID == panel.HumanInfoID)
        {
            return;
        }

        // srcHumanID must be set before SetSrcHuman and SetReinforcementEffect run, because both
        // look the card up by this id.
        srcHumanID = panel.HumanInfoID;
        SetSrcHuman();

        SetReinforcementEffect();

        foreach (UIHumanListIcon icon in listIcons)
        {
            icon.spriteSelect.enabled = false;
        }

        // The highlight is not shown on icons whose own selected marker is already active.
        if (!panel.spriteSelected.gameObject.activeSelf)
        {
            panel.spriteSelect.enabled = true;
        }

        // The action button is shown only after a card is picked; Init and OnActionTweenFinished
        // hide it again.
        spriteBtnAction.gameObject.SetActive(true);
    }

    #endregion

    #region Reinforce

    /// <summary>
    /// Mode read by the list filter, cost lookup, previews, effects and result steps to choose
    /// their branch.
    /// </summary>
    public EReinforceState ReinforceState
    {
        get { return reinforceState; }
        // The state only switches mode; callers must call Init or Refresh afterwards for labels
        // and cost to follow.
        set
        {
            if (reinforceState != value)
            {
                reinforceState = value;
            }
        }
    }

    /// <summary>
    /// Sets the target caption for the mode and refreshes the action button. In Evolution it also
    /// shows the text background and the evolution description, which Init hides again.
    /// </summary>
    private void Refresh()
    {
        if (ReinforceState == EReinforceState.Powerup)
        {
            labelTextTarget.text = SILANGUAGE.Instance.langList[21];
        }
        else if (ReinforceState == EReinforceState.Evolution)
        {
            labelTextTarget.text = SILANGUAGE.Instance.langList[22];

            goTextBG.SetActive(true);
            labelEvolutionDesc.gameObject.SetActive(true);
        }

        SetActionButton();
    }

    /// <summary>
    /// Shows the action caption and the expected gold cost, formatted by ConvertComma. Both
    /// branches call the same GetExpectedCost, which picks the powerup or evolution table on its
    /// own.
    /// </summary>
    public void SetActionButton()
    {
        if (ReinforceState == EReinforceState.Powerup)
        {
            labelAction.text = SILANGUAGE.Instance.langList[31];

            int expectedCost = GetExpectedCost();
            labelValue.text = SIUTIL.Instance.ConvertComma(expectedCost);
            
            
        }
        else if (ReinforceState == EReinforceState.Evolution)
        {
            labelAction.text = SILANGUAGE.Instance.langList[38];

            int expectedCost = GetExpectedCost();
            labelValue.text = SIUTIL.Instance.ConvertComma(expectedCost);
        }
    }

    /// <summary>
    /// Callback for the gold shortage notice. On Yes it opens the shop list if needed and switches
    /// it to the Gold tab; this screen is not closed here.
    /// </summary>
    private void ConfirmGotoGoldShop(UINoticeWindow.EType type)
    {
        if (type == UINoticeWindow.EType.No)
        {
            return;
        }
        else if (type == UINoticeWindow.EType.Yes)
        {
            // GetUI is tested first, so a shop that is already open gets its tab switched instead
            // of a second one being opened.
            if (SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList))
            {
                SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Gold;
            }
            else
            {
                SIUI.Instance.OpenUI(SIUI.EOpenUIType.ShopList);
                SIUI.Instance.GetUI(SIUI.EOpenUIType.ShopList).GetComponent<UIShop>().TabState = UIShop.ETabState.Gold;

            }
            return;
        }
    }

    private void OnClickAction(GameObject go)
    {
        if (IsProcessing)
        {
            return;
        }
        // The flag is set before the tween check and is cleared by Init, or by the gold shortage
        // prompt, so every other path that reaches here must end in Init or the list stays locked.
        IsProcessing = true;

        TweenScale scale = go.GetComponent<TweenScale>();
        // A running tween means the press is already in progress; the tween's finish callback
        // carries the action on.
        if (scale.enabled)
        {
            return;
        }
        // Rewinding first makes every accepted press play the full tween from its start scale.
        scale.ResetToBeginning();
        scale.PlayForward();
    }
    
    /// <summary>
    /// Compares the expected cost with the local gold. If the gold is enough, it sends the request
    /// for the current mode; otherwise it opens the shortage notice and clears IsProcessing.
    /// </summary>
    public void OnActionTweenFinished()
    {
        if (ReinforceState == EReinforceState.Powerup)
        {
            int expectedCost = GetExpectedCost();

            // The gold check here is a client-side guard only; on shortage no request is sent and
            // the gold shop is offered.
            if (expectedCost > SIINFO.Instance.UserInfo.gold)
            {
                GameObject goWindow = SIUI.Instance.OpenNoticeWindow();
                UINoticeWindow window = goWindow.GetComponent<UINoticeWindow>();
                window.SetTitle(SILANGUAGE.Instance.langList[0]);
                window.SetDesc(SILANGUAGE.Instance.langList[113]);
                window.Confirm += ConfirmGotoGoldShop;
                IsProcessing = false;
            }
            else
            {
                // IsProcessing stays set while the request is in flight and through the result,
                // until the next Init.
                ActionPowerup();
            }
        }
        else if (ReinforceState == EReinforceState.Evolution)
        {
            int expectedCost = GetExpectedCost();

            if (expectedCost > SIINFO.Instance.UserInfo.gold)
            {
                GameObject goWindow = SIUI.Instance.OpenNoticeWindow();
                UINoticeWindow window = goWindow.GetComponent<UINoticeWindow>();
                window.SetTitle(SILANGUAGE.Instance.langList[0]);
                window.SetDesc(SILANGUAGE.Instance.langList[113]);
                window.Confirm += ConfirmGotoGoldShop;
                IsProcessing = false;
            }
            else
            {
                ActionEvolution();
            }

        }

        // The action button hides after either outcome, including the shortage prompt, so a new
        // card must be picked to try again.
        spriteBtnAction.gameObject.SetActive(false);
    }

    /// <summary>
    /// Continue has no IsProcessing check; a press while its tween is running is ignored, and
    /// OnContinueTweenFinished does the work.
    /// </summary>
    private void OnClickContinue(GameObject go)
    {
        TweenScale scale = go.GetComponent<TweenScale>();
        if (scale.enabled)
        {
            return;
        }
        scale.ResetToBeginning();
        scale.PlayForward();
    }

    /// <summary>
    /// Reads the target from local data that already holds the applied result. After an evolution
    /// targetHumanID names the new card, whose cur_powerup is 0, so the max-powerup check runs on
    /// that card.
    /// </summary>
    public void OnContinueTweenFinished()
    {
        SIDEFINE.HumanInfo TargetHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
        SIDEFINE.HumanData TargetHumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, TargetHumanInfo.human_id) as SIDEFINE.HumanData;

        // Once the target reaches its max powerup, Continue shows a notice instead of resetting,
        // and the screen stays on the result.
        if (TargetHumanInfo.cur_powerup >= TargetHumanData.max_powerup)
        {
            GameObject goWindow = SIUI.Instance.OpenNoticeWindow();
            UINoticeWindow window = goWindow.GetComponent<UINoticeWindow>();
            window.SetTitle(SILANGUAGE.Instance.langList[0]);
            window.SetDesc(SILANGUAGE.Instance.langList[19]);
            window.SetStyle(UINoticeWindow.EStyle.One);
            window.SetYes(SILANGUAGE.Instance.langList[20]);

        }
        else
        {
            // Init rebuilds the list without the consumed card, because OnFinishAvatarEffectFinish
            // has already removed it from DictHumanInfo.
            Init();
        }
    }

    /// <summary>
    /// Opens the waiting overlay and runs the request coroutine with this screen passed as the
    /// response listener. HandleResponse closes the overlay for a SUCCESS reply.
    /// </summary>
    public void ActionPowerup()
    {
        SIUI.Instance.OpenWaitingTimer();
        StartCoroutine(SINETCMD.Instance.do_human_powerup(this, SIINFO.Instance.UserInfo.id, targetHumanID, srcHumanID));
    }

    public void ActionEvolution()
    {
        SIUI.Instance.OpenWaitingTimer();
        StartCoroutine(SINETCMD.Instance.do_human_evolve(this, SIINFO.Instance.UserInfo.id, targetHumanID, srcHumanID));
    }

    /// <summary>
    /// Hides all target stars, then, for a set target, shows its avatar and one star per grade
    /// point; for example, grade 4 enables star indexes 0 to 3.
    /// </summary>
    public void SetTargetHuman()
    {
        foreach (UISprite sprite in spriteTargetStars)
        {
            sprite.enabled = false;
        }

        // With no target the stars stay hidden and the avatar keeps its previous sprite.
        if (targetHumanID == -1)
        {
            return;
        }

        // A target id missing from the local list fails here, so the target must be set before
        // Init runs.
        SIDEFINE.HumanInfo HumanInfoData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;		
        SIDEFINE.HumanData HumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, HumanInfoData.human_id) as SIDEFINE.HumanData;

        string AvatarSpriteName = HumanData.asset_name;
        spriteTarget.spriteName = AvatarSpriteName;

        // Star sprites are collected by name in OnGetChildObject, so grade must not exceed the
        // number found (six names are matched).
        for (int i = 0; i < HumanData.grade; ++i)
        {
            spriteTargetStars[i].enabled = true;
        }
    }

    public void SetSrcHuman()
    {
        foreach (UISprite sprite in spriteSrcStars)
        {
            sprite.enabled = false;
        }

        // No material chosen yet shows a placeholder sprite and no stars.
        if (srcHumanID == -1)
        {
            spriteSrc.spriteName = "nothing";
            return;
        }
        // Same lookup as SetTargetHuman, but for srcHumanID and the source slot.
        SIDEFINE.HumanInfo HumanInfoData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, srcHumanID) as SIDEFINE.HumanInfo;
        SIDEFINE.HumanData HumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, HumanInfoData.human_id) as SIDEFINE.HumanData;

        string AvatarSpriteName = HumanData.asset_name;
        spriteSrc.spriteName = AvatarSpriteName;

        for (int i = 0; i < HumanData.grade; ++i)
        {
            spriteSrcStars[i].enabled = true;
        }
    }

    /// <summary>
    /// Fills the powerup preview for the chosen pair: success chance, the exp gained on failure,
    /// and current against expected powerup and max level. Both ids must be set. Evolution shows no
    /// preview here.
    /// </summary>
    public void SetReinforcementEffect()
    {
        if (reinforceState == EReinforceState.Powerup)
        {
            labelSuccessProb.gameObject.SetActive(true);
            labelSuccessProbDesc.gameObject.SetActive(true);

            goTextBG.SetActive(true);
            labelFailEffect.gameObject.SetActive(true);
            labelFailEffectDesc.gameObject.SetActive(true);
            labelSuccessEffect.gameObject.SetActive(true);
            labelSuccessEffectDesc.SetActive(true);
            int expectedProb = GetExpectedSuccessProb();
            int addedExp = GetExpectedAddedExp();
            labelSuccessProbDesc.text = expectedProb + "%";
            // NGUI colour tags in brackets give the exp figure and the text after it different
            // colours.
            labelFailEffectDesc.text = "[6bf22b]+" + addedExp + " [ffffff]" + SILANGUAGE.Instance.langList[30];

            SIDEFINE.HumanInfo targetHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
            SIDEFINE.HumanData targetHumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, targetHumanInfo.human_id) as SIDEFINE.HumanData;
            labelCurGrade.text = "+" + targetHumanInfo.cur_powerup;
            // Preview assumes each successful powerup adds exactly one step and raises the max
            // level by 2, e.g. +3 with cap 40 previews +4 with cap 42.
            labelExpectedGrade.text = "+" + (targetHumanInfo.cur_powerup + 1);
            labelCurMaxLevel.text = targetHumanInfo.cur_max_level.ToString();
            labelExpectedMaxLevel.text = (targetHumanInfo.cur_max_level + 2).ToString();
        }
        else if (reinforceState == EReinforceState.Evolution)
        {
        }
    }

    /// <summary>
    /// Returns a whole percent that both ids feed. For example, a grade 3 target with a grade 5
    /// source reads src_grade_5 from the grade 3 row.
    /// </summary>
    public int GetExpectedSuccessProb()
    {
        SIDEFINE.HumanInfo targetHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
        SIDEFINE.HumanInfo srcHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, srcHumanID) as SIDEFINE.HumanInfo;

        int targetHumanGrade = (SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, targetHumanInfo.human_id) as SIDEFINE.HumanData).grade;
        int srcHumanGrade = (SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, srcHumanInfo.human_id) as SIDEFINE.HumanData).grade;

        // Chance comes from the row for the target's grade and the column for the sacrificed
        // card's grade; grades outside 1-6 give 0%.
        switch (srcHumanGrade)
        {
            case 1:
                return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupPossibilityData, targetHumanGrade) as SIDEFINE.PowerupPossibilityData).src_grade_1;
            case 2:
                return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupPossibilityData, targetHumanGrade) as SIDEFINE.PowerupPossibilityData).src_grade_2;
            case 3:
                return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupPossibilityData, targetHumanGrade) as SIDEFINE.PowerupPossibilityData).src_grade_3;
            case 4:
                return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupPossibilityData, targetHumanGrade) as SIDEFINE.PowerupPossibilityData).src_grade_4;
            case 5:
                return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupPossibilityData, targetHumanGrade) as SIDEFINE.PowerupPossibilityData).src_grade_5;
            case 6:
                return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupPossibilityData, targetHumanGrade) as SIDEFINE.PowerupPossibilityData).src_grade_6;
            default:
                return 0;
        }
    }

    public int GetExpectedAddedExp()
    {
        // The level-cap test recomputes the target's level from cur_exp through GetHumanLevel,
        // instead of reading cur_level.
        SIDEFINE.HumanInfo targetHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
        SIDEFINE.HumanData targetHumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, targetHumanInfo.human_id) as SIDEFINE.HumanData;

        // A target already at its level cap gains nothing from the sacrifice, so the preview shows
        // +0.
        if (SIUTIL.Instance.GetHumanLevel(targetHumanInfo.cur_exp, targetHumanData.grade, targetHumanInfo.cur_max_level) >= targetHumanInfo.cur_max_level)
        {
            return 0;
        }

        // For example, a level 10 source of grade 2 reads grade_2 from the PowerupAddExpData row
        // keyed by level 10.
        SIDEFINE.HumanInfo srcHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, srcHumanID) as SIDEFINE.HumanInfo;
        int srcHumanGrade = (SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, srcHumanInfo.human_id) as SIDEFINE.HumanData).grade;
        int srcHumanLevel = srcHumanInfo.cur_level;

        // Exp gain is looked up by the sacrificed card's level and grade; grades outside 1-6 give
        // 0.
        switch (srcHumanGrade)
        {
            case 1:
                return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupAddExpData, srcHumanLevel) as SIDEFINE.PowerupAddExpData).grade_1;
            case 2:
                return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupAddExpData, srcHumanLevel) as SIDEFINE.PowerupAddExpData).grade_2;
            case 3:
                return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupAddExpData, srcHumanLevel) as SIDEFINE.PowerupAddExpData).grade_3;
            case 4:
                return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupAddExpData, srcHumanLevel) as SIDEFINE.PowerupAddExpData).grade_4;
            case 5:
                return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupAddExpData, srcHumanLevel) as SIDEFINE.PowerupAddExpData).grade_5;
            case 6:
                return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupAddExpData, srcHumanLevel) as SIDEFINE.PowerupAddExpData).grade_6;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Powerup cost comes from the PowerupCostData row for the next attempt, in the column for the
    /// target's grade. Evolution cost depends on the target's grade alone. Mode None and grades
    /// outside 1 to 6 give 0.
    /// </summary>
    public int GetExpectedCost()
    {
        SIDEFINE.HumanInfo targetHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
        int targetHumanGrade = (SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, targetHumanInfo.human_id) as SIDEFINE.HumanData).grade;
        // Cost rows are keyed by the attempt number, so a target at +2 is charged the row for
        // attempt 3.
        int nextTime = targetHumanInfo.cur_powerup + 1;


        if (reinforceState == EReinforceState.Powerup)
        {
            switch (targetHumanGrade)
            {
                case 1:
                    return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupCostData, nextTime) as SIDEFINE.PowerupCostData).grade_1;
                case 2:
                    return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupCostData, nextTime) as SIDEFINE.PowerupCostData).grade_2;
                case 3:
                    return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupCostData, nextTime) as SIDEFINE.PowerupCostData).grade_3;
                case 4:
                    return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupCostData, nextTime) as SIDEFINE.PowerupCostData).grade_4;
                case 5:
                    return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupCostData, nextTime) as SIDEFINE.PowerupCostData).grade_5;
                case 6:
                    return (SIINFO.Instance.GetData(SIINFO.EDataType.PowerupCostData, nextTime) as SIDEFINE.PowerupCostData).grade_6;
                default:
                    return 0;
            }
        }
        else if (reinforceState == EReinforceState.Evolution)
        {
            // The evolution cost ignores the powerup count and the source card.
            return (SIINFO.Instance.GetData(SIINFO.EDataType.EvolutionCostData, targetHumanGrade) as SIDEFINE.EvolutionCostData).cost;
        }

        return 0;
    }

    /// <summary>
    /// Starts the move tweens for the result, after a card-move sound. Powerup hides the source and
    /// the plus sign and slides the target card and the second effect sprite; evolution hides both
    /// cards and slides both effect sprites.
    /// </summary>
    public void ShowReinforcementEffect()
    {
        SISOUND.Instance.Play(SISOUND.ESoundName.CardMove01, SIINFO.Instance.effectVolume);
        if (ReinforceState == EReinforceState.Powerup)
        {
            goSrc.SetActive(false);
            spritePlus.gameObject.SetActive(false);

            tpSpriteTarget.enabled = true;

            spriteAvatarEffect02.gameObject.SetActive(true);
            TweenPosition tp = spriteAvatarEffect02.gameObject.GetComponent<TweenPosition>();
            tp.enabled = true;
        }
        else if (ReinforceState == EReinforceState.Evolution)
        {

            goTarget.SetActive(false);
            goSrc.SetActive(false);
            spritePlus.gameObject.SetActive(false);

            spriteAvatarEffect01.gameObject.SetActive(true);
            TweenPosition tp = spriteAvatarEffect01.gameObject.GetComponent<TweenPosition>();
            tp.enabled = true;

            spriteAvatarEffect02.gameObject.SetActive(true);
            tp = spriteAvatarEffect02.gameObject.GetComponent<TweenPosition>();
            tp.enabled = true;
        }        
        
    }

    /// <summary>
    /// Ends the move stage. It hides the target and both moving sprites, shows the finish sprite,
    /// spawns a card effect prefab beside it, and sets the flag that Update polls to find the end
    /// of the animation.
    /// </summary>
    public void FinishEffectMove()
    {
        goTarget.SetActive(false);
        spriteAvatarEffect01.gameObject.SetActive(false);
        spriteAvatarEffect02.gameObject.SetActive(false);

        spriteAvatarEffectFinish.gameObject.SetActive(true);

        GameObject GoSmoke = (GameObject)(GameObject.Instantiate(Resources.Load("Prefab/Effect/Card_FX")));
        GoSmoke.transform.parent = spriteAvatarEffectFinish.transform.parent;
        // This position places the smoke on the target card's slot in this layout.
        GoSmoke.transform.localPosition = new Vector3(209.2296f, -154.624f, -499.8654f);
        GoSmoke.transform.localScale = Vector3.one;

        IsPlayingAvatarEffectFinish = true;
    }

    /// <summary>
    /// Runs once the finish animation stops. It applies the result to the local card data, plays
    /// the matching sound, shows the result view, restores the target card and removes the consumed
    /// source card.
    /// </summary>
    public void OnFinishAvatarEffectFinish()
    {
        IsPlayingAvatarEffectFinish = false;
        spriteAvatarEffectFinish.gameObject.SetActive(false);

        if (ReinforceState == EReinforceState.Powerup)
        {
            if (IsSuccess == 1)
            {
                SISOUND.Instance.Play(SISOUND.ESoundName.Powerup_Success, SIINFO.Instance.effectVolume);

                (SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo).cur_powerup = CurPowerup;
                (SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo).cur_max_level = CurMaxLevel;
                SIDEFINE.HumanInfo targetHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
                SIDEFINE.HumanData targetHumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, targetHumanInfo.human_id) as SIDEFINE.HumanData;
                (SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo).cur_level = SIUTIL.Instance.GetHumanLevel(targetHumanInfo.cur_exp, targetHumanData.grade, targetHumanInfo.cur_max_level);
            }
            else
            {
                SISOUND.Instance.Play(SISOUND.ESoundName.Powerup_Fail, SIINFO.Instance.effectVolume);
            }

            // ShowPowerupResult derives its figures from the record just updated, so it must run
            // after these writes.
            ShowPowerupResult();
        }
        else if (ReinforceState == EReinforceState.Evolution)
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.Powerup_Success, SIINFO.Instance.effectVolume);

            // Evolution consumes the target: its entry is replaced by a fresh record under the
            // server's new ids, starting at level 1 with no exp or powerup.
            SIINFO.Instance.DictHumanInfo.Remove(targetHumanID);

            SIDEFINE.HumanInfo NewHumanInfo = new SIDEFINE.HumanInfo();
            NewHumanInfo.id = newHumanInfoID;
            NewHumanInfo.user_id = SIINFO.Instance.UserInfo.id;
            NewHumanInfo.human_id = newHumanID;
            NewHumanInfo.cur_exp = 0;
            NewHumanInfo.cur_level = 1;
            NewHumanInfo.domain_keeper = 0;
            NewHumanInfo.cur_powerup = 0;
            // The new card's cap is set here locally, not read from the response.
            NewHumanInfo.cur_max_level = SIDEFINE.MAX_HUMAN_LEVEL;

            // Dictionary.Add throws on an existing key; the target was removed above, so an id
            // equal to the old target's id can be added.
            SIINFO.Instance.DictHumanInfo.Add(newHumanInfoID, NewHumanInfo);
            
            // ShowEvolutionResult points targetHumanID at this new record, so later lookups and
            // the Team screen use it.
            ShowEvolutionResult();
        }
                
        // The target card is put back at its slot because the powerup tween moved it.
        goTarget.transform.localPosition = new Vector3(211.0f, -154.0f, 0);
        // goTarget was hidden in FinishEffectMove and is shown again for the result view.
        goTarget.SetActive(true);

        Debug.Log(srcHumanID);
        // The sacrificed card leaves the local list in both modes, after the result has been
        // applied.
        SIINFO.Instance.DictHumanInfo.Remove(srcHumanID);
    }

    /// <summary>
    /// Replaces the preview labels with the result banner. A success shows the before and after
    /// powerup and cap; a failure shows the exp gain and starts the exp bar animation that Update
    /// drives.
    /// </summary>
    public void ShowPowerupResult()
    {
        labelSuccessProb.gameObject.SetActive(false);
        labelSuccessProbDesc.gameObject.SetActive(false);
        labelSuccessEffect.gameObject.SetActive(false);

        goTextBG.SetActive(false);
        labelSuccessEffectDesc.SetActive(false);
        labelFailEffect.gameObject.SetActive(false);
        labelFailEffectDesc.gameObject.SetActive(false);

        goTextBG.SetActive(true);
        labelReinforcementResult.gameObject.SetActive(true);
        if (IsSuccess == 1)
        {
            labelReinforcementResult.text = SILANGUAGE.Instance.langList[35];
            labelReinforcementResult.color = new Color(107.0f / 255.0f, 242.0f / 255.0f, 43.0f / 255.0f);

            SIDEFINE.HumanInfo targetHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
            SIDEFINE.HumanData targetHumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, targetHumanInfo.human_id) as SIDEFINE.HumanData;

            goReinforcementResultSuccessDesc.SetActive(true);
            goReinforcementResultFailDesc.SetActive(false);

            // These values run after the record was updated, so one powerup step and two max
            // levels are subtracted to show the before state; this matches the +1 and +2 preview
            // in SetReinforcementEffect.
            labelResultCurGrade.text = "+" + (targetHumanInfo.cur_powerup - 1);
            labelResultExpectedGrade.text = "+" + (targetHumanInfo.cur_powerup);
            labelResultCurMaxLevel.text = (targetHumanInfo.cur_max_level - 2).ToString();
            labelResultExpectedMaxLevel.text = (targetHumanInfo.cur_max_level).ToString();

            OnFinishResult();
        }
        else
        {
            labelReinforcementResult.text = SILANGUAGE.Instance.langList[32];
            labelReinforcementResult.color = new Color(246.0f / 255.0f, 2.0f / 255.0f, 16.0f / 255.0f);
            goReinforcementResultSuccessDesc.SetActive(false);
            goReinforcementResultFailDesc.SetActive(true);
            // TotalAddedExp here is the figure from the response, not the local preview from
            // GetExpectedAddedExp.
            labelReinforcementResultFailDesc.text = SILANGUAGE.Instance.langList[33] + " [6bf22b]+" + TotalAddedExp;

            SIDEFINE.HumanInfo targetHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
            SIDEFINE.HumanData targetHumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, targetHumanInfo.human_id) as SIDEFINE.HumanData;

            // The animation starts from the record's current level and cumulative exp; the record
            // keeps these until OnFinishAddingExp writes FinalExp.
            CurLevel = targetHumanInfo.cur_level;
            CurExp = targetHumanInfo.cur_exp;

            spriteLevelMark.gameObject.SetActive(true);
            // Exp animates only on failure; a success shows the result and enables Continue at
            // once.
            ResetExpBar();
            IsAddingExp = true;
        }
    }

    /// <summary>
    /// Shows the evolved card in the target slot, with the result caption and its name, then
    /// enables Continue. The new entry must already be in DictHumanInfo, because SetTargetHuman
    /// looks it up.
    /// </summary>
    public void ShowEvolutionResult()
    {
        // From here on the screen follows the evolved card, so Continue and exit act on the new
        // id.
        targetHumanID = newHumanInfoID;
        SetTargetHuman();

        SIDEFINE.HumanInfo HumanInfoData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
        SIDEFINE.HumanData HumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, HumanInfoData.human_id) as SIDEFINE.HumanData;

        labelTextTarget.text = SILANGUAGE.Instance.langList[39];


        labelResultName.text = (HumanData.name);
        labelResultName.gameObject.SetActive(true);

        OnFinishResult();
    }

    /// <summary>
    /// Advances the animated exp and level by one frame's step and redraws the bar. For example,
    /// with thresholds of 100 for LV1 and 250 for LV2, CurLevel 1 and CurExp 90, adding 200 gives
    /// 290; the loop raises CurLevel to 2 and then 3, and stops there unless LV3's threshold is
    /// also met or the cap is reached.
    /// </summary>
    public void AddExp(int addedExp)
    {
        CurExp += addedExp;

        SIDEFINE.HumanInfo targetHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
        SIDEFINE.HumanData targetHumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, targetHumanInfo.human_id) as SIDEFINE.HumanData;

        // GetHumanMaxExp is treated as the cumulative exp needed to leave CurLevel; a step that
        // crosses several thresholds raises CurLevel past each of them, up to the level cap.
        while (CurLevel < targetHumanInfo.cur_max_level &&
            CurExp >= SIUTIL.Instance.GetHumanMaxExp(CurLevel, targetHumanData.grade))
        {
            ++CurLevel;
        }

        ResetExpBar();
    }

    /// <summary>
    /// Draws the level text, exp numbers and bar width from CurLevel and CurExp; the record is read
    /// only for its grade and level cap.
    /// </summary>
    public void ResetExpBar()
    {
        labelLevel.text = "LV. " + CurLevel;

        SIDEFINE.HumanInfo targetHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
        SIDEFINE.HumanData targetHumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, targetHumanInfo.human_id) as SIDEFINE.HumanData;
        int currentExp = CurExp;
        int maxExp = SIUTIL.Instance.GetHumanMaxExp(CurLevel, targetHumanData.grade);
        if (CurLevel > 1)
        {
            // Converts cumulative exp into progress within the current level, e.g. thresholds 100
            // for LV1 and 250 for LV2 with CurExp 180 at LV2 show 80/150.
            currentExp -= SIUTIL.Instance.GetHumanMaxExp(CurLevel - 1, targetHumanData.grade);
            maxExp -= SIUTIL.Instance.GetHumanMaxExp(CurLevel - 1, targetHumanData.grade);
        }
        labelExp.text = currentExp + "/" + maxExp;
        // The bar's x scale is the fraction of the current level done, from 0 for an empty level
        // to 1 for a full one.
        goExpBarScale.transform.localScale = new Vector3((float)currentExp/maxExp, 1.0f, 1.0f);
        // At the level cap the bar is forced full and the numbers are replaced, whatever exp
        // remains past the threshold.
        if (CurLevel == targetHumanInfo.cur_max_level)
        {
            labelExp.text = "Full Level";
            goExpBarScale.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Ends the exp animation and writes the server's final exp and cap to the target record,
    /// recomputing its level from them, then shows Continue. The animated CurLevel is not copied
    /// back; the record's level comes from GetHumanLevel.
    /// </summary>
    public void OnFinishAddingExp()
    {
        IsAddingExp = false;

        AccumulatedAddedExp = 0;

        (SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo).cur_exp = FinalExp;
        (SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo).cur_max_level = CurMaxLevel;
        SIDEFINE.HumanInfo targetHumanInfo = SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo;
        SIDEFINE.HumanData targetHumanData = SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, targetHumanInfo.human_id) as SIDEFINE.HumanData;
        (SIINFO.Instance.GetData(SIINFO.EDataType.HumanInfo, targetHumanID) as SIDEFINE.HumanInfo).cur_level = SIUTIL.Instance.GetHumanLevel(FinalExp, targetHumanData.grade, targetHumanInfo.cur_max_level);

        
        OnFinishResult();
    }

    /// <summary>
    /// Each result path ends here, and Continue stays hidden until then.
    /// </summary>
    public void OnFinishResult()
    {
        spriteBtnContinue.gameObject.SetActive(true);
    }

    #endregion

    /// <summary>
    /// Binds fields by exact child names, so renaming a child leaves its field null; stars are
    /// added in hierarchy order, not by number.
    /// </summary>
    private void OnGetChildObject(GameObject obj)
    {
        // GetComponentsInChildren includes obj itself and, with no argument, only active objects,
        // so a child that is inactive at Awake is not bound.
        Transform[] AllTransform = obj.GetComponentsInChildren<Transform>();

        foreach (Transform t in AllTransform)
        {
            switch (t.name)
            {                
                case "BtnAction":
                    spriteBtnAction = t.GetComponent<UISprite>();
                    break;
                case "BtnContinue":
                    spriteBtnContinue = t.GetComponent<UISprite>();
                    labelContinue = t.GetComponentInChildren<UILabel>();
                    // Fixed texts from the language list are set once here, at load.
                    labelContinue.text = SILANGUAGE.Instance.langList[34];
                    break;
                case "LabelAction":
                    labelAction = t.GetComponent<UILabel>();
                    break;
                case "LabelValue":
                    labelValue = t.GetComponent<UILabel>();
                    break;
                case "AvatarTarget":
                    goTarget = t.gameObject;
                    tpSpriteTarget = t.GetComponent<TweenPosition>();
                    // The target tween is disabled at load so it only runs when the effect starts.
                    tpSpriteTarget.enabled = false;
                    break;
                case "AvatarSrc":
                    goSrc = t.gameObject;
                    break;
                case "SpriteTarget":
                    spriteTarget = t.GetComponentInChildren<UISprite>();
                    break;
                case "SpriteSrc":
                    spriteSrc = t.GetComponentInChildren<UISprite>();
                    break;

                case "TargetStar01":
                case "TargetStar02":
                case "TargetStar03":
                case "TargetStar04":
                case "TargetStar05":
                case "TargetStar06":
                    spriteTargetStars.Add(t.GetComponent<UISprite>());
                    break;
                case "SrcStar01":
                case "SrcStar02":
                case "SrcStar03":
                case "SrcStar04":
                case "SrcStar05":
                case "SrcStar06":
                    spriteSrcStars.Add(t.GetComponent<UISprite>());
                    break;
                case "Text_Plus":
                    spritePlus = t.GetComponent<UISprite>();
                    break;
                case "TextTarget":
                    labelTextTarget = t.GetComponent<UILabel>();
                    break;
                case "TextSrc":
                    labelTextSrc = t.GetComponent<UILabel>();
                    labelTextSrc.text = SILANGUAGE.Instance.langList[22];
                    break;
                case "IconPanelAllHumans":
                    goIconPanelAllHumans = t.gameObject;
                    break;
                case "IconPanelOwnedHumans":
                    goIconPanelOwnedHumans = t.gameObject;
                    break;
                case "ClipPanelAll":
                    pivotAllHumanList = t.gameObject;
                    scrollViewAll = t.GetComponent<UIScrollView>();
                    break;
                case "ClipPanelOwned":
                    pivotOwnedHumanList = t.gameObject;
                    scrollViewOwned = t.GetComponent<UIScrollView>();
                    break;
                case "BtnOwned":
                    spriteBtnOwnedList = t.GetComponent<UISprite>();
                    labelBtnOwnedList = t.GetComponentInChildren<UILabel>();
                    labelBtnOwnedList.text = SILANGUAGE.Instance.langList[23];
                    break;
                case "BtnSortLeft":
                    labelSortLeft = t.GetComponentInChildren<UILabel>();
                    labelSortLeft.text = SILANGUAGE.Instance.langList[13];
                    break;
                case "BtnSortRight":
                    labelSortRight = t.GetComponentInChildren<UILabel>();
                    labelSortRight.text = SILANGUAGE.Instance.langList[14];
                    break;
                case "AvatarEffect_01":
                    spriteAvatarEffect01 = t.GetComponent<UISprite>();
                    break;
                case "AvatarEffect_02":
                    spriteAvatarEffect02 = t.GetComponent<UISprite>();
                    break;
                case "AvatarEffectFinish":
                    spriteAvatarEffectFinish = t.GetComponent<UISprite>();
                    break;
                case "TextBG":
                    goTextBG = t.gameObject;
                    break;
                case "FailEffect":
                    labelFailEffect = t.GetComponent<UILabel>();
                    labelFailEffect.text = "[ff9900]" + SILANGUAGE.Instance.langList[29];
                    break;
                case "FailEffectDesc":
                    labelFailEffectDesc = t.GetComponent<UILabel>();
                    break;
                case "SuccessEffect":
                    labelSuccessEffect = t.GetComponent<UILabel>();
                    labelSuccessEffect.text = "[ff9900]" + SILANGUAGE.Instance.langList[25];
                    break;
                case "SuccessEffectDesc":
                    labelSuccessEffectDesc = t.gameObject;
                    break;
                case "CurGrade":
                    labelCurGrade = t.GetComponent<UILabel>();
                    break;
                case "CurMaxLv":
                    labelCurMaxLevel = t.GetComponent<UILabel>();
                    break;
                case "ExpectedGrade":
                    labelExpectedGrade = t.GetComponent<UILabel>();
                    break;
                case "ExpectedMaxLv":
                    labelExpectedMaxLevel = t.GetComponent<UILabel>();
                    break;
                case "SuccessProb":
                    labelSuccessProb = t.GetComponent<UILabel>();
                    labelSuccessProb.text = "[ff9900]" + SILANGUAGE.Instance.langList[24];
                    break;
                case "SuccessProbDesc":
                    labelSuccessProbDesc = t.GetComponent<UILabel>();
                    break;
                case "ReinforcementResult":
                    labelReinforcementResult = t.GetComponent<UILabel>();
                    break;
                case "ReinforcementResultSuccessDesc":
                    goReinforcementResultSuccessDesc = t.gameObject;
                    break;
                case "ReinforcementResultFailDesc":
                    goReinforcementResultFailDesc = t.gameObject;
                    labelReinforcementResultFailDesc = t.GetComponentInChildren<UILabel>();
                    break;
                case "ResultGradeDesc":
                    labelResultIntension = t.GetComponent<UILabel>();
                    labelResultIntension.text = SILANGUAGE.Instance.langList[11];
                    break;
                case "ResultMaxLvDesc":
                    labelResultMaxLv = t.GetComponent<UILabel>();
                    labelResultMaxLv.text = SILANGUAGE.Instance.langList[27];
                    break;
                case "ResultCurGrade":
                    labelResultCurGrade = t.GetComponent<UILabel>();
                    break;
                case "ResultCurMaxLv":
                    labelResultCurMaxLevel = t.GetComponent<UILabel>();
                    break;
                case "ResultExpectedGrade":
                    labelResultExpectedGrade = t.GetComponent<UILabel>();
                    break;
                case "ResultExpectedMaxLv":
                    labelResultExpectedMaxLevel = t.GetComponent<UILabel>();
                    break;
                case "LevelMark":
                    spriteLevelMark = t.GetComponent<UISprite>();
                    break;
                case "LabelLevel":
                    labelLevel = t.GetComponent<UILabel>();
                    break;
                case "LableExp":
                    labelExp = t.GetComponent<UILabel>();
                    break;
                case "ExpBarScale":
                    goExpBarScale = t.gameObject;
                    break;
                case "EvolutionDesc":
                    labelEvolutionDesc = t.GetComponent<UILabel>();
                    labelEvolutionDesc.text = SILANGUAGE.Instance.langList[36];
                    break;
                case "ResultName":
                    labelResultName = t.GetComponent<UILabel>();
                    break;
                case "Ability":
                    labelSuccessAbility = t.GetComponent<UILabel>();
                    // The ability line adds a fixed +5% after the localized caption; no value is
                    // computed for it.
                    labelSuccessAbility.text = SILANGUAGE.Instance.langList[28] + " [6BF22B]+5%";
                    break;
                case "GradeDesc":
                    labelGradeDesc = t.GetComponent<UILabel>();
                    labelGradeDesc.text = SILANGUAGE.Instance.langList[11];
                    break;
                case "MaxLvDesc":
                    labelMaxLvDesc = t.GetComponent<UILabel>();
                    labelMaxLvDesc.text = SILANGUAGE.Instance.langList[27];
                    break;
            }
        }
    }

    #region Unity Methods

    void Awake()
    {
        // Fields must be bound in Awake because Start calls Init, which uses them at once.
        OnGetChildObject(this.gameObject);
    }

    /// <summary>
    /// Init runs again from Continue, so any reset it must do belongs in Init, not here.
    /// </summary>
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Resets the screen for a new pick, rebuilds the list, and clears the processing flags last so
    /// input stays blocked until the reset finishes.
    /// </summary>
    public void Init()
    {
        // The source is cleared first, so SetSrcHuman below shows the placeholder.
        srcHumanID = -1;

        // Tweens are rewound before being disabled so the next effect starts from the original
        // positions.
        tpSpriteTarget.ResetToBeginning();

        spriteAvatarEffect01.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
        spriteAvatarEffect02.gameObject.GetComponent<TweenPosition>().ResetToBeginning();

        spriteBtnAction.gameObject.SetActive(false);
        spriteBtnContinue.gameObject.SetActive(false);
        // Disabled after the rewind, so the target tween waits until ShowReinforcementEffect turns
        // it on again.
        tpSpriteTarget.enabled = false;
        spriteAvatarEffect01.gameObject.SetActive(false);
        spriteAvatarEffect02.gameObject.SetActive(false);
        spriteAvatarEffectFinish.gameObject.SetActive(false);

        goTextBG.SetActive(false);
        labelFailEffect.gameObject.SetActive(false);
        labelFailEffectDesc.gameObject.SetActive(false);

        labelSuccessEffect.gameObject.SetActive(false);
        labelSuccessEffectDesc.SetActive(false);

        labelSuccessProb.gameObject.SetActive(false);
        labelSuccessProbDesc.gameObject.SetActive(false);
        

        labelReinforcementResult.gameObject.SetActive(false);
        goReinforcementResultSuccessDesc.SetActive(false);
        goReinforcementResultFailDesc.SetActive(false);
        spriteLevelMark.gameObject.SetActive(false);

        labelEvolutionDesc.gameObject.SetActive(false);
        labelResultName.gameObject.SetActive(false);

        // The result effect hid the source slot and plus sign, and they come back here; goTarget
        // is restored in OnFinishAvatarEffectFinish instead.
        goSrc.SetActive(true);
        spritePlus.gameObject.SetActive(true);

        // The grid is rebuilt for the current mode before the slots are filled; SetTargetHuman and
        // Refresh need targetHumanID, and the cost lookup in Refresh needs the mode already set.
        GenerateOwnedHumans();
        SetTargetHuman();
        SetSrcHuman();
        Refresh();

        IsProcessing = false;
        IsPlayingAvatarEffectFinish = false;
        IsAddingExp = false;
    }

    void Update()
    {
        // Polls the finish sprite animation each frame; once it stops playing, the result is
        // applied exactly once because OnFinishAvatarEffectFinish clears the flag first.
        if (IsPlayingAvatarEffectFinish && !spriteAvatarEffectFinish.gameObject.GetComponent<UISpriteAnimation>().isPlaying)
        {
            OnFinishAvatarEffectFinish();
        }
        if (IsAddingExp)
        {
            bool IsFinished = false;

            // Spreads TotalAddedExp over AddExpDuration seconds of frames, e.g. 300 exp at 60 fps
            // gives (int)(300 * 0.0167 / 3) = 1 per frame; the minimum of 1 keeps small totals
            // from stalling at 0 per frame forever.
            int addedExp = (int)(TotalAddedExp * Time.deltaTime / AddExpDuration);
            if (addedExp <= 0)
            {
                addedExp = 1;
            }                        
            // The last step is clamped so AccumulatedAddedExp lands exactly on TotalAddedExp; with
            // a TotalAddedExp of 0 the step becomes 0 and the animation ends on the first frame.
            if (TotalAddedExp <= AccumulatedAddedExp + addedExp)
            {
                addedExp = TotalAddedExp - AccumulatedAddedExp;
                IsFinished = true;
            }   
            AccumulatedAddedExp += addedExp;
            // AddExp redraws the level and bar on every frame of the animation, including the
            // last, clamped step.
            AddExp(addedExp);
            if (IsFinished)
            {
                // OnFinishAddingExp clears IsAddingExp, so this block stops from the next frame.
                OnFinishAddingExp();
            }    
        }

    }
    #endregion

    #region Sortstructure

    /// <summary>
    /// Orders icons by the cur_level on each icon's HumanInfo. desc true returns -1 when a is
    /// higher, so higher levels sort first, and every use in this class passes true.
    /// </summary>
    public class sortOnLevel : IComparer<UIHumanListIcon>
    {       
        private bool desc;

        public sortOnLevel(bool desc)
        {
            this.desc = desc;
        }

        /// <summary>
        /// Equal levels compare as 0; List.Sort is not stable, so cards of equal level may reorder
        /// between sorts.
        /// </summary>
        public int Compare(UIHumanListIcon a, UIHumanListIcon b)
        {
            // With desc true, higher values come first.
            int descResult = desc ? -1 : 1;
            int ascResult = desc ? 1 : -1;

            if (a.HumanInfo.cur_level > b.HumanInfo.cur_level)
            {
                return descResult;
            }
            else if (a.HumanInfo.cur_level < b.HumanInfo.cur_level)
            {
                return ascResult;
            }
            return 0;
        }
    }

    /// <summary>
    /// Same scheme as sortOnLevel but on HumanData.grade. Ties return 0, so the order among cards
    /// of equal grade is not kept between sorts.
    /// </summary>
    public class sortOnGrade : IComparer<UIHumanListIcon>
    {
        private bool desc;

        public sortOnGrade(bool desc)
        {
            this.desc = desc;
        }

        public int Compare(UIHumanListIcon a, UIHumanListIcon b)
        {
            int descResult = desc ? -1 : 1;
            int ascResult = desc ? 1 : -1;

            if (a.HumanData.grade > b.HumanData.grade)
            {
                return descResult;
            }
            else if (a.HumanData.grade < b.HumanData.grade)
            {
                return ascResult;
            }
            return 0;
        }
    }

    #endregion

    #region AssetBundle

    /// <summary>
    /// Keeps the last response passed to it in the public field, where the caller can read it; it
    /// does nothing else.
    /// </summary>
    private class AssetBundleListener : SIABM.IABMResponseListener
    {
        #region IABMResponseManager Members

        public SIABM.IABMResponse response;

        void SIABM.IABMResponseListener.HandleResponse(SIABM.IABMResponse response)
        {
            this.response = response;
        }

        #endregion
    }

    #endregion
}
