using UnityEngine;

public class autoSkillSelectPrompt : MonoBehaviour {
	//--Reference--
	//These are configured in the inspector.
	public gameController gameCtrl;
	public UIStateToggleBtn disablePromptCheckBox;
	private EventManager eventManagerRef;
	
	
	//--Unique Variables--
	private bool hasStarted; //Self referencing bool
	
	
	// Use this for initialization
	void Start () {
	
		//Updating references.
		if (gameCtrl == null) {
			gameCtrl = gameController.instance;
		}
		if (eventManagerRef == null) {
			// A scene object named exactly "EventManager" with that component must exist, or the
			// confirm and cancel handlers will fail.
			eventManagerRef = GameObject.Find ("EventManager").GetComponent<EventManager>();
		}
		

		hasStarted = true;
		updateElements();
	}
	
	void OnEnable() {
	
		// OnEnable runs before Start on the first enable, so this skips that call. Start does the
		// first refresh, and later re-enables refresh here.
		if (hasStarted == true) {
			//Putting this here to cover it when it's disabled and reenabled.
			updateElements();
		}
	}
	
	public void updateElements() {
	
		//The prompt is disabled.  Showing the check box as checked.
		if (gameController.disableAutoSkillSelectPrompt == true) {
			 disablePromptCheckBox.SetState (1);
		}
		
		//The prompt is enabled.  Showing the check box as unchecked.
		else {
			disablePromptCheckBox.SetState (0);
		}
	}
	
	/// <summary>
	/// Confirm stores true and cancel stores false. Either way, the choice is saved at once.
	/// </summary>
	void processUserSelection(bool confirmation) {
		
		skillController.useAutoSkillSelection = confirmation;
		gameController.instance.saveGeneralPlayerData();
	}
	
	//--Events--
	public void EventConfirm () {
		
		eventManagerRef.DispatchOnUnPauseRound();
		
		processUserSelection(true);
		gameCtrl.menuGoBack();
	}
	
	public void EventCancel() {
	
		eventManagerRef.DispatchOnUnPauseRound();
		
		
		processUserSelection(false);
		gameCtrl.menuGoBack();
	}
	
	public void EventToggleDisable () {
		
		gameController.disableAutoSkillSelectPrompt = !(gameController.disableAutoSkillSelectPrompt);
		
		//Toggling the checkbox.
		if (gameController.disableAutoSkillSelectPrompt == true) {
			//Checked.
			disablePromptCheckBox.SetState (1);
		}
		//Unchecked.
		else {
			disablePromptCheckBox.SetState (0);
		}
	}
}
