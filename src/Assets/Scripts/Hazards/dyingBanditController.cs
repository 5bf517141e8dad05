/*
 * Runs a bandit hazard that starts its dying animation as it enters view. While the runner
 * approaches, it shifts the camera offset in z. Once passed, it swaps its models for tomeStoneRef,
 * counts a caught bandit, pauses the round and opens the loot menu. FixedUpdate drives
 * behaviourPattern through the standBy, dying and dead states, and it also keeps the card prop
 * spinning and pulsing above the chest. offsetAddedToCamera tracks the shift so it can be removed
 * after passing or restored in resetObject.
 */
using UnityEngine;

public class dyingBanditController : hazardController 
{
	
	public AudioClip Audio_BanditDie;
	
	public enum dyingBanditBehaviour
	{
		standBy = 0,
		dying = 1,
		dead = 2,
		none = 3
	}
	
	
	private dyingBanditBehaviour currentBehaviour = dyingBanditBehaviour.standBy;
	
	public GameObject tomeStoneRef;
	public GameObject banditFBXref;
	public GameObject banditKnifeFBXref;
	
	public GameObject BanditCardsFBXRef;
	public Transform BanditChestFBXRef;
	
	/// <summary>
	/// Total z pushed into the camera offset. It is capped at cameraOffsetZToAdd while dying and
	/// drained back to exactly 0 after passing, and destruction off screen waits for 0.
	/// </summary>
	public float offsetAddedToCamera = 0f;
	private float cameraOffsetZToAdd = 3.5f;
	/// <summary>
	/// At 1 unit per second, adding the full 3.5 takes 3.5 s; removing it at
	/// cameraOffsetRemoveZStep, 3 per second, takes about 1.17 s.
	/// </summary>
	private float cameraOffsetZStep = 1f;
	private float cameraOffsetRemoveZStep = 3f;
	
    public override void performSetup()
	{
		activated = false;
		
		currentBehaviour = dyingBanditBehaviour.standBy;
		
		tomeStoneRef.SetActive(false);
		banditFBXref.gameObject.SetActive(true);
		banditKnifeFBXref.gameObject.SetActive(true);
		BanditCardsFBXRef.SetActive(true);
		// The animation is played and then frozen at speed 0, so the bandit holds that pose until
		// standByBehaviour restarts it at speed 1.
		animation.Play("dying");
		animation["dying"].speed = 0;
	}
	
	
	/////////////////////////////////////
	protected override void Start () 
	{		
		base.Start();
		
		// add UI object
		UI_miniMapDisplay = Instantiate(UI_miniMapCactusPrefab) as UIButton;
		
	    UI_miniMapDisplay.name = "miniMapDyingBandit";
	    UI_miniMapDisplay.transform.parent = miniMapCtrl.transform;
		
	    gameHUDController.instance.GameHudSpriteManager.AddSprite(UI_miniMapDisplay);
		
		EventManager.OnEndRound += OnEndRoundBandit;
		
	}
	
	void FixedUpdate()
	{
		behaviourPattern();
		pulseCards();
	}
	
	private void pulseCards()
	{
		if(gameObject.activeInHierarchy && BanditCardsFBXRef.activeInHierarchy)
		{
			Vector3 baseOffset = Vector3.up;
			BanditCardsFBXRef.transform.position = BanditChestFBXRef.transform.position+baseOffset;
			BanditCardsFBXRef.transform.Rotate(Vector3.up, 2f*Time.fixedDeltaTime, Space.World);
			float pulseSpeed = 5f;
			float pulseVariation = 0.4f;
			float pulseBase = 2f+pulseVariation;
			// The cards sit one unit above the chest and turn 2 degrees per second about world up.
			// Their scale is 2.4 ± 0.4, so it swings between 2.0 and 2.8 with a period of 2π/5,
			// about 1.26 s.
			BanditCardsFBXRef.transform.localScale = Vector3.one*(pulseBase+Mathf.Sin(9.386269f+pulseSpeed*Time.time)*pulseVariation);
		}
	}
	
	private void behaviourPattern()
	{
		if(gameObject.activeInHierarchy)
		{
		// add to distance offset
		if(runnerController.instance.rigidbody.position.z < transform.position.z
			&& currentBehaviour == dyingBanditBehaviour.dying)
		{
			addToCameraOffset();
		}
		else if(runnerController.instance.rigidbody.position.z > transform.position.z
			&& currentBehaviour == dyingBanditBehaviour.dead)
		{
			removeFromCameraOffset();
		}
			
		// Once the runner's z reaches the bandit's z, any state other than dead goes straight to
		// dead. A bandit passed before it starts dying therefore still reaches respondToCollision.
		if(runnerController.instance.rigidbody.position.z >= transform.position.z && currentBehaviour != dyingBanditBehaviour.dead)
		{
			currentBehaviour = dyingBanditBehaviour.dead;
			respondToCollision();
		}
		
		if(currentBehaviour == dyingBanditBehaviour.standBy)
		{
			standByBehaviour();
		}
		
		if(currentBehaviour == dyingBanditBehaviour.dead)
		{
			// if behind camera
			if(Camera.main.WorldToViewportPoint(transform.position).x < -0.1f && offsetAddedToCamera == 0)
			{
				// The bandit is recycled only after it leaves the viewport beyond the left edge
				// with a 10% margin and after the camera offset has fully drained.
				DestroyObject();
			}			
		}
		
		// The minimap marker is re-shown and repositioned on every step while the bandit is
		// active.
		if(UI_miniMapDisplay.IsHidden())
		{
			UI_miniMapDisplay.Hide(false);
		}
		miniMapCtrl.UpdateMiniMapPointDisplay(UI_miniMapDisplay, transform.position);
		}
		
	}
	
