/*
 * Shop list button whose details and update steps both do nothing.
 */
using UnityEngine;

public class shopItemGetMoreGold  : itemListInfoButton
{
	public override void SetDetails ()
	{
		return;

	}

	public override void UpdateButton()
	{
	}
}
