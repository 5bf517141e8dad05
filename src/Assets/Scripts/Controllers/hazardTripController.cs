/*
 * A trip hazard. On first trigger contact it makes a runner trip unless playerNotTrippedByRocks is
 * set or the runner is already tripping. Unlike the base reset, it leaves the scale untouched.
 */
using UnityEngine;
public class hazardTripController : hazardController {
	public override void resetGreeble() {
		EZAnimator.instance.Stop(this.gameObject);
		this.isHazardMiniature = false;
		this.hasScaledToMiniature = false;
		activated = false;
	}
	
	
	void OnTriggerEnter(Collider collision)
	{
		if(activated)
			return;
		runnerController character = collision.gameObject.GetComponent<runnerController>();
		if (character != null && !roundController.playerNotTrippedByRocks && character.currentBehaviour != runnerController.behaviourTypes.tripping) {
			//Hazard marked to be dead since she tripped up on it
			activated = true;
			character.hazardCollisionResponse(this);
		}
	}
}
