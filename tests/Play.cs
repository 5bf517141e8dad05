using System.IO;
using UnityEngine;

// Starts the game as `dotnet run --project player` does, with PlayerPrefs in memory, and types lines.
static class Play
{
	static StringWriter output;

	public static void Start(params object[] prefs)
	{
		EngineHost.Reset();
		ClearEvents();
		EngineHost.PrefsFile = null;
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

	// A started game leaves its handlers in EventManager's static events (the game clears them on quitting to the menu).
	public static void ClearEvents()
	{
		foreach (System.Reflection.FieldInfo f in typeof(EventManager).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
			if (typeof(System.Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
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
