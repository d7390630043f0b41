using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Colony;

// Job 15: leaving Mars saves the colony (levelGen.SaveColony from GUIHandlerMars.GoMenu), the rocket screen shows
// its status, and the next landing restores it (levelGen.LoadColony, then SaveAction for the units' actions).
public class SaveTests
{
	// The colony's units by number: type and place.
	static Dictionary<int, (int, Vector3)> Units() => Enumerable.Range(1, 999).Where(i => levelGen.levelUnits[i] != null)
		.ToDictionary(i => i, i => (levelGen.levelUnits[i].GetComponent<genericUnit>().getType(), levelGen.levelUnits[i].transform.position));

	// The same units with the same numbers, types and places (a walking astronaut may take a step as the player leaves).
	static void SameUnits(Dictionary<int, (int, Vector3)> expected, Dictionary<int, (int, Vector3)> actual)
	{
		// The same numbers must be present: no unit is lost, added or renumbered.
		Assert.Equal(expected.Keys, actual.Keys);
		foreach (int n in expected.Keys)
		{
			Assert.Equal(expected[n].Item1, actual[n].Item1);
			Assert.True(Vector3.Distance(expected[n].Item2, actual[n].Item2) < 0.5f, "unit " + n + " at " + actual[n].Item2);
		}
	}

	/// <summary>
	/// GetComponentInChildren, because the script may sit on a child of the unit's object.
	/// </summary>
	static T Unit<T>(int n) where T : Component => levelGen.levelUnits[n].GetComponentInChildren<T>();

