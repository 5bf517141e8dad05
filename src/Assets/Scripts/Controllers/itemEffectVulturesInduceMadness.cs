/*
 * Stops vultures using their ability and makes them build madness while they attack. Every vulture
 * reported as created is tracked, and each physics step adds 0.06 times the step length for each
 * attacking vulture. The effect icon flashes while any of them is attacking.
 */
using UnityEngine;
using System.Collections.Generic;

public class itemEffectVulturesInduceMadness : itemEffectController {

	private List<hazardController> activeVultureEntities = new List<hazardController>(50);
	
	protected override void runItemEffect() {
		roundController.disableVulturesAbility = true;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
	
		bool performFlashing = false;

		int len = activeVultureEntities.Count;
		// Null and inactive entries are skipped, so recycled vultures count only while active.
		for (int i = len - 1; i >= 0; --i) {

			if (activeVultureEntities[i] != null) {
				GameObject go = activeVultureEntities[i].gameObject;
				if (go.activeInHierarchy) {

					hazardVultureController hazardVulture = go.GetComponent<hazardVultureController>();
					if (hazardVulture.getCurrentBehaviour() == hazardVultureController.vultureBehaviour.attacking) {
						performFlashing = true;
						// For each attacking vulture this comes to 0.06 per second; two attacking
						// at once give 0.12.
						roundController.instance.modifyMadnessLevel( 0.06f * Time.fixedDeltaTime );
					}
				}
			}
		}

		if (performFlashing) {
			if (isFlashing == false) {
				startIconFlashing();
			}
		}
		else {
			stopIconFlashing();
		}
	}

	protected override void setupEventSubscriptions() {
		base.setupEventSubscriptions();
		EventManager.OnReportHazardCreated += OnReportHazardCreatedCharm;
	}

	void OnReportHazardCreatedCharm( hazardController.hazardTypes type, hazardController obj ) {
		if (type == hazardController.hazardTypes.vulture) {
			activeVultureEntities.Add(obj);
		}
	}

	protected override void removeEventSubscriptions() {
		base.removeEventSubscriptions();
		EventManager.OnReportHazardCreated -= OnReportHazardCreatedCharm;
	}
}
