using System.IO;
using System.Reflection;
using UnityEngine;

// Starts the game as `dotnet run --project player` does, with PlayerPrefs in memory, and types lines.
static class Play
{
	static StringWriter output;

	// A new process: a fresh engine, and no handlers left in EventManager's static events.
	public static void Reset()
	{
		EngineHost.Reset();
		ClearStaticEvents();
		EngineHost.PrefsFile = null;
		foreach (System.Reflection.FieldInfo f in typeof(EventManager).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
			if (typeof(System.Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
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

	// A fresh start has no subscribers left from the last test's (destroyed) objects.
	public static void ClearStaticEvents()
	{
		const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		foreach (System.Type t in typeof(gameController).Assembly.GetTypes())
			foreach (EventInfo e in t.GetEvents(all))
			{
				FieldInfo f = t.GetField(e.Name, all);
				if (f != null && !t.ContainsGenericParameters) f.SetValue(null, null);
			}
	}

	// Runs typed lines; returns what the game printed meanwhile.
	public static string Type(string lines)
	{
		StringBuilderStart();
		foreach (string line in lines.Split('\n')) Player.Execute(line);
		return output.ToString().Substring(mark);
	}

	static int mark;
	static void StringBuilderStart() { mark = output.ToString().Length; }

	public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
}
