/*
 * Drives the options menu: sound, music and tutorial toggles, remove-ads and restore-purchase
 * buttons, a warnings reset, a tutorial link and a sliding back arrow. Sound and music are kept in
 * PlayerPrefs as floats; a missing key reads as 1, and any value below 1 shows its button in state
 * 1. updateButtons rereads these values and gameController's flags, and it runs on each toggle and
 * each time the menu is shown again. Start stores the back arrow's position and sets hasStarted,
 * and only after that does OnEnable repeat the refresh and the slide-in. While the menu is
 * enabled, the Android back event calls menuGoBack.
 */
using UnityEngine;


public class optionsMenuController : MonoBehaviour {
	
	
	public UIStateToggleBtn musicButton;
	public UIStateToggleBtn soundButton;
	public UIStateToggleBtn tutorialModeCheckBox;
	public UIButton backBtn, removeAdsBtn,gameGuideFlashIcon, restorePurchases;
	/// <summary>
	/// This is captured once in Start, and both the slide-in and resetMenuANimations offset from
	/// it.
	/// </summary>
	private Vector3 backBtnStartPos;
	
	
	public UIButton resetWarnings;
	
	private bool hasStarted;
	/// <summary>
	/// How far, along +x in world units, the back arrow sits before it springs in.
	/// </summary>
	private float arrowOffScreen = 25;
	
	
	// Use this for initialization
	void Start () {
		
		gameGuideFlashIcon.Hide(true);
		float sound = PlayerPrefs.HasKey("sound") ? PlayerPrefs.GetFloat("sound") : 1;
		if(sound < 1) soundButton.SetState(1);
		
		float music = PlayerPrefs.HasKey("music") ? PlayerPrefs.GetFloat("music") : 1;
		if(music < 1) musicButton.SetState(1);
		
		// Music is dimmed to 0.4 alpha while sound is off; EventToggleMusic reads that alpha to
		// ignore presses.
		if(sound < 1) musicButton.SetColor(new Color(musicButton.color.r,  musicButton.color.g,  musicButton.color.b,  0.4f ));
		
		backBtnStartPos = backBtn.transform.position;
		updateButtons();
		setupMenuAnimations();
		hasStarted = true;
		
		if(gameController.isInApAdsEnabled){
			restorePurchases.gameObject.SetActive(true);
		}
		else{
			restorePurchases.gameObject.SetActive(false);
		}
		restorePurchases.gameObject.SetActive(false);
		
	}
	
	
	void OnDisable(){
		EventManager.OnAndroidSystemBack -= HandleOnAndroidSystemBack;
	}
	
	
	void HandleOnAndroidSystemBack(){
		// Does nothing unless this menu is active in the hierarchy.
		if(gameObject.activeInHierarchy) gameController.instance.menuGoBack();
	}
	
	
	void OnEnable(){
		EventManager.OnAndroidSystemBack += HandleOnAndroidSystemBack;
		// Unity calls OnEnable before the first Start, when backBtnStartPos is not yet stored, so
		// the refresh waits for hasStarted.
		if(hasStarted){
			gameGuideFlashIcon.Hide(true);
			updateButtons();
			setupMenuAnimations();
		}
	}
	
	
	private void setupMenuAnimations(){
		
		// Stops any tween still running on the arrow so the new slide-in starts cleanly.
		EZAnimator.instance.Stop(backBtn.gameObject);
		Vector3 onScreenPos = backBtnStartPos;
		Vector3 offScreenPos = backBtnStartPos + Vector3.right * arrowOffScreen;
		
		backBtn.transform.position = offScreenPos;
		// Springs from 25 units to the right back to the start position over 0.5 s with no delay.
		AnimatePosition.Do(backBtn.gameObject, EZAnimation.ANIM_MODE.FromTo, offScreenPos, onScreenPos, 
			                                            EZAnimation.spring, 0.5f, 0f);
		
		if(gameController.showGameGuideMenuHintIcon){
			gameGuideFlashIcon.Hide(false);
			EZAnimator.instance.Stop(gameGuideFlashIcon.gameObject);
				
			// Pulses the hint icon between scale 0.99 and 1.12 with a sinusoidal ease.
			AnimateScale.Do(gameGuideFlashIcon.gameObject, EZAnimation.ANIM_MODE.FromTo,  Vector3.one * 0.99f, Vector3.one * 1.12f, 
			                                            EZAnimation.sinusInOut, -0.4f, 0f);
		}
		
		
	}
	
	public void resetMenuANimations(){
		
		// Leaves the arrow off-screen, so the next slide-in begins from there.
		backBtn.transform.position = backBtnStartPos + Vector3.right * arrowOffScreen;
	}
	
	
	public void EventRemoveAds(){
		
		if(storeKitMyController.instance != null){
			// Sets the static flag, then opens the store menu; with no store instance, nothing
			// happens.
			storeKitMyController.forceBuyRemoveAds = true;
			storeKitMyController.instance.showStoreKitMenu();
		}
		
	}
	
