// mainScene: the camera, the HUD panel, the pools, the round, the runner and the level's prefabs.
// The level runs along +Z, height is +Y; the camera looks along -X from x = 10. Only the start
// section of a platform carries the ground (layer 8, top at the section's y); the runner's pivot
// is at its feet. Sections: start 1 m (pivot at its right edge), middle (middleWidths), end 2 m.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// The project's layers beside the ground (8): the runner, thrown bombs, blasts and protecting
	// fields, and the level's edges (cliff faces, the hole). Bombs pass the runner; blasts and fields
	// leave the edges be.
	const int playerLayer = 9, bombLayer = 10, blastLayer = 11, edgeLayer = 12;

	static void LayerCollisionMatrix()
	{
		Physics.IgnoreLayerCollision(playerLayer, bombLayer);
		Physics.IgnoreLayerCollision(blastLayer, edgeLayer);
	}

	static void MainCamera()
	{
		LayerCollisionMatrix();
		GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(Blur), typeof(cameraController));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(10f, 1.4f, 7f);
		cam.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
	}

	// Panel 0: the HUD, the mini-map and the holder of the skills' HUD buttons.
	static GameObject HudPanel(Transform ui)
	{
		GameObject hud = Panel(ui, 0, "gameHudPanel", typeof(gameHUDController));
		gameHUDController h = hud.GetComponent<gameHUDController>();
		Child(hud, "miniMap", typeof(miniMapController));
		Child(hud, "activeSkillsHolder");
		h.activeCharmIndicator = TextBtn(hud, "activeCharmIndicator");
		h.activeHatIndicator = TextBtn(hud, "activeHatIndicator");
		h.activeParchmentIndicator = TextBtn(hud, "activeParchmentIndicator");
		h.itemStashPrefab = ItemStashPrefab();
		return hud;
	}

	static GameObject Hazard(string name, Type script, hazardController.hazardTypes type, params Type[] more)
	{
		GameObject go = Prefab(name, script);
		go.GetComponent<hazardController>().hazardType = type;
		foreach (Type t in more) go.AddComponent(t);
		return go;
	}

	static GameObject Section(string name, float width)
	{
		GameObject s = Prefab(name, typeof(sectionController));
		s.GetComponent<sectionController>().width = width;
		return s;
	}

	static GameObject Item(string name, itemController.itemTypes type)
	{
		GameObject go = Prefab(name, type == itemController.itemTypes.gold || type == itemController.itemTypes.goldChest ? typeof(itemGoldController) : typeof(itemController));
		go.GetComponent<itemController>().itemType = type;
		Box(go, Vector3.one * 0.8f, true);
		go.AddComponent<Rigidbody>().isKinematic = true;
		return go;
	}

	static GameObject Explode(string name)
	{
		GameObject go = Prefab(name, typeof(greebleExplodeController));
		for (int i = 0; i < 3; i++) Child(go, "piece" + i, typeof(Rigidbody));
		return go;
	}

	// Widths of middle sections 1..9, from the tutorial's hand-placed platforms (tutorialPlatformManager):
	// with these and a 2 m end section every tutorial gap is 4.5 m; the start platform's either-or
	// sections (5|6, 3|4, 1|7) come out equal.
	static readonly float[] middleWidths = { 8.5f, 6.5f, 3.5f, 3.5f, 1.5f, 1.5f, 8.5f, 6.5f, 8.5f };

	// Every pool is built in objectRecycleManager.Awake, so every prefab must be there.
	static void ObjectRecycleManagerObject()
	{
		objectRecycleManager m = Obj("objectRecycleManager", null, typeof(objectRecycleManager)).GetComponent<objectRecycleManager>();
		GameObject start = Section("sectionStart", 1f);
		start.layer = 8;
		Box(start, new Vector3(2f, 10f, 1f), false).center = new Vector3(0f, -5f, -0.5f);
		GameObject cliff = Child(start, "cliffFace", typeof(hazardLethalController));
		cliff.GetComponent<hazardLethalController>().hazardType = hazardController.hazardTypes.cliffFace;
		cliff.layer = edgeLayer;
		Box(cliff, new Vector3(2f, 10f, 0.6f), true).center = new Vector3(0f, -5.3f, -1.25f);
		m.sectionStartPrefab = start;
		m.sectionMiddlePrefabs = new GameObject[objectRecycleManager.sectionMiddleAmount];
		for (int i = 0; i < m.sectionMiddlePrefabs.Length; i++) m.sectionMiddlePrefabs[i] = Section("sectionMiddle" + (i + 1), middleWidths[i]);
		m.sectionEndPrefab = Section("sectionEnd", 2f);
		foreach (string n in new string[] { "A", "B", "C" })
		{
			GameObject cactus = Hazard("cactus" + n, typeof(hazardLethalController), hazardController.hazardTypes.cactus);
			CapsuleCollider cap = cactus.AddComponent<CapsuleCollider>();
			cap.radius = 0.4f; cap.height = 0.8f;
			Set(m, "greebleCactus" + n, cactus);
			GameObject rock = Hazard("rock" + n, typeof(hazardTripController), hazardController.hazardTypes.rock);
			Box(rock, Vector3.one * 0.8f, true);
			Child(rock, "rockMesh");
			Set(m, "greebleBigRock" + n, rock);
		}
		m.greebleExplodeRock = Explode("rockExplode");
		m.greebleExplodeCactus = Explode("cactusExplode");
		m.introBanditPrefab = Prefab("introBandit", typeof(introBanditController), typeof(Animation));
		m.introBanditMapPrefab = Prefab("introBanditMap", typeof(introBanditMapController));
		m.signA = Prefab("signA", typeof(signController));
		m.signB = Prefab("signB", typeof(signController));
		m.itemBrain = Item("itemBrain", itemController.itemTypes.brain);
		m.itemPotion = Item("itemPotion", itemController.itemTypes.potion);
		m.itemGold = Item("itemGold", itemController.itemTypes.gold);
		m.itemGoldChest = Item("itemGoldChest", itemController.itemTypes.goldChest);

		m.bullPrefab = Hazard("bull", typeof(bullController), hazardController.hazardTypes.bull, typeof(Rigidbody), typeof(AudioSource), typeof(Animation));
		m.bullPrefab.rigidbody.useGravity = false;
		Box(m.bullPrefab, new Vector3(1f, 1.5f, 2f), true).center = new Vector3(0f, 0.8f, 0f);
		m.boulderPrefab = Hazard("boulder", typeof(hazardBoulderController), hazardController.hazardTypes.boulder, typeof(Rigidbody), typeof(AudioSource));
		m.boulderPrefab.rigidbody.isKinematic = true;
		m.boulderPrefab.AddComponent<SphereCollider>().radius = 0.8f;
		m.boulderPrefab.GetComponent<hazardBoulderController>().warningPrefab = ButtonPrefab("boulderWarning", typeof(EZScreenPlacement));
		m.vulturePrefab = Hazard("vulture", typeof(hazardVultureController), hazardController.hazardTypes.vulture, typeof(Rigidbody), typeof(AudioSource));
		m.vulturePrefab.rigidbody.useGravity = false;
		SphereCollider vs = m.vulturePrefab.AddComponent<SphereCollider>();
		vs.radius = 0.6f; vs.isTrigger = true;
		m.vulturePrefab.GetComponent<hazardVultureController>().VultureFBX = Child(m.vulturePrefab, "VultureFBX", typeof(Animation));
		m.coyotePrefab = Hazard("coyote", typeof(coyoteController), hazardController.hazardTypes.coyote, typeof(Rigidbody), typeof(AudioSource));
		m.coyotePrefab.rigidbody.useGravity = false;
		Box(m.coyotePrefab, new Vector3(0.6f, 0.8f, 1f), true).center = new Vector3(0f, 0.5f, 0f);
		Animation coyoteAnim = m.coyotePrefab.GetComponent<coyoteController>().coyoteFBXRef = Child(m.coyotePrefab, "coyoteFBX", typeof(Animation)).animation;
		foreach (string n in new string[] { "Attack", "Turning", "Jump" }) coyoteAnim[n].wrapMode = WrapMode.Once; // the model's one-shot clips
		m.dyingBanditPrefab = Hazard("dyingBandit", typeof(dyingBanditController), hazardController.hazardTypes.dyingBandit, typeof(Animation));
		m.dyingBanditWindmillPrefab = Prefab("windmill", typeof(dyingBandit_Windmill));
		m.dyingBanditHangManPrefab = Prefab("hangMan", typeof(dyingBandit_HangMan));
		m.dyingBanditFencePostPrefab = Prefab("fencePost", typeof(dyingBandit_FencePost));

		foreach (string n in new string[] { "Boulder", "Bull", "Cactus", "Coyote", "Vulture" })
			Set(m, "miniMap" + n + "Prefab", ButtonPrefab("miniMap" + n).gameObject);

		GameObject tnt = Prefab("TNTBomb", typeof(skillEffectTNT), typeof(Rigidbody));
		tnt.layer = bombLayer;
		Box(tnt, Vector3.one * 0.3f, false);
		skillEffectTNT t = tnt.GetComponent<skillEffectTNT>();
		t.ExplodePrefab = Prefab("TNTExplosion", typeof(SkillEffectExplosion), typeof(Rigidbody));
		t.ExplodePrefab.rigidbody.isKinematic = true;
		t.ExplodePrefab.layer = blastLayer;
		SphereCollider es = t.ExplodePrefab.AddComponent<SphereCollider>();
		es.radius = 1f; es.isTrigger = true;
		t.ExplodePrefab.GetComponent<SkillEffectExplosion>().explosionChild = Child(t.ExplodePrefab, "explosion", typeof(Renderer));
		t.skillUse2DEffectRef = Prefab("skillEffect2DTNT", typeof(skillEffect2DTNT), typeof(EZScreenPlacement)).GetComponent<skillEffect2DController>();
		m.TNTBombPrefab = tnt;

		m.numberTxtPrefab = Prefab("numberTxt", typeof(numberFloaterController), typeof(EZScreenPlacement));
	}

	static void StarsAndDayNight()
	{
		Obj("starController", null, typeof(starController)).GetComponent<starController>().starPrefab = Prefab("star", typeof(Renderer));
		Obj("dayNightController", null, typeof(dayNightController));
	}

	static platformController PlatformPrefab()
	{
		return Once("platform", () => Prefab("platform", typeof(platformController)).GetComponent<platformController>());
	}

	static void RoundControllerObject()
	{
		roundController r = Obj("roundController", null, typeof(roundController)).GetComponent<roundController>();
		r.inGameTxtRef = Prefab("alert", typeof(Alert));
		r.inGameTxtSequenceRef = Prefab("alertSequence", typeof(AlertSequence));
		r.inGameTxtSimpleRef = Prefab("alertSimple", typeof(AlertSimple));
		r.platformPrefab = PlatformPrefab();
		r.characterPrefab = Runner();
		for (int i = 0; i < r.mesaMiddlegroundPrefabs.Length; i++)
			r.mesaMiddlegroundPrefabs[i] = Prefab("mesaMiddleground" + i, typeof(mesaMiddlegroundController)).GetComponent<mesaMiddlegroundController>();
		r.mesaThirdgroundPrefab = Prefab("mesaThirdground", typeof(MesaThirdgroundPlaneController)).GetComponent<MesaThirdgroundPlaneController>();
		for (int i = 0; i < 4; i++) r.mesaThirdgroundPrefab.backgroundPlanes[i] = Child(r.mesaThirdgroundPrefab.gameObject, "backgroundPlane" + i);

		r.tutorialPlatformPrefab = Prefab("tutorialPlatformManager", typeof(tutorialPlatformManager)).GetComponent<tutorialPlatformManager>();
		r.tutorialPlatformPrefab.platformPrefab = r.platformPrefab;
		tutorialStageManager s = Prefab("tutorialStageManager", typeof(tutorialStageManager)).GetComponent<tutorialStageManager>();
		s.tutorialPromptPrefab = TutorialPrompt();
		s.tutorialSkillSelectPrefab = TutorialPanel("tutorialSkillSelect", typeof(tutorialSkillSelector));
		s.tutorialGearInfoPromptPrefab = TutorialPanel("tutorialGearInfoPrompt", typeof(tutorialGearInfoPrompts));
		r.activeStageManagerPrefab = s;
	}

	static readonly string[] hatFields = { "EvdanorHat", "EvdanorHat_Safety", "EvdanorHat_Top", "EvdanorHat_Union", "EvdanorHat_OneGallon",
		"EvdanorHat_IndianHeadDress", "EvdanorHat_BungEyeSpecticles", "EvdanorHat_EmperorQingsCap", "EvdanorHat_Sumbrero", "EvdanorHat_PowederedWig" };
	static readonly Type[] hatTypes = { typeof(hatDefaultController), typeof(hatSafetyController), typeof(hatTopController), typeof(hatUnionController),
		typeof(hatOneGallonController), typeof(hatIndianHeadDressController), typeof(hatBungEyeSpecsController), typeof(hatEmperorQingController),
		typeof(hatSumbreroController), typeof(hatPowederedWigController) };

	// runnerController's item-effect fields and the class on each prefab (getItemEffectClass).
	static readonly string[] effectFields = { "itemReduceMadnessRate", "itemIncreaseMadnessRate", "itemLifeContinue", "itemSmallCactus",
		"itemSkillRechargeFast", "itemGoldForKillingBoulder", "itemGoldForKillingCactus", "itemGoldForKillingAnimals", "itemIncreasedEvdanorJumpHeight",
		"itemNoMadnessModes", "itemStartWithMadnessTier", "itemStartWithMadnessTierTwo", "itemStartWithMadnessTierFour", "itemAccelFasterAtStart",
		"itemBullsKillSelves", "itemVulturesInduceMadness", "itemKeepCoyotesAsleep", "itemNotTripRockAccelSlower", "itemPotions2xMadnessAmount",
		"itemBrain2xMadnessAmount", "itemForcePlatformWidths", "itemBigHeadEvdanor", "itemNoCoinsChestDouble", "itemStartWithMadness",
		"itemExtraBanditCardPicks", "itemVultureLifeRessurrect", "itemEffectMiningPick", "itemStrengthenAllHats", "itemShowFirstBanditSooner",
		"itemEffectChargeBombs", "itemEffectChargeBeans", "itemEffectDunkMode" };
	static readonly Type[] effectTypes = { typeof(itemEffectMadnessReduceRate), typeof(itemEffectMadnessIncreaseRate), typeof(itemEffectLifeContinue),
		typeof(itemEffectSmallCactus), typeof(itemEffectSkillRechargeFaster), typeof(itemEffectGoldForKillingBoulder), typeof(itemEffectGoldForKillingCactus),
		typeof(itemEffectGoldForKillingAnimals), typeof(itemEffectIncreasedJumpHeight), typeof(itemEffectNoMadnessModes), typeof(itemEffectStartWIthMadnessTier),
		typeof(itemEffectStartWIthMadnessTierTwo), typeof(itemEffectStartWIthMadnessTierFour), typeof(itemEffectAccellAtStart), typeof(itemEffectKillBullsCreated),
		typeof(itemEffectVulturesInduceMadness), typeof(itemEffectSleepCoyote), typeof(itemEffectNotRockTripAccelSlower), typeof(itemEffectPotion2xMadness),
		typeof(itemEffectBrain2xMadness), typeof(itemEffectForcePlatformWidths), typeof(itemEffectBigHeadEvdanor), typeof(itemEffectNoCoinsChestsMoreGold),
		typeof(itemEffectStartWithMadness), typeof(itemEffectExtraBanditCardPicks), typeof(itemEffectVultureLife), typeof(itemEffectMiningPickGold),
		typeof(itemEffectStrengthenHats), typeof(itemEffectCatchFirstBanditSooner), typeof(itemEffectChargeBombs), typeof(itemEffectChargeBeans),
		typeof(itemEffectDrunkenMode) };

	// The runner, its hats and its item effects.
	static runnerController Runner()
	{
		GameObject go = Prefab("evdanor", typeof(runnerController), typeof(Rigidbody), typeof(Animation), typeof(AudioSource));
		go.layer = playerLayer;
		BoxCollider body = Box(go, new Vector3(0.6f, 1.6f, 0.3f), false);
		body.center = new Vector3(0f, 0.8f, 0f);
		body.material = new PhysicMaterial();
		runnerController r = go.GetComponent<runnerController>();
		for (int i = 0; i < hatFields.Length; i++)
			Set(r, hatFields[i], Prefab(hatFields[i], hatTypes[i], typeof(Rigidbody)).GetComponent(hatTypes[i]));
		hatBungEyeSpecsController specs = r.EvdanorHat_BungEyeSpecticles.GetComponent<hatBungEyeSpecsController>();
		specs.TapFasterButtonPrefab = ButtonPrefab("TapFasterButton", typeof(EZScreenPlacement));
		specs.TapSlowerButtonPrefab = ButtonPrefab("TapSlowerButton", typeof(EZScreenPlacement));
		for (int i = 0; i < effectFields.Length; i++)
		{
			Component e = Prefab(effectFields[i], effectTypes[i]).GetComponent(effectTypes[i]);
			Set(r, effectFields[i], e);
			if (e is itemEffectChargeController)
			{
				UIButton charge = ButtonPrefab("chargeControl");
				Child(charge.gameObject, "bar", typeof(UIProgressBar));
				((itemEffectChargeController)e).chargeControlPrefab = charge;
			}
		}
		r.itemBigHeadEvdanor.GetComponent<itemEffectBigHeadEvdanor>().TapGoldButton =
			Child(r.itemBigHeadEvdanor.gameObject, "TapGoldButton", typeof(UIButton), typeof(EZScreenPlacement)).GetComponent<UIButton>();
		return r;
	}

	// The tutorial's prompt, with its 8 images in enum order and the placements it positions.
	static tutorialPromptController TutorialPrompt()
	{
		GameObject p = Prefab("tutorialPrompt", typeof(tutorialPromptController), typeof(EZScreenPlacement));
		tutorialPromptController t = p.GetComponent<tutorialPromptController>();
		foreach (tutorialStageManager.tutorialImageList img in Enum.GetValues(typeof(tutorialStageManager.tutorialImageList)))
		{
			if (img == tutorialStageManager.tutorialImageList.none) continue;
			tutorialPromptController.PrefabTurtorialImage e = new tutorialPromptController.PrefabTurtorialImage();
			e.imageType = img;
			e.imageIcon = Child(p, img.ToString(), typeof(UIButton));
			t.imageList.Add(e);
		}
		GameObject madness = t.imageList[5].imageIcon;
		Child(Child(madness, "F_imagePlacer", typeof(EZScreenPlacement)), "F_MadnessImage", typeof(UIButton));
		Child(madness, "F_MadnessImageTxt", typeof(UIButton));
		Child(madness, "F_MadnessImageHead", typeof(UIButton));
		t.touchAreaSkillActivate = Child(p, "touchAreaSkillActivate", typeof(UIButton), typeof(EZScreenPlacement)).GetComponent<UIButton>();
		t.touchArea = Btn(p, "touchArea");
		t.touchAreaPauseClear = Btn(p, "touchAreaPauseClear");
		t.AlternativeSkillPrompts = Child(p, "AlternativeSkillPrompts", typeof(UIButton));
		return t;
	}

	// A tutorial UIPanel prefab whose child "scriptController" holds the script.
	static UIPanel TutorialPanel(string name, Type script)
	{
		GameObject p = Prefab(name, typeof(UIPanel));
		UIPanel panel = p.GetComponent<UIPanel>();
		panel.index = -1;
		Component c = Child(p, "scriptController", script).GetComponent(script);
		Set(c, "parentPanelRef", panel);
		if (c is tutorialSkillSelector) ((tutorialSkillSelector)c).confirmBtn = Btn(p, "confirmBtn");
		if (c is tutorialGearInfoPrompts) ((tutorialGearInfoPrompts)c).backgroundRef = Btn(p, "backgroundRef");
		return panel;
	}

	static void HoleAndBackground()
	{
		GameObject hole = Obj("holeDeath", null, typeof(hazardLethalController));
		hole.GetComponent<hazardLethalController>().hazardType = hazardController.hazardTypes.holeDeath;
		hole.layer = edgeLayer;
		hole.transform.position = new Vector3(0f, -12f, 0f);
		Box(hole, new Vector3(20f, 4f, 200f), true);
		GameObject bg = Obj("background", null, typeof(backgroundController));
		bg.GetComponent<backgroundController>().backgroundPlane = Child(bg, "backgroundPlane", typeof(Renderer));
	}
}
