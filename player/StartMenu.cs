// startMenuScene: the start menu panel, the 3D Evdanor of the menus and the character carousel.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void StartMenuPanel(Transform ui)
	{
		GameObject p = Panel(ui, 0, "startMenuPanel", typeof(startMenuController));
		Child(p, "characterOverview", typeof(UIStartMenuCharacterOverview));
		p.GetComponent<startMenuController>().itemStashPrefab = ItemStashPrefab();
	}

	// The start menu's character button opens panel 13 by activating it.
	static void WireStartMenu(Transform ui)
	{
		startMenuController menu = ui.GetComponentsInChildren<startMenuController>(true)[0];
		menu.characterMenuPanelRef = ui.GetComponent<UIPanelManager>().GetPanel(13);
	}

	static void Menu3DEvdanor(bool onStartMenu)
	{
		GameObject go = Obj("menu3DEvdanor", null, typeof(Camera), typeof(menu3DEvdanorController));
		menu3DEvdanorController m = go.GetComponent<menu3DEvdanorController>();
		m.isOnStartMenu = onStartMenu;
		m.EvdanorModel = Child(go, "EvdanorModel", typeof(Animator));
	}

	static void CharacterSelect()
	{
		GameObject go = Obj("characterSelect", null, typeof(characterSelectController));
		characterSelectController c = go.GetComponent<characterSelectController>();
		for (int i = 0; i < 3; i++)
		{
			GameObject ch = Child(go, "character" + i, typeof(Animator));
			ch.transform.position = new Vector3(i * 3f, 0f, 0f);
			c.characters.Add(ch);
			c.chestBones.Add(Child(ch, "chestBone"));
		}
		c.characterInfoHolder = Child(go, "characterInfoHolder", typeof(EZScreenPlacement));
		c.ComingSoonBadge = Child(go, "ComingSoonBadge", typeof(UIButton), typeof(EZScreenPlacement)).GetComponent<UIButton>();
	}
}
