/*
 * Drives a pooled vulture hazard through a state machine stepped in FixedUpdate. It hovers in
 * standBy and charges once it is within 20 units of the character on z. Then it rides along in
 * attacking or, in madness mode, drifts back in fallBehind until it leaves view. killVulture
 * starts a physics tumble with feathers in dying, and DestroyObject then releases it, while a
 * recycled minimap icon mirrors it when alive. setParentPlatformOrigin must precede performSetup,
 * which copies its height, and setCharacterRef must come before activation because FixedUpdate
 * reads character directly.
 */
using UnityEngine;

public class hazardVultureController : hazardController {
	
	public enum vultureBehaviour{standBy, charge, attacking, dying, fallBehind};

	public AudioClip Audio_VultureDie;
	public AudioClip Audio_VultureAttack;

	public ParticleSystem FeatherParticles;
	public GameObject VultureFBX;
	public Transform colliderCentre;

	private vultureBehaviour currentBehaviour;

	public Vector2 parentPlatformOrigin;

	public UIButton UI_miniMapIconPrefab;

	
	private float yFlyPos;
	private float activePlatformYPos;
	private float dyingDuration = 2.0f;
	private runnerController character;
	private float beginDeathTime;
	private float osscilationRate = 2f;
	private float osscilation;
	private float osscilationDeltaY;

	/// <summary>
	/// Strength starts at 0.45 and grows by 0.1 per second toward 1.5 while calculateForwardFlight
	/// runs, so the bob widens over about 10.5 seconds.
	/// </summary>
	private float targetOsscilationStength = 1.5f;
	private float osscilationStrengthRate = 0.1f;
	private float osscilationStrengthDefault = 0.45f;
	private float osscilationStrength = 0.45f;

	private float attackSoundDelay;

	/// <summary>
	/// These are static, so every vulture shares one hover height above the platform and one z lead
	/// over the character when attacking.
	/// </summary>
	public static float offsetYFlyPos = 5.4f;
	public static float offsetZFlyPos = 0.2f;




	// Use this for initialization

	protected override void Start () {
		base.audio.Stop();

		if(miniMapCtrl == null){
			miniMapCtrl = miniMapController.instance;
		}

		// The icon comes from the recycler and starts hidden until FixedUpdate shows it.
		UI_miniMapDisplay = objectRecycleManager.GetMiniMapVulture();
		UI_miniMapDisplay.name = "miniMapVulture";

		UI_miniMapDisplay.transform.parent = miniMapCtrl.transform;

		UI_miniMapDisplay.Hide(true);
		gameHUDController.instance.GameHudSpriteManager.AddSprite(UI_miniMapDisplay);
	
		
		EventManager.OnEndRound += OnEndRoundVulture;
		EventManager.OnUnPauseRound += OnUnPauseRoundVulture;
		EventManager.OnPauseRound += OnPauseRoundVulture;
		EventManager.OnUseLifeContinue += OnUseLifeContinueVulture;
		
		// Stop Particles
		FeatherParticles.enableEmission = false;
		FeatherParticles.Stop();
		
	}


	public override void performSetup(){
		
		// Stop Audio
		base.audio.Stop();
		
		base.audio.volume = 0f;

		
		// Reset Variables
		currentBehaviour = vultureBehaviour.standBy;
	
		// Until a raycast in calculateForwardFlight finds a platform, the flight height is based
		// on the parent platform's origin.
		activePlatformYPos = parentPlatformOrigin.y;
	
		// Start Audio
		base.audio.Play();
		
		base.audio.volume = 1f;

		
		// Start Animation
		VultureFBX.animation.Play();
		
		FeatherParticles.enableEmission = false;
		
	}

	public void setCharacterRef(runnerController evdanorRef){
		this.character = evdanorRef;

	}

	public void setParentPlatformOrigin(Vector2 platformOrigin){
		parentPlatformOrigin = platformOrigin;
	}


	public vultureBehaviour getCurrentBehaviour(){
		return currentBehaviour;

	}
	
	private void OnDisable(){
		if(UI_miniMapDisplay!=null){
			UI_miniMapDisplay.Hide(true);
		}

	}

