using UnityEngine;

// The HUD's map of the level: the colony's cells (levelArr) or, in resource mode (mc 1, SwitchMap), the minerals
// that the rover's maps hold. It redraws when wait runs out (0 redraws at once).
public class minimap : MonoBehaviour
{
	public static int mc, wait;
	public Texture2D map;

	void Start()
	{
		map = new Texture2D(100, 100);
		map.name = "minimap";
	}

	void Update()
	{
		if (--wait > 0) return;
		wait = 50;
		for (int x = 0; x < 100; x++)
			for (int z = 0; z < 100; z++)
			{
				Color c = levelGen.levelArr[x][z] != 0 ? Color.white : Color.black;
				if (mc == 1)
					c = new Color(ClickToMove.Mineral(ME_Minerals.minOre, x, z), ClickToMove.Mineral(ME_Minerals.minIce, x, z), ClickToMove.Mineral(ME_Minerals.minMeth, x, z));
				map.SetPixel(x, z, c);
			}
		map.Apply();
	}

	void OnGUI()
	{
		GUI.Label(new Rect(Screen.width - 170, 30, 160, 20), mc == 1 ? "Map: resources" : "Map: colony");
		GUI.DrawTexture(new Rect(Screen.width - 170, 50, 160, 160), map);
	}
}
