// Builds, in code, what each scene of the game holds that the scripts need (no scene files here).
using System;
using UnityEngine;

public static partial class Scenes
{
	public static void Build(string name)
	{
		switch (name)
		{
			case "init": new GameObject("initApp").AddComponent<initAppController>(); break;
			default: Debug.Log("no such scene: " + name); break;
		}
	}
}
