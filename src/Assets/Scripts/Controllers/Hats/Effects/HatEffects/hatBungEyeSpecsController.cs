using UnityEngine;

public class hatBungEyeSpecsController : hatController {

	public UIButton TapFasterButtonPrefab;
	public UIButton TapSlowerButtonPrefab;

	UIButton TapFasterButton;
	UIButton TapSlowerButton;

	EZScreenPlacement screenPlacerFaster;
	EZScreenPlacement screenPlacerSlower;
	bool buttonEnabled;

	void Awake()
	{
		// Set in Awake so the multiplier is already in place when base.Start runs.
		hatStrengthMult = 0.0125f;
	}

	// Use this for initialization
	protected override void Start () {
		base.Start();

		// Both buttons are created per hat and hidden until the effect starts. The faster button
		// is shown from UpdateButtonPosition; the slower button's visibility follows the runner's
		// speed.
		TapFasterButton = (UIButton)Instantiate( TapFasterButtonPrefab );
		TapSlowerButton = (UIButton)Instantiate( TapSlowerButtonPrefab );

		TapFasterButton.AddInputDelegate( MyInputDelFaster );
		TapSlowerButton.AddInputDelegate( MyInputDelSlower );

		// Cache reference to camera to keep the auto lookups to a minimum
		Camera ezguiCamera = GameObject.FindWithTag("EzGUICamera").camera;

		// Cache reference to the placement component to keep the auto lookups to a minimum
		screenPlacerFaster = TapFasterButton.transform.GetComponent<EZScreenPlacement>();
		screenPlacerFaster.SetCamera(ezguiCamera);
		
		// Cache reference to the placement component to keep the auto lookups to a minimum
		screenPlacerSlower = TapSlowerButton.transform.GetComponent<EZScreenPlacement>();
		screenPlacerSlower.SetCamera(ezguiCamera);

		// Hide the object; it will be shown when the hat effect triggers.
		TapFasterButton.gameObject.SetActive(false);
		TapSlowerButton.gameObject.SetActive(false);

	}

	protected override void setupEventSubscriptions()
	{
		base.setupEventSubscriptions();
	}

	protected override void removeEventSubscriptions()
	{
		base.removeEventSubscriptions();
	}


	protected override void hatEffectFixedUpdate()
	{
		base.hatEffectFixedUpdate();

		// Buttons are only positioned once the intro has finished and the hat has a parent. Before
		// that, the runner's bones are not used.
		if (introModeComplete && transform.parent != null) // make sure hat is attached to runner to start
		{
			UpdateButtonPosition();
		}
	}


	protected override void hatEffectStart()
	{
		base.hatEffectStart();

		buttonEnabled = true;
		TapFasterButton.SetColor(Color.white);
		TapSlowerButton.SetColor(Color.white);
		// The faster button scales in; its colour is reset to white first for each effect start.
		AnimateScale.Do(TapFasterButton.gameObject, EZAnimation.ANIM_MODE.By, Vector3.zero, Vector2.one, EZAnimation.elasticOut, 0.8f, 0, null, null);
		updateIconsDisplay();
	}

	protected override void hatEffectEnd()
	{
		base.hatEffectEnd();
		buttonEnabled = false;
		removeTapUI();
	}

