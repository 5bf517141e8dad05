/*
 * Once the intro is over and while the hat is worn outside madness mode, raises madness by 0.04
 * per second, so reaching 1.0 takes 25 seconds.
 */
using UnityEngine;

public class hatDefaultController : hatController {
	
	void Awake () {
		hatStrengthMult = 0.125f;
	}
	
	protected override void hatEffectFixedUpdate(){
		base.hatEffectFixedUpdate();
		
		if(introModeComplete && transform.parent != null && !roundController.inMadnessMode){
			roundController.instance.modifyMadnessLevel((0.04f * Time.fixedDeltaTime));
		}
	}
}
