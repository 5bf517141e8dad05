using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton. Awake destroys any later copy. Most state is static and shared with
/// storeKitShopController.
/// </summary>
public class storeKitMyController : MonoBehaviour
{
    public static storeKitMyController instance;
    /// <summary>
    /// getProductBySku matches produtSkus member names against these strings, so the names and
    /// strings must stay identical, including case.
    /// </summary>
    public static string androidSkuA = "mdiap01";
    public static string androidSkuB = "mdiap02";
    public static string androidSkuC = "mdiap03";
    public static string androidSkuD = "mdiap04";
    public static string androidSkuE = "mdiap05";
    public static string iosProductID = "MDIAP04";
    public static string iosProductDoublerID = "MDIAP05";

    //gold awarded for each purchase tier
    public static int goldAmountTierA = 10000;
    public static int goldAmountTierB = 25000;
    public static int goldAmountTierC = 100000;

    //loader panel state shared with the shop screen
    public static loaderErrorResponseTypes loaderResponse = loaderErrorResponseTypes.loading;
    public static string loaderTitle = "Loading Products...";
    public static string loaderMessage = "Loading Products...";

    public static bool androidBillingSupported = false;

    //list of products returned by the store
    public static List<GoogleSkuInfo> activeProductList = new List<GoogleSkuInfo>(20);

    public static bool forceBuyRemoveAds = false;
    public static bool forceBuyRestorePurchase = false;

    public static string activeItemBeingPurchased;
	private static Dictionary<string , int> cp;

    //define our loader response states
    public enum loaderErrorResponseTypes
    {
        loading,
        success,
        noInternet,
        dataError,
        purchaseFailure
    }
	
    //define our enum list of product skus
    public enum produtSkus
    {
        mdiap01,
        mdiap02,
        mdiap03,
        mdiap04,
        mdiap05
    }
    //setup our delegates
    public delegate void myStoreKitResponse();

	public static event myStoreKitResponse OnProductDataCollected;
	public static event myStoreKitResponse OnProductDataFailed;
	public static event myStoreKitResponse OnNoInternetConnection;
	public static event myStoreKitResponse OnPurchaseSuccess;
	public static event myStoreKitResponse OnPurchaseFailed;
	public static event myStoreKitResponse OnPurchaseCancelled;
    public static event myStoreKitResponse OnRestoreSuccess;


	private void Awake()
	{
        // Unity's bool conversion, which is also false for a destroyed instance.
        if (instance)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
	}

	void Start()
	{
		string key = "your public key from the Android developer portal here";
		key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		// initialize the plugin
		GoogleIAB.init( key );
	}

    //helper method to run our connection process
	public void beginConnectionProcess()
	{
        // Only billingSupportedEvent sets the flag. Until it fires, a connection attempt reports
        // no internet.
        if (!canUserMakePayments())
        {
            DispatchOnNoInternetConnection();
            return;
        }
        PerformProductDataCollection();
	}

    //method to show our storekit menu
    public void showStoreKitMenu()
    {
        //turn off the main menu
		gameController.instance.changeActiveMenu(gameController.menuTypes.storeKitMenu);
    }

    //check if the user can make inApp purchases
    public bool canUserMakePayments()
    {
        return androidBillingSupported;
    }


    //method to collect our product list data
    public void PerformProductDataCollection()
    {
        // A new list with the same capacity. Query results are appended to it, so without this
        // reset a repeat query would duplicate products.
        activeProductList = new List<GoogleSkuInfo>(activeProductList.Capacity);
        string[] skus = new string[] { androidSkuA, androidSkuB, androidSkuC, androidSkuD, androidSkuE };
		GoogleIAB.queryInventory(skus);
    }

    //method to perform a product purchase call
    public void PerformProductPurchaseCall(string productID)
    {
        //set the global variable to the current identifier
        activeItemBeingPurchased = productID;
        loaderTitle = string.Empty;
        loaderResponse = loaderErrorResponseTypes.loading;
        loaderMessage = "CONTACTING STORE";
        storeKitShopController.instance.showLoaderComponent(true);
        // The result arrives later through the GoogleIABManager events subscribed in OnEnable.
        GoogleIAB.purchaseProduct(productID, randomDeveloperPayloadString());
    }
    public void performRestoreProductPurchases()
    {
    }

    //helper method to provide our developer payload
    private string randomDeveloperPayloadString()
    {
        return RandomString(12);
    }

    //randon number character common string generator
    private string RandomString(int size)
    {
		// The payload is a fixed six-character prefix plus 12 digits, 18 characters in all. The
		// int Random.Range excludes 9, so each digit is 0–8.
		string builder = "7yhg4Z";
        for(int i = 0; i < size; i++)
        {
            builder += Random.Range(0, 9);
        }
        return builder;
    }

    //method to trigger a consume on failed purchase events
    public void PerformProductConsumeCall(string sku)
    {
        GoogleIAB.consumeProduct(sku);
    }


