using UnityEngine;

/// <summary>
/// Shown when a coupon is accepted; its button closes it.
/// </summary>
public class UICouponConfirm : MonoBehaviour
{
	void OnClickConfirm()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume, 1, 0);
		SIUI.Instance.CloseUI(SIUI.EOpenUIType.CouponConfirmUI);
	}
}
