/*
 * Sets the shared hat strengthen multiplier to 0.33 when run.
 */
using UnityEngine;
using TouchScript.Gestures;


public class itemEffectStrengthenHats : itemEffectController {

	protected override void runItemEffect() {
		hatController.hatStrengthenMultiplier = 0.33f;
	}
}
