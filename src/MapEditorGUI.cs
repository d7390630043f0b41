using UnityEngine;
using System.IO;

// The map editor's tools and their state: the panel on the left chooses the tool (bType), the brush, its radius
// and strength, the texture to paint (texType) and its tiling, the mineral to place (minType), the height to
// flatten to, resets the map and shows the planet preview; the mouse over the terrain shows the brush outline
// and, while the button is held outside the panel, applies the tool there.
public class MapEditorGUI : MonoBehaviour
{
	public static int bType, texType, minType, flatHeightInt;
	public static Texture2D[] texArr = new Texture2D[8];

	public ME_Terrain terrain;
	public ME_Minerals minerals;
	public ME_Brush brush;
	public ME_LoadBrushes loader;
	public Camera marsCam; // the planet preview (ME_Mars)
	public string brushFolder; // the brush images, PNG files
	public Texture2D[] brushes;
	public float[] tiling = new float[16]; // the 8 textures' tile sizes, then their offsets (SetTexs)
	Rect panel = new Rect(10, 10, 200, 580);

	string[] tools = {"Raise/Lower", "Flatten", "Smooth", "Noise", "Paint", "Minerals"};
	string[] minNames = {"", "Ore", "Clay", "Gypsum", "Ice", "Methane"};

	public void Start () {
		string[] files = Directory.GetFiles(brushFolder, "*.png");
		// Directory.GetFiles has no fixed order, so sorting keeps the brush buttons stable. With
		// no PNG files, no brush is set.
		System.Array.Sort(files);
		brushes = new Texture2D[files.Length];
		for (int i = 0; i < files.Length; i++) {
			brushes[i] = loader.LoadPNG(files[i]);
			brushes[i].name = Path.GetFileNameWithoutExtension(files[i]);
		}
		if (brushes.Length > 0) SetBrush(brushes[0]);

		texArr = terrain.GetTexs();
		// Assumes at least 8 splat prototypes: tile sizes go in slots 0-7 and offsets in 8-15.
		for (int i = 0; i < 8; i++) {
			tiling[i] = ME_Terrain.splatPrototypes[i].tileSize.x;
			tiling[i + 8] = ME_Terrain.splatPrototypes[i].tileOffset.x;
		}
		// minNames[0] is empty, so the mineral starts at Ore.
		minType = 1;
	}

	void SetBrush (Texture2D tex) {
		ME_Terrain.currentBrush = tex;
		ME_Terrain.currentBrushSize = tex.width;
	}

	public void Update () {
		RaycastHit hit;
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) return;
		brush.DrawBrush(hit.point);
		// Mouse y counts from the bottom and GUI y from the top. For example, on a 600-pixel
		// screen, mouse y 500 is GUI y 100, inside the panel.
		if (!Input.GetMouseButton(0) || panel.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) return; // a click on the panel is the panel's

		if (bType == 0) terrain.Draw(hit.point);
		else if (bType <= 3) terrain.Draw_Old(hit.point);
		else if (bType == 4) terrain.DrawTexture_New(hit.point);
		else minerals.DrawMinerals(hit.point);
	}

	public void OnGUI () {
		GUI.Box(panel, "Map Editor");

		for (int i = 0; i < tools.Length; i++)
			if (GUI.Button(new Rect(20 + (i % 2) * 95, 35 + (i / 2) * 25, 85, 20), tools[i])) bType = i;
		string state = "Tool: " + tools[bType];
		if (bType == 4) state += " " + texArr[texType].name;
		if (bType == 5) state += " " + minNames[minType];
		GUI.Label(new Rect(20, 110, 180, 20), state);

		GUI.Label(new Rect(20, 135, 180, 20), "Radius");
		ME_Brush.radius = GUI.HorizontalSlider(new Rect(20, 155, 180, 15), ME_Brush.radius, 0.1f, 1f);
		GUI.Label(new Rect(20, 175, 180, 20), "Strength (below 0 lowers)");
		ME_Brush.strength = GUI.HorizontalSlider(new Rect(20, 195, 180, 15), ME_Brush.strength, -1f, 1f);

		GUI.Label(new Rect(20, 215, 180, 20), "Brush");
		for (int i = 0; i < brushes.Length; i++)
			if (GUI.Button(new Rect(20 + (i % 4) * 45, 235 + (i / 4) * 45, 40, 40), brushes[i])) SetBrush(brushes[i]);

		if (bType == 1) {
			GUI.Label(new Rect(20, 330, 180, 20), "Flatten to height " + flatHeightInt);
			// The flatten height is truncated to a whole number from -30 to 70.
			flatHeightInt = (int)GUI.HorizontalSlider(new Rect(20, 350, 180, 15), flatHeightInt, -30f, 70f);
		}
		if (bType == 4) {
			for (int i = 0; i < 8; i++)
				if (GUI.Button(new Rect(20 + (i % 4) * 45, 330 + (i / 4) * 45, 40, 40), texArr[i])) texType = i;
			GUI.Label(new Rect(20, 420, 180, 20), "Tiling " + (int)tiling[texType]);
			float tile = GUI.HorizontalSlider(new Rect(20, 440, 180, 15), tiling[texType], 1f, 50f);
			// OnGUI runs several times a frame, so the textures are reset only when the value
			// changes.
			if (tile != tiling[texType]) {
				tiling[texType] = tile;
				terrain.SetTexs(tiling);
			}
		}
		if (bType == 5) {
			for (int i = 1; i <= 5; i++)
				if (GUI.Button(new Rect(20 + ((i - 1) % 2) * 95, 330 + ((i - 1) / 2) * 25, 85, 20), minNames[i])) minType = i;
		}

		if (GUI.Button(new Rect(20, 530, 85, 20), "Reset")) terrain.Reset();
		if (GUI.Button(new Rect(115, 530, 85, 20), marsCam.enabled ? "Hide planet" : "Show planet")) marsCam.enabled = !marsCam.enabled;
	}
}
