/*
 * Records each bull reported as created. Every physics step, it kills any active bull within 12
 * units ahead of the runner along z and pulses the icon for each kill. Removing subscriptions also
 * empties the list.
 */
using UnityEngine;
using System.Collections.Generic;


public class itemEffectKillBullsCreated : itemEffectController
{
	
	private List<hazardController> activeBullEntities = new List<hazardController>(50);
	private float killDistance = 12.0f;

	public itemEffectKillBullsCreated ()
	{

	}

	protected override void runItemEffect()
	{
		//nothing to do here....
	}
	
	protected override void FixedUpdate ()
	{
		base.FixedUpdate();
		
		// Walks backwards, so removing entry i leaves the unvisited lower indices in place.
		for(int i = activeBullEntities.Count - 1; i >= 0; i--)
		{
			GameObject eachBull = activeBullEntities[i].gameObject;
			float diffDist = eachBull.rigidbody.position.z - runnerCtrl.rigidbody.position.z;
			
			// Negative distances, for bulls already behind the runner, also count; inactive bulls
			// stay listed until they are active within range.
			if(diffDist < killDistance && eachBull.activeInHierarchy)
			{
				//kill the bull...
				bullController bull = eachBull.GetComponent<bullController>();
				bull.killBull();
				performIconPulse();

				activeBullEntities.Remove(activeBullEntities[i]);
			}
		}
	}
	
	protected override void setupEventSubscriptions()
	{
		base.setupEventSubscriptions();
		EventManager.OnReportHazardCreated += OnReportHazardCreatedCharm;
	}
	
	private void OnReportHazardCreatedCharm(hazardController.hazardTypes type, hazardController obj)
	{
		if (type == hazardController.hazardTypes.bull)
		{
			activeBullEntities.Add(obj);
		}
	}
	
	protected override void removeEventSubscriptions()
	{
		base.removeEventSubscriptions();
		// A fresh list of the same capacity drops every tracked bull.
		activeBullEntities = new List<hazardController>(activeBullEntities.Capacity);
		EventManager.OnReportHazardCreated -= OnReportHazardCreatedCharm;
	}
	

}
