/*
 * Drives a pooled bull hazard that waits until the runner reaches its platform origin, then
 * charges along negative z with sound and dust, counting a dodge once the runner gets past it.
 * FixedUpdate places its mini-map icon, fades and retires the bull once it leaves the left of the
 * view, and steps a standBy, charge and dying state machine. Contact destroys most other hazards
 * and any items, and passes the bull to the runner once. killBull throws it off with random force,
 * and after two seconds of dying DestroyObject returns it to objectRecycleManager, with
 * resetObject clearing its state for reuse.
 */
using UnityEngine;


public class bullController : hazardController {
	
	public AudioClip Audio_BullDie;
	public AudioClip Audio_BullCharge;


	//Behaviour Status;
	public enum bullBehaviour {
		standBy = 0,
		charge = 1,
		dying = 2,
	};
	private bullBehaviour currentBehaviour = bullBehaviour.standBy;
	/// <summary>
	/// Only x is read; it is compared with the runner's z as the point that starts the charge and
	/// behind which the charge stops.
	/// </summary>
	public Vector2 parentPlatformOrigin = Vector2.zero;
	public UIButton UI_miniMapIconPrefab;
	private bool playedChargeSound;
	private runnerController character;
	public ParticleEmitter dustCloud;
	private float beginDeathTime;
	private bool flagCharacterDodged;
	/// <summary>
	/// Negative, so the velocity runs along -z; it also scales the animation speed: -8 * 0.22 =
	/// -1.76.
	/// </summary>
	private float chargeSpeed = -8f;
	/// <summary>
	/// Seconds from entering dying until DestroyObject runs.
	/// </summary>
	private float dyingDuration = 2.0f;
	
	
	//MonoBehaviour Override Methods
	protected override void Start () {
		if(miniMapCtrl == null){
			miniMapCtrl = miniMapController.instance;
		}
		audio.Stop();
		// Takes a pooled mini-map icon, parents it under the mini-map and registers it with the
		// HUD sprite manager, hidden at first.
		UI_miniMapDisplay = objectRecycleManager.GetMiniMapBull();
		UI_miniMapDisplay.name = "miniMapBull";
		UI_miniMapDisplay.transform.parent = miniMapCtrl.transform;		
		UI_miniMapDisplay.Hide(true);
		gameHUDController.instance.GameHudSpriteManager.AddSprite(UI_miniMapDisplay);

		EventManager.OnEndRound+= OnEndRoundBull;
		EventManager.OnUnPauseRound+= OnUnPauseRoundBull;
		EventManager.OnPauseRound+= OnPauseRoundBull;
	}
	
	public void setCharacterRef(runnerController evdanorRef){
		character = evdanorRef;
	}
	
	public void setParentPlatformOrigin(Vector2 platformOrigin){
		parentPlatformOrigin = platformOrigin;
	}
	
	void OnDisable() {
		if(UI_miniMapDisplay != null)
			UI_miniMapDisplay.Hide(true);
	} 
	
	void OnCollisionEnter(Collision collision){
		respondToCollision(collision.gameObject);
	}
	
	void OnTriggerEnter(Collider collider){
		respondToCollision(collider.gameObject);
	}

	private void respondToCollision(GameObject go){
		// activated makes a bull respond to contact at most once until resetObject clears it.
		if(activated)
			return;

		hazardController hazardObj = go.GetComponent<hazardController>();	
		if(hazardObj != null){
			// Cliff faces, death holes, boulders and inactive hazards survive; every other hazard
			// is destroyed.
			if(hazardObj.hazardType != hazardController.hazardTypes.cliffFace && hazardObj.hazardType != hazardController.hazardTypes.holeDeath && hazardObj.hazardType != hazardController.hazardTypes.boulder && hazardObj.gameObject.activeInHierarchy){
				hazardObj.destroyed(true);
			}
		}

		//kill if damage item;
		itemController itemDamageObj = go.GetComponent<itemController>();
		if(itemDamageObj != null){
			itemDamageObj.DestroyItem();
		}

		runnerController evdanor = go.GetComponent<runnerController>();
		if(evdanor != null){
			if(evdanor.currentBehaviour != runnerController.behaviourTypes.dying){
				// Set before the hand-off, so any repeat collision returns early.
				activated = true;
				evdanor.hazardCollisionResponse(this);
			}
		}
	}
	
	public void killBull(){
		//kill bull - when slice;
		if(currentBehaviour != bullBehaviour.dying){
			activated = true;
			audio.Stop();
			character.PlayMyClipAtPoint(this.Audio_BullDie,character.rigidbody.position,1.0f);
			dustCloud.emit = false;
			beginDeathTime = Time.time;			
			// VelocityChange ignores mass; the base (-6, 10, 12) gets a random -2 to 3 per axis,
			// e.g. (-7, 11.5, 12).
			rigidbody.AddForce(new Vector3(-6f + Random.Range(-2.0f,3.0f),10 + Random.Range(-2.0f,3.0f),12 + Random.Range(-2.0f,3.0f)), ForceMode.VelocityChange);
			rigidbody.AddTorque(Random.onUnitSphere* 150);

			rigidbody.useGravity = true;
			// Plays the animation backwards while dying.
			animation["Take 001"].speed = -0.75f;
			currentBehaviour = bullBehaviour.dying;
		}
	}	
	
