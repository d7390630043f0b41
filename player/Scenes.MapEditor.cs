// The map editor's scene: the terrain (8 splat layers) with ME_Terrain, the brush outline "BrushLine", the main
// camera looking down on the map with the editor's GUI, brush and mineral overlay (the gridcube prefab), and the
// planet preview camera. Also the terrain that terraingen shapes (the rocket screen, the random level).
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>A terrain 100 x 400 x 100 units (heightmap 513, alphamap 512, 8 blank splat layers). Its flat
		/// BoxCollider at the height given (0..400 from the terrain's foot) stands for the TerrainCollider that mouse rays hit.</summary>
		public static Terrain MakeTerrain(string name, Vector3 position, float colliderHeight)
		{
			GameObject g = Make(name, position);
			Terrain t = g.AddComponent<Terrain>();
			t.terrainData = new TerrainData(513, 512, new Vector3(100, 400, 100), 8);
			BoxCollider box = g.AddComponent<BoxCollider>();
			box.center = new Vector3(50, colliderHeight, 50);
			box.size = new Vector3(100, 0, 100);
			return t;
		}

		/// <summary>The random terrain: terraingen on a terrain, with its Inspector values (hilliness: base height
		/// divisor, detail amount, ridges). Its floor (0.01 of 400) lies at y = 0 when the terrain stands at y = -4.</summary>
		public static terraingen RandomTerrain(Vector3 position)
		{
			Terrain t = MakeTerrain("Terrain", position, 4);
			terraingen gen = t.gameObject.AddComponent<terraingen>();
			gen.terrain = t;
			gen.hilly1 = 50;
			gen.hilly2 = 0.5f;
			gen.hilly3 = 1;
			return gen;
		}

		static string SourceFolder([CallerFilePath] string file = "") => Path.GetDirectoryName(file);

		// The mineral overlay's block: 10 x 10 cells of one cube (24 vertices) each; cell (k, j) lies at (-k, j) and
		// its top vertices have z > 0 (the block is turned x = 270, so z is up).
		static GameObject GridCube()
		{
			Vector3[] v = new Vector3[2400];
			for (int n = 0; n < 100; n++)
				for (int c = 0; c < 24; c++)
					v[n * 24 + c] = new Vector3(-(n % 10) + ((c & 1) - 0.5f) * 0.9f, n / 10 + ((c >> 1 & 1) - 0.5f) * 0.9f, c >> 2 & 1);
			GameObject g = Make("gridcube", default, typeof(MeshRenderer));
			g.AddComponent<MeshFilter>().mesh = new Mesh { name = "gridcube", vertices = v, colors = new Color[2400] };
			return Host.Prefab(g);
		}

		static void MapEditor()
		{
			Terrain terrain = MakeTerrain("Terrain", new Vector3(0, -30, 0), 30);
			ME_Terrain meTerrain = terrain.gameObject.AddComponent<ME_Terrain>();
			meTerrain.terrain = terrain;
			Make("BrushLine", default, typeof(LineRenderer));

			GameObject cam = Camera("Main Camera", new Vector3(50, 100, 50));
			cam.transform.rotation = Quaternion.Euler(90, 0, 0);
			ME_Minerals minerals = cam.AddComponent<ME_Minerals>();
			minerals.gridcube = GridCube();
			GameObject mars = Make("MarsCam", new Vector3(0, 0, -300), typeof(Camera), typeof(ME_Mars));

			MapEditorGUI gui = cam.AddComponent<MapEditorGUI>();
			gui.terrain = meTerrain;
			gui.minerals = minerals;
			gui.brush = cam.AddComponent<ME_Brush>();
			gui.loader = cam.AddComponent<ME_LoadBrushes>();
			gui.marsCam = mars.GetComponent<Camera>();
			gui.brushFolder = Path.Combine(SourceFolder(), "Brushes");
		}
	}
}
