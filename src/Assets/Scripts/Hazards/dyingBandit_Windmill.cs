using UnityEngine;

public class dyingBandit_Windmill : displayPropController 
{
	public Transform bladesRef;

	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(gameObject.activeInHierarchy)
		{
			// Turns 4 degrees per second about the world left axis, independent of frame rate.
			bladesRef.Rotate(Vector3.left,Time.deltaTime*4f, Space.World);
		}
	}	
}
