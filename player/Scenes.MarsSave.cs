// The "Mars" scene's levelGen: the prefab of each unit type code, from which it restores a saved colony (the HUD's
// unload prefabs, the astronaut's construction sites, halls and pallet, the sites' buildings, the templates found
// by name), and the two colonists that a colonist rocket brings.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void MarsSave(GUIHandlerMars hud)
		{
			levelGen gen = GameObject.Find("UnitManager").GetComponent<levelGen>();
			GameObject[] p = gen.unitPrefabs;
			AstronautMove am = hud.astronaut.GetComponent<AstronautMove>();
			GameObject[] b = am.Construction1x1.GetComponent<construction>().buildings;
			for (int i = 0; i < b.Length; i++) p[i] = b[i];
			p[1] = hud.astronaut; p[2] = hud.rover; p[11] = hud.methaneExtractor; p[23] = hud.miner; p[27] = hud.dozer; p[36] = hud.forklift;
			p[10] = GameObject.Find("landerParent"); p[33] = GameObject.Find("farmParent");
			p[12] = am.bPallet; p[15] = am.bHall1; p[16] = am.bHall2; p[45] = am.bHallAirlock;
			p[18] = am.Construction1x1; p[19] = am.Construction1x2; p[20] = am.Construction2x2; p[21] = am.Construction4x4;
			for (int i = 0; i < 2; i++)
			{
				gen.colonistParents[i] = Prefab(i == 0 ? "colonistParent" : "colonistParent2", typeof(Colonist));
				gen.colonistParents[i].tag = "Colonist";
				Unit(gen.colonistParents[i], 4);
				gen.colonistParents[i].GetComponent<Colonist>().PatchCheck = GameObject.Find("PatchManager");
			}
		}
	}
}
