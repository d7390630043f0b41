using UnityEngine;
using UnityScript.Lang;

// The colony's shared state, read and written by every script of the "Mars" scene, and the clock that makes
// sols pass (a script in the scene besides its statics).
public class UnitManager : MonoBehaviour
{
	// The selected unit's kind, as uType holds it.
	public static class UnitType
	{
		public const int Astronaut = 1;
	}

	// The level being played and its time.
	public static int Lev;
	public static string LevStr;
	public static int sols;
	public static float startTimeSecond;
	public static int hasLoaded, killLoadingScreen;

	// Selection and the command that waits for a point.
	public static int CurrentUnit = -1, uType, placeObj, currentButton;
	public static RaycastHit currentButtonLoc;

	// Resources.
	public static int resPop, resPopCapacity, resDeaths, resFoodSub, resWaterSub, resPowerAdd, resPowerSub, resOre, resGypsum, resClay;
	public static float resMeth, resWaterTot, resFoodTot, weightedNeed;

	// Counts of units and buildings.
	public static int numRovers, numAstronaut, numForklift, numHall, numMine, numMonument, numRadar, numRecycle, numSolar, numTerraform;
	public static GameObject[] unitArr = new GameObject[1000];
	public static int unitArrCount;
	public static object[] astroTaskArr = new object[1000], forkliftTaskArr = new object[1000];
	public static object[] cryoWaterArr = new object[100], cryoMethaneArr = new object[100];
	public static int cryoWaterNum, cryoMethaneNum;
	public static int[][] controlGroups;

	// Research, weather and the colony's story.
	public static int techArmor, techFarm, techRefinery, isIndependent, badWeather, lastWeather, lastAirLeak;
	public static int LaunchpadX = -10, LaunchpadY = -10, ColonistOriginX = -10, ColonistOriginZ = -10;
	public static Color customColor = Color.white;
	public static Array bacteriaArr;

	public float solSeconds = 1; // game seconds in a sol
	public int noticeSols = 3; // sols before a short-supply notice is posted again
	int startSol;
	int[] lastShort = new int[4]; // the sol each short-supply notice (food, water, power, housing) was last posted

	// A new level starts: the level chosen on the menu, its time, and nothing of the last level's colony.
	void Awake()
	{
		// Levels above 100 key their saved prefs by a string read from prefs, not by the level
		// number; LevStr is the suffix of every per-level key.
		Lev = PlayerPrefs.GetInt("SetLevel"); LevStr = Lev.ToString(); if (Lev > 100) LevStr = PlayerPrefs.GetString("SetLevelStr");
		// Sols resume from the level's saved count, and Update counts up from this start.
		startSol = PlayerPrefs.GetInt("Sols" + LevStr);
		sols = startSol;
		startTimeSecond = Time.time;
		hasLoaded = 0; killLoadingScreen = 0;
		CurrentUnit = -1; uType = 0; placeObj = 0; currentButton = 0; currentButtonLoc = new RaycastHit();
		resPop = resPopCapacity = resDeaths = resFoodSub = resWaterSub = resPowerAdd = resPowerSub = resOre = resGypsum = resClay = 0;
		resMeth = resWaterTot = resFoodTot = weightedNeed = 0;
		numRovers = numAstronaut = numForklift = numHall = numMine = numMonument = numRadar = numRecycle = numSolar = numTerraform = 0;
		unitArr = new GameObject[1000]; unitArrCount = 0;
		// These arrays are kept and refilled, so every slot holds a boxed 0 at level start, never
		// null or a value from the last level.
		for (int i = 0; i < 1000; i++) { astroTaskArr[i] = 0; forkliftTaskArr[i] = 0; }
		for (int i = 0; i < 100; i++) { cryoWaterArr[i] = 0; cryoMethaneArr[i] = 0; }
		cryoWaterNum = cryoMethaneNum = 0;
		controlGroups = new int[10][];
		// Ten groups of five slots each, every slot 0 at level start.
		for (int i = 0; i < 10; i++) controlGroups[i] = new int[] { 0, 0, 0, 0, 0 };
		techArmor = techFarm = techRefinery = isIndependent = badWeather = lastWeather = lastAirLeak = 0;
		LaunchpadX = LaunchpadY = ColonistOriginX = ColonistOriginZ = -10;
		// the farms' microflora: name, the five genome shares (cyanobacteria first), food yield, quantity
		bacteriaArr = new Array();
		bacteriaArr.Add(new Array("Cyanobacteria", "1", "0", "0", "0", "0", "0 kg", "10"));
		for (int i = 1; i < 10; i++) bacteriaArr.Add(new Array("", "0", "0", "0", "0", "0", "", "0"));
	}

	// Sols pass with game time.
	void Update()
	{
		int last = sols;
		// The count truncates: with solSeconds 1, startSol 5 and 3.4 s since Awake, sols is 8.
		sols = startSol + (int)((Time.time - startTimeSecond) / solSeconds);
		// A frame that spans more than one sol passes them all in one call, with days above 1.
		if (sols > last) NewSol(sols - last);
	}

	// The colony eats and drinks its needs from its stores (never below 0); the first need that falls short posts its
	// notice, each at most once every noticeSols sols (the others wait for the next sol).
	void NewSol(int days)
	{
		// Shortage is judged before the stores are drawn down, against the whole need of all the
		// passed days: 3 kg of food with a need of 2 a sol over 2 days is short, and the food goes
		// to 0. Power and housing are only compared, never drawn from.
		bool[] isShort = { resFoodTot < resFoodSub * days, resWaterTot < resWaterSub * days, resPowerSub > resPowerAdd, resPop > resPopCapacity };
		// The notice codes follow the order of isShort and lastShort.
		int[] codes = { 1, 10, 29, 30 };
		resFoodTot = Mathf.Max(0, resFoodTot - resFoodSub * days);
		resWaterTot = Mathf.Max(0, resWaterTot - resWaterSub * days);
		// lastShort starts at 0, so with noticeSols 3 no notice posts before sol 4. The return
		// posts at most one notice a sol.
		for (int i = 0; i < 4; i++)
			if (isShort[i] && lastShort[i] + noticeSols < sols)
			{
				lastShort[i] = sols;
				Camera.main.GetComponent<GUIHandlerMars>().PostNotice(codes[i]);
				return;
			}
	}
}
