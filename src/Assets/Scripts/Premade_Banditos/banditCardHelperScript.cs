using UnityEngine;

/// <summary>
/// Each card forwards its press to the menu controller; arrayIndex must match this card's slot in
/// that controller's card array.
/// </summary>
public class banditCardHelperScript : MonoBehaviour {

	public banditLootMenuController menuCtrl; //Matching Bandit Controller
	public Vector3 targetPosition; //Target Position.  Where we should be at after resetting.
	public bool hasBeenPicked; //If we've picked MY card, then the player can't pick anyone else's.
	public int arrayIndex; //position of the card in the bandit menu card array.
	
	public void EventPressCard () {
		menuCtrl.chooseCard(arrayIndex);
	}
}
