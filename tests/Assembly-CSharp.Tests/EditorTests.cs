using System;
using System.Globalization;
using System.IO;
using Player;
using UnityEngine;
using Xunit;
using static Colony;

public class EditorTests
{
	// The editor's camera looks straight down from 100 units over the map's middle (50, 50): a GUI point per map point.
	static string At(float x, float z)
	{
		float perUnit = 400 / (100 * Mathf.Tan(30 * Mathf.Deg2Rad));
		return (640 + (x - 50) * perUnit).ToString(CultureInfo.InvariantCulture) + " " + (400 - (z - 50) * perUnit).ToString(CultureInfo.InvariantCulture);
	}

	static string Drag(float x1, float z1, float x2, float z2) => "drag " + At(x1, z1) + " " + At(x2, z2) + " 20";

	static Game Editor() => new Game("MapEditor").Do("frames 1");

	static float Ground(float x, float z) => Terrain.activeTerrain.SampleHeight(new Vector3(x, 0, z)) + Terrain.activeTerrain.transform.position.y;

	static float[] Layers(float x, float z)
	{
		float[,,] a = Terrain.activeTerrain.terrainData.GetAlphamaps((int)(x * 5.12f), (int)(z * 5.12f), 1, 1);
		float[] w = new float[8];
		for (int i = 0; i < 8; i++) w[i] = a[0, 0, i];
		return w;
	}

	static float Mineral(UnityScript.Lang.Array map, int x, int z) => Convert.ToSingle(((UnityScript.Lang.Array)map[x])[z]);

	// The overlay's colour for a map cell: its block (10 x 10 cells) and the cube of the cell in that block.
	static Color Overlay(int x, int z)
	{
		GameObject block = (GameObject)((UnityScript.Lang.Array)ME_Minerals.levelFogNew[x / 10])[z / 10];
		return block.GetComponent<MeshFilter>().mesh.colors[((9 - z % 10) * 10 + 9 - x % 10) * 24];
	}

	[Fact]
	public void RaiseStrokeRaisesTheHeightsUnderTheBrush()
	{
		using var g = Editor();
		Assert.Equal(0, Ground(50, 50), 1);
		g.Click("\"Raise/Lower\"").Do(Drag(40, 50, 60, 50));
		Assert.True(Ground(50, 50) > 0.5f);
		Assert.True(Ground(40, 50) > 0.5f);
		Assert.Equal(0, Ground(50, 60), 1);
	}

	[Fact]
	public void PaintStrokeMovesTheLayerWeightsToTheChosenTexture()
	{
		using var g = Editor();
		g.Click("\"Paint\"").Click("splat3").Do(Drag(40, 50, 60, 50));
		Assert.Contains("Tool: Paint splat3", g.Screen);
		float[] painted = Layers(50, 50);
		Assert.True(painted[3] > 0.5f);
		Assert.True(painted[0] < 0.5f);
		Assert.Equal(1, painted[0] + painted[1] + painted[2] + painted[3] + painted[4] + painted[5] + painted[6] + painted[7], 3);
		Assert.Equal(1, Layers(50, 70)[0]);
	}

	[Fact]
	public void MineralStrokeFillsTheMineralArrayAndRecoloursTheOverlay()
	{
		using var g = Editor();
		Color empty = Overlay(50, 50);
		g.Click("\"Minerals\"").Click("\"Clay\"").Do(Drag(40, 50, 60, 50));
		Assert.Contains("Tool: Minerals Clay", g.Screen);
		Assert.True(Mineral(ME_Minerals.minClay, 50, 50) > 0.5f);
		Assert.Equal(0, Mineral(ME_Minerals.minOre, 50, 50));
		Assert.Equal(0, Mineral(ME_Minerals.minClay, 50, 80));
		Color clay = Overlay(50, 50);
		Assert.True(clay.r > 0.6f && clay.g > 0.6f && clay.b < 0.4f, "clay shows yellow: " + clay);
		Assert.Equal(empty, Overlay(50, 80));
	}

	[Fact]
	public void ResetFlattensTheMapAndClearsItsMinerals()
	{
		using var g = Editor();
		Color empty = Overlay(50, 50);
		g.Click("\"Raise/Lower\"").Do(Drag(40, 50, 60, 50)).Click("\"Minerals\"").Do(Drag(40, 50, 60, 50));
		Assert.True(Ground(50, 50) > 0.5f);
		Assert.True(Mineral(ME_Minerals.minOre, 50, 50) > 0.5f);
		g.Click("\"Reset\"");
		Assert.Equal(0, Ground(50, 50), 1);
		Assert.Equal(0, Mineral(ME_Minerals.minOre, 50, 50));
		Assert.Equal(empty, Overlay(50, 50));
	}

