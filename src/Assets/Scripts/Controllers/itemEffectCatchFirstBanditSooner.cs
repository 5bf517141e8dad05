/*
 * Sets the bandit's previous catch distance to -330 at round intro and through the tutorial hook.
 */
using UnityEngine;



public class itemEffectCatchFirstBanditSooner : itemEffectController
{
	

	public itemEffectCatchFirstBanditSooner ()
	{

	}

	protected override void runItemEffect()
	{
		roundController.instance.banditPreviousCatchDistance = -330;
	}

	protected override void runTutorialFudgeCode()
	{
		runItemEffect();
	}


}
