/*
 * Sets the gold for killing boulders to 20 when the round intro completes, and pulses the HUD icon
 * each time a boulder is reported destroyed, until the round ends and the subscriptions are
 * removed.
 */
using UnityEngine;



public class itemEffectGoldForKillingBoulder : itemEffectController
{
	public itemEffectGoldForKillingBoulder ()
	{

	}
	
	protected override void runItemEffect()
	{
		roundController.goldForKillingBoulder = 20;
	}
	
	protected override void setupEventSubscriptions()
	{
		base.setupEventSubscriptions();
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedCharm;
	}
	
	private void OnReportHazardDestroyedCharm(hazardController.hazardTypes type)
	{
		//play animation...flash button / icon
		if (type == hazardController.hazardTypes.boulder)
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
