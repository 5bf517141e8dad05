/*
 * Shows a brief shield flicker whenever a hazard is destroyed. The hazard-destroyed event tops
 * displayTime up to at least 1 second. While that time runs down, FixedUpdate alternates between
 * two images, each placed at a random point on an arc around the effect. When the time runs out,
 * both images are hidden.
 */
using UnityEngine;

public class skillEffect2DForcefield : skillEffect2DController
{
    /* ImageElement */
    public UIButton elementBRef;

    private float angle = 0f;
    /// <summary>
    /// Seconds left to show the flicker; at zero or below, both images are kept hidden.
    /// </summary>
    private float displayTime = 0f;
    private float posYOffset = 9f;
    private float posXOffset = 1.5f;
    private float changeDelay = 0.4f;
    /// <summary>
    /// Starts equal to changeDelay, so the first active tick places an image straight away.
    /// </summary>
    private float currentChangeTime = 0.4f;

    protected override void Start()
    {
        base.Start();

        elementBRef.gameObject.SetActive(false);

        //Listen for hazards being destroyed
        EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedForcefield;

        elementBRef.gameObject.SetActive(false);
        imageElement.gameObject.SetActive(false);
    }

    private void OnReportHazardDestroyedForcefield(hazardController.hazardTypes type)
    {
        // Raises the time only when it is below 1 and never stacks. A second hazard destroyed with
        // 0.6 s left resets it to 1, not 1.6.
        if (displayTime < 1)
        {
            displayTime = 1;
        }
    }

    protected override void setupAnimation()
    {
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (displayTime > 0)
        {
            // Shows the main image on the first active tick, when neither image is visible yet.
            if (elementBRef.gameObject.activeInHierarchy == false && imageElement.gameObject.activeInHierarchy == false)
            {
                imageElement.gameObject.SetActive(true);
            }

            displayTime -= Time.fixedDeltaTime;

            if (currentChangeTime >= changeDelay)
            {
                // Restarting the counter at a random value between 0 and 0.4 makes the next swap
                // come after a random interval of up to 0.4 s.
                currentChangeTime = Random.Range(0f, changeDelay);
                angle = Random.Range(-120f, 120f);

                float circleRadius = 16f;
                // Angles are measured from straight up on a radius-16 circle centred at (1.5, 9).
                // For example, angle 90 gives x = 16 + 1.5 = 17.5 and y = 0 + 9 = 9.
                float posX = Mathf.Sin(angle * Mathf.Deg2Rad) * circleRadius + posXOffset;
                float posY = Mathf.Cos(angle * Mathf.Deg2Rad) * circleRadius + posYOffset;

                // Each swap shows whichever image was hidden and rotates it by the negative angle,
                // so it leans outward along the arc.
                if (elementBRef.gameObject.activeInHierarchy)
                {
                    elementBRef.gameObject.SetActive(false);
                    imageElement.gameObject.SetActive(true);

                    imageElement.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -angle));
                    imageElement.transform.localPosition = new Vector3(posX, posY, 0f);
                }
                else
                {
                    imageElement.gameObject.SetActive(false);
                    elementBRef.gameObject.SetActive(true);

                    elementBRef.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -angle));
                    elementBRef.transform.localPosition = new Vector3(posX, posY, 0f);
                }
            }
            else
            {
                currentChangeTime += Time.fixedDeltaTime;
            }
        }
        else
        {
            if (elementBRef.gameObject.activeInHierarchy || imageElement.gameObject.activeInHierarchy)
            {
                imageElement.gameObject.SetActive(false);
                elementBRef.gameObject.SetActive(false);
            }
        }
    }
}