	public void EventRestorePurchases(){
		
		if(storeKitMyController.instance != null){
			// The restore button is hidden as the store menu opens.
			restorePurchases.gameObject.SetActive(false);
			storeKitMyController.forceBuyRestorePurchase = true;
			storeKitMyController.instance.showStoreKitMenu();
		}
		
	}
	
	
	
	private void updateButtons(){
		
		// Each control is either enabled at full alpha or disabled and faded, depending on the
		// current flags.
		if(gameController.isInApAdsEnabled){
			removeAdsBtn.controlIsEnabled = true;
			removeAdsBtn.SetColor(new Color(1,1,1,1));
		}
		else{
			removeAdsBtn.controlIsEnabled = false;
			removeAdsBtn.SetColor(new Color(1,1,1,0.15f));
		}
		
		
		//checkbox states
		if(gameController.isTutorialEnabled){
			tutorialModeCheckBox.SetState(1);
		}
		else{
			tutorialModeCheckBox.SetState(0);
		}
		
		
		
		if(gameController.instance.hasSavedWarningsData()){
			resetWarnings.controlIsEnabled = true;
			resetWarnings.SetColor(new Color(1,1,1,1));
		}
		else{
			resetWarnings.controlIsEnabled = false;
			resetWarnings.SetColor(new Color(1,1,1,0.25f));
		}
		
		
		
		// sound / music set
		float sound = PlayerPrefs.HasKey("sound") ? PlayerPrefs.GetFloat("sound") : 1;
		if(sound < 1) soundButton.SetState(1);
		else soundButton.SetState(0);
		
		
		float music = PlayerPrefs.HasKey("music") ? PlayerPrefs.GetFloat("music") : 1;
		
		// With sound off, music is forced to state 1, dimmed and disabled. Otherwise music goes
		// back to full alpha and is enabled, and its state follows the stored value; for example,
		// music 0 gives state 1.
		if(sound < 1){
			musicButton.SetColor(new Color(musicButton.color.r,  musicButton.color.g,  musicButton.color.b,  0.4f ));
			musicButton.controlIsEnabled = false;
			musicButton.SetState(1);
		}
		else{
			musicButton.SetColor(new Color(musicButton.color.r,  musicButton.color.g,  musicButton.color.b,  1f ));
			if(music < 1){
				musicButton.controlIsEnabled = true;
				musicButton.SetToggleState(1);
			}
			else{
				musicButton.controlIsEnabled = true;
				musicButton.SetToggleState(0);
			}
		}
		
		
		
	}
	
	
	//***************EZ GUI Callbacks**************************
	
	public void EventToggleSound() {
		
		float sound = PlayerPrefs.HasKey("sound") ? PlayerPrefs.GetFloat("sound") : 1;
		
		// Any stored value above 0 becomes 0, and anything else becomes 1. Because a missing key
		// counts as 1, the first press turns sound off.
		sound = sound > 0 ? 0 : 1;
		PlayerPrefs.SetFloat("sound", sound);
		
		// The menu camera is looked up on each press; it takes the new volume and refreshes the
		// menu music before the buttons are redrawn.
		menuCameraController cc = (menuCameraController) FindObjectOfType(typeof(menuCameraController));
		cc.SetAudioVolume(sound);
		cc.UpdateMenuMusic();
		
		updateButtons();
	}
	
	
	public void EventToggleMusic() {
		
		// Alpha below 1 is the dimmed state set while sound is off.
		if(musicButton.color.a < 1) return; //un active
		
		float music = PlayerPrefs.HasKey("music") ? PlayerPrefs.GetFloat("music") : 1;
		music = music > 0 ? 0 : 1;
		
		menuCameraController cc = (menuCameraController) FindObjectOfType(typeof(menuCameraController));
		// The new value is saved before UpdateMenuMusic is called.
		PlayerPrefs.SetFloat("music", music);
		cc.UpdateMenuMusic();
		
		
		updateButtons();
		
	}
	
	
	public void EventResetWarnings(){
		// The button is greyed here directly, using the same 0.25 alpha that updateButtons uses
		// when no warnings data is saved.
		gameController.instance.resetPromptWarningsData();
		resetWarnings.controlIsEnabled = false;
		resetWarnings.SetColor(new Color(1,1,1,0.25f));
	}
		
	
	public void EventCloseMenu(){
		resetMenuANimations();
	}
		
	
	
	
	public void EventToggleTutorialMode(){
		
		// Flips the static flag, mirrors it in the checkbox, then saves it through gameController.
		gameController.isTutorialEnabled = !gameController.isTutorialEnabled;
		
		if(gameController.isTutorialEnabled){
			tutorialModeCheckBox.SetState(1);
		}
		else{
			tutorialModeCheckBox.SetState(0);
		}
		
		gameController.instance.saveTutorialMode(gameController.isTutorialEnabled);
	}
	
	
	
	public void EventTutorial(){
		// Hides and stops the hint icon and records that the tutorial prompt was answered, then
		// opens the external guide page.
		gameGuideFlashIcon.Hide(true);
		EZAnimator.instance.Stop(gameGuideFlashIcon.gameObject);
		gameController.instance.saveTutorialModeCompeleteResponseVars(true);
        Application.OpenURL("http://www.tutorials.example/game/maddash/tutorial/");
	}
		
	
	
}
