/// <summary>
/// Builds a scrollable five-column grid of character icons in one of two modes: the owned
/// characters from DictHumanInfo, or every character from DictHumanData with the unowned ones
/// marked disabled. Start waits until SIINFO and SIATLAS are ready and then sets ListType, whose
/// setter rebuilds the icons. Each rebuild ends by setting SortType, which sorts listIcons with a
/// descending comparer and calls Reorder to lay the icons out in sorted order. Reorder also calls
/// SIUI.OpenUI and marks icons that sit in the user's team slots.
/// </summary>
public class UIReinforcementList : UnityEngine.MonoBehaviour {
    public enum EListType {
        All,
        Owned
    }

    public enum ESortType {
        Level,
        Grade,
        Latest
    }

    public UnityEngine.GameObject prefabHumanListIconTemplate;
    public UnityEngine.GameObject goIconPanelAllHumans;
    public UnityEngine.GameObject goIconPanelOwnedHumans;
    public UnityEngine.GameObject pivotOwnedHumanList;
    public UnityEngine.GameObject pivotAllHumanList;
    public UIScrollView scrollViewOwned;
    public UIScrollView scrollViewAll;
    
    public UISprite spriteBtnOwnedList;
    public UILabel labelBtnOwnedList;
    public UILabel labelSortLeft;
    public UILabel labelSortRight;

    /// <summary>
    /// Defaults to All, so assigning Owned in Start counts as a change; assigning All before that
    /// would be treated as no change and build nothing.
    /// </summary>
    private EListType listType;
    private ESortType sortType;

    public int targetHumanID = -1;
    public int srcHumanID = -1;

    /// <summary>
    /// Holds the icons of the list currently shown. After sorting, index order is the grid order
    /// that Reorder lays out.
    /// </summary>
    public System.Collections.Generic.List<UIHumanListIcon> listIcons = new System.Collections.Generic.List<UIHumanListIcon>();

    public EListType ListType
    {
        get
        {
            return listType;
        }
        set
        {
            // Only a real change rebuilds, so pressing the button for the mode already shown keeps
            // the current icons and sort.
            if( listType != value )
            {
                listType = value;

                if( listType == EListType.All )
                {
                    GenerateAllHumans();
                }
                else if( listType == EListType.Owned )
                {
                    GenerateOwnedHumans();
                }
            }
        }
    }

    public ESortType SortType
    {
        get
        {
            return sortType;
        }
        set
        {
            // Unlike ListType, this setter sorts again on every assignment, even of the same
            // value.
            sortType = value;

            if( sortType == ESortType.Level )
            {
                SortLevel();
            }
            else if( sortType == ESortType.Grade )
            {
                SortGrade();
            }
            else if( sortType == ESortType.Latest )
            {
                SortLatest();
            }
        }
    }

    System.Collections.IEnumerator Start()
    {
        while(true)
        {
            // Polled once per frame. Icon generation reads SIINFO's dictionaries and the icon
            // atlas, so the list is not built until both report ready.
            if( SIINFO.Instance.SyncReady && SIATLAS.Instance.Ready )
            {
                break;
            }

            yield return null;
        }

        // Default State : Owned
        ListType = EListType.Owned;
    }

