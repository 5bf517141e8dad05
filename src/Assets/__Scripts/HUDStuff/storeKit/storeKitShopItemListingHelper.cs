using UnityEngine;

public class storeKitShopItemListingHelper : MonoBehaviour {
    public storeKitShopItemListing storeItemListCtr;
    public storeKitShopController myStoreCtrl;

    /// <summary>
    /// Buys whichever product id the linked listing holds at the time of the press.
    /// </summary>
    public void EventPressStoreItem()
    {
		// Send buy request to StoreKit Manager:
		storeKitMyController.instance.PerformProductPurchaseCall(storeItemListCtr.productIdentifier);
    }

	/// <summary>
	/// Grants the gold and refreshes the listings before the page opens, so the listing already
	/// shows the new state.
	/// </summary>
	public void EventPressFaceBook(){	
		//open evdanor fb pag
		gameController.instance.collectFreeFaceBookGold();
		
		//update ui listing 
		myStoreCtrl.UPdateListedItems();

		//launch webpage
		Application.OpenURL("http://www.facebook.com/examplestudiopage");
	}

}
