/*
 * Applies a 1.5 madness increase multiplier at round intro and spends one item when the round
 * ends.
 */
using UnityEngine;


public class itemEffectMadnessIncreaseRate : itemEffectController
{
	

	public itemEffectMadnessIncreaseRate ()
	{

	}

	protected override void runItemEffect()
	{
		roundController.modifyMadnessIncreaseMult(1.5f);
	}
	
	protected override void OnEndRoundItemEffect()
	{
		//remove effect...back to normal
		consumeItem();
		
		base.OnEndRoundItemEffect();
	}

}
