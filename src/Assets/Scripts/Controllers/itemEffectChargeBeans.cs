/*
 * Turns the charge button into a hold-to-fly boost: while the button is held, each physics step
 * drains charge at 0.15 per second and pushes the runner upward, with particles and looping audio.
 * A press by itself spends nothing. Releasing stops the particles and audio, and an empty charge
 * removes the control.
 */
using UnityEngine;


public class itemEffectChargeBeans : itemEffectChargeController
{
	private float jumpStrength = 30.0f;

	public itemEffectChargeBeans ()
	{

	}


	protected override void Start()
	{
		base.Start();
		chargeAmount = 1;
	}

	protected override void EventActivateItemEffectByCharge ()
	{
		base.EventActivateItemEffectByCharge();
		// This runs from FixedUpdate, so a full charge of 1 lasts about 6.7 seconds of holding.
		chargeValue -= (Time.deltaTime * 0.15f) ;

		if(chargeValue <= 0)
		{
			removeItemEffectIcon();
		}
		else
		{
			performRocketBoost();
			UpdateChargeMeter(chargeValue);
		}

	}


	protected override void removeItemEffectIcon()
	{
		base.removeItemEffectIcon();

		runnerCtrl.noxiousParticles.enableEmission = false;
		runnerCtrl.noxiousParticles.Stop();
		runnerCtrl.gameObject.audio.Stop();
	}

	private void performRocketBoost()
	{
		//overrided jump...
		float	verticalScalar = 1.0f + runnerCtrl.rigidbody.velocity.y * -0.125f;
		// Lift fades as upward speed rises: the scalar is 1 - vy/8 clamped to 0..1, so vy 4 gives
		// half lift, vy 8 or more gives none, and falling gives full lift.
		verticalScalar = (verticalScalar < 0) ? 0 : ((verticalScalar > 1) ? 1 : verticalScalar);

		float upFactor = runnerCtrl.rigidbody.velocity.y + ((jumpStrength * Time.deltaTime) * verticalScalar);

		runnerCtrl.rigidbody.velocity = new Vector3(runnerCtrl.rigidbody.velocity.x, upFactor, runnerCtrl.rigidbody.velocity.z);

		if(runnerCtrl.currentBehaviour != runnerController.behaviourTypes.jumping)
		{
			runnerCtrl.animation.CrossFade("jump", 0.1f );
			runnerCtrl.animation["jump"].wrapMode = WrapMode.ClampForever;
			runnerCtrl.currentBehaviour = runnerController.behaviourTypes.jumping;
			runnerCtrl.dustCloud.emit = false;
		}

		if( runnerCtrl.gameObject.audio.isPlaying == false)
		{
			runnerCtrl.gameObject.audio.Play();
		}

		runnerCtrl.noxiousParticles.enableEmission = true;
		runnerCtrl.noxiousParticles.Play();

	}

	protected override void EventActivateItemEffect ()
	{

	}

	protected override void EventTouchEnd()
	{
		runnerCtrl.noxiousParticles.enableEmission = false;
		runnerCtrl.noxiousParticles.Stop();
		runnerCtrl.gameObject.audio.Stop();
	}
}
