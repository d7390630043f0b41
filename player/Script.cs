// The player's script: one line per user's action (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Player
{
	public class Script
	{
		/// <summary>
		/// Receives every command result and every scene note.
		/// </summary>
		readonly TextWriter output;
		/// <summary>
		/// Holds the last scene name written, so that SceneNote writes a line only when the scene
		/// changes.
		/// </summary>
		string shownScene;
		public Script(TextWriter output) { this.output = output; }

		string startScene;

		// The scene loads when the first action comes: the prefs that an earlier play left are in place before it.
		public void Start(string scene)
		{
			startScene = scene;
		}

		void Load()
		{
			// Only the first call loads the scene, because startScene is then set to null.
			if (startScene == null) return;
			Host.LoadScene(startScene);
			startScene = null;
			SceneNote();
		}

		void SceneNote()
		{
			if (shownScene == Host.SceneName) return;
			shownScene = Host.SceneName;
			output.WriteLine("-- scene " + shownScene);
		}

		public void Frames(int n)
		{
			// The scene is checked after each frame, so a scene change during a run of frames is
			// noted when it happens.
			for (int i = 0; i < n; i++) { Host.Frame(); SceneNote(); }
		}

		static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		public void Do(string line)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with "#" do nothing.
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			string rest = string.Join(" ", w.Skip(1));
			// Pref lines do not load the scene, so prefs set before the first action are in place
			// when it loads.
			if (w[0] != "pref") Load();
			switch (w[0])
			{
				case "frames": Frames(int.Parse(w[1])); break;
				// Rounds up, so at least the given time passes: 0.05 s with a step of 0.02 gives
				// 2.5, which becomes 3 frames.
				case "seconds": Frames((int)Math.Ceiling(Num(w[1]) / Time.Step)); break;
				case "click": Input.Click(Num(w[1]), Num(w[2]), 0); Frames(1); break;
				case "rclick": Input.Click(Num(w[1]), Num(w[2]), 1); Frames(1); break;
				case "drag": Drag(Num(w[1]), Num(w[2]), Num(w[3]), Num(w[4]), w.Length > 5 ? int.Parse(w[5]) : 10); break;
				case "key": Input.PressKey(rest); Frames(1); break;
				// The axis name is every word between the command and the last word, which is the
				// value: "axis Mouse X 0.5" sets "Mouse X" to 0.5.
				case "axis": Input.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), Num(w[w.Length - 1])); Frames(1); break;
				case "pref": Pref(w[1], string.Join(" ", w.Skip(2))); break;
				case "screen": foreach (string l in Host.Screen) output.WriteLine(l); break;
				case "objects": Objects(rest); break;
				case "prefs":
					foreach (var kv in PlayerPrefs.All().Where(kv => kv.Key.StartsWith(rest)))
						output.WriteLine(kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
					break;
				default: output.WriteLine("unknown command: " + line); break;
			}
		}

		/// <summary>
		/// Loads the scene if no action came, for example when a script holds only pref lines.
		/// </summary>
		public void End() => Load();

		// The left button pressed at the first point, then held for n frames while the mouse moves to the second.
		void Drag(float x1, float y1, float x2, float y2, int n)
		{
			Input.Click(x1, y1, 0);
			Frames(1);
			// Step i of n moves i/n of the way, so the last step lands exactly on the second
			// point; n = 0 leaves only the click.
			for (int i = 1; i <= n; i++) { Input.Hold(x1 + (x2 - x1) * i / n, y1 + (y2 - y1) * i / n, 0); Frames(1); }
		}

		static void Pref(string key, string value)
		{
			// An integer is tried first, so "3" is stored as an int, "3.5" as a float and anything
			// else as a string.
			if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) PlayerPrefs.SetInt(key, i);
			else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) PlayerPrefs.SetFloat(key, f);
			else PlayerPrefs.SetString(key, value);
		}

		// Where the object shows on the screen (GUI coordinates), for clicking it.
		static string OnScreen(GameObject g)
		{
			if (Camera.main == null) return "";
			Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
			// A point counts only if it is in front of the camera (z > 0). The y value is flipped
			// because GUI coordinates start at the top of the screen.
			return p.z > 0 && p.x >= 0 && p.y >= 0 && p.x < Screen.width && p.y < Screen.height ? $" at screen {(int)p.x},{(int)(Screen.height - p.y)}" : "";
		}

		void Objects(string name)
		{
			// Only root objects whose names start with the given text are listed; an empty name
			// lists them all.
			foreach (GameObject g in Host.Live().Where(g => g.transform.parent == null && g.name.StartsWith(name)))
			{
				string scripts = string.Join(", ", g.GetComponentsInChildren<MonoBehaviour>().Select(b => b.GetType().Name).Distinct());
				output.WriteLine($"{g.name} {g.transform.position}{OnScreen(g)}{(g.activeSelf ? "" : " (inactive)")}{(scripts == "" ? "" : ": " + scripts)}");
			}
		}
	}
}
