/*
 * Raises the active madness tier by four, then consumes itself when the round ends.
 */
using UnityEngine;
using TouchScript.Gestures;


public class itemEffectStartWIthMadnessTierFour : itemEffectController {

	protected override void runItemEffect() {
		skillController.activeMadnessTier += 4;
	}

	protected override void OnEndRoundItemEffect() {
		consumeItem();
		base.OnEndRoundItemEffect();
	}
}
