/*
 * Replaces the base shake with a faster, vertical-only shake of the main image. Its cleanup stops
 * that shake in the same way as the base class.
 */
using UnityEngine;

public class skillEffect2DSpeedBoost : skillEffect2DController
{
    public UIButton imageElementFront;

    private EZAnimation activeAnimSub;

    protected override void setupAnimation()
    {
        activeAnimMain = Shake.Do(imageElement.gameObject, new Vector3(0f, 2f, 0f), 10f, -1, 0f);
    }

    public override void DestroyObject()
    {
        if (activeAnimMain != null)
        {
            activeAnimMain.Stop();
            activeAnimMain = null;
        }
    }
}
