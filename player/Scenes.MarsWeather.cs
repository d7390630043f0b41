// The "Mars" scene's weather and the scripts around it: the weather scheduler with its prefabs (dust devil, meteor,
// ambient dust, dust storm, solar flare with its flare, the radar warning ring) and the sky; the tutorial (level 11)
// with its arrow and the blocker it removes; the music and the version check; the planet globe with its clouds and
// the twinkling stars; the free-look camera (MouseRtsJS2, which has the camera until the first click); and the old
// spawn toolbar (GUIHandler) with the car it spawns and the templates that mouseGrid clones for it.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		// A plane with its own material, for the effects that tint or scroll it.
		static GameObject Plane(GameObject parent, string name) => Child(parent, name, Vector3.zero, typeof(MeshRenderer));

		// The weather: the scheduler with its prefabs, and the ambient effects over the map.
		static void MarsWeather()
		{
			weather w = Make("weather", default, typeof(weather)).GetComponent<weather>();
			w.tornado = Prefab("tornado", typeof(tornado));
			w.tornado.GetComponent<tornado>().DestroyEffect = Prefab("DestroyEffect", typeof(meltdown));
			Box(w.tornado, new Vector3(0, 1, 0), new Vector3(2, 2, 2), true);
			w.tornado.AddComponent<Rigidbody>().isKinematic = true;
			Unit(w.tornado, 0); // the units that it meets read the genericUnit of every root they touch
			w.meteor = Prefab("meteor", typeof(meltdown));
			w.dust = Prefab("dust", typeof(dustStormFilter));
			w.dust.GetComponent<dustStormFilter>().plane = Plane(w.dust, "plane");
			// the storm's script sits on a child: its end destroys its parent
			w.dustLarge = Prefab("dustLarge");
			dustStormLarge storm = Child(w.dustLarge, "storm", Vector3.zero, typeof(dustStormLarge)).GetComponent<dustStormLarge>();
			storm.plane = Plane(storm.gameObject, "plane");
			// the solar flare: its haze, its pulsing light, and the flare's own scrolling glow
			w.solarFlare = Prefab("solarFlare", typeof(solarFlare));
			solarFlare flare = w.solarFlare.GetComponent<solarFlare>();
			flare.plane = Plane(w.solarFlare, "plane");
			flare.Lamp = Child(w.solarFlare, "Lamp", Vector3.zero, typeof(Light)).GetComponent<Light>();
			flare.speedx = 0.01f; flare.speedz = 0.02f;
			w.solarFlareFlare = Child(w.solarFlare, "SolarFlareFlare", Vector3.zero, typeof(solarFlareFlare));
			solarFlareFlare glow = w.solarFlareFlare.GetComponent<solarFlareFlare>();
			glow.plane = Plane(w.solarFlareFlare, "plane");
			glow.speed = 0.02f; glow.speed2 = 0.01f;
			// the radar's warning: a ring (its script on a child with the ring's renderer) that the countdown sits on
			w.warning = Prefab("warning");
			radarwarning rw = Child(w.warning, "ring", Vector3.zero, typeof(MeshRenderer), typeof(radarwarning)).GetComponent<radarwarning>();
			rw.transform.localScale = new Vector3(0.1f, 1, 0.1f);
			rw.p1 = Plane(rw.gameObject, "p1");
			rw.p2 = Plane(rw.gameObject, "p2");
			GameObject sky = Make("environment", new Vector3(50, 14, 50), typeof(weatherEnvironment));
			sky.GetComponent<weatherEnvironment>().plane = Plane(sky, "plane");
		}

		// The tutorial (it removes itself on other levels): its arrow, whose places are local to a marker above the map
		// (the first one points at the only landing site that mouseGrid takes on level 11, 64 x 49), and the blocker
		// that goes once the lander is down.
		static void MarsTutorial()
		{
			tutorial tut = Blanks(Make("tutorial", default, typeof(tutorial)).GetComponent<tutorial>());
			tut.arrow = Child(Make("tutorialArrows", new Vector3(48, 57, 38)), "arrow", new Vector3(16, -56, 11));
			Make("TutorialBlocker", new Vector3(-20, 0, -20));
		}

		// The background music (tracks of a few minutes each) and the version check.
		static void MarsMusic()
		{
			soundBackground music = Blanks(Make("Music", default, typeof(AudioSource), typeof(soundBackground)).GetComponent<soundBackground>());
			float[] minutes = { 3, 2.5f, 4, 3.5f, 2 };
			AudioClip[] tracks = { music.music1, music.music2, music.music3, music.music4, music.music5 };
			for (int i = 0; i < 5; i++) tracks[i].length = minutes[i] * 60;
			Make("Version", default, typeof(version));
		}

		// The planet globe (off the map) with its atmosphere, two cloud layers and a satellite, the stars behind it,
		// and the free-look camera on the main camera: the scene starts with it, MouseRtsJS off; its first left click
		// hands the camera to MouseRtsJS at the colony view.
		static void MarsGlobe(GameObject cam)
		{
			GameObject globe = Make("MarsGlobe", new Vector3(-300, 0, -300), typeof(MeshRenderer));
			marsClouds clouds = Blanks(globe.AddComponent<marsClouds>());
			clouds.newMars = Child(globe, "newMars", Vector3.zero, typeof(MeshRenderer));
			clouds.Atmo = Child(globe, "Atmo", Vector3.zero, typeof(MeshRenderer));
			clouds.cloud1 = Child(globe, "cloud1", Vector3.zero, typeof(MeshRenderer));
			clouds.cloud2 = Child(globe, "cloud2", Vector3.zero, typeof(MeshRenderer));
			clouds.sat = Child(globe, "sat", Vector3.zero);
			Child(clouds.sat, "satellite", new Vector3(0, 0, 12));
			clouds.marsMat = new Material { name = "marsMat" };
			clouds.marsMatTerr = new Material { name = "marsMatTerr" };
			Make("stars", new Vector3(-300, 0, -200), typeof(MeshRenderer), typeof(twinkle));
			cam.AddComponent<MouseRtsJS2>();
			cam.GetComponent<MouseRtsJS>().enabled = false;
		}

		// The old spawn toolbar: a rover and an astronaut in the middle of the map, the car beside them, and the
		// templates (off the map) that mouseGrid clones for its greenhouse, cryotank and rocket buttons.
		static void OldToolbar(GUIHandlerMars hud)
		{
			GUIHandler bar = Make("Toolbar", default, typeof(GUIHandler)).GetComponent<GUIHandler>();
			bar.prefabToSpawn = hud.rover;
			bar.prefabToSpawn2 = hud.astronaut;
			bar.prefabToSpawn3 = Prefab("car", typeof(CharacterController), typeof(CarMove));
			bar.prefabToSpawn3.layer = UnitLayer;
			Unit(bar.prefabToSpawn3, 3);
			bar.spawnLocation = new Vector3(50, 0, 50);
			bar.spawnLocationCar = new Vector3(54, 0, 50);
			GameObject greenhouse = Building("greenhouse", 14, 2, 3, "GREENHOUSE", false, true, typeof(bld_greenhouse1));
			greenhouse.transform.position = new Vector3(-40, 0, -40);
			GameObject cryotank = Building("cryotank", 22, 2, 2, "WATER TANK", false, false, typeof(bld_cryotank));
			cryotank.transform.position = new Vector3(-40, 0, -50);
			GameObject rocket = Make("rocketParent", new Vector3(-40, 0, -60));
			Unit(rocket, 0); // the old transport has no type code in the colony's table (10, the lander's, means its crates)
			Box(Child(rocket, "rocket", Vector3.zero, typeof(bld_rocket)), new Vector3(0, 2, 0), new Vector3(3, 4, 3));
		}
	}
}
