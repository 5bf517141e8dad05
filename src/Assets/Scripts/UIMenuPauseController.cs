/*
 * Runs the pause menu. It slides the back button in each time the menu is shown, and resumes the
 * round when that button or the Android back key is used. Start records the button's resting
 * position before any animation, and OnEnable reanimates only once that position exists. Resuming
 * parks the button off screen, dispatches the unpause event and returns to the start menu.
 */
using UnityEngine;

public class UIMenuPauseController : MonoBehaviour
{
	public UIButton backBtn;
	
	private Vector3 backBtnStartPos;
	private bool hasStarted;
	
	private float arrowOffScreen = 25;
	// Use this for initialization
	void Start()
	{
		backBtnStartPos = backBtn.transform.position;
		hasStarted = true;
		resetMenuANimations();
		setupMenuAnimations();
	}

	void HandleOnAndroidSystemBack () {
	if (gameObject.activeInHierarchy)
			EventResumeGame();
	}

	void OnDisable(){
		EventManager.OnAndroidSystemBack -= HandleOnAndroidSystemBack;
	}

	void OnEnable(){
		EventManager.OnAndroidSystemBack += HandleOnAndroidSystemBack;
		if (hasStarted)
			setupMenuAnimations();
	}

	//launches the back button slide-in animation
	private void setupMenuAnimations() {
		EZAnimator.instance.Stop(backBtn.gameObject);
		Vector3 moveStart = backBtnStartPos;
		Vector3 moveEnd = backBtnStartPos + Vector3.right*arrowOffScreen;
		backBtn.transform.position = moveEnd;
		AnimatePosition.Do(backBtn.gameObject, EZAnimation.ANIM_MODE.To, moveEnd, moveStart, EZAnimation.spring, 0.5f, 0f, null, null);
	}

	//used by game controller or other calls to stop aciton.
	public void resetMenuANimations() {
		backBtn.transform.position = backBtnStartPos + Vector3.right*arrowOffScreen;
	}

	public void EventResumeGame() {
		resetMenuANimations();
		EventManager.instance.DispatchOnUnPauseRound();
		gameController.instance.changeActiveMenu(gameController.menuTypes.startMenu);
	}
} 
