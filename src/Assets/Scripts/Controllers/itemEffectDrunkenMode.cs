/*
 * A charge charm whose press, if no spell is active, spends a third of the charge and starts five
 * seconds of invincibility with a darkening tint and a pulsing blur. Update counts the time down,
 * fading the tint back toward white and the blur down. When the time reaches zero, or the round
 * ends, the invincibility, tint and blur are reset.
 */
using UnityEngine;


public class itemEffectDrunkenMode : itemEffectChargeController
{
	private bool isInDrunkMode = false;
	private float chargeEffectDuration = 5.0f;
	private float chargeEffectDurationRestore = 5.0f;

	private Color colorMultResults = Color.white;

	public itemEffectDrunkenMode ()
	{

	}

	protected override void Start()
	{
		base.Start();
		chargeAmount  = 3;
		chargeEffectDuration = chargeEffectDurationRestore;

		Camera.main.GetComponent<Blur>().enabled = false;
	}

	protected override void EventActivateItemEffect()
	{
		// Presses during an active spell are ignored, so they spend no charge.
		if(isInDrunkMode == false)
		{
			base.EventActivateItemEffect();
			isInDrunkMode = true;

			//turn on player invincibility...
			runnerCtrl.enterInvincibilitySecondary();

			chargeEffectDuration = chargeEffectDurationRestore;
		
			Camera.main.GetComponent<Blur>().enabled = true;

			if(chargeControlInst != null)
			{
				chargeControlInst.SetColor(new Color(1,1,1,0.25f));
			}

		}
	}


	protected override void OnEndRoundItemEffect()
	{
		base.OnEndRoundItemEffect();

		isInDrunkMode = false;
		//then reset...
		restoreWorldTints();

		runnerCtrl.exitInvincibilitySecondary();
		
		Camera.main.GetComponent<Blur>().enabled = false;
	}

	private void restoreWorldTints()
	{
		dayNightController.instance.setMadnessTint();
	}




	private void Update()
	{
		if(isInDrunkMode)
		{
			chargeEffectDuration -= Time.deltaTime;
			Color colorBase = new Color(0.01f, 0.01f, 0.01f);  //need to inverse the result DRUNK
			// t rises from 0 to 1 as the time runs out, so at 2.5 of 5 seconds the tint is about
			// halfway from near-black to white. In the blur, the term 8 × remaining fraction
			// shrinks from 8 to 0 while the sine adds a ±2 wobble, leaving about 1 at the end.
			colorMultResults = Color.Lerp(colorBase, Color.white,  1 - (chargeEffectDuration / chargeEffectDurationRestore));
			if(roundController.inMadnessMode == false)
			{
				dayNightController.instance.overrideTint(Color.white, colorMultResults);
			}

			//blur
			Camera.main.GetComponent<Blur>().blurSize = 1 + Mathf.Sin(chargeEffectDuration * 15) * 2 + ((8 * (chargeEffectDuration / chargeEffectDurationRestore))); 
			if(chargeEffectDuration <= 0)
			{
				if(chargeControlInst != null)
				{
					chargeControlInst.SetColor(Color.white);
				}

				isInDrunkMode = false;

				runnerCtrl.exitInvincibilitySecondary();

				//then reset...
				restoreWorldTints();
				
				Camera.main.GetComponent<Blur>().enabled = false;
			}
		}
	}
}
