// Stand-in for ObjectRecycler, the object pool behind objectRecycleManager and every
// `recylerControl` field; written for this project from how src/ uses it. A plain class, not a
// component. new ObjectRecycler(prefab, count) makes count inactive copies of prefab; nextFree
// activates a free (inactive) copy, or makes one more when none is free; freeObject(go)
// deactivates it (freeing twice is harmless); allActive returns a new list of the active copies.
// Copies destroyed elsewhere (e.g. by a scene load) are dropped from the pool.
using System.Collections.Generic;
using UnityEngine;

public class ObjectRecycler
{
	private GameObject prefab;
	private List<GameObject> objects;

	public ObjectRecycler(GameObject prefab, int count)
	{
		this.prefab = prefab;
		objects = new List<GameObject>(count > 0 ? count : 1);
		for (int i = 0; i < count; i++)
		{
			makeCopy().SetActive(false);
		}
	}

	// A free copy, activated; one more copy is made when none is free.
	public GameObject nextFree
	{
		get
		{
			dropDestroyed();
			for (int i = 0; i < objects.Count; i++)
			{
				if (!objects[i].activeSelf)
				{
					objects[i].SetActive(true);
					return objects[i];
				}
			}
			GameObject go = makeCopy();
			if (!go.activeSelf) go.SetActive(true);
			return go;
		}
	}

	// A new list of the copies now active; the caller may change it.
	public List<GameObject> allActive
	{
		get
		{
			dropDestroyed();
			List<GameObject> list = new List<GameObject>(objects.Count);
			for (int i = 0; i < objects.Count; i++)
			{
				if (objects[i].activeSelf) list.Add(objects[i]);
			}
			return list;
		}
	}

	public void freeObject(GameObject go)
	{
		if (go == null) return;
		if (go.activeSelf) go.SetActive(false);
	}

	private GameObject makeCopy()
	{
		// as Unity's Instantiate does, refuse a missing prefab
		if (prefab == null) throw new System.ArgumentException("ObjectRecycler: the prefab to pool is null");
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		objects.Add(go);
		return go;
	}

	private void dropDestroyed()
	{
		for (int i = objects.Count - 1; i >= 0; i--)
		{
			if (objects[i] == null) objects.RemoveAt(i);
		}
	}
}
