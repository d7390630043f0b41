// Stand-in for the Unity engine's runtime services (Time, Screen, Input, Application and scenes, PlayerPrefs,
// Debug, Cursor, QualitySettings): plain values that the player program drives, written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 0.02f;
		static float scale = 1;
		public static float time { get; private set; }
		public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
		public static float deltaTime => Step * scale;
		public static float smoothDeltaTime => deltaTime;
		internal static void Advance() { time += deltaTime; }
		internal static void Reset() { time = 0; scale = 1; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 800;
	}

	public enum KeyCode { Tab, Escape, Mouse0, Mouse1 }

	/// <summary>What the player's script says for one frame: mouse position and buttons, keys, axes.</summary>
	public static class Input
	{
		static readonly HashSet<string> keys = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<int> held = new HashSet<int>();
		internal static int clickButton = -1;
		/// <summary>Pixels from the bottom left, as Unity gives them.</summary>
		public static Vector3 mousePosition { get; private set; } = new Vector3(Screen.width / 2, Screen.height / 2, 0);

		public static bool GetKeyDown(string name) => keys.Contains(name.ToLowerInvariant());
		public static bool GetKeyDown(KeyCode key) => keys.Contains(Name(key));
		public static bool GetMouseButton(int button) => held.Contains(button) || keys.Contains("mouse " + button);
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;

		static string Name(KeyCode k) => k >= KeyCode.Mouse0 ? "mouse " + (k - KeyCode.Mouse0) : k.ToString().ToLowerInvariant();

		// ---- the player's part (GUI coordinates: from the top left) ----
		public static void MoveMouse(float x, float y) => mousePosition = new Vector3(x, Screen.height - y, 0);
		public static void Click(float x, float y, int button)
		{
			MoveMouse(x, y);
			clickButton = button;
			keys.Add("mouse " + button);
		}
		/// <summary>The button held down (since an earlier frame's click) with the mouse at a point, for one frame.</summary>
		public static void Hold(float x, float y, int button)
		{
			MoveMouse(x, y);
			held.Add(button);
		}
		public static void PressKey(string name) => keys.Add(name.ToLowerInvariant());
		public static void SetAxis(string name, float value) => axes[name] = value;
		internal static void EndFrame() { keys.Clear(); axes.Clear(); held.Clear(); clickButton = -1; }
		internal static void Reset() { EndFrame(); MoveMouse(Screen.width / 2, Screen.height / 2); }
	}

	public static class Application
	{
		static string dataPath = Environment.GetEnvironmentVariable("MARS_DATA") ?? Path.Combine(Path.GetTempPath(), "mars-colony");
		/// <summary>MARS_DATA (an environment setting), or a folder under the temporary folder; the player and tests may set it.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; PlayerPrefs.Reload(); }
		}
		public static string loadedLevelName => Host.SceneName;
		public static void LoadLevel(string name) => Host.RequestScene(name);
	}

	namespace SceneManagement
	{
		public static class SceneManager { }
	}

	/// <summary>A dictionary kept as a text file (key, type, value per line) in Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						string v = Unescape(string.Join("\t", p.Skip(2)));
						values[Unescape(p[0])] = p[1] == "int" ? int.Parse(v, CultureInfo.InvariantCulture)
							: p[1] == "float" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return values;
			}
		}
		internal static void Reload() => values = null;
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t");
		static string Unescape(string s) => s.Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\\\", "\\");

		public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : def;
		public static float GetFloat(string key, float def = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : def;
		public static string GetString(string key, string def = "") => Values.TryGetValue(key, out object v) && v is string s ? s : def;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => Escape(kv.Key) + "\t" +
			(kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		/// <summary>Every key and value, sorted (the player's `prefs` command).</summary>
		public static IEnumerable<KeyValuePair<string, object>> All() => Values.OrderBy(kv => kv.Key, StringComparer.Ordinal);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogException(Exception e)
		{
			Host.Errors.Add(e);
			Console.WriteLine("Exception: " + e);
		}
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; }
	}
}
