// Stands in for GoogleIAB, GoogleIABManager, GooglePurchase and GoogleSkuInfo, the billing service's
// plugin. It answers unpaid: the inventory knows no product prices and holds no purchase but what a
// paid purchase bought during the run, and purchaseProduct fails. Nothing in the game, a host or a
// setting makes it pay; only a test's own call (the member marked test-only) may. Answers are raised
// at once, during the call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
	public string purchaseToken;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}

public static class GoogleIABManager
{
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;

	internal static void PurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }

	internal static void PurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }

	internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}
}

public static class GoogleIAB
{
	// Google Play's response code for "billing unavailable".
	const int BillingUnavailable = 3;

	static bool payNext;
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	/// <summary>TEST ONLY: the next purchaseProduct, and only that one, succeeds.</summary>
	public static void PayNextPurchaseForTest() { payNext = true; }

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB: billing started; this build takes no payments");
	}

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(owned), new List<GoogleSkuInfo>());
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!payNext)
		{
			Debug.Log("GoogleIAB: purchase of " + sku + " failed: billing unavailable");
			GoogleIABManager.PurchaseFailed("Billing unavailable: " + sku + " was not bought", BillingUnavailable);
			return;
		}
		payNext = false;
		Debug.Log("GoogleIAB: purchase of " + sku + " succeeded (test)");
		var purchase = new GooglePurchase { productId = sku, purchaseToken = Guid.NewGuid().ToString("N") };
		owned.Add(purchase);
		GoogleIABManager.PurchaseSucceeded(purchase);
	}
}
