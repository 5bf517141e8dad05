/*
 * Passes a 2.0 multiplier to the skill recharge setting when run.
 */
using UnityEngine;
using TouchScript.Gestures;


public class itemEffectSkillRechargeFaster : itemEffectController {

	protected override void runItemEffect() {
		skillBaseClass.modifySkillRechargeMult( 2.0f );
	}
}
