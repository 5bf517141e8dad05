/*
 * Turns madness mode off, reports madness as zero, and after a short delay starts a random skill
 * if none is active; Start raises the madness tier to at least 1.
 */
using UnityEngine;
using System.Collections;

public class itemEffectNoMadnessModes : itemEffectController {

	protected override void Start() {
		base.Start();
		if (skillController.activeMadnessTier < 1) {
			skillController.activeMadnessTier = 1;
		}
	}

	protected override void runItemEffect() {
		roundController.isMadnessModeEnabled = false;
		EventManager.instance.DispatchOnPlayerMadnessLevelChange( 0.0f, 1.0f );
		// The string has to match the coroutine's method name.
		StartCoroutine( "activateSKillByDelay" );
	}

	IEnumerator activateSKillByDelay() {
		yield return new WaitForSeconds(0.1f);
		if (skillController.currentActiveSkill == skillBaseClass.skillTypes.none) {
			skillController.instance.activateRandomSkill();
		}
	}
}
