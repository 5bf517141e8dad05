/*
 * Base class for display props; it only holds an ObjectRecycler reference.
 */
using UnityEngine;

public class displayPropController : MonoBehaviour 
{
	public ObjectRecycler recylerControl;
}
