// The start: does the engine's part for the game's scripts. It starts the stand-in engine with the
// "init" scene, builds each scene the code loads (Scenes.cs) and reads the device's input as typed
// lines on standard input (Commands.cs). PlayerPrefs are kept in playerprefs.txt in the working folder.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		EngineHost.LoadPrefs(args.Length > 0 ? args[0] : "playerprefs.txt");
		Player.Start();
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			Player.Execute(line);
		Player.Quit();
		return 0;
	}
}
