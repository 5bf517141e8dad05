/*
 * Scales a background to the device aspect and scrolls its texture sideways as the main camera
 * moves in z.
 */
using UnityEngine;

public class backgroundController : MonoBehaviour {
	
	public GameObject backgroundPlane;
	
	private float mapOffsetX;
	private float moveSpeed = 0.0025f;
	private float prevCamPosZ = 0.0f;
	
	void Start () {
		float aspect = gameController.getDeviceAspect();
		if(aspect != 1.5f){
			transform.localScale = Vector3.one * (aspect + 0.5f);
		}
	}
	
	void Update () {
		float changeInZDist = Camera.main.transform.position.z - prevCamPosZ;
		// Example: a camera advance of 100 units shifts the offset by 0.25; C# % keeps the sign,
		// so moving backward gives negative offsets.
		mapOffsetX += changeInZDist * moveSpeed;
		mapOffsetX = mapOffsetX % 1; //texture map x-offset param wraps to [0 .. 1]; //auto-tiling mapping -> offsets NOT limited to [0 .. 1];
		backgroundPlane.renderer.sharedMaterial.SetTextureOffset("_MainTex",new Vector3(mapOffsetX,0));
		prevCamPosZ = Camera.main.transform.position.z;
		
	}
}
