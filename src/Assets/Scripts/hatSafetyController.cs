/*
 * Hat that gives the round a life continue as soon as its effect starts. Using a life continue
 * calls hatEffectEvent, which sets strength straight to 0. hatEffectEnd goes back to the normal
 * death response only when no life-continue item is equipped.
 */
using UnityEngine;

public class hatSafetyController : hatController {
	
	void Awake () {
		hatStrengthMult = 0.005f;
	}
	
	protected override void setupEventSubscriptions(){
		base.setupEventSubscriptions();
		
		EventManager.OnUseLifeContinue += OnUseLifeContinueHat;
	}
	
	protected override void hatEffectStart(){
		base.hatEffectStart();
		roundController.deathResponse = roundController.deathResponseType.lifeContinue;
	}
	
	private void OnUseLifeContinueHat(){
		
		hatEffectEvent();
		
	}
	
	protected override void hatEffectEvent(){
		base.hatEffectEvent();
		
		// Base hatEffectEvent runs first, so its strength check still sees the old value.
		hatStrength = 0.0f;
		testHatFallOff();
		
	}
	
	protected override void hatEffectEnd(){
		base.hatEffectEnd();
		
		// only revert to normnal if the charm is off!
		if(!runnerController.instance.checkIsLifeContinueItemEquipped()){
			roundController.deathResponse = roundController.deathResponseType.normal;
		}
	}
	
	protected override void removeEventSubscriptions(){
		base.removeEventSubscriptions();
		
		EventManager.OnUseLifeContinue -= OnUseLifeContinueHat;
	}
}
