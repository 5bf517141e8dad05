/*
 * A boulder hazard that waits hidden, warns the player, then rolls along +z after the runner.
 * performSetup puts it in standBy: kinematic, mesh and collider off, moved 20 units along -x.
 * behaviourStandBy watches the runner overtake it, warns, and at activateDistanceFromCharater
 * moves it to x = 0 and sets it rolling. While rolling, FixedUpdate pulls the camera offset
 * forward or back and shakes the camera. respondToCollision hits the runner, smashes items and
 * most hazards. killBoulder explodes it into rock pieces and enters resetting, after which
 * behaviourResetting returns it to objectRecycleManager. The offset total must be handed back
 * through restoreRemainderCameraOffset.
 */
using UnityEngine;
public class hazardBoulderController : hazardController {
	
	public enum boulderBehaviour { none = 0, resetting = 1, standBy = 2, rolling = 3 };
	public AudioClip Audio_DieSound;
	public AudioClip Audio_beginSound;
	
	public ParticleEmitter dustCloud;
	public GameObject boulderFBXRef;
	
	public string boulderID = string.Empty;	
	
	private boulderBehaviour currentBehviour = boulderBehaviour.standBy;
	
	/// <summary>
	/// The camera offset is added at 8 units per second up to 7 in total, and taken off at 16 units
	/// per second.
	/// </summary>
	private float cameraOffsetZToAdd = 7.0f;
	private float cameraOffsetZStep = 8.0f;
	private float cameraOffsetRemoveZStep = 16.0f;
	private float cameraShakeStrength = 2.0f;
	/// <summary>
	/// Running total of z offset applied to the camera, so exactly that much can be given back.
	/// </summary>
	public float offsetAddedToCamera;	
	
	
	private bool flagCharacterDodged = false;
	
	private float rollingSpeed;
	
	private float rollSpeedMult = 6.0f;	
	
	private runnerController character;
	
	private float dyingDuration = 2.0f;
	private float activateDistanceFromCharater = 6.0f;
	private float beginDeathTime;
	private bool playedBeginSound = false;
	
	//For Death
	private float colliderRadius;
	private float warningIconYPos;
	public UIButton warningPrefab;
	public UIButton warningInstance;
	protected EZScreenPlacement screenPlacer;
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		
		this.UI_miniMapDisplay = objectRecycleManager.GetMiniMapBoulder();
		this.UI_miniMapDisplay.name = "miniMapBoulder_" + this.boulderID;
		this.UI_miniMapDisplay.transform.parent = this.miniMapCtrl.transform;		
		gameHUDController.instance.GameHudSpriteManager.AddSprite(this.UI_miniMapDisplay);
		
		warningInstance = (UIButton)Instantiate(warningPrefab);
		warningInstance.Hide(true);
		screenPlacer = warningInstance.transform.GetComponent<EZScreenPlacement>();		
		Camera tempCamera = UIManager.instance.rayCamera;
		screenPlacer.enabled = true;
		screenPlacer.SetCamera(tempCamera);
		
