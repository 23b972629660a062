using UnityEngine;
using LitJson;

/// <summary>
/// Coupon window. Confirm sends the typed code; an accepted coupon's cash goes to the user and the top
/// bar and the confirm window opens, a refused one is noticed with the server's message.
/// </summary>
public class UICoupon : MonoBehaviour, INetworkResponseListener
{
	public UIInput input;
	
	public void HandleResponse(INetworkResponse response)
	{
		ENetworkResponseType valid = response.GetValid();
		
		if(valid == ENetworkResponseType.SUCCESS)
		{
			SIINFO.Instance.UserInfo.cash = (int)(response.GetData() as JsonData)["cash"];
			SIUI.Instance.TopMenuResetInfo();
			SIUI.Instance.OpenUI(SIUI.EOpenUIType.CouponConfirmUI, -1, -1, true);
		}
		// A failed request has already shown the network notice.
		else if(valid != ENetworkResponseType.ERROR)
		{
			UINoticeWindow noti = SIUI.Instance.OpenNoticeWindow().GetComponent<UINoticeWindow>();
			noti.SetTitle(SILANGUAGE.Instance.langList[0]);
			noti.SetDesc(response.GetMSG());
			noti.SetStyle(UINoticeWindow.EStyle.One);
			noti.SetYes(SILANGUAGE.Instance.langList[20]);
		}
	}
	
	void OnClickConfirm(GameObject go)
	{
		TweenScale ts = go.GetComponent<TweenScale>();
		if(ts.enabled) return;
		
		ts.ResetToBeginning();
		ts.PlayForward();
		
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Click, SIINFO.Instance.effectVolume, 1, 0);
	}
	
	public void OnConfirmTweenFinished()
	{
		StartCoroutine(SINETCMD.Instance.do_check_coupon(this, SIINFO.Instance.UserInfo.id, input.value));
	}
	
	void OnClickExit()
	{
		SISOUND.Instance.Play(SISOUND.ESoundName.UI_Button_Close, SIINFO.Instance.effectVolume, 1, 0);
		SIUI.Instance.CloseUI(SIUI.EOpenUIType.CouponUI);
	}
}
