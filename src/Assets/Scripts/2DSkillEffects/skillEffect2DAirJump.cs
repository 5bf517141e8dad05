/*
 * A skill effect with no animation that stays where the tracked object was when tracking began.
 */
using UnityEngine;

public class skillEffect2DAirJump : skillEffect2DController
{

    protected override void Start()
    {
        base.Start();

        followTrackingObject = false;
    }

	protected override void setupAnimation()
    {
    }
}
