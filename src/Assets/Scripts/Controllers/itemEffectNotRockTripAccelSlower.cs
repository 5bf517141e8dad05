/*
 * Keeps rocks from tripping the player, at the cost of 0.1 lower acceleration.
 */
using UnityEngine;

public class itemEffectNotRockTripAccelSlower : itemEffectController {

	protected override void runItemEffect() {
		roundController.playerNotTrippedByRocks = true;
		runnerController.instance.modifyAcceleration( -0.1f );
	}
}
