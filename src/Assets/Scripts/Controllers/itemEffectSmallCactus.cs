/*
 * Each time a cactus hazard is created, remembers it and gives it a 70 percent chance to be made
 * miniature.
 */
using UnityEngine;

public class itemEffectSmallCactus : itemEffectController {
	
	private hazardController focusObject;

	protected override void runItemEffect() {
		// Does nothing if run before any cactus has been reported.
		if (focusObject != null) {
			// Random.value lies in 0 to 1, so about 7 in 10 cacti shrink.
			if (Random.value <= 0.7f) focusObject.SetIsMiniature();
		}
	}
	
	protected override void setupEventSubscriptions() {
		base.setupEventSubscriptions();
		EventManager.OnReportHazardCreated += OnReportHazardCreatedCactus;
	}
	
	void OnReportHazardCreatedCactus(hazardController.hazardTypes type, hazardController obj) {
		if (type == hazardController.hazardTypes.cactus) {
			focusObject = obj;
			runItemEffect();
		}
	}

	protected override void removeEventSubscriptions() {
		base.removeEventSubscriptions();
		EventManager.OnReportHazardCreated -= OnReportHazardCreatedCactus;
	}

}
