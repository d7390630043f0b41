// The scenes as Unity held them: each builder makes the objects that the scripts find by name or tag, the
// objects that carry the scripts, the prefabs that Inspector fields point at, and the Inspector values the
// code needs; textures, clips and styles are blank placeholders named after their fields.
using System;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		public static void Register()
		{
			Host.RegisterScene("Splash", () => Blanks(Make("Splash").AddComponent<SplashScreenGUI>()));
			Host.RegisterScene("SplashEditor", () => Blanks(Make("Splash").AddComponent<Splash_Editor>()));
			Host.RegisterScene("MainMenu", MainMenu);
			Host.RegisterScene("Mars", Mars);
			Host.RegisterScene("MapEditor", MapEditor);
		}

		/// <summary>A new scene object at a place, with the components given.</summary>
		public static GameObject Make(string name, Vector3 position = default, params Type[] components)
		{
			GameObject g = new GameObject(name, components);
			g.transform.position = position;
			return g;
		}

		static GameObject Camera(string name, Vector3 position, params Type[] components)
		{
			GameObject g = Make(name, position, components);
			g.AddComponent<Camera>();
			g.tag = "MainCamera";
			return g;
		}

		/// <summary>Fills the script's unset textures, clips and styles with blank placeholders named after their fields.</summary>
		public static T Blanks<T>(T script) where T : Component
		{
			foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				object v = f.GetValue(script);
				if (f.FieldType == typeof(Texture2D) && v == null) f.SetValue(script, new Texture2D(f.Name));
				else if (f.FieldType == typeof(AudioClip) && v == null) f.SetValue(script, new AudioClip { name = f.Name });
				else if (f.FieldType == typeof(GUIStyle)) f.SetValue(script, new GUIStyle(f.Name));
			}
			return script;
		}

		// The rocket loading screen: menus on the main camera, the three rockets on their pads, fairings, music, venting gas.
		static void MainMenu()
		{
			GameObject cam = Camera("Main Camera", new Vector3(0, 25, -36.28f), typeof(AudioSource));
			cam.AddComponent<Animation>().clip = new AnimationClip { name = "launch_zoomback" };
			menus m = Blanks(cam.AddComponent<menus>());
			Make("launch1", new Vector3(0, -5.73f, 0), typeof(launch_rocket));
			Make("launch2", new Vector3(0, -5.73f, 0), typeof(launch_rocket));
			Make("launch3", new Vector3(0, -200, 0), typeof(launch_rocket));
			m.farring = Make("farring", new Vector3(0, 7.11f, 0));
			m.farring2 = Make("farring2", new Vector3(0, 4.165f, 0));
			m.Soundtrack = Make("Soundtrack", default, typeof(AudioSource));
			m.Soundtrack2 = Make("Soundtrack2", default, typeof(AudioSource));
			m.gas = Make("gas", default, typeof(AudioSource), typeof(ParticleSystem));
			RandomTerrain(new Vector3(0, -4, 0));
		}
	}
}