		EventManager.OnUnPauseRound += OnUnPauseRoundBoulder;
		EventManager.OnPauseRound += OnPauseRoundBoulder;
		EventManager.OnEndRound += OnEndRoundBoulder;
		EventManager.OnUseLifeContinue += OnUseLifeContinueBoulder;
	}
	
	public void setCharacterRef(runnerController evdanorRef) {
		character = evdanorRef;
	}
	
	/// <summary>
	/// Called before each reuse. The boulder is silenced and cleared of dust, made kinematic,
	/// hidden, has its collider disabled and is shifted 20 units along -x from wherever it stands.
	/// It also captures the icon height and collider radius that later steps rely on.
	/// </summary>
	public override void performSetup() {
		offsetAddedToCamera = 0f;
		
		if (!this.rigidbody.isKinematic) {
			this.rigidbody.velocity = Vector3.zero;	
			this.rigidbody.isKinematic = true;			
		}
		playedBeginSound = false;		
		this.audio.Stop();
		rollingSpeed = 0.0f;
		this.audio.volume = 0;
		
		this.dustCloud.ClearParticles();
		this.dustCloud.emit = false;
		
		
		currentBehviour = boulderBehaviour.standBy;
		
		boulderFBXRef.SetActive(false);
		this.gameObject.collider.enabled = false;
		this.transform.position = new Vector3(this.transform.position.x-20.0f, this.transform.position.y, this.transform.position.z);
		this.warningIconYPos = this.transform.position.y;
		
		this.colliderRadius = this.transform.GetComponent<SphereCollider>().radius;
		
	}	
	
	/// <summary>
	/// Clears the hit flags and hands back any camera offset still applied, so a recycled boulder
	/// leaves the camera as it found it.
	/// </summary>
	public void resetObject() {
		warningInstance.Hide(true);
		dustCloud.emit = false;
		this.audio.Stop();
		this.audio.volume = 0f;
		activated = false;
		flagCharacterDodged = false;
		
		restoreRemainderCameraOffset();
	}
	
	private void OnDisable() {
		if (UI_miniMapDisplay != null) {
			this.UI_miniMapDisplay.Hide(true);	
		}
		
		if (warningInstance != null) {
			this.warningInstance.Hide(true);	
		}
		
	}
	
	
	
	/// <summary>
	/// Ignored while resetting, so a boulder already killed is not exploded a second time.
	/// </summary>
	public override void destroyed(bool reverse) {		
		if (currentBehviour != boulderBehaviour.resetting) {
			killBoulder(reverse, true);
		}
	}
	
	void FixedUpdate() 
	{
		dustCloud.transform.position = new Vector3(this.rigidbody.position.x,this.rigidbody.position.y-0.6f,this.rigidbody.position.z);
		if (character != null && this.gameObject.activeInHierarchy ) {
			// Viewport x of the boulder's track at world x = 0. Below -1.4 it lies more than 1.4
			// screen widths past the left edge, and the boulder is removed without sound.
			Vector3 characterToExitScreen = Camera.main.WorldToViewportPoint(new Vector3(0.0f,this.transform.position.y,this.transform.position.z));
			
			if (characterToExitScreen.x < -1.4f && currentBehviour != boulderBehaviour.resetting) {
				killBoulder(false,false);					
			}
			else {
				// While the runner is ahead of the rolling boulder, the camera offset grows. Once
				// the boulder passes the runner, the offset drains away.
				if (character.transform.position.z > this.transform.position.z && currentBehviour == boulderBehaviour.rolling) {
					addToCameraOffset();
				}
				else if (character.transform.position.z < this.transform.position.z && currentBehviour == boulderBehaviour.rolling) {
					removeFromCameraOffset();
				}
				
				// During madness cooldown the warning stays hidden. Otherwise a shown warning is
				// pinned to the screen edge and hidden once the boulder itself is more than 0.14
				// into the viewport.
				if(!roundController.inMadnessModeCooldown) {
					const float screenTolerance = 0.14f;
					if (!warningInstance.IsHidden()) {
						positionToEdgeOfScreen();
						
						if (characterToExitScreen.x > screenTolerance) {
							warningInstance.Hide(true);							
						}
						else {
							warningInstance.Hide(false);
						}
					}
				}
				else {
					if (!warningInstance.IsHidden()) {				
						warningInstance.Hide(true);
					}
				}
				
				switch(currentBehviour) {
				case boulderBehaviour.standBy: 							
					behaviourStandBy();
					break;
				case boulderBehaviour.rolling:
					// The camera shakes only while the rolling boulder is still off the left of
					// the screen.
					if (characterToExitScreen.x < 0.0f) {
						character.camCtrl.addShakeStrength(Time.fixedDeltaTime * cameraShakeStrength);	
					}
					behaviourRolling();
					break;
				case boulderBehaviour.resetting:
					behaviourResetting();
					break;
				}
				
				
				// The minimap point shows only while rolling, drawn 0.65 below the boulder's
				// centre.
				if (this.gameObject.activeInHierarchy && currentBehviour == boulderBehaviour.rolling) {
					this.UI_miniMapDisplay.Hide(false);
					this.miniMapCtrl.UpdateMiniMapPointDisplay(this.UI_miniMapDisplay, transform.position-(Vector3.up*0.65f));					
				}
				else {
					this.UI_miniMapDisplay.Hide(true);	
				}
				
			}			
		}	
	}
	
	private void positionToEdgeOfScreen() {
		if (warningInstance != null) {
			// The icon stays at screen x = 0 and follows the boulder's z, at the height captured
			// in performSetup.
			Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(0.0f,this.warningIconYPos,this.transform.position.z));
			screenPlacer.PositionOnScreen(0,(int)p.y,screenPlacer.screenPos.z);
		}
	}
	
	private void behaviourResetting() {
		
		if (offsetAddedToCamera > 0.0f) {
			removeFromCameraOffset();
		}
		
		float age = Time.time - beginDeathTime;
		if (age >= dyingDuration && this.gameObject.activeInHierarchy) {
			objectRecycleManager.FreeUpBoulder(this);
		}
	}
	
	/// <summary>
	/// Thresholds count from the boulder's z. At a boulder at z 100, the sound and shake start at
	/// 100 and the warning shows at 102. At 106 it rolls at character.speed + 6, for example 16 for
	/// a runner at 10. During madness cooldown it is freed instead of warning or rolling.
	/// </summary>
	private void behaviourStandBy() {
		if (character != null) {
			
			if (character.transform.position.z >= this.transform.position.z) {
				if (!playedBeginSound && !roundController.inMadnessModeCooldown) {
					character.camCtrl.addShakeStrength(0.25f);
					playedBeginSound = true;
					character.PlayMyClipAtPoint(Audio_beginSound, character.rigidbody.position,1.0f);
				}
			}			
			
			if (character.transform.position.z >= this.transform.position.z && !roundController.inMadnessModeCooldown) {
				positionToEdgeOfScreen();
				character.camCtrl.addShakeStrength(Time.fixedDeltaTime * cameraShakeStrength);	
			}
			
			if (character.transform.position.z >= this.transform.position.z + (activateDistanceFromCharater/3f)) {
				if (roundController.inMadnessModeCooldown) {
					objectRecycleManager.FreeUpBoulder(this);
				}
				else {
					if (warningInstance.IsHidden()) {
						warningInstance.Hide(false);	
					}
				}
			}
			
			if (character.transform.position.z >= this.transform.position.z + activateDistanceFromCharater) {
				
				if (roundController.inMadnessModeCooldown) {
					objectRecycleManager.FreeUpBoulder(this);
				}
				else {
					this.audio.Play();
					this.audio.volume = 1.0f;
					
					this.transform.position = new Vector3(0.0f,this.transform.position.y,this.transform.position.z);
					boulderFBXRef.SetActive(true);
					this.gameObject.collider.enabled = true;
					this.rigidbody.isKinematic = false;
					
					rollingSpeed = character.speed + rollSpeedMult;	
					this.rigidbody.velocity = new Vector3(0.0f,0.0f,rollingSpeed);
					this.dustCloud.emit = true;
					currentBehviour = boulderBehaviour.rolling;
					
				}				
			}
			else {
				// Until launch the collider is kept off so the waiting boulder cannot be hit.
				if (this.gameObject.collider.enabled) {
					this.gameObject.collider.enabled = false;	
				}
			}
		}
	}
	
	private void restoreRemainderCameraOffset() {
		if (offsetAddedToCamera > 0.0f) {
			character.camCtrl.modifyCameraOffset(new Vector3(0.0f,0.0f,offsetAddedToCamera));
			offsetAddedToCamera = 0.0f;
		}
	}
	
	/// <summary>
	/// The step is clamped to the remainder and applied as +z, mirroring the -z steps of
	/// addToCameraOffset. With fixedDeltaTime 0.02 and 0.1 left, the step becomes 0.1 and the total
	/// ends at 0.
	/// </summary>
	private void removeFromCameraOffset() {
		float offsetStep = cameraOffsetRemoveZStep*Time.fixedDeltaTime;
		if (offsetAddedToCamera < offsetStep) {
			offsetStep = offsetAddedToCamera;
		}
		if (offsetAddedToCamera < 0.0f) {
			offsetAddedToCamera = 0.0f;
		}
		if (offsetAddedToCamera > 0.0f) {
			character.camCtrl.modifyCameraOffset(new Vector3(0.0f,0.0f,offsetStep));
		}
		
		offsetAddedToCamera -= offsetStep;
	}
	
	/// <summary>
	/// With fixedDeltaTime 0.02 the step is 0.16. At a total of 6.9 it is clamped to 0.1, reaching
	/// exactly 7. Later calls step by 0 and skip the camera change.
	/// </summary>
	private void addToCameraOffset() {
		float offsetStep = cameraOffsetZStep*Time.fixedDeltaTime;
		if (offsetAddedToCamera+offsetStep > cameraOffsetZToAdd) {
			offsetStep = cameraOffsetZToAdd - offsetAddedToCamera;
		}
		if (offsetAddedToCamera > cameraOffsetZToAdd) {
			offsetAddedToCamera = cameraOffsetZToAdd;
		}
		
		
		if (offsetAddedToCamera < cameraOffsetZToAdd) {
			character.camCtrl.modifyCameraOffset(new Vector3(0.0f,0.0f,-offsetStep));
		}
		offsetAddedToCamera += offsetStep;
	}
	
	private void behaviourRolling() {
		if (character != null) {
			// A dodge is counted once per roll, when the runner is more than 2 units behind the
			// boulder in z and not dying.
			if (character.rigidbody.position.z < this.rigidbody.position.z-2.0f && !flagCharacterDodged && character.currentBehaviour != runnerController.behaviourTypes.dying) {
				flagCharacterDodged = true;
				roundController.roundBouldersDodged++;
			}
			
			// Adds velocity.z / (π·radius) of spin about x each step. For example 16 / π ≈ 5.09
			// for a radius of 1.
			this.rigidbody.AddTorque(new Vector3(this.rigidbody.velocity.z/(Mathf.PI*this.colliderRadius),0.0f,0.0f), ForceMode.VelocityChange);	
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		respondToCollision(collision.gameObject);
	}
	
	void OnTriggerEnter(Collider other) {
		respondToCollision(other.gameObject);
	}
	
	/// <summary>
	/// The activated flag is shared with the runner hit, so after hitting the runner a hole no
	/// longer kills the boulder. Cliff faces kill it with a backward explosion and sound. Other
	/// hazards, except boulders and holes, are destroyed if active.
	/// </summary>
	private void respondToCollision(GameObject go) {
		runnerController character = go.GetComponent<runnerController>();
		if (character != null && !activated && character.currentBehaviour != runnerController.behaviourTypes.dying) {			
			activated = true;
			character.hazardCollisionResponse(this);
		}
		
		itemController item = go.GetComponent<itemController>();
		if (item != null) {
			item.DestroyItem();
		}
		
		hazardController hazard = go.GetComponent<hazardController>();
		if (hazard != null) {
			if (hazard.hazardType == hazardController.hazardTypes.holeDeath && !activated) {				
				activated = true;
				killBoulder(false,false);
			}
			else if(hazard.hazardType != hazardController.hazardTypes.cliffFace && hazard.hazardType != hazardController.hazardTypes.boulder && hazard.hazardType != hazardController.hazardTypes.holeDeath) {
				if (hazard.gameObject.activeInHierarchy) {
					hazard.destroyed();
				}
			}
			else if (hazard.hazardType == hazardController.hazardTypes.cliffFace) {
				killBoulder(true, true);
			}
		}
	}
	
	public void killBoulder() {
		killBoulder(false, true);
	}
	
	/// <summary>
	/// The rock explosion is thrown at 0.3 strength, negated for reverse. Recording beginDeathTime
	/// and switching to resetting starts the dyingDuration timer in behaviourResetting.
	/// </summary>
	public void killBoulder(bool reverse, bool playDieSound) {	
		if(playDieSound) {
			character.PlayMyClipAtPoint(Audio_DieSound, this.rigidbody.position,1.0f);
		}
		
		greebleExplodeController expl = objectRecycleManager.GetGreebleRockExplode();
		expl.transform.position = this.transform.position; 
		if(reverse) {
			expl.Explode(-0.3f);				
		}
		else{
			expl.Explode(0.3f);
		}
		
		if (this.rigidbody != null && !this.rigidbody.isKinematic) {
			this.rigidbody.velocity = Vector3.zero;	
		}
		
		
		boulderFBXRef.SetActive(false);
		this.gameObject.collider.enabled = false;
		this.activated = true;
		dustCloud.emit = false;
		this.audio.Stop();
		this.audio.volume = 0f;		
		
		warningInstance.Hide(true);
		
		beginDeathTime = Time.time;
		currentBehviour = boulderBehaviour.resetting;
		
	}
	
	protected override void OnEnterMadnessModeHazard() {		
	}
	
	protected override void OnExitMadnessModeCooldownHazard() {
	}
	
	//Called on pausing round
	private void OnPauseRoundBoulder() {
		this.audio.Stop();
	}
	
	/// <summary>
	/// A missing "sound" preference counts as 1. Audio resumes only for a rolling boulder with
	/// sound above zero.
	/// </summary>
	private void OnUnPauseRoundBoulder() {
		float soundSetting = PlayerPrefs.HasKey("sound") ? PlayerPrefs.GetFloat("sound") : 1.0f;
		
		if (soundSetting > 0.0f && currentBehviour == boulderBehaviour.rolling) {
			this.audio.Play();
		}
		else {
			this.audio.Stop();
		}
	}
	
	private void OnEndRoundBoulder() {
		if (this.gameObject.activeInHierarchy) {
			objectRecycleManager.FreeUpBoulder(this);
		}
	}
	
	/// <summary>
	/// destroyed() dispatches to the override of destroyed(bool), so this reaches
	/// killBoulder(false, true) unless the boulder is already resetting.
	/// </summary>
	public void OnUseLifeContinueBoulder() {
		if (this.gameObject.activeInHierarchy) {
			destroyed();
		}
	}
}
