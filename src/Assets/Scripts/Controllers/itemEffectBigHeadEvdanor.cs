/*
 * Shows a tap-for-gold button that follows the runner's head bone on screen, and calls
 * runnerCtrl.setBigHeadEvdanor every late update while a runner is set. Round intro completion
 * enables the button and animates it in. LateUpdate then places it over the head each frame, and
 * each tap adds to a counter that pays one gold when it reaches 1. One item is consumed when the
 * round ends, before the base call removes the subscriptions.
 */
using UnityEngine;

public class itemEffectBigHeadEvdanor : itemEffectController
{
	public UIButton TapGoldButton;
	private EZScreenPlacement screenPlacer;
	private bool buttonEnabled = false;
	private float tapStep = 0.25f;
	private float currentVal = 0.6f;

	public itemEffectBigHeadEvdanor()
	{

	}

	/// <summary>
	/// Fetches the button's screen placer and points it at the tagged GUI camera; until this runs,
	/// screenPlacer is null and positioning is skipped.
	/// </summary>
	public override void updateSubElements()
	{
		base.updateSubElements();
		
		screenPlacer = TapGoldButton.transform.GetComponent<EZScreenPlacement>();
		Camera cam = GameObject.FindWithTag("EzGUICamera").camera;
		screenPlacer.SetCamera(cam);
	}

	protected override void runItemEffect()
	{
	}

	protected override void setupEventSubscriptions()
	{
		base.setupEventSubscriptions();
		EventManager.OnRoundIntroComplete += HandleOnRoundIntroComplete;
	}

	void HandleOnRoundIntroComplete ()
	{
		this.buttonEnabled = true;

		//setup the button button...
		this.TapGoldButton.SetColor( Color.white );
		AnimateScale.Do( this.TapGoldButton.gameObject, EZAnimation.ANIM_MODE.To,
		                Vector3.zero, Vector2.one,
		                EZAnimation.elasticOut, 0.8f, 0f, null, null );

		FadeSpriteAlpha.Do( this.TapGoldButton, EZAnimation.ANIM_MODE.From,
		                   new Color(1,1,1,0), EZAnimation.linear,
		                   5, 5, null, null );
	}

	protected override void removeEventSubscriptions()
	{
		base.removeEventSubscriptions();
		EventManager.OnRoundIntroComplete -= HandleOnRoundIntroComplete;
	}

	protected override void OnEndRoundItemEffect()
	{
		consumeItem();
		base.OnEndRoundItemEffect();
	}

	private void UpdateButtonPosition()
	{
		if(buttonEnabled)
		{
			if(this.TapGoldButton.gameObject.activeSelf == false)
			{
				this.TapGoldButton.gameObject.SetActive(true);
			}

			// The anchor is half a unit along the head bone's negative right axis, projected
			// through the main camera into pixels.
			Vector3 headPos = runnerCtrl.evdanorHeadBone.transform.position + (runnerCtrl.evdanorHeadBone.transform.right * - 0.5f);
			Vector3 screenPos = Camera.main.WorldToScreenPoint(headPos);

			if(screenPlacer != null)
				screenPlacer.PositionOnScreen((int)screenPos.x,(int)screenPos.y, 40);
		}
		else if(this.TapGoldButton.gameObject.activeSelf == true)
		{
			this.TapGoldButton.gameObject.SetActive(false);
		}
	}

	private void LateUpdate()
	{
		if(runnerCtrl != null)
		{
			runnerCtrl.setBigHeadEvdanor();
			this.UpdateButtonPosition();
		}
	}

	public void EventTapGold()
	{
		// Starting at 0.6 with steps of 0.25, the first gold comes on the second tap (0.85, then
		// 1.1); the value then resets to 0, so every fourth tap after that reaches exactly 1.0.
		this.currentVal += tapStep;

		if(currentVal >= 1)
		{
			this.currentVal = 0;
			runnerCtrl.queSFX( runnerController.soundTypes.collectGold, runnerCtrl.evdanorHeadBone.transform.position, 1 );
			roundController.roundGoldCollected++;
			gameController.instance.modifyPlayerGold(1);
		}

	}

	protected override void removeItemEffectIcon()
	{
		base.removeItemEffectIcon();
		EZAnimator.instance.Stop(this.TapGoldButton.gameObject);
	}


}