	/// <summary>
	/// Relies on activeItemBeingPurchased having been set by PerformProductPurchaseCall. ToUpper
	/// throws on null.
	/// </summary>
	public void runItemPurchasedUpdate()
	{
		bool disableAdsAfterPurchase = false;
		//see which ID we previously sent to our purchase method.
        if (activeItemBeingPurchased.ToUpper().Equals("MDIAP05"))
        {
            // Gold Doubler
            gameController.instance.activateGoldDoubler();
            disableAdsAfterPurchase = true;
        }
        else if (activeItemBeingPurchased.ToUpper().Equals("MDIAP04"))
        {
            gameController.instance.setInApAdsDisabled();
        }
        else
        {
			int purchaseAmount = 0;
            // An ID matching no case leaves purchaseAmount 0, and the gold is still saved and a
            // change of 0 dispatched.
            switch (activeItemBeingPurchased.ToUpper())
            {
                case "MDIAP01":
                    // Add 10k gold to our local inventory 
					purchaseAmount = storeKitMyController.goldAmountTierA;
                break;
                case "MDIAP02":
                    // Add 25k gold to our local inventory
					purchaseAmount = storeKitMyController.goldAmountTierB;
					disableAdsAfterPurchase = true;
                    break;
                case "MDIAP03":
                    // Add 100k gold to our local inventory
					purchaseAmount = storeKitMyController.goldAmountTierC;
					disableAdsAfterPurchase = true;
                    break;
            }
			//trigger our gold change methods
			if (PlayerPrefs.HasKey("playerGold"))
			{
				runnerController.playerActiveGold = PlayerPrefs.GetInt("playerGold");
			}
			runnerController.playerActiveGold += purchaseAmount;
			PlayerPrefs.SetInt("playerGold", runnerController.playerActiveGold);
			EventManager.instance.DispatchOnPlayerGoldChange(purchaseAmount, runnerController.playerActiveGold);
        }
		//larger purchases also remove the ads
		if (disableAdsAfterPurchase && gameController.isInApAdsEnabled)
		{
			gameController.instance.setInApAdsDisabled();
		}
	}

	public void DispatchOnNoInternetConnection()
	{
		// Raising an event with no subscribers would throw, hence the check in every dispatcher.
		if (OnNoInternetConnection != null)
		{
			OnNoInternetConnection();
		}
	}

	public void DispatchOnProductDataCollected()
	{
		if (OnProductDataCollected != null)
		{
			OnProductDataCollected();
		}
	}

	public void DispatchOnProductDataFailed()
	{
		if (OnProductDataFailed != null)
		{
			OnProductDataFailed();
		}
	}

	public void DispatchOnPurchaseSuccess()
	{
		//also do our product stuff
		runItemPurchasedUpdate();
		if (OnPurchaseSuccess != null)
		{
			OnPurchaseSuccess();
		}
	}

	public void DispatchOnPurchaseFailed()
	{
		if (OnPurchaseFailed != null)
		{
			OnPurchaseFailed();
		}
	}

	public void DispatchOnPurchaseCancelled()
	{
		if (OnPurchaseCancelled != null)
		{
			OnPurchaseCancelled();
		}
	}
	
	public void DispatchOnRestoreSuccess()
	{
		if (OnRestoreSuccess != null)
		{
			OnRestoreSuccess();
		}
	}

	void OnEnable()
	{
		// Every subscription here is mirrored in OnDisable.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}


	void billingSupportedEvent()
	{
		androidBillingSupported = true;
		// The product query starts as soon as billing is confirmed.
		beginConnectionProcess();
	}


	void billingNotSupportedEvent( string error )
	{
		androidBillingSupported = false;
	}


	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
        foreach (var item in skus)
        {
            activeProductList.Add(item);
		}
		//check our purchases - any consumables with a purchase state of 0 need to be consumed
		string[] consumedItems = new string[purchases.Count];
		int absn = 0;
		foreach (GooglePurchase i in purchases)
		{
			//if this is not a custom product (the remove ads non consumable) make sure we acknowledge it
			if (i.productId != storeKitMyController.androidSkuD && i.productId != storeKitMyController.androidSkuE)
			{
				if (i.purchaseState == 0)
				{
					//add it to our array
					consumedItems[absn] = i.productId;
					absn++;
				}
			}
			else
			{
				//check if this is the remove ads one
				if (i.productId == storeKitMyController.androidSkuD)
				{
					if (i.purchaseState == 0)
					{
						gameController.instance.setInApAdsDisabled();
					}
				}
				else if (i.productId == storeKitMyController.androidSkuE)
				{
					if (i.purchaseState == 0)
					{
						//it's the doubler - activate it
						gameController.instance.activateGoldDoubler();
					}
				}
			}
		}
		// Consume only when something was queued.
		if (absn > 0) GoogleIAB.consumeProducts(consumedItems);

		// Listeners get the product data before any forced purchase starts.
		DispatchOnProductDataCollected();

		//check if we need to forcing a purchase of the inapp purchase - only for remvoving ads for Android
		if (forceBuyRemoveAds)
		{
			// Cleared before purchasing so a later query won't force it again.
			forceBuyRemoveAds = false;
			instance.PerformProductPurchaseCall(androidSkuD);
		}
	}


	void queryInventoryFailedEvent( string error )
	{
        //dispatch our failed event
		DispatchOnProductDataFailed();
	}


	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
	}


	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		//if it's not the unlock all do a normal consume call. If its the unlock all, nothing more to do
		if (purchase.productId != storeKitMyController.androidSkuD)
		{
			PerformProductConsumeCall(purchase.productId);
		}
		else
		{
			// runItemPurchasedUpdate also disables ads for this ID through its MDIAP04 branch.
			gameController.instance.setInApAdsDisabled();
			//fire our success event
			DispatchOnPurchaseSuccess();
		}
	}


	void purchaseFailedEvent( string error, int response )
	{
		DispatchOnPurchaseFailed();
	}


	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		DispatchOnPurchaseSuccess();
	}


	void consumePurchaseFailedEvent( string error )
	{
	}
}
