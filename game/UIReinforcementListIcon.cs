/// <summary>
/// Shows one character icon. The portrait sprite and the grade stars are drawn when HumanDataID is
/// assigned, and HumanInfo and HumanData are fetched from SIINFO by id on every read rather than
/// cached. Setting HumanInfoID looks up the owned record and forwards its human_id to HumanDataID,
/// so either setter leaves the icon fully drawn. A click is passed up the hierarchy as OnClickPanel
/// unless the select sprite is on.
/// </summary>
public class UIReinforcementListIcon : UnityEngine.MonoBehaviour {
    public UISprite spriteMastered;
    public UISprite spriteTeamMemberIndex;
    public UISprite spriteIcon;
    public UISprite spriteSelected;
    public UISprite spriteSelect;
    public UISprite spriteDisabled;

    public System.Collections.Generic.List<UISprite> listStars = new System.Collections.Generic.List<UISprite>();

    /// <summary>
    /// Both start at -1. An icon given only a HumanDataID keeps humanInfoID at -1.
    /// </summary>
    int humanInfoID = -1;
    int humanDataID = -1;

    public int HumanInfoID
    {
        get
        {
            return humanInfoID;
        }
        set
        {
            // The field must be assigned before the next line reads HumanInfo, because that getter
            // looks the record up by humanInfoID.
            humanInfoID = value;
            HumanDataID = HumanInfo.human_id;
        }
    }

    public SIDEFINE.HumanInfo HumanInfo
    {
        get
        {
            return (SIDEFINE.HumanInfo)SIINFO.Instance.GetData( SIINFO.EDataType.HumanInfo, humanInfoID );
        }
    }

    public int HumanDataID
    {
        get
        {
            return humanDataID;
        }
        set
        {
            humanDataID = value;
            // The atlas is set before the sprite name, so the name is looked up in the human icon
            // atlas.
            spriteIcon.atlas = SIATLAS.Instance.GetAtlas( SIATLAS.EAtlas.HumanIcons );
            spriteIcon.spriteName = HumanData.asset_name;

            // All stars are hidden first. A grade outside 1 to 6 therefore shows none, and
            // redrawing with a lower grade hides the stars left over from a higher one.
            foreach( UISprite star in listStars )
            {
                star.enabled = false;
            }

            // Each grade shows that many stars from the front of listStars, which must hold at
            // least that many entries or indexing throws. Stars are about 35 apart around zero:
            // grade 3 puts them at -35, 0 and 35, while even grades are shifted, as grade 2 at -20
            // and 15.
            if( HumanData.grade == 1 )
            {
                listStars[0].enabled = true;
                listStars[0].transform.localPosition = new UnityEngine.Vector3( 0.0f, 0.0f, 0.0f );
            }
            else if( HumanData.grade == 2 )
            {
                listStars[0].enabled = true;
                listStars[0].transform.localPosition = new UnityEngine.Vector3( -20.0f, 0.0f, 0.0f );
                listStars[1].enabled = true;
                listStars[1].transform.localPosition = new UnityEngine.Vector3( 15.0f, 0.0f, 0.0f );
            }
            else if( HumanData.grade == 3 )
            {
                listStars[0].enabled = true;
                listStars[0].transform.localPosition = new UnityEngine.Vector3( -35.0f, 0.0f, 0.0f );
                listStars[1].enabled = true;
                listStars[1].transform.localPosition = new UnityEngine.Vector3( 0.0f, 0.0f, 0.0f );
                listStars[2].enabled = true;
                listStars[2].transform.localPosition = new UnityEngine.Vector3( 35.0f, 0.0f, 0.0f );
            }
            else if( HumanData.grade == 4 )
            {
                listStars[0].enabled = true;
                listStars[0].transform.localPosition = new UnityEngine.Vector3( -55.0f, 0.0f, 0.0f );
                listStars[1].enabled = true;
                listStars[1].transform.localPosition = new UnityEngine.Vector3( -20.0f, 0.0f, 0.0f );
                listStars[2].enabled = true;
                listStars[2].transform.localPosition = new UnityEngine.Vector3( 15.0f, 0.0f, 0.0f );
                listStars[3].enabled = true;
                listStars[3].transform.localPosition = new UnityEngine.Vector3( 50.0f, 0.0f, 0.0f );
            }
            else if( HumanData.grade == 5 )
            {
                listStars[0].enabled = true;
                listStars[0].transform.localPosition = new UnityEngine.Vector3( -70.0f, 0.0f, 0.0f );
                listStars[1].enabled = true;
                listStars[1].transform.localPosition = new UnityEngine.Vector3( -35.0f, 0.0f, 0.0f );
                listStars[2].enabled = true;
                listStars[2].transform.localPosition = new UnityEngine.Vector3( 0.0f, 0.0f, 0.0f );
                listStars[3].enabled = true;
                listStars[3].transform.localPosition = new UnityEngine.Vector3( 35.0f, 0.0f, 0.0f );
                listStars[4].enabled = true;
                listStars[4].transform.localPosition = new UnityEngine.Vector3( 70.0f, 0.0f, 0.0f );
            }
            else if( HumanData.grade == 6 )
            {
                listStars[0].enabled = true;
                listStars[0].transform.localPosition = new UnityEngine.Vector3( -90.0f, 0.0f, 0.0f );
                listStars[1].enabled = true;
                listStars[1].transform.localPosition = new UnityEngine.Vector3( -55.0f, 0.0f, 0.0f );
                listStars[2].enabled = true;
                listStars[2].transform.localPosition = new UnityEngine.Vector3( -20.0f, 0.0f, 0.0f );
                listStars[3].enabled = true;
                listStars[3].transform.localPosition = new UnityEngine.Vector3( 15.0f, 0.0f, 0.0f );
                listStars[4].enabled = true;
                listStars[4].transform.localPosition = new UnityEngine.Vector3( 50.0f, 0.0f, 0.0f );
                listStars[5].enabled = true;
                listStars[5].transform.localPosition = new UnityEngine.Vector3( 85.0f, 0.0f, 0.0f );
            }
        }
    }

    public SIDEFINE.HumanData HumanData
    {
        get
        {
            // Looked up again on every access, so the HumanDataID setter fetches it several times
            // in one call.
            return (SIDEFINE.HumanData)SIINFO.Instance.GetData( SIINFO.EDataType.HumanData, humanDataID );
        }
    }

    void OnClick()
    {
        // An icon whose select sprite is on keeps the click to itself and forwards nothing.
        if( spriteSelect.enabled )
        {
            // This is target we wanted. Skip ;
            return;
        }

        // Calls OnClickPanel on components of this object and its ancestors, passing this icon.
        // DontRequireReceiver avoids an error when none of them defines the method.
        SendMessageUpwards( "OnClickPanel", this, UnityEngine.SendMessageOptions.DontRequireReceiver );
    }
}