	void UpdateButtonPosition() {
		if (buttonEnabled) {

			if (!TapFasterButton.gameObject.activeSelf) {
				TapFasterButton.gameObject.SetActive(true);
				updateIconsDisplay();
			}
			
			// Set the 3D world position we'll convert to screen space
			// in this case we default to the runner's chest (if gamebit not present)
			Vector3 original_worldPosFaster = runnerCtrl.evdanorChestBone.transform.position;
			// The faster button sits 2.5 units above the chest with the itemAF parchment item and
			// 2 units otherwise. The slower button always sits 1.5 units below the chest.
			if (runnerController.activeParchmentItem == itemStashClass.itemStashType.itemAF) {
				original_worldPosFaster += Vector3.up * 2.5f; // default bubble Y placement above gamebit
			} else {
				original_worldPosFaster += Vector3.up * 2f; // default bubble Y placement above evdanor's head
			}
			Vector3 worldPosFaster = Camera.main.WorldToScreenPoint(original_worldPosFaster);


			Vector3 original_worldPosSlower = runnerCtrl.evdanorChestBone.transform.position;
			original_worldPosSlower += Vector3.up * -1.5f; // default bubble Y placement below evdanor's chest
			Vector3 worldPosSlower = Camera.main.WorldToScreenPoint(original_worldPosSlower);

			// Update the EZScreenPlacement to position it on - screen 
			if (screenPlacerFaster != null)
			{
				// Screen coordinates are truncated to whole pixels, with a fixed depth of 40.
				screenPlacerFaster.PositionOnScreen( (int)worldPosFaster.x, (int)worldPosFaster.y, 40 );
			}

			// Update the EZScreenPlacement to position it on - screen 
			if (screenPlacerSlower != null)
			{
				screenPlacerSlower.PositionOnScreen( (int)worldPosSlower.x, (int)worldPosSlower.y, 40 );
			}
		}
		else {
			// Both buttons are hidden together, keyed on the faster button's state only.
			if (TapFasterButton.gameObject.activeSelf) {
				// Hide the object; it will be shown when the hat effect triggers.
				TapFasterButton.gameObject.SetActive(false);
				TapSlowerButton.gameObject.SetActive(false);
			}
		}
	}
	
	

	void removeTapUI()
	{
		// The guard checks only the faster button; the slower button is torn down on the
		// assumption that it exists alongside it.
		if (TapFasterButton != null)
		{
			// Animations are stopped and input delegates removed before the sprites are deleted
			// and destroyed.
			EZAnimator.instance.Stop(TapFasterButton.gameObject);
			EZAnimator.instance.Stop(TapSlowerButton.gameObject);

			TapFasterButton.RemoveInputDelegate( MyInputDelFaster );
			TapSlowerButton.RemoveInputDelegate( MyInputDelSlower );
			
			((SpriteBase)TapFasterButton).Delete();
			((SpriteBase)TapSlowerButton).Delete();
			Destroy(TapFasterButton.gameObject);
			Destroy(TapSlowerButton.gameObject);

		}
	}
	
	/*
	 * Override to take care of custom events at the end of the hat's lifespan.
	 * Base function removes and destroys features common to all hats, so it should
	 * be called at the *end* of overriden functions.
	 */
	public override void DestroyObject() {
		// Hat-specific UI is removed before base.DestroyObject, following the rule in the comment
		// above.
		removeTapUI();
		base.DestroyObject();
	}

	
	// This is the generic EZGUI single delegate you would use to all sprites to listen to all
	//  the input events you care about
	private void MyInputDelFaster(ref POINTER_INFO ptr)
	{
		// A release, a release-off, or a tap each trigger the action.
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			EventTapFaster();
		}
	}
	
	private void MyInputDelSlower(ref POINTER_INFO ptr)
	{
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			EventTapSlower();
		}
	}

	public void EventTapSlower() {
		// Only slowing costs hat strength, 0.3 per tap; speeding up leaves strength unchanged.
		runnerCtrl.slow( -1.5f );
		modifyStrength(-0.3f);
		runnerCtrl.queSFX( runnerController.soundTypes.slowDown, runnerCtrl.evdanorHeadBone.transform.position,1.0f );
		updateIconsDisplay();

	}

	public void EventTapFaster() {
		runnerCtrl.speedUp( 1.5f );
		runnerCtrl.queSFX( runnerController.soundTypes.speedUp, runnerCtrl.evdanorHeadBone.transform.position,1.0f );
		updateIconsDisplay();
	}

	public void updateIconsDisplay() {
		// The slower button is shown only while speed is above 5; at exactly 5 it is hidden. This
		// runs after every tap so the button follows the new speed.
		if (runnerCtrl.speed <= 5f) {
			if (TapSlowerButton.gameObject.activeSelf) {
				TapSlowerButton.gameObject.SetActive(false);
			}
		}
		else {
			if (!TapSlowerButton.gameObject.activeSelf) {
				TapSlowerButton.gameObject.SetActive(true);
			}
		}
	}
}