	void FixedUpdate () {
		if(gameObject.activeInHierarchy){
			Vector3 positionInScreen = Camera.main.WorldToViewportPoint(transform.position);
			
			// In FixedUpdate, Time.deltaTime is the physics step, so the volume falls by about 1
			// per second once the bull is 0.1 of the view width past the left edge.
			if(positionInScreen.x < - 0.1f){
				//stop the sound
				audio.volume -= Time.deltaTime;
				if(currentBehaviour != bullBehaviour.dying)
					currentBehaviour = bullBehaviour.standBy;
			}
			// Both thresholds can apply in one step: past -0.4 the bull is first set to standBy
			// above, then switched to dying with its timer started.
			if(positionInScreen.x < - 0.4f){
				UI_miniMapDisplay.Hide(true);
				dustCloud.emit = false;
				if(currentBehaviour != bullBehaviour.dying){
					beginDeathTime = Time.time;
					currentBehaviour = bullBehaviour.dying;
				}
			}else if(currentBehaviour == bullBehaviour.charge || currentBehaviour == bullBehaviour.standBy) {
				UI_miniMapDisplay.Hide(false);
				miniMapCtrl.UpdateMiniMapPointDisplay(UI_miniMapDisplay,transform.position);
			}else if(!UI_miniMapDisplay.IsHidden()){
				UI_miniMapDisplay.Hide(true);
			}
			behaviourPattern();
		}else{
			UI_miniMapDisplay.Hide(true);
		}
	}
	
	//Behaviour Methods;
	void behaviourPattern(){
		switch(currentBehaviour){
		case bullBehaviour.charge:
			chargeBehaviour();
			break;
		case bullBehaviour.standBy:
			standbyBehaviour();
			break;
		case bullBehaviour.dying:
			chargeDying();
			break;
		}		
	}	
	
	void chargeDying(){
		float durationDying = Time.time - beginDeathTime;
		if(durationDying >= dyingDuration){
			DestroyObject();
		}
	}
	
	void chargeBehaviour(){
		if(character != null){
			//turn off if platform have been left behind.
			if(character.transform.position.z < parentPlatformOrigin.x ){
				currentBehaviour = bullBehaviour.standBy;
			}else{
				// flagCharacterDodged makes each bull add to roundBullsDodged at most once until
				// reset.
				if(character.rigidbody.position.z > this.rigidbody.position.z + 2.0f && !flagCharacterDodged){
					flagCharacterDodged = true;
					roundController.roundBullsDodged += 1;
				}
					
				rigidbody.velocity = Vector3.forward * chargeSpeed;
				//animate run, speed;
				rigidbody.MoveRotation(Quaternion.LookRotation(-Vector3.forward));
				animation["Take 001"].speed = chargeSpeed * 0.22f;
			}
		}
	}
	
	void standbyBehaviour(){
		if(character != null){
			//Turn On: activate when players next platform is close!
			if(character.transform.position.z >= parentPlatformOrigin.x ){
				// playedChargeSound limits the charge sounds to a single play, even if the bull
				// returns to standBy and charges again.
				if(!playedChargeSound){
					audio.Play();
					audio.volume = 1f;
					playedChargeSound = true;
					character.PlayMyClipAtPoint(this.Audio_BullCharge,character.rigidbody.position,1.0f);
				}

				dustCloud.emit = true;
				currentBehaviour = bullBehaviour.charge;
				animation.Play();
			}
		}
	}
	
	//Essential methods;
	public override void destroyed(){
		killBull();
	}
	
	public void DestroyObject(){
		if(UI_miniMapDisplay != null){
			UI_miniMapDisplay.Hide(true);
		}
		//insert whatver needs to be reset for Re-instantiation;
		audio.Stop();
		dustCloud.emit = false;
		// Only an active bull is handed to FreeUpBull.
		if(gameObject.activeInHierarchy ){
			objectRecycleManager.FreeUpBull(this);
		}
	}
	
	/// <summary>
	/// Clears the flags, motion, gravity, animation and dust that killBull and charging set, so a
	/// recycled bull starts in standBy.
	/// </summary>
	public void resetObject(){
		if(UI_miniMapDisplay != null){
			UI_miniMapDisplay.Hide(true);
		}
		activated = false;
		audio.Stop();
		rigidbody.useGravity = false;
		animation.Stop();
		dustCloud.emit = false;
		dustCloud.ClearParticles();
		flagCharacterDodged = false;
		playedChargeSound = false;
		currentBehaviour = bullBehaviour.standBy;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}

	
	protected override void OnRestartRoundHazard(){
		base.OnRestartRoundHazard();
	}

	private void OnEndRoundBull(){
		DestroyObject();
	}

	private void OnPauseRoundBull(){
		audio.Stop();
	}

	private void OnUnPauseRoundBull(){
		// A missing sound preference counts as 1.0; audio resumes only with a positive setting and
		// a charging bull.
		float volVal = PlayerPrefs.HasKey("sound") ? PlayerPrefs.GetFloat("sound") : 1.0f;
		if(volVal > 0.0f && currentBehaviour == bullBehaviour.charge){
			audio.Play();
		}else{
			audio.Stop();
		}
	
	}

	protected override void OnUseLifeContinueHarzard(){
		base.OnUseLifeContinueHarzard();
	}

}
