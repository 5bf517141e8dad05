/*
 * Keeps one ObjectRecycler per prefab for terrain sections, scenery, hazards, items, signs,
 * effects and mini-map markers. It exposes static Get and FreeUp methods so other code can take
 * and return pooled objects. Awake stores the instance and builds every recycler, and the static
 * recycler fields stay null until then, so no static getter can be used before it runs. Most
 * getters take the recycler's next free object, fetch its controller component and, the first
 * time, store the recycler on that controller. The matching FreeUp method then hands the
 * GameObject back through that stored recycler, in most cases after resetting the controller.
 * Random getters choose which recycler to draw from.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class objectRecycleManager: MonoBehaviour {

public static objectRecycleManager instance;

public GameObject sectionStartPrefab;
/// <summary>
/// buildObjectRecyclers reads slots 0 to 8 of this array, one per lettered middle-section recycler
/// A to I, so all nine slots must hold a prefab.
/// </summary>
public GameObject[] sectionMiddlePrefabs = new GameObject[7];
public GameObject sectionEndPrefab;

public GameObject greebleCactusA;
public GameObject greebleCactusB;
public GameObject greebleCactusC;
public GameObject greebleBigRockA;
public GameObject greebleBigRockB;
public GameObject greebleBigRockC;
public GameObject introBanditPrefab;
public GameObject introBanditMapPrefab;
public GameObject greebleExplodeRock;
public GameObject greebleExplodeCactus;

public GameObject signA;
public GameObject signB;

public GameObject itemBrain;
public GameObject itemPotion;
public GameObject itemGold;
public GameObject itemGoldChest;

public GameObject bullPrefab;
public GameObject boulderPrefab;
public GameObject vulturePrefab;
public GameObject coyotePrefab;

public GameObject dyingBanditPrefab;
public GameObject dyingBanditWindmillPrefab;
public GameObject dyingBanditHangManPrefab;
public GameObject dyingBanditFencePostPrefab;

/// <summary>
/// Read only by GetRandomMiddleSection, which draws from 1 up to this value minus one, exclusive.
/// With 9 that means 1 to 7.
/// </summary>
public static int sectionMiddleAmount = 9;


/// <summary>
/// The recyclers are static so the static getters can reach them without going through the
/// instance. Each run of Awake replaces all of them with new recyclers.
/// </summary>
private static ObjectRecycler recyclerIntroBandit;
private static ObjectRecycler recyclerIntroBanditMap;

private static ObjectRecycler recyclerNumberTxt;

private static ObjectRecycler recyclerBull;
private static ObjectRecycler recyclerBoulder;
private static ObjectRecycler recyclerVulture;
private static ObjectRecycler recyclerCoyote;

private static ObjectRecycler recyclerDyingBandit;


private static ObjectRecycler recyclerDyingBanditWindmill;
private static ObjectRecycler recyclerDyingBanditHangMan;
private static ObjectRecycler recyclerDyingBanditFencePost;


private static ObjectRecycler recyclerPlatformSectionsA;
private static ObjectRecycler recyclerPlatformSectionsB;
private static ObjectRecycler recyclerPlatformSectionsC;
private static ObjectRecycler recyclerPlatformSectionsD;
private static ObjectRecycler recyclerPlatformSectionsE;
private static ObjectRecycler recyclerPlatformSectionsF;
private static ObjectRecycler recyclerPlatformSectionsG;
private static ObjectRecycler recyclerPlatformSectionsH;
private static ObjectRecycler recyclerPlatformSectionsI;
private static ObjectRecycler recyclerPlatformSectionsStart;
private static ObjectRecycler recyclerPlatformSectionsEnd;

private static ObjectRecycler recyclerGreebleCactusA;
private static ObjectRecycler recyclerGreebleCactusB;
private static ObjectRecycler recyclerGreebleCactusC;
private static ObjectRecycler recyclerGreebleBigRockA;
private static ObjectRecycler recyclerGreebleBigRockB;
private static ObjectRecycler recyclerGreebleBigRockC;

private static ObjectRecycler recyclerGreebleExplodeRock;
private static ObjectRecycler recyclerGreebleExplodeCactus;
private static ObjectRecycler recyclerItemBrain;

private static ObjectRecycler recyclerItemPotion;
private static ObjectRecycler recyclerItemGold;
private static ObjectRecycler recyclerItemGoldChest;

private static ObjectRecycler recyclerSignA;
private static ObjectRecycler recyclerSignB;

public GameObject miniMapBoulderPrefab;
public GameObject miniMapBullPrefab;
public GameObject miniMapCactusPrefab;
public GameObject miniMapCoyotePrefab;
public GameObject miniMapVulturePrefab;

/// <summary>
/// The mini-map markers get no stored recycler from their getters, so their FreeUp methods name
/// these fields directly.
/// </summary>
private static ObjectRecycler recyclerMiniMapBoulder;
private static ObjectRecycler recyclerMiniMapBull;
private static ObjectRecycler recyclerMiniMapCactus;
private static ObjectRecycler recyclerMiniMapCoyote;
private static ObjectRecycler recyclerMiniMapVulture;





public GameObject TNTBombPrefab;
private static ObjectRecycler recyclerTNT;

public GameObject alertTextPrefab;
public GameObject alertTextSimplePrefab;
public GameObject alertTextSequencePrefab;

public GameObject numberTxtPrefab;


	/// <summary>
	/// Unity runs Awake on objects in a scene before any Start, so other objects can take pooled
	/// items from their own Start methods.
	/// </summary>
	void Awake() {
		instance = this;
		buildObjectRecyclers();

	}



	private void buildObjectRecyclers() {

		// Each recycler is built from one prefab and a count. The mini-map markers, for example,
		// are given 2 boulders, 3 bulls, 5 cacti, 3 coyotes and 1 vulture.
		recyclerMiniMapBoulder = new ObjectRecycler(miniMapBoulderPrefab, 2);
		recyclerMiniMapBull = new ObjectRecycler(miniMapBullPrefab, 3);
		recyclerMiniMapCactus = new ObjectRecycler(miniMapCactusPrefab, 5);
		recyclerMiniMapCoyote = new ObjectRecycler(miniMapCoyotePrefab, 3);
		recyclerMiniMapVulture = new ObjectRecycler(miniMapVulturePrefab, 1);

		recyclerIntroBandit = new ObjectRecycler(introBanditPrefab, 7);
		recyclerIntroBanditMap = new ObjectRecycler(introBanditMapPrefab, 7);

		recyclerNumberTxt = new ObjectRecycler(numberTxtPrefab, 5);

		recyclerTNT  = new ObjectRecycler(TNTBombPrefab, 2);

		recyclerBull  = new ObjectRecycler(bullPrefab, 2);
		recyclerBoulder  = new ObjectRecycler(boulderPrefab, 5);
		recyclerVulture  = new ObjectRecycler(vulturePrefab, 2);
		recyclerCoyote  = new ObjectRecycler(coyotePrefab, 2);

		recyclerDyingBandit  = new ObjectRecycler(dyingBanditPrefab, 2);
		recyclerDyingBanditWindmill  = new ObjectRecycler(dyingBanditWindmillPrefab, 1);
		recyclerDyingBanditHangMan  = new ObjectRecycler(dyingBanditHangManPrefab, 1);
		recyclerDyingBanditFencePost  = new ObjectRecycler(dyingBanditFencePostPrefab, 1);

		// Shared count for the nine middle-section recyclers, compared with 4 each for the start
		// and end sections.
		int secondaryPlatAmount = 11;

		recyclerPlatformSectionsA = new ObjectRecycler(sectionMiddlePrefabs[0], secondaryPlatAmount);
		recyclerPlatformSectionsB  = new ObjectRecycler(sectionMiddlePrefabs[1], secondaryPlatAmount);
		recyclerPlatformSectionsC  = new ObjectRecycler(sectionMiddlePrefabs[2], secondaryPlatAmount);
		recyclerPlatformSectionsD  = new ObjectRecycler(sectionMiddlePrefabs[3], secondaryPlatAmount);
		recyclerPlatformSectionsE  = new ObjectRecycler(sectionMiddlePrefabs[4], secondaryPlatAmount);
		recyclerPlatformSectionsF  = new ObjectRecycler(sectionMiddlePrefabs[5], secondaryPlatAmount);
		recyclerPlatformSectionsG  = new ObjectRecycler(sectionMiddlePrefabs[6], secondaryPlatAmount);
		recyclerPlatformSectionsH  = new ObjectRecycler(sectionMiddlePrefabs[7], secondaryPlatAmount);
		recyclerPlatformSectionsI  = new ObjectRecycler(sectionMiddlePrefabs[8], secondaryPlatAmount);

		recyclerPlatformSectionsStart  = new ObjectRecycler(sectionStartPrefab, 4);
		recyclerPlatformSectionsEnd  = new ObjectRecycler(sectionEndPrefab, 4);


		recyclerGreebleCactusA = new ObjectRecycler(greebleCactusA, 2);
		recyclerGreebleCactusB = new ObjectRecycler(greebleCactusB, 2);
		recyclerGreebleCactusC = new ObjectRecycler(greebleCactusC, 2);
		recyclerGreebleBigRockA = new ObjectRecycler(greebleBigRockA, 5);
		recyclerGreebleBigRockB = new ObjectRecycler(greebleBigRockB, 5);
		recyclerGreebleBigRockC = new ObjectRecycler(greebleBigRockC, 5);

		recyclerGreebleExplodeRock = new ObjectRecycler(greebleExplodeRock, 5);
		recyclerGreebleExplodeCactus = new ObjectRecycler(greebleExplodeCactus, 2);
		
		
		recyclerItemBrain = new ObjectRecycler(itemBrain, 5);
		recyclerItemPotion = new ObjectRecycler(itemPotion, 5);
		recyclerItemGold = new ObjectRecycler(itemGold, 5);
		recyclerItemGoldChest = new ObjectRecycler(itemGoldChest, 5);

		recyclerSignA = new ObjectRecycler(signA, 5);
		recyclerSignB = new ObjectRecycler(signB, 5);

	}

	/// <summary>
	/// Mini-map markers are returned as their UIButton component, and nothing is stored on them. To
	/// return one, call the FreeUpMiniMap method that matches its kind, because those methods pick
	/// the recycler by name.
	/// </summary>
	public static UIButton GetMiniMapBoulder() {
		var obj = recyclerMiniMapBoulder.nextFree;
		UIButton ctrl = obj.GetComponent<UIButton>();
		return  ctrl;
	}

	public static UIButton GetMiniMapBull() {
		var obj = recyclerMiniMapBull.nextFree;
		UIButton ctrl = obj.GetComponent<UIButton>();
		return  ctrl;
	}

	public static UIButton GetMiniMapCactus() {
		var obj = recyclerMiniMapCactus.nextFree;
		UIButton ctrl = obj.GetComponent<UIButton>();
		return  ctrl;
	}

	public static UIButton GetMiniMapCoyote() {
		var obj = recyclerMiniMapCoyote.nextFree;
		UIButton ctrl = obj.GetComponent<UIButton>();
		return  ctrl;
	}

	public static UIButton GetMiniMapVulture() {
		var obj = recyclerMiniMapVulture.nextFree;
		UIButton ctrl = obj.GetComponent<UIButton>();
		return  ctrl;
	}


	public static numberFloaterController GetNumberTxt() {
		var obj = recyclerNumberTxt.nextFree;
		numberFloaterController ctrl = obj.GetComponent<numberFloaterController>();
		// The recycler is stored only while the field is still null. An object handed out again
		// keeps the reference from its first use, and FreeUpNumberTxt returns it through that
		// reference. The getters below follow the same pattern.
		if (ctrl.recylerControl == null)  ctrl.recylerControl = recyclerNumberTxt;	
		return  ctrl;
	}

	/// <summary>
	/// The intro bandit and its map version come from two separate recyclers, each built with 7,
	/// and are taken and freed independently.
	/// </summary>
	public static introBanditController GetIntroBandit() {
		var obj = recyclerIntroBandit.nextFree;
		introBanditController ctrl = obj.GetComponent<introBanditController>();
		if (ctrl.recylerControl == null)  ctrl.recylerControl = recyclerIntroBandit;	
		return  ctrl;
	}

	public static introBanditMapController GetIntroBanditMap() {
		var obj = recyclerIntroBanditMap.nextFree;
		introBanditMapController ctrl = obj.GetComponent<introBanditMapController>();
		if (ctrl.recylerControl == null)  ctrl.recylerControl = recyclerIntroBanditMap;	
		return  ctrl;
	}

	public static dyingBanditController GetDyingBandit() {
		var obj = recyclerDyingBandit.nextFree;
		dyingBanditController ctrl = obj.GetComponent<dyingBanditController>();
		if (ctrl.recylerControl == null)  ctrl.recylerControl = recyclerDyingBandit;	
		return  ctrl;
	}

	public static displayPropController GetDyingBanditHangMan() {
		var obj = recyclerDyingBanditHangMan.nextFree;
		// The rotation is set on every take, so a reused prop starts at this fixed angle whatever
		// was done to it on its last use. The windmill and fence-post getters below do the same
		// with their own Y angles.
		obj.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 21f, 0f));
		displayPropController ctrl = obj.GetComponent<displayPropController>();
		if (ctrl.recylerControl == null)  ctrl.recylerControl = recyclerDyingBanditHangMan;	
		return  ctrl;
	}

	public static displayPropController GetDyingBanditWindmill() {
		var obj = recyclerDyingBanditWindmill.nextFree;
		obj.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 24.4f, 0f));
		displayPropController ctrl = obj.GetComponent<displayPropController>();
		if (ctrl.recylerControl == null)  ctrl.recylerControl = recyclerDyingBanditWindmill;	
		return  ctrl;
	}

	public static displayPropController GetDyingBanditFencePost() {
		var obj = recyclerDyingBanditFencePost.nextFree;
		obj.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 10f, 0f));
		displayPropController ctrl = obj.GetComponent<displayPropController>();
		if (ctrl.recylerControl == null)  ctrl.recylerControl = recyclerDyingBanditFencePost;	
		return  ctrl;
	}

	/// <summary>
	/// Coyote, vulture, TNT, boulder and bull getters differ only in the recycler and the
	/// controller type they fetch. Each returns the component of the object the recycler supplies.
	/// </summary>
	public static coyoteController GetCoyote() {
		var obj = recyclerCoyote.nextFree;
		coyoteController ctrl = obj.GetComponent<coyoteController>();
		if (ctrl.recylerControl == null)  ctrl.recylerControl = recyclerCoyote;	
		return  ctrl;
	}

	public static hazardVultureController GetVulture() {
		var obj = recyclerVulture.nextFree;
		hazardVultureController ctrl = obj.GetComponent<hazardVultureController>();
		if (ctrl.recylerControl == null)  ctrl.recylerControl = recyclerVulture;	
		return  ctrl;
	}

	public static skillEffectTNT GetTNT() {
		var obj = recyclerTNT.nextFree;
		skillEffectTNT ctrl = obj.GetComponent<skillEffectTNT>();
		if (ctrl.recylerControl == null)  ctrl.recylerControl = recyclerTNT;	
		return  ctrl;
	}


	public static hazardBoulderController GetBoulder() {
		var obj = recyclerBoulder.nextFree;
		hazardBoulderController ctrl = obj.GetComponent<hazardBoulderController>();
		if (ctrl.recylerControl == null)  ctrl.recylerControl = recyclerBoulder;	
		return  ctrl;
	}

	public static bullController GetBull() {
		var obj = recyclerBull.nextFree;
		bullController ctrl = obj.GetComponent<bullController>();
		if (ctrl.recylerControl == null)  ctrl.recylerControl = recyclerBull;	
		return  ctrl;
	}


	/// <summary>
	/// All section getters go through this method. The recycler passed in is the one stored on the
	/// controller, so FreeUpPlatformSection returns the section to whichever recycler supplied it.
	/// </summary>
	public static sectionController CollectPlatformSection(ObjectRecycler recycler) {

		var obj = recycler.nextFree;
		sectionController ctrl = obj.GetComponent<sectionController>();
		if (ctrl.recylerControl == null) ctrl.recylerControl = recycler;
		return ctrl;

	}

	/// <summary>
	/// Shared by the rock and cactus explode getters. Each explode controller remembers its own
	/// recycler, so FreeUpGreebleExplode needs no type check.
	/// </summary>
	public static greebleExplodeController collectGreebleExplode(ObjectRecycler recycler) {

		var obj = recycler.nextFree;
		greebleExplodeController ctrl = obj.GetComponent<greebleExplodeController>();
		if (ctrl.recylerControl == null) ctrl.recylerControl = recycler;
		return ctrl;

	}

	public static greebleExplodeController GetGreebleCactusExplode() {
		return collectGreebleExplode(recyclerGreebleExplodeCactus);
	}

	public static greebleExplodeController GetGreebleRockExplode() {
		return collectGreebleExplode(recyclerGreebleExplodeRock);
	}


	public static signController collectSign(ObjectRecycler recycler) {

		var obj = recycler.nextFree;
		signController ctrl = obj.GetComponent<signController>();
		if (ctrl.recylerControl == null) ctrl.recylerControl = recycler;
		return ctrl;

	}

	/// <summary>
	/// Random.value lies between 0 and 1, so signs A and B are each picked about half the time.
	/// </summary>
	public static signController GetRandomSign() {
		
		if (UnityEngine.Random.value < 0.5f) return collectSign(recyclerSignA);
		return collectSign(recyclerSignB);
	}

	/// <summary>
	/// Gathers every active bull, boulder, coyote, vulture, cactus and big rock into a new list.
	/// The three cactus recyclers and the three rock recyclers are first merged into one list each,
	/// and then everything is appended in that order. Explode effects, items, signs and sections
	/// are not included.
	/// </summary>
	public static List<GameObject> collectAllActiveHazards() {
		// 100 is only the starting capacity, and the list grows if more objects are active.
		List<GameObject> objs = new List<GameObject>(100);

		List<GameObject> bullObjs = recyclerBull.allActive;
		List<GameObject> boulderObjs = recyclerBoulder.allActive;
		List<GameObject> coyoteObjs = recyclerCoyote.allActive;
		List<GameObject> vultureObjs = recyclerVulture.allActive;
		List<GameObject> greebleCactusObjs = recyclerGreebleCactusA.allActive;
		List<GameObject> greebleCactusObjsB = recyclerGreebleCactusB.allActive;
		List<GameObject> greebleCactusObjsC = recyclerGreebleCactusC.allActive;
		greebleCactusObjs.AddRange(greebleCactusObjsB);
		greebleCactusObjs.AddRange(greebleCactusObjsC);
		List<GameObject> greebleRockObjs = recyclerGreebleBigRockA.allActive;
		List<GameObject> greebleRockObjsB = recyclerGreebleBigRockB.allActive;
		List<GameObject> greebleRockObjsC = recyclerGreebleBigRockC.allActive;
		greebleRockObjs.AddRange(greebleRockObjsB);
		greebleRockObjs.AddRange(greebleRockObjsC);

		objs.AddRange(bullObjs);
		objs.AddRange(boulderObjs);
		objs.AddRange(coyoteObjs);
		objs.AddRange(vultureObjs);
		objs.AddRange(greebleCactusObjs);
		objs.AddRange(greebleRockObjs);

		return objs;
	}

	/// <summary>
	/// Shared by all item getters. It fetches the itemController and records the supplying
	/// recycler, which FreeUpItem later uses after calling resetItem.
	/// </summary>
	public static itemController collectItem(ObjectRecycler recycler) {
		var obj = recycler.nextFree;
		itemController ctrl = obj.GetComponent<itemController>();
		if (ctrl.recylerControl == null) ctrl.recylerControl = recycler;
		return ctrl;
	}

	public static itemController GetGoldChestItem() {
		return collectItem(recyclerItemGoldChest);
	}

	public static itemController GetGoldItem() {
		return collectItem(recyclerItemGold);
	}

	/// <summary>
	/// Brain and potion are each picked about half the time. Gold and gold chest items come only
	/// from their own getters.
	/// </summary>
	public static itemController GetRandomItem() {

		if (UnityEngine.Random.value < 0.5f) return collectItem(recyclerItemBrain);
		return collectItem(recyclerItemPotion);
	}

	public static itemController GetBrainItem() {
		return collectItem(recyclerItemBrain);
	}

	public static itemController GetPotionItem() {
		return collectItem(recyclerItemPotion);
	}




	/// <summary>
	/// Cliff greebles have no fixed recycler here: the caller passes one in, and
	/// FreeUpPlatformCliffGreeble later uses the same recycler through the stored reference.
	/// </summary>
	public static cliffGreebleController collectCliffGreeble(ObjectRecycler recycler) {
		
		var obj = recycler.nextFree;
		cliffGreebleController ctrl = obj.GetComponent<cliffGreebleController>();
		if (ctrl.recylerControl == null) ctrl.recylerControl = recycler;
		return ctrl;
		
	}

		/// <summary>
		/// Cacti are handed out with whatever rotation they already have. collectGreebleRock below
		/// sets the rotation on every take.
		/// </summary>
		public static hazardController collectGreebleCactus(ObjectRecycler recycler) {
		
		var obj = recycler.nextFree;
		hazardController ctrl = obj.GetComponent<hazardController>();
		if (ctrl.recylerControl == null) ctrl.recylerControl = recycler;
		return ctrl;
		
	}

		public static hazardController collectGreebleRock(ObjectRecycler recycler) {
		
		var obj = recycler.nextFree;
		// Sets each rock to this rotation every time it is taken, so its rotation does not carry
		// over from an earlier use.
		obj.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
		hazardController ctrl = obj.GetComponent<hazardController>();
		if (ctrl.recylerControl == null) ctrl.recylerControl = recycler;
		return ctrl;
		
	}


	public static hazardController GetRandomGreeble() {

		// The integer overload of Range excludes the upper bound, so n is 0 or 1. That gives a
		// type-A cactus or a type-A rock, each about half the time.
		int n = UnityEngine.Random.Range(0, 2);
		if (n == 0) {
			return collectGreebleCactus(recyclerGreebleCactusA);
		} else if (n == 1) {
			return collectGreebleRock(recyclerGreebleBigRockA);
		}
		return null;

	}

	public static hazardController GetRandomRockGreeble() {

		// n is 0, 1 or 2, one per rock variant, so each comes up about a third of the time.
		int n = UnityEngine.Random.Range(0, 3);
		if (n == 0) {
			return collectGreebleRock(recyclerGreebleBigRockA);
		} else if (n == 1) {
			return collectGreebleRock(recyclerGreebleBigRockB);
		} else if (n == 2) {
			return collectGreebleRock(recyclerGreebleBigRockC);
		}
		return collectGreebleRock(recyclerGreebleBigRockA);

	}

	public static hazardController GetRandomCactusGreeble() {

		// Same three-way split as the rock version, across cactus recyclers A, B and C, with no
		// rotation reset.
		int n = UnityEngine.Random.Range(0, 3);
		if (n == 0) {
			return collectGreebleCactus(recyclerGreebleCactusA);
		} else if (n == 1) {
			return collectGreebleCactus(recyclerGreebleCactusB);
		} else if (n == 2) {
			return collectGreebleCactus(recyclerGreebleCactusC);
		}
		return collectGreebleCactus(recyclerGreebleCactusA);

	}

	public static sectionController GetStartPlatformSection() {

		return CollectPlatformSection(recyclerPlatformSectionsStart);

	}

	public static sectionController GetEndPlatformSection() {

		return CollectPlatformSection(recyclerPlatformSectionsEnd);

	}

	public static sectionController GetRandomMiddleSection() {

		int n = UnityEngine.Random.Range(1, sectionMiddleAmount - 1);

		if (n == 1) {
			return CollectPlatformSection(recyclerPlatformSectionsA);
		} else if (n == 2) {
			return CollectPlatformSection(recyclerPlatformSectionsB);
		} else if (n == 3) {
			return CollectPlatformSection(recyclerPlatformSectionsC);
		} else if (n == 4) {
			return CollectPlatformSection(recyclerPlatformSectionsD);
		} else if (n == 5) {
			return CollectPlatformSection(recyclerPlatformSectionsE);
		} else if (n == 6) {
			return CollectPlatformSection(recyclerPlatformSectionsF);
		} else if (n == 7) {

			// Random.value below 0.6 picks G, and anything else picks H.
			if (UnityEngine.Random.value < 0.6f) 
			 	return CollectPlatformSection(recyclerPlatformSectionsG);
			 else 
				return CollectPlatformSection(recyclerPlatformSectionsH);
		}
		// Reached only when n is above 7, which needs sectionMiddleAmount set above 9. In that
		// case nothing is taken from any pool.
		return null;
	}


	/// <summary>
	/// Takes a 1-based number, 1 for A through 9 for I. Any other number returns null without
	/// touching a pool.
	/// </summary>
	public static sectionController GetSpecificMiddleSection(int section) {

		if (section == 1) {
			return CollectPlatformSection(recyclerPlatformSectionsA);
		} else if (section == 2) {
			return CollectPlatformSection(recyclerPlatformSectionsB);
		} else if (section == 3) {
			return CollectPlatformSection(recyclerPlatformSectionsC);
		} else if (section == 4) {
			return CollectPlatformSection(recyclerPlatformSectionsD);
		} else if (section == 5) {
			return CollectPlatformSection(recyclerPlatformSectionsE);
		} else if (section == 6) {
			return CollectPlatformSection(recyclerPlatformSectionsF);
		} else if (section == 7) {
			return CollectPlatformSection(recyclerPlatformSectionsG);
		} else if (section == 8) {
			return CollectPlatformSection(recyclerPlatformSectionsH);
		} else if (section == 9) {
			return CollectPlatformSection(recyclerPlatformSectionsI);
		}


		return null;
	}


	/// <summary>
	/// Returns the object without any reset call, because cliffGreebleController has no reset step
	/// here.
	/// </summary>
	public static void FreeUpPlatformCliffGreeble(cliffGreebleController cliffGreeble) {
		cliffGreeble.recylerControl.freeObject(cliffGreeble.gameObject);

	}

	/// <summary>
	/// The reset runs before the object goes back, so its state is already restored when the pool
	/// hands it out again. The item, explode, hazard, bandit, TNT and number frees below use the
	/// same order.
	/// </summary>
	public static void FreeUpPlatformGreeble(hazardController greeble) {
		greeble.resetGreeble();
		greeble.recylerControl.freeObject(greeble.gameObject);
	}

	/// <summary>
	/// Depends on recylerControl having been set by CollectPlatformSection. A section that never
	/// came from this class has no recycler to return to.
	/// </summary>
	public static void FreeUpPlatformSection(sectionController section) {
		section.recylerControl.freeObject(section.gameObject);
	}

	public static void FreeUpItem(itemController item) {
		item.resetItem();
		item.recylerControl.freeObject(item.gameObject);
	}

	/// <summary>
	/// Signs are returned without a reset, so any state they changed stays until the next taker
	/// sets it.
	/// </summary>
	public static void FreeUpSign(signController sign) {
		sign.recylerControl.freeObject(sign.gameObject);
	}

	public static void FreeUpGreebleExplode(greebleExplodeController explode) {
		explode.resetObject();
		explode.recylerControl.freeObject(explode.gameObject);
	}

	public static void FreeUpBull(bullController bull) {
		bull.resetObject();
		bull.recylerControl.freeObject(bull.gameObject);
	}

	public static void FreeUpBoulder(hazardBoulderController boulder) {
		boulder.resetObject();
		boulder.recylerControl.freeObject(boulder.gameObject);
	}

	public static void FreeUpVulture(hazardVultureController vulture) {
		vulture.resetObject();
		vulture.recylerControl.freeObject(vulture.gameObject);
	}

	public static void FreeUpCoyote(coyoteController coyote) {
		coyote.resetObject();
		coyote.recylerControl.freeObject(coyote.gameObject);
	}

	public static void FreeUpIntroBanditMap(introBanditMapController bandit) {
		bandit.resetObject();
		bandit.recylerControl.freeObject(bandit.gameObject);
	}

	public static void FreeUpIntroBandit(introBanditController bandit) {
		bandit.resetObject();
		bandit.recylerControl.freeObject(bandit.gameObject);
	}

	public static void FreeUpDyingBandit(dyingBanditController bandit) {
		bandit.resetObject();
		bandit.recylerControl.freeObject(bandit.gameObject);
	}

	/// <summary>
	/// Display props get no reset here. Their getters set the rotation again each time one is
	/// taken.
	/// </summary>
	public static void FreeUpDyingBanditDisplayProp(displayPropController obj) {
		obj.recylerControl.freeObject(obj.gameObject);
	}

	public static void FreeUpTNT(skillEffectTNT tnt) {
		tnt.resetObject();
		tnt.recylerControl.freeObject(tnt.gameObject);
	}

	public static void FreeUpNumberTxt(numberFloaterController txt) {
		txt.resetObject();
		txt.recylerControl.freeObject(txt.gameObject);
	}



	/// <summary>
	/// The recycler is named here instead of read from the object. A button passed to the wrong
	/// mini-map free method goes to that other marker's recycler.
	/// </summary>
	public static void FreeUpMiniMapBoulder(UIButton btn) {
		recyclerMiniMapBoulder.freeObject(btn.gameObject);
	}

	public static void FreeUpMiniMapBull(UIButton btn) {
		recyclerMiniMapBull.freeObject(btn.gameObject);
	}

	public static void FreeUpMiniMapCactus(UIButton btn) {
		recyclerMiniMapCactus.freeObject(btn.gameObject);
	}

	public static void FreeUpMiniMapCoyote(UIButton btn) {
		recyclerMiniMapCoyote.freeObject(btn.gameObject);
	}

	public static void FreeUpMiniMapVulture(UIButton btn) {
		recyclerMiniMapVulture.freeObject(btn.gameObject);
	}




}
