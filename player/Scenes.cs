// Builds, in code, what each scene of the game holds that the scripts need (no scene files here),
// in the order the scripts' Awake and Start need (as Unity's script execution order would).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public static void Build(string name)
	{
		built.Clear();
		switch (name)
		{
			case "init": Obj("initAppController", null, typeof(initAppController)); break;
			case "startMenuScene": StartMenuScene(); break;
			case "mainScene": MainScene(); break;
			default: Debug.Log("no such scene: " + name); return;
		}
		Wake();
	}

	// Prefabs made once per scene build, shared by the scripts that point at them.
	static Dictionary<string, object> built = new Dictionary<string, object>();
	static T Once<T>(string key, Func<T> make)
	{
		object v;
		if (!built.TryGetValue(key, out v)) { v = make(); built[key] = v; }
		return (T)v;
	}

	static void Cameras()
	{
		Obj("EventManager", null, typeof(EventManager));
		GameObject ezCam = Obj("EzGUICamera", null, typeof(Camera));
		ezCam.tag = "EzGUICamera";
		ezCam.GetComponent<Camera>().orthographic = true;
		Set(Obj("UIManager", null, typeof(UIManager)).GetComponent<UIManager>(), "m_rayCamera", ezCam.GetComponent<Camera>());
	}

	// The UIPanelManager, with the menu buttons' controller and the back-key helper beside it.
	static Transform PanelManager()
	{
		GameObject ui = Obj("UIPanelManager", null, typeof(UIPanelManager), typeof(EzGUIMenuController), typeof(AndroidSystemBackHelper));
		ui.transform.position = new Vector3(0f, 1000f, 0f);
		return ui.transform;
	}

	// A menu panel with its controller(s); only panel 0 is shown when the scene starts.
	static GameObject Panel(Transform manager, int index, string name, params Type[] scripts)
	{
		GameObject p = Child(manager.gameObject, name, scripts);
		p.AddComponent<UIPanel>().index = index;
		if (index != 0) p.SetActive(false);
		return p;
	}

	static void Managers(GameObject itemQuePanel)
	{
		Obj("playerXPController", null, typeof(playerXPController));
		Obj("questManager", null, typeof(questManager));
		Obj("itemUnlocksManager", null, typeof(itemUnlocksManager)).GetComponent<itemUnlocksManager>().itemUnlocksMenuCycleRef = itemQuePanel.GetComponent<UIPanel>();
	}

	static void StartMenuScene()
	{
		Cameras();
		GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(menuCameraController));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 1f, -6f);
		cam.GetComponent<AudioSource>().clip = new AudioClip { name = "menuMusic" }; // the menu music: a blank placeholder clip
		Transform ui = PanelManager();
		StartMenuPanel(ui);
		GameObject itemQue = SharedPanels(ui);
		AboutPanel(ui);
		OptionsPanel(ui);
		StatsPanel(ui);
		LoaderPanel(ui);
		WireStartMenu(ui);
		Obj("gameController", null, typeof(gameController));
		Managers(itemQue);
		SkillControllerObject(false, null);
		Obj("storeKitMyController", null, typeof(storeKitMyController));
		Obj("GameCenterController", null, typeof(GameCenterController));
		Obj("MyGoogleMobileAdsDemoScript", null, typeof(MyGoogleMobileAdsDemoScript));
		Menu3DEvdanor(true);
		CharacterSelect();
	}

	static void MainScene()
	{
		Cameras();
		MainCamera();
		Transform ui = PanelManager();
		GameObject hud = HudPanel(ui);
		GameObject itemQue = SharedPanels(ui);
		MainScenePanels(ui);
		LoaderPanel(ui);
		Obj("gameController", null, typeof(gameController));
		ObjectRecycleManagerObject();
		Managers(itemQue);
		StarsAndDayNight();
		RoundControllerObject();
		SkillControllerObject(true, hud);
		Obj("MyGoogleMobileAdsDemoScript", null, typeof(MyGoogleMobileAdsDemoScript));
		Obj("storeKitMyController", null, typeof(storeKitMyController));
		Obj("GameCenterController", null, typeof(GameCenterController));
		SocialNetworkingObject();
		Menu3DEvdanor(false);
		HoleAndBackground();
	}
}
