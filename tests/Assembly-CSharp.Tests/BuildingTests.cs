using UnityEngine;
using Xunit;

// The colony's places in a landed game: a building finished on its site, as the astronaut's last box finishes it.
static class Colony
{
	public static GameObject Find(string name) => GameObject.Find(name);
	public static AstronautMove Astronaut() => Find("astronaut(Clone)").GetComponent<AstronautMove>();
	public static bld_lander Lander() => Find("landerParent(Clone)").GetComponentInChildren<bld_lander>();

	// Landed at (56, 46) with this cargo and an astronaut, who is out and selected.
	public static Game Landed(params string[] cargo)
	{
		var prefs = new System.Collections.Generic.List<string>(cargo) { "Launch_Astronaut0 1", "Reload 0" };
		var g = new Game("Mars", prefs.ToArray());
		g.Do("frames 2", "click 640 400", "seconds 3").ClickWorld(new Vector3(56, 1, 46)).Click("Astronaut (1)").Do("seconds 1");
		return g;
	}

	// A new unit number for a unit of the colony.
	public static int NewUnit(GameObject unit)
	{
		UnitManager.numRovers++;
		levelGen.levelUnits[UnitManager.numRovers] = unit;
		unit.BroadcastMessage("SetID", UnitManager.numRovers, SendMessageOptions.DontRequireReceiver);
		return UnitManager.numRovers;
	}

	// A building of this type finished on a site of sx x sz cells (turned by quarter turns), as the astronaut
	// starts it: the site marks its cells with its own code, and the last box turns it into the building.
	public static GameObject Place(int type, Vector3 at, int sx, int sz, int rotation = 0)
	{
		AstronautMove am = Astronaut();
		GameObject prefab = sx == 1 && sz == 1 ? am.Construction1x1 : sz == 1 ? am.Construction1x2 : sx == 2 ? am.Construction2x2 : am.Construction4x4;
		GameObject site = (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);
		int code = site.GetComponent<genericUnit>().getType();
		int cx = rotation % 2 == 0 ? sx : sz, cz = rotation % 2 == 0 ? sz : sx;
		for (int x = (int)at.x - cx; x < at.x + cx; x++) for (int z = (int)at.z - cz; z < at.z + cz; z++) levelGen.levelArr[x][z] = code;
		int id = NewUnit(site);
		construction c = site.GetComponent<construction>();
		c.SetSave(type + ":1:0:0");
		c.SetRotation(rotation);
		c.Build();
		return levelGen.levelUnits[id];
	}

	// A hall (15 straight, 16 junction) as the astronaut puts it down: along z when turned (yaw 0), else along x.
	public static bld_hall Hall(Vector3 at, int type = 15, bool alongZ = true)
	{
		AstronautMove am = Astronaut();
		GameObject hall = (GameObject)Object.Instantiate(type == 15 ? am.bHall1 : am.bHall2, at, Quaternion.identity);
		for (int x = (int)at.x - 1; x < at.x + 1; x++) for (int z = (int)at.z - 1; z < at.z + 1; z++) levelGen.levelArr[x][z] = type;
		NewUnit(hall);
		hall.GetComponent<bld_hall>().SetSave("2:2:2:2:0", type);
		hall.transform.eulerAngles = new Vector3(0, alongZ ? 0 : 270, 0);
		return hall.GetComponent<bld_hall>();
	}
}

// Job 8: the buildings do their work, and the colony's numbers change as their code says.
public class BuildingTests
{
	static GameObject Find(string name) => GameObject.Find(name);

	static Game Build(Game g, string building, Vector3 at) =>
		g.Click("\"Build\"").Do("frames 1").Click("\"" + building + "\"").Do("frames 2").ClickWorld(at).Do("frames 1");

