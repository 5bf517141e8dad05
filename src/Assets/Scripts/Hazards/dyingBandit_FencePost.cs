using UnityEngine;

/// <summary>
/// Adds no behaviour beyond displayPropController.
/// </summary>
public class dyingBandit_FencePost : displayPropController 
{

		
	// Use this for initialization
	void Start () 
	{
	
	}
}
