/*
 * Applies a 0.5 madness increase multiplier when the round intro completes.
 */
using UnityEngine;


public class itemEffectMadnessReduceRate : itemEffectController
{

	public itemEffectMadnessReduceRate ()
	{

	}

	protected override void runItemEffect()
	{
		roundController.modifyMadnessIncreaseMult(0.5f);
	}	
}
