using UnityEngine;

/// <summary>
/// Holds only a recycler reference. Start and Update do nothing.
/// </summary>
public class cliffGreebleController : MonoBehaviour {
	
	public ObjectRecycler recylerControl;

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
}
