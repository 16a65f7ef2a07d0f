using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene, loads it on the engine stand-in and plays it from commands on
/// standard input, printing the screen after each one.
/// Options: --android (touch steering and the boost finger), --debug (the debug panel on),
/// --prefs FILE (where PlayerPrefs are kept).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		bool android = false;
		bool debug = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--android") android = true;
			else if (args[i] == "--debug") debug = true;
			else if (args[i] == "--prefs" && i + 1 < args.Length) PlayerPrefs.path = args[++i];
			else
			{
				Console.Error.WriteLine("usage: Example [--android] [--debug] [--prefs FILE] < commands");
				return 2;
			}
		}
		if (android) Application.platform = RuntimePlatform.Android;

		GameManager gm = SceneBuilder.Build(debug);
		EngineLoop.Load();
		EngineLoop.Step();
		CommandPlayer player = new CommandPlayer(gm, android);
		Console.Write(player.Screen());

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			string error = player.Execute(line);
			if (error != null) Console.WriteLine(error);
			Console.Write(player.Screen());
		}
		return 0;
	}
}
