/*
 * Hat that, once started, doubles the madness brain item multiplier and triples survived-madness
 * XP, resetting both to 1 when it ends. Positive amounts (brain items) restore 0.15 strength and
 * pulse the icon; zero and negative amounts (potions) cost 0.15 before modifyStrength's scaling.
 */
using UnityEngine;

public class hatPowederedWigController : hatController {
	
	private float potionStrengthen		= -0.15f;
	private float brainStrengthen 		= 0.15f;
	
	void Awake () {
		hatStrengthMult = 0.025f;
	}
	
	protected override void hatEffectStart(){
		base.hatEffectStart();
		roundController.madnessBrainItemMult	= 2.0f;
		roundController.madnessSurvivedXPMult 	= 3.0f;
	}
		
	protected override void hatEffectEnd(){
		base.hatEffectEnd();		

		roundController.madnessBrainItemMult 			= 1.0f;
		roundController.madnessSurvivedXPMult 	= 1.0f;
	}
	
	protected override void setupEventSubscriptions(){
		base.setupEventSubscriptions();
		
		EventManager.OnCollectMadnessItem += OnCollectMadnessItemHat;
	}
	
	protected override void removeEventSubscriptions(){
		base.removeEventSubscriptions();
		
		EventManager.OnCollectMadnessItem -= OnCollectMadnessItemHat;
	}
	
	public void OnCollectMadnessItemHat(float amount, Vector3 pos){
		
		if(amount > 0.0f){
			modifyStrength(brainStrengthen);
			performIconPulse();
		}else{
			modifyStrength(potionStrengthen);
		}
		
	}
	
}
