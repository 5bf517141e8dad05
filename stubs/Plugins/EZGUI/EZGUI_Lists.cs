// Stand-in for the EZGUI plug-in (Above and Beyond Software), written for this project: the
// scroll list and its items (UIScrollList, IUIListObject, UIListItem, UIListButton,
// UIListItemContainer). Not EZGUI's code. Nothing is drawn or scrolled on screen: the list
// keeps its items in order (their Index), its selection, the snapped item and scroll position.
// Items added to a list are parented under its child "Mover", as in EZGUI; an item removed
// without being destroyed is taken out from under it.
//
// Host entry points: list.TapItem(index) taps the item at that index (it becomes the selected
// item and LastClickedControl, its own input delegates and the list's get PRESS and TAP);
// list.DeliverInput(ref ptr) delivers an event (e.g. DRAG) to the list's input delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IUIListObject
{
	Transform transform { get; }
	GameObject gameObject { get; }
	int Index { get; set; }
	UIScrollList List { get; set; }
	bool selected { get; set; }
}

public class UIListItem : AutoSpriteControlBase, IUIListObject
{
	public int Index { get; set; }
	public UIScrollList List { get; set; }
	public bool selected { get; set; }

	protected override void OnControlInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && List != null)
			List.DidClick(this);
	}

	protected override void OnInputDelivered(ref POINTER_INFO ptr)
	{
		if (List != null)
			List.ForwardInput(ref ptr);
	}
}

public class UIListButton : UIButton, IUIListObject
{
	public int Index { get; set; }
	public UIScrollList List { get; set; }
	public bool selected { get; set; }

	protected override void OnControlInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && List != null)
			List.DidClick(this);
	}

	protected override void OnInputDelivered(ref POINTER_INFO ptr)
	{
		if (List != null)
			List.ForwardInput(ref ptr);
	}
}

// A group of objects that goes into a list as one item.
public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	List<GameObject> children = new List<GameObject>();

	public int Index { get; set; }
	public UIScrollList List { get; set; }
	public bool selected { get; set; }

	// Parents the object under this container and keeps it as one of its children.
	public void MakeChild(GameObject go)
	{
		if (go == null)
			return;
		go.transform.parent = transform;
		if (!children.Contains(go))
			children.Add(go);
	}

	public void RemoveChild(GameObject go)
	{
		children.Remove(go);
	}

}

public class UIScrollList : MonoBehaviour
{
	public Vector2 viewableArea;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	// As in EZGUI: items added or inserted are activated.
	public bool activateWhenAdding = true;

	List<IUIListObject> items = new List<IUIListObject>();
	IUIListObject selectedItem;
	IUIListObject snappedItem;
	IUIListObject lastClicked;
	float scrollPos;
	EZInputDelegate inputDelegate;
	Transform mover;

	public int Count
	{
		get { return items.Count; }
	}

	public IUIListObject GetItem(int index)
	{
		if (index < 0 || index >= items.Count)
			return null;
		return items[index];
	}

	// The child "Mover" that holds the items, made when first needed.
	public Transform Mover
	{
		get
		{
			if (mover == null)
			{
				foreach (Transform child in transform)
				{
					if (child.name == "Mover")
					{
						mover = child;
						break;
					}
				}
			}
			if (mover == null)
			{
				GameObject go = new GameObject("Mover");
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localScale = Vector3.one;
				mover = go.transform;
			}
			return mover;
		}
	}

	public void AddItem(IUIListObject item)
	{
		InsertItem(item, items.Count);
	}

	public void AddItem(GameObject go)
	{
		if (go == null)
			return;
		AddItem(go.GetComponent<IUIListObject>());
	}

	public void InsertItem(IUIListObject item, int position)
	{
		if (IsNull(item))
			return;
		items.Remove(item);
		if (position < 0)
			position = 0;
		if (position > items.Count)
			position = items.Count;
		items.Insert(position, item);
		item.List = this;
		Transform m = Mover;
		if (item.transform.parent != m)
			item.transform.parent = m;
		if (activateWhenAdding && !item.gameObject.activeSelf)
			item.gameObject.SetActive(true);
		Reindex();
	}

	public void InsertItem(GameObject go, int position)
	{
		if (go == null)
			return;
		InsertItem(go.GetComponent<IUIListObject>(), position);
	}

	// Removes the item; destroy: also destroy its GameObject, else it is taken out from under
	// the list's Mover.
	public void RemoveItem(IUIListObject item, bool destroy)
	{
		if (IsNull(item))
			return;
		int i = items.IndexOf(item);
		if (i < 0)
			return;
		RemoveItem(i, destroy);
	}

