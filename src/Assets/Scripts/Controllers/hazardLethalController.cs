/*
 * Hazards that report the first contact with a runner that is not dying through
 * hazardCollisionResponse, once until activated is cleared. Hole-death hazards track the camera 45
 * units behind in z. Cactus hazards show a minimap point and shrink when they are miniature. Their
 * capsule collider is turned into a trigger during madness mode, invincibility and miniature
 * state, so contact then arrives through OnTriggerEnter instead of a physical collision.
 */
using UnityEngine;
public class hazardLethalController : hazardController {
	
	public override void SetIsMiniature() {
		base.SetIsMiniature();
		if (this.hazardType == hazardTypes.cactus) {
			this.transform.GetComponent<CapsuleCollider>().isTrigger = true;	
		}
	}
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		
		if (this.hazardType == hazardTypes.cactus) {		
			this.UI_miniMapDisplay = objectRecycleManager.GetMiniMapCactus();
			this.UI_miniMapDisplay.name = "miniMapCactus";		
			this.UI_miniMapDisplay.transform.parent = this.miniMapCtrl.transform;
			
			gameHUDController.instance.GameHudSpriteManager.AddSprite(this.UI_miniMapDisplay);
			
			EventManager.OnEnterInvincibility += OnEnterInvincibilityHazard;
			EventManager.OnExitInvincibility += OnExitInvincibilityHazard;
		}		
	}	
	
	void FixedUpdate () 
	{
		if (this.hazardType == hazardTypes.holeDeath) { 
			// Each step this keeps the hole 45 units behind the camera in z, leaving x and y as
			// they are.
			this.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,Camera.main.transform.position.z-45.0f);
		}
		
		if (this.hazardType == hazardTypes.cactus) {
			
			if (this.gameObject.activeInHierarchy) {
				if (isHazardMiniature && !activated && !hasScaledToMiniature) {
					Vector3 pointRelativeToCamera = Camera.main.WorldToViewportPoint(this.transform.position);
					// A miniature cactus shrinks once it comes within 0.9 of the viewport width
					// from the left.
					if (pointRelativeToCamera.x < 0.9f) {		
						animateScaleToMiniature();
					}
				}
				this.UI_miniMapDisplay.Hide(false);
				this.miniMapCtrl.UpdateMiniMapPointDisplay(this.UI_miniMapDisplay, transform.position);				
			}	
			else{
				this.UI_miniMapDisplay.Hide(true);
			}
		}		
	}
	
	private void OnDisable() {		
		if (this.hazardType == hazardTypes.cactus) {			
			if (UI_miniMapDisplay != null) {
				this.UI_miniMapDisplay.Hide(true);	
			}		
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if (activated) {
			return;
		}
		
		runnerController character = collision.gameObject.GetComponent<runnerController>();
		if (character != null && character.currentBehaviour != runnerController.behaviourTypes.dying) {			
			activated = true;
			character.hazardCollisionResponse(this);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (activated) {
			return;
		}
		
		runnerController character = other.gameObject.GetComponent<runnerController>();
		if (character != null && character.currentBehaviour != runnerController.behaviourTypes.dying) {			
			activated = true;
			character.hazardCollisionResponse(this);
		}
	}
	
	/// <summary>
	/// Runs on reuse to match the current mode. During madness cooldown a cactus is a trigger.
	/// Otherwise it is solid unless miniature.
	/// </summary>
	public override void performSetup() {
		if (roundController.inMadnessModeCooldown) {
			if (this.hazardType == hazardTypes.cactus) {
				this.transform.GetComponent<CapsuleCollider>().isTrigger = true;	
			}
		}
		else {
			if (this.hazardType == hazardTypes.cactus && !isHazardMiniature) {
				this.transform.GetComponent<CapsuleCollider>().isTrigger = false;	
			}
		}
	}
	
	protected override void OnEnterMadnessModeHazard() {
		if (this.hazardType == hazardTypes.cactus) {
			this.transform.GetComponent<CapsuleCollider>().isTrigger = true;
		}
	}
	
	protected override void OnExitMadnessModeCooldownHazard() {
		// A miniature cactus stays a trigger when madness or invincibility ends.
		if (this.hazardType == hazardTypes.cactus && !isHazardMiniature) {
			this.transform.GetComponent<CapsuleCollider>().isTrigger = false;
		}
	}
	
	private void OnEnterInvincibilityHazard() {
		if (this.hazardType == hazardTypes.cactus) {
			this.transform.GetComponent<CapsuleCollider>().isTrigger = true;
		}
	}
	
	private void OnExitInvincibilityHazard() {
		if (this.hazardType == hazardTypes.cactus && !isHazardMiniature) {
			this.transform.GetComponent<CapsuleCollider>().isTrigger = false;
		}
	}
	
	protected override void OnUseLifeContinueHarzard() {
		base.OnUseLifeContinueHarzard();
	}
}
