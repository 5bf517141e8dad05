/*
 * Shows four text messages on a sign and accepts them whether Setup is called before or after
 * Start. Setup always stores the four strings, but it writes them to the SpriteText fields only
 * once Start has run. Start points each text at the main camera and then writes whatever strings
 * were stored.
 */
using UnityEngine;

public class signController : MonoBehaviour
{
	public ObjectRecycler recylerControl;
	public SpriteText NumberTxt;
	public SpriteText bottomSmallTxt;
	public SpriteText bottomLargeTxt;
	public SpriteText topLargeTxt;
    private string topLargeMessage;
    private string bottomLargeMessage;
    private string bottomSmallMessage;
    private string numberMessage;
	public Vector3 platformPosition = Vector3.zero;
    private bool hasStarted = false;
	public void Setup(string msgTopLrg, string msgBtmLrg, string msgNumber, string msgBtmSml)
	{
        topLargeMessage = msgTopLrg;
        bottomLargeMessage = msgBtmLrg;
        bottomSmallMessage = msgBtmSml;
        numberMessage = msgNumber;
        //if started is true, that means we've already received our assets
        if (hasStarted)
        {
            // Start has already copied the earlier values, so text passed to Setup after Start
            // must be pushed to the texts here.
            topLargeTxt.Text = topLargeMessage;
            bottomLargeTxt.Text = bottomLargeMessage;
            NumberTxt.Text = numberMessage;
            bottomSmallTxt.Text = bottomSmallMessage;
        }
	}

	void Start ()
	{
		//set the cam
		topLargeTxt.renderCamera = Camera.main;
		bottomLargeTxt.renderCamera = Camera.main;
		NumberTxt.renderCamera = Camera.main;
		bottomSmallTxt.renderCamera = Camera.main;
        hasStarted = true;

        // This covers a Setup call made before Start; if Setup was never called, the stored
        // strings are still null.
        topLargeTxt.Text = topLargeMessage;
        bottomLargeTxt.Text = bottomLargeMessage;
        NumberTxt.Text = numberMessage;
        bottomSmallTxt.Text = bottomSmallMessage;
	}

	void Update ()
	{
	}
}
