/*
 * Fills a confirm prompt from gameController.activeMenuPromptDetails and acts on the answer.
 * Confirming when the title is exactly "RESTART GAME" ends and restarts the round and opens the
 * start menu; any other title ends the round and quits to the start menu. Cancel goes back to the
 * previous menu.
 */
using UnityEngine;

public class quitMenuPrompt : MonoBehaviour {

	public gameController gameCtrl;
	private EventManager eventManagerRef;

	public SpriteText titleTxt, queryTxt;
	private bool hasStarted;
	
	// Use this for initialization
	void Start () {
		
		if(gameCtrl == null){
			gameCtrl = (gameController) FindObjectOfType(typeof(gameController));			
		}
		eventManagerRef = GameObject.Find("EventManager").GetComponent<EventManager>();
		
		hasStarted = true;
		updateElements();
	}
	
	void OnEnable(){
		// Start does the first fill; later enables show whichever prompt is active at that time.
		if(hasStarted) updateElements();
	}
	
	private void updateElements(){
		titleTxt.Text = gameController.activeMenuPromptDetails.title;
		queryTxt.Text = gameController.activeMenuPromptDetails.info;
	}
	
	
	
	void Update () {		
		
	}
	
	
	public void EventQuitGame(){
		
		if(gameController.activeMenuPromptDetails.title == "RESTART GAME"){
			// ResettingRound is raised before the end-round and restart events are sent, in that
			// order.
			roundController.ResettingRound = true;
			eventManagerRef.DispatchOnEndRound();
			eventManagerRef.DispatchOnRestartRound();
			
			gameCtrl.changeActiveMenu(gameController.menuTypes.startMenu);
			
		}
		else{
			// Turns off the unlock display queue before the round ends and the game quits.
			itemUnlocksManager.instance.disableQueDisplay = true;
			eventManagerRef.DispatchOnEndRound();
			eventManagerRef.DispatchOnQuitToStartMenu();
			gameCtrl.quitGame();
		}	
		
	}
	
	public void EventCancel(){
		gameCtrl.menuGoBack();
	}
	
	

	

}
