/*
 * Handles a press on an unlocked item entry. A recent purchase opens the player stash menu with
 * its type preselected. Any other item copies its name, colour-tagged texts, cost and type name
 * into the shared shop details and opens the skill library menu. Also defines a comparer that
 * orders unlock probabilities from low to high.
 */
using UnityEngine;
using System.Collections;

public class endMenu_unlockedItemHelper : MonoBehaviour {
	public endMenu_unlockedItem ctrl;
		
	public void EventPressItem()
	{
		if (ctrl.recentPurchase)
		{
			//link to correct item or property type shop
			gameController.preselectedStashItem=ctrl.type;
			gameController.instance.changeActiveMenu(gameController.menuTypes.playerStashMenu);
		}else
		{
			gameController.activeShopItemDetails.itemName=ctrl.activeData.itemName;
			gameController.activeShopItemDetails.info="[#FFFFFF]"+ctrl.activeData.itemDescription;
			gameController.activeShopItemDetails.infoEffect="[#FFAA05]"+ctrl.activeData.itemEffectDescription;
			
			gameController.activeShopItemDetails.goldCost=ctrl.activeData.goldCost;
			
			gameController.activeShopItemDetails.itemType=itemListInfoButton.itemShopTypes.stash;
			gameController.activeShopItemDetails.type=System.Enum.GetName(typeof(itemStashClass.itemStashType), ctrl.activeData.type);
			// Looks up the lock state using the type name set on the line above, so that line must
			// run first.
			gameController.activeShopItemDetails.itemLocked=!gameController.retreiveItemIsUnlocked(gameController.activeShopItemDetails.type);
			
			gameController.instance.changeActiveMenu(gameController.menuTypes.skillMenuLibrary);
		}
	}
}

class upcomingItemComparer: System.Collections.Generic.IComparer<itemUnlocksManager.itemUnlockProbability> {
public int Compare (itemUnlocksManager.itemUnlockProbability item1, itemUnlocksManager.itemUnlockProbability item2) {
  
	// If either argument is null the result stays 1, so the first argument sorts after the second.
	int _Return = 1;
	if (  item1 != null && item2 != null ) {
		_Return=item1.probability.CompareTo(item2.probability);	
	}
	return _Return;
  }	
}