	// Whether a blinking icon shows within two seconds.
	static bool Blinks(Game g, string icon)
	{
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
		using var g = Colony.Landed();
		GameObject mine = Colony.Place(42, new Vector3(66, 0, 56), 4, 4);
		UnitManager.resMeth = 100;
		g.Do("frames 1");
		Assert.Equal(1, UnitManager.numMine);
		g.Do("seconds 3");
		Assert.Equal(3, UnitManager.resOre);
		Assert.Equal(88, UnitManager.resMeth);
		Assert.Contains("Ore 3 kg   Methane 88 kg", g.Screen);

		g.ClickWorld(mine.transform.position + Vector3.up).Do("frames 1");
		Assert.Contains("MINE  Rate: 1", g.Screen);
		g.Click("\"Rate +\"").Do("frames 1").Click("\"Rate +\"").Do("frames 1");
		Assert.Contains("MINE  Rate: 3", g.Screen);
		int ore = UnitManager.resOre;
		float meth = UnitManager.resMeth;
		g.Do("seconds 1");
		Assert.Equal(ore + 3, UnitManager.resOre);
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
		using var g = Colony.Landed();
		bld_mine mine = Colony.Place(42, new Vector3(66, 0, 56), 4, 4).GetComponent<bld_mine>();
		mine.IncreaseRate();
		UnitManager.resMeth = 7; // rate 2 costs 8
		g.Do("seconds 3");
		Assert.Equal(0, UnitManager.resOre);
		Assert.Equal(7, UnitManager.resMeth);
		mine.DecreaseRate(); // rate 1 costs 4
		g.Do("seconds 2");
		Assert.Equal(1, UnitManager.resOre);
		Assert.Equal(3, UnitManager.resMeth);
		mine.DecreaseRate();
		Assert.Equal(1, mine.GetRate());
	}

	// ---- solar panels ----

	[Fact]
	public void SolarPanelThatTheAstronautBuildsAddsItsPower()
	{
		using var g = Colony.Landed("Launch_Supplies0 6");
		g.ClickWorld(Colony.Astronaut().transform.position + Vector3.up * 0.5f);
		Build(g, "Solar Panel", new Vector3(61, 0, 53)).Do("seconds 6");
		Assert.NotNull(Find("Construction1x1(Clone)"));
		Assert.Equal(0, UnitManager.resPowerAdd);
		g.ClickWorld(new Vector3(45, 0, 45)).Do("seconds 15");
		Assert.Null(Find("Construction1x1(Clone)"));
		solarpanelfarmpanel panel = Find("solarpanelfarm(Clone)").GetComponentInChildren<solarpanelfarmpanel>();
		Assert.Equal(6, panel.GetPower());
		Assert.Equal(6, UnitManager.resPowerAdd);
		Assert.Equal(1, UnitManager.numSolar);
		Assert.Contains("Power 6", g.Screen);
		Assert.InRange(panel.repairTimer, UnitManager.sols + 140, UnitManager.sols + 200);
	}

	[Fact]
	public void DustCostsAPanelPowerUntilTheNearestIdleAstronautRepairsIt()
	{
		using var g = Colony.Landed();
		g.ClickWorld(new Vector3(45, 0, 45)).Do("frames 1"); // the astronaut is left to its own work
		solarpanelfarmpanel panel = Colony.Place(8, new Vector3(66, 0, 46), 1, 1).GetComponentInChildren<solarpanelfarmpanel>();
		g.Do("frames 2");
		Assert.Equal(6, UnitManager.resPowerAdd);
		panel.repairTimer = UnitManager.sols; // 160-199 sols on
		g.Do("seconds 1.02");
		int lost = 6 - panel.GetPower();
		Assert.InRange(lost, 1, 2);
		Assert.Equal(lost, panel.age);
		Assert.Equal(6 - lost, UnitManager.resPowerAdd);
		Assert.Equal(0.75f, panel.dirt1.transform.position.y);
		Assert.Contains("Solar panels need repair and maintenance!", g.Screen);
		Assert.InRange(panel.repairTimer, UnitManager.sols + 150, UnitManager.sols + 200);
		g.Do("seconds 2.1");
		Assert.Equal(Colony.Astronaut().GetID(), panel.GetAstroID());
		g.Do("seconds 8");
		Assert.Equal(6, panel.GetPower());
		Assert.Equal(0, panel.age);
		Assert.Equal(6, UnitManager.resPowerAdd);
		Assert.True(panel.dirt1.transform.position.y < -100);
	}

	[Fact]
	public void RestoredPanelCountsItsSavedPowerOnce()
	{
		using var g = Colony.Landed();
		GameObject prefab = Colony.Astronaut().Construction1x1.GetComponent<construction>().buildings[8];
		GameObject solar = (GameObject)Object.Instantiate(prefab, new Vector3(66, 0, 46), Quaternion.identity);
		solar.GetComponentInChildren<solarpanelfarmpanel>().SetSave("4:2:0:300");
		g.Do("frames 2");
		Assert.Equal(4, UnitManager.resPowerAdd);
		Assert.Equal(300, solar.GetComponentInChildren<solarpanelfarmpanel>().repairTimer);
		Assert.Equal(0.75f, solar.GetComponentInChildren<solarpanelfarmpanel>().dirt1.transform.position.y);
	}

