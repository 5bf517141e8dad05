/*
 * Raises the jump height multiplier at round intro, pulses the icon on every jump, and spends one
 * item at round end.
 */
using UnityEngine;


public class itemEffectIncreasedJumpHeight : itemEffectController
{


	public itemEffectIncreasedJumpHeight ()
	{

	}
	
	protected override void runItemEffect()
	{
		// The change is additive, so each call stacks another 0.5; the tutorial hook also calls it
		// when no level intro is running.
		roundController.playerJumpHieghtMultiplier += 0.5f;
	}
	
	protected override void setupEventSubscriptions()
	{
		base.setupEventSubscriptions();
		EventManager.OnPlayerJump += OnPlayerJumpCharm;
	}
	
	protected override void removeEventSubscriptions()
	{
		base.removeEventSubscriptions();
		EventManager.OnPlayerJump -= OnPlayerJumpCharm;
	}

	protected override void OnEndRoundItemEffect ()
	{
		consumeItem();
		base.OnEndRoundItemEffect();
	}
	
	private void OnPlayerJumpCharm()
	{
		performIconPulse();
	}

	protected override void runTutorialFudgeCode()
	{
		if(roundController.runningLevelIntro == false)
		{
			runItemEffect();
		}
	}


}