	// Back to the rocket screen, and the next rocket skips its flight.
	static void LeaveAndReturn(Game g)
	{
		g.Click("\"Menu\"").Do("frames 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Skipping the flight loads Mars at once.
		g.Click("Launch!").Do("frames 2").Click("(skipButton)").Do("frames 2");
		Assert.Equal("Mars", Application.loadedLevelName);
	}

	[Fact]
	public void TheColonyLeftOnMarsShowsOnTheRocketScreenAndComesBackWithTheNextLanding()
	{
		using var g = Game.Landed("SetLevel 1", "Launch_Astronaut1 1", "Launch_Supplies1 3", "Launch_Dozer1 1", "Launch_Food1 24").Click("Astronaut (1)").Do("frames 2");
		GameObject pallet = Add(Prefab(12), new Vector3(67.5f, 0, 52.5f));
		pallet.GetComponent<bld_pallete>().AddBox();
		// The code given to Place reappears in levelArr after the return (29 at 66 x 52).
		GameObject printer = Place(29, new Vector3(66.5f, 0, 52.5f));
		GameObject radar = Place(39, new Vector3(70, 0, 40), 2, 2);
		GameObject ogen = Place(24, new Vector3(72.5f, 0, 52.5f));
		Add(Prefab(15), new Vector3(62.5f, 0, 52.5f));
		GameObject site = Add(Prefab(20), new Vector3(45, 0, 55));
		site.GetComponent<construction>().SetSave("22:3:1:0");
		UnitManager.resOre = 220;
		UnitManager.resGypsum = 30;
		UnitManager.resClay = 40;
		UnitManager.resWaterTot = 55.5f;
		UnitManager.resMeth = 12.5f;
		g.Do("frames 2").Select(printer).Click("\"Print\"").Do("frames 1").Click("\"Print\"").Do("frames 1");
		Assert.Equal(2, printer.GetComponentInChildren<printer>().GetQueue());
		radar.GetComponent<bld_radar>().Break();
		ogen.GetComponent<bld_ogen>().Break();
		g.Do("seconds 1");
		Dictionary<int, (int, Vector3)> units = Units();
		// numRovers hands out unit numbers. It comes back unchanged, so the next landing takes
		// numbers + 1.
		int numbers = UnitManager.numRovers;

		g.Click("\"Menu\"").Do("frames 1");
		// Sols1 is the sol count saved for level 1.
		int sols = PlayerPrefs.GetInt("Sols1");
		Assert.True(sols > 0);
		float food = UnitManager.resFoodTot, water = UnitManager.resWaterTot; // what the astronaut left of 240 kg and 55.5 L
		Assert.Contains("\"Gusev Crater  [0y " + sols + "d]\"", g.Screen);
		// Population over capacity: 1 of 2.
		Assert.Contains("\"1 / 2\"", g.Screen);
		// (-2) and (-1.0) are one astronaut's daily use: 2 kg of food and 1 L of water.
		Assert.Contains("\"" + food + " kg  (-2)\"", g.Screen);
		Assert.Contains("\"" + water.ToString("F1") + " L  (-1.0)\"", g.Screen);
		Assert.Contains("\"-2 kWh\"", g.Screen);
		// The 220 kg of ore set above shows as 120 kg once the colony has been left.
		Assert.Contains("\"120 kg\"", g.Screen);
		Assert.Contains("\"30 kg\"", g.Screen);
		Assert.Contains("\"40 kg\"", g.Screen);
		Assert.Contains("\"12.5 L\"", g.Screen);

		// Five frames let the restore finish before it is checked.
		g.Click("Launch!").Do("frames 2").Click("(skipButton)").Do("frames 5");
		Assert.Equal("Mars", Application.loadedLevelName);
		SameUnits(units, Units());
		Assert.Equal(numbers, UnitManager.numRovers);
		Assert.Equal(sols, UnitManager.sols);
		// Numbers follow creation order: lander 1, astronaut 2, pallet 3, printer 4, radar 5, ogen
		// 6, the unit from Prefab(15) 7, site 8.
		Assert.Equal(2, Unit<printer>(4).GetQueue());
		Assert.Equal(1, Unit<bld_pallete>(3).GetBoxes());
		Assert.Equal(1, Unit<bld_radar>(5).GetBroken());
		// The radar comes back broken and tagged so.
		Assert.Equal("broken", levelGen.levelUnits[5].tag);
		Assert.Equal(1, Unit<bld_ogen>(6).GetBroken());
		Assert.Equal(2, Unit<construction>(8).ToFinish());
		Assert.Equal(new[] { 0, 0, 0, 3, 0, 0, 1, 0 }, Unit<bld_lander>(1).GetInv());
		Assert.Equal(29, levelGen.levelArr[66][52]);
		Assert.Equal(10, levelGen.levelArr[56][46]);
		Assert.Equal(1, UnitManager.resPop);
		Assert.Equal(1, UnitManager.numAstronaut);
		Assert.Equal(1, UnitManager.numHall);
		Assert.Equal(120, UnitManager.resOre);
		Assert.Equal(30, UnitManager.resGypsum);
		Assert.Equal(40, UnitManager.resClay);
		Assert.Equal(food, UnitManager.resFoodTot);
		Assert.Equal(water, UnitManager.resWaterTot);
		Assert.Equal(12.5f, UnitManager.resMeth);
		Assert.Equal(2, UnitManager.resPopCapacity);
		Assert.Equal(10, UnitManager.placeObj);

		// the new lander lands beside the colony
		g.ClickWorld(new Vector3(40, 0, 44)).Do("frames 5");
		// Two landers on the map: the restored one and the new one.
		Assert.Equal(2, Object.FindObjectsOfType(typeof(bld_lander)).Count(l => ((bld_lander)l).transform.position.x > 0));
		Assert.Equal(numbers + 1, UnitManager.numRovers);
		// The new lander raises capacity from 2 to 4.
		Assert.Equal(4, UnitManager.resPopCapacity);
	}

	[Fact]
	public void AnAstronautsUnfinishedBuildOrderComesBackAndIsBuilt()
	{
		using var g = Game.Landed("Launch_Astronaut0 1", "Launch_Supplies0 3").Click("Astronaut (1)").Do("frames 2");
		g.Select(Astronaut().gameObject).Build("Pallet", new Vector3(48.5f, 0, 52.5f)).Do("frames 1");
		Assert.NotNull(Find("autoTarget(Clone)"));
		// 999 holds the cell for the ordered building until it stands.
		Assert.Equal(999, levelGen.levelArr[48][52]);

		LeaveAndReturn(g);
		// The marker is not restored with the scene; SaveAction brings it back within 4.5 s, 0.2
		// above the cell.
		Assert.Null(Find("autoTarget(Clone)"));
		g.Do("seconds 4.5");
		Assert.Equal(new Vector3(48, 0.2f, 52), Find("autoTarget(Clone)").transform.position);
		g.Do("seconds 5");
		Assert.Null(Find("autoTarget(Clone)"));
		Assert.Equal(new Vector3(48, 0, 52), Find("pallete(Clone)").transform.position);
		Assert.Equal(12, levelGen.levelArr[48][52]);
		// Building the pallet takes one of the lander's three boxes.
		Assert.Equal(2, Lander().GetBoxes());
	}

	[Fact]
	public void EveryKindOfUnitAndBuildingComesBackCountedOnceByItsScripts()
	{
		using var g = Game.Landed();
		int[] buildings = { 8, 13, 14, 17, 22, 24, 25, 29, 30, 31, 32, 34, 35, 37, 38, 39, 42, 43, 44 };
		// A grid five wide with cells 9 apart. For example, i = 7 is placed at 28 x 19.
		for (int i = 0; i < buildings.Length; i++) Place(buildings[i], new Vector3(10 + (i % 5) * 9, 0, 10 + (i / 5) * 9));
		int[] units = { 27, 2, 11, 23, 36, 12, 15, 16, 45, 18, 19, 20, 21 };
		// Units go on a grid four wide with cells 8 apart.
		for (int i = 0; i < units.Length; i++) Add(Prefab(units[i]), new Vector3(60 + (i % 4) * 8, 0, 60 + (i / 4) * 8));
		Add(Prefab(1), new Vector3(60.8f, 0, 68)); // an astronaut beside the forklift: restored, they touch before its Start
		Add(Prefab(33), new Vector3(90, 0, 20)).GetComponentInChildren<bld_farm>().SetupFarm();
		g.Do("frames 5");
		var before = Units();
		string counts = Counts();

		LeaveAndReturn(g);
		g.Do("frames 3");
		SameUnits(before, Units());
		// Equal counts show each restored script counted its unit once, not twice.
		Assert.Equal(counts, Counts());
		g.Do("seconds 4"); // SaveAction gives the astronaut, the miner and the forklift their actions back
	}

	// What the units' and buildings' Start count (SetSave counts radars and recyclers as it repairs them, and adds a solar
	// panel's power, which a building just finished has not had: those are left out).
	static string Counts() => string.Join(" ", UnitManager.resPop, UnitManager.resPopCapacity, UnitManager.numHall, UnitManager.numMine,
		UnitManager.numMonument, UnitManager.numSolar, UnitManager.numTerraform, UnitManager.numAstronaut, UnitManager.numForklift,
		UnitManager.cryoWaterNum, UnitManager.cryoMethaneNum, UnitManager.resPowerSub, UnitManager.resFoodSub, UnitManager.resWaterSub,
		UnitManager.unitArrCount, UnitManager.numRovers);
}