	// ---- oxygen: the generator, the halls and the buildings that take air ----

	// An O2 generator west of a line of halls along z, which ends in a junction with a habitat north of it, a
	// greenhouse east and a biology lab west, each with its entrance toward the junction.
	static (bld_ogen, bld_hall[], GameObject, GameObject, GameObject) Oxygen()
	{
		bld_ogen ogen = Colony.Place(24, new Vector3(60, 0, 44), 1, 1).GetComponent<bld_ogen>();
		bld_hall[] halls = { Colony.Hall(new Vector3(62, 0, 44)), Colony.Hall(new Vector3(62, 0, 46)), Colony.Hall(new Vector3(62, 0, 48)), Colony.Hall(new Vector3(62, 0, 50), 16) };
		GameObject habitat = Colony.Place(13, new Vector3(62, 0, 53), 2, 2, 1);
		GameObject greenhouse = Colony.Place(14, new Vector3(65, 0, 50), 2, 1, 2);
		GameObject biolab = Colony.Place(31, new Vector3(59, 0, 50), 2, 2, 0);
		return (ogen, halls, habitat, greenhouse, biolab);
	}

	static void OpenBetween(bld_hall[] halls)
	{
		for (int i = 0; i + 1 < halls.Length; i++)
		{
			halls[i].OpenDoor(0);
			halls[i + 1].OpenDoor(2);
		}
	}

	[Fact]
	public void AirFromTheGeneratorTravelsTheOpenHallsToTheHabitatGreenhouseAndLab()
	{
		using var g = Colony.Landed();
		var (ogen, halls, habitat, greenhouse, biolab) = Oxygen();
		g.Do("seconds 4");
		Assert.True(halls[0].GetOxygen() > 0, "first hall " + halls[0].GetOxygen());
		Assert.Equal(0, halls[1].GetOxygen()); // the doors are shut
		OpenBetween(halls);
		g.Do("seconds 20");
		foreach (bld_hall h in halls) Assert.True(h.GetOxygen() > 0, "hall " + h.transform.position + " " + h.GetOxygen());
		Assert.True(habitat.GetComponentInChildren<bld_habitatHabitat>().GetOxygen() > 39, "habitat " + habitat.GetComponentInChildren<bld_habitatHabitat>().GetOxygen());
		Assert.True(greenhouse.GetComponent<bld_greenhouse1>().GetOxygen() > 39, "greenhouse " + greenhouse.GetComponent<bld_greenhouse1>().GetOxygen());
		Assert.True(biolab.GetComponentInChildren<bld_biolab>().GetOxygen() > 39, "biolab " + biolab.GetComponentInChildren<bld_biolab>().GetOxygen());
		Assert.Equal(2 + 4, UnitManager.resPopCapacity); // the lander's crew and the habitat's beds
		Assert.Equal(0, UnitManager.lastAirLeak);
		g.ClickWorld(new Vector3(62, 1, 53)).Do("frames 1");
		Assert.Contains("HABITAT", g.Screen);
	}

	[Fact]
	public void AnOpenDoorOntoTheGroundLeaksTheAir()
	{
		using var g = Colony.Landed();
		var (ogen, halls, habitat, greenhouse, biolab) = Oxygen();
		OpenBetween(halls);
		g.Do("seconds 8");
		Assert.True(halls[1].GetOxygen() > 20);
		halls[0].OpenDoor(2); // the first hall's south door opens onto the ground
		g.Do("seconds 8");
		Assert.Contains("Warning: Air leak!", g.Screen);
		Assert.True(halls[1].GetOxygen() < 20, "hall " + halls[1].GetOxygen());
		Assert.True(UnitManager.lastAirLeak > 0);
	}

	[Fact]
	public void BrokenGeneratorSendsNoAirUntilRepaired()
	{
		using var g = Colony.Landed();
		var (ogen, halls, habitat, greenhouse, biolab) = Oxygen();
		ogen.Break();
		Assert.Equal("broken", ogen.tag);
		g.Do("seconds 3");
		Assert.Equal(0, halls[0].GetOxygen());
		Assert.True(Blinks(g, "dirtyIcon"));
		ogen.Repair();
		Assert.Equal("ogen", ogen.tag);
		g.Do("seconds 3");
		Assert.True(halls[0].GetOxygen() > 0);
	}

