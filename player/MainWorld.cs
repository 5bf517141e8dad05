// mainScene: the camera, the HUD panel, the pools, the round, the runner and the level's prefabs.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void MainCamera() { }
	static GameObject HudPanel(Transform ui) { return Panel(ui, 0, "gameHudPanel"); }
	static void ObjectRecycleManagerObject() { }
	static void StarsAndDayNight() { }
	static void RoundControllerObject() { }
	static void HoleAndBackground() { }
}