	private void OnCollisionEnter(Collision collision){
		respondToCollision(collision.gameObject);
		
	}
	private void OnTriggerEnter(Collider collider) {
		respondToCollision(collider.gameObject);

	}

	void respondToCollision (GameObject go){

		// activated limits the vulture to at most one hit on the character, and none once it has
		// been killed or dismissed; a character already dying is ignored.
		if(activated){return;}
		runnerController collidedCharacter = go.GetComponent<runnerController>();
		
		if(collidedCharacter!=null && collidedCharacter.currentBehaviour!= runnerController.behaviourTypes.dying){
			activated = true;
			collidedCharacter.hazardCollisionResponse(this);
		}
	
	}

	public void dieSilently(){
		activated = true;
		// Stop Audio
		base.audio.Stop();
		// Stop Movement
		base.rigidbody.velocity = Vector3.zero;
		beginDeathTime = Time.time;
		
		// Destroy Object
		DestroyObject();

	}

	void killVulture(){
		killVulture(true);

	}

	void killVulture(bool playSound){

		// The dying check means repeated calls neither relaunch the tumble nor replay the sound.
		if(currentBehaviour!=vultureBehaviour.dying){
			// Object will no longer kill character regardless of position
			activated = true;

			// Stop Audio
			base.audio.Stop();
         
            if(character != null && playSound){
                character.PlayMyClipAtPoint(Audio_VultureDie, character.rigidbody.position, 1f);
            }
			// Stop Movement
			base.rigidbody.velocity = Vector3.zero;
			beginDeathTime = Time.time;
			// Death by air friction
			base.rigidbody.AddForce(new Vector3(-3 + Random.Range(-2f,3f), 5 + Random.Range(-2f,3f), 12 + Random.Range(-2f,3f)), ForceMode.VelocityChange);
			base.rigidbody.AddTorque(Random.onUnitSphere*150);
			base.rigidbody.useGravity = true;
			
			// Start Particles
			FeatherParticles.enableEmission = true;
			FeatherParticles.Emit(Random.Range(80,130));
			FeatherParticles.Simulate(0.1f);
			FeatherParticles.Play();

			// The emitted feathers are read back and pushed forward by 1.5 times the character's
			// speed, so a speed of 10 adds 15 to each z velocity.
			ParticleSystem.Particle[] p = new ParticleSystem.Particle[FeatherParticles.particleCount];
			int particlesInPool = FeatherParticles.GetParticles(p);
			
			for(int i=0;i<particlesInPool;i++){
				p[i].velocity = new Vector3(p[i].velocity.x,p[i].velocity.y,p[i].velocity.z+character.speed*1.5f);
			}
			FeatherParticles.SetParticles(p,particlesInPool);
			
			
			// Stop Particles
			FeatherParticles.enableEmission = false;
			FeatherParticles.Stop();
			
			// Set Dying Anim
			currentBehaviour = vultureBehaviour.dying;
			
			EventManager.instance.DispatchOnSkillRenderedActive();
		}

	}

	
	void FixedUpdate () {
		
		if(base.gameObject.activeInHierarchy){
			// Behaviour
			if(currentBehaviour!=vultureBehaviour.dying){
				// Each step recentres the sphere collider on colliderCentre, as an offset from the
				// vulture's position.
				transform.GetComponent<SphereCollider>().center = colliderCentre.position - transform.position;

				UI_miniMapDisplay.Hide(false);
				
			
				float cameraYPosition = (character.camCtrl.transform.position).y;
				// The icon height is pulled two thirds of the way toward the camera's height and
				// clamped to the platform: camera y 10 and vulture y 16 give 12.
				float newY = cameraYPosition + (transform.position.y - cameraYPosition)/3;
				
				newY = (newY < activePlatformYPos)?activePlatformYPos:newY;
				
				miniMapCtrl.UpdateMiniMapPointDisplay(UI_miniMapDisplay, new Vector3(transform.position.x, newY, transform.position.z));
			}
			else{
				if(!UI_miniMapDisplay.IsHidden()) {
					UI_miniMapDisplay.Hide(true);
				}
			}

			behaviourPattern();
		}
		else{
			UI_miniMapDisplay.Hide(true);
		}
		
		
	}
	
