/*
 * Base for charm effects driven by a HUD charge button with a progress meter. addItemEffectIcon
 * builds the button and meter once and hides them, and round intro completion shows them and fades
 * them in. Presses and holds arrive through the input delegate and FixedUpdate and spend
 * chargeValue from 1 toward 0; an empty charge tears the control down. Subclasses override the
 * press, hold and release hooks.
 */
using System;
using UnityEngine;

public class itemEffectChargeController : itemEffectController
{
	public AudioClip ActivateSoundClip;
	public UIButton chargeControlPrefab;

	public UIButton chargeControlInst;
	
	private UIProgressBar sliderRef;
	
	private bool isTouchDown = false;
	protected float chargeValue = 1;
	protected float chargeAmount = 3; //3 times in a round..

	private Vector3 posOffset = new Vector3(-24, -16, 5);
	private Vector3 restoreCharmTextPos = Vector3.zero;

	public itemEffectChargeController ()
	{

	}


	//con't put this in start call, start is only called once, need to remove icon after each use.
	//Start is then called in the next TapDown, killing the body of the item effect.
	protected override void addItemEffectIcon()
	{
		base.addItemEffectIcon();

		// The null check stops a second control being built while one exists; after
		// removeItemEffectIcon nulls it, the next call builds a fresh one.
		if(chargeControlInst == null)
		{
			chargeControlInst = (UIButton)Instantiate(chargeControlPrefab);
			chargeControlInst.managed = true;
			gameHUDController.instance.GameHudSpriteManager.AddSprite( chargeControlInst );
			chargeControlInst.SetDrawLayer( -2 );
			chargeControlInst.SetColor( new Color(1,1,1,0) );

			if(activeEffectIcon != null)
			{
				// The control rides on the effect icon; the icon's text position is saved before
				// it is moved, so removal and round end can put it back.
				chargeControlInst.transform.parent = activeEffectIcon.transform;
				chargeControlInst.transform.localPosition = posOffset;

				//set the text box pos...
				restoreCharmTextPos = activeEffectIcon.spriteText.transform.localPosition;
				activeEffectIcon.spriteText.transform.localPosition = new Vector3(-36.9f,-37.7f,activeEffectIcon.spriteText.transform.localPosition.z);
				activeEffectIcon.spriteText.Text = "Charge Available".ToUpper();
			}

			// The meter is expected as the button's first child, so it is destroyed together with
			// the button's GameObject.
			sliderRef = chargeControlInst.transform.GetChild(0).GetComponent<UIProgressBar>();
			
			sliderRef.managed = true;
			gameHUDController.instance.GameHudSpriteManager.AddSprite( sliderRef );
			sliderRef.SetDrawLayer( -1 );

			sliderRef.Value = 1;
			sliderRef.gameObject.SetActive(false);
			chargeControlInst.gameObject.SetActive(false);

			chargeControlInst.AddInputDelegate(MyInputDel);
		}
	}
	
	/// <summary>
	/// A press fires one discrete activation and marks the button held; a release, release-off or
	/// tap clears the hold and calls EventTouchEnd.
	/// </summary>
	void MyInputDel (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			isTouchDown = true;

			EventActivateItemEffect();
		}

		//force touch up, event doesnt fire, as the hud holds this regularly
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			isTouchDown = false;
			EventTouchEnd();
		}
	}
	
	protected virtual void EventTouchEnd()
	{}
	
	protected virtual void EventActivateItemEffect ()
	{
		runnerCtrl.PlayMyClipAtPoint(ActivateSoundClip, runnerCtrl.rigidbody.position, 1.0f);

		//default to 3, looks like that's how many items..Ok to hard code to three
		float unitDrain = 1 / chargeAmount;

		// chargeAmount is a float, so 1 / chargeAmount divides in floating point; with a value of
		// 3, each press lowers the meter by a third.
		chargeValue -= unitDrain;
		if(chargeValue <= 0)
		{
			removeItemEffectIcon();
		}
		else
		{
			UpdateChargeMeter(chargeValue);
		}
	}
	
	protected virtual void EventActivateItemEffectByCharge()
	{
		
	}
	
	protected virtual void UpdateChargeMeter(float val)
	{
		if(sliderRef != null)
		{
			sliderRef.Value = val;
		}
	}
	
	protected override void FixedUpdate ()
	{
		base.FixedUpdate();
		
		// Continuous hook for subclasses, run once per physics step only while the button is held
		// and charge remains.
		if(isTouchDown && chargeValue > 0)
		{
			EventActivateItemEffectByCharge();
		}
	}
	
	protected override void removeItemEffectIcon()
	{
		if(chargeControlInst != null)
		{
			// The text is restored before the base call, because that call nulls activeEffectIcon.
			activeEffectIcon.spriteText.transform.localPosition = restoreCharmTextPos;

			chargeControlInst.RemoveInputDelegate(MyInputDel);
			
			EZAnimator.instance.Stop(chargeControlInst);
			EZAnimator.instance.Stop(sliderRef);
			
			chargeControlInst.Delete();
			sliderRef.Delete();

			//need to force remove the UITweenSystem, so manual removal from scene
			GameObject.Destroy(chargeControlInst.gameObject);
			
			chargeControlInst = null;
			sliderRef = null;
		}

		chargeValue = 1;
		isTouchDown = false;
		base.removeItemEffectIcon();
	}
	
	protected override void OnRoundIntroCompleteEffect()
	{
		base.OnRoundIntroCompleteEffect();

		// Expects addItemEffectIcon to have already built the control and the meter.
		chargeControlInst.gameObject.SetActive(true);
		sliderRef.gameObject.SetActive(true);

		chargeControlInst.SetColor(new Color(1,1,1,0));
		sliderRef.SetColor(new Color(1,1,1,0));


		FadeSpriteAlpha.Do( chargeControlInst, EZAnimation.ANIM_MODE.To,
		                   Color.white, EZAnimation.linear,
		                   0.4f, 1.2f, null, null );

		FadeSpriteAlpha.Do( sliderRef, EZAnimation.ANIM_MODE.To,
		                   Color.white, EZAnimation.linear,
		                   0.4f, 1.2f, null, null );
	}
	
	private void completeFade(EZAnimation anim)
	{
		if(chargeControlInst != null)
		{
		}
	}
	
	protected override void OnEndRoundItemEffect ()
	{
		base.OnEndRoundItemEffect();
		
		// The base call has already unsubscribed; the control is only hidden here, not destroyed,
		// and the charge refills to 1.
		if(chargeControlInst != null)
		{
			chargeControlInst.gameObject.SetActive(false);
			sliderRef.gameObject.SetActive(false);

			activeEffectIcon.spriteText.Text = "CHARM EQUIPPED";
			activeEffectIcon.spriteText.transform.localPosition  = restoreCharmTextPos;


			chargeControlInst.SetColor(Color.white);
		}
		
		chargeValue = 1;
		
		isTouchDown = false;
	}
	
	public override void DestroyObject ()
	{
		base.DestroyObject ();
	}
}
