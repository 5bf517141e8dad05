/*
 * Item effect that, once the round intro completes and its HUD icon exists, raises runner speed by
 * 1.25 per second while it is below 15; going from 10 to 15 takes 4 seconds. Catching the bandit
 * marks the effect active and sets the secondary death response to lifeContinue, and using a life
 * continue marks it inactive again.
 */
using UnityEngine;

public class itemEffectAccellAtStart : itemEffectController {
	
	private float targetSpeed = 15f;
	private float increaseRate = 1.25f;
	
	private bool done;
	
	private bool roundIntroComplete;
	
	private bool isEffectActive;
	
	protected override void Start () {
		
		// Runs before base.Start, together with the one-second flashing delay, so both are set
		// when the base setup reads them.
		roundController.instance.banditPreviousCatchDistance = 10f-roundController.banditCatchGap;
		
		flashingStartDelay = 1.0f;
		base.Start();
	}
	
	protected override void setupEventSubscriptions(){
		base.setupEventSubscriptions();
		
		EventManager.OnUseLifeContinue += OnUseLifeContinueCharm;
		EventManager.OnBanditCaught += OnBanditCaughtCharm;
		
	}
	
	protected override void removeEventSubscriptions(){
		base.removeEventSubscriptions();
		
		EventManager.OnUseLifeContinue -= OnUseLifeContinueCharm;
		EventManager.OnBanditCaught -= OnBanditCaughtCharm;
		
	}
	
	protected override void runItemEffect(){
		
		// just keep increassing the runner speed
		if(!done){
			
			runnerCtrl.modifySpeed(increaseRate * Time.fixedDeltaTime);
			
		}
		
	}
	
	protected override void FixedUpdate(){
		
		if(roundIntroComplete){
		
			// With no icon, the whole step is skipped, base FixedUpdate included.
			if(activeEffectIcon == null){
				return;
			}
			
			base.FixedUpdate();
			
			if(runnerCtrl.speed < targetSpeed){
				
				// run the normal effect
				runItemEffect();
				
			}else if(!done){
			
			}
		
		}
		
	}
	
	public override bool isItemRunningEffect(){
		return isEffectActive;
	}
	
	private void OnBanditCaughtCharm(){
		isEffectActive = true;
		roundController.deathResponseSecondary = roundController.deathResponseType.lifeContinue;
	}
	
	private void OnUseLifeContinueCharm(){
		isEffectActive = false;
	}
	
	/// <summary>
	/// Overrides the base handler without calling it; the only thing it does is set the flag that
	/// gates FixedUpdate.
	/// </summary>
	protected override void OnRoundIntroCompleteEffect(){
		roundIntroComplete = true;
	}
	
}
