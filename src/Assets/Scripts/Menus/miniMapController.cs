/*
 * Places UIButton markers on a screen-space minimap from world positions relative to the main
 * camera, mapping world z to map x and world y to map y with separate scales. Every update first
 * disables an enabled collider on the marker. Markers stay hidden while the static enable flag is
 * off, and that flag is set back to true when a round ends.
 */
using UnityEngine;

public class miniMapController : MonoBehaviour {
	
	[HideInInspector]
	public static miniMapController instance;
	
	/// <summary>
	/// Static, so every instance shares it and it keeps its value until changed.
	/// </summary>
	public static bool isMiniMapEnable = true;
	
	//position of minimap on the screen
	public Vector2 mapScreenOrigin = new Vector2(50.0f, -15.0f);
	private float mapScaleX = 1.5f;
	private float mapScaleY = 3.5f;
	
	/// <summary>
	/// Lets objects up to 10 units behind the camera in z still count as on the map.
	/// </summary>
	float leftEdgeFactor = 10.0f;
	
	void Awake() {
		instance = this;
	}
	
	void Start () {
		EventManager.OnEndRound += OnEndRoundMiniMap;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void checkRemoveCollider(UIButton miniMapPointObj){
		// Disables the marker's collider only when one exists and is enabled.
		if(miniMapPointObj.collider != null && miniMapPointObj.collider.enabled){
			miniMapPointObj.collider.enabled = false;
		}
	}
	
	//show map point on Minimap - for individual sprite objects
	public void UpdateMiniMapPointDisplay(UIButton miniMapPointObj, Vector3 objectPos){
		
		
		checkRemoveCollider(miniMapPointObj);
		
		
		if(isMiniMapEnable){
			Vector3 camPos = Camera.main.transform.position;
			
			// For an object 20 ahead of the camera in z and 2 above it, ZPos is 50 + 20*1.5 = 80
			// and YPos is -15 + 2*3.5 = -8; testEdgePos is (20+10)*1.5 = 45, so the marker is
			// shown.
			float testEdgePos = (objectPos.z - camPos.z + leftEdgeFactor) * mapScaleX;		
			float ZPos = mapScreenOrigin.x + ((objectPos.z - camPos.z) * mapScaleX);
			float YPos = mapScreenOrigin.y + ((objectPos.y - camPos.y) * mapScaleY);
			// A depth of 0 is replaced with 21; any other depth is kept.
			float currentDepth = miniMapPointObj.transform.localPosition.z == 0.0f ? 21.0f : miniMapPointObj.transform.localPosition.z;
			
			// Hidden when the object is more than 10 units behind the camera in z or below world y
			// -6.
			if(testEdgePos < 0f || objectPos.y < -6f){
				miniMapPointObj.Hide(true);
			}
			else{
				miniMapPointObj.Hide(false);
				
				miniMapPointObj.transform.localPosition = new Vector3(ZPos, YPos, currentDepth);
			}
		}
		else{
			miniMapPointObj.Hide(true);
		}
	}
		
	
	//show map point on Minimap - for platform objects which have variable width - so width is also adjusted
	public void UpdateMiniMapPlatformDisplay(UIButton miniMapPointObj, Vector3 objectPos, float objectWidth){
		
		checkRemoveCollider(miniMapPointObj);
		
		
		if(isMiniMapEnable){
			
			Vector3 camPos = Camera.main.transform.position;
			
			float objectWidthInMap = objectWidth*mapScaleX;
			
			float testEdgePos = (objectPos.z - camPos.z + leftEdgeFactor) * mapScaleX;		
			//front edge of the object
			float ZPos = mapScreenOrigin.x + ((objectPos.z - camPos.z) * mapScaleX);
			float YPos = mapScreenOrigin.y + ((objectPos.y - camPos.y) * mapScaleY);

			
			//what if the platform crosses the left screen edge
			if(testEdgePos < 0){
				ZPos -= testEdgePos;
				objectWidthInMap += testEdgePos;
			}
			
			
			// A platform wholly past the edge ends up with zero or negative width and is hidden.
			if(objectWidthInMap > 0){
				
				miniMapPointObj.Hide(false);
				miniMapPointObj.SetSize(objectWidthInMap,miniMapPointObj.height);
				miniMapPointObj.transform.localPosition = new Vector3(ZPos, YPos, miniMapPointObj.transform.localPosition.z);
			}
			else{
				miniMapPointObj.Hide(true);
			}
		}
		else{
			miniMapPointObj.Hide(true);
		}
		
	}
	
	void OnEndRoundMiniMap()
	{
		isMiniMapEnable = true;
	}
	

}
