using UnityEngine;

// Lays the level: the 100 x 100 map of cell codes (0 = free) and the units of the colony by unit number;
// after a launch from the rocket screen it lets the player place the lander.
public class levelGen : MonoBehaviour
{
	public static int[][] levelArr;
	public static GameObject[] levelUnits;
	public static float newUnitX, newUnitY; // where the lander put its newest unit down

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
		GameObject.Find("Loading").GetComponent<Loading>().KillMe();
		if (PlayerPrefs.GetInt("Reload", 1) == 0)
		{
			// the rocket's food and water go to the colony's stores; its lander waits to be placed
			UnitManager.resFoodTot += 10 * PlayerPrefs.GetInt("Launch_Food" + UnitManager.LevStr);
			UnitManager.resWaterTot += 10 * PlayerPrefs.GetInt("Launch_Water" + UnitManager.LevStr);
			UnitManager.placeObj = 10;
			PlayerPrefs.SetInt("Reload", 1);
		}
	}
}
