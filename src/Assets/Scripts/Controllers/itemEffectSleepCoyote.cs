/*
 * Sets the round flag that forces the coyote to sleep.
 */
using UnityEngine;
using TouchScript.Gestures;


public class itemEffectSleepCoyote : itemEffectController {

	protected override void runItemEffect() {
		roundController.forceCoyoteToSleep = true;
	}
}
