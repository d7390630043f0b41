using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

// Lays the level: the 100 x 100 map of cell codes (0 = free) and the units of the colony by unit number;
// restores the colony saved when the player last left this level (SaveColony, called by GUIHandlerMars.GoMenu),
// and after a launch from the rocket screen it lets the player place the lander, or a large or colonist rocket lands
// on the colony's launchpad.
// The save, in PlayerPrefs (+LevStr): "SaveGame" the units ("number:type:x:y:z:rotation:GetSave", split by ","),
// "SaveGameGrid" the map's cells in use ("x:z:code"), "SaveGameAction" the units' actions that SaveAction restores
// ("x:y:z:type:action"), and the colony keys that the rocket screen shows (Sols, res*, numGeolab, RocketLanded).
public class levelGen : MonoBehaviour
{
	public static int[][] levelArr;
	public static GameObject[] levelUnits;
	public static float newUnitX, newUnitY; // where the lander put its newest unit down
	public GameObject[] unitPrefabs = new GameObject[46]; // what each unit type code is made from (index = type)
	public GameObject[] colonistParents = new GameObject[2]; // the colonists (unit type 4), taken by turns by unit number

	void Awake()
	{
		levelArr = new int[100][];
		for (int i = 0; i < 100; i++) levelArr[i] = new int[100];
		levelUnits = new GameObject[1000];
		newUnitX = 0;
		newUnitY = 0;
	}

	void Start()
	{
		// the random level: made on its first play, rebuilt from its saved seeds after that
		if (UnitManager.Lev == 99)
		{
			terraingen gen = FindObjectOfType<terraingen>();
			if (PlayerPrefs.GetInt("RandomTerrain_v7") == 0) gen.BuildTerrain(); else gen.ReconstructTerrain();
		}
		LoadMinerals();
		LoadColony();
		GameObject.Find("Loading").GetComponent<Loading>().KillMe();
		if (PlayerPrefs.GetInt("Reload", 1) == 0)
		{
			// the rocket's food and water go to the colony's stores; its lander waits to be placed, a large (1) or
			// colonist (3) rocket lands on the launchpad
			UnitManager.resFoodTot += 10 * PlayerPrefs.GetInt("Launch_Food" + UnitManager.LevStr);
			UnitManager.resWaterTot += 10 * PlayerPrefs.GetInt("Launch_Water" + UnitManager.LevStr);
			int rocketType = PlayerPrefs.GetInt("Launch_RocketType");
			bld_launchpad pad = Launchpad();
			if ((rocketType == 1 || rocketType == 3) && pad != null) StartCoroutine(LandOnPad(pad));
			else UnitManager.placeObj = 10;
			PlayerPrefs.SetInt("Reload", 1);
		}
	}

	// The colony's launchpad, if it has one.
	static bld_launchpad Launchpad()
	{
		for (int i = 1; i < levelUnits.Length; i++)
			if (levelUnits[i] != null && levelUnits[i].GetComponent<bld_launchpad>() != null) return levelUnits[i].GetComponent<bld_launchpad>();
		return null;
	}

