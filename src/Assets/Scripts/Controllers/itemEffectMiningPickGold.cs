/*
 * Lets the player break rocks and boulders and pays gold for each one destroyed: 50 per boulder
 * and 10 per rock. The gold goes to both the round tally and the player's total, with an icon
 * pulse and a gold sound.
 */
using UnityEngine;

public class itemEffectMiningPickGold : itemEffectController {

	protected override void runItemEffect() {
		roundController.playerKillsRocks = true;
		roundController.playerKillsBoulders = true;
	}

	protected override void setupEventSubscriptions() {
		base.setupEventSubscriptions();
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedCharm;
	}

	void OnReportHazardDestroyedCharm( hazardController.hazardTypes type ) {
		if (type == hazardController.hazardTypes.boulder || type == hazardController.hazardTypes.rock) {
			performIconPulse();
			int val = (type == hazardController.hazardTypes.boulder) ? 50 : 10;
			givePlayerGold(val);
		}
	}

	void givePlayerGold( int val ) {
		runnerCtrl.queSFX( runnerController.soundTypes.collectGold, Camera.main.transform.position, 1.0f );
		roundController.roundGoldCollected += val;
		gameController.instance.modifyPlayerGold( val );
	}

	/// <summary>
	/// Removes the same handler added in setupEventSubscriptions, so destroyed hazards stop paying
	/// out.
	/// </summary>
	protected override void removeEventSubscriptions() {
		base.removeEventSubscriptions();
		EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedCharm;
	}

}
