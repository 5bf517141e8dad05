/*
 * Drives the 3D Evdanor character shown in menus. A camera on this object renders the model, and
 * EventManager events decide three things: when the camera and model are shown, which anchor the
 * model sits at, and which animator state plays. Every show or hide goes through hideElements,
 * which keeps the model hidden outside the start menu while itemUnlocksManager reports a queue
 * prompt. The end-round menu can delay the reveal through the showDelay coroutine, and other
 * handlers cancel it by name. Other scripts reach the static instance for the chest screen
 * position and the level-up state.
 */
using UnityEngine;
using System.Collections;

public class menu3DEvdanorController : MonoBehaviour {

	[HideInInspector]
	public static menu3DEvdanorController instance = null;
	
	private Camera evdanorCameraRef;
	public AudioClip Audio_TapEvdanor;
	public GameObject EvdanorModel;
	public GameObject characterMenuPointRef;
	public GameObject overviewMenuPointRef;
	public GameObject evdanorLevelUpEffectPosRef;
	
	private bool showingAsOverview = false;
	public static bool playIntro = false;
	
	public bool isOnStartMenu = false;
	
	private Animator theAnimator;
	/// <summary>
	/// Full-path state hashes, compared with the layer 0 nameHash and passed to Animator.Play; they
	/// must match the state names in the model's controller.
	/// </summary>
	private int levelUp = Animator.StringToHash("Base Layer.LevelUp");
	private int tap = Animator.StringToHash("Base Layer.Tap");
	private int idleA = Animator.StringToHash("Base Layer.IdleA");
	private int Intro = Animator.StringToHash("Base Layer.Intro");
	
	/// <summary>
	/// Update calls this every frame when it is not null; in this class only beginBehaviourIdle
	/// assigns it.
	/// </summary>
	protected eventBehaviourAction processCurrentBehaviourMethod;
	public delegate void eventBehaviourAction();
		
	// Use this for initialization
	void Awake () 
	{
		instance = this;
		// The camera sits on this same object and renders the model; hideElements enables and
		// disables it together with the model.
		evdanorCameraRef = this.transform.GetComponent<Camera>();
		
		theAnimator = EvdanorModel.transform.GetComponent<Animator>();
	}
	
	void Start () 
	{
		// A 4:3 device (about 1.33) falls under 1.4 and moves the overview anchor, while 3:2 (1.5)
		// and wider keep it.
		float aspectRatio = gameController.getDeviceAspect();
		
		//adjust the overview position if the device is less than 3:2
		if(aspectRatio < 1.4f)
		{
			overviewMenuPointRef.transform.localPosition = new Vector3(1.36f,-0.12f,8.9f);
		}
		
		
		// Starts hidden; menu events show it later.
		hideElements(true);
	}
	
	void OnEnable () {
		EventManager.OnPlayerLevelUp += HandleOnPlayerLevelUp;
		
		EventManager.OnLuanchCharacterMenu += HandleOnLuanchCharacterMenu;
		EventManager.OnCloseCharacterMenu += HandleOnCloseCharacterMenu;
		
		EventManager.OnCloseEndRoundMenu += HandleOnCloseEndRoundMenu;
		
		EventManager.OnCharacterMenuShowPrompt += HandleOnCharacterMenuShowPrompt;
		EventManager.OnCharacterMenuClosePrompt += HandleOnCharacterMenuClosePrompt;
		
		EventManager.OnSocialNetworkHidePrompt += HandleOnSocialNetworkHidePrompt;
		EventManager.OnSocialNetworkShowPrompt += HandleOnSocialNetworkShowPrompt;

		// The start-menu instance stops here, so it never reacts to round end, restart or the
		// end-round menu; OnDisable mirrors this so each removal matches an addition.
		if ( isOnStartMenu ) {
			return;
		}
		EventManager.OnEndRound += HandleOnEndRound;
		EventManager.OnRestartRound += HandleOnRestartRound;
		EventManager.OnLuanchEndRoundMenu += HandleOnLuanchEndRoundMenu;
	}
	
	
	void OnDisable () {
		EventManager.OnPlayerLevelUp -= HandleOnPlayerLevelUp;
		
		EventManager.OnLuanchCharacterMenu -= HandleOnLuanchCharacterMenu;
		EventManager.OnCloseCharacterMenu -= HandleOnCloseCharacterMenu;
		
		EventManager.OnCloseEndRoundMenu -= HandleOnCloseEndRoundMenu;

		EventManager.OnCharacterMenuShowPrompt -= HandleOnCharacterMenuShowPrompt;
		EventManager.OnCharacterMenuClosePrompt -= HandleOnCharacterMenuClosePrompt;
		
		EventManager.OnSocialNetworkHidePrompt -= HandleOnSocialNetworkHidePrompt;
		EventManager.OnSocialNetworkShowPrompt -= HandleOnSocialNetworkShowPrompt;
		
		if ( isOnStartMenu ) {
			return;
		}		
		EventManager.OnEndRound -= HandleOnEndRound;
		EventManager.OnRestartRound -= HandleOnRestartRound;
		EventManager.OnLuanchEndRoundMenu -= HandleOnLuanchEndRoundMenu;
	}
	
	
	
	public Vector3 getEvdanorChestScreenPos () {
		// Projects through the Evdanor camera, not the main one, so the result is in that camera's
		// screen pixels.
		Vector3 screenPosition = evdanorCameraRef.WorldToScreenPoint(evdanorLevelUpEffectPosRef.transform.position);
		return screenPosition;
	}
	
	
/****** event handlers *****/
    
	void HandleOnSocialNetworkShowPrompt(){
		hideElements(true);
	}
	
