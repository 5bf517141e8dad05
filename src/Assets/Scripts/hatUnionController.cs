/*
 * Hat that keeps roundController.forceConsistantPlatformWidths set from its effect start until its
 * effect ends.
 */
using UnityEngine;

public class hatUnionController : hatController {
	
	void Awake () {
		hatStrengthMult = 0.0125f;
	}
	
	protected override void hatEffectStart(){
		base.hatEffectStart();
		roundController.forceConsistantPlatformWidths = true;
	}

	protected override void hatEffectEnd(){
		base.hatEffectEnd();
		roundController.forceConsistantPlatformWidths = false;
	}
	
}
