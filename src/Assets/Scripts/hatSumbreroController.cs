/*
 * Hat that lets the runner hover during a jump while the touch area is held. Touch start sets
 * performTouchFloating if the hat has strength, and touch end clears it. While jumping and
 * falling, each physics step either stops floating when ground lies close below, or cancels that
 * step's fall and charges strength for it.
 */
using UnityEngine;

public class hatSumbreroController : hatController {
	
	private bool performTouchFloating;
	private float hatHoverMult = 0.75f;
	void Awake () {
		hatStrengthMult = 0.0125f;
	}
	
	protected override void hatEffectFixedUpdate(){
		base.hatEffectFixedUpdate();
		
		if(runnerCtrl.currentBehaviour == runnerController.behaviourTypes.jumping && performTouchFloating){
			
			// catch if platform is already here
			if(runnerCtrl.rigidbody.velocity.y < -0.01f){
			
				// Only layer 8 is tested. The ray starts one unit above the hat (position minus
				// Vector3.down) and reaches two units, so ground within one unit below the hat
				// ends the float.
				int layerMask = 1 << 8;
			
				if(Physics.Raycast(rigidbody.position - Vector3.down, Vector3.down, 2.0f, layerMask)){
					
					// if we are going to hit the groiun, just stop floating now
					performTouchFloating = false;
					
				}else{
					
					// For example, velocity.y -4 with a 0.02 step requests -0.06 strength before
					// scaling, lifts the runner back by 0.08 and zeroes its vertical speed.
					modifyStrength(runnerCtrl.rigidbody.velocity.y * hatHoverMult * Time.fixedDeltaTime);
					runnerCtrl.rigidbody.position = new Vector3(runnerCtrl.rigidbody.position.x,runnerCtrl.rigidbody.position.y - (Time.fixedDeltaTime * runnerCtrl.rigidbody.velocity.y),runnerCtrl.rigidbody.position.z);
					runnerCtrl.rigidbody.velocity = new Vector3(runnerCtrl.rigidbody.velocity.x,0,runnerCtrl.rigidbody.velocity.z);
					
				}
			}
			
		}
	
	}
	
	protected override void hatEffectEnd(){
		base.hatEffectEnd();
		
		performTouchFloating = false;
	}
	
	protected override void setupEventSubscriptions(){
		base.setupEventSubscriptions();
		EventManager.OnTouchEndHitArea += OnTouchEndHitAreaHat;
		EventManager.OnTouchHitArea += OnTouchHitAreaHat;
	}
	
	protected override void removeItemEffectIcon(){
		base.removeItemEffectIcon();
		EventManager.OnTouchEndHitArea -= OnTouchEndHitAreaHat;
		EventManager.OnTouchHitArea -= OnTouchHitAreaHat;
	}
	
	private void OnTouchEndHitAreaHat(){
		performTouchFloating = false;
	}
	
	private void OnTouchHitAreaHat(float touchDuration){
		
		if(hatStrength <= 0.0f){
			return;
		}
		
		performTouchFloating = true;
	}
}
