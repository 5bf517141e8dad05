/*
 * Drives the about screen. It shows the game version, slides the back button in, pulses the guide
 * button and, when the game controller flags it, a flashing hint icon, and it opens external pages
 * from its buttons. Start captures the back button's resting position and runs the first setup,
 * and later activations rerun the same setup from OnEnable. While enabled, the screen listens for
 * the Android back event and turns it into a menu back step.
 */
using UnityEngine;

public class aboutMenuController : MonoBehaviour {
	public SpriteText versionTxt;
	public UIButton backBtn;
	public UIButton gameGuideFlashIcon;
	public UIButton gameGuideBtn;

	private bool hasStarted;
	private Vector3 backBtnStartPos;

	/// <summary>
	/// Horizontal distance to the right of its resting position where the back button starts before
	/// sliding in.
	/// </summary>
	private float arrowOffScreen = 25;

	// Use this for initialization
	void Start () {
		hasStarted = true;
		setVersion();
		backBtnStartPos = backBtn.transform.position;
		gameGuideFlashIcon.Hide(true);
		setupMenuAnimations();
	}

	void OnDisable(){
		EventManager.OnAndroidSystemBack -= HandleOnAndroidSystemBack;
	}

	//Listens to dispatch of android back event calls this menu simulated back event
	void HandleOnAndroidSystemBack(){
		if (gameObject.activeInHierarchy)
			gameController.instance.menuGoBack();
	}

	/// <summary>
	/// On first activation OnEnable runs before Start, when backBtnStartPos is still unset. Setup
	/// therefore waits for hasStarted and is left to Start that time.
	/// </summary>
	void OnEnable(){
		EventManager.OnAndroidSystemBack += HandleOnAndroidSystemBack;
		//incase menu becomes active after Start()
		if (hasStarted) {
			setVersion();
			gameGuideFlashIcon.Hide(true);
			setupMenuAnimations();
		}
	}

	//launches the menu animations
	private void setupMenuAnimations() {
		//stop any previous animations running 
		EZAnimator.instance.Stop(gameGuideBtn.gameObject);
		EZAnimator.instance.Stop(backBtn.gameObject);

		Vector3 moveStart = backBtnStartPos;
		// The button is first placed off to the right, then springs back to backBtnStartPos over
		// 0.5 seconds. Stopping earlier animations first keeps two moves from fighting.
		Vector3 moveEnd = backBtnStartPos + Vector3.right*arrowOffScreen;
		backBtn.transform.position = moveEnd;
		AnimatePosition.Do(backBtn.gameObject, EZAnimation.ANIM_MODE.To, moveEnd, moveStart, EZAnimation.spring, 0.5f, 0f, null, null);

		//flash game guide icon
		if (gameController.showGameGuideMenuHintIcon) {
			gameGuideFlashIcon.Hide(false);
			EZAnimator.instance.Stop(gameGuideFlashIcon.gameObject);
			AnimateScale.Do(gameGuideFlashIcon.gameObject, EZAnimation.ANIM_MODE.PingPong, Vector3.one*0.99f, Vector3.one*1.12f, EZAnimation.sinusInOut, -0.4f, 0f, null, null);
		}
		
		AnimateScale.Do(gameGuideBtn.gameObject, EZAnimation.ANIM_MODE.PingPong, Vector3.one*0.99f, Vector3.one*1.02f, EZAnimation.sinusInOut, -0.4f, 0.1f, null, null);

	}

	//used by game controller or other calls to stop aciton.
	public void resetMenuANimations() {
		// The back button is parked at the same off-screen spot setup uses, so the next slide-in
		// starts from there.
		EZAnimator.instance.End(gameGuideFlashIcon.gameObject);
		EZAnimator.instance.Stop(gameGuideBtn.gameObject);
		backBtn.transform.position = backBtnStartPos + Vector3.right*arrowOffScreen;
	}

	//splits the version number into major, minor and tweak. label eg "2.3.3"
	private void setVersion() {
		//major
		int major = Mathf.FloorToInt(gameController.gameVersion/10000f);
		// Worked example: a gameVersion of 20303 gives major 2, minor floor(303/100) = 3 and tweak
		// 20303 - 20000 - 300 = 3, shown as 2.3.3.
		int minor = Mathf.FloorToInt((gameController.gameVersion - major*10000)/100f);
		int tweak = gameController.gameVersion-major*10000-minor*100;
		string outputString = "Version: "+major.ToString()+"."+minor.ToString()+"."+tweak.ToString();
		versionTxt.Text = outputString;
	}

	public void EventTutorial() {
		// Opening the guide stops and hides the hint icon and saves the tutorial response as
		// complete before leaving the app for the page.
		gameGuideFlashIcon.Hide(true);
		EZAnimator.instance.Stop(gameGuideFlashIcon.gameObject);
		gameController.instance.saveTutorialModeCompeleteResponseVars(true);
		Application.OpenURL("http://www.teldario.com/game/maddash/tutorial/");
	}

	public void EventCloseMenu() {
		resetMenuANimations();
	}

	public void EventLaunchLorroTro() {
		Application.OpenURL("http://www.lorrotro.com.au");
	}
	
	public void EventLaunchTeldaRio() {
		Application.OpenURL("http://www.teldario.com");
	}
}
