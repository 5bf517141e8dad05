// The device's input as typed lines (see README): wait, press, tap, panel, pick, back, screen, quit.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Player
{
	static readonly Assembly game = typeof(gameController).Assembly;

	// Starts the engine with the "init" scene, as Unity loads the first scene of the build.
	public static void Start()
	{
		EngineHost.SceneBuilder = Scenes.Build;
		EngineHost.LoadScene("init");
	}

	public static void Quit()
	{
		Application.Quit();
		PlayerPrefs.Save();
	}

	public static void Execute(string line)
	{
		string[] w = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		try
		{
			switch (w[0])
			{
				case "wait": EngineHost.RunFrames(w.Length > 1 ? int.Parse(w[1]) : 1); break;
				case "press": Press(w[1]); break;
				case "tap": Tap(w[1], w.Length > 2 ? w[2..] : new string[] { "PRESS", "TAP" }); break;
				case "panel": PanelManager().BringIn(int.Parse(w[1])); break;
				case "pick": Pick(w[1], int.Parse(w[2])); break;
				case "back": Input.PressKeyForNextFrame(KeyCode.Escape); EngineHost.RunFrames(1); break;
				case "screen": Screen(); break;
				case "quit": Quit(); break;
				default: EngineHost.Output.WriteLine("unknown command: " + w[0]); break;
			}
			if (w[0] == "press" || w[0] == "tap" || w[0] == "pick" || w[0] == "panel") EngineHost.EndOfFrame();
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			EngineHost.Output.WriteLine("error: " + line + ": " + e.Message + (Environment.GetEnvironmentVariable("PLAYER_TRACE") != null ? "\n" + e.StackTrace : ""));
			if (EngineHost.ThrowOnException) throw;
		}
	}

	// "Script.member" or "Script[i].member": the script's type (null if none), i and member.
	static Type Spec(string spec, out int index, out string member)
	{
		int dot = spec.LastIndexOf('.');
		string script = spec.Substring(0, dot);
		member = spec.Substring(dot + 1);
		index = 0;
		int br = script.IndexOf('[');
		if (br >= 0) { index = int.Parse(script.Substring(br + 1, script.IndexOf(']') - br - 1)); script = script.Substring(0, br); }
		return game.GetType(script) ?? typeof(UIButton).Assembly.GetType(script);
	}

	// The first (or i-th) active instance of Script.
	static object Target(string spec, out string member)
	{
		int index;
		Type t = Spec(spec, out index, out member);
		if (t == null) throw new Exception("no script " + spec);
		UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(t);
		List<UnityEngine.Object> live = new List<UnityEngine.Object>();
		foreach (UnityEngine.Object o in found) if (((Behaviour)o).enabled) live.Add(o);
		if (index >= live.Count) throw new Exception("no active " + t.Name + "[" + index + "]");
		return live[index];
	}

	// Taps the button of the scene wired to Script.Method (the i-th shown one), as a finger does:
	// PRESS, then the event it invokes at. A method that no button calls is refused.
	static void Press(string spec)
	{
		int index;
		string method;
		Type t = Spec(spec, out index, out method);
		List<AutoSpriteControlBase> wired = new List<AutoSpriteControlBase>(), shown = new List<AutoSpriteControlBase>();
		foreach (GameObject go in EngineHost.AllObjects())
			foreach (AutoSpriteControlBase c in go.GetComponents<AutoSpriteControlBase>())
				if (t != null && c.methodToInvoke == method && t.IsInstanceOfType(c.scriptWithMethodToInvoke) && go.transform.root.name != "Prefabs")
				{
					wired.Add(c);
					if (go.activeInHierarchy && !c.IsHidden()) shown.Add(c);
				}
		if (wired.Count == 0) { EngineHost.Output.WriteLine("refused: no button is wired to " + spec); return; }
		if (index >= shown.Count) { EngineHost.Output.WriteLine("no answer: the button for " + spec + " is not shown"); return; }
		AutoSpriteControlBase b = shown[index];
		if (!b.controlIsEnabled) EngineHost.Output.WriteLine("no answer: the button for " + spec + " is disabled");
		EZInput.Deliver(b, POINTER_INFO.INPUT_EVENT.PRESS, 0f);
		if (b.whenToInvoke != POINTER_INFO.INPUT_EVENT.PRESS) EZInput.Deliver(b, b.whenToInvoke, 0f);
	}

	// "Script.field" or "Script.field[k]" (the k-th control of a list field).
	static object Field(string spec)
	{
		int k = -1;
		if (spec.EndsWith("]")) { int br = spec.LastIndexOf('['); k = int.Parse(spec.Substring(br + 1, spec.Length - br - 2)); spec = spec.Substring(0, br); }
		string name;
		object target = Target(spec, out name);
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return k < 0 ? f.GetValue(target) : ((System.Collections.IList)f.GetValue(target))[k];
		}
		throw new Exception("no field " + spec);
	}

	static void Tap(string spec, string[] events)
	{
		object control = Field(spec);
		foreach (string e in events)
		{
			string[] p = e.Split(':');
			EZInput.Deliver(control, (POINTER_INFO.INPUT_EVENT)Enum.Parse(typeof(POINTER_INFO.INPUT_EVENT), p[0]), p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 0f);
		}
	}

	static void Pick(string spec, int index)
	{
		EZInput.Pick((UIScrollList)Field(spec), index);
	}

	static UIPanelManager PanelManager()
	{
		return (UIPanelManager)UnityEngine.Object.FindObjectOfType(typeof(UIPanelManager));
	}

	static void Screen()
	{
		EngineHost.Output.WriteLine("scene: " + Application.loadedLevelName);
		UIPanelManager pm = PanelManager();
		EngineHost.Output.WriteLine("panel: " + (pm != null && pm.CurrentPanel != null ? pm.CurrentPanel.index.ToString() : "-"));
		foreach (string s in EZInput.ShownTexts()) EngineHost.Output.WriteLine(s);
	}
}