	void HandleOnSocialNetworkHidePrompt(){
		hideElements(false);
	}
	
	void HandleOnRestartRound(){
		// Cancels a pending delayed reveal so the model does not reappear after the restart.
		StopCoroutine("showDelay");
		hideElements(true);
		playIntro = false;
	}
	
	void HandleOnCloseEndRoundMenu () {
		hideElements(true);
	}
	
	void HandleOnLuanchEndRoundMenu () {
		// Reads endRoundMenuController.instance, so that instance must exist when the end-round
		// menu opens.
		if ( endRoundMenuController.instance.animateDistanceCounter == false ) {
			hideElements(false);
			return;
		}
		//if animate distance counter is true then wait briefly before showing evdanor
		hideElements(true);
		// Stopping first keeps only one delay running if the menu opens again within 0.1 s.
		StopCoroutine("showDelay");
		StartCoroutine("showDelay");
	}
	
	void HandleOnCloseCharacterMenu () {
		if ( isOnStartMenu ) {
			hideElements(true);
			return;
		}
		// A showing queue prompt hides the model; otherwise its visibility is left as it was and
		// only its facing, anchor and intro flag change.
		if ( itemUnlocksManager.instance.isShowingQueuePrompt() ) {
			hideElements(true);
		}
		showingAsOverview = true;
		// An x scale of -1 mirrors the model at the overview anchor; launching the character menu
		// sets it back to 1.
		EvdanorModel.transform.localScale = new Vector3(-1, 1, 1);
		positionToMenu(overviewMenuPointRef);
		playIntro = false;
	}
	
	
	void HandleOnLuanchCharacterMenu () {
		EvdanorModel.transform.localScale = new Vector3(1, 1, 1);
		StopCoroutine("showDelay"); //incase the evdanor overview is playing
		showingAsOverview = false;
		hideElements(false);
		positionToMenu (characterMenuPointRef);
	}
	
	void HandleOnCharacterMenuClosePrompt () {
		hideElements(false);
	}
	
	void HandleOnCharacterMenuShowPrompt () {
		hideElements(true);
	}
	
	void HandleOnEndRound () {
		EvdanorModel.transform.localScale = new Vector3(-1, 1, 1);
		positionToMenu (overviewMenuPointRef);
	}


	IEnumerator showDelay () {
		// Waits 0.1 s through gameController's helper, then reveals the model and plays the intro
		// at the overview anchor.
		yield return StartCoroutine(gameController.instance.WaitForRTSeconds(0.1f));
		playIntro = true;
		showingAsOverview = true;
		hideElements(false);
		beginBehaviourIntro();
		positionToMenu (overviewMenuPointRef);
	}
	
	void HandleOnPlayerLevelUp (int val) {
		positionToMenu (characterMenuPointRef);
		
		// Skips Play when already in LevelUp, so repeated level-up events do not restart the
		// animation.
		if (theAnimator.GetCurrentAnimatorStateInfo(0).nameHash != levelUp)
		{
			theAnimator.Play(levelUp);
		}
	}
	
/****** end event handlers *****/	
	
	
	// Update is called once per frame
	void Update () {
		 
		
		if (processCurrentBehaviourMethod != null)
			processCurrentBehaviourMethod();
		
	}
	
	// Play default idle animation
	protected virtual void playRandomIdleClip()
	{
		theAnimator.Play(idleA);
	}
	
	// Call when becoming an idle animation
	private void beginBehaviourIdle()
	{
		// Switches only once, so the idle clip starts a single time rather than on every call.
		if(processCurrentBehaviourMethod != processIdleBehaviour)
		{
			processCurrentBehaviourMethod = processIdleBehaviour;
			playRandomIdleClip();
		}
	}
	
	// Return as is because the process behaviour remains in idle behaviour
	private void processIdleBehaviour(){
	}
	
	// use for introduction behaviour as evdanor's first impression
	private void beginBehaviourIntro()
	{
		theAnimator.Play(Intro);
	}
	
	// use when player tap button
	private void beginBehaviourTap()
	{
		// The tap sound plays only when entering the tap state, but Play restarts the animation on
		// every tap.
		if(theAnimator.GetCurrentAnimatorStateInfo(0).nameHash != tap)
		{
			gameController.instance.PlayOneShotAtPoint(Audio_TapEvdanor, Camera.main.transform.position, 1.0f);
		}
		theAnimator.Play(tap);
	}
	
	public bool isPlayingLevelUp () {
	    if (theAnimator.GetCurrentAnimatorStateInfo(0).nameHash == levelUp) 
	    {
	    	return true;
	    }
		return false;
	}
		
	
	//positioning
	private void positionToMenu(GameObject obj)
	{
		// Converting to viewport and back through the same camera yields the anchor's own world
		// position, so the model lands on the anchor.
		Vector3 viewportPos = evdanorCameraRef.WorldToViewportPoint(obj.transform.position);		
		Vector3 worldPos = evdanorCameraRef.ViewportToWorldPoint(viewportPos);
		
		EvdanorModel.transform.position = worldPos;
		
	}	
	
	private void hideElements (bool hide) {
		// This check overrides a show request, so a caller passing false may still end up hidden.
		if ( isOnStartMenu == false ) {
			if ( itemUnlocksManager.instance.isShowingQueuePrompt() == true ) {
				hide = true;
			}
		}
		
		evdanorCameraRef.enabled = !hide;
		EvdanorModel.SetActive(!hide);

	}
	
	/*****************************************/
	/**    button events                    **/
	/*****************************************/
	
	public void EventPressTapButton()
	{
		beginBehaviourTap();
	}
	
	
}
