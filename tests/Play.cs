using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// Starts the game as `dotnet run --project player` does, with PlayerPrefs in memory, and types lines.
static class Play
{
	static StringWriter output;

	// A new process: a fresh engine, and no handlers left in the game's static events.
	public static void Reset()
	{
		EngineHost.Reset();
		ClearEvents();
		EngineHost.PrefsFile = null;
		// what a new process would read again from PlayerPrefs: saved items, skills, XP and perks
		foreach (System.Collections.Hashtable h in new[] { gameController.unlockedSkillData, gameController.unlockedItemData, gameController.unlockedItemTimeData, gameController.newItemUnlockedData }) h.Clear();
		playerXPController.playerCurrentXP = playerXPController.playerPreviousXP = 0;
		foreach (playerXPController.playerPerkTypes p in System.Enum.GetValues(typeof(playerXPController.playerPerkTypes))) playerXPController.playerPerksArray[p] = 0;
	}

	public static void Start(params object[] prefs)
	{
		Reset();
		output = new StringWriter();
		EngineHost.Output = output;
		for (int i = 0; i < prefs.Length; i += 2)
		{
			if (prefs[i + 1] is int) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
			else if (prefs[i + 1] is float) PlayerPrefs.SetFloat((string)prefs[i], (float)prefs[i + 1]);
			else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
		}
		Player.Start();
		Type("wait 120");
	}

	// A started game leaves its handlers in the game's static events (the game clears them on quitting to the menu).
	public static void ClearEvents()
	{
		const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		foreach (System.Type t in typeof(gameController).Assembly.GetTypes())
			foreach (EventInfo e in t.GetEvents(all))
			{
				FieldInfo f = t.GetField(e.Name, all);
				if (f != null && !t.ContainsGenericParameters) f.SetValue(null, null);
			}
	}

	// The game's plain static values as a new process has them, read when the tests load.
	static Dictionary<FieldInfo, object> freshStatics = new Dictionary<FieldInfo, object>();

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void ReadFreshStatics()
	{
		foreach (System.Type t in typeof(gameController).Assembly.GetTypes())
			if (!t.ContainsGenericParameters)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsLiteral && (f.FieldType.IsValueType || f.FieldType == typeof(string))) freshStatics[f] = f.GetValue(null);
	}

	public static void RestoreFreshStatics()
	{
		foreach (KeyValuePair<FieldInfo, object> kv in freshStatics) kv.Key.SetValue(null, kv.Value);
	}

	// Runs typed lines; returns what the game printed meanwhile.
	public static string Type(string lines)
	{
		MarkOutput();
		foreach (string line in lines.Split('\n')) Player.Execute(line);
		return output.ToString().Substring(mark);
	}

	static int mark;
	static void MarkOutput() { mark = output.ToString().Length; }

	public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
}
