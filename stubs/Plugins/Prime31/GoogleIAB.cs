// Stand-in for Prime31's Google Play In-App Billing plug-in (GoogleIAB, GoogleIABManager,
// GooglePurchase, GoogleSkuInfo). Written for this project from how storeKitMyController calls it;
// there is no billing service here. init reports billing supported; queryInventory answers each
// asked SKU by its id (no title, description or price is known) and no purchases owned;
// purchaseProduct answers "purchase failed". Only a test may make it pay: GoogleIAB.testPays = true.
// The answers are raised synchronously inside the call (the game subscribes in OnEnable, before).
// Global namespace: storeKitMyController names these types without `using Prime31`.
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string packageName = string.Empty;
	public string orderId = string.Empty;
	public string productId = string.Empty;
	public string developerPayload = string.Empty;
	public string type = "inapp";
	public long purchaseTime;
	// 0 purchased, 1 canceled, 2 refunded (the game compares it with 0)
	public int purchaseState;
	public string purchaseToken = string.Empty;
	public string signature = string.Empty;
	public string originalJson = string.Empty;

	public override string ToString()
	{
		return "GooglePurchase " + productId + " (state " + purchaseState + ", order " + orderId + ")";
	}
}

public class GoogleSkuInfo
{
	// only the id is known here; the rest stay empty (never null: the shop calls title.ToUpper())
	public string productId = string.Empty;
	public string title = string.Empty;
	public string description = string.Empty;
	public string price = string.Empty;
	public string priceCurrencyCode = string.Empty;
	public string type = "inapp";

	public GoogleSkuInfo()
	{
	}

	public GoogleSkuInfo(string productId)
	{
		this.productId = productId ?? string.Empty;
	}

	public override string ToString()
	{
		return "GoogleSkuInfo " + productId;
	}
}

public static class GoogleIABManager
{
	public static event System.Action billingSupportedEvent;
	public static event System.Action<string> billingNotSupportedEvent;
	public static event System.Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event System.Action<string> queryInventoryFailedEvent;
	public static event System.Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event System.Action<GooglePurchase> purchaseSucceededEvent;
	public static event System.Action<string, int> purchaseFailedEvent;
	public static event System.Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event System.Action<string> consumePurchaseFailedEvent;

	internal static void raiseBillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void raiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void raiseQueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
	}

	internal static void raisePurchaseCompleteAwaitingVerification(string purchaseData, string signature)
	{
		if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(purchaseData, signature);
	}

	internal static void raisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void raisePurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
	}

	internal static void raiseConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}

	internal static void raiseConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}

public static class GoogleIAB
{
	// Test-only switch: when true, purchaseProduct answers paid. Nothing in the game or host sets it.
	public static bool testPays = false;

	public const int responseBillingUnavailable = 3;
	public const int responseError = 6;
	public const int responseItemAlreadyOwned = 7;

	private static bool initialized = false;
	private static int orderCounter = 0;
	// purchases paid (only ever under testPays) and not consumed yet
	private static List<GooglePurchase> owned = new List<GooglePurchase>();

	public static void init(string publicKey)
	{
		initialized = true;
		Debug.Log("GoogleIAB stand-in: init, billing supported");
		GoogleIABManager.raiseBillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		if (!initialized)
		{
			GoogleIABManager.raiseQueryInventoryFailed("billing is not initialised (call GoogleIAB.init first)");
			return;
		}
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		if (skus != null)
		{
			for (int i = 0; i < skus.Length; i++)
			{
				if (string.IsNullOrEmpty(skus[i])) continue;
				infos.Add(new GoogleSkuInfo(skus[i]));
			}
		}
		// owned is empty unless a test made a purchase pay and it was not consumed
		GoogleIABManager.raiseQueryInventorySucceeded(new List<GooglePurchase>(owned), infos);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!testPays)
		{
			Debug.Log("GoogleIAB stand-in: purchase of " + sku + " failed (no billing service here)");
			GoogleIABManager.raisePurchaseFailed("no billing service here: purchase of " + sku + " failed", responseError);
			return;
		}
		if (!initialized)
		{
			GoogleIABManager.raisePurchaseFailed("billing is not initialised (call GoogleIAB.init first)", responseBillingUnavailable);
			return;
		}
		if (findOwned(sku) != null)
		{
			GoogleIABManager.raisePurchaseFailed("item already owned: " + sku, responseItemAlreadyOwned);
			return;
		}
		orderCounter++;
		GooglePurchase purchase = new GooglePurchase();
		purchase.packageName = "standin.game";
		purchase.orderId = "TEST." + orderCounter;
		purchase.productId = sku;
		purchase.developerPayload = developerPayload ?? string.Empty;
		purchase.purchaseTime = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		purchase.purchaseState = 0;
		purchase.purchaseToken = "test-token-" + orderCounter;
		purchase.originalJson = "{\"orderId\":\"" + purchase.orderId + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}";
		owned.Add(purchase);
		Debug.Log("GoogleIAB stand-in: test purchase of " + sku + " paid");
		GoogleIABManager.raisePurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
		GoogleIABManager.raisePurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = findOwned(sku);
		if (purchase == null)
		{
			GoogleIABManager.raiseConsumePurchaseFailed("not owned, nothing to consume: " + sku);
			return;
		}
		owned.Remove(purchase);
		GoogleIABManager.raiseConsumePurchaseSucceeded(purchase);
	}

	public static void consumeProducts(string[] skus)
	{
		if (skus == null) return;
		for (int i = 0; i < skus.Length; i++)
		{
			// the game passes an array that may have unused (null) slots at the end
			if (string.IsNullOrEmpty(skus[i])) continue;
			consumeProduct(skus[i]);
		}
	}

	// Test-only: forget the switch and any test purchases still owned.
	public static void testReset()
	{
		testPays = false;
		initialized = false;
		owned.Clear();
	}

	private static GooglePurchase findOwned(string sku)
	{
		for (int i = 0; i < owned.Count; i++)
		{
			if (owned[i].productId == sku) return owned[i];
		}
		return null;
	}
}