	[Fact]
	public void HallDoorsOpenAndShutAndKeepTheirStateInTheSave()
	{
		using var g = Colony.Landed();
		bld_hall hall = Colony.Hall(new Vector3(62, 0, 44), 15, false);
		bld_hall junction = Colony.Hall(new Vector3(66, 0, 44), 16);
		g.Do("frames 1");
		Assert.Equal(new[] { 2, -1, 2, -1 }, new[] { hall.GetDoor(0), hall.GetDoor(1), hall.GetDoor(2), hall.GetDoor(3) });
		Assert.Equal("Left", hall.DoorName(0));
		Assert.Equal("Right", hall.DoorName(2));
		Assert.Equal(new[] { "Up", "Right", "Down", "Left" }, new[] { junction.DoorName(0), junction.DoorName(1), junction.DoorName(2), junction.DoorName(3) });
		hall.OpenDoor(2);
		Assert.Equal(0, hall.GetDoor(2));
		Assert.False(hall.doors[2].activeSelf);
		hall.OpenDoor(1); // a wall
		Assert.Equal(-1, hall.GetDoor(1));
		Assert.Equal("2:2:0:2:0", hall.GetSave());
		hall.OpenDoor(2);
		Assert.True(hall.doors[2].activeSelf);
	}

	// ---- radar and recycler ----

	[Fact]
	public void RadarCountsWhileItWorks()
	{
		using var g = Colony.Landed();
		bld_radar radar = Colony.Place(39, new Vector3(66, 0, 46), 2, 2).GetComponent<bld_radar>();
		g.Do("frames 2");
		Assert.Equal(1, UnitManager.numRadar);
		radar.Break();
		radar.Break();
		Assert.Equal(0, UnitManager.numRadar);
		Assert.Equal("broken", radar.tag);
		radar.Repair();
		radar.Repair();
		Assert.Equal(1, UnitManager.numRadar);
		Assert.Equal("radar", radar.tag);

		// restored from a save: SetSave comes before Start
		GameObject prefab = Colony.Astronaut().Construction2x2.GetComponent<construction>().buildings[39];
		bld_radar broken = ((GameObject)Object.Instantiate(prefab, new Vector3(70, 0, 46), Quaternion.identity)).GetComponent<bld_radar>();
		broken.SetSave("1");
		bld_radar working = ((GameObject)Object.Instantiate(prefab, new Vector3(74, 0, 46), Quaternion.identity)).GetComponent<bld_radar>();
		working.SetSave("0");
		g.Do("frames 2");
		Assert.Equal(2, UnitManager.numRadar);
		Assert.Equal("broken", broken.tag);
		broken.Repair();
		Assert.Equal(3, UnitManager.numRadar);
	}

	[Fact]
	public void RecyclerCountsWhileItWorks()
	{
		using var g = Colony.Landed();
		bld_recycle recycler = Colony.Place(37, new Vector3(66, 0, 46), 1, 1).GetComponent<bld_recycle>();
		g.Do("frames 2");
		Assert.Equal(1, UnitManager.numRecycle);
		recycler.Break();
		Assert.Equal(0, UnitManager.numRecycle);
		Assert.Equal(1, recycler.GetBroken());
		Assert.Equal("1", recycler.GetSave());
		Assert.True(Blinks(g, "dirtyIcon"));
		recycler.Repair();
		Assert.Equal(1, UnitManager.numRecycle);
		Assert.Equal("recycle", recycler.tag);
		GameObject prefab = Colony.Astronaut().Construction1x1.GetComponent<construction>().buildings[37];
		bld_recycle broken = ((GameObject)Object.Instantiate(prefab, new Vector3(70, 0, 46), Quaternion.identity)).GetComponent<bld_recycle>();
		broken.SetSave("1");
		g.Do("frames 2");
		Assert.Equal(1, UnitManager.numRecycle);
	}

	// ---- launchpad, monument, terraformer, rocket ----

