using UnityEngine;

/// <summary>
/// Hands the billing plug-in's events on to the server. A persistent object placed in the Logo
/// scene; UIOption destroys it before the game restarts.
/// </summary>
public class ZZIABEventListener : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable()
	{
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
	}

	void OnDisable()
	{
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
	}

	/// <summary>
	/// The server checks the store's receipt; on success do_purchase_cash consumes the product.
	/// </summary>
	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		StartCoroutine(SINETCMD.Instance.do_purchase_cash(null, SIINFO.Instance.UserInfo.id, purchase.productId, purchase.originalJson, purchase.signature));
	}

	/// <summary>
	/// A consumed product is credited by the server; do_consume_product sets the new cash.
	/// </summary>
	void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		StartCoroutine(SINETCMD.Instance.do_consume_product(null, SIINFO.Instance.UserInfo.id, purchase.productId, purchase.originalJson, purchase.signature));
	}
}
