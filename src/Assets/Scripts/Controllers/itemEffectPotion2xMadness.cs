/*
 * Doubles madness gained from potions by setting their multiplier to 2.
 */
using UnityEngine;

public class itemEffectPotion2xMadness : itemEffectController {

	protected override void runItemEffect() {
		roundController.madnessPotionItemMult = 2.0f;
	}
}
