/*
 * Sets the gold for killing cacti to 10 at round intro and pulses the icon for each destroyed
 * cactus. Unlike the boulder and animal charms, it spends one item at round end, before the base
 * call removes the subscriptions.
 */
using UnityEngine;

public class itemEffectGoldForKillingCactus : itemEffectController
{


	public itemEffectGoldForKillingCactus ()
	{

	}
	
	protected override void runItemEffect()
	{
		roundController.goldForKillingCactus = 10;
	}
	
	protected override void setupEventSubscriptions()
	{
		base.setupEventSubscriptions();
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedCharm;
	}
	
	protected override void removeEventSubscriptions()
	{
		base.removeEventSubscriptions();
		EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedCharm;
	}

	protected override void OnEndRoundItemEffect ()
	{
		consumeItem();
		base.OnEndRoundItemEffect();
	}

	private void OnReportHazardDestroyedCharm(hazardController.hazardTypes type)
	{
		//play animation...flash button / icon
		if (type == hazardController.hazardTypes.cactus)
		{
			performIconPulse();
		}
	}
}
