/*
 * A skill effect with no animation that follows its tracked object as it moves.
 */
using UnityEngine;

public class skillEffect2DTNT : skillEffect2DController
{

    protected override void Start()
    {
        base.Start();
    }

	protected override void setupAnimation()
    {
    }
}
