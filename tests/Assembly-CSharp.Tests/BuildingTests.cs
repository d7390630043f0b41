/*
 * Drives a running colony scene through the Game harness and the Colony helpers, then checks each
 * building's effect on UnitManager's shared static counters, on the screen text and on the
 * building components. Each test opens a game with a using declaration, so the game is disposed
 * when the test ends. Buildings are placed by prefab number at world cells, time is advanced with
 * "frames" or "seconds" commands, and the results are read back. Static helpers build the layouts:
 * halls written into levelGen.levelArr, an oxygen network, farms, and a printer with its pallet.
 * Counters are often captured before an interval so each check measures only the change.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Colony;

// Job 8: the buildings do their work, and the colony's numbers change as their code says.
public class BuildingTests
{
	// Whether a blinking icon shows within two seconds.
	static bool Blinks(Game g, string icon)
	{
		// Four half-second steps cover the two seconds. Checking after each step catches an icon
		// that shows for only part of its blink, and false is returned if it never shows.
		for (int i = 0; i < 4; i++)
		{
			g.Do("seconds 0.5");
			if (g.Screen.Contains(icon)) return true;
		}
		return false;
	}

	// ---- the mine ----

	[Fact]
	public void MineDigsOreEachSolForItsMethaneAndTheHudChangesItsRate()
	{
		using var g = Game.Crewed();
		// Prefab 42 is the mine, as the GetComponent<bld_mine> call in the next test confirms.
		GameObject mine = Place(42, new Vector3(66, 0, 56), 4, 4);
		// Gives the mine methane to pay for its ore.
		UnitManager.resMeth = 100;
		g.Do("frames 1");
		Assert.Equal(1, UnitManager.numMine);
		// At rate 1 each kg of ore costs 4 kg of methane, so three sols take 100 to 88 with 3 ore.
		g.Do("seconds 3");
		Assert.Equal(3, UnitManager.resOre);
		Assert.Equal(88, UnitManager.resMeth);
		Assert.Contains("Ore 3 kg   Methane 88 kg", g.Screen);

		g.Select(mine);
		Assert.Contains("MINE  Rate: 1", g.Screen);
		// Each click is followed by a frame for the HUD to act on it, so the two clicks raise the
		// rate from 1 to 3.
		g.Click("\"Rate +\"").Do("frames 1").Click("\"Rate +\"").Do("frames 1");
		Assert.Contains("MINE  Rate: 3", g.Screen);
		// The values are captured so the one-second check measures only the change at the new
		// rate.
		int ore = UnitManager.resOre;
		float meth = UnitManager.resMeth;
		g.Do("seconds 1");
		Assert.Equal(ore + 3, UnitManager.resOre);
		// At rate 3, 3 ore cost 12 kg, still 4 a kg. At rate 4 below, 4 ore cost 20 kg, so the
		// price per kg rises to 5.
		Assert.Equal(meth - 12, UnitManager.resMeth);
		g.Click("\"Rate +\"").Do("frames 1");
		ore = UnitManager.resOre;
		meth = UnitManager.resMeth;
		g.Do("seconds 1");
		Assert.Equal(ore + 4, UnitManager.resOre);
		Assert.Equal(meth - 20, UnitManager.resMeth);
	}

	[Fact]
	public void MineWaitsForTheMethaneItsRateCostsAndItsRateStaysAboveNought()
	{
		using var g = Game.Crewed();
		bld_mine mine = Place(42, new Vector3(66, 0, 56), 4, 4).GetComponent<bld_mine>();
		// The rate is raised to 2 before any sol passes.
		mine.IncreaseRate();
		UnitManager.resMeth = 7; // rate 2 costs 8
		// With 7 kg and a cost of 8, nothing is dug and nothing is taken: the mine waits rather
		// than digging in part.
		g.Do("seconds 3");
		Assert.Equal(0, UnitManager.resOre);
		Assert.Equal(7, UnitManager.resMeth);
		mine.DecreaseRate(); // rate 1 costs 4
		// In the first sol at rate 1, 7 - 4 leaves 3 and one ore is dug. In the second, 3 is less
		// than 4, so the mine waits.
		g.Do("seconds 2");
		Assert.Equal(1, UnitManager.resOre);
		Assert.Equal(3, UnitManager.resMeth);
		// Lowering from 1 leaves the rate at 1.
		mine.DecreaseRate();
		Assert.Equal(1, mine.GetRate());
	}

	// ---- solar panels ----

	[Fact]
	public void SolarPanelAddsItsPowerAndLosesSomeToDustUntilTheNearestIdleAstronautRepairsIt()
	{
		using var g = Game.Crewed();
		g.ClickWorld(new Vector3(45, 0, 45)).Do("frames 1"); // the astronaut is left to its own work
		// Prefab 8 is the solar farm; the checks read the panel component on its child.
		solarpanelfarmpanel panel = Place(8, new Vector3(66, 0, 46)).GetComponentInChildren<solarpanelfarmpanel>();
		g.Do("frames 2");
		// The panel gives 6, and resPowerAdd holds that sum for the HUD's "Power" figure.
		Assert.Equal(6, panel.GetPower());
		Assert.Equal(6, UnitManager.resPowerAdd);
		Assert.Equal(1, UnitManager.numSolar);
		Assert.Contains("Power 6", g.Screen);
		// On placement the repair timer is set between 140 and 200 sols ahead of the current sol.
		Assert.InRange(panel.repairTimer, UnitManager.sols + 140, UnitManager.sols + 200);
		panel.repairTimer = UnitManager.sols; // 160-199 sols on
		// About one sol later the due timer has fired. Dust takes 1 or 2 power, age records the
		// same loss, the dirt object is raised to y 0.75, and the timer is set 150 to 200 sols
		// ahead again.
		g.Do("seconds 1.02");
		int lost = 6 - panel.GetPower();
		Assert.InRange(lost, 1, 2);
		Assert.Equal(lost, panel.age);
		Assert.Equal(6 - lost, UnitManager.resPowerAdd);
		Assert.Equal(0.75f, panel.dirt1.transform.position.y);
		Assert.Contains("Solar panels need repair and maintenance!", g.Screen);
		Assert.InRange(panel.repairTimer, UnitManager.sols + 150, UnitManager.sols + 200);
		// By now the panel holds the astronaut's ID as its repairer.
		g.Do("seconds 2.1");
		Assert.Equal(Astronaut().GetID(), panel.GetAstroID());
		// After eight more seconds of repair, full power and age 0 are back, and the dirt is moved
		// far below the ground.
		g.Do("seconds 8");
		Assert.Equal(6, panel.GetPower());
		Assert.Equal(0, panel.age);
		Assert.Equal(6, UnitManager.resPowerAdd);
		Assert.True(panel.dirt1.transform.position.y < -100);
	}

	[Fact]
	public void RestoredPanelCountsItsSavedPowerOnce()
	{
		using var g = Game.Crewed();
		GameObject solar = Add(Prefab(8), new Vector3(66, 0, 46));
		// SetSave runs before the panel's Start, so the restored power is added to resPowerAdd
		// just once: 4, not 4 plus 6.
		solar.GetComponentInChildren<solarpanelfarmpanel>().SetSave("4:2:0:300");
		g.Do("frames 2");
		Assert.Equal(4, UnitManager.resPowerAdd);
		Assert.Equal(300, solar.GetComponentInChildren<solarpanelfarmpanel>().repairTimer);
		Assert.Equal(0.75f, solar.GetComponentInChildren<solarpanelfarmpanel>().dirt1.transform.position.y);
	}

	// ---- oxygen: the generator, the halls and the buildings that take air ----

	// A hall (15 straight, 16 junction) as the astronaut puts it down: along z when turned (yaw 0), else along x.
	static bld_hall Hall(Vector3 at, int type = 15, bool alongZ = true)
	{
		// Adds the hall without any placement logic, so the helper fills in the grid and save
		// state by hand.
		GameObject hall = Add(Prefab(type), at);
		// Marks the 2 by 2 block of cells ending at the hall's position. A hall at (62, 44) fills
		// x 61 to 62 and z 43 to 44, which is how neighbours find it.
		for (int x = (int)at.x - 1; x < at.x + 1; x++) for (int z = (int)at.z - 1; z < at.z + 1; z++) levelGen.levelArr[x][z] = type;
		// Sets the starting door state from the save. The door test shows one field turning to 0
		// when its door opens.
		hall.GetComponent<bld_hall>().SetSave("2:2:2:2:0", type);
		hall.transform.eulerAngles = new Vector3(0, alongZ ? 0 : 270, 0);
		return hall.GetComponent<bld_hall>();
	}

	// An O2 generator west of a line of halls along z, which ends in a junction with a habitat north of it, a
	// greenhouse east and a biology lab west, each with its entrance toward the junction.
	static (bld_ogen, bld_hall[], GameObject, GameObject, GameObject) Oxygen()
	{
		// The generator sits at x 60, two cells west of the first hall at x 62.
		bld_ogen ogen = Place(24, new Vector3(60, 0, 44), 1, 1).GetComponent<bld_ogen>();
		// Three straight halls two cells apart along z, ending in a junction at z 50.
		bld_hall[] halls = { Hall(new Vector3(62, 0, 44)), Hall(new Vector3(62, 0, 46)), Hall(new Vector3(62, 0, 48)), Hall(new Vector3(62, 0, 50), 16) };
		GameObject habitat = Place(13, new Vector3(62, 0, 53), 2, 2, 1);
		GameObject greenhouse = Place(14, new Vector3(65, 0, 50), 2, 1, 2);
		GameObject biolab = Place(31, new Vector3(59, 0, 50), 2, 2, 0);
		return (ogen, halls, habitat, greenhouse, biolab);
	}

	/// <summary>
	/// For each neighbouring pair, opens door 0 of the southern hall and door 2 of the northern
	/// one. Door 2 is the south door, as the leak test notes.
	/// </summary>
	static void OpenBetween(bld_hall[] halls)
	{
		// Stopping at i + 1 leaves the junction with only its south door open; the tests open its
		// other doors.
		for (int i = 0; i + 1 < halls.Length; i++)
		{
			halls[i].OpenDoor(0);
			halls[i + 1].OpenDoor(2);
		}
	}

	[Fact]
	public void AirFromTheGeneratorTravelsTheOpenHallsToTheHabitatGreenhouseAndLab()
	{
		using var g = Game.Crewed();
		var (ogen, halls, habitat, greenhouse, biolab) = Oxygen();
		ogen.transform.eulerAngles = new Vector3(0, 359.999f, 0); // its right angle read back a hair short of 360
		// After 4 seconds the first hall has air, and the shut doors keep it there.
		g.Do("seconds 4");
		Assert.True(halls[0].GetOxygen() > 0, "first hall " + halls[0].GetOxygen());
		Assert.Equal(0, halls[1].GetOxygen()); // the doors are shut
		OpenBetween(halls);
		halls[3].OpenDoor(0); // the junction's doors to the habitat and the lab; the greenhouse's stays shut
		halls[3].OpenDoor(3);
		// Twenty seconds carries the air through every hall to the habitat and the lab.
		g.Do("seconds 20");
		foreach (bld_hall h in halls) Assert.True(h.GetOxygen() > 0, "hall " + h.transform.position + " " + h.GetOxygen());
		Assert.True(habitat.GetComponentInChildren<bld_habitatHabitat>().GetOxygen() > 39, "habitat " + habitat.GetComponentInChildren<bld_habitatHabitat>().GetOxygen());
		Assert.Equal(0, greenhouse.GetComponent<bld_greenhouse1>().GetOxygen());
		// Door 1 is the junction's east door, toward the greenhouse.
		halls[3].OpenDoor(1);
		g.Do("seconds 20");
		Assert.True(greenhouse.GetComponent<bld_greenhouse1>().GetOxygen() > 39, "greenhouse " + greenhouse.GetComponent<bld_greenhouse1>().GetOxygen());
		Assert.True(biolab.GetComponentInChildren<bld_biolab>().GetOxygen() > 39, "biolab " + biolab.GetComponentInChildren<bld_biolab>().GetOxygen());
		Assert.Equal(2 + 4, UnitManager.resPopCapacity); // the lander's crew and the habitat's beds
		// No leak is recorded because every open door leads into a hall or a building.
		Assert.Equal(0, UnitManager.lastAirLeak);
		g.Select(habitat);
		Assert.Contains("HABITAT", g.Screen);
	}

	[Fact]
	public void AnOpenDoorOntoTheGroundLeaksTheAir()
	{
		using var g = Game.Crewed();
		var (ogen, halls, habitat, greenhouse, biolab) = Oxygen();
		OpenBetween(halls);
		g.Do("seconds 8");
		Assert.True(halls[1].GetOxygen() > 20);
		halls[0].OpenDoor(2); // the first hall's south door opens onto the ground
		// Eight seconds are enough to drain the second hall below 20, show the warning and record
		// a leak time.
		g.Do("seconds 8");
		Assert.Contains("Warning: Air leak!", g.Screen);
		Assert.True(halls[1].GetOxygen() < 20, "hall " + halls[1].GetOxygen());
		Assert.True(UnitManager.lastAirLeak > 0);
	}

	[Fact]
	public void BrokenGeneratorSendsNoAirUntilRepaired()
	{
		using var g = Game.Crewed();
		var (ogen, halls, habitat, greenhouse, biolab) = Oxygen();
		// Break tags the generator "broken" and stops its output, and Repair restores the "ogen"
		// tag.
		ogen.Break();
		Assert.Equal("broken", ogen.tag);
		g.Do("seconds 3");
		Assert.Equal(0, halls[0].GetOxygen());
		// A broken generator blinks the dirty icon.
		Assert.True(Blinks(g, "dirtyIcon"));
		ogen.Repair();
		Assert.Equal("ogen", ogen.tag);
		g.Do("seconds 3");
		Assert.True(halls[0].GetOxygen() > 0);
	}

	[Fact]
	public void HallDoorsOpenAndShutAndKeepTheirStateInTheSave()
	{
		using var g = Game.Crewed();
		// This hall lies along x.
		bld_hall hall = Hall(new Vector3(62, 0, 44), 15, false);
		g.Do("frames 1");
		// OpenDoor toggles a door: an open door's object is hidden.
		hall.OpenDoor(2);
		Assert.False(hall.doors[2].activeSelf);
		hall.OpenDoor(1); // a wall
		// Only door 2's field has changed in the save string.
		Assert.Equal("2:2:0:2:0", hall.GetSave());
		// A second call shuts the door again.
		hall.OpenDoor(2);
		Assert.True(hall.doors[2].activeSelf);
	}

	// ---- radar and recycler ----

	// Each counts while it works (the weather warning and the recycling read the counts); a save restores it broken or working.
	[Fact]
	public void RadarAndRecyclerCountWhileTheyWork()
	{
		using var g = Game.Crewed();
		bld_radar radar = Place(39, new Vector3(66, 0, 46), 2, 2).GetComponent<bld_radar>();
		bld_recycle recycler = Place(37, new Vector3(66, 0, 51), 1, 1).GetComponent<bld_recycle>();
		g.Do("frames 2");
		Assert.Equal(1, UnitManager.numRadar);
		Assert.Equal(1, UnitManager.numRecycle);
		// Breaking twice lowers numRadar only once, and repairing twice raises it only once.
		radar.Break();
		radar.Break();
		Assert.Equal(0, UnitManager.numRadar);
		Assert.Equal("broken", radar.tag);
		radar.Repair();
		radar.Repair();
		Assert.Equal(1, UnitManager.numRadar);
		Assert.Equal("radar", radar.tag);
		recycler.Break();
		Assert.Equal(0, UnitManager.numRecycle);
		// The recycler's broken state is what its save string holds.
		Assert.Equal(1, recycler.GetBroken());
		Assert.Equal("1", recycler.GetSave());
		Assert.True(Blinks(g, "dirtyIcon"));
		recycler.Repair();
		Assert.Equal(1, UnitManager.numRecycle);
		Assert.Equal("recycle", recycler.tag);

		// restored from a save: SetSave comes before Start
		bld_radar broken = Add(Prefab(39), new Vector3(70, 0, 46)).GetComponent<bld_radar>();
		// Restored broken, it is left out of the count when Start runs.
		broken.SetSave("1");
		bld_radar working = Add(Prefab(39), new Vector3(74, 0, 46)).GetComponent<bld_radar>();
		working.SetSave("0");
		Add(Prefab(37), new Vector3(78, 0, 46)).GetComponent<bld_recycle>().SetSave("1");
		// The first radar and the working one make 2; the broken one adds nothing.
		g.Do("frames 2");
		Assert.Equal(2, UnitManager.numRadar);
		Assert.Equal("broken", broken.tag);
		Assert.Equal(1, UnitManager.numRecycle);
		// Repair counts it: 3.
		broken.Repair();
		Assert.Equal(3, UnitManager.numRadar);
		broken.Break(); // demolished, as the astronaut's demolish kills them: a broken radar was no longer counted
		// Breaking took the count to 2, and killing the already uncounted radar takes nothing
		// more. Killing the working one leaves 1, the first radar.
		broken.GetComponent<genericUnit>().Kill(39);
		working.GetComponent<genericUnit>().Kill(39);
		recycler.GetComponent<genericUnit>().Kill(37);
		g.Do("frames 1");
		Assert.Equal(1, UnitManager.numRadar); // the warning's countdown: 10 s a radar
		Assert.Equal(0, UnitManager.numRecycle);
	}

	// ---- launchpad, monument, terraformer, rocket ----

	[Fact]
	public void AColonistRocketLandsOnTheLaunchpadWithItsCargoAndItsColonistsJoinThePopulation()
	{
		using var g = Game.ToPad("Launch_Supplies0 2", "Launch_Food0 3");
		// Index 2 of levelUnits is the pad in this setup.
		GameObject pad = levelGen.levelUnits[2];
		bld_launchpad lp = pad.GetComponent<bld_launchpad>();
		// The pad draws 1 power.
		Assert.Equal(1, UnitManager.resPowerSub);
		Assert.Equal(70, UnitManager.LaunchpadX);
		Assert.Equal(60, UnitManager.LaunchpadY);
		Assert.Equal(1, PlayerPrefs.GetInt("allowColonists" + UnitManager.LevStr));
		Assert.Equal(-150, lp.rocket.transform.position.y); // the pad's rocket waits below until the loading screen goes
		Assert.Null(pad.transform.Find("Door")); // not a level 10 pad
		Assert.Equal(0, UnitManager.placeObj); // no lander to place
		Assert.Equal(30, UnitManager.resFoodTot);
		Assert.Equal(0, UnitManager.resPop);

		// Three seconds after start the rocket is raised to ground level, and its landing
		// animation, the elevator and the pad's sound play.
		g.Do("seconds 3");
		Assert.Equal(0, lp.rocket.transform.position.y);
		Assert.True(lp.rocketRocket.GetComponent<Animation>().IsPlaying("rocketland"));
		Assert.True(lp.elevator.GetComponent<Animation>().IsPlaying("launchelevator"));
		Assert.True(pad.GetComponent<AudioSource>().isPlaying);
		bld_lander rocket = lp.rocket.GetComponent<bld_lander>();
		// The rocket holds 2 boxes from the supplies order and 14 fuel.
		Assert.Equal(2, rocket.GetBoxes());
		Assert.Equal(14, rocket.GetFuel());
		Assert.Equal(1, PlayerPrefs.GetInt("RocketLanded" + UnitManager.LevStr));
		GameObject[] colonists = GameObject.FindGameObjectsWithTag("Colonist");
		// Four colonists stand at the pad's position, made from two prefabs.
		Assert.Equal(4, colonists.Length);
		Assert.All(colonists, c => Assert.Equal(new Vector3(70, 0, 60), c.transform.position));
		Assert.Equal(new[] { "colonistParent(Clone)", "colonistParent2(Clone)" }, colonists.Select(c => c.name).Distinct().OrderBy(n => n));
		// Each colonist adds 1 to the food and water used per sol.
		Assert.Equal(4, UnitManager.resPop);
		Assert.Equal(4, UnitManager.resFoodSub);
		Assert.Equal(4, UnitManager.resWaterSub);
		g.Select(pad).Click("\"Refuel\"").Do("frames 1"); // the selected pad's rocket refuels as a lander does
		Assert.StartsWith("1014:", rocket.GetSave());
		// Seventeen seconds after Launch the rocket plays its launch animation and has been moved
		// to x -600.
		g.Click("\"Launch\"").Do("seconds 17");
		Assert.True(lp.rocketRocket.GetComponent<Animation>().IsPlaying("rocketlaunch"));
		Assert.Equal(-600, lp.rocketRocket.transform.position.x);
		levelGen.SaveColony();
		Assert.Equal(0, PlayerPrefs.GetInt("RocketLanded" + UnitManager.LevStr)); // the rocket screen offers the large and colonist rockets again
	}

	[Fact]
	public void MonumentBringsAColonistEveryFiftySolsOnceTheColonyIsIndependent()
	{
		using var g = Game.ToPad().Do("seconds 3"); // the colonists that the monument clones
		foreach (GameObject c in GameObject.FindGameObjectsWithTag("Colonist"))
			if (c.name == "colonistParent2(Clone)") Object.Destroy(c); // only one of the two kinds is left
		// Prefab 38 is the monument.
		Place(38, new Vector3(66, 0, 46), 1, 1);
		g.Do("frames 2");
		Assert.Equal(1, UnitManager.numMonument);
		// The population and unit count are captured to measure the monument's arrivals.
		int pop = UnitManager.resPop, units = UnitManager.numRovers;
		// Thirty sols pass with no arrival while isIndependent is 0.
		g.Do("seconds 30");
		Assert.Equal(pop, UnitManager.resPop); // not independent yet
		UnitManager.isIndependent = 1;
		// Within a sol of independence one colonist arrives, raising both the population and the
		// unit count.
		g.Do("seconds 1");
		Assert.Equal(pop + 1, UnitManager.resPop);
		Assert.Equal(units + 1, UnitManager.numRovers);
		// The newcomer sits in levelUnits at the new unit count, and its ID equals that index.
		GameObject newcomer = levelGen.levelUnits[UnitManager.numRovers];
		Assert.StartsWith("colonistParent", newcomer.name);
		Assert.Equal(UnitManager.numRovers, newcomer.GetComponent<genericUnit>().GetID());
		// The next arrival falls 50 sols after the first. Forty-five seconds later there is none
		// yet, and six more bring it.
		g.Do("seconds 45");
		Assert.Equal(pop + 1, UnitManager.resPop);
		g.Do("seconds 6");
		Assert.Equal(pop + 2, UnitManager.resPop);
	}

	// A farm as the astronaut lays it: the template found by name, set up empty.
	static GameObject Farm(Vector3 at)
	{
		GameObject farm = Add(Prefab(33), at);
		// SetupFarm leaves the farm empty, as the astronaut's placement does.
		farm.GetComponentInChildren<bld_farm>().SetupFarm();
		return farm;
	}

	[Fact]
	public void TerraformerMakesTheFarmsSoilGood()
	{
		using var g = Game.Crewed();
		bld_farm farm = Farm(new Vector3(60, 0, 56)).GetComponentInChildren<bld_farm>();
		g.Do("frames 2");
		// Soil starts at 0.
		Assert.Equal(0, farm.soilQ);
		// Prefab 35 is the terraformer.
		Place(35, new Vector3(72, 0, 60), 4, 4);
		g.Do("frames 2");
		// Soil rises to 1 and the terraform flag is set in both PlayerPrefs and GUIHandlerMars.
		Assert.Equal(1, farm.soilQ);
		Assert.Equal(1, UnitManager.numTerraform);
		Assert.Equal(1, PlayerPrefs.GetInt("patch_terraform" + UnitManager.LevStr));
		Assert.Equal(1, GUIHandlerMars.patchglobal_terraform);
		// A farm laid after the terraformer also starts with soil 1, through the global flag.
		Assert.Equal(1, Farm(new Vector3(54, 0, 56)).GetComponentInChildren<bld_farm>().soilQ);
	}

	[Fact]
	public void FarmGrowsTheStrainChosenInTheMicrofloraWindow()
	{
		using var g = Game.Crewed();
		GameObject farm = Farm(new Vector3(60, 0, 56));
		// A frame passes before selecting so the farm has run Start.
		g.Do("frames 2").Select(farm);
		Assert.Contains("FARM", g.Screen);
		g.Click("\"Microflora\"").Do("frames 1");
		Assert.Contains("Cyanobacteria (10)", g.Screen);
		// This button has an empty label and is found by its style name.
		g.Click("\"\" (whiteButton2)").Do("frames 1");
		Assert.Contains("This strain contains only cyanobacteria", g.Screen);
		g.Click("\"Use Strain\"").Do("frames 1");
		bld_farm f = farm.GetComponentInChildren<bld_farm>();
		// Strain 0 is the cyanobacteria chosen.
		Assert.Equal(0, f.strain);
		// The cyanobacteria stock shown as 10 reads 9 after use.
		Assert.Equal("9", ((UnityScript.Lang.Array)UnitManager.bacteriaArr[0])[7]);
		float food = UnitManager.resFoodTot;
		int sol = UnitManager.sols;
		g.Do("seconds 3");
		Assert.InRange(f.soilQ, 0.25f, 0.35f); // cyanobacteria improve the soil by 0.1 a sol
		Assert.Equal(food - 2 * (UnitManager.sols - sol), UnitManager.resFoodTot); // and grow no food: the astronaut eats
	}

	[Fact]
	public void RocketShowsItsFuelWhenClicked()
	{
		using var g = Game.Crewed();
		// The rocket is a copy of the scene's template object, with no fuel yet.
		GameObject rocket = Add(Find("rocketParent"), new Vector3(66, 0, 50));
		g.Do("frames 1").Select(rocket);
		Assert.Contains("MARS TRANSPORT\\nFuel: 0%", g.Screen);
	}

	// ---- methane, water and the lander's refuel ----

	[Fact]
	public void MethaneExtractorUnloadedFromTheLanderRefuelsItAndSelectsItself()
	{
		using var g = Game.Crewed("Launch_MethaneExtractor0 1");
		// Unload clicks the lander's button and returns the deployed clone.
		GameObject ext = g.Unload("Methane Ext. (1)", "methaneExtractor(Clone)");
		Assert.NotNull(ext);
		Assert.True(ext.GetComponentInChildren<Animation>().IsPlaying("methanedeploy"));
		// newUnitX is cleared once the unit is placed.
		Assert.Equal(0, levelGen.newUnitX);
		int fuel = (int)Lander().GetFuel();
		g.Do("seconds 10");
		Assert.Equal(fuel + 2, (int)Lander().GetFuel()); // a point every 5 s, from the extractor's methane
		g.Select(ext);
		Assert.Equal(11, UnitManager.uType);
		// Selecting the extractor makes it the current unit.
		Assert.Equal(ext.GetComponent<genericUnit>().GetID(), UnitManager.CurrentUnit);
	}

	[Fact]
	public void TanksFillEachSolAndTheLanderRefuelsFromThemForWhatItLacks()
	{
		using var g = Game.Crewed();
		// Prefab 22 is a water tank and prefab 25 a methane tank.
		GameObject water1 = Place(22, new Vector3(66, 0, 46), 2, 2);
		GameObject water2 = Place(22, new Vector3(70, 0, 46), 2, 2);
		GameObject methane = Place(25, new Vector3(74, 0, 46), 2, 2);
		g.Do("frames 2");
		Assert.Equal(2, UnitManager.cryoWaterNum);
		Assert.Equal(1, UnitManager.cryoMethaneNum);
		float water = UnitManager.resWaterTot;
		int sol = UnitManager.sols;
		// Over 100 sols the two water tanks fill to 2000 L and the methane tank to 1000 kg.
		g.Do("seconds 100");
		Assert.Equal(water + 2000 - (UnitManager.sols - sol), UnitManager.resWaterTot); // the astronaut drinks 1 L a sol
		Assert.Equal(1000, UnitManager.resMeth);
		water = UnitManager.resWaterTot;
		g.Select(Lander().gameObject).Click("\"Refuel now\"").Do("frames 1");
		// 14% in the tank: 86% of 800 kg methane and 200 L water
		Assert.Equal(100, (int)Lander().GetFuel());
		// The tank lacks 86% of a full load, so 0.86 × 800 = 688 kg of methane and 0.86 × 200 =
		// 172 L of water are used.
		Assert.Equal(1000 - 688, UnitManager.resMeth);
		Assert.Equal(water - 172, UnitManager.resWaterTot);
		// The refuel draws from the tanks' stored amounts too: the methane tank keeps 312, and the
		// water tanks 1828 between them.
		Assert.Equal(1000 - 688, methane.GetComponent<bld_cryotank>().stored);
		Assert.Equal(2000 - 172, water1.GetComponent<bld_cryotank>().stored + water2.GetComponent<bld_cryotank>().stored);
		UnitManager.resMeth = 100; // a mine burnt the rest: the tank that goes takes no more than the colony holds
		Object.Destroy(methane);
		g.Do("frames 1");
		// Removing the tank takes its 312 kg from resMeth, stopping at 0 rather than going below.
		Assert.Equal(0, UnitManager.resMeth);
	}

	[Fact]
	public void RefuelWithoutEnoughMethaneIsRefused()
	{
		using var g = Game.Crewed();
		UnitManager.resWaterTot = 500;
		UnitManager.resMeth = 100;
		g.Select(Lander().gameObject).Click("\"Refuel now\"").Do("frames 1");
		// 688 kg would be needed but only 100 is held, so the fuel stays at 14 and no methane is
		// taken.
		Assert.Equal(14, (int)Lander().GetFuel());
		Assert.Equal(100, UnitManager.resMeth);
		Assert.Contains("Refueling halted: Not enough methane!", g.Screen);
	}

	[Fact]
	public void LanderLaunchedBackFreesItsCellsAndItsBeds()
	{
		using var g = Game.Crewed("Launch_MethaneExtractor0 1");
		GameObject lander = Find("landerParent(Clone)");
		GameObject ext = g.Unload("Methane Ext. (1)", "methaneExtractor(Clone)");
		int x = (int)lander.transform.position.x, z = (int)lander.transform.position.z;
		// The lander's cell holds 10.
		Assert.Equal(10, levelGen.levelArr[x][z]);
		// A second cell marked 10 checks that the launch clears the lander's whole area, not just
		// its own cell.
		levelGen.levelArr[x + 3][z - 2] = 10;
		// the exhaust that the scene's lander lacks (Scenes.Mars.cs)
		Lander().pE1 = new GameObject("pE1", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		Lander().pE2 = new GameObject("pE2", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		// Launching clears the cells and removes the lander's beds at once.
		g.Select(lander).Click("\"Launch\"").Do("frames 1");
		Assert.Equal(0, levelGen.levelArr[x][z]);
		Assert.Equal(0, levelGen.levelArr[x + 3][z - 2]);
		Assert.Equal(0, UnitManager.resPopCapacity);
		Assert.True(Lander().GetComponent<Animation>().IsPlaying("lander_launch"));
		Assert.Equal(1, Lander().HasLaunched());
		// After 8.1 seconds the lander object is destroyed.
		g.Do("seconds 8.1");
		Assert.True(lander == null);
		Assert.True(ext == null); // the extractor goes with the lander
	}

	// ---- the printer and its pallet ----

	// A printer with its pallet on the side it looks at (position - right).
	static (printer, bld_pallete) Printer()
	{
		// The pallet is added by hand and its cells marked 12, so the printer finds it.
		GameObject pallet = Add(Prefab(12), new Vector3(62, 0, 44));
		levelGen.levelArr[61][43] = levelGen.levelArr[61][44] = 12;
		printer p = Place(29, new Vector3(60, 0, 44), 1, 1).GetComponentInChildren<printer>();
		return (p, pallet.GetComponent<bld_pallete>());
	}

	[Fact]
	public void PrinterTurnsFiftyKgOfOreIntoABoxOnItsPallet()
	{
		using var g = Game.Crewed();
		var (p, pallet) = Printer();
		g.Do("frames 2");
		Assert.Equal(2, UnitManager.resPowerSub);
		g.Select(p.gameObject);
		Assert.Contains("3D PRINTER  Queue: 0", g.Screen);
		// With no ore the print is refused and the message shown.
		g.Click("\"Print\"").Do("frames 1");
		Assert.Equal(0, p.GetQueue());
		Assert.Contains("Requires 50 kg ore!", g.Screen);

		UnitManager.resOre = 100;
		// newsText is cleared so the later equality check sees only the new message.
		GUIHandlerMars.newsText = "";
		// 100 kg pays for two prints and leaves 0.
		g.Click("\"Print\"").Do("frames 1").Click("\"Print\"").Do("frames 1");
		Assert.Equal(2, p.GetQueue());
		Assert.Equal(0, UnitManager.resOre);
		g.Click("\"Print\"").Do("frames 1");
		Assert.Equal(2, p.GetQueue());
		Assert.Equal("Requires 50 kg ore!", GUIHandlerMars.newsText);
		g.Click("\"Cancel\"").Do("frames 1");
		Assert.Equal(1, p.GetQueue());
		// Thirty seconds in, the pallet is still empty. The finished box lands on it within 1.1
		// seconds more.
		g.Do("seconds 30");
		Assert.Equal(0, pallet.GetBoxes());
		Assert.Contains("3D PRINTER  Queue: 1  Progress: 30%", g.Screen);
		g.Do("seconds 1.1");
		Assert.Equal(1, pallet.GetBoxes());
		Assert.Equal(0, p.GetQueue());
		g.Select(pallet.gameObject);
		Assert.Contains("PALLET\\nSupply boxes: 1/6", g.Screen);
	}

	[Fact]
	public void AutofillPrintsWhileThereIsOreAndRoomOnThePallet()
	{
		using var g = Game.Crewed();
		var (p, pallet) = Printer();
		// Four boxes leave room for two on a pallet of 6.
		for (int i = 0; i < 4; i++) pallet.AddBox();
		UnitManager.resOre = 200;
		// The button labelled "Autofill off" turns autofill on.
		g.Do("frames 2").Select(p.gameObject).Click("\"Autofill off\"").Do("frames 1");
		Assert.Equal(1, p.GetAutofill());
		// Within four seconds a print is queued and its 50 kg taken: 200 becomes 150.
		g.Do("seconds 4");
		Assert.Equal(1, p.GetQueue());
		Assert.Equal(150, UnitManager.resOre);
		g.Do("seconds 70");
		Assert.Equal(6, pallet.GetBoxes());
		// Later prints find the pallet full, so the count stays at 6.
		g.Do("seconds 35");
		Assert.Equal(6, pallet.GetBoxes());
		Assert.Equal(0, p.GetQueue());
		Assert.Equal(50, UnitManager.resOre); // the box that found the pallet full gave its ore back
	}
}
