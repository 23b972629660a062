/*
 * Waits half a second after NextTween is called, then re-enables the position tween and replays it
 * from its start.
 */
using UnityEngine;
using System.Collections;

public class UIInActiveNotice : MonoBehaviour {

    public TweenPosition tp;

    public void NextTween()
    {
        StartCoroutine(DelayTween());
    }
    IEnumerator DelayTween()
    {
        yield return new WaitForSeconds(0.5f);
        tp.enabled = true;
        tp.ResetToBeginning();
        tp.PlayForward();
    }
}