	public void RemoveItem(int index, bool destroy)
	{
		if (index < 0 || index >= items.Count)
			return;
		IUIListObject item = items[index];
		items.RemoveAt(index);
		if (ReferenceEquals(item, selectedItem))
			selectedItem = null;
		if (ReferenceEquals(item, snappedItem))
			snappedItem = null;
		if (ReferenceEquals(item, lastClicked))
			lastClicked = null;
		if (!IsNull(item))
		{
			item.selected = false;
			item.List = null;
			if (destroy)
				UnityEngine.Object.Destroy(item.gameObject);
			else if (mover != null && item.transform.parent == mover)
				item.transform.parent = null;
		}
		Reindex();
	}

	public IUIListObject SelectedItem
	{
		get { return selectedItem; }
		set
		{
			if (!IsNull(selectedItem))
				selectedItem.selected = false;
			selectedItem = value;
			if (!IsNull(selectedItem))
				selectedItem.selected = true;
		}
	}

	public void SetSelectedItem(int index)
	{
		if (index < 0 || index >= items.Count)
			return;
		SelectedItem = items[index];
	}

	public IUIListObject SnappedItem
	{
		get { return snappedItem; }
	}

	public IUIListObject LastClickedControl
	{
		get { return lastClicked; }
	}

	// 0 at the first item, 1 at the last.
	public float ScrollPosition
	{
		get { return scrollPos; }
		set { scrollPos = Mathf.Clamp01(value); }
	}

	public void ScrollToItem(int index, float scrollTime)
	{
		if (items.Count == 0)
			return;
		index = Mathf.Clamp(index, 0, items.Count - 1);
		snappedItem = items[index];
		scrollPos = items.Count > 1 ? index / (float)(items.Count - 1) : 0f;
	}

	public void ScrollToItem(IUIListObject item, float scrollTime)
	{
		int i = items.IndexOf(item);
		if (i >= 0)
			ScrollToItem(i, scrollTime);
	}

	public void PositionItems()
	{
		Reindex();
	}

	public void UpdateCamera()
	{
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate = (EZInputDelegate)Delegate.Combine(inputDelegate, del);
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate = (EZInputDelegate)Delegate.Remove(inputDelegate, del);
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	// Host entry point: an event on the list itself (e.g. a DRAG) for its input delegates.
	public bool DeliverInput(ref POINTER_INFO ptr)
	{
		if (this == null || !gameObject.activeInHierarchy)
			return false;
		ForwardInput(ref ptr);
		return true;
	}

	// Host entry point (`pick`): the item at index is tapped (PRESS then TAP). It becomes the
	// selected item; returns false when there is no such item.
	public bool TapItem(int index)
	{
		IUIListObject item = GetItem(index);
		if (IsNull(item))
			return false;
		AutoSpriteControlBase control = item as AutoSpriteControlBase;
		if (control != null && control.gameObject.activeInHierarchy && control.controlIsEnabled && !control.IsHidden())
		{
			// The control's own TAP handling selects it (DidClick) and forwards to the list.
			control.DeliverInput(POINTER_INFO.INPUT_EVENT.PRESS);
			control.DeliverInput(POINTER_INFO.INPUT_EVENT.TAP);
			if (!ReferenceEquals(selectedItem, item))
				DidClick(item);
		}
		else
		{
			POINTER_INFO press = new POINTER_INFO(POINTER_INFO.INPUT_EVENT.PRESS);
			ForwardInput(ref press);
			DidClick(item);
			POINTER_INFO tap = new POINTER_INFO(POINTER_INFO.INPUT_EVENT.TAP);
			ForwardInput(ref tap);
		}
		return true;
	}

	// An item was clicked: it becomes the selection and the list's method is invoked.
	internal void DidClick(IUIListObject item)
	{
		lastClicked = item;
		SelectedItem = item;
		AutoSpriteControlBase.InvokeMethod(scriptWithMethodToInvoke, methodToInvoke);
	}

	internal void ForwardInput(ref POINTER_INFO ptr)
	{
		if (inputDelegate != null)
			inputDelegate(ref ptr);
	}

	void Reindex()
	{
		for (int i = 0; i < items.Count; i++)
			if (!IsNull(items[i]))
				items[i].Index = i;
	}

	static bool IsNull(IUIListObject item)
	{
		if (ReferenceEquals(item, null))
			return true;
		UnityEngine.Object o = item as UnityEngine.Object;
		return o == null;
	}
}