	void behaviourPattern (){

		switch (currentBehaviour) {
		case vultureBehaviour.standBy:{
			standbyBehaviour();
			break;
			
		}
		case vultureBehaviour.charge:{
			chargeBehaviour();
			break;
			
		}
		case vultureBehaviour.attacking:{
			attackingBehaviour();
			break;
		}
		case vultureBehaviour.fallBehind:{
			fallBehindBehaviour();
			break;
		}
		case vultureBehaviour.dying:{
			dyingBehaviour();
			break;
		}
		}
	}

	float osscilateFlight(){
		
		// yFlyPos eases toward the platform height plus offsetYFlyPos, and the sine bob is
		// returned separately for callers to add; with rate 2 it repeats about every 3.14 seconds.
		yFlyPos = Mathf.Lerp(yFlyPos, (activePlatformYPos + offsetYFlyPos),Time.fixedDeltaTime * 0.5f);

		float output = Mathf.Sin(osscilation*osscilationRate)*osscilationStrength;
		osscilation+=Time.fixedDeltaTime;
		
		return output;
		
	}

	void calculateForwardFlight(){
		RaycastHit platformHit;
		// 256 is bit 8, so the ray only hits colliders on layer 8.
		LayerMask vultureLayerMask = 256;
		
		// Detect Platform Height
		float startRayY = (parentPlatformOrigin.y + rigidbody.position.y);

		// Subtracting Vector3.down starts the ray one unit above the vulture, and the ray reaches
		// the parent platform's y plus the vulture's y plus 10.
		if(Physics.Raycast(rigidbody.position - Vector3.down,Vector3.down,out platformHit,startRayY + 10,vultureLayerMask.value)){
			activePlatformYPos = platformHit.transform.position.y;
		}

		osscilationDeltaY = osscilateFlight();
	
		if(osscilationStrength < targetOsscilationStength){
			osscilationStrength += Time.fixedDeltaTime*osscilationStrengthRate;
			osscilationStrength = (osscilationStrength > targetOsscilationStength)?targetOsscilationStength:osscilationStrength;
		}


	}

	void standbyBehaviour(){
		
		osscilationDeltaY = osscilateFlight();
		rigidbody.position = new Vector3 (rigidbody.position.x, yFlyPos + osscilationDeltaY, rigidbody.position.z);
		
		float zDelta = rigidbody.position.z - character.rigidbody.position.z;

		// The charge also starts if the vulture is already behind the character, since any zDelta
		// under 20 qualifies.
		if(zDelta<20){
			currentBehaviour = vultureBehaviour.charge;
		}
		
	}
	
	void chargeBehaviour(){
		
		if(character!=null){
			
			osscilationDeltaY = osscilateFlight();
			
			float zDelta = rigidbody.position.z - character.rigidbody.position.z;
			if(zDelta<0.1f){

				// Should the attacking phase be bypassed? FALSE!
				if(!roundController.inMadnessMode){
					attackSoundDelay = 10.0f; // Cause attack sound to play
					currentBehaviour = vultureBehaviour.attacking;
					
					if(!roundController.disableVulturesAbility){
						EventManager.instance.DispatchOnSkillRenderedInactive();
					}
				}
				else{
					currentBehaviour = vultureBehaviour.fallBehind;
				}

			}
			else{

				// zDelta is floored at 1 so the step stays bounded: at speed 10, 5 units ahead
				// moves 1.2 units per second, and 0.5 ahead moves 6.
				if(zDelta < 1){
					zDelta = 1f;
				}
				float distMultiplier=(character.speed/zDelta);
				distMultiplier*=0.6f;
				
				rigidbody.position = new Vector3 (rigidbody.position.x, yFlyPos + osscilationDeltaY, rigidbody.position.z + distMultiplier*Time.fixedDeltaTime);
			}
			
			
		}
		
	}
	
	
	void attackingBehaviour(){
		
		calculateForwardFlight();

		// The sound repeats after every 1.5 seconds of attacking.
		if(attackSoundDelay > 1.5f && !roundController.inMadnessMode){
			attackSoundDelay = 0f;

			character.PlayMyClipAtPoint(Audio_VultureAttack,character.rigidbody.position,1f);

		}
		attackSoundDelay+=Time.fixedDeltaTime;


		// This checks if the vulture should bypass this phase.
		if(roundController.inMadnessMode){
			EventManager.instance.DispatchOnSkillRenderedActive();
			currentBehaviour = vultureBehaviour.fallBehind;
		}
		else{

			// x is pinned to 0 and z to the character plus offsetZFlyPos, so the vulture rides
			// along with the character until madness mode sends it to fallBehind.
			rigidbody.position = new Vector3 (0, yFlyPos + osscilationDeltaY, character.rigidbody.position.z + offsetZFlyPos);
		}
		
	}

