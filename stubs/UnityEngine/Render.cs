// Stand-in for Unity's rendering types (LayerMask, Material, Shader, Renderer, Light, LineRenderer, GL) and terrain
// (Terrain, TerrainData with real height and alphamap arrays, SplatPrototype): they hold their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

	[Serializable]
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public class Shader : Object
	{
		public HideFlags hideFlags;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public HideFlags hideFlags;
		public Shader shader = new Shader();
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Vector2 mainTextureOffset;
		public Texture mainTexture;
		/// <summary>
		/// The contents string is ignored here, while Unity builds the material's shader from it.
		/// </summary>
		public Material(string contents) { }
		public Material() { }
		public void SetColor(string name, Color c) => properties[name] = c;
		public Color GetColor(string name) => properties.TryGetValue(name, out object v) ? (Color)v : Color.white;
		public void SetTexture(string name, Texture t) => properties[name] = t;
		public void SetTextureOffset(string name, Vector2 offset) => properties[name + "_ST"] = offset;
		public Vector2 GetTextureOffset(string name) => properties.TryGetValue(name + "_ST", out object v) ? (Vector2)v : Vector2.zero;
		/// <summary>
		/// Always returns true and readies no pass, unlike Unity, which sets up the material's pass
		/// for drawing.
		/// </summary>
		public bool SetPass(int pass) => true;
	}

	public class Renderer : Component
	{
		Material mat;
		/// <summary>This renderer's own material (made on first use, as Unity does).</summary>
		public Material material { get => mat ??= new Material(); set => mat = value; }
		/// <summary>
		/// Centred on the position with a size equal to lossyScale, whatever the mesh, while Unity
		/// gives the world-space box around the rendered geometry.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class MeshRenderer : Renderer { }
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
		/// <summary>
		/// Empty in this stub, while Unity recomputes the mesh's bounds from its vertices.
		/// </summary>
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		Mesh own;
		public Mesh sharedMesh = new Mesh();
		/// <summary>This filter's own copy of the shared mesh (made on first use, as Unity does).</summary>
		public Mesh mesh
		{
			get => own ??= new Mesh { name = sharedMesh.name, vertices = (Vector3[])sharedMesh.vertices.Clone(), colors = (Color[])sharedMesh.colors.Clone() };
			set => own = sharedMesh = value;
		}
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) => Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 p) => positions[index] = p;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	/// <summary>Immediate drawing: nothing is drawn.</summary>
	public static class GL
	{
		public const int LINES = 1;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	[Serializable]
	public class SplatPrototype
	{
		public Texture2D texture;
		public Vector2 tileSize = new Vector2(15, 15), tileOffset;
	}

	/// <summary>Real height and alphamap arrays. Heights are 0..1 of size.y, indexed [y, x] and kept in steps of 1/32766 as in Unity.</summary>
	public class TerrainData : Object
	{
		float[,] heights;
		float[,,] alphamaps;
		SplatPrototype[] splats = new SplatPrototype[0];
		public Vector3 size;

		/// <summary>
		/// Unity's TerrainData is built without arguments and sized afterwards, while this
		/// constructor sizes both arrays at once and gives each layer a splat with a placeholder
		/// texture.
		/// </summary>
		public TerrainData(int heightmapResolution, int alphamapResolution, Vector3 size, int layers)
		{
			heights = new float[heightmapResolution, heightmapResolution];
			alphamaps = new float[alphamapResolution, alphamapResolution, layers];
			this.size = size;
			splatPrototypes = new SplatPrototype[layers];
			for (int i = 0; i < layers; i++) splats[i] = new SplatPrototype { texture = new Texture2D("splat" + i) };
		}

		public int heightmapWidth => heights.GetLength(1);
		public int heightmapHeight => heights.GetLength(0);
		public int alphamapWidth => alphamaps.GetLength(1);
		public int alphamapHeight => alphamaps.GetLength(0);
		public int alphamapLayers => alphamaps.GetLength(2);
		public SplatPrototype[] splatPrototypes { get => (SplatPrototype[])splats.Clone(); set => splats = (SplatPrototype[])value.Clone(); }

		public float[,] GetHeights(int x, int y, int w, int h)
		{
			float[,] r = new float[h, w];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j, i] = heights[y + j, x + i];
			return r;
		}
		public void SetHeights(int x, int y, float[,] values)
		{
			for (int j = 0; j < values.GetLength(0) && y + j < heightmapHeight; j++)
				for (int i = 0; i < values.GetLength(1) && x + i < heightmapWidth; i++) heights[y + j, x + i] = Mathf.Round(Mathf.Clamp01(values[j, i]) * 32766) / 32766;
		}
		/// <summary>The height in world units at a heightmap sample.</summary>
		public float GetHeight(int x, int y) => heights[Mathf.Clamp(y, 0, heightmapHeight - 1), Mathf.Clamp(x, 0, heightmapWidth - 1)] * size.y;
		public float[,,] GetAlphamaps(int x, int y, int w, int h)
		{
			float[,,] r = new float[h, w, alphamapLayers];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) for (int k = 0; k < alphamapLayers; k++) r[j, i, k] = alphamaps[y + j, x + i, k];
			return r;
		}
		public void SetAlphamaps(int x, int y, float[,,] maps)
		{
			for (int j = 0; j < maps.GetLength(0) && y + j < alphamapHeight; j++)
				for (int i = 0; i < maps.GetLength(1) && x + i < alphamapWidth; i++)
					for (int k = 0; k < maps.GetLength(2) && k < alphamapLayers; k++) alphamaps[y + j, x + i, k] = maps[j, i, k];
		}
		/// <summary>Bilinear height at a point given in the terrain's own units.</summary>
		internal float Sample(float lx, float lz)
		{
			float fx = Mathf.Clamp01(lx / size.x) * (heightmapWidth - 1), fz = Mathf.Clamp01(lz / size.z) * (heightmapHeight - 1);
			int x0 = (int)fx, z0 = (int)fz, x1 = Math.Min(x0 + 1, heightmapWidth - 1), z1 = Math.Min(z0 + 1, heightmapHeight - 1);
			float tx = fx - x0, tz = fz - z0;
			float a = heights[z0, x0] + (heights[z0, x1] - heights[z0, x0]) * tx, b = heights[z1, x0] + (heights[z1, x1] - heights[z1, x0]) * tx;
			return (a + (b - a) * tz) * size.y;
		}
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;
		public static Terrain activeTerrain => Object.FindObjectOfType<Terrain>();
		/// <summary>The terrain's height (from its own position) under a world point.</summary>
		public float SampleHeight(Vector3 p) => terrainData.Sample(p.x - transform.position.x, p.z - transform.position.z);
	}
}
