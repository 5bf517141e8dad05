/*
 * Accepts a purchase only when its SKU exactly matches the single test SKU, finishes every
 * completed purchase with no further checks, and supplies no Android public key.
 */
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Purchase Example for using the inapp purcahse demo on android.
/// </summary>
public class MyGoogleMobileAdsDemoHandler : IInAppPurchaseHandler
{
    private readonly string[] validSkus = { "android.test.purchased" };

    public MyGoogleMobileAdsDemoHandler()
    {
    }

    public void OnInAppPurchaseFinished(IInAppPurchaseResult result)
    {
        result.FinishPurchase();
    }

    public bool IsValidPurchase(string sku)
    {
        // The match is ordinal and case-sensitive, and a null sku matches nothing.
        foreach(var validSku in this.validSkus)
        {
            if (sku == validSku)
            {
                return true;
            }
        }
        return false;
    }

    public string AndroidPublicKey
    {
        get { return null; }
    }

}
