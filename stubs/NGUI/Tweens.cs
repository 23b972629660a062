// Stand-in for the NGUI 3.x tweens and sprite animation. A tween runs in game time: `enabled` is
// true while it plays, it reaches its end after `duration`, applies its value to the object and
// then calls the handlers wired to `onFinished`. A sprite animation runs its frames' time at
// its frame rate and, unless it loops, stops after the last one; no sprite is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private float started = -1f;

    /// <summary>A tween waits, disabled, until the game plays it.</summary>
    protected UITweener() { enabled = false; }

    public float tweenFactor
    {
        get { return factor; }
        set { factor = Mathf.Clamp01(value); OnUpdate(factor); }
    }

    public void PlayForward()
    {
        started = Time.time;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        started = -1f;
        factor = 0f;
        OnUpdate(factor);
    }

    protected abstract void OnUpdate(float f);

    void Update()
    {
        if (started < 0f) started = Time.time;
        float step = duration > 0f ? (Time.time - started) / duration : 1f;
        bool finished = step >= 1f - 1e-5f;
        factor = Mathf.Clamp01(step);
        OnUpdate(factor);
        if (!finished) return;
        started = -1f;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void OnUpdate(float f) { transform.localEulerAngles = from + (to - from) * f; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, f);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float f)
    {
        UIRect r = GetComponent<UIRect>();
        if (r != null) r.alpha = Mathf.Lerp(from, to, f);
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public bool loop = true;

    /// <summary>How many frames the animation has.</summary>
    public int frameCount = 10;

    private bool active = true;
    private float started = -1f;

    public bool isPlaying { get { return enabled && active; } }

    void Update()
    {
        if (!active || framesPerSecond <= 0) return;
        if (started < 0f) started = Time.time;
        if (!loop && Mathf.FloorToInt((Time.time - started) * framesPerSecond) >= frameCount) active = false;
    }
}
