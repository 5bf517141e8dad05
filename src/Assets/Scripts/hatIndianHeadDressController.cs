/*
 * Hat whose effect sets roundController.disableVulturesAbility and keeps hold of the latest
 * vulture reported while that flag is set. Falls cost nothing until the first such vulture
 * appears, which switches hatStrengthMult to 0.0125. While the tracked vulture is active and
 * attacking outside the madness cooldown, every physics step pulses the icon, costs 0.3 strength
 * before scaling and awards a full madness level. hatEffectEnd clears both the flag and the
 * tracked vulture.
 */
using UnityEngine;

public class hatIndianHeadDressController : hatController {
	
	private hazardController activeVultureEntity;

	private float vultureWeaken = -0.3f;
	private float activatedHatStrengthMult = 0.0125f;
	
	void Awake () {
		hatStrengthMult = 0.0f;
	}
	
	protected override void setupEventSubscriptions(){
		base.setupEventSubscriptions();
		
		EventManager.OnReportHazardCreated += OnReportHazardCreatedHat;
	}
	
	protected override void hatEffectStart(){
		base.hatEffectStart();
		roundController.disableVulturesAbility = true;
	}
	
	protected override void hatEffectFixedUpdate(){
		base.hatEffectFixedUpdate();
		
		if(!roundController.inMadnessModeCooldown && roundController.disableVulturesAbility && activeVultureEntity != null){
			
			GameObject hit = activeVultureEntity.gameObject;
			
			if(hit.activeInHierarchy){
				
				hazardVultureController vultureCtrl = hit.GetComponent<hazardVultureController>();
				
				if(vultureCtrl != null && vultureCtrl.getCurrentBehaviour() == hazardVultureController.vultureBehaviour.attacking){
						
					// pulse for warning
					performIconPulse();
					
					// damage the hat
					modifyStrength(vultureWeaken);
					
					// award the Madness bonus
					roundController.instance.modifyMadnessLevel(1.0f);
				
				}
			}		
		}
	}
	
	protected override void hatEffectEnd(){
		base.hatEffectEnd();
		roundController.disableVulturesAbility = false;
		activeVultureEntity = null;
	}
	
	private void OnReportHazardCreatedHat(hazardController.hazardTypes type, hazardController obj){
		
		if(type == hazardController.hazardTypes.vulture && roundController.disableVulturesAbility){
			
			// Switched away from zero only once; later vultures keep the activated rate.
			if(hatStrengthMult == 0.0f){
				hatStrengthMult = activatedHatStrengthMult;
			}
		
			activeVultureEntity = obj;
				
		}
		
	}
	
	protected override void removeEventSubscriptions(){
		base.removeEventSubscriptions();
		
		EventManager.OnReportHazardCreated -= OnReportHazardCreatedHat;
	}
	
}
