// The "Mars" scene: the camera with the HUD and the placement grid, the colony's managers, the ground, the A* graph,
// the templates that the scripts find by name (off the map, at negative x) and the prefabs that Inspector fields
// point at. Layers: 8 ground, 9 units (they do not block the graph), 17 the placement grid.
using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		public const int GroundLayer = 8, UnitLayer = 9, GridLayer = 17, CursorLayer = 18;

		static GameObject Prefab(string name, params Type[] components) => Host.Prefab(Make(name, default, components));

		static GameObject Child(GameObject parent, string name, Vector3 local, params Type[] components)
		{
			GameObject g = Make(name, default, components);
			g.transform.SetParent(parent.transform, false);
			g.transform.localPosition = local;
			if (parent.layer != 0) g.layer = parent.layer;
			return g;
		}

		static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger = false)
		{
			BoxCollider c = g.AddComponent<BoxCollider>();
			c.center = center; c.size = size; c.isTrigger = trigger;
			return c;
		}

		static genericUnit Unit(GameObject g, int type)
		{
			genericUnit u = g.GetComponent<genericUnit>() ?? g.AddComponent<genericUnit>();
			u.unitType = type;
			return u;
		}

		static void Mars()
		{
			// the camera: HUD, sounds, placement grid, camera control, resource graph
			GameObject cam = Camera("Main Camera", new Vector3(58, 23, 35), typeof(AudioSource));
			cam.transform.eulerAngles = new Vector3(60, 0, 0);
			GUIHandlerMars hud = Blanks(cam.AddComponent<GUIHandlerMars>());
			Blanks(cam.AddComponent<soundManager>());
			mouseGrid grid = cam.AddComponent<mouseGrid>();
			MouseRtsJS rts = cam.AddComponent<MouseRtsJS>();
			cam.AddComponent<DrawLine>();
			cam.AddComponent<minimap>();

			// the colony's managers
			Blanks(Make("Loading", default, typeof(Loading)).GetComponent<Loading>());
			Make("UnitManager", default, typeof(UnitManager), typeof(levelGen));
			GameObject patches = Make("PatchManager", default, typeof(PatchManager));
			Make("SaveAction", default, typeof(SaveAction));
			Make("AStar", default, typeof(AstarPath), typeof(GraphUpdateScene)).GetComponent<AstarPath>().collisionMask =
				~((1 << GroundLayer) | (1 << UnitLayer) | (1 << GridLayer) | (1 << CursorLayer) | (1 << 2));

			// the ground: the terrain, its collider on the ground layer, and the click that deselects
			GameObject ground = RandomTerrain(new Vector3(0, -4, 0)).gameObject;
			TerrainData land = ground.GetComponent<Terrain>().terrainData;
			float[,] floor = new float[land.heightmapHeight, land.heightmapWidth];
			for (int i = 0; i < land.heightmapHeight; i++) for (int j = 0; j < land.heightmapWidth; j++) floor[i, j] = 0.01f;
			land.SetHeights(0, 0, floor); // the level's floor lies at 0.01 of its height, at y = 0
			ground.AddComponent<Ground>();
			ground.layer = GroundLayer;
			GameObject selector = Make("Selector", new Vector3(-100, 0.1f, 0));
			selector.transform.localScale = new Vector3(0.3f, 1, 0.3f);
			hud.selectbox2 = Make("SelectorTerrain", new Vector3(-100, 0.1f, 0));
			rts.BackPlane = Make("BackPlane", new Vector3(58, -1, 50));

			// the placement grid: the footprint, its colour square, the entrance arrow, the blocked-cell markers,
			// and the collider under the cursor that takes the placing click from the ground
			grid.grid = Make("gridsize", new Vector3(-33, 1, 1));
			grid.grid.layer = GridLayer;
			grid.square = Child(grid.grid, "square", Vector3.zero, typeof(MeshRenderer));
			grid.arrow = Child(grid.grid, "arrow", new Vector3(0, -100, 0));
			GameObject cursor = Make("groundColliderParent", new Vector3(-500, 0, -100));
			cursor.layer = CursorLayer;
			Box(cursor, new Vector3(0, 0.1f, 0), new Vector3(10, 0.2f, 10), true);
			// the layer collision matrix: units touch buildings and each other, not the ground or the cursor's collider
			Physics.IgnoreLayerCollision(UnitLayer, GroundLayer);
			for (int i = 0; i < 32; i++) Physics.IgnoreLayerCollision(CursorLayer, i);
			GameObject planes = Make("groundColliderParentStatic");
			for (int i = 0; i < 100; i++) Child(planes, "Plane " + i, new Vector3(50, -200, 50), typeof(MeshRenderer));

			MarsUnits(hud, selector, grid.grid, patches);
			MarsSave(hud);
			MarsWeather();
			MarsTutorial();
			MarsMusic();
			MarsGlobe(cam);
			OldToolbar(hud);
		}

		// The units: the astronaut and the lander, their templates and prefabs.
		static void MarsUnits(GUIHandlerMars hud, GameObject selector, GameObject gridsize, GameObject patches)
		{
			// the lander: a template found by name and cloned where the player places it; the lander itself is its child
			GameObject landerParent = Make("landerParent", new Vector3(-50, 0, -50));
			Unit(landerParent, 10);
			GameObject lander = Child(landerParent, "lander", Vector3.zero, typeof(AudioSource));
			lander.tag = "rocket";
			lander.AddComponent<Animation>();
			Box(lander, new Vector3(0, 1, 0), new Vector3(3.6f, 2, 3.6f)); // its legs: a unit beside the 4 x 4 cells it blocks touches them
			bld_lander bl = lander.AddComponent<bld_lander>();
			bl.uType = 10; bl.selectbox = selector; bl.selX = 0.4f; bl.selZ = 0.4f;
			bl.pE1 = Child(lander, "pE1", Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			bl.pE2 = Child(lander, "pE2", Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

			// the astronaut prefab: a body well under a cell (half of it under the half-unit step back after building, the site
			// at spawnDist), which still reaches a building or boulder from the next cell
			GameObject astronaut = Prefab("astronaut", typeof(Rigidbody), typeof(AudioSource), typeof(Animation), typeof(AstarAI), typeof(Seeker));
			astronaut.layer = UnitLayer;
			Box(astronaut, new Vector3(0, 0.55f, 0), new Vector3(0.7f, 1, 0.7f), true);
			Blanks(astronaut.AddComponent<soundManager>());
			AstronautMove am = astronaut.AddComponent<AstronautMove>();
			am.unitType = 1;
			am.SnapTo = 0.1f; // arrived within a step: the steps back (0.2 to 0.5) that it takes after touching a building are walked
			am.sBox = selector; am.gridsize = gridsize; am.PatchCheck = patches;
			am.carrying = Child(astronaut, "carrying", new Vector3(0, -10, 0.3f));
			am.hair = Child(astronaut, "hair", new Vector3(0, 1, 0));
			am.groundLayer = (1 << GroundLayer) | 1;
			am.gndLayer = 1;
			am.gndClick = Prefab("gndClick", typeof(meltdown));
			hud.astronaut = astronaut;
			selectorBox = selector;
			MarsVehicles(hud, am.gndClick);
			MarsBuildings(am, am.gndClick);
		}
	}
}