    void OnClickExit()
    {
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume);
        SIUI.Instance.CloseUI(SIUI.EOpenUIType.Reinforcement);
    }

    void OnClickListTypeOwned()
    {
        ListType = EListType.Owned;
    }

    void OnClickListTypeAll()
    {
        ListType = EListType.All;
    }

    void OnClickSortLeft()
    {
        // The left button sorts by level in the owned list and newest-first in the full list. The
        // right button sorts by grade in both.
        if( ListType == EListType.Owned )
        {
            SortType = ESortType.Level;
        }
        else if( ListType == EListType.All )
        {
            SortType = ESortType.Latest;
        }
    }

    void OnClickSortRight()
    {
        if( ListType == EListType.Owned )
        {
            SortType = ESortType.Grade;
        }
        else if( ListType == EListType.All )
        {
            SortType = ESortType.Grade;
        }
    }

    void ClearList()
    {
        // Unity destroys objects at the end of the frame, but the list is emptied at once, so the
        // next build starts its layout count at zero.
        foreach( UIHumanListIcon icon in listIcons )
        {
            UnityEngine.Object.Destroy( icon.gameObject );
        }

        listIcons.Clear();
    }

    System.Collections.IEnumerator LateScrollBar()
    {
        yield return new UnityEngine.WaitForSeconds( 0.1f );
    }

    void GenerateOwnedHumans()
    {
        // Sprite and label ;
        spriteBtnOwnedList.spriteName = "large_buttons_on";
        labelBtnOwnedList.color = new UnityEngine.Color( 248.0f/255.0f, 218.0f/255.0f, 140.0f/255.0f );

        // Active panel ;
        goIconPanelOwnedHumans.SetActive( true );
        goIconPanelAllHumans.SetActive( false );

        labelSortLeft.text = "레벨";
        labelSortRight.text = "등급";

        // Clear owned humans ;
        ClearList();

        foreach( System.Collections.Generic.KeyValuePair<int, SIDEFINE.HumanInfo> dic in SIINFO.Instance.DictHumanInfo )
        {
            SIDEFINE.HumanInfo humanInfo = dic.Value;
            SIDEFINE.HumanData humanData = (SIDEFINE.HumanData)SIINFO.Instance.GetData( SIINFO.EDataType.HumanData, humanInfo.human_id );

            // Position comes from the current icon count: 5 per row, 98 apart horizontally and 100
            // vertically. For count 7, offsetX = 2*98 = 196 and row 1 gives offsetY = 100, placing
            // the icon at (261, -163).
            float offsetX = ((listIcons.Count % 5) * 98);
            int mod = listIcons.Count / 5;
            float offsetY = (mod) * 100.0f;

            UnityEngine.GameObject icon = UnityEngine.Object.Instantiate( prefabHumanListIconTemplate ) as UnityEngine.GameObject;
            icon.transform.parent = pivotOwnedHumanList.transform;
            icon.transform.localPosition = new UnityEngine.Vector3( 65.0f + offsetX, -63.0f - offsetY, 0.0f );
            icon.transform.localEulerAngles = UnityEngine.Vector3.zero;
            icon.transform.localScale = UnityEngine.Vector3.one;

            UIHumanListIcon uiHumanListIcon = icon.GetComponent<UIHumanListIcon>();
            // On the icon, setting HumanInfoID also sets HumanDataID, which loads its sprite and
            // stars.
            uiHumanListIcon.HumanInfoID = humanInfo.id;

            listIcons.Add( uiHumanListIcon );
        }

        // Sorting runs Reorder, which repositions every icon, so the placement above only holds
        // until then.
        SortType = ESortType.Level;

        scrollViewOwned.ResetPosition();
    }

    void GenerateAllHumans()
    {
        // Sprite and label ;
        spriteBtnOwnedList.spriteName = "large_buttons_off";
        labelBtnOwnedList.color = UnityEngine.Color.gray;

        // Active panel ;
        goIconPanelOwnedHumans.SetActive( false );
        goIconPanelAllHumans.SetActive( true );

        labelSortLeft.text = "최신";
        labelSortRight.text = "등급";

        // Clear owned humans ;
        ClearList();

        foreach( System.Collections.Generic.KeyValuePair<int, SIDEFINE.HumanData> dic in SIINFO.Instance.DictHumanData )
        {
            SIDEFINE.HumanData humanData = dic.Value;

            float offsetX = ((listIcons.Count % 5) * 98);
            int mod = listIcons.Count / 5;
            float offsetY = (mod) * 100.0f;

            UnityEngine.GameObject icon = UnityEngine.Object.Instantiate( prefabHumanListIconTemplate ) as UnityEngine.GameObject;
            icon.transform.parent = pivotAllHumanList.transform;
            icon.transform.localPosition = new UnityEngine.Vector3( 65.0f + offsetX, -63.0f - offsetY, 0.0f );
            icon.transform.localEulerAngles = UnityEngine.Vector3.zero;
            icon.transform.localScale = UnityEngine.Vector3.one;

            UIHumanListIcon uiHumanListIcon = icon.GetComponent<UIHumanListIcon>();
            // Only HumanDataID is set here, so these icons keep HumanInfoID at -1 and
            // ResetMainHuman passes over them.
            uiHumanListIcon.HumanDataID = humanData.id;

            // Each icon starts marked disabled and is unmarked if any owned HumanInfo refers to
            // this character. The inner loop scans every owned entry for each character and does
            // not stop at the first match.
            uiHumanListIcon.spriteDisabled.enabled = true;
            foreach( System.Collections.Generic.KeyValuePair<int, SIDEFINE.HumanInfo> dicInfo in SIINFO.Instance.DictHumanInfo )
            {
                if( dicInfo.Value.human_id == humanData.id )
                {
                    uiHumanListIcon.spriteDisabled.enabled = false;
                }
            }

            listIcons.Add( uiHumanListIcon );
        }

        // The full list starts newest-first, which matches the left sort label.
        SortType = ESortType.Latest;

        scrollViewAll.ResetPosition();
    }

    public class sortOnLevel : System.Collections.Generic.IComparer<UIHumanListIcon> {
        private bool desc;
        public sortOnLevel( bool desc ) {
            this.desc = desc;
        }
        public int Compare( UIHumanListIcon a, UIHumanListIcon b ) {
            // With desc true, the higher level returns -1 and sorts first: levels 10 and 3 compare
            // as -1, giving 10 then 3. Equal levels return 0, and List.Sort is not stable, so
            // their relative order can change between sorts.
            int ad = desc ? -1 : 1;
            int bd = desc ? 1 : -1;
            if( a.HumanInfo.cur_level > b.HumanInfo.cur_level )
                return ad;
            else if( a.HumanInfo.cur_level < b.HumanInfo.cur_level )
                return bd;
            else
                return 0;
        }
    }

    void SortLevel()
    {
        sortOnLevel levelSort = new sortOnLevel( true );
        listIcons.Sort( levelSort );

        // The active sort label gets the same highlight colour as the owned-list button, and the
        // other label goes gray.
        labelSortLeft.color = new UnityEngine.Color( 248.0f/255.0f, 218.0f/255.0f, 140.0f/255.0f );
        labelSortRight.color = UnityEngine.Color.gray;

        Reorder();
    }

    public class sortOnGrade : System.Collections.Generic.IComparer<UIHumanListIcon> {
        private bool desc;
        public sortOnGrade(bool desc) {
            this.desc = desc;
        }
        public int Compare( UIHumanListIcon a, UIHumanListIcon b) {
            int ad = desc ? -1 : 1;
            int bd = desc ? 1 : -1;
            if( a.HumanData.grade > b.HumanData.grade )
                return ad;
            else if( a.HumanData.grade < b.HumanData.grade )
                return bd;
            else
                return 0;
        }
    }

    void SortGrade()
    {
        sortOnGrade gradeSort = new sortOnGrade(true);
        listIcons.Sort( gradeSort );

        labelSortRight.color = new UnityEngine.Color( 248.0f/255.0f, 218.0f/255.0f, 140.0f/255.0f );
        labelSortLeft.color = UnityEngine.Color.gray;

        Reorder();
    }

    public class sortOnLatest : System.Collections.Generic.IComparer<UIHumanListIcon> {
        private bool desc;
        public sortOnLatest(bool desc) {
          this.desc = desc;
        }
        public int Compare(UIHumanListIcon a, UIHumanListIcon b) {
          int ad = desc ? -1 : 1;
          int bd = desc ? 1 : -1;
          // The higher id sorts first; this is the order used for the newest-first view.
          if( a.HumanData.id > b.HumanData.id )
              return ad;
          else if( a.HumanData.id < b.HumanData.id )
              return bd;
          else
              return 0;
        }
    }

    void SortLatest()
    {
        sortOnLatest latestSort = new sortOnLatest( true );
        listIcons.Sort( latestSort );

        labelSortLeft.color = new UnityEngine.Color( 248.0f/255.0f, 218.0f/255.0f, 140.0f/255.0f );
        labelSortRight.color = UnityEngine.Color.gray;

        Reorder();
    }

    void Reorder()
    {
        int count = 0;

        foreach( UIHumanListIcon icon in listIcons )
        {
            float offsetX = ((count % 5) * 98);
            int mod = count / 5;
            float offsetY = (mod) * 100.0f;

            icon.gameObject.transform.localPosition = new UnityEngine.Vector3( 65.0f + offsetX, -63.0f - offsetY, 0.0f );
            ++count;
        }

        // This runs after every sort, so each mode change or sort press calls SIUI.OpenUI with
        // these arguments before the team markers are refreshed.
        SIUI.Instance.OpenUI( SIUI.EOpenUIType.Reinforcement, -1, -1, false );
        ResetMainHuman();
        StartCoroutine( LateScrollBar() );
    }

    void ResetMainHuman()
    {
        foreach( UIHumanListIcon icon in listIcons )
        {
            // Icons built for the full list have HumanInfoID -1 and are left as they are.
            if( icon.HumanInfoID != -1 )
            {
                // Slots are checked in order 0, 1, 2, so an id placed in several slots gets the
                // first slot's marker. Team members also get spriteSelect turned off; other icons
                // only hide spriteSelected and keep their spriteSelect state.
                if( SIINFO.Instance.UserInfo.team_slot_0 == icon.HumanInfoID )
                {
                    icon.spriteSelected.gameObject.SetActive( true );
                    icon.spriteTeamMemberIndex.spriteName = "UI_Avatar_choice_01";
                    icon.spriteSelect.enabled = false;
                }
                else if( SIINFO.Instance.UserInfo.team_slot_1 == icon.HumanInfoID )
                {
                    icon.spriteSelected.gameObject.SetActive( true );
                    icon.spriteTeamMemberIndex.spriteName = "UI_Avatar_choice_02";
                    icon.spriteSelect.enabled = false;
                }
                else if( SIINFO.Instance.UserInfo.team_slot_2 == icon.HumanInfoID )
                {
                    icon.spriteSelected.gameObject.SetActive( true );
                    icon.spriteTeamMemberIndex.spriteName = "UI_Avatar_choice_03";
                    icon.spriteSelect.enabled = false;
                }
                else
                {
                    icon.spriteSelected.gameObject.SetActive( false );
                }
            }
        }
    }

    public void ClearSelect()
    {
        foreach( UIHumanListIcon icon in listIcons )
        {
            // Only the select highlight is cleared; spriteSelected and the disabled marker are
            // left unchanged.
            icon.spriteSelect.enabled = false;
        }
    }

    void OnClickPanel(UIHumanListIcon panel)
    {
    }
}
