/*
 * Keeps the in-round camera following the runner's rigidbody and switches the round music between
 * a calm looping track and a fast one. Start subscribes handlers to EventManager round events and
 * sets up the music, and LateUpdate does the per-frame work. LateUpdate advances two tracked
 * positions ("hard" and "soft") by the target's velocity, places the camera from the soft one plus
 * cameraOffset, applies decaying shake and picks the music from the runner's speed. The event
 * handlers reset the tracked positions, restore the offset and start or stop music. They share
 * cameraOffset, playingFastMusic and recordedMusicVal, which mirrors the player's saved music and
 * sound settings.
 */
using UnityEngine;

public class cameraController : menuCameraController {
	
	public AudioSource AudioSourceLowKey;
	public AudioSource AudioSourceFast;
	
	public AudioClip Audio_Music_LowKeyA;
	public AudioClip Audio_Music_LowKeyB;
	public AudioClip Audio_Music_Fast;
	
	public ParticleSystem ParticleLeaves;
	public ParticleSystem ParticleBirds;
	
	/// <summary>
	/// While true, pausing leaves the music running and unpausing does not restart an already
	/// playing calm track. It is cleared on round end, on restart and at the end of every unpause.
	/// </summary>
	public static bool forceMusicPlayOnPause = false;
	
	//***************
	// Each round the camera needs to pick up on the runner, so we need
	// to expose the runners control prefab
	//**************
	public Rigidbody target;	
	/// <summary>
	/// Set only by setTarget and read in LateUpdate for the runner's speed; while it is null the
	/// speed counts as 0, which selects the calm music.
	/// </summary>
	private runnerController targetRunner;
	
	//********************
	// Provide a provate instance
	//*******************
	public static cameraController instance = null;
	
	/// <summary>
	/// When false, LateUpdate still advances the tracked positions but no longer moves the camera
	/// or changes the music.
	/// </summary>
	public bool runUpdate = true;
	
	//************
	// Rendering offsets
	//*********
	private Vector3 cameraOffsetMaxAllowed = new Vector3(10.0f, 1.4f, -2.0f);	// The maximum allowed zoom
	private Vector3 cameraOffsetDefault = new Vector3(10.0f, 1.4f, 7.0f);	// The default camera position during a round
	/// <summary>
	/// X is used as an absolute world x, not added to the target's x. Z is kept between
	/// cameraOffsetMaxAllowed.z (-2) and cameraOffsetDefault.z (7).
	/// </summary>
	private Vector3 cameraOffset = new Vector3(10.0f, 1.4f, 7.0f);		// The camera position to use during a round
	/// <summary>
	/// Below this target height the camera stops following, so it holds still while the runner
	/// falls.
	/// </summary>
	private float minYPos = -3.5f;
	/// <summary>
	/// 1 when the saved settings allow music, else 0; it gates every Play of the calm track in
	/// assignRandomMusicClip and the switch to fast music.
	/// </summary>
	private float recordedMusicVal = 1.0f;
	
	//*************
	// Camera shake
	//************
	private float shakeStrength;
	/// <summary>
	/// Shake displacement radius is strength times 0.15, and strength drops by 1 per second; e.g. a
	/// strength of 2 shakes up to 0.3 units and fades out over 2 seconds.
	/// </summary>
	private float shakeStrenghtMult = 0.15f;
	private float shakeStengthReduction = 1.0f;
	
	//***************
	// Sound tracks
	//***************
	private float defaultMusicVolumneStr = 0.5f;
	/// <summary>
	/// Target volume for fades and restarts; it switches between the default 0.5 and the tutorial
	/// 0.2.
	/// </summary>
	private float musicVolumneStrength = 0.5f;
	private float tutorialMusicVolumneStr = 0.2f;
	private bool playingFastMusic = false;
	private float crossFadeMusicDuration = 2.0f;
	
	//*********************
	// For working out transform in late update, in
	// the event that the camera misses a frame
	//*****************
	private Vector3 lastFramePosSoft = Vector3.zero;
	/// <summary>
	/// The hard position snaps to the target on resets, and the soft one approaches it at 1 unit
	/// per second. Both are pushed forward by the target's velocity every LateUpdate.
	/// </summary>
	private Vector3 lastFramePosHard = Vector3.zero;
	
