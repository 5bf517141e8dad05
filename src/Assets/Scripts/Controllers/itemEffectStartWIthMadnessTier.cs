/*
 * Raises the active madness tier by one, and consumes itself at round end.
 */
using UnityEngine;

public class itemEffectStartWIthMadnessTier : itemEffectController {

	protected override void runItemEffect() {
		skillController.activeMadnessTier++;
	}

	protected override void OnEndRoundItemEffect() {
		consumeItem();
		base.OnEndRoundItemEffect();
	}

}
