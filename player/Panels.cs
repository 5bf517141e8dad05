// The menu panels of both scenes, and the prefabs the menus share (item stash, skills).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// The shared itemStash prefab (§6.18): one icon per item type, its widgets and its button helper.
	static itemStashClass ItemStashPrefab()
	{
		return Once("itemStash", () =>
		{
			GameObject go = Prefab("itemStash", typeof(itemStashClass), typeof(UIButton));
			itemStashClass s = go.GetComponent<itemStashClass>();
			foreach (itemStashClass.itemStashType t in Enum.GetValues(typeof(itemStashClass.itemStashType)))
				s.itemIcons.Add(new itemStashClass.PrefabListImageItem { itemType = t, imageIcon = Prefab("icon_" + t, typeof(UIButton)).GetComponent<UIButton>() });
			Child(go, "newItemIcon", typeof(UIButton), typeof(UIPulseIconAnimator));
			s.newItemIcon = go.transform.Find("newItemIcon").GetComponent<UIButton>();
			s.helperScript = Child(go, "helperScript", typeof(itemButtonEventHelper)).GetComponent<itemButtonEventHelper>();
			s.helperScript.buttonCtrl = s;
			return s;
		});
	}

	// The skill prefabs (§6.14), made once per scene: skillController's and the shop's list.
	static List<skillBaseClass> SkillPrefabs()
	{
		return Once("skills", () => new List<skillBaseClass>());
	}

	// Panels 6, 7, 8, 9, 13, 14 (in both scenes); returns the item-queue panel (9).
	static GameObject SharedPanels(Transform ui) { return Panel(ui, 9, "itemQuePanel"); }
	static void AboutPanel(Transform ui) { }
	static void OptionsPanel(Transform ui) { }
	static void StatsPanel(Transform ui) { }
	static void LoaderPanel(Transform ui) { }
	// Panels 1, 2, 10, 11, 15 of mainScene.
	static void MainScenePanels(Transform ui) { }
	static void SkillControllerObject(bool inGame, GameObject hudPanel) { }
	static void SocialNetworkingObject() { }
}
