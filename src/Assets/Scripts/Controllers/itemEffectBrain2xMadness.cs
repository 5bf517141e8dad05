/*
 * Sets the madness brain item multiplier to 2 when the round intro completes.
 */
using UnityEngine;



public class itemEffectBrain2xMadness : itemEffectController
{


	public itemEffectBrain2xMadness ()
	{

	}

	protected override void runItemEffect()
	{
		roundController.madnessBrainItemMult = 2.0f;
	}
}
