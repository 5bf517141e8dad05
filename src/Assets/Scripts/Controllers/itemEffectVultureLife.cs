/*
 * Each destroyed vulture opens or restarts a 30 second window in which the round's death response
 * is life-continue, shown by an extra HUD icon next to the effect icon. FixedUpdate counts the
 * window down in unpaused time and, at zero, returns the death response to normal unless a
 * life-continue charm or hat is equipped. A death with neither equipped flags the item, and a
 * life-continue used inside the window then consumes it.
 */
using UnityEngine;

/** When a Vulture is destroyed while the item is active, the Player continues after dying
 * within 30 seconds of having destroyed the Vulture.
 */

public class itemEffectVultureLife : itemEffectController {

	private float lifeCoolDownDuration = 30.0f;

	public UIButton extraHUDIconPrefab;
	public UIButton extraHUDIconInst;

	private float lifeCooldown;
	private bool flagForConsumtion;

	protected override void runItemEffect() {
	}

	public override void updateSubElements() {
		base.updateSubElements();
		// Only while the window is open does the icon show and follow the effect icon, offset to
		// its left and down.
		if (extraHUDIconInst != null && lifeCooldown > 0.0f) {
			extraHUDIconInst.Hide(false);
			if (activeEffectIcon != null) {
				extraHUDIconInst.transform.position = activeEffectIcon.transform.position + new Vector3( -26.4f, -4.19f, -2.0f );
			}
		}
	}

	protected override void performIconPulse() {
		base.performIconPulse();
		if (extraHUDIconInst != null) {
			// Starts from zero scale, then animates from 1.5 down to 1.
			extraHUDIconInst.transform.localScale = Vector3.zero;
			AnimateScale.Do(extraHUDIconInst.gameObject,EZAnimation.ANIM_MODE.FromTo,Vector3.one * 1.5f,Vector3.one,EZAnimation.linear,0.3f,0.3f, null, null);
		}
	}

	protected override void addItemEffectIcon() {
		base.addItemEffectIcon();

		// Created only once and kept hidden until a vulture kill opens the window.
		if (extraHUDIconInst == null) {
			extraHUDIconInst = Object.Instantiate( extraHUDIconPrefab ) as UIButton;
			if (activeEffectIcon != null) {
				extraHUDIconInst.transform.position = activeEffectIcon.transform.position + new Vector3( 10.0f, 0.0f, -1.0f );

			}

			extraHUDIconInst.Hide( true );
		}
	}

	void addToLifeResurrect() {
		//display the active effect icon as on again;
		if (extraHUDIconInst != null) {
			extraHUDIconInst.Hide( false );
			if (activeEffectIcon != null) {
				extraHUDIconInst.transform.position = activeEffectIcon.transform.position + new Vector3( -26.4f, -4.19f, -2.0f );
			}
		}
		roundController.deathResponse = roundController.deathResponseType.lifeContinue;
		// Restarts rather than adds: a second kill 20 seconds into the window resets it to 30, so
		// cover lasts until 50 seconds after the first kill.
		lifeCooldown = lifeCoolDownDuration;
		performIconPulse();
	}

	protected override void setupEventSubscriptions() {
		base.setupEventSubscriptions();
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedItem;
		EventManager.OnUseLifeContinue += OnUseLifeContinueItem;
		EventManager.OnPlayerDie += OnPlayerDieItem;
	}

	protected override void removeEventSubscriptions() {
		base.removeEventSubscriptions();
		EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedItem;
		EventManager.OnUseLifeContinue -= OnUseLifeContinueItem;
		EventManager.OnPlayerDie -= OnPlayerDieItem;
	}

	void OnPlayerDieItem() {
		//flag for consumption when UseLifeContinue is called.
		if (runnerController.instance.checkIsLifeContinueCharmItemEquipped() == false
			&& runnerController.instance.checkIsLifeContinueHatEquipped() == false) {
			flagForConsumtion = true;
		}

	}

	void OnUseLifeContinueItem() {
		//if it's able to consume this item and life cooldown is greater than 0.0... kill cooldown and consume the item
		if (flagForConsumtion == true && lifeCooldown > 0.0f
		    && runnerController.instance.checkIsLifeContinueCharmItemEquipped() == false
		    && runnerController.instance.checkIsLifeContinueHatEquipped() == false) {
			lifeCooldown = 0.0f;
			//hide the extra icon
			if (extraHUDIconInst != null) {
				extraHUDIconInst.Hide( true );
			}
			consumeItem();
			flagForConsumtion = false;
		}
	}

	void OnReportHazardDestroyedItem( hazardController.hazardTypes type ) {
		if (type == hazardController.hazardTypes.vulture) {
			addToLifeResurrect();
		}
	}

	protected override void FixedUpdate() {
		base.FixedUpdate();

		//Cooldown Handler....
		if (Time.timeScale == 0.0f) {
			return;
		}

		if (lifeCooldown > 0.0f) {
			lifeCooldown -= Time.fixedDeltaTime;
			if (lifeCooldown <= 0.0f) {
				if (extraHUDIconInst != null) {
					extraHUDIconInst.Hide( true );
				}
				// With a life-continue charm or hat equipped, the death response is left
				// unchanged.
				if (runnerController.instance.checkIsLifeContinueCharmItemEquipped() == false
				    && runnerController.instance.checkIsLifeContinueHatEquipped() == false) {
					roundController.deathResponse = roundController.deathResponseType.normal;
				}
			}
			else if(roundController.deathResponse != roundController.deathResponseType.lifeContinue) { 
				// Sets life-continue again on each step while the window is open, so any other
				// change to the death response does not last.
				roundController.deathResponse = roundController.deathResponseType.lifeContinue;
			}
		}
	}

	public override bool isItemRunningEffect() {
		// True only while the window is open.
		return ((lifeCooldown > 0.0f) ? true : false);
	}

	public override void DestroyObject() {
		// Closes the window before removing the icon; the reference is nulled so that
		// addItemEffectIcon would build a new one.
		lifeCooldown = 0.0f;
		if (extraHUDIconInst != null) {
			EZAnimator.instance.Stop( extraHUDIconInst.gameObject );
			extraHUDIconInst.Delete();
			Object.Destroy( extraHUDIconInst );
			extraHUDIconInst = null;
		}
		base.DestroyObject();

	}
}
