using UnityEngine;

public class hatTopController : hatController {

	private float giftedCount;
	private float giftIntervalStep = 50.0f;
	
	private int amountToGift = 10;
		
	void Awake () {
		hatStrengthMult = 0.0125f;
		// Counts the 50-unit steps already covered, so distance run before the hat was equipped
		// earns nothing.
		giftedCount = Mathf.Floor(runnerController.distanceTravelled / giftIntervalStep);
	}
	
	protected override void setupEventSubscriptions(){
		base.setupEventSubscriptions();
		EventManager.OnDistanceTravel += OnDistanceTravelHat;
		EventManager.OnUnPauseRound += OnUnPauseRoundHat;
	}
	
	private void OnDistanceTravelHat(float val){
		
		if(introModeComplete){
			
			// give the player cash every X step
			float trackedCount = Mathf.Floor(val/giftIntervalStep);
			
			// Gives at most one gift per call. Example: at distance 120 with a count of 0, two
			// calls are needed to reach 2.
			if(trackedCount > giftedCount){
				hatEffectEvent();
			}	
		}
	}
	
	private void OnUnPauseRoundHat(){
		// hmmm... this might not work when the game is resuming, because runner is technically dead at the momment. 
		EZAnimator.instance.End(gameObject);
	}
	
	/// <summary>
	/// Gifts do not depend on strength, because the base early return ends only the base body.
	/// </summary>
	protected override void hatEffectEvent(){
		
		base.hatEffectEvent();
		
		performIconPulse();
		giftedCount ++;
	
		// play sound
		runnerCtrl.queSFX(runnerController.soundTypes.collectGold, gameObject.transform.position, 1.0f);
		
		// catch for round stats
		roundController.roundGoldCollected += amountToGift;
		
		// make sure it is added to global gold
		gameController.instance.modifyPlayerGold(amountToGift);
		
		// animate it a bit
		PunchScale.Do(gameObject, new Vector3(0.5f, 0.0f , 2.0f), 2f, 0f);
		
	}
	
	protected override void removeEventSubscriptions(){
		base.removeEventSubscriptions();
		EventManager.OnDistanceTravel -= OnDistanceTravelHat;
		EventManager.OnUnPauseRound -= OnUnPauseRoundHat;
		EZAnimator.instance.End(gameObject);
	}
}