	void Awake(){
		// Set in Awake so other scripts can reach the camera before any Start runs.
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		
		//These are fixes for people with non-standard Aspect Ratio devices
		var aspectRatio = gameController.getDeviceAspect();
		// Below 1.5 the vertical field of view is widened to 70 degrees.
		if (aspectRatio < 1.5f)  // If the AspectRatio isn't 16:9
		{
			Camera.main.fieldOfView = 70f;
		}
		
		//*************
		// Add delegates
		//*************

		EventManager.OnEndRound +=  new EventManager.RoundHandler(OnEndRoundCamera);
		EventManager.OnUnPauseRound +=  new EventManager.RoundHandler(OnUnPauseRoundCamera);
		EventManager.OnPauseRound +=  new EventManager.RoundHandler(OnPauseRoundCamera);
		EventManager.OnRestartRound += new EventManager.RoundHandler(OnRestartRoundCamera);
		EventManager.OnUseLifeContinue += new EventManager.RoundHandler(OnUseLifeContinueCamera);
		
		EventManager.OnStartTutorialModeMode += new EventManager.RoundHandler(OnStartTutorialModeModeCamera);
		EventManager.OnEndTutorialModeMode += new EventManager.RoundHandler(OnEndTutorialModeModeCamera);
		EventManager.OnExitMadnessMode += HandleOnExitMadnessMode;
		
		EventManager.OnPlayerLand += HandleOnPlayerLand;
		EventManager.OnRoundIntroComplete += HandleOnRoundIntroComplete;
		
		SetupMusic();
	}
	
	/// <summary>
	/// Emission changes only when the leaves' current state differs from the one requested, e.g.
	/// stop = true while the leaves emit. The birds are switched along with the leaves, not checked
	/// on their own.
	/// </summary>
	public void stopParticles(bool stop){
		if(ParticleLeaves.enableEmission == stop){
			ParticleLeaves.enableEmission = !stop;
			ParticleBirds.enableEmission = !stop;
		}
	}
	
	public Vector3 getCameraOffsetPosition(){
		// A negative target z is treated as 0. X comes straight from the offset, while y and z are
		// the target's values plus the offset.
		float targetZposition = (target.position.z < 0) ? 0.0f : target.position.z;
		return new Vector3(cameraOffset.x, target.position.y + cameraOffset.y, targetZposition + cameraOffset.z);
	}
	
	/// <summary>
	/// Shake strength accumulates, and LateUpdate decays it back to 0.
	/// </summary>
	public void addShakeStrength(float val){
		shakeStrength += val;	
	}
	
	//**************
	// Modify the camera z offset
	//*************
	public void modifyCameraOffset(Vector3 amountPerStep){
		
		// Adds the step to every axis, then clamps only z into [-2, 7]; e.g. z 7 with a step of
		// -10 gives -3, which is clamped to -2.
		cameraOffset = new Vector3(cameraOffset.x + amountPerStep.x, cameraOffset.y + amountPerStep.y, cameraOffset.z + amountPerStep.z);
		cameraOffset.z = (cameraOffset.z < cameraOffsetMaxAllowed.z) ? cameraOffsetMaxAllowed.z : cameraOffset.z;
		cameraOffset.z = (cameraOffset.z > cameraOffsetDefault.z) ? cameraOffsetDefault.z : cameraOffset.z;
	}
	
	public Vector3 getDefaultCameraOffset(){
		return cameraOffsetDefault;	
	}
	
	public Vector3 getActiveCameraOffset(){
		return cameraOffset;	
	}
	
	public void RestoreCameraOffset(){
		cameraOffset = cameraOffsetDefault;	
	}
	
	//******************
	// Update the camera target (used after player dies, in continue scene)
	//*********************
	public void setTarget(runnerController runnerCtrl){
		// If the new rigidbody is null, targetRunner keeps its previous value.
		target = runnerCtrl.rigidbody;
		
		if(target != null){
			targetRunner = target.gameObject.GetComponent<runnerController>();
		}
	}
	
	//********************
	// Init sound
	// 
	//  The device needs to be polled to check if the audio
	// is on at launch
	//
	//  Delegate functions are also initailsed here, in the even
	// tthe aduio if turned on/off using the in game options.
	//********************
	private void SetupMusic(){
		
		//***************
		// Pick a random track
		//***************
		if(roundController.isTutorial){
			musicVolumneStrength = tutorialMusicVolumneStr;
		}
		
		// The clip is picked here, and the next Stop halts anything it started, so the settings
		// check below alone decides whether the calm track plays.
		assignRandomMusicClip();
		
		AudioSourceLowKey.loop = true;
		AudioSourceLowKey.Stop();
		AudioSourceLowKey.volume = musicVolumneStrength;
		
		AudioSourceFast.loop = true;
		AudioSourceFast.Stop();
		AudioSourceFast.volume = musicVolumneStrength;
		AudioSourceFast.clip = Audio_Music_Fast;
		playingFastMusic = false;
		
		// Missing preferences count as 1. Music needs both values above 0. A sound value below 1
		// in this branch mutes the whole listener, so music 0 with sound 1 still leaves other
		// audio audible.
		float music = (PlayerPrefs.HasKey("music") ? PlayerPrefs.GetFloat("music") : 1.0f);
		float sound = (PlayerPrefs.HasKey("sound") ? PlayerPrefs.GetFloat("sound") : 1.0f);
		if((music > 0.0f) && (sound > 0.0f)){
			recordedMusicVal = 1.0f;	
			AudioSourceLowKey.Play();
		}
		else{
			recordedMusicVal = 0f;	
			AudioSourceLowKey.Stop();	
			
			if(sound < 1.0f){
				AudioListener.volume = 0;
			}
		}		
	}
	
