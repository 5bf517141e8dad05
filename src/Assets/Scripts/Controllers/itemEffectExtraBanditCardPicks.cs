/*
 * Keeps the bandit card retry count at least 1 by topping it up at round intro and again each time
 * the round is unpaused; a count already above 1 is left alone.
 */
using UnityEngine;



public class itemEffectExtraBanditCardPicks : itemEffectController
{


	public itemEffectExtraBanditCardPicks ()
	{

	}

	protected override void runItemEffect()
	{
		//reset count
		if(banditLootMenuController.cardRetryCount < 1)
		{
			banditLootMenuController.cardRetryCount = 1;
		}
	}
	
	protected override void setupEventSubscriptions()
	{
		base.setupEventSubscriptions();

		EventManager.OnUnPauseRound += OnUnPauseRoundBanditCard;
	}
	
	protected override void removeEventSubscriptions()
	{
		base.removeEventSubscriptions();

		EventManager.OnUnPauseRound -= OnUnPauseRoundBanditCard;
	}

	private void OnUnPauseRoundBanditCard()
	{
		runItemEffect();
	}
}