	void fallBehindBehaviour(){
		
		calculateForwardFlight();
		
		// At 95 percent of the character's speed it drifts backward, and dieSilently releases it
		// once its viewport x drops below -0.1.
		rigidbody.velocity = new Vector3(0f,0f,character.speed*0.95f);
		rigidbody.position = new Vector3 (0, yFlyPos + osscilationDeltaY, rigidbody.position.z);
		
		Vector3 posInViewport = Camera.main.WorldToViewportPoint(transform.position);
		if(posInViewport.x < -0.1f && currentBehaviour!=vultureBehaviour.dying){
			dieSilently();
		}
		
		
	}
	
	void dyingBehaviour(){
		
		float timeSinceBegin = Time.time - beginDeathTime;
		// The tumble lasts 2 seconds from beginDeathTime before release.
		if(timeSinceBegin>=dyingDuration){
			DestroyObject();
		}
		
	}

	public override void destroyed(){
		killVulture();
	}

	public void DestroyObject(){

		if(UI_miniMapDisplay!=null){
			UI_miniMapDisplay.Hide(true);
		}
		
		base.audio.Stop();
		VultureFBX.animation.Stop();
		EventManager.instance.DispatchOnSkillRenderedActive();
		// DestroyObject is reached from round end, dieSilently and the dying timer. The platform
		// is told about every removal, but the vulture returns to the pool only while it is still
		// active.
		parentPlatformControl.VultureRemoved();
		if(gameObject.activeInHierarchy){
			objectRecycleManager.FreeUpVulture(this);
		}
		
	}
	
	public void resetObject(){

		if(UI_miniMapDisplay!=null){
			UI_miniMapDisplay.Hide(true);
		}

		// Hit state, gravity, velocities, pose, bob phase and strength all return to their
		// starting values so a recycled vulture hovers fresh.
		activated = false;
		
		base.audio.Stop();
		base.rigidbody.useGravity = false;
		currentBehaviour = vultureBehaviour.standBy;

		base.rigidbody.velocity = Vector3.zero;
		base.rigidbody.angularVelocity = Vector3.zero;
		
		base.transform.position = Vector3.zero;
		base.transform.rotation = Quaternion.identity;
		
		osscilation = 0f;
		osscilationStrength = osscilationStrengthDefault;
		
	}

	protected override void OnRestartRoundHazard (){

		base.OnRestartRoundHazard();
		
	}
	
	private void OnEndRoundVulture(){
		DestroyObject();
	}
	private void OnPauseRoundVulture(){
		base.audio.Stop();
	}
	private void OnUnPauseRoundVulture(){
		
		
		// The sound setting defaults to 1 when no key is stored.
		float soundValue = PlayerPrefs.HasKey("sound")? PlayerPrefs.GetFloat("sound") : 1.0f;
		if(soundValue>0 && currentBehaviour == vultureBehaviour.attacking){
			base.audio.Play();
		}
		else{
			base.audio.Stop();
		}
	}

	private void OnUseLifeContinueVulture(){
		
		// Using a continue knocks out each active vulture with the full tumble but without the
		// death sound.
		if(base.gameObject.activeInHierarchy){
			killVulture(false);
		}
	}
}
