/*
 * Sets the gold for killing animals to 5 when the round intro completes, and pulses the HUD icon
 * whenever a bull, vulture or coyote is reported destroyed. The hazard subscription is paired with
 * its removal, so pulses stop once the round ends.
 */
using UnityEngine;


public class itemEffectGoldForKillingAnimals : itemEffectController
{
	public itemEffectGoldForKillingAnimals ()
	{

	}
	
	protected override void runItemEffect()
	{
		roundController.goldForKillingAnimals = 5;
	}
	

	protected override void setupEventSubscriptions()
	{
		base.setupEventSubscriptions();
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedCharm;
	}
	
	private void OnReportHazardDestroyedCharm(hazardController.hazardTypes type)
	{
		//play animation...flash button / icon
		if (type == hazardController.hazardTypes.bull || type == hazardController.hazardTypes.vulture || type == hazardController.hazardTypes.coyote)
		{
			performIconPulse();
		}
	}
	
	protected override void removeEventSubscriptions()
	{
		base.removeEventSubscriptions();
		EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedCharm;
	}
	

}