	[Fact]
	public void LaunchpadTakesPowerOpensTheColonyToColonistsAndItsRocketLandsAfterTheLoadingScreen()
	{
		using var g = Colony.Landed();
		GameObject pad = Colony.Place(17, new Vector3(70, 0, 60), 4, 4);
		bld_launchpad lp = pad.GetComponent<bld_launchpad>();
		float rocketY = lp.rocket.transform.position.y;
		g.Do("frames 2");
		Assert.Equal(1, UnitManager.resPowerSub);
		Assert.Equal(70, UnitManager.LaunchpadX);
		Assert.Equal(60, UnitManager.LaunchpadY);
		Assert.Equal(70, UnitManager.ColonistOriginX);
		Assert.Equal(60, UnitManager.ColonistOriginZ);
		Assert.Equal(1, PlayerPrefs.GetInt("allowColonists" + UnitManager.LevStr));
		Assert.Equal(rocketY - 150, lp.rocket.transform.position.y);
		Assert.Null(pad.transform.Find("Door")); // not a level 10 pad

		UnitManager.killLoadingScreen = 0; // a rocket launched from the menu lands once the loading screen goes
		lp.StartCoroutine(lp.Launch());
		g.Do("seconds 1");
		Assert.Equal(rocketY - 150, lp.rocket.transform.position.y);
		UnitManager.killLoadingScreen = 1;
		g.Do("seconds 1");
		Assert.Equal(rocketY, lp.rocket.transform.position.y);
		Assert.True(lp.rocketRocket.GetComponent<Animation>().IsPlaying("rocketland"));
		Assert.True(lp.elevator.GetComponent<Animation>().IsPlaying("launchelevator"));
		Assert.True(pad.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void MonumentBringsAColonistEveryFiftySolsOnceTheColonyIsIndependent()
	{
		using var g = Colony.Landed();
		foreach (string name in new[] { "colonistParent(Clone)", "colonistParent2(Clone)" })
		{
		// colonists as a colonist rocket brings them (levelGen): the monument clones one of them
			GameObject colonist = new GameObject(name, typeof(genericUnit));
			colonist.tag = "Colonist";
			colonist.transform.position = new Vector3(60, 0, 50);
			colonist.AddComponent<Colonist>().PatchCheck = Find("PatchManager");
			Colony.NewUnit(colonist);
		}
		Colony.Place(38, new Vector3(66, 0, 46), 1, 1);
		g.Do("frames 2");
		Assert.Equal(1, UnitManager.numMonument);
		int pop = UnitManager.resPop, units = UnitManager.numRovers;
		g.Do("seconds 30");
		Assert.Equal(pop, UnitManager.resPop); // not independent yet
		UnitManager.isIndependent = 1;
		g.Do("seconds 1");
		Assert.Equal(pop + 1, UnitManager.resPop);
		Assert.Equal(units + 1, UnitManager.numRovers);
		GameObject newcomer = levelGen.levelUnits[UnitManager.numRovers];
		Assert.StartsWith("colonistParent", newcomer.name);
		Assert.Equal(UnitManager.numRovers, newcomer.GetComponent<genericUnit>().GetID());
		g.Do("seconds 45");
		Assert.Equal(pop + 1, UnitManager.resPop);
		g.Do("seconds 6");
		Assert.Equal(pop + 2, UnitManager.resPop);
	}

	// A farm as the astronaut lays it: the template found by name, set up empty.
	static GameObject Farm(Vector3 at)
	{
		GameObject farm = (GameObject)Object.Instantiate(Find("farmParent"), at, Quaternion.identity);
		Colony.NewUnit(farm);
		farm.GetComponentInChildren<bld_farm>().SetupFarm();
		return farm;
	}

	[Fact]
	public void TerraformerMakesTheFarmsSoilGood()
	{
		using var g = Colony.Landed();
		bld_farm farm = Farm(new Vector3(60, 0, 56)).GetComponentInChildren<bld_farm>();
		g.Do("frames 2");
		Assert.Equal(0, farm.soilQ);
		Colony.Place(35, new Vector3(72, 0, 60), 4, 4);
		g.Do("frames 2");
		Assert.Equal(1, farm.soilQ);
		Assert.Equal(1, UnitManager.numTerraform);
		Assert.Equal(1, PlayerPrefs.GetInt("patch_terraform" + UnitManager.LevStr));
		Assert.Equal(1, GUIHandlerMars.patchglobal_terraform);
		Assert.Equal(1, Farm(new Vector3(54, 0, 56)).GetComponentInChildren<bld_farm>().soilQ);
	}

	[Fact]
	public void FarmGrowsTheStrainChosenInTheMicrofloraWindow()
	{
		using var g = Colony.Landed();
		GameObject farm = Farm(new Vector3(60, 0, 56));
		g.Do("frames 2").ClickWorld(farm.transform.position + Vector3.up).Do("frames 1");
		Assert.Contains("FARM", g.Screen);
		g.Click("\"Microflora\"").Do("frames 1");
		Assert.Contains("Cyanobacteria (10)", g.Screen);
		g.Click("\"\" (whiteButton2)").Do("frames 1");
		Assert.Contains("This strain contains only cyanobacteria", g.Screen);
		g.Click("\"Use Strain\"").Do("frames 1");
		bld_farm f = farm.GetComponentInChildren<bld_farm>();
		Assert.Equal(0, f.strain);
		Assert.Equal("9", ((UnityScript.Lang.Array)UnitManager.bacteriaArr[0])[7]);
		g.Do("seconds 3");
		Assert.InRange(f.soilQ, 0.25f, 0.35f); // cyanobacteria improve the soil by 0.1 a sol
		Assert.Equal(0, UnitManager.resFoodTot); // and grow no food
	}

	[Fact]
	public void RocketShowsItsFuelWhenClicked()
	{
		using var g = Colony.Landed();
		GameObject rocket = (GameObject)Object.Instantiate(Find("rocketParent"), new Vector3(66, 0, 50), Quaternion.identity);
		g.Do("frames 1").ClickWorld(rocket.transform.position + Vector3.up).Do("frames 1");
		Assert.Contains("MARS TRANSPORT\\nFuel: 0%", g.Screen);
	}

	// ---- methane, water and the lander's refuel ----

	[Fact]
	public void MethaneExtractorUnloadedFromTheLanderRefuelsItAndSelectsItself()
	{
		using var g = Colony.Landed("Launch_MethaneExtractor0 1");
		g.ClickWorld(Colony.Astronaut().transform.position + Vector3.up * 0.5f).Do("frames 1").Click("\"Move\"").ClickWorld(new Vector3(62, 0, 40)).Do("seconds 4");
		g.ClickWorld(Colony.Lander().transform.position + Vector3.up).Do("frames 1").Click("Methane Ext. (1)").Do("frames 2");
		GameObject ext = Find("methaneExtractor(Clone)");
		Assert.NotNull(ext);
		Assert.True(ext.GetComponentInChildren<Animation>().IsPlaying("methanedeploy"));
		Assert.Equal(0, levelGen.newUnitX);
		int fuel = (int)Colony.Lander().GetFuel();
		g.Do("seconds 10");
		Assert.Equal(fuel + 2, (int)Colony.Lander().GetFuel()); // a point every 5 s, from the extractor's methane
		g.ClickWorld(ext.transform.position + Vector3.up * 0.5f).Do("frames 1");
		Assert.Equal(11, UnitManager.uType);
		Assert.Equal(ext.GetComponent<genericUnit>().GetID(), UnitManager.CurrentUnit);
	}

	[Fact]
	public void TanksFillEachSolAndTheLanderRefuelsFromThemForWhatItLacks()
	{
		using var g = Colony.Landed();
		GameObject water1 = Colony.Place(22, new Vector3(66, 0, 46), 2, 2);
		GameObject water2 = Colony.Place(22, new Vector3(70, 0, 46), 2, 2);
		GameObject methane = Colony.Place(25, new Vector3(74, 0, 46), 2, 2);
		g.Do("frames 2");
		Assert.Equal(2, UnitManager.cryoWaterNum);
		Assert.Equal(1, UnitManager.cryoMethaneNum);
		g.Do("seconds 100");
		Assert.Equal(2000, UnitManager.resWaterTot);
		Assert.Equal(1000, UnitManager.resMeth);
		g.ClickWorld(Colony.Lander().transform.position + Vector3.up).Do("frames 1").Click("\"Refuel now\"").Do("frames 1");
		// 14% in the tank: 86% of 800 kg methane and 200 L water
		Assert.Equal(100, (int)Colony.Lander().GetFuel());
		Assert.Equal(1000 - 688, UnitManager.resMeth);
		Assert.Equal(2000 - 172, UnitManager.resWaterTot);
		Assert.Equal(1000 - 688, methane.GetComponent<bld_cryotank>().stored);
		Assert.Equal(2000 - 172, water1.GetComponent<bld_cryotank>().stored + water2.GetComponent<bld_cryotank>().stored);
	}

	[Fact]
	public void RefuelWithoutEnoughMethaneIsRefused()
	{
		using var g = Colony.Landed();
		UnitManager.resWaterTot = 500;
		UnitManager.resMeth = 100;
		g.ClickWorld(Colony.Lander().transform.position + Vector3.up).Do("frames 1").Click("\"Refuel now\"").Do("frames 1");
		Assert.Equal(14, (int)Colony.Lander().GetFuel());
		Assert.Equal(100, UnitManager.resMeth);
		Assert.Contains("Refueling halted: Not enough methane!", g.Screen);
	}

	[Fact]
	public void LanderLaunchedBackFreesItsCellsAndItsBeds()
	{
		using var g = Colony.Landed();
		GameObject lander = Find("landerParent(Clone)");
		int x = (int)lander.transform.position.x, z = (int)lander.transform.position.z;
		Assert.Equal(10, levelGen.levelArr[x][z]);
		levelGen.levelArr[x + 3][z - 2] = 10;
		// the exhaust that the scene's lander lacks (Scenes.Mars.cs)
		Colony.Lander().pE1 = new GameObject("pE1", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		Colony.Lander().pE2 = new GameObject("pE2", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		g.ClickWorld(lander.transform.position + Vector3.up).Do("frames 1").Click("\"Launch\"").Do("frames 1");
		Assert.Equal(0, levelGen.levelArr[x][z]);
		Assert.Equal(0, levelGen.levelArr[x + 3][z - 2]);
		Assert.Equal(0, UnitManager.resPopCapacity);
		Assert.True(Colony.Lander().GetComponent<Animation>().IsPlaying("lander_launch"));
		Assert.Equal(1, Colony.Lander().HasLaunched());
		g.Do("seconds 8.1");
		Assert.True(lander == null);
	}

	// ---- the printer and its pallet ----

	// A printer with its pallet on the side it looks at (position - right).
	static (printer, bld_pallete) Printer()
	{
		GameObject pallet = (GameObject)Object.Instantiate(Colony.Astronaut().bPallet, new Vector3(62, 0, 44), Quaternion.identity);
		levelGen.levelArr[61][43] = levelGen.levelArr[61][44] = 12;
		Colony.NewUnit(pallet);
		printer p = Colony.Place(29, new Vector3(60, 0, 44), 1, 1).GetComponentInChildren<printer>();
		return (p, pallet.GetComponent<bld_pallete>());
	}

	[Fact]
	public void PrinterTurnsFiftyKgOfOreIntoABoxOnItsPallet()
	{
		using var g = Colony.Landed();
		var (p, pallet) = Printer();
		g.Do("frames 2");
		Assert.Equal(2, UnitManager.resPowerSub);
		g.ClickWorld(p.transform.position + Vector3.up).Do("frames 1");
		Assert.Contains("3D PRINTER  Queue: 0", g.Screen);
		g.Click("\"Print\"").Do("frames 1");
		Assert.Equal(0, p.GetQueue());
		Assert.Contains("Requires 50 kg ore!", g.Screen);

		UnitManager.resOre = 100;
		GUIHandlerMars.newsText = "";
		g.Click("\"Print\"").Do("frames 1").Click("\"Print\"").Do("frames 1");
		Assert.Equal(2, p.GetQueue());
		Assert.Equal(0, UnitManager.resOre);
		g.Click("\"Print\"").Do("frames 1");
		Assert.Equal(2, p.GetQueue());
		Assert.Equal("Requires 50 kg ore!", GUIHandlerMars.newsText);
		g.Click("\"Cancel\"").Do("frames 1");
		Assert.Equal(1, p.GetQueue());
		Assert.Equal(50, UnitManager.resOre); // the cancelled box gives its ore back
		g.Do("seconds 30");
		Assert.Equal(0, pallet.GetBoxes());
		Assert.Contains("3D PRINTER  Queue: 1  Progress: 30%", g.Screen);
		g.Do("seconds 1.1");
		Assert.Equal(1, pallet.GetBoxes());
		Assert.Equal(0, p.GetQueue());
		g.ClickWorld(pallet.transform.position + Vector3.up * 0.5f).Do("frames 1");
		Assert.Contains("PALLET\\nSupply boxes: 1/6", g.Screen);
	}

	[Fact]
	public void AutofillPrintsWhileThereIsOreAndRoomOnThePallet()
	{
		using var g = Colony.Landed();
		var (p, pallet) = Printer();
		for (int i = 0; i < 4; i++) pallet.AddBox();
		UnitManager.resOre = 200;
		g.Do("frames 2").ClickWorld(p.transform.position + Vector3.up).Do("frames 1").Click("\"Autofill off\"").Do("frames 1");
		Assert.Equal(1, p.GetAutofill());
		g.Do("seconds 4");
		Assert.Equal(1, p.GetQueue());
		Assert.Equal(150, UnitManager.resOre);
		g.Do("seconds 70");
		Assert.Equal(6, pallet.GetBoxes());
		g.Do("seconds 35");
		Assert.Equal(6, pallet.GetBoxes());
		Assert.Equal(0, p.GetQueue());
		Assert.Equal(100, UnitManager.resOre); // the box that found the pallet full gave its ore back
	}

	// The colony built through the HUD as a player's script does it (README's script commands; run it with
	// MARS_SEED=1): a methane tank, a mine, a solar panel, two halls with an O2 generator, a pallet and a printer,
	// then the printer selected from the unit list.
	static readonly string[] ColonyScript =
	{
		"frames 2", "click 640 400", "seconds 3", "click 584 442", "frames 1", "click 58 643", "seconds 1",
		// Meth. Tank
		"click 1248 276", "frames 1", "click 270 643", "frames 1", "click 196 659", "frames 2", "click 624 696", "frames 1", "seconds 3", "click 913 129", "seconds 9",
		// Mine
		"click 1248 276", "frames 1", "click 270 643", "frames 1", "click 121 743", "frames 2", "click 1102 211", "frames 1", "seconds 6", "click 910 27", "seconds 22",
		// Solar Panel
		"click 1248 276", "frames 1", "click 270 643", "frames 1", "click 121 603", "frames 2", "click 542 326", "frames 1", "seconds 4", "click 660 115", "seconds 9",
		// Hall
		"click 1248 276", "frames 1", "click 270 643", "frames 1", "click 196 603", "frames 2", "click 797 641", "frames 1", "seconds 9", "click 786 162",
		// Hall
		"click 1248 276", "frames 1", "click 270 643", "frames 1", "click 196 603", "frames 2", "click 621 414", "frames 1", "seconds 9", "click 701 56",
		// O2 Gen.
		"click 1248 276", "frames 1", "click 270 643", "frames 1", "click 121 659", "frames 2", "key tab", "key tab", "key tab", "click 657 483", "frames 1", "seconds 3", "click 726 65", "seconds 9",
		// Pallet
		"click 1248 276", "frames 1", "click 270 643", "frames 1", "click 46 603", "frames 2", "click 516 144", "frames 1", "seconds 9", "click 675 22",
		// Printer
		"click 1248 276", "frames 1", "rclick 559 612", "seconds 6", "click 270 643", "frames 1", "click 271 659", "frames 2", "key tab", "click 576 361", "frames 1", "seconds 1", "click 799 182", "seconds 22",
		// the colony's numbers
		"screen", "click 1248 580", "frames 1", "screen",
	};

	[Fact]
	public void PlayersColonyDigsOreAndMakesPowerAndAir()
	{
		using var g = new Game("Mars", "Launch_Astronaut0 1", "Launch_Supplies0 21", "Reload 0");
		int end = System.Array.IndexOf(ColonyScript, "screen");
		g.Do(ColonyScript[..end]);
		Assert.NotNull(Find("cryotank(Clone)"));
		Assert.NotNull(Find("mine(Clone)"));
		Assert.NotNull(Find("o2generator(Clone)"));
		Assert.NotNull(Find("printer(Clone)"));
		Assert.Contains("Power 4   Ore", g.Screen); // 6 from the panel, 2 to the printer
		int ore = UnitManager.resOre;
		float meth = UnitManager.resMeth;
		g.Do("seconds 2");
		Assert.Contains("Ore " + (ore + 2) + " kg   Methane " + (int)(meth + 12) + " kg", g.Screen); // each sol: ore +1 for 4 kg methane, the tank +10 kg
		bool aired = false;
		foreach (Object h in Object.FindObjectsOfType(typeof(bld_hall))) aired |= ((bld_hall)h).GetOxygen() > 39;
		Assert.True(aired);
		g.Do(ColonyScript[(end + 1)..]);
		Assert.Contains("3D PRINTER  Queue: 0  Progress: 0%", g.Screen);
		g.Do("click 58 643", "frames 1"); // Print
		Assert.Contains("3D PRINTER  Queue: 1", g.Screen);
		Assert.Contains("Ore " + (ore + 2 - 50) + " kg", g.Screen);
		g.Do("seconds 32", "click 1248 542", "frames 1"); // the pallet in the unit list
		Assert.Contains("PALLET\\nSupply boxes: 1/6", g.Screen);
	}
}
