/*
 * Recycles a background strip once its far end leaves the camera's left edge. It asks the round
 * controller for a new z, pushes that z three quarters of a width further if the spot would
 * already be on screen, then turns on one random background plane and moves there. SetRoundCtrl
 * must be called before Update first recycles.
 */
using UnityEngine;

public class MesaThirdgroundPlaneController : MonoBehaviour
{
	roundController roundCtrl;
	public float width = 120;
	public GameObject[] backgroundPlanes = new GameObject[4];

	void Start ()
	{
	}

	public void SetRoundCtrl(roundController ctrl)
	{
		roundCtrl = ctrl;
	}

	public void randomSetup()
	{
		for (int i=0;i<backgroundPlanes.Length; i++)
		{
			backgroundPlanes[i].SetActive(false);
		}

		// Integer Random.Range excludes the upper bound, so this picks index 0 to 3 and needs at
		// least four planes.
		int backIndex = Random.Range (0, 4);
		backgroundPlanes [backIndex].SetActive (true);
	}
	
	void Update ()
	{
		Vector3 checkPoint = Camera.main.WorldToViewportPoint(new Vector3(transform.position.x, transform.position.y, transform.position.z+width*0.6f));

		if (checkPoint.x < 0)
		{
			float newZpos = roundCtrl.recycleMesaThirdBackground ();

			Vector3 checkNewPos = Camera.main.WorldToViewportPoint(new Vector3(transform.position.x, transform.position.y, newZpos - width*0.5f));

			if (checkNewPos.x < 1)
			{
				newZpos += width*0.75f;
			}

			randomSetup();

			transform.position = new Vector3(transform.position.x, transform.position.y, newZpos);
		}
	}
}
