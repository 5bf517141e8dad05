/*
 * Spins the object about the world up axis each frame, scaled by frame time.
 */
using UnityEngine;

public class Menu3DObject : MonoBehaviour
{
	float spinStrength = 0.5f;

	void Start ()
	{
	}
	
	void Update ()
	{
		transform.RotateAround(Vector3.up , spinStrength * Time.deltaTime);
	}
}
