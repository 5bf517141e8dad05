/*
 * Hat that rewards hazard kills. When a bull, vulture or coyote is reported destroyed while the
 * hat still has strength, it adds 50 gold to both the round total and the player's gold, pulses
 * the icon, punches the hat's scale and restores 0.15 strength. Other hazard types are ignored.
 */
using UnityEngine;

public class hatOneGallonController : hatController {
	
	private EZAnimation anim;
	
	private int goldForKilling = 50;
	
	private float killingStrengthen = 0.15f;

	void Awake () {
		hatStrengthMult = 0.01f;
	}
	
	protected override void setupEventSubscriptions(){
		base.setupEventSubscriptions();
		
		EventManager.OnReportHazardDestroyed += hatEffectSubscription;
		
	}
	
	private void hatEffectSubscription(hazardController.hazardTypes type){
		
		if(hatStrength <= 0.0f){
			return;
		}
		
		bool hasKilledHazard = false;
		
		switch(type){
		case hazardController.hazardTypes.bull:
			hasKilledHazard = true;
		break;
		case hazardController.hazardTypes.vulture:
			hasKilledHazard = true;
		break;
		case hazardController.hazardTypes.coyote:
			hasKilledHazard = true;
		break;
		}
		
		if(hasKilledHazard){
			
			roundController.roundGoldCollected += goldForKilling;
			gameController.instance.modifyPlayerGold(goldForKilling);
			performIconPulse();
			PunchScale.Do(gameObject, new Vector3(0.5f, 0.0f , 2.0f), 2f, 0f);
			// Gains are unscaled and capped at 1 by modifyStrength.
			modifyStrength(killingStrengthen);
			
		}
		
	}
	
	protected override void removeEventSubscriptions(){
		base.removeEventSubscriptions();
		
		EventManager.OnReportHazardDestroyed -= hatEffectSubscription;
		
		if(anim != null){
			anim.Stop();
			anim = null;
		}
	}
	
}
