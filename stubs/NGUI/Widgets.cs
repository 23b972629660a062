// Stand-in for the NGUI 3.x widgets: labels, sprites, textures, atlases, panels, scroll views,
// sliders, toggles, text fields and viewports. Nothing is drawn; each widget keeps the values the game sets
// (text, sprite name, colour, size, slider value...) so that a reader of the screen can see them.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

/// <summary>A sprite atlas; any sprite name is drawn (as nothing) here.</summary>
public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
    [SerializeField] private string mSpriteName = "";
    [SerializeField] private UIAtlas mAtlas;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIPanel : UIRect
{
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Goes back to the start of its content; nothing scrolls here.</summary>
    public void ResetPosition() { }
}

public class UIProgressBar : UIWidget
{
    [SerializeField] private float mValue = 1f;
    public UIWidget foregroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>Setting the value moves the bar and calls the onChange handlers, as NGUI does.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (Mathf.Approximately(v, mValue)) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
    /// <summary>The arrow keys move a selected slider by an eighth, as NGUI does for a slider without steps.</summary>
    public void OnKey(KeyCode key)
    {
        if (key == KeyCode.LeftArrow) value = value - 0.125f;
        else if (key == KeyCode.RightArrow) value = value + 0.125f;
    }
}

public class UIToggle : UIWidget
{
    [SerializeField] private bool mValue;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>A click flips the toggle, as NGUI does.</summary>
    public void OnClick() { value = !value; }

    /// <summary>Setting the value calls the onChange handlers, as NGUI does.</summary>
    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }
}

/// <summary>A text field: value is the text typed into it.</summary>
public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
}

public static class NGUITools
{
    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
}

/// <summary>A handler wired in the scene or prefab: a method of a MonoBehaviour, called by name.</summary>
[System.Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (target != null && target.gameObject.activeInHierarchy) target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}
