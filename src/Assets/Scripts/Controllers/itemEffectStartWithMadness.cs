/*
 * Passes 0.98 to modifyMadnessLevel, clears the round start message, and consumes itself at round
 * end.
 */
using UnityEngine;

public class itemEffectStartWithMadness : itemEffectController {

	protected override void runItemEffect() {
		roundController.instance.modifyMadnessLevel( 0.98f );
		roundController.roundStartMessage = string.Empty;
	}

	protected override void OnEndRoundItemEffect() {
		consumeItem();
		base.OnEndRoundItemEffect();
	}

}
