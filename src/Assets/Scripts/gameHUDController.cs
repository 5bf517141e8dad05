using UnityEngine;
using System.Collections;

public class gameHUDController : MonoBehaviour {

	// Blatent singleton
	public static gameHUDController instance;

	//item / misc UI references
	public SpriteManager GameHudSpriteManager;
	public UIButton uiPauseButton;
	public UIButton UITouchHitArea;
	public static float touchAreaDuration;
	public GameObject distanceTextHolder;
	public SpriteText DistanceReadingTxt;
	public SpriteText DistanceReadingLabelTxt;
	public static bool showDistanceDisplay = true;
	public UIProgressBar madnessLevelBar;
	public UIButton madnessModeFlashEffect;
	public GameObject madnessLevelHolder;
	public UIButton madnessLevelStroke;
	public UIButton madnessLevelBrain;
	public UIButton madnessLevelPoison;
	public UIButton VultureSkillDisableGraphic;
	public UIButton VultureSkillDisableChild;	
	public GameObject activeItemsHolder;
	public UIButton activeCharmIndicator;
	public UIButton activeHatIndicator;
	public UIButton activeParchmentIndicator;
	public SpriteText HatStatusText;
	private UIButton activeCharmIconInst;
	private UIButton activeHatIconInst;
	private UIButton activeParchmentIconInst;
	private bool activeCharmIconDisabled = false;
	private bool activeParchmentIconDisabled = false;
	private bool activeHatIconDisabled = false;

	public itemStashClass itemStashPrefab;
	public UIButton ThumbTapHintRef;
	public SpriteText ThumbTapHintTextARef;
	
	// skill animation references
	private EZAnimation vultureEffectANimScale;
	
	// skill animation references
	private EZAnimation madnessEffectANim;
	private EZAnimation madnessEffectANimScale;
	private Vector3 MadnessEffectDefaultScale;

	//menu btn animation references
	private EventManager eventManagerRef;
	private bool hasStarted = false;
	private EZAnimation skillSelectAnim;
	private Vector3 backBtnStartPos;
	private Vector3 activeItemsHatStartPos;
	private Vector3 activeItemsParchStartPos;
	private Vector3 activeItemsCharmStartPos;
	private float arrowOffScreen = 25f;
	private float posYStep = 15f;
	private miniMapController miniMapCtrl;
	
	void Start () {
		instance = this;
	
		if( miniMapCtrl == null ){
			miniMapCtrl = miniMapController.instance;
		}
		backBtnStartPos = uiPauseButton.transform.localPosition;
		activeItemsHatStartPos = activeHatIndicator.transform.localPosition;
		activeItemsParchStartPos = activeParchmentIndicator.transform.localPosition; 
		activeItemsCharmStartPos = activeCharmIndicator.transform.localPosition;

		addToSpriteManager();
		
		hideThumbHint();

		EventManager.OnDistanceTravel += OnDistanceTravelGameHUD;
		EventManager.OnPlayerMadnessLevelChange += OnPlayerMadnessLevelChangeGameHud;
		EventManager.OnEnterMadnessMode += OnEnterMadnessModeGameHud;
		EventManager.OnExitMadnessMode += OnExitMadnessModeGameHud;
		
		EventManager.OnEndRound += OnEndRoundGameHud;
		EventManager.OnPlayerDie += OnPlayerDieGameHud;
		EventManager.OnRestartRound += OnRestartRoundGameHud;
		EventManager.OnPauseRound += OnPauseRoundGameHud;
		EventManager.OnUnPauseRound += OnUnPauseRoundGameHud;
		EventManager.OnSkillRenderedInactive += OnSkillRenderedInactiveHud;
		EventManager.OnSkillRenderedActive += OnSkillRenderedActiveHud;

		EventManager.OnUseLifeContinue += OnUseLifeContinueHud;
		EventManager.OnRoundIntroComplete += OnRoundIntroCompleteHud;
		

		OnDistanceTravelGameHUD( 0f );
		OnPlayerMadnessLevelChangeGameHud( 0f, 1f );

		eventManagerRef = GameObject.Find( "EventManager" ).GetComponent<EventManager>();
		UITouchHitArea.AddInputDelegate (TouchHitDelegate);
		
		// we don't start with a skill so hide the vulture diassble graphic.
		VultureSkillDisableGraphic.controlIsEnabled = false;
		VultureSkillDisableGraphic.Hide (true);
		
		VultureSkillDisableChild.controlIsEnabled = false;
		VultureSkillDisableChild.Hide (true);
		
		// make sure out madness screen flash effect is off to start.
		madnessLevelPoison.Hide( true );
		madnessModeFlashEffect.Hide( true );
		
		float difRatio = 1.5f; // our we make many other assumptions about the portrat vs landscape ratio all over the place, this is just a guesstimate we are pillarboxing the effect visually, also assuming the re is no reason we would need to support it on a tablet
		float currentRatio = (float)Screen.width / (float)Screen.height;
		float newXscale = currentRatio / difRatio;
		
		madnessModeFlashEffect.transform.localScale = new Vector3( newXscale, 1f, 1f );
		MadnessEffectDefaultScale = madnessModeFlashEffect.transform.localScale;
		

		updateMadnessBar();
		updateActiveItemsDisplay();
		
		hasStarted = true;

		resetMenuANimations();
	}

