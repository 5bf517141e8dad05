/*
 * Raises the active madness tier by two, then consumes itself when the round ends.
 */
using UnityEngine;
using TouchScript.Gestures;


public class itemEffectStartWIthMadnessTierTwo : itemEffectController {

	protected override void runItemEffect() {
		skillController.activeMadnessTier += 2;
	}

	protected override void OnEndRoundItemEffect() {
		consumeItem();
		base.OnEndRoundItemEffect();
	}
}
