// What a scene file would give the scripts, built in code: objects made inactive, filled, then
// woken in order; the inspector references still null are filled with the scene's object of that
// type (the project's scripts, cameras) or a blank placeholder named after the field.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static readonly Assembly game = typeof(gameController).Assembly;
	static List<GameObject> roots = new List<GameObject>();
	static Transform prefabs;

	// A scene object: made inactive, so that Awake runs only when the scene wakes it.
	static GameObject Obj(string name, Transform parent, params Type[] scripts)
	{
		GameObject go = new GameObject(name);
		if (parent == null) { go.SetActive(false); roots.Add(go); }
		else go.transform.parent = parent;
		foreach (Type t in scripts) go.AddComponent(t);
		return go;
	}


	// A prefab: kept under an inactive holder, so that only its copies wake.
	static GameObject Prefab(string name, params Type[] scripts)
	{
		if (prefabs == null)
		{
			GameObject holder = new GameObject("Prefabs");
			holder.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(holder);
			prefabs = holder.transform;
		}
		GameObject go = new GameObject(name);
		go.transform.parent = prefabs;
		foreach (Type t in scripts) go.AddComponent(t);
		return go;
	}

	static GameObject Child(GameObject parent, string name, params Type[] scripts)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		foreach (Type t in scripts) go.AddComponent(t);
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = size; b.isTrigger = trigger;
		return b;
	}

	static void Set(object target, string field, object value) { FieldOf(target, field).SetValue(target, value); }

	static FieldInfo FieldOf(object target, string field)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new Exception("no field " + target.GetType().Name + "." + field);
	}

	// The stand-ins' own components keep their fields; only the project's scripts are filled.
	static bool IsStandIn(Type t)
	{
		return typeof(SpriteRoot).IsAssignableFrom(t) || typeof(SpriteText).IsAssignableFrom(t) || typeof(UIScrollList).IsAssignableFrom(t)
			|| typeof(UIListItemContainer).IsAssignableFrom(t) || typeof(UIPanel).IsAssignableFrom(t) || typeof(UIPanelManager).IsAssignableFrom(t)
			|| typeof(UIManager).IsAssignableFrom(t) || typeof(EZScreenPlacement).IsAssignableFrom(t) || typeof(SpriteManager).IsAssignableFrom(t)
			|| typeof(EZAnimator).IsAssignableFrom(t) || t.Assembly != game;
	}

	static bool IsProjectScript(Type t) { return typeof(MonoBehaviour).IsAssignableFrom(t) && !IsStandIn(t) && t != typeof(MonoBehaviour); }

	static void AllComponents(GameObject go, List<Component> into)
	{
		foreach (Component c in go.GetComponents<Component>()) into.Add(c);
		foreach (Transform ch in go.transform) AllComponents(ch.gameObject, into);
	}

	// Fills what is still null in the scene's scripts and in the prefabs' scripts, then wires their buttons.
	static void FillReferences()
	{
		List<Component> scene = new List<Component>();
		foreach (GameObject r in roots) AllComponents(r, scene);
		List<Component> all = new List<Component>(scene);
		if (prefabs != null) AllComponents(prefabs.gameObject, all);
		foreach (Component c in all)
			if (IsProjectScript(c.GetType())) Fill(c, scene);
		WireButtons(all, scene);
	}

	static void Fill(Component owner, List<Component> scene)
	{
		for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
				if (leftNull.Contains(t.Name + "." + f.Name)) continue;
				Type ft = f.FieldType;
				if (ft.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(ft.GetElementType()))
				{
					if (f.GetValue(owner) == null) f.SetValue(owner, Array.CreateInstance(ft.GetElementType(), 0));
					continue;
				}
				if (!typeof(UnityEngine.Object).IsAssignableFrom(ft)) continue;
				UnityEngine.Object v = (UnityEngine.Object)f.GetValue(owner);
				if (v) continue;
				object filled = Existing(ft, scene) ?? Placeholder(ft, f.Name, owner.gameObject);
				if (filled != null) f.SetValue(owner, filled);
			}
	}

	static object Existing(Type ft, List<Component> scene)
	{
		if (!IsProjectScript(ft) && ft != typeof(Camera) && ft != typeof(UIPanelManager)) return null;
		foreach (Component c in scene) if (ft.IsInstanceOfType(c)) return c;
		return null;
	}

	static object Placeholder(Type ft, string name, GameObject owner)
	{
		if (ft == typeof(GameObject)) return Child(owner, name);
		if (ft == typeof(Transform)) return Child(owner, name).transform;
		if (typeof(Component).IsAssignableFrom(ft))
		{
			if (IsProjectScript(ft) || ft.IsAbstract) return null;
			return Child(owner, name, ft).GetComponent(ft);
		}
		if (ft.IsAbstract || ft.GetConstructor(Type.EmptyTypes) == null) return null;
		UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(ft);
		asset.name = name;
		return asset;
	}

	// Wakes the scene's root objects in the order they were made (Unity's script execution order).
	static void Wake()
	{
		FillReferences();
		List<GameObject> list = new List<GameObject>(roots);
		roots.Clear();
		prefabs = null;
		foreach (GameObject r in list) r.SetActive(true);
	}
}