	/// <summary>
	/// The empty override means no menu music logic runs on this camera.
	/// </summary>
	public override void UpdateMenuMusic ()
	{
	}
	
	void Update () {
		// While time is frozen during a life-continue, the camera eases 1/15 of the remaining
		// distance per frame toward the offset position. A fixed fraction is used because
		// Time.deltaTime is 0 when timeScale is 0.
		if(Time.timeScale == 0.0f && runnerController.instance.currentBehaviour == runnerController.behaviourTypes.lifeContinue){
			Vector3 wantedPosition = getCameraOffsetPosition();
			transform.position   = Vector3.Lerp(transform.position, wantedPosition, 0.06666667f);
		}
	}
	
	/// <summary>
	/// Snaps both positions to the target, whereas ResetPositionSoft moves only the hard one and
	/// lets the soft one glide after it.
	/// </summary>
	public void ResetPositionHard(){
		
		lastFramePosHard = target.position;
		lastFramePosSoft = target.position;
	}
	
	public void ResetPositionSoft(){
		
		lastFramePosHard = target.position;
	}
	
	void LateUpdate () {
		
		// Soft approch towards our hard position
		lastFramePosSoft = Vector3.MoveTowards(lastFramePosSoft, lastFramePosHard, Time.deltaTime);
		
		// Work out the velocity as though no frame are skipped
		Vector3 vel = new Vector3(target.velocity.x * Time.deltaTime, target.velocity.y * Time.deltaTime, target.velocity.z * Time.deltaTime);
		Vector3 softTrans = new Vector3(lastFramePosSoft.x + vel.x, lastFramePosSoft.y + vel.y, lastFramePosSoft.z + vel.z);
		Vector3 hardTrans = new Vector3(lastFramePosHard.x + vel.x, lastFramePosHard.y + vel.y, lastFramePosHard.z + vel.z);
		lastFramePosSoft = softTrans;
		lastFramePosHard = hardTrans;
		
		// If the player is playing, add update with the physics positions
		if(!(runUpdate == false || Time.timeScale == 0.0f || runnerController.instance.currentBehaviour == runnerController.behaviourTypes.lifeContinue)){
			
			if(target != null){
				if(target.position.y > minYPos){
					
					// Lerp only the y position, we don't want to accidentally pull the player off the track
					float targetZposition = transform.position.z;
					// Only y is eased, at 1.5 × deltaTime of the gap per frame, while z follows
					// the soft position directly.
					float lerpingY = Mathf.Lerp(transform.position.y, (softTrans.y + cameraOffset.y), Time.deltaTime * 1.5f);
					Vector3 camPos = new Vector3(cameraOffset.x, lerpingY, softTrans.z + cameraOffset.z);
					
					//**********
					// Manage shake cam
					//********** 
					if(shakeStrength > 0){
						// Shake is added before the backward clamp below, so the clamp can cancel
						// any backward part of the shake.
						camPos += Random.insideUnitSphere * shakeStrength * shakeStrenghtMult;
						
						shakeStrength -= shakeStengthReduction * Time.deltaTime;
						if(shakeStrength < 0) shakeStrength = 0;
					}
					
					//****************
					// Never scroll the camera backwards
					//***************
					if(camPos.z < targetZposition){
						camPos.z = targetZposition;
					}
					
					transform.position = camPos;
				}
			
				//******************
				// Manage audio
				//******************
				float targetRunnerSpeed = (targetRunner != null) ? targetRunner.speed : 0.0f;
				// Two thresholds give hysteresis: below 9 the calm track returns, at 11 or above
				// the fast one starts, and between them the current track stays.
				if(targetRunnerSpeed < 9.0f){
					if(playingFastMusic){
						playingFastMusic = false;
						// The calm track is silenced and given a fresh random clip before it fades
						// in. assignRandomMusicClip stops earlier fades on both sources first, so
						// the two new fades are not overridden.
						AudioSourceLowKey.volume = 0.0f;
						assignRandomMusicClip();
						FadeAudio.Do(AudioSourceLowKey,EZAnimation.ANIM_MODE.To, musicVolumneStrength, EZAnimation.linear, crossFadeMusicDuration, 0.0f, null, null);
						FadeAudio.Do(AudioSourceFast,EZAnimation.ANIM_MODE.To, 0.0f, EZAnimation.linear, crossFadeMusicDuration, 0.0f, null, null);
					}
				}else if(targetRunnerSpeed >= 11.0f){
					// Fast music starts only when the settings allow music.
					if(!playingFastMusic && recordedMusicVal  > 0){
						playingFastMusic = true;
						AudioSourceFast.Play();
						AudioSourceFast.volume = 0.0f;
						FadeAudio.Do(AudioSourceLowKey, EZAnimation.ANIM_MODE.To, 0.0f, EZAnimation.linear, crossFadeMusicDuration, 0.0f, null, null);
						FadeAudio.Do(AudioSourceFast, EZAnimation.ANIM_MODE.To, musicVolumneStrength, EZAnimation.linear, crossFadeMusicDuration, 0.0f, null, null);
					}
				}
			}
		}
	}
	
