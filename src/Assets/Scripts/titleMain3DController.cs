/*
 * Places the title model once at start, five units before the main camera at a point scaled from
 * screen height, then enlarges it 1.5 times.
 */
using UnityEngine;

public class titleMain3DController : MonoBehaviour
{
	void Start ()
	{
		// set the position of the model

		float screenHeight = Screen.height;
		Vector3 pos3D = Camera.main.ScreenToWorldPoint (new Vector3 (screenHeight*0.35f, screenHeight - screenHeight*0.22f, 5f));
		transform.position = pos3D;
		
		// scale it
		float scale = 1.5f;
		transform.localScale = new Vector3 (1.462675f*scale, 1.023873f*scale, 1.462675f*scale);
	}
	
	void Update ()
	{	
	}
}
