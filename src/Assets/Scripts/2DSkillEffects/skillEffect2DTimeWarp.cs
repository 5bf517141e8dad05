/*
 * Flickers through a list of images, showing one at a time and moving to the next each time the
 * fixed-step counter passes 0.06 s. It wraps back to the first image after the last. All images
 * start hidden. Nothing is visible until the first swap.
 */
using UnityEngine;
using System.Collections.Generic;

public class skillEffect2DTimeWarp : skillEffect2DController
{
    /* ImageElements */
    public List<UIButton> imageElements = new List<UIButton>(4);

    private int displayIndex = 0;
    private float changeDelay = 0.06f;
    private float currentChangeTime = 0f;

    protected override void Start()
    {
        base.Start();

        // The integer Random.Range excludes its upper bound, so the starting index falls between 0
        // and Count minus 2.
        displayIndex = Random.Range(0, imageElements.Count - 1);
        float deviceAspect = gameController.getDeviceAspect();

        for (int i = 0; i < imageElements.Count; i++)
        {
            imageElements[i].Hide(true);
            // Any device aspect other than exactly 1.5 shrinks each image to 85 percent and moves
            // it to y 9.5.
            if (deviceAspect != 1.5f)
            {
                imageElements[i].transform.localScale = Vector3.one * 0.85f;
                imageElements[i].transform.localPosition = new Vector3(imageElements[i].transform.localPosition.x, 9.5f, imageElements[i].transform.localPosition.z);
            }
        }
    }

	protected override void setupAnimation()
    {
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // The counter grows by one fixed step per tick, so each image stays up for at least 0.06
        // s, rounded up to whole fixed steps.
        if (currentChangeTime >= changeDelay)
        {
            currentChangeTime = 0f;

            imageElements[displayIndex].Hide(true);
            displayIndex++;
            if (displayIndex >= imageElements.Count)
            {
                displayIndex = 0;
            }
            imageElements[displayIndex].Hide(false);
        }
        else
        {
            currentChangeTime += Time.fixedDeltaTime;
        }
    }
	
    /// <summary>
    /// Overrides the base cleanup with nothing, since this class never starts a main animation.
    /// </summary>
    public override void DestroyObject()
    {
    }
}
