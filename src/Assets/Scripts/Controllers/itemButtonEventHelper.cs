/*
 * Forwards a button press to the assigned stash controller, passing along this button's own stash
 * entry.
 */
using UnityEngine;

public class itemButtonEventHelper : MonoBehaviour {
	public itemStashClass buttonCtrl;
	public itemStashController controller;

	public void SetController( itemStashController cntrl ) {
		controller = cntrl;
	}
	
	public void EventPressItem() {

		controller.EventPressItem( buttonCtrl );
	}
}
