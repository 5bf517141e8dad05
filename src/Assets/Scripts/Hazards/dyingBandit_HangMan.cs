using UnityEngine;

public class dyingBandit_HangMan : displayPropController 
{
	
	public Transform nooseRef;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The noose swings ±10 degrees about its local left axis with a period of about 1.05 s.
		if(gameObject.activeInHierarchy)
		{
		float speed = 6f;
		float degrees = 10f;
		float degVar = Mathf.Sin(Time.time*speed)*degrees;
		nooseRef.localRotation = Quaternion.AngleAxis(degVar, Vector3.left);
		}
	}
}
