// Stand-in for the Camera Path asset's CameraPathBezierAnimator: it moves along its path as a
// percentage of the whole, advancing with game time while playing; Play, Pause, Stop, Seek and
// Reverse work as calls and as messages. The path's shape and what it moves are not rebuilt.
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour
{
    /// <summary>Seconds for the whole path.</summary>
    public float pathTime = 10f;

    private bool playing;
    private bool reversed;
    private float percentage;

    public bool isPlaying { get { return playing; } }
    public bool isReversed { get { return reversed; } }
    public float Percentage { get { return percentage; } }

    public void Play() { playing = true; }
    public void Pause() { playing = false; }

    public void Stop()
    {
        playing = false;
        percentage = reversed ? 1f : 0f;
    }

    public void Seek(float value) { percentage = Mathf.Clamp01(value); }
    public void Reverse() { reversed = !reversed; }

    void Update()
    {
        if (!playing) return;
        float step = Time.deltaTime / Mathf.Max(pathTime, 0.0001f);
        percentage = Mathf.Clamp01(percentage + (reversed ? -step : step));
        if (percentage <= 0f || percentage >= 1f) playing = false;
    }
}