	[Fact]
	public void RandomTerrainIsRebuiltFromItsSavedSeeds()
	{
		Host.RegisterScene("RandomLevel", () => Scenes.RandomTerrain(new Vector3(0, -4, 0)));
		using var g = new Game("RandomLevel");
		g.Do("frames 1");
		UnityEngine.Random.InitState(7);
		terraingen built = UnityEngine.Object.FindObjectOfType<terraingen>();
		built.BuildTerrain();
		float[,] heights = built.tData.GetHeights(0, 0, built.xRes, built.yRes);
		Assert.True(PlayerPrefs.GetInt("RandomTerrain_v7") > 0);
		Assert.Equal(10000, PlayerPrefs.GetString("RandomMinerals_Ore").Split(',').Length);
		string level99 = File.ReadAllText(Path.Combine(Application.persistentDataPath, "level99.txt"));
		foreach (string m in new[] { "Gypsum", "Methane", "Clay", "Ore" }) Assert.Contains("RandomMinerals_" + m + "=", level99);
		Assert.True(PlayerPrefs.GetFloat("RandomQuantity_Ore") > 10, "ore on the flat floor: " + PlayerPrefs.GetFloat("RandomQuantity_Ore"));

		Application.LoadLevel("RandomLevel");
		g.Do("frames 1");
		terraingen rebuilt = UnityEngine.Object.FindObjectOfType<terraingen>();
		Assert.NotSame(built, rebuilt);
		rebuilt.ReconstructTerrain();
		Assert.Equal(heights, rebuilt.tData.GetHeights(0, 0, rebuilt.xRes, rebuilt.yRes));
		float low = 1, high = 0;
		foreach (float h in heights) { low = Math.Min(low, h); high = Math.Max(high, h); }
		Assert.True(high - low > 0.005f, "hills and craters: " + low + " to " + high);
	}

	// The rules these rest on.

	[Fact]
	public void BrushOutlineCirclesTheMouseOnTheTerrain()
	{
		using var g = Editor();
		g.Do("click " + At(30, 60));
		Vector3[] line = Find("BrushLine").GetComponent<LineRenderer>().positions;
		Assert.Equal(24, line.Length);
		Assert.Equal(line[0], line[23]);
		foreach (Vector3 p in line) Assert.Equal(16 * ME_Brush.radius, Vector3.Distance(new Vector3(p.x, 0, p.z), new Vector3(30, 0, 60)), 2);
	}

	[Fact]
	public void FlattenPullsTheGroundToTheChosenHeight()
	{
		using var g = Editor();
		g.Click("\"Raise/Lower\"").Do(Drag(40, 50, 60, 50)).Do(Drag(40, 50, 60, 50)).Click("\"Flatten\"").Do("click 74 357");
		Assert.Contains("Flatten to height 0", g.Screen);
		float raised = Ground(50, 50);
		g.Do(Drag(45, 50, 55, 50)).Do(Drag(45, 50, 55, 50));
		Assert.True(Ground(50, 50) < raised / 2);
	}

	[Fact]
	public void MineralsShowInTheOverlayNearTheMapsEdges()
	{
		using var g = Editor();
		g.Click("\"Minerals\"").Do("click 20 155").Do(Drag(5, 25, 5, 25)).Do(Drag(99, 99, 99, 99));
		Assert.True(Mineral(ME_Minerals.minOre, 5, 25) > 0.1f);
		Assert.True(Overlay(5, 25).g < 0.4f, "ore shows red: " + Overlay(5, 25));
		Assert.True(Overlay(99, 99).g < 0.4f, "ore shows red: " + Overlay(99, 99));
	}

	[Fact]
	public void TilingSliderRetilesTheChosenTexture()
	{
		using var g = Editor();
		g.Click("\"Paint\"").Click("splat2").Do("click 110 447").Do("frames 1");
		Assert.Contains("Tiling 25", g.Screen);
		Assert.Equal(new Vector2(25.5f, 25.5f), Terrain.activeTerrain.terrainData.splatPrototypes[2].tileSize);
		Assert.Equal(new Vector2(15, 15), Terrain.activeTerrain.terrainData.splatPrototypes[1].tileSize);
	}

	// In a window 800 wide the map lies behind the panel's lower buttons: a click on one leaves the ground as it is.
	[Fact]
	public void PlanetButtonTurnsThePreviewOnAndOff()
	{
		using var g = Editor();
		Screen.width = 800;
		try
		{
			Camera preview = Find("MarsCam").GetComponent<Camera>();
			Assert.False(preview.enabled);
			float ground = Ground(15, 30);
			g.Click("Show planet").Do("frames 1");
			Assert.True(preview.enabled);
			Assert.Contains("Hide planet", g.Screen);
			Assert.Equal(ground, Ground(15, 30));
			g.Click("Hide planet");
			Assert.False(preview.enabled);
		}
		finally { Screen.width = 1280; }
	}
}
