/*
 * Routes menu button events to the game controller and event manager. These handlers open external
 * pages, start, quit, pause, resume and retry rounds, and report touch time. Awake publishes the
 * static instance, and Start fills in missing references and registers this object with the game
 * controller. After that, each Event method dispatches an event-manager notification, switches the
 * active menu, or both. The quit and restart handlers write the shared static prompt details
 * before switching to the prompt menu.
 */
using UnityEngine;

public class EzGUIMenuController : MonoBehaviour
{
    //publics
    public static EzGUIMenuController instance;

    public gameController gameCtrl;
    public EventManager eventManagerRef;

    void Awake() { instance = this; }

    // initialization
    void Start()
    {
        // Both references are looked up only when no game controller was assigned beforehand. If
        // gameCtrl was assigned, eventManagerRef keeps whatever value it already had.
        if (gameCtrl == null)
        {
            gameCtrl = gameController.instance;
            eventManagerRef = GameObject.Find("EventManager").GetComponent<EventManager>();
        }
        informGameCtrl();
    }

    void informGameCtrl()
    {
        if (gameCtrl != null)
        {
            gameCtrl.collectEzGUIManager();
        }
    }

    public void EventLoadFaceBook()
    {
        Application.OpenURL("http://www.facebook.com/galroriafilm");
    }
    public void EventMoreGames()
    {
        Application.OpenURL("market://search?q=pub:GalroRia Studio");
    }

    public void EventPlayGame()
    {
        gameCtrl.loadRound();
    }

    public void EventEndRoundMainMenu()
    {
        eventManagerRef.DispatchOnQuitToStartMenu();
        gameCtrl.quitGame();
    }

    public void EventQuitGame()
    {
        // The prompt text goes into static fields before the menu change, so it is already in
        // place when the prompt menu becomes active.
        gameController.activeMenuPromptDetails.title = "QUIT GAME";
        gameController.activeMenuPromptDetails.info = "Are you sure you want to\nQuit your current game?";
        gameCtrl.changeActiveMenu(gameController.menuTypes.quitGamePrompt);
    }

    public void EventResumeGame()
    {
        eventManagerRef.DispatchOnUnPauseRound();
        gameCtrl.changeActiveMenu(gameController.menuTypes.startMenu);
    }

    public void EventPauseGame()
    {
		// A time scale of zero or below counts as already paused, so another pause press neither
		// dispatches the pause event nor switches menus again.
		if (Time.timeScale <= 0f)
			return;
        eventManagerRef.DispatchOnPauseRound();
        gameCtrl.changeActiveMenu(gameController.menuTypes.pauseMenu);
    }

    public void EventRestartGame()
    {
        gameController.activeMenuPromptDetails.title = "RESTART GAME";
        gameController.activeMenuPromptDetails.info = "Are you sure you want to\nQuit your current game?";
        gameCtrl.changeActiveMenu(gameController.menuTypes.quitGamePrompt);
    }

    public void EventRetryGame()
    {
        eventManagerRef.DispatchOnRestartRound();
        gameCtrl.changeActiveMenu(gameController.menuTypes.startMenu);
    }

    public void EventTouchHitArea()
    {
        // Each call adds one frame's time to the static duration and sends the running total, so
        // repeated calls while the area is held report a growing hold time.
        gameHUDController.touchAreaDuration += Time.deltaTime;
        eventManagerRef.DispatchOnTouchHitArea(gameHUDController.touchAreaDuration);
    }
}