	// The pad's rocket (a lander of type 17) lands once the loading screen goes and takes the launch's cargo as mouseGrid
	// hands it to a small lander; the colonists step out where colonists come from (ColonistOriginX/Z, set by the pad).
	IEnumerator LandOnPad(bld_launchpad pad)
	{
		yield return pad.StartCoroutine(pad.Launch());
		string lev = UnitManager.LevStr;
		string[] keys = { "Launch_SmallRover", "", "Launch_Astronaut", "Launch_Supplies", "Launch_MethaneExtractor", "Launch_MinExt", "Launch_Dozer", "Launch_Forklift" };
		int[] cargo = new int[8];
		for (int i = 0; i < 8; i++) cargo[i] = keys[i] == "" ? 0 : PlayerPrefs.GetInt(keys[i] + lev);
		bld_lander rocket = pad.rocket.GetComponent<bld_lander>();
		rocket.SetInv(cargo);
		rocket.SetID(pad.GetComponent<genericUnit>().GetID());
		rocket.SetFuel(14);
		PlayerPrefs.SetInt("RocketLanded" + lev, 1);
		Vector3 origin = new Vector3(UnitManager.ColonistOriginX, 0, UnitManager.ColonistOriginZ);
		for (int i = 0; i < PlayerPrefs.GetInt("Launch_Colonist" + lev); i++)
		{
			UnitManager.numRovers++;
			GameObject colonist = (GameObject)Instantiate(colonistParents[UnitManager.numRovers % 2], origin, Quaternion.identity);
			levelUnits[UnitManager.numRovers] = colonist;
			colonist.BroadcastMessage("SetID", UnitManager.numRovers, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Saves the colony of this level as the player leaves Mars.
	public static void SaveColony()
	{
		string lev = UnitManager.LevStr;
		List<string> units = new List<string>(), actions = new List<string>(), cells = new List<string>();
		int geolab = 0, rocketLanded = 0;
		for (int i = 1; i < levelUnits.Length; i++)
		{
			GameObject u = levelUnits[i];
			if (u == null || u.transform.position.x <= 0) continue;
			int t = u.GetComponent<genericUnit>().getType();
			Vector3 p = u.transform.position;
			string place = F(p.x) + ":" + F(p.y) + ":" + F(p.z);
			units.Add(i + ":" + t + ":" + place + ":" + F(u.transform.eulerAngles.y) + ":" + GetSave(u, t));
			string action = GetSaveAction(u, t);
			if (action != "") actions.Add(place + ":" + action);
			if (u.GetComponentInChildren<bld_geolab>() != null) geolab = 1;
			bld_launchpad pad = u.GetComponent<bld_launchpad>();
			if (pad != null && pad.rocket.transform.position.y > p.y - 100 && pad.rocket.GetComponent<bld_lander>().HasLaunched() == 0) rocketLanded = 1;
		}
		for (int x = 0; x < 100; x++)
			for (int z = 0; z < 100; z++)
				if (levelArr[x][z] != 0) cells.Add(x + ":" + z + ":" + levelArr[x][z]);
		PlayerPrefs.SetString("SaveGame" + lev, string.Join(",", units));
		PlayerPrefs.SetString("SaveGameGrid" + lev, string.Join(",", cells));
		PlayerPrefs.SetString("SaveGameAction" + lev, string.Join(",", actions));
		PlayerPrefs.SetInt("Sols" + lev, UnitManager.sols);
		PlayerPrefs.SetInt("resPop" + lev, UnitManager.resPop);
		PlayerPrefs.SetInt("resPopCapacity" + lev, UnitManager.resPopCapacity);
		PlayerPrefs.SetInt("resOre" + lev, UnitManager.resOre);
		PlayerPrefs.SetInt("resGypsum" + lev, UnitManager.resGypsum);
		PlayerPrefs.SetInt("resClay" + lev, UnitManager.resClay);
		PlayerPrefs.SetFloat("resWaterTot" + lev, UnitManager.resWaterTot);
		PlayerPrefs.SetInt("resFoodTot" + lev, (int)UnitManager.resFoodTot);
		PlayerPrefs.SetFloat("resMeth" + lev, UnitManager.resMeth);
		PlayerPrefs.SetInt("resPowerTot" + lev, UnitManager.resPowerAdd - UnitManager.resPowerSub);
		PlayerPrefs.SetFloat("resWaterDiff" + lev, -UnitManager.resWaterSub); // what the colony needs each sol
		PlayerPrefs.SetInt("resFoodDiff" + lev, -UnitManager.resFoodSub);
		PlayerPrefs.SetInt("numGeolab" + lev, geolab); // 1 once the colony has a geology lab, as the rocket screen reads it
		PlayerPrefs.SetInt("RocketLanded" + lev, rocketLanded); // a rocket stands on the launchpad
	}

	// Restores the saved colony of this level: each unit made again from its type's prefab at its place, with its
	// number and its state; the scripts' Start count it again (population, halls, beds...) as when it was built.
	void LoadColony()
	{
		string lev = UnitManager.LevStr;
		string saved = PlayerPrefs.GetString("SaveGame" + lev);
		if (saved == "") return;
		foreach (string entry in saved.Split(','))
		{
			string[] s = entry.Split(new char[] { ':' }, 7);
			int n = UnityBuiltins.parseInt(s[0]);
			int t = UnityBuiltins.parseInt(s[1]);
			float rot = UnityBuiltins.parseFloat(s[5]);
			GameObject prefab = unitPrefabs[t];
			if (UnitManager.Lev == 10 && (t == 15 || t == 16 || t == 45))
			{
				// level 10's halls, as the astronaut builds them there
				AstronautMove am = unitPrefabs[1].GetComponent<AstronautMove>();
				prefab = t == 15 ? am.bHall1Road : am.bHall2Road;
			}
			if (t == 4) prefab = colonistParents[n % 2];
			Vector3 p = new Vector3(UnityBuiltins.parseFloat(s[2]), UnityBuiltins.parseFloat(s[3]), UnityBuiltins.parseFloat(s[4]));
			GameObject u = (GameObject)Instantiate(prefab, p, Quaternion.Euler(0, rot, 0));
			u.GetComponent<genericUnit>().unitType = t;
			levelUnits[n] = u;
			u.BroadcastMessage("SetID", n, SendMessageOptions.DontRequireReceiver);
			if (n > UnitManager.numRovers) UnitManager.numRovers = n;
			SetSave(u, t, s[6], rot);
		}
		string grid = PlayerPrefs.GetString("SaveGameGrid" + lev);
		if (grid != "")
		{
			foreach (string cell in grid.Split(','))
			{
				string[] c = cell.Split(':');
				levelArr[UnityBuiltins.parseInt(c[0])][UnityBuiltins.parseInt(c[1])] = UnityBuiltins.parseInt(c[2]);
			}
		}
		UnitManager.resOre = PlayerPrefs.GetInt("resOre" + lev);
		UnitManager.resGypsum = PlayerPrefs.GetInt("resGypsum" + lev);
		UnitManager.resClay = PlayerPrefs.GetInt("resClay" + lev);
		UnitManager.resWaterTot = PlayerPrefs.GetFloat("resWaterTot" + lev);
		UnitManager.resFoodTot = PlayerPrefs.GetInt("resFoodTot" + lev);
		UnitManager.resMeth = PlayerPrefs.GetFloat("resMeth" + lev);
	}

	// A unit's state: what the script of it that keeps one gives (GetSave); an astronaut's is its gender.
	static string GetSave(GameObject u, int t)
	{
		if (t == 1) return u.GetComponent<genericUnit>().GetGender().ToString();
		MonoBehaviour m = SaveScript(u);
		return m == null ? "" : (string)((dynamic)m).GetSave();
	}

	static void SetSave(GameObject u, int t, string save, float rot)
	{
		MonoBehaviour m = SaveScript(u);
		if (t == 1) u.GetComponent<genericUnit>().SetSaveAction(save); // its short form: the gender
		else if (m is bld_hall) ((bld_hall)m).SetSave(save, t);
		else if (m != null) ((dynamic)m).SetSave(save);
		if (m is construction) ((construction)m).SetRotation(Mathf.RoundToInt(rot / 90) % 4);
		if (t == 17 && PlayerPrefs.GetInt("RocketLanded" + UnitManager.LevStr) == 1)
		{
			bld_launchpad pad = u.GetComponent<bld_launchpad>();
			pad.StartCoroutine(pad.Launch()); // its rocket lands on it again
		}
	}

	// The script of a unit that keeps its state (the one with GetSave and SetSave), if it has one.
	static MonoBehaviour SaveScript(GameObject u)
	{
		foreach (MonoBehaviour m in u.GetComponentsInChildren<MonoBehaviour>())
			if (m.GetType().GetMethod("GetSave") != null) return m;
		return null;
	}

	// A unit's action, as SaveAction gives it back to SetSaveAction: its type code first.
	static string GetSaveAction(GameObject u, int t)
	{
		if (t == 1) return "1:" + u.GetComponent<genericUnit>().GetSaveAction();
		if (t == 23) return u.GetComponentInChildren<miner>().GetSaveAction(t);
		if (t == 27) return u.GetComponentInChildren<dozer>().GetSaveAction(t);
		if (t == 36) return u.GetComponentInChildren<forklift>().GetSaveAction(t);
		return "";
	}

	public static string F(float f)
	{
		return f.ToString(CultureInfo.InvariantCulture);
	}

	// The level's mineral maps: ME_Minerals' 100 x 100 arrays ([x][z]), laid as each level starts: the random terrain (level 99) from the strings
	// terraingen.Minerals saved (value x * 100 + z; clay above 1.05 is ice), any other level empty.
	public static void LoadMinerals()
	{
		string[] gyp = Saved("RandomMinerals_Gypsum"), clay = Saved("RandomMinerals_Clay");
		string[] ore = Saved("RandomMinerals_Ore"), meth = Saved("RandomMinerals_Methane");
		for (int x = 0; x < 100; x++)
		{
			ME_Minerals.minGyp[x] = new Array(100);
			ME_Minerals.minClay[x] = new Array(100);
			ME_Minerals.minOre[x] = new Array(100);
			ME_Minerals.minIce[x] = new Array(100);
			ME_Minerals.minMeth[x] = new Array(100);
			for (int z = 0; z < 100; z++)
			{
				int i = x * 100 + z;
				float c = Value(clay, i);
				((Array)ME_Minerals.minGyp[x])[z] = Value(gyp, i);
				((Array)ME_Minerals.minClay[x])[z] = c > 1.05f ? 0 : c;
				((Array)ME_Minerals.minOre[x])[z] = Value(ore, i);
				((Array)ME_Minerals.minIce[x])[z] = c > 1.05f ? c : 0;
				((Array)ME_Minerals.minMeth[x])[z] = Value(meth, i);
			}
		}
	}

	static string[] Saved(string key)
	{
		if (UnitManager.Lev != 99) return new string[0];
		return PlayerPrefs.GetString(key).Split(',');
	}

	static float Value(string[] values, int i)
	{
		return i < values.Length && values[i].Length > 0 ? UnityBuiltins.parseFloat(values[i]) : 0;
	}
}
