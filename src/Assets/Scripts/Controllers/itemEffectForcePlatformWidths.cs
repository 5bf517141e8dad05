/*
 * Turns on consistent platform widths at Start and again when the round intro completes.
 */
using UnityEngine;


public class itemEffectForcePlatformWidths : itemEffectController
{	

	public itemEffectForcePlatformWidths ()
	{

	}

	protected override void Start()
	{
		base.Start();
		runItemEffect();
	}

	protected override void runItemEffect()
	{
		roundController.forceConsistantPlatformWidths = true;
	}

}
