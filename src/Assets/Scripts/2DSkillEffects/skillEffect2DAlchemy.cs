/*
 * Plays a short burst in place of the base shake. Over 0.2 seconds the main image and the vertical
 * flash scale up, while the main image and both flash sprites fade to fully transparent.
 */
using UnityEngine;

public class skillEffect2DAlchemy : skillEffect2DController
{
    public GameObject verticalFlash;
    public UIButton flashTop;
    public UIButton flashBottom;

    private EZAnimation activeAnimSub;

    protected override void setupAnimation()
    {
        AnimateScale.Do(imageElement.gameObject, EZAnimation.ANIM_MODE.By, Vector3.one * 0.25f, Vector3.one * 0.8f, EZAnimation.sinusOut, 0.2f, 0f);
        AnimateScale.Do(verticalFlash, EZAnimation.ANIM_MODE.By, Vector3.one * 0.25f, new Vector3(1f,1f,1f), EZAnimation.sinusOut, 0.2f, 0f);
        FadeSpriteAlpha.Do(imageElement, EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0f), EZAnimation.linear, 0.2f, 0f);
        FadeSpriteAlpha.Do(flashTop, EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0f), EZAnimation.linear, 0.2f, 0f);
        FadeSpriteAlpha.Do(flashBottom, EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0f), EZAnimation.linear, 0.2f, 0f);
    }

    /// <summary>
    /// This replaces the base cleanup, which stops activeAnimMain. This class's setupAnimation
    /// never assigns activeAnimMain, so there is nothing for it to stop.
    /// </summary>
    public override void DestroyObject()
    {
        EZAnimator.instance.Stop(imageElement.gameObject);
        EZAnimator.instance.Stop(flashTop);
        EZAnimator.instance.Stop(flashBottom);
    }
}
