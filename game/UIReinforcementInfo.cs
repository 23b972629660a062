/// <summary>
/// Switches a panel between powerup and evolution modes. The ReinforceState setter is the only way
/// in: a changed value runs Refresh, which highlights one of two button sprites, sets the avatar
/// caption and then the action label through SetActionButton. Awake binds the labels and sprites by
/// child name before it sets the state, because Refresh writes through those references. Pressing
/// the action button plays a scale tween and a sound, and OnActionTweenFinished picks the powerup
/// or evolution action from the current state.
/// </summary>
public class UIReinforcementInfo : UnityEngine.MonoBehaviour {
    public enum EReinforceState {
        None,
        Powerup,
        Evolution
    }

    public UILabel labelAction;
    public UILabel labelValue;
    public UILabel labelTextAvatar;

    public UISprite spritePowerup;
    public UISprite spriteEvolution;
    public UISprite spriteTarget;
    public UISprite spriteSrc;

    /// <summary>
    /// Starts at None, the enum default, so the Powerup assignment in Awake counts as a change and
    /// runs Refresh.
    /// </summary>
    private EReinforceState reinforceState;

    public EReinforceState ReinforceState
    {
        get
        {
            return reinforceState;
        }
        set
        {
            // Assigning the state that is already current does nothing, so clicking the active
            // mode button again does not redraw.
            if( reinforceState != value )
            {
                reinforceState = value;
                Refresh();
            }
        }
    }

    void Refresh()
    {
        // Both buttons are reset to the same sprite first, so only the active mode ends up with
        // the other one. With None, both stay reset and the avatar caption is left unchanged.
        spritePowerup.spriteName = "UI_button_b";
        spriteEvolution.spriteName = "UI_button_b";

        if( ReinforceState == EReinforceState.Powerup )
        {
            spritePowerup.spriteName = "UI_button_c";

            labelTextAvatar.text = "강화 대상 캐릭터";
        }
        else if( ReinforceState == EReinforceState.Evolution )
        {
            spriteEvolution.spriteName = "UI_button_c";

            labelTextAvatar.text = "진화 대상 캐릭터";
        }

        SetActionButton();
    }

    public void SetActionButton()
    {
        if( ReinforceState == EReinforceState.Powerup )
        {
            labelAction.text = "강화하기";
        }
        else if( ReinforceState == EReinforceState.Evolution )
        {
            labelAction.text = "진화하기";
        }
    }

    void OnClickAction( UnityEngine.GameObject go )
    {
        TweenScale ts = go.GetComponent<TweenScale>();
        // An enabled tween means the previous press is still animating, so the click is ignored
        // rather than restarting the tween midway.
        if ( ts.enabled ) return;
        ts.ResetToBeginning();
        ts.PlayForward();
        SISOUND.Instance.Play(SISOUND.ESoundName.Combination, SIINFO.Instance.effectVolume);
    }

    public void OnActionTweenFinished()
    {
        if( ReinforceState == EReinforceState.Powerup )
        {
            ActionPowerup();
        }
        else if( ReinforceState == EReinforceState.Evolution )
        {
            ActionEvolution();
        }
    }

    public void ActionPowerup()
    {
    }

    public void ActionEvolution()
    {
    }

    void OnClickPowerup()
    {
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);

        ReinforceState = EReinforceState.Powerup;
    }

    void OnClickEvolution()
    {
        SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume);

        ReinforceState = EReinforceState.Evolution;
    }

    void OnGetChildObject( UnityEngine.GameObject obj )
    {
        // The array includes obj's own Transform and, by default, only active descendants. A name
        // that matches no case is skipped, and if two children share a name the later one in the
        // array wins. Fields with no matching child keep their inspector values.
        UnityEngine.Transform[] list = obj.GetComponentsInChildren<UnityEngine.Transform>();

        for( int i = 0; i < list.Length; ++i )
        {
            UnityEngine.Transform child = list[i];

            switch( child.name )
            {
                case "LabelAction":
                    labelAction = child.GetComponent<UILabel>();
                    break;
                case "LabelValue":
                    labelValue = child.GetComponent<UILabel>();
                    break;
                case "Avatar_Question_01":
                    spriteTarget = child.GetComponent<UISprite>();
                    break;
                case "Avatar_Question_02":
                    spriteSrc = child.GetComponent<UISprite>();
                    break;
                case "BtnEvolution":
                    spriteEvolution = child.GetComponent<UISprite>();
                    break;
                case "BtnPowerup":
                    spritePowerup = child.GetComponent<UISprite>();
                    break;
                case "Text_avatar":
                    labelTextAvatar = child.GetComponent<UILabel>();
                    break;
            }
        }
    }

    void Awake()
    {
        // Get child(Label) objects ;
        OnGetChildObject( gameObject );

        // Set default State
        ReinforceState = EReinforceState.Powerup;
    }
}
