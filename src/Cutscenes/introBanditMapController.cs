/*
 * Moves a bandit marker forward along z at a random speed, tracks which roundController platform
 * it is over, and mirrors its position on a minimap icon. Start creates the icon and subscribes to
 * round end. performSetup must run after the marker is placed, since it reads the first platform's
 * bounds. Past the last platform the icon hides, and the marker is freed once it is dieOffset
 * beyond that platform's end.
 */
using UnityEngine;


public class introBanditMapController : MonoBehaviour {

	public ObjectRecycler recylerControl;

	private miniMapController miniMapCtrl;
	public UIButton UI_miniMapIconPrefab;
	private UIButton UI_miniMapDisplay;

	private Vector2 activePlatformOrigin;
	private float activePlatformWidth;

	private float moveSpeed = 10f;
	private float dieOffset = 300f;

	// Use this for initialization
	void Start () {
		if(miniMapCtrl == null){
			miniMapCtrl = miniMapController.instance;
		}

		UI_miniMapDisplay = (UIButton)Instantiate(UI_miniMapIconPrefab);
		UI_miniMapDisplay.name = "miniMapPosse";

		UI_miniMapDisplay.transform.parent = miniMapCtrl.transform;
		
		gameHUDController.instance.GameHudSpriteManager.AddSprite(UI_miniMapDisplay);
		
		setupEventSubscriptions();
	}

	void setupEventSubscriptions(){
		
		EventManager.OnEndRound += OnEndRoundBandit;
		
	}


	public void performSetup(){
		if(UI_miniMapDisplay!=null){
			UI_miniMapDisplay.Hide(false);
		}

		platformController platformRef = roundController.instance.getCurrentPlatformFromPoint(transform.position);
		// moveBanditPoint compares platformOrigin.x against z, so x holds where the platform
		// starts along the run and y holds its height.
		activePlatformOrigin = platformRef.platformOrigin;
		activePlatformWidth = platformRef.platformWidth;

		moveSpeed = Random.Range(14f,16f);

	}


	void FixedUpdate () {

		moveBanditPoint();

		if(gameObject.activeInHierarchy){
			if(UI_miniMapDisplay!=null && !UI_miniMapDisplay.IsHidden()) {
				miniMapCtrl.UpdateMiniMapPointDisplay(UI_miniMapDisplay, transform.position);
			}
		}

	}

	void moveBanditPoint(){

		// Passing origin plus width means the marker has run off the end of the current platform.
		if(transform.position.z > (activePlatformOrigin.x + activePlatformWidth)){

			
			// Find Next Platform
			platformController nextPlatformRef = roundController.instance.getNextPlatformFromPoint(transform.position);

			if(nextPlatformRef == null){
				// No next platform

				if(UI_miniMapDisplay!=null){
					UI_miniMapDisplay.Hide(true);
				}


				// With dieOffset 300, a last platform spanning z 0 to 100 frees the marker once z
				// passes 400.
				if(transform.position.z > (activePlatformOrigin.x + activePlatformWidth + dieOffset)){
					objectRecycleManager.FreeUpIntroBanditMap(this);
				}

				
			}
			else{
				activePlatformOrigin = nextPlatformRef.platformOrigin;
				activePlatformWidth = nextPlatformRef.platformWidth;
				
				// Show mini map icon again
				if(UI_miniMapDisplay!=null){
					UI_miniMapDisplay.Hide(false);
				}
			}


			
		}	
		else{

			// Ensure mini map icon visible
			if(UI_miniMapDisplay!=null){
				UI_miniMapDisplay.Hide(false);
			}
		}	
					
		// Position Sprite
		float newY = Mathf.Lerp(transform.position.y, activePlatformOrigin.y + Random.Range(0f,1f), 0.1f);
		// The height is eased a tenth of the way each step toward a random point up to one unit
		// above the platform, so the marker jitters vertically.
		transform.position = new Vector3(transform.position.x, newY, transform.position.z + moveSpeed*Time.fixedDeltaTime);
		
		// If the character is faster, the marker jumps to 1.5 times the character's speed: a
		// character speed of 20 gives 30.
		if(moveSpeed < roundController.instance.GetCharacter().speed){
			moveSpeed =  roundController.instance.GetCharacter().speed*1.5f;
		}
	}


	public void resetObject(){
		if(UI_miniMapDisplay!=null){
			UI_miniMapDisplay.Hide(true);
		}
	}

	
	private void OnEndRoundBandit(){

		objectRecycleManager.FreeUpIntroBanditMap(this);
		
	}

}
