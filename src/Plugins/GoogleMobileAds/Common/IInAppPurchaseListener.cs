/*
 * Internal listener that forwards finished purchases and product id checks.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    interface IInAppPurchaseListener
    {
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);
        bool FireIsValidPurchase(string sku);
    }
}