	private void assignRandomMusicClip(){
		
		// Running fades are stopped first so an earlier fade does not keep changing the volume
		// after the clip changes.
		EZAnimator.instance.Stop(AudioSourceLowKey);
		EZAnimator.instance.Stop(AudioSourceFast);
			
		//***************
		// Pick a random track
		//***************
		AudioClip newClip = Audio_Music_LowKeyA;
		// The tutorial always uses track A; otherwise A or B is chosen with equal chance.
		if(!roundController.isTutorial){
			if(Random.value < 0.5f){
				newClip = Audio_Music_LowKeyB;	
			}
		}
		
		AudioSourceLowKey.clip = newClip;
		
		if(recordedMusicVal > 0){
			AudioSourceLowKey.Play();	
		}		
	}
	
	//******************
	// Music for the themes
	//******************
	// Handle tutorials. The tutorial music is quieter than the standard round
	//**********************
	private void OnStartTutorialModeModeCamera(){
		musicVolumneStrength = tutorialMusicVolumneStr;
	}

	private void OnEndTutorialModeModeCamera(){
		musicVolumneStrength = defaultMusicVolumneStr;
	}

	private void OnUseLifeContinueCamera () {
		// Continuing, leaving madness mode and finishing the intro snap the tracked positions,
		// while landing and unpausing only do the soft reset.
		ResetPositionHard();
	}
	
	private void HandleOnExitMadnessMode ()
	{
		ResetPositionHard();
	}
	
	private void OnRestartRoundCamera () {
		// Clears the flag before SetupMusic so the restart begins with normal pause behaviour.
		forceMusicPlayOnPause = false;
		cameraOffset = cameraOffsetDefault;
		SetupMusic();
		stopParticles(false);
		ResetPositionHard();
	}
	
	private void HandleOnRoundIntroComplete()
	{
		ResetPositionHard();
	}
	
	private void HandleOnPlayerLand()
	{
		ResetPositionSoft();
	}
	
	private void OnEndRoundCamera () {
		shakeStrength = 0.0f;
		cameraOffset = cameraOffsetDefault;
		// Places the camera at the offset vector itself in world space, not relative to the
		// target.
		transform.position = cameraOffset;
		
		AudioSourceLowKey.Stop();
		AudioSourceFast.Stop();
		playingFastMusic = false;
		forceMusicPlayOnPause = false;
		stopParticles(false);
	}
	
	private void OnPauseRoundCamera () {
		// With the flag set, the music keeps playing through the pause.
		if(!forceMusicPlayOnPause){
			AudioSourceLowKey.Stop();
			AudioSourceFast.Stop();
		}
	}
	
	private void OnUnPauseRoundCamera () {
		
		ResetPositionSoft();
		
		// In a tutorial the quieter volume is kept.
		if(!roundController.isTutorial){
			musicVolumneStrength = defaultMusicVolumneStr;
		}
		
		float music = (PlayerPrefs.HasKey("music") ? PlayerPrefs.GetFloat("music") : 1.0f);
		float sound = (PlayerPrefs.HasKey("sound") ? PlayerPrefs.GetFloat("sound") : 1.0f);
		if((music > 0.0f) && (sound > 0.0f)){
			// Stops running crossfades so the volumes set below stay fixed.
			EZAnimator.instance.Stop(AudioSourceLowKey);
			EZAnimator.instance.Stop(AudioSourceFast);
			recordedMusicVal = 1.0f;
			if(playingFastMusic){
				AudioSourceFast.Play();
				AudioSourceLowKey.Stop();
				AudioSourceFast.volume = musicVolumneStrength;
			}else{
				// A calm track kept playing through a forced pause continues without restarting.
				if(forceMusicPlayOnPause == false || AudioSourceLowKey.isPlaying == false){
					AudioSourceLowKey.Play();
				}
				
				AudioSourceFast.Stop();
				AudioSourceLowKey.volume = musicVolumneStrength;
			}
		}else{
			recordedMusicVal = 0f;
			AudioSourceLowKey.Stop();
			AudioSourceFast.Stop();
		}
		
		// The flag applies to a single pause only.
		forceMusicPlayOnPause = false;
	}
}
