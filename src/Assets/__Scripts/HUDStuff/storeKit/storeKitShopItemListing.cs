/*
 * Fills a store row's three text fields from product data set on it elsewhere. The identifier,
 * compared in upper case, picks one of three gold tiers from storeKitMyController, and any other
 * identifier leaves the amount at 0. MDIAP05 leaves the gold count out of its name line. Every
 * product except MDIAP01 gets an ad-removal note while gameController.isInApAdsEnabled is true.
 */
using UnityEngine;

public class storeKitShopItemListing : MonoBehaviour {
	public SpriteText itemNameTxt;
	public SpriteText itemInfoTxt;
	public SpriteText itemMoneyCostTxt;
	public storeKitMyController.produtSkus productSKU;

	public string productIdentifier = string.Empty;
	public string title 			= string.Empty;
	public string description 		= string.Empty;
	public string price 			= string.Empty;
	public string currencySymbol	= string.Empty;
	
	//set up item info once returned from cod.. using gamecontroller to defferentiate numbers. also listconroller sets the skus
	public void itemDetailsUpdate(){
		int goldAmount = 0;
		switch ( productIdentifier.ToUpper() ) {
		case "MDIAP01":
			goldAmount = storeKitMyController.goldAmountTierA;
			break;
		case "MDIAP02":
			goldAmount = storeKitMyController.goldAmountTierB;
			break;
		case "MDIAP03":
			goldAmount = storeKitMyController.goldAmountTierC;
			break;
		default:
			break;
		}
		string adremovalMsg = (gameController.isInApAdsEnabled &&	 productIdentifier.ToUpper() != "MDIAP01" ) ? " (Will also remove ads)" : string.Empty;

		if(productIdentifier.ToUpper() != "MDIAP05" ){
			// The custom format groups thousands, so 12000 shows as "12,000". A zero amount
			// formats as an empty string, which leaves "(  GOLD )".
			itemNameTxt.Text  = "[#FFAA33]"+title.ToUpper()+ "[#FFE042]"  + " ( "+goldAmount.ToString("###,###,###")+" GOLD )";
			itemInfoTxt.Text  = description + adremovalMsg;
			itemMoneyCostTxt.Text= currencySymbol+" "+ price;
		}else{
			itemNameTxt.Text  = "[#FFAA33]"+title.ToUpper();
			itemInfoTxt.Text  = description + adremovalMsg;
			itemMoneyCostTxt.Text= currencySymbol+" "+ price;
		}
	}
}
