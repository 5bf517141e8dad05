// Device input for the EZGUI controls: delivers POINTER_INFO events, taps list items, and lists the
// texts a player sees (for the `screen` command).
using System.Collections.Generic;
using UnityEngine;

static class EZInput
{
	// dx: how far the finger moved across the screen (a swipe), in pixels.
	public static void Deliver(object control, POINTER_INFO.INPUT_EVENT evt, float dx)
	{
		POINTER_INFO ptr = new POINTER_INFO(evt);
		ptr.inputDelta = new Vector3(dx, 0f, 0f);
		ptr.devicePos = ptr.inputDelta;
		// a GameObject or a script stands for the control on its object
		if (control is GameObject) control = ((GameObject)control).GetComponent<AutoSpriteControlBase>();
		else if (control is Component && !(control is AutoSpriteControlBase || control is UIScrollList)) control = ((Component)control).GetComponent<AutoSpriteControlBase>();
		if (control is AutoSpriteControlBase) ((AutoSpriteControlBase)control).DeliverInput(ref ptr);
		else if (control is UIScrollList) ((UIScrollList)control).DeliverInput(ref ptr);
		else throw new System.Exception("not a control: " + control);
	}

	public static void Pick(UIScrollList list, int index)
	{
		if (!list.TapItem(index)) throw new System.Exception("no item " + index);
	}

	public static List<string> ShownTexts()
	{
		List<string> lines = new List<string>();
		foreach (GameObject go in EngineHost.AllObjects())
		{
			if (!go.activeInHierarchy) continue;
			SpriteText t = go.GetComponent<SpriteText>();
			if (t != null && !t.IsHidden() && t.Text != "") lines.Add(go.name + ": " + t.Text);
			AutoSpriteControlBase c = go.GetComponent<AutoSpriteControlBase>();
			if (c != null && c.spriteText == null && !c.IsHidden() && c.Text != "") lines.Add(go.name + ": " + c.Text);
		}
		return lines;
	}
}
