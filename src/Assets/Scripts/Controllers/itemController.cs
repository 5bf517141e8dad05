/*
 * Drives a pickup in the runner: it spins and pulses each frame, shows a minimap marker while
 * uncollected, and when a runner touches it, applies its type's effect, updates round and player
 * totals, dispatches a collect event and frees itself to the recycler. itemCollected is the shared
 * guard: setup and a round restart clear it, while collection or DestroyItem set it. Gold and
 * chests also report themselves missed once.
 */
using UnityEngine;

public class itemController : MonoBehaviour {

	public UIButton UI_miniMapPotionPrefab;
	public UIButton UI_miniMapBrainPrefab;

	public ObjectRecycler recylerControl;

	private miniMapController miniMapCtrl;
	private EventManager eventManagerRef;
	private UIButton UI_miniMapDisplay;

	public platformController parentPlatformControl;
	public itemTypes itemType;

	/// <summary>
	/// Set once the item is picked up or forced; blocks repeat triggers and hides the minimap
	/// marker.
	/// </summary>
	protected bool itemCollected;

	/// <summary>
	/// Keeps a passed gold item from being reported missed more than once per setup.
	/// </summary>
	protected bool flagMissed;

	public enum itemTypes {
		brain,
		potion,
		gold,
		goldChest
	}

	protected virtual void Start() {
		if (miniMapCtrl == null) {
			miniMapCtrl = miniMapController.instance;
		}

		eventManagerRef = GameObject.Find("EventManager").GetComponent<EventManager>();

		EventManager.OnRestartRound += OnRestartRoundItem;

	}

	public virtual void performSetup()
	{
		//this object is reused in the runner, so reset its state.
		itemCollected = false;
		flagMissed = false;
	}

	/// <summary>
	/// Potions get the potion marker and every other type falls back to the brain marker, parented
	/// under the minimap.
	/// </summary>
	protected virtual void SetupMiniMap() {

		if (itemType == itemTypes.potion)
		{
			UI_miniMapDisplay = Object.Instantiate( UI_miniMapPotionPrefab ) as UIButton;
			UI_miniMapDisplay.name = "miniMapPotion";
			UI_miniMapDisplay.transform.parent = miniMapCtrl.transform;
		}
		else
		{
			UI_miniMapDisplay = Object.Instantiate( UI_miniMapBrainPrefab ) as UIButton;
			UI_miniMapDisplay.name = "miniMapBrain";
			UI_miniMapDisplay.transform.parent = miniMapCtrl.transform;
		}
	}

	protected virtual void OnTriggerEnter( Collider other ) {
		// Stops a second contact from collecting the same item again before it is recycled.
		if (itemCollected == true) {
			return;
		}

		runnerController colRunner = other.gameObject.GetComponent<runnerController>();

		if (eventManagerRef != null && colRunner != null && colRunner != null) {
			switch (itemType) {
				case itemTypes.brain:
					colRunner.queSFX( runnerController.soundTypes.collectItemBrain, this.gameObject.transform.position, 1.0f );
					// Madness granted is base amount times multiplier, for example 0.1 times 2
					// gives 0.2.
					float madnessBrainItemAmountMod = roundController.madnessBrainItemAmount * roundController.madnessBrainItemMult;
					eventManagerRef.DispatchOnCollectMadnessItem( madnessBrainItemAmountMod, this.gameObject.transform.position );
				break;
				case itemTypes.potion:
					colRunner.queSFX( runnerController.soundTypes.collectItemPotion, this.gameObject.transform.position, 1.0f );
					float madnessPotionItemAmountMod = roundController.madnessPotionItemAmount * roundController.madnessPotionItemMult;
					eventManagerRef.DispatchOnCollectMadnessItem( madnessPotionItemAmountMod, this.gameObject.transform.position );
					colRunner.curePoison();
					colRunner.slow();
				break;
				case itemTypes.gold:
					colRunner.queSFX( runnerController.soundTypes.collectGold, this.gameObject.transform.position, 1.0f );
					// With amount 1 and multiplier 3, both the round tally and the player's gold
					// rise by 3.
					int goldAmountMod = roundController.goldCollectionAmount * roundController.goldCollectionAmountMult;
					roundController.roundGoldCollected += goldAmountMod;
					gameController.instance.modifyPlayerGold( goldAmountMod );
				break;
				case itemTypes.goldChest:
					colRunner.queSFX( runnerController.soundTypes.collectGoldChest, this.gameObject.transform.position, 1.0f );
					int chestGoldAmountMod = roundController.goldChestCollectionAmount * roundController.goldChestCollectionMult;
					roundController.roundGoldCollected += chestGoldAmountMod;
					gameController.instance.modifyPlayerGold( chestGoldAmountMod );
				break;
				default:
				break;
			}
			// Counted for every type, including one that reaches the default case.
			roundController.roundItemsCollected++;

			itemCollected = true;
			eventManagerRef.DispatchOnPlayerCollectItem( itemType );

			objectRecycleManager.FreeUpItem( this );

		}

	}

	public virtual void resetItem() {
	}

	protected virtual void OnRestartRoundItem() {
		itemCollected = false;
	}

	/// <summary>
	/// Marks the item collected first, so neither the trigger nor the missed-gold check acts on it,
	/// then frees it only while it is active in the hierarchy.
	/// </summary>
	public void DestroyItem() {
		forceItemCollected();
		if (this.gameObject.activeInHierarchy) {
			objectRecycleManager.FreeUpItem( this );
		}
	}

	public void forceItemCollected() {
		itemCollected = true;
	}

	void Update() {
		transform.Rotate( Vector3.up * 100 * Time.deltaTime );

		float pulseSpeed = 4.0f;
		float amp = 0.25f;
		float baseVal = 1.0f + amp;
		// Scale swings between 1.0 and 1.5 (1.25 plus or minus 0.25); the z term offsets the
		// phase, so items at different depths pulse out of step.
		transform.localScale = Vector3.one * ( baseVal + Mathf.Sin(transform.position.z * 15.64378f + pulseSpeed * Time.time) * amp );

		//minimap updateitemlogic.
		if (UI_miniMapDisplay != null) {
			if (itemCollected == false) {
				UI_miniMapDisplay.Hide( false );
				miniMapCtrl.UpdateMiniMapPointDisplay( UI_miniMapDisplay, new Vector3( transform.position.x, transform.position.y - 0.5f, transform.position.z ) );
			}
			else {
				UI_miniMapDisplay.Hide( true );
			}
		}

		if (itemType == itemTypes.gold || itemType == itemTypes.goldChest) {
			if (itemCollected == false && flagMissed == false) {
				// A chest at z 100 counts as missed once the character's z passes 105.
				if (roundController.instance.GetCharacter().rigidbody.position.z > transform.position.z + 5.0f) {
					if (itemType == itemTypes.goldChest) {
						// A chest counts its base amount as missed and a coin counts 1; neither
						// uses the multipliers.
						roundController.roundGoldMissed += roundController.goldChestCollectionAmount;
						EventManager.instance.DispatchOnPlayerMissedGold(roundController.goldChestCollectionAmount);
					}
					else {
						roundController.roundGoldMissed++;
						EventManager.instance.DispatchOnPlayerMissedGold(1);
					}
					flagMissed = true;
				}
			}
		}
	}

	/// <summary>
	/// Hides the marker on disable, so a recycled item leaves no marker behind.
	/// </summary>
	protected virtual void OnDisable() {
		if (UI_miniMapDisplay != null) {
			UI_miniMapDisplay.Hide( true );
		}
	}
}
