// Stand-in for Google in-app billing under its Prime31 plug-in names: a store with no payment.
// init reports billing as supported, queryInventory lists the asked products and what was bought,
// purchaseProduct fails as unpaid. Only a test's own call to PayNextPurchase lets the next
// purchase of a product succeed. Answers arrive on the next frame, as the plug-in's events do.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only productId is kept in this stub, while the plug-in's purchase also carries fields such as
/// orderId, purchaseToken and signature.
/// </summary>
public class GooglePurchase
{
    public string productId;

    public override string ToString()
    {
        return "<GooglePurchase> productId: " + productId;
    }
}

/// <summary>
/// Only productId is kept here, while the plug-in's sku info also carries the product's title,
/// price and description.
/// </summary>
public class GoogleSkuInfo
{
    public string productId;
}

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void BillingSupported() { EngineLoop.Post(delegate { if (billingSupportedEvent != null) billingSupportedEvent(); }); }
    internal static void PurchaseSucceeded(GooglePurchase p) { EngineLoop.Post(delegate { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }); }
    internal static void PurchaseFailed(string error) { EngineLoop.Post(delegate { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }); }
    internal static void ConsumeSucceeded(GooglePurchase p) { EngineLoop.Post(delegate { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }); }
    internal static void ConsumeFailed(string error) { EngineLoop.Post(delegate { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }); }

    internal static void InventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        EngineLoop.Post(delegate { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); });
    }
}

public static class GoogleIAB
{
    static HashSet<string> s_Paid = new HashSet<string>();
    static HashSet<string> s_Owned = new HashSet<string>();

    /// <summary>For tests: the next purchase of sku is paid.</summary>
    public static void PayNextPurchase(string sku)
    {
        s_Paid.Add(sku);
    }

    public static void init(string publicKey)
    {
        Debug.Log("GoogleIAB init");
        GoogleIABManager.BillingSupported();
    }

    public static void unbindService()
    {
        Debug.Log("GoogleIAB unbindService");
    }

    public static void queryInventory(string[] skus)
    {
        List<GooglePurchase> purchases = new List<GooglePurchase>();
        List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
        // Every sku asked for is listed as a product in this stub, even one the real store does
        // not know.
        foreach (string sku in skus)
        {
            GoogleSkuInfo info = new GoogleSkuInfo();
            info.productId = sku;
            infos.Add(info);
            if (s_Owned.Contains(sku))
            {
                GooglePurchase p = new GooglePurchase();
                p.productId = sku;
                purchases.Add(p);
            }
        }
        GoogleIABManager.InventorySucceeded(purchases, infos);
    }

    public static void purchaseProduct(string sku)
    {
        if (!s_Paid.Remove(sku))
        {
            Debug.Log("GoogleIAB purchase " + sku + ": unpaid");
            GoogleIABManager.PurchaseFailed("User canceled. (response: -1005:User cancelled)");
            return;
        }
        s_Owned.Add(sku);
        GooglePurchase purchase = new GooglePurchase();
        purchase.productId = sku;
        GoogleIABManager.PurchaseSucceeded(purchase);
    }

    public static void consumeProduct(string sku)
    {
        if (!s_Owned.Remove(sku))
        {
            GoogleIABManager.ConsumeFailed("Item not owned: " + sku);
            return;
        }
        GooglePurchase purchase = new GooglePurchase();
        purchase.productId = sku;
        GoogleIABManager.ConsumeSucceeded(purchase);
    }
}
