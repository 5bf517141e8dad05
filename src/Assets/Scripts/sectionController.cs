/*
 * Holds a section's width, its recycler and a static-hazard flag.
 */
using UnityEngine;

public class sectionController : MonoBehaviour
{
	public float width;
	public ObjectRecycler recylerControl;
    public bool disableStaticHazards;

}
