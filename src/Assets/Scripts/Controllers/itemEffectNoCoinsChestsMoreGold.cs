/*
 * Calls a roundController setup when run, and consumes itself at round end before the base
 * end-of-round handling.
 */
using UnityEngine;

public class itemEffectNoCoinsChestsMoreGold : itemEffectController {

	protected override void runItemEffect() {
		roundController.instance.SetNoCoinsChestsWorthFiveTimes();
	}

	protected override void OnEndRoundItemEffect() {
		consumeItem();
		base.OnEndRoundItemEffect();
	}

}
