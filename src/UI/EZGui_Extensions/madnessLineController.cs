/*
 * Animates one border line sprite during madness mode. Each cycle picks a random point on the
 * screen edge, places and rotates the sprite there, fades it in after a random delay and out
 * again, and then the fade-out callback starts the next cycle. Start registers the sprite and
 * hooks round events. Pausing stops the fade, unpausing restarts it, and ending the round, leaving
 * madness mode or the player dying stops and hides it. Each step rechecks madness mode and that
 * the runner is not dying, so the loop ends by itself when either changes.
 */
using UnityEngine;

public class madnessLineController : MonoBehaviour {
	private Vector3 screenPos;
	public SpriteManager spriteManagerRef;
	private EZScreenPlacement ScreenPlacer;
	private UIButton spriteElement;
	
	/// <summary>
	/// Only StartEffect reads this, and round end also sets it, so no new cycle starts until an
	/// unpause clears it.
	/// </summary>
	private bool paused = false;
	
	private float fadeSpeed = 0.5f;
	
	// Use this for initialization
	void Start () {
		ScreenPlacer = transform.GetComponent<EZScreenPlacement>();
		
		// Set Screenplacement Cam
		Camera ScreenCamera = GameObject.FindWithTag("EzGUICamera").camera;
		ScreenPlacer.SetCamera(ScreenCamera);
        
        spriteElement = transform.GetComponent<UIButton>();
		
		spriteManagerRef.AddSprite(spriteElement);
		spriteElement.Hide(true);
		spriteElement.SetColor(new Color(1f,1f,1f,0f));
		
		
		EventManager.OnEnterMadnessMode += OnEnterMadnessModeLines;
		EventManager.OnExitMadnessMode += OnExitMadnessModeLines;
		EventManager.OnPauseRound += OnPauseRoundLines;
		EventManager.OnUnPauseRound += OnUnPauseRoundLines;
		EventManager.OnEndRound += OnEndRoundLines;
		EventManager.OnPlayerDie += OnPlayerDieLines;
	}
	
    void GetRandomPosition () {
        // Half the time the point lies on the bottom or top edge at a random x; otherwise it lies
        // on the left or right edge at a random y.
        if( Random.value < .5f ) {
           // Screen is wider
           screenPos.x = Random.Range( 0, Screen.width );
           screenPos.y = ( Random.value < .5f ) ? 0 : Screen.height;
        } else {
           // Screen is taller
           screenPos.y = Random.Range( 0, Screen.height );
           screenPos.x = ( Random.value < .5f ) ? 0 : Screen.width;
        }

        UpdatePosition();
    }
	
	void StartEffect(){
		if(roundController.inMadnessMode && !paused && runnerController.instance.currentBehaviour != runnerController.behaviourTypes.dying){
			
			spriteElement.Hide(false);
			
			GetRandomPosition();
			
			spriteElement.Hide(false);
			spriteElement.SetColor(new Color(1f,1f,1f,0f));
			
			
			float randomFadeIn = Random.Range(0f,1f);
			
			// Fades to opaque white over 0.5 seconds after a delay of 0 to 1 second, then calls
			// startFadeOut.
			FadeSpriteAlpha.Do(spriteElement, EZAnimation.ANIM_MODE.To, Color.white, EZAnimation.linear, fadeSpeed, randomFadeIn, null, startFadeOut);
		}
	}
	
	
	
	void startFadeOut(EZAnimation anim ){
		if(roundController.inMadnessMode && runnerController.instance.currentBehaviour != runnerController.behaviourTypes.dying){
			FadeSpriteAlpha.Do(spriteElement, EZAnimation.ANIM_MODE.To, new Color(1f,1f,1f,0f), EZAnimation.linear, fadeSpeed, 0, null, endFadeOut);
		}
	}
	
	void endFadeOut(EZAnimation anim ){
		if(roundController.inMadnessMode && runnerController.instance.currentBehaviour != runnerController.behaviourTypes.dying){
			// Looping back keeps the line cycling for as long as madness mode lasts; otherwise it
			// is hidden.
			StartEffect();
		}
		else{
			spriteElement.Hide(true);
		}
	}	
	
	private void OnPauseRoundLines(){
		paused = true;
		if(roundController.inMadnessMode){
			EZAnimator.instance.Stop(spriteElement);
		}
	}
	
	private void OnUnPauseRoundLines(){
		paused = false;
		if(roundController.inMadnessMode){
			// Any remaining fade is stopped before StartEffect begins a fresh cycle at a new
			// border point.
			EZAnimator.instance.Stop(spriteElement);
			StartEffect();
		}
	}
	
	private void OnEndRoundLines(){
		paused = true;
		EZAnimator.instance.Stop(spriteElement);
		spriteElement.Hide(true);
	}
	
	
	private void OnEnterMadnessModeLines(){
		StartEffect();
	}
	private void OnExitMadnessModeLines(){
		EZAnimator.instance.Stop(spriteElement);
		spriteElement.Hide(true);
	}
	
	private void OnPlayerDieLines(){
		EZAnimator.instance.Stop(spriteElement);
		spriteElement.Hide(true);
	}
    private void UpdatePosition ()
	{
		if(roundController.inMadnessMode && runnerController.instance.currentBehaviour != runnerController.behaviourTypes.dying){
		
			// The direction from the screen centre is scaled by the smaller of the two
			// centre-to-edge factors so it ends on the border. On an 800 by 600 screen, point
			// (800, 300) gives direction (1, 0), xScale 400 and an infinite yScale, so delta
			// becomes (400, 0).
			Vector2 delta = new Vector2(screenPos.x - Screen.width/2, screenPos.y - Screen.height/2);
			delta.Normalize();
			
			// Determines the length of the vector axis
			float xScale = (Screen.width/2)/delta.x;
			float yScale = (Screen.height/2)/delta.y;
			
			if(Mathf.Abs(xScale)>Mathf.Abs(yScale)){
				delta = delta*Mathf.Abs(yScale);
			} else {
				delta = delta*Mathf.Abs(xScale);	
			}
			
			
			if(screenPos.z < 0){
				delta = delta * -1;
			}
			
			// Sets angle of sprite
			float angle = Mathf.Atan2(delta.x,-delta.y);
			transform.rotation = Quaternion.Euler(new Vector3(0,0,angle*180 / Mathf.PI));
			
			// Adding half the screen turns the centre-relative vector back into a pixel position.
			delta.x += Screen.width/ 2;
			delta.y += Screen.height / 2;
			
			
			// Position Sprite
			ScreenPlacer.PositionOnScreen( (int)delta.x, (int)delta.y ,35);
			
		}
	}
}