	void OnEnable(){
		// push to standack
		EventManager.OnAndroidSystemBack += HandleOnAndroidSystemBack;
		
		if( hasStarted ){
			//update bar and filledness
			updateMadnessBar();
			
			OnDistanceTravelGameHUD( runnerController.distanceTravelled );

			// hit each btn and animate out, once done hit the id callback
			resetMenuANimations();
			startFutureMenuAnimations();
			
			if( itemQuePromptCycle.interuptForTutorialMode ){
				itemQuePromptCycle.interuptForTutorialMode = false;
				tutorialStageManager.instance.setActiveSubStage( 3 );
				return;
			}
		}
	}

	void OnDisable(){
		EventManager.OnAndroidSystemBack -= HandleOnAndroidSystemBack;
	}
	
	// make the card appear with a flip and card flyin 
	public void showThumbHint(){
		if( roundController.isTutorial || roundController.ongoingRunCount >= 7 ){
			// nothing
			return;
		}
			
		ThumbTapHintRef.gameObject.SetActive( true );
		ThumbTapHintRef.Hide( false);
		ThumbTapHintTextARef.gameObject.SetActive( true );
		ThumbTapHintTextARef.Hide( false );

		float alphaMax = 1f;
		float animTime = 0.4f;
		float delay = 0;

		EZAnimator.instance.Stop( ThumbTapHintRef );
		EZAnimator.instance.Stop( ThumbTapHintTextARef );

		FadeSpriteAlpha.Do(ThumbTapHintRef, EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1, 0), new Color(1,1,1, alphaMax*.4f), EZAnimation.sinusInOut, animTime, delay);
		FadeTextAlpha.Do(ThumbTapHintTextARef, EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1, 0), new Color(1,1,1, alphaMax*.8f), EZAnimation.sinusInOut, animTime, delay);

		FadeSpriteAlpha.Do(ThumbTapHintRef, EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1, alphaMax*.4f), new Color(1,1,1, 0), EZAnimation.sinusInOut, animTime, delay+12f);
		FadeTextAlpha.Do(ThumbTapHintTextARef, EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1, alphaMax*.8f), new Color(1,1,1, 0), EZAnimation.sinusInOut, animTime, delay+12f);
	}

	// hide thumb all way
	public void hideThumbHint(){
		StopCoroutine( "showHintDelay" );
		EZAnimator.instance.Stop( ThumbTapHintRef );
		EZAnimator.instance.Stop( ThumbTapHintTextARef );

		ThumbTapHintRef.Hide( true);
		ThumbTapHintRef.gameObject.SetActive( false );
		ThumbTapHintTextARef.gameObject.SetActive( false );
		ThumbTapHintTextARef.Hide( true );
	}

	private void HandleOnAndroidSystemBack(){
		// hit pause button 
		// we should be locked out of it if the menu don't allow it to pause
		// no clue as to the screen state, it may be in a menu when this btn is pressed so each addional menu would need a close case composition with this btn press event.
		if( gameObject.activeInHierarchy && uiPauseButton.controlIsEnabled ){
			if( Time.timeScale <= 0 ){ return; } // already paused, has our last menu artifact so just return

			// had to delay this to wait for the menu to close since we are only unpausing an ora after the menu starts its close sequence
			StartCoroutine( "delayresume" );
		}
	}

	private IEnumerator delayresume(){
		yield return new WaitForEndOfFrame();
		EzGUIMenuController.instance.eventManagerRef.DispatchOnPauseRound();
		gameController.instance.changeActiveMenu(gameController.menuTypes.pauseMenu);
	}
	
	// use this to animate item buttons into place then unhide them via this logic
	private void setupMenuAnimations(){
		EZAnimator.instance.Stop( uiPauseButton.gameObject );
		
		// show pause btn
		Vector3 end = backBtnStartPos;    //targets
		Vector3 start = backBtnStartPos + Vector3.right*arrowOffScreen;
		uiPauseButton.transform.localPosition = start;  // snap to position
		AnimatePosition.Do( uiPauseButton.gameObject, EZAnimation.ANIM_MODE.FromTo, start, end, EZAnimation.spring, 0.5f );
		
		// animated out active items display
		animateItemActivationText();
	}
	
	private void startFutureMenuAnimations(){
		EZAnimator.instance.Stop( uiPauseButton.gameObject );
		
		// show pause btn
		Vector3 end = backBtnStartPos;    //targets
		Vector3 start = backBtnStartPos + Vector3.right*arrowOffScreen;
		uiPauseButton.transform.position = start;  // snap to position
		AnimatePosition.Do( uiPauseButton.gameObject, EZAnimation.ANIM_MODE.FromTo, start, end, EZAnimation.spring, 0.5f );
	}
	
	//if removed by a evdanor we need to display some text that tells us why the hat is no longer on our head.
	public void showHatFallingOffText(){
		HatStatusText.transform.localScale = Vector3.one;
		HatStatusText.SetColor( Color.white );
		HatStatusText.Text = "Hat Fell Off";
		activeHatIndicator.Hide( true ); 
		
		if( activeHatIconInst != null ){
			activeHatIconInst.Hide( true );
		}
		HatStatusText.gameObject.SetActive( true );
		HatStatusText.Hide( false );
		HatStatusText.transform.localPosition = new Vector3( -33f, HatStatusText.transform.localPosition.y, HatStatusText.transform.localPosition.z );
		FadeTextAlpha.Do( HatStatusText, EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1, 1), new Color(1,1,1, 0), EZAnimation.linear, 0.2f, 5f );
		StartCoroutine( "hidehatSlotByDelay" );
	}
	
	private IEnumerator hidehatSlotByDelay(){
		yield return new WaitForSeconds( 5.5f );
		hideItemEffectIcon( itemStashClass.itemGroup.hat );
	}
	
	public void animateItemActivationText(){
		updateActiveItemsDisplay();
		
		HatStatusText.Hide( true );
		activeParchmentIndicator.spriteText.Hide( true );
		activeCharmIndicator.spriteText.Hide( true );
		HatStatusText.SetColor( Color.white );
		activeParchmentIndicator.spriteText.SetColor( Color.white );
		activeCharmIndicator.spriteText.SetColor( Color.white );
		
		
		HatStatusText.transform.localScale = Vector3.zero;
		activeCharmIndicator.spriteText.transform.localScale = Vector3.zero;
		activeParchmentIndicator.spriteText.transform.localScale = Vector3.zero;
		HatStatusText.transform.localPosition = new Vector3( -48f, HatStatusText.transform.localPosition.y, HatStatusText.transform.localPosition.z );
		activeParchmentIndicator.spriteText.transform.localPosition = new Vector3( -53f, activeParchmentIndicator.spriteText.transform.localPosition.y, activeParchmentIndicator.spriteText.transform.localPosition.z );
		float fixXoffset = activeCharmIndicator.spriteText.transform.localPosition.x == 0 ? -53f : activeCharmIndicator.spriteText.transform.localPosition.x;
		activeCharmIndicator.spriteText.transform.localPosition = new Vector3(fixXoffset, activeCharmIndicator.spriteText.transform.localPosition.y, activeCharmIndicator.spriteText.transform.localPosition.z );
		
		// calculate the postion of everything
		float hatDelay = 0;
		float parchmentDelay = 0;
		float enterDelay = 0.4f;
		float labelTxtDelay = 0.65f;
		float disappearDelay = 2f;
		float waitlabelTxtAfterDelay = 0.4f;
		
		if( runnerController.activeHatItem != itemStashClass.itemStashType.none && !activeHatIconDisabled ){
			HatStatusText.Text = "Hat Equipped";
			
			// hat
			Vector3 end = new Vector3( activeItemsHatStartPos.x, activeHatIndicator.transform.localPosition.y, activeItemsHatStartPos.z );
			Vector3 start = end + Vector3.right*arrowOffScreen;
			AnimatePosition.Do( activeHatIndicator.gameObject, EZAnimation.ANIM_MODE.FromTo, start, end, EZAnimation.spring, 0.5f, 0.3f );
			
			HatStatusText.Hide( false );
			AnimateScale.Do( HatStatusText.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one*0.2f, new Vector3(1f,1f), EZAnimation.spring, enterDelay, labelTxtDelay + waitlabelTxtAfterDelay);
			FadeTextAlpha.Do( HatStatusText, EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1, 1), new Color(1,1,1, 0), EZAnimation.linear, 0.2f, enterDelay + labelTxtDelay + disappearDelay); 
			
			hatDelay = 0.3f;
		}

		if( runnerController.activeParchmentItem != itemStashClass.itemStashType.none && !activeParchmentIconDisabled ){
			Vector3 end = new Vector3( activeItemsParchStartPos.x, activeParchmentIndicator.transform.localPosition.y, activeItemsParchStartPos.z );
			Vector3 start = end + Vector3.right*arrowOffScreen;
			AnimatePosition.Do( activeParchmentIndicator.gameObject, EZAnimation.ANIM_MODE.FromTo, start, end, EZAnimation.spring, 0.5f, 0.3f + hatDelay );
			
			activeParchmentIndicator.spriteText.Hide( false );

			parchmentDelay = 0.3f;
			AnimateScale.Do( activeParchmentIndicator.spriteText.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one*0.2f, new Vector3(1f,1f), EZAnimation.spring, enterDelay, labelTxtDelay + hatDelay + waitlabelTxtAfterDelay);
			FadeTextAlpha.Do( activeParchmentIndicator.spriteText, EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1, 1), new Color(1,1,1, 0), EZAnimation.linear, 0.2f, enterDelay + labelTxtDelay + hatDelay + disappearDelay);
		}
		
		if( runnerController.activeCharmItem != itemStashClass.itemStashType.none && !activeCharmIconDisabled ){
			// charm
			float charmDelay = labelTxtDelay + hatDelay + parchmentDelay;
			Vector3 end = new Vector3( activeItemsCharmStartPos.x, activeCharmIndicator.transform.localPosition.y, activeItemsCharmStartPos.z );
			Vector3 start = end + Vector3.right*arrowOffScreen;
			AnimatePosition.Do( activeCharmIndicator.gameObject, EZAnimation.ANIM_MODE.FromTo, start, end, EZAnimation.spring, 0.5f, charmDelay );

			activeCharmIndicator.spriteText.Hide( false );

			AnimateScale.Do( activeCharmIndicator.spriteText.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one*0.2f, new Vector3(1f,1f), EZAnimation.spring, enterDelay, charmDelay + waitlabelTxtAfterDelay);
			FadeTextAlpha.Do( activeCharmIndicator.spriteText, EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1, 1), new Color(1,1,1, 0), EZAnimation.linear, 0.2f, enterDelay + charmDelay + disappearDelay);
		}
	}
	
	public void resetMenuANimations(){
		// hide back pause btn button / pause
		uiPauseButton.transform.localPosition = backBtnStartPos + Vector3.right*arrowOffScreen;  // move away a bit	
		// hide items
		// not our state, dont do this
		if( roundController.runningLevelIntro ){  // hide the status that are could be displayed as we contruct.
			Vector3 end = new Vector3( activeItemsHatStartPos.x, activeHatIndicator.transform.localPosition.y, activeItemsHatStartPos.z );
			activeHatIndicator.transform.localPosition = end + Vector3.right*arrowOffScreen;
			
			end = new Vector3( activeItemsParchStartPos.x, activeParchmentIndicator.transform.localPosition.y, activeItemsParchStartPos.z );
			activeParchmentIndicator.transform.localPosition = end + Vector3.right*arrowOffScreen;
			
			end = new Vector3( activeItemsCharmStartPos.x, activeCharmIndicator.transform.localPosition.y, activeItemsCharmStartPos.z );
			activeCharmIndicator.transform.localPosition = end + Vector3.right*arrowOffScreen;
		}

		activeCharmIndicator.spriteText.Hide( true );
		HatStatusText.Hide( true );
		activeParchmentIndicator.spriteText.Hide( true );  
	}
	
	// add in code in to manage the 
	public void addToSpriteManager(){
		if( GameHudSpriteManager != null ){
			GameHudSpriteManager.AddSprite( uiPauseButton.gameObject );
			
			GameHudSpriteManager.AddSprite( madnessModeFlashEffect );
			GameHudSpriteManager.AddSprite( madnessLevelBar );
			GameHudSpriteManager.AddSprite( madnessLevelBrain );
			GameHudSpriteManager.AddSprite( madnessLevelPoison );
			GameHudSpriteManager.AddSprite( madnessLevelStroke );
			
			GameHudSpriteManager.AddSprite( VultureSkillDisableChild );
			GameHudSpriteManager.AddSprite( VultureSkillDisableGraphic );
			
			GameHudSpriteManager.AddSprite( activeCharmIndicator );
			GameHudSpriteManager.AddSprite( activeParchmentIndicator );
			GameHudSpriteManager.AddSprite( activeHatIndicator );		
		}
	}
	
	
	
	/////////////////////////////////////////
	/////// items / skills /////////
	/////////////////////////////////////////
	
	// give code the ability to animate all items in affect;
	public UIButton collectItemEffectIcon( itemStashClass.itemGroup groupicon ){
		UIButton btnItem = null;
		
		switch( groupicon ){
		case itemStashClass.itemGroup.charm:
			btnItem = activeCharmIndicator;
			break;
		case itemStashClass.itemGroup.hat:
			btnItem = activeHatIndicator;
			break;
		case itemStashClass.itemGroup.parchment:
			btnItem = activeParchmentIndicator;
			break;
		default:
			// return a blank button instance
			break;
		}

		return btnItem;
	}

	public UIButton collectHatItemEffectChildIcon(){
		return activeHatIconInst;
	}

	private void updateActiveItemsDisplay(){
		if( roundController.isTutorial ){
			activeCharmIndicator.Hide( true );
			activeParchmentIndicator.Hide( true );
			activeHatIndicator.Hide( true );

			return;
		}

		float posY = 0;
		float iconScale = 0.24f;
		
		float iconPosX = -20f;
		float iconPosY = 1f;

		// reset gui to max size so it coul dbe subtly scaled down;
		activeCharmIndicator.transform.localScale = Vector3.one;
		activeParchmentIndicator.transform.localScale = Vector3.one;
		activeHatIndicator.transform.localScale = Vector3.one;


		if( runnerController.activeHatItem != itemStashClass.itemStashType.none && !activeHatIconDisabled){
			bool isEvdanorHat = false;
			// see if the hat is floating away as a evdanor, if so create a dummy slot
			if( runnerController.instance != null && runnerController.instance.pazzosHatInst == null ){  // nopt always updating?
				isEvdanorHat = true;
			}


			// hat
			if( GameHudSpriteManager.gameObject.activeInHierarchy ){
				activeHatIndicator.Hide( false );
			}
			activeHatIndicator.transform.localPosition = new Vector3( activeHatIndicator.transform.localPosition.x, posY, 0 );
			posY -= posYStep;

			// ready display
			// destory old tmp inst, and make a new one
			if( activeHatIconInst != null ){
				activeHatIconInst.Delete();
				Destroy( activeHatIconInst.gameObject );
			}

			if( !isEvdanorHat ){
				UIButton itemIconPrefab = itemStashPrefab.collectItemIcon( runnerController.activeHatItem );

				GameObject scopeObj = (GameObject)Instantiate( itemIconPrefab.gameObject );
				activeHatIconInst = scopeObj.GetComponent<UIButton>();

				activeHatIconInst.transform.parent = activeHatIndicator.transform;
				activeHatIconInst.transform.localPosition = new Vector3(iconPosX, iconPosY, -1f);
				activeHatIconInst.SetSize( activeHatIconInst.width*iconScale, activeHatIconInst.height*iconScale );		
			}else{
				activeHatIndicator.Hide( true );
				if( activeHatIconInst != null ){
					activeHatIconInst.Hide( true );
				}
			}
			
			// element order matters due to transparency blending
			// create element representation
			if( runnerController.instance != null && runnerController.instance.pazzosHatInst != null ){
				runnerController.instance.pazzosHatInst.updateSubElements();
			}
		}else{
			activeHatIndicator.Hide( true );
			if( activeHatIconInst != null ){
				activeHatIconInst.Hide( true );
			}
		}
		
		if( runnerController.activeParchmentItem != itemStashClass.itemStashType.none && !activeParchmentIconDisabled ){
			bool isDefaultParchment = false;
			// see if the hat is floating away as a evdanor, if so create a dummy slot
			if( runnerController.instance != null && runnerController.instance.activeParchmentInst == null ){  // nopt always updating?
				isDefaultParchment = true;
			}

			if( GameHudSpriteManager.gameObject.activeInHierarchy ){
				activeParchmentIndicator.Hide( false );
				activeParchmentIndicator.spriteText.Hide( false );
			}
			
			// parchment
			activeParchmentIndicator.transform.localPosition = new Vector3( activeParchmentIndicator.transform.localPosition.x, posY, 0 );  // only place in this updater that the y position is shifted
			posY -= posYStep;
			
			// ready display
			// destory old tmp inst, and make a new one
			if( activeParchmentIconInst != null ){
				activeParchmentIconInst.Delete();
				Destroy( activeParchmentIconInst.gameObject );
			}
			
			if( !isDefaultParchment ){
				itemStashClass.itemStashType parchmentType = runnerController.instance != null && runnerController.instance.activeParchmentInst != null ? runnerController.instance.activeParchmentInst.itemType : runnerController.activeParchmentItem;
				
				UIButton itemIconPrefab = itemStashPrefab.collectItemIcon ( parchmentType );

				GameObject scopeObj = (GameObject)Instantiate( itemIconPrefab.gameObject );
				activeParchmentIconInst = scopeObj.GetComponent<UIButton>();

				activeParchmentIconInst.transform.parent = activeParchmentIndicator.transform;
				activeParchmentIconInst.transform.localPosition = new Vector3(iconPosX, iconPosY, -1f);
				activeParchmentIconInst.SetSize( activeParchmentIconInst.width*iconScale, activeParchmentIconInst.height*iconScale );
			}else{
				activeParchmentIndicator.Hide( true );
				activeParchmentIndicator.spriteText.Hide( true );
				if( activeParchmentIconInst != null ){
					activeParchmentIconInst.Hide( true );
				}
			}
			
			// element order matters due to transparency blending
			if( runnerController.instance != null && runnerController.instance.activeParchmentInst != null ){
				runnerController.instance.activeParchmentInst.updateSubElements();
			}
		}else{
			activeParchmentIndicator.Hide( true );
			activeParchmentIndicator.spriteText.Hide( true ); 
			if( activeParchmentIconInst != null ){
				activeParchmentIconInst.Hide( true );
			}
		}
		
		if( runnerController.activeCharmItem != itemStashClass.itemStashType.none && !activeCharmIconDisabled){
			bool isDefaultCharm = false;
			// see if the hat is floating away as a evdanor, if so create a dummy slot
			if( runnerController.instance != null && runnerController.instance.activeCharmInst == null ){  // nopt always updating?
				isDefaultCharm = true;
			}

			if( GameHudSpriteManager.gameObject.activeInHierarchy ){
				activeCharmIndicator.Hide( false );
				activeCharmIndicator.spriteText.Hide( false );
			}
			
			// charm
			activeCharmIndicator.transform.localPosition = new Vector3( activeCharmIndicator.transform.localPosition.x, posY, 0);
			
			// ready display
			// destory old tmp inst, and make a new one
			if( activeCharmIconInst != null ){
				activeCharmIconInst.Delete();
				Destroy( activeCharmIconInst.gameObject );
			}
			
			if( !isDefaultCharm ){
				UIButton itemIconPrefab = itemStashPrefab.collectItemIcon( runnerController.activeCharmItem );

				GameObject scopeObj = (GameObject)Instantiate( itemIconPrefab.gameObject );
				activeCharmIconInst = scopeObj.GetComponent<UIButton>();

				activeCharmIconInst.transform.parent = activeCharmIndicator.transform;
				activeCharmIconInst.transform.localPosition = new Vector3(iconPosX, iconPosY, -1f);
				activeCharmIconInst.SetSize( activeCharmIconInst.width*iconScale, activeCharmIconInst.height*iconScale );
			}else{
				activeCharmIndicator.Hide( true );
				activeCharmIndicator.spriteText.Hide( true ); 
				if( activeCharmIconInst != null ){
					activeCharmIconInst.Hide( true );
				}
			}
			
			// element order matters due to transparency blending
			if( runnerController.instance != null && runnerController.instance.activeCharmInst != null ){
				runnerController.instance.activeCharmInst.updateSubElements();
			}
		}else{
			activeCharmIndicator.Hide( true );
			activeCharmIndicator.spriteText.Hide( true ); 
			if( activeCharmIconInst != null ){
				activeCharmIconInst.Hide( true );
			}
		}
	}
	
	// used to hide an item 
	private void hideChildren( bool hide, GameObject parent ){
		foreach (Transform child in parent.transform)
		{
			UIButton tmp = child.GetComponent<UIButton>();
			if( tmp != null ){
				// hide any ui button elements
				tmp.Hide( hide );
			}

			if( child.childCount > 0){
				hideChildren( hide, child.gameObject );
			}
		}
	}

	// use this to pull an item and have it be programatically hidden for the rest of the round
	public void hideItemEffectIcon( itemStashClass.itemGroup groupTyp ){
		switch( groupTyp ){
		case itemStashClass.itemGroup.charm:
			activeCharmIconDisabled = true;
			activeCharmIndicator.Hide( true );
			// deep down we assume the HUD is setup but i am seeing null here becasue the stage was setup without a init pass on start.
			if( activeCharmIconInst != null ){
				activeCharmIconInst.Hide( true );
			}
			break;
		case itemStashClass.itemGroup.hat:
			activeHatIconDisabled = true;
			activeHatIndicator.Hide( true );
			// deep down we assume the HUD is setup but i am seeing null here becasue the stage was setup without a init pass on start.
			if( activeHatIconInst != null ){
				activeHatIconInst.Hide( true ); // will cover most things
				hideChildren( true, activeHatIconInst.gameObject ); // bandaid to hide all child items properly, remove if traverse methdo is removed.
			}
			break;
		case itemStashClass.itemGroup.parchment:
			activeParchmentIconDisabled = true;
			activeParchmentIndicator.Hide( true );
			// deep down we assume the HUD is setup but i am seeing null here becasue the stage was setup without a init pass on start.
			if( activeParchmentIconInst != null ){
				activeParchmentIconInst.Hide( true );
			}
			break;
		}

		updateActiveItemsDisplay();  // relayout the gui if needed
	}

	// reverse the hidden state
	public void showItemEffectIcon( itemStashClass.itemGroup groupTyp ){
		switch( groupTyp ){
		case itemStashClass.itemGroup.charm:
			activeCharmIconDisabled = false;
			activeCharmIndicator.Hide( false );
			// deep down we assume the HUD is setup but i am seeing null here becasue the stage was setup without a init pass on start.
			if( activeCharmIconInst != null ){
				activeCharmIconInst.Hide( false );
			}
			break;
		case itemStashClass.itemGroup.hat:
			activeHatIconDisabled = false;
			activeHatIndicator.Hide( false );
			// deep down we assume the HUD is setup but i am seeing null here becasue the stage was setup without a init pass on start.
			if( activeHatIconInst != null ){
				activeHatIconInst.Hide( true ); // will cover most things
				hideChildren( true, activeHatIconInst.gameObject ); // bandaid to hide all child items properly, remove if traverse methdo is removed.
			}
			break;
		case itemStashClass.itemGroup.parchment:
			activeParchmentIconDisabled = false;;
			activeParchmentIndicator.Hide( false );
			// deep down we assume the HUD is setup but i am seeing null here becasue the stage was setup without a init pass on start.
			if( activeParchmentIconInst != null ){
				activeParchmentIconInst.Hide( false );
			}
			break;
		}
		
		updateActiveItemsDisplay();  // relayout the gui if needed
	}
	
	//////////////////////////////////
	////// misc core code //////////
	//////////////////////////////////

	private void ShowAutoSkillBtn(){
	}

	private void autoSkillFadeComplete( EZAnimation anim ){
	}
	
    //Handles input for our touch hit area
    private void TouchHitDelegate(ref POINTER_INFO ptr)
    {
		//touch hit area touch up / tap / release off / move off
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE
			||  ptr.evt == POINTER_INFO.INPUT_EVENT.TAP
			||  ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF
			||  ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF
			){
			
			touchAreaDuration = 0;  // reset duration so the delay acitvation is reset
			eventManagerRef.DispatchOnTouchEndHitArea();
		}
  	}
	
	
	/////////////////////////////////////////
	///////// madness level bar ///////
	/////////////////////////////////////////
	
	public void updateMadnessBar(){
		if( madnessLevelBar != null ){
			if( !roundController.isMadnessModeEnabled ){
				madnessLevelBar.Hide( true );
				madnessModeFlashEffect.Hide( true );
				madnessLevelStroke.Hide( true );
				madnessLevelBrain.Hide( true );
				madnessLevelPoison.Hide( true );
			}else{
				madnessLevelBar.Hide( false );
				if( !roundController.inMadnessModeCooldown ){   // don't hammer out the flash when the round player died
					madnessModeFlashEffect.Hide( true );  // stop mad flash
				}
				madnessLevelStroke.Hide( false );
				madnessLevelBrain.Hide( false );
				if( runnerController.instance != null && runnerController.instance.isPlayerPoisoned() ){
					if( madnessLevelPoison.IsHidden() ){
						madnessLevelPoison.Hide( false );
					}
				}else{
					madnessLevelPoison.Hide( true );
				}
			}	
		}				
	}

	//////////////////seconday zone handling
	// master on / off
	public void hideGameHUD( bool hide ){
		GameHudSpriteManager.gameObject.SetActive( !hide );
		GameHudSpriteManager.enabled = !hide;
		if( !roundController.isTutorial ){
			showDistanceDisplay = !hide;
		}
		OnDistanceTravelGameHUD( 0 );
		uiPauseButton.controlIsEnabled = !hide;

		hideTouchHitArea( hide );

		if( hide ){
			hideItemEffectIcon( itemStashClass.itemGroup.charm );
			hideItemEffectIcon( itemStashClass.itemGroup.hat );
			hideItemEffectIcon( itemStashClass.itemGroup.parchment );
		}else{
			showItemEffectIcon( itemStashClass.itemGroup.charm );
			showItemEffectIcon( itemStashClass.itemGroup.hat );
			showItemEffectIcon( itemStashClass.itemGroup.parchment );
		}
	}

	public void hideTouchHitArea( bool hide){
		UITouchHitArea.controlIsEnabled =  !hide;  
	}
	
	// anim the components on / off when thay are added into the overall control?  they all bounce around like playdo, slowy into existance?
	public void introGameHUD(  ){
		float animShiftDist = 25;
		float durration = 0.5f;
		
		float overallAnimshift = 20f;
		float overallDuration = 0.25f; 

		Vector3 end = madnessLevelHolder.transform.localPosition;
		Vector3 start = end + Vector3.left*animShiftDist;
		madnessLevelHolder.transform.localPosition = start;  // snap to position
		AnimatePosition.Do( madnessLevelHolder, EZAnimation.ANIM_MODE.FromTo, start, end, EZAnimation.spring, durration, 0.1f );

		end = distanceTextHolder.transform.localPosition;
		start = end + Vector3.left*overallAnimshift;
		distanceTextHolder.transform.localPosition = start;  // snap to position
		AnimatePosition.Do( distanceTextHolder, EZAnimation.ANIM_MODE.FromTo, start, end, EZAnimation.spring, overallDuration, 0.1f );

		end = miniMapCtrl.transform.localPosition;
		start = end + Vector3.up*animShiftDist;
		miniMapCtrl.transform.localPosition = start;  // snap to position
		AnimatePosition.Do( miniMapCtrl.gameObject, EZAnimation.ANIM_MODE.FromTo, start, end, EZAnimation.spring, overallDuration, 0.2f );

		hideGameHUD( false );

		resetMenuANimations();  // snap all  the icons into a bull delection state  // hid the pause btn 
		setupMenuAnimations();  // setup the ability to animate everything out / into again without a lot of switch logic.
		
		ShowAutoSkillBtn();
	}

	// must link with intro above the way it sorts sprites could have diff GUI configs tho.
	public void resetGameHUDElements(  ){
		hideThumbHint();

		// use a better stragety for calculator hud state and configs since its jsut a bag of logic type vars.  messes up the button clicability ebcasuse the game can start on the menu id callback wehn we have ottla control over everything.
		
		updateActiveItemsDisplay();
		updateMadnessBar();

		// For the vulture skill Foxy Touch
		VultureSkillDisableGraphic.controlIsEnabled = false;
		VultureSkillDisableGraphic.Hide (true);
		
		// for the disable graphic
		VultureSkillDisableChild.controlIsEnabled = false;
		VultureSkillDisableChild.Hide (true);
		
		// madness mode effect
		madnessModeFlashEffect.Hide( true );

		// show distance reading
		showDistanceDisplay = true;

		// product activation thingy
		activeCharmIconDisabled = false;
		activeParchmentIconDisabled = false;
		activeHatIconDisabled = false;
	}

	public void EventLaunchSkillSelectionPrompt(){
		if( !gameController.disableAutoSkillSelectPrompt ){
			eventManagerRef.DispatchOnPauseRound();
			gameController.instance.changeActiveMenu( gameController.menuTypes.autoSkillPrompt );
		}else{
			// default to on - if we are set to disable forced prompt, we just preselect the select item we prompt automatically
			skillController.useAutoSkillSelection = true;
		}
	}

	// add rounds events.
	private void OnRoundIntroCompleteHud(){
		showThumbHint();
	}
	
	private void OnUseLifeContinueHud(){
		// resets stuff cause we memory hole everything and add it back without cleaninkg up , just do props that break the UI and fix them.
		updateActiveItemsDisplay();
	}

	//game wide events you cant normally hook in for from a script
	private void OnPauseRoundGameHud(){
		uiPauseButton.controlIsEnabled = false;
		uiPauseButton.SetColor( new Color(uiPauseButton.color.r, uiPauseButton.color.g, uiPauseButton.color.b, 0f) );
	}
	
	private void OnUnPauseRoundGameHud(){
		hideThumbHint();

		ShowAutoSkillBtn();
		updateMadnessBar();

		uiPauseButton.controlIsEnabled = true;
		uiPauseButton.SetColor( new Color(uiPauseButton.color.r, uiPauseButton.color.g, uiPauseButton.color.b, 1) );
	}
	
	private void OnRestartRoundGameHud(){
		resetGameHUDElements(); // trigger callbakcs again, or at least mimic it in this context when we rebuild the round conig in reset(), by calling the callbacks directly
		uiPauseButton.controlIsEnabled = true;
		uiPauseButton.SetColor( new Color(uiPauseButton.color.r, uiPauseButton.color.g, uiPauseButton.color.b, 1f) );
	}
	
	// cleanup / end of round event
	private void OnPlayerDieGameHud(){
		uiPauseButton.controlIsEnabled = false;
		uiPauseButton.SetColor( new Color(uiPauseButton.color.r, uiPauseButton.color.g, uiPauseButton.color.b, 0.4f) );
	}
	
	// cleanup / restart stuff
	private void OnEndRoundGameHud(){
		resetGameHUDElements(); // trigger callbakcs again, or at least mimic it in this context when we rebuild the round conig in reset(), by calling the callbacks directly
		
		// halt all hud animations
		if( madnessEffectANim != null ){   // was getting a warning aobut the sprite, cause we delete after a restart, but still had ref stored?
			EZAnimator.instance.Stop( madnessModeFlashEffect );
		}
		if( madnessEffectANimScale != null ){
			EZAnimator.instance.Stop( madnessModeFlashEffect.gameObject );
		}
		
		if( vultureEffectANimScale != null ){
			EZAnimator.instance.Stop( VultureSkillDisableChild.gameObject );		
		}		
	}
	
	// every patch of distance gets added to the total and displayed here
	private void OnDistanceTravelGameHUD( float distance ){
		if( showDistanceDisplay && GameHudSpriteManager.gameObject.activeInHierarchy ){
			if( DistanceReadingTxt.IsHidden() ){
				DistanceReadingTxt.Hide(false);
				DistanceReadingLabelTxt.Hide(false);
			}
			DistanceReadingTxt.Text = Mathf.Floor( distance ).ToString();
		}else if( !DistanceReadingTxt.IsHidden() ){
			DistanceReadingTxt.Hide( true );
			DistanceReadingLabelTxt.Hide( true );
		}
	}
	
	private void OnEnterMadnessModeGameHud(){
		// in madness mode
		if( madnessModeFlashEffect != null ){
			madnessModeFlashEffect.Hide( false );
		}
		
		if( madnessModeFlashEffect != null ){
			madnessModeFlashEffect.SetColor( Color.white );
		}
		
		if( madnessEffectANim != null ){   // was getting a warning aobut the sprite, cause we delete after a restart, but still had ref stored?
			EZAnimator.instance.Stop( madnessModeFlashEffect );
		}
		if( madnessEffectANimScale != null ){
			EZAnimator.instance.Stop( madnessModeFlashEffect.gameObject );
		}
		madnessEffectANim = FadeSprite.Do( madnessModeFlashEffect, EZAnimation.ANIM_MODE.By, new Color(1,1,1, 0.7f), EZAnimation.cubicOutIn, -1f );
		madnessEffectANimScale = AnimateScale.Do( madnessModeFlashEffect.gameObject, EZAnimation.ANIM_MODE.FromTo, MadnessEffectDefaultScale, MadnessEffectDefaultScale*1.05f, EZAnimation.spring, -1f );
	}
	
	private void OnExitMadnessModeGameHud(){
		// halt looping anims 
		if( madnessEffectANim != null ){
			EZAnimator.instance.Stop( madnessModeFlashEffect );
		}
		if( madnessEffectANimScale != null ){
			EZAnimator.instance.Stop( madnessModeFlashEffect.gameObject );
		}

		// enter and exit flash
		madnessModeFlashEffect.Hide( true );
	}
	
	
	private void OnSkillRenderedInactiveHud(){
		// for the skill icon
		VultureSkillDisableGraphic.controlIsEnabled = true;
		VultureSkillDisableGraphic.Hide (false);
		
		// for the disable graphic
		VultureSkillDisableChild.controlIsEnabled = true;
		VultureSkillDisableChild.Hide (false);	

		// anim in slash mark
		if( vultureEffectANimScale != null ){
			EZAnimator.instance.Stop( VultureSkillDisableChild.gameObject );		
		}

		vultureEffectANimScale = AnimateScale.Do( VultureSkillDisableChild.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one*1.5f, Vector3.one, EZAnimation.linear, -0.5f );
	}
	
	private void OnSkillRenderedActiveHud(){
		// for the skill icon
		VultureSkillDisableGraphic.controlIsEnabled = false;
		VultureSkillDisableGraphic.Hide (true);
		
		// for the disable graphic
		VultureSkillDisableChild.controlIsEnabled = false;
		VultureSkillDisableChild.Hide (true);
		
		// anim in slash mark
		if( vultureEffectANimScale != null ){
			EZAnimator.instance.Stop( VultureSkillDisableChild.gameObject );		
		}
	}
	
	private void madnessFlashEffectComplete( EZAnimation anim ){
		madnessModeFlashEffect.Hide( true );
	}
	
	private void OnPlayerMadnessLevelChangeGameHud( float madnessVal, float totalMadnessLevel ){
		if( madnessLevelBar != null ){


			// madness bar fill math 
			/*
			 * change to the perc bar is atleasdt 96.146% filled at 0 madness, so we just compress 96.146 of the area to be 0 -> 1.  
			 *
			 * the plus one offset is to counter effect million float difference in the inverse square / sqrt distribution of the curve.  await any imprecision and the bar just wont fill, who knows why the sqrt error propegates forward like this
			 * other way should be to compute the inverse equation though :)
			 *
			 * deltaX = x1 - x0  from first equation where madness is 0 to find what the percentage is.
			 * then fill as needed with that difference  fillY = 1 - ( ( deltaX / x1 )^2 / maxPoint ) + 1
			 *
			 */
			float percVal = madnessVal/totalMadnessLevel;
			madnessLevelBar.Value = ( percVal  * 0.96146435f) + 0.019267824f;  

			// position the amount of shrooms we have;
			float x = -madnessLevelBar.width/2 + madnessLevelBar.width*madnessLevelBar.Value;
			madnessLevelStroke.transform.localPosition = new Vector3(  x, madnessLevelStroke.transform.localPosition.y, madnessLevelStroke.transform.localPosition.z  );
		}
		
		if(  !roundController.isMadnessModeEnabled ){
			updateMadnessBar();
		}
	}
}
