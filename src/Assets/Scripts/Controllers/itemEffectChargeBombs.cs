/*
 * Each press spends a third of the charge through the base and launches a recycled TNT from one
 * unit above the runner, moving 4 up and 9 faster than the runner along z, with random spin.
 */
using System;
using UnityEngine;


public class itemEffectChargeBombs : itemEffectChargeController
{

	public itemEffectChargeBombs ()
	{

	}

	protected override void Start()
	{
		base.Start();
		chargeAmount = 3;
	}
	
	protected override void EventActivateItemEffect ()
	{
		base.EventActivateItemEffect();

		skillEffectTNT newBomb = objectRecycleManager.GetTNT();

		newBomb.gameObject.transform.position = runnerCtrl.rigidbody.position + Vector3.up;
		newBomb.rigidbody.velocity = new Vector3(0, 4, 9 + runnerCtrl.rigidbody.velocity.z);
		newBomb.rigidbody.AddTorque( UnityEngine.Random.onUnitSphere * 10.0f );

	}
}
