/*
 * Base behaviour for screen-space 2D skill effects that sit over a 3D world position. On Start it
 * enables the EZScreenPlacement on the same GameObject against the UI manager's ray camera, then
 * runs the subclass's setupAnimation hook, then places itself. Every FixedUpdate it projects the
 * world position through the main camera and converts it to screen placement. Callers set the
 * tracking target right after instantiating, before Start runs; otherwise the initial position
 * stays at the zero vector. DestroyObject only stops the main animation and leaves destroying the
 * GameObject to the caller.
 */
using UnityEngine;

public class skillEffect2DController : MonoBehaviour
{
    /* ImageElement */
    public UIButton imageElement;

    protected GameObject trackingObject;
    protected Vector3 trackingObjectInitialPosition;

    protected EZScreenPlacement screenPlacer;
    protected EZAnimation activeAnimMain;

    protected bool followTrackingObject = true;

    protected virtual void Start()
    {
        screenPlacer = transform.GetComponent<EZScreenPlacement>();
        Camera cameraRef = UIManager.instance.rayCamera;

        screenPlacer.enabled = true;
        screenPlacer.SetCamera(cameraRef);
        // Forces the effect to depth 35 and keeps its current x and y.
        transform.position = new Vector3(transform.position.x, transform.position.y, 35f);

        setupAnimation();
        positionToScreen();
    }

    public virtual void SetTrackingObject(GameObject obj)
    {
        trackingObject = obj;
        // Snapshots the rigidbody position at the moment of the call. Effects that set
        // followTrackingObject to false stay at this point.
        trackingObjectInitialPosition = trackingObject.rigidbody.position;
    }

    public virtual void SetTrackingObject(Vector3 pos)
    {
        trackingObjectInitialPosition = pos;
    }

	protected virtual void setupAnimation()
    {
        activeAnimMain = Shake.Do(imageElement.gameObject, new Vector3(2f, 2f, 0), 1f, -1, 0f);
    }

    protected virtual void FixedUpdate()
    {
        positionToScreen();
    }

    protected virtual void positionToScreen()
    {
        Vector3 worldPos = trackingObjectInitialPosition;
        if (trackingObject != null)
        {
            // When there is no tracked object, the fixed position passed to the Vector3 overload
            // is used instead.
            worldPos = followTrackingObject ? trackingObject.rigidbody.position : trackingObjectInitialPosition;
        }

        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        // Screen coordinates are truncated to whole pixels before placement.
        screenPlacer.PositionOnScreen((int)screenPos.x, (int)screenPos.y, 0f);
    }
	
    public virtual void DestroyObject()
    {
        if (activeAnimMain != null)
        {
            activeAnimMain.Stop();
            activeAnimMain = null;
        }
    }
}
