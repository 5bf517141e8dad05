/*
 * Sets the death response to life-continue at Start, again at round intro, and again after each
 * use of a life continue, so it is set again after every use.
 */
using UnityEngine;



public class itemEffectLifeContinue : itemEffectController
{
	

	public itemEffectLifeContinue ()
	{

	}

	protected override void Start()
	{
		base.Start();
		runItemEffect();
	}

	protected override void runItemEffect()
	{
		roundController.deathResponse = roundController.deathResponseType.lifeContinue;
	}

	protected override void setupEventSubscriptions()
	{
		base.setupEventSubscriptions();
		EventManager.OnUseLifeContinue += OnUseLifeContinueCharm;
	}

	private void OnUseLifeContinueCharm()
	{
		runItemEffect();
	}
	
	protected override void removeEventSubscriptions()
	{
		base.removeEventSubscriptions();
		EventManager.OnUseLifeContinue -= OnUseLifeContinueCharm;
	}


}
