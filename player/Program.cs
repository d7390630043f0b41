// The player: does the Unity player's part for the built game. It registers a builder for every scene,
// starts at "Splash" (the game) or "SplashEditor" (the map editor) and plays a script of a user's actions.
using System;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = "Splash", script = null;
			// Arguments come in flag and value pairs. An unknown flag, or a flag with no value,
			// prints usage and exits with 2.
			for (int i = 0; i < args.Length; i += 2)
			{
				if (args[i] == "--scene" && i + 1 < args.Length) scene = args[i + 1];
				else if (args[i] == "--script" && i + 1 < args.Length) script = args[i + 1];
				else { Console.Error.WriteLine("usage: Player [--scene NAME] [--script FILE]"); return 2; }
			}
			Scenes.Register();
			var run = new Script(Console.Out);
			run.Start(scene);
			TextReader input = script == null ? Console.In : new StreamReader(script);
			for (string line; (line = input.ReadLine()) != null;) run.Do(line);
			run.End();
			// Exit code 1 means the host recorded at least one error while the script ran.
			return Host.Errors.Count == 0 ? 0 : 1;
		}
	}
}
