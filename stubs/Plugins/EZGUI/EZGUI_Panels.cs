// Stand-in for the EZGUI plug-in (Above and Beyond Software), written for this project: panels
// and their manager (UIPanel, UIPanelManager), the UI manager (UIManager) and screen placement
// (EZScreenPlacement). Not EZGUI's code; transitions happen at once and nothing is drawn.
//
// A panel is brought in by activating its GameObject (so the scripts in it get OnEnable) and
// dismissed by deactivating it. The manager's panels are the UIPanel components among its
// children. Host entry point for a button that EZGUI wires to a panel: UIPanelManager.BringIn(index).
// At Start the manager brings in initialPanel when the scene sets one (deactivating the others
// when deactivateAllButInitialAtStart); until some panel is brought in, CurrentPanel is the
// active panel with the lowest index.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int index;

	public void BringIn()
	{
		gameObject.SetActive(true);
	}

	public void Dismiss()
	{
		gameObject.SetActive(false);
	}

	// Transitions by name, e.g. "Bring In Forward", "Dismiss Back": done at once.
	public void StartTransition(string transName)
	{
		if (transName == null)
			return;
		string n = transName.Replace(" ", "").ToLowerInvariant();
		if (n.StartsWith("bringin"))
			BringIn();
		else if (n.StartsWith("dismiss"))
			Dismiss();
	}
}

public class UIPanelManager : MonoBehaviour
{
	static UIPanelManager s_instance;

	public UIPanel initialPanel;
	public bool deactivateAllButInitialAtStart = true;

	UIPanel curPanel;
	List<UIPanel> history = new List<UIPanel>();

	public static UIPanelManager instance
	{
		get
		{
			if (s_instance == null || s_instance.gameObject == null)
				s_instance = (UIPanelManager)FindObjectOfType(typeof(UIPanelManager));
			return s_instance;
		}
	}

	void Awake()
	{
		s_instance = this;
	}

	void Start()
	{
		if (initialPanel == null || curPanel != null)
			return;
		if (deactivateAllButInitialAtStart)
			foreach (UIPanel p in Panels)
				if (p != initialPanel)
					p.gameObject.SetActive(false);
		BringIn(initialPanel);
	}

	// The UIPanel components among this manager's children, active or not.
	public UIPanel[] Panels
	{
		get { return GetComponentsInChildren<UIPanel>(true); }
	}

	public UIPanel GetPanel(int index)
	{
		foreach (UIPanel p in Panels)
			if (p.index == index)
				return p;
		return null;
	}

	public UIPanel CurrentPanel
	{
		get
		{
			if (curPanel == null)
			{
				curPanel = null;
				foreach (UIPanel p in Panels)
					if (p.gameObject.activeSelf && (curPanel == null || p.index < curPanel.index))
						curPanel = p;
			}
			return curPanel;
		}
	}

	public void BringIn(int panelIndex)
	{
		UIPanel p = GetPanel(panelIndex);
		if (p == null)
		{
			Debug.Log("EZGUI: UIPanelManager has no panel with index " + panelIndex);
			return;
		}
		BringIn(p);
	}

	public void BringIn(string panelName)
	{
		foreach (UIPanel p in Panels)
		{
			if (p.name == panelName)
			{
				BringIn(p);
				return;
			}
		}
		Debug.Log("EZGUI: UIPanelManager has no panel named " + panelName);
	}

	// Activates the panel and deactivates the current one, remembering it for MoveBack.
	public void BringIn(UIPanel panel)
	{
		if (panel == null)
			return;
		UIPanel cur = CurrentPanel;
		if (cur == panel)
		{
			panel.gameObject.SetActive(true);
			return;
		}
		if (cur != null)
			history.Add(cur);
		SwitchTo(panel, cur);
	}

	// Returns to the panel that was current before the last BringIn; false when there is none.
	public bool MoveBack()
	{
		while (history.Count > 0)
		{
			UIPanel prev = history[history.Count - 1];
			history.RemoveAt(history.Count - 1);
			if (prev == null)
				continue;
			UIPanel cur = CurrentPanel;
			if (cur == prev)
				continue;
			SwitchTo(prev, cur);
			return true;
		}
		return false;
	}

	void SwitchTo(UIPanel panel, UIPanel cur)
	{
		curPanel = panel;
		panel.gameObject.SetActive(true);
		if (cur != null && cur != panel)
			cur.gameObject.SetActive(false);
	}
}

public class UIManager : MonoBehaviour
{
	static UIManager s_instance;

	[SerializeField]
	Camera m_rayCamera;

	public static UIManager instance
	{
		get
		{
			if (s_instance == null || s_instance.gameObject == null)
			{
				s_instance = (UIManager)FindObjectOfType(typeof(UIManager));
				if (s_instance == null)
					s_instance = new GameObject("UIManager").AddComponent<UIManager>();
			}
			return s_instance;
		}
	}

	void Awake()
	{
		if (s_instance == null || s_instance.gameObject == null)
			s_instance = this;
	}

	// The camera the UI is seen through: the one set, else the "EzGUICamera" object's, else
	// the main camera.
	public Camera rayCamera
	{
		get
		{
			if (m_rayCamera != null)
				return m_rayCamera;
			GameObject go = GameObject.Find("EzGUICamera");
			if (go != null && go.GetComponent<Camera>() != null)
				return go.GetComponent<Camera>();
			return Camera.main;
		}
		set { m_rayCamera = value; }
	}
}

// Places its object at a screen position (pixels from the bottom-left, z = distance from the
// camera) through its camera; without a camera it only keeps the position.
public class EZScreenPlacement : MonoBehaviour
{
	public Camera renderCamera;
	public Vector3 screenPos;

	public void SetCamera(Camera c)
	{
		renderCamera = c;
	}

	public void SetCamera()
	{
		if (renderCamera == null)
			renderCamera = UIManager.instance.rayCamera;
	}

	public void UpdateCamera()
	{
		PositionOnScreen();
	}

	public void PositionOnScreen()
	{
		if (renderCamera != null)
			transform.position = renderCamera.ScreenToWorldPoint(screenPos);
	}

	public void PositionOnScreen(Vector3 pos)
	{
		screenPos = pos;
		PositionOnScreen();
	}

	public void PositionOnScreen(int x, int y, float depth)
	{
		PositionOnScreen(new Vector3(x, y, depth));
	}
}
