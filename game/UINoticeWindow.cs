/*
 * Shows a modal notice with a title, a description and one or two buttons. Awake fills in default
 * texts, and the Set methods let the caller override them. A click plays the button's scale tween,
 * and the matching TweenFinished method raises Confirm with Yes or No and then destroys the
 * window, so every subscriber is called once.
 */
using UnityEngine;

public class UINoticeWindow : MonoBehaviour {
    public enum EType : int
    {
        Yes = 0,
        No,
    }
    public enum EStyle : int
    {
        One = 0,
        Two = 1,
    }

    public GameObject goBtnYes;
    public GameObject goBtnNo;
    public UILabel labelBtnYes;
    public UILabel labelBtnNo;
    public UILabel labelDesc;
    public UILabel labelTitle;

    public delegate void ConfirmHandler(UINoticeWindow.EType eType);
    public event ConfirmHandler Confirm;

    public void SetTitle(string str)
    {
        labelTitle.text = str;
    }
    public void SetDesc(string str)
    {
        labelDesc.text = str;
    }
    public void SetYes(string str)
    {
        labelBtnYes.text = str;
    }
    public void SetNo(string str)
    {
        labelBtnNo.text = str;
    }
    public void SetStyle(UINoticeWindow.EStyle style)
    {
        // One shows only Yes, centred; Two places Yes at x = 80 and No at x = -80. Any other value
        // changes nothing.
        if (style == UINoticeWindow.EStyle.One)
        {
            goBtnYes.SetActive(true);
            goBtnNo.SetActive(false);

            goBtnYes.transform.localPosition = Vector3.zero;
        }
        else if (style == UINoticeWindow.EStyle.Two)
        {
            goBtnYes.SetActive(true);
            goBtnNo.SetActive(true);

            goBtnYes.transform.localPosition = new Vector3(80f, 0f, 0f);
            goBtnNo.transform.localPosition = new Vector3(-80f, 0f, 0f);
        }
    }
    private void OnClickYes(GameObject go)
    {
        TweenScale playtween = go.GetComponent<TweenScale>();
        // A tween that is still enabled means the click is already in progress, so a second click
        // in the meantime is ignored.
        if (playtween.enabled)
        {
            return;
        }

        playtween.ResetToBeginning();
        playtween.PlayForward();

        // The click sound is skipped in the Login scene.
        if (Application.loadedLevel != (int)SIDEFINE.ESceneType.Login)
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1f, 0f);
        }

    }
    public void OnClickYesTweenFinished()
    {
        // Confirm is raised before Destroy, so a handler can still read this window. With no
        // subscriber, the window just closes.
        if (Confirm != null)
        {
            Confirm(EType.Yes);
        }

        Destroy(this.gameObject);
    }
    private void OnClickNo(GameObject go)
    {
        TweenScale playtween = go.GetComponent<TweenScale>();
        if (playtween.enabled)
        {
            return;
        }

        playtween.ResetToBeginning();
        playtween.PlayForward();

        if (Application.loadedLevel != (int)SIDEFINE.ESceneType.Login)
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1f, 0f);
        }
    }
    public void OnClickNoTweenFinished()
    {
        if (Confirm != null)
        {
            Confirm(EType.No);
        }

        Destroy(this.gameObject);
    }

    void Awake()
    {
        // Entries 0, 2 and 3 of langList give the default title and button texts, and later Set
        // calls replace them.
        SetTitle(SILANGUAGE.Instance.langList[0]);
        SetYes(SILANGUAGE.Instance.langList[2]);
        SetNo(SILANGUAGE.Instance.langList[3]);
    }
}
