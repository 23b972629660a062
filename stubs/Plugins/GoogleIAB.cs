// Stand-in for the Google Play billing plug-in (Prime31's GoogleIAB): a billing service is not rebuilt
// here. Every purchase is answered unpaid (the purchase-failed event); only a test's own call to
// SetPaid lets a purchase succeed, and then consuming it succeeds too.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
    public string productId;
    public string originalJson;
    public string signature;
}

public static class GoogleIABManager
{
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void Purchased(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
    internal static void PurchaseFailed(string error) { purchaseFailedEvent?.Invoke(error, 1); }
    internal static void Consumed(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
    internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}

public static class GoogleIAB
{
    private static bool paid;
    private static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
    private static int orders;

    /// <summary>A test's own call: the next purchases are paid.</summary>
    public static void SetPaid(bool value) { paid = value; }

    public static void init(string publicKey) { }

    public static void queryInventory(string[] skus) { }

    public static void purchaseProduct(string sku)
    {
        if (!paid)
        {
            GoogleIABManager.PurchaseFailed("unpaid: " + sku);
            return;
        }
        orders++;
        string order = "order." + orders;
        GooglePurchase p = new GooglePurchase
        {
            productId = sku,
            originalJson = "{\"orderId\":\"" + order + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}",
            signature = "stand-in"
        };
        owned[sku] = p;
        GoogleIABManager.Purchased(p);
    }

    public static void consumeProduct(string sku)
    {
        if (owned.TryGetValue(sku, out GooglePurchase p))
        {
            owned.Remove(sku);
            GoogleIABManager.Consumed(p);
        }
        else GoogleIABManager.ConsumeFailed("not owned: " + sku);
    }
}
