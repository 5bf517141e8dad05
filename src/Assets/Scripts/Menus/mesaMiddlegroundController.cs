using UnityEngine;

public class mesaMiddlegroundController : MonoBehaviour {
	
	public float mesaGroundMaxSpacing;
	public float mesaGroundCameraEdge;
	

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
		// The distance between mesa middleground moves along if mesa is found out of camera view
		Vector3 viewportMesa = Camera.main.WorldToViewportPoint(new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z+mesaGroundCameraEdge));
		
		
		//mesa ground is out of camera left view
		if(viewportMesa.x < 0){
			//drag to the front and slight ramdomnize rotation position
			float currentCamPosZ = Camera.main.transform.position.z;
			
			
			// The piece is placed ahead of the camera edge by 0 to mesaGroundMaxSpacing, so
			// recycled pieces are not evenly spaced.
			float groundFrontDistance = Random.Range(0, mesaGroundMaxSpacing);
			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, currentCamPosZ + mesaGroundCameraEdge + groundFrontDistance);
			
			// The integer overload of Random.Range gives whole degrees from 0 to 359.
			this.transform.Rotate(Vector3.up, Random.Range(0, 360));
		}
		
	}
}