	private void standByBehaviour()
	{
		// Triggers once the bandit is within 10% of viewport width past the right edge.
		if(Camera.main.WorldToViewportPoint(transform.position).x < 1.1f)
		{
			runnerController.instance.PlayMyClipAtPoint(Audio_BanditDie, runnerController.instance.rigidbody.position, 1f);
			animation.Play("dying");
			animation["dying"].speed = 1;
			currentBehaviour = dyingBanditBehaviour.dying;
		}
	}
	
	private void showTomeStone()
	{
		animation.Stop();
		banditFBXref.gameObject.SetActive(false);
		banditKnifeFBXref.gameObject.SetActive(false);
		BanditCardsFBXRef.SetActive(false);
		tomeStoneRef.SetActive(true);
	}	
	
	
	private void respondToCollision()
	{		
		// Guards against a second catch; performSetup clears activated for the next use.
		if(activated) return;

		activated = true;
		
		showTomeStone();
		// add stats
		roundController.roundBanditsCaught++;
		EventManager.instance.DispatchOnBanditCaught();	
		
		EventManager.instance.DispatchOnPauseRound();
		
		gameController.instance.changeActiveMenu(gameController.menuTypes.banditLootMenu);

	}
	
	public void DestroyObject()
	{
		currentBehaviour = dyingBanditController.dyingBanditBehaviour.none;
		if (UI_miniMapDisplay != null) UI_miniMapDisplay.Hide(true);

		// Only an active object goes back to objectRecycleManager; for an inactive one, only the
		// marker is hidden.
		if (gameObject.activeInHierarchy)
		{
			objectRecycleManager.FreeUpDyingBandit(this);
		}
		
	}
	
	void OnDisable() 
	{
		if (UI_miniMapDisplay != null)
			UI_miniMapDisplay.Hide(true);
	}

	public void resetObject()
	{
		restoreRemainderCameraOffset();
	}
	
	protected override void OnRestartRoundHazard()
	{
		base.OnRestartRoundHazard();
	}
	
	private void OnEndRoundBandit()
	{
		DestroyObject();
	}
	
	private void restoreRemainderCameraOffset()
	{
		// Returns any offset still added in one call, so a reset does not leave the camera
		// shifted.
		if(offsetAddedToCamera > 0f)
		{
			runnerController.instance.camCtrl.modifyCameraOffset(new Vector3(0f,0f,offsetAddedToCamera));
			offsetAddedToCamera = 0f;
		}
	}
	
	private void removeFromCameraOffset()
	{
		float zRemoveVal = cameraOffsetRemoveZStep*Time.fixedDeltaTime;
		// The step is clamped to what remains, so offsetAddedToCamera lands on exactly 0 instead
		// of going negative. Example: with 0.02 left and a step of 0.06, only 0.02 is given back.
		if(offsetAddedToCamera < zRemoveVal) zRemoveVal = offsetAddedToCamera;
		
		if(offsetAddedToCamera < 0f) offsetAddedToCamera = 0f;
			
		if(offsetAddedToCamera > 0f)
		{
			runnerController.instance.camCtrl.modifyCameraOffset(new Vector3(0f,0f,zRemoveVal));
		}
		offsetAddedToCamera-= zRemoveVal;
	}
	
	private void addToCameraOffset()
	{	
		float zAddVal = cameraOffsetZStep*Time.fixedDeltaTime;
		// The last step is clamped so the total reaches exactly cameraOffsetZToAdd. The negative z
		// pushed here is later returned by removeFromCameraOffset as positive z.
		if(offsetAddedToCamera+zAddVal > cameraOffsetZToAdd) zAddVal = cameraOffsetZToAdd - offsetAddedToCamera;
		
		if(offsetAddedToCamera > cameraOffsetZToAdd) offsetAddedToCamera = cameraOffsetZToAdd;
			
		if(offsetAddedToCamera < cameraOffsetZToAdd)
		{
			runnerController.instance.camCtrl.modifyCameraOffset(new Vector3(0f,0f,-zAddVal));
		}
		offsetAddedToCamera+= zAddVal;
	}	
	
}
