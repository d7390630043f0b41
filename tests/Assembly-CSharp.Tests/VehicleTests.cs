/*
 * Drives each vehicle the lander can unload (dozer, rover, miner and forklift) with simulated
 * clicks and time steps, then checks positions, modes, resources and the pathfinding graph. Most
 * tests start a crewed colony with the vehicle launched and unload it through its HUD button. They
 * then steer it with Move, Bulldoze, Explore or Spectrometer followed by a world click. Mineral
 * maps and level cells are written directly before time runs, so the vehicle's next frames read
 * those values. Results come back through UnitManager's static counters, PlayerPrefs and the A*
 * graph's nodes.
 */
using UnityEngine;
using Xunit;
using static Colony;

// Job 9: the vehicles that the lander unloads drive where they are sent and do their work.
public class VehicleTests
{
	// ---- the dozer ----

	[Fact]
	public void DozerDrivesAlongItsPathAroundABuilding()
	{
		using var g = Game.Crewed("Launch_Dozer0 1");
		GameObject dz = g.Unload("Dozer (1)", "dozerParent(Clone)");
		// Unloading appends the dozer to UnitManager's unit array, so it is the entry at
		// unitArrCount - 1.
		Assert.Equal(dz, UnitManager.unitArr[UnitManager.unitArrCount - 1]);
		Place(13, new Vector3(48, 0, 50), 2, 2); // a habitat across the straight line
		// The wait comes before the Move order, so the habitat is in place when the route from
		// here to 44 x 50 is planned.
		g.Do("seconds 2");
		g.Select(dz);
		Assert.Contains("MARS DOZER\\nEngage 'bulldoze' to move rocks", g.Screen);
		Assert.Contains("\"Bulldoze\"", g.Screen);
		g.Click("\"Move\"").ClickWorld(new Vector3(44, 0, 50)).Do("seconds 1");
		// Right after the order the dozer has a snap count above 1 and plays its drive animation,
		// which shows the move has begun.
		Assert.True(dz.GetComponentInChildren<dozer>().GetSnap() > 1);
		Assert.True(dz.GetComponentInChildren<Animation>().IsPlaying("dozer"));
		// Samples the dozer every 5 frames for 300 frames and keeps its least distance to the
		// habitat's spot at 48 x 50, counting x and z only.
		float closest = 100;
		for (int i = 0; i < 60; i++)
		{
			g.Do("frames 5");
			closest = Mathf.Min(closest, Vector2.Distance(new Vector2(dz.transform.position.x, dz.transform.position.z), new Vector2(48, 50)));
		}
		// Arrival within 0.6 m of 44 x 50, with y dropped from both points.
		Assert.True(Vector3.Distance(new Vector3(dz.transform.position.x, 0, dz.transform.position.z), new Vector3(44, 0, 50)) < 0.6f, "dozer at " + dz.transform.position);
		// Coming closer than 2 m to the habitat's point would mean the dozer crossed its 2 x 2
		// footprint rather than going round it.
		Assert.True(closest > 2, "through the habitat: " + closest);
	}

	[Fact]
	public void BulldozingDozerPushesTheRockItMeetsAndTheGraphFollowsIt()
	{
		using var g = Game.Crewed("Launch_Dozer0 1");
		GameObject dz = g.Unload("Dozer (1)", "dozerParent(Clone)");
		GameObject rk = Find("rock");
		Assert.Equal(new Vector3(42, 0.7f, 54), rk.transform.position);
		Assert.Equal(26, rk.GetComponent<genericUnit>().getType());
		Assert.True(rk.GetComponent<Rigidbody>().isKinematic); // settled
		// The settled rock makes the graph node at its cell unwalkable.
		Assert.False(AstarPath.active.GetNearest(new Vector3(42.5f, 0, 54.5f)).node.walkable);
		g.Select(dz).Click("\"Move\"").ClickWorld(new Vector3(44, 0, 50)).Do("seconds 4");
		g.Click("\"Bulldoze\"").Do("frames 1");
		// Bulldoze sets drive mode 1 and relabels the same button Drive.
		Assert.Equal(1, dz.GetComponentInChildren<dozer>().GetDriveMode());
		Assert.Contains("\"Drive\"", g.Screen);
		// From 44 x 50 toward 40 x 58 the straight line meets z 54 at x 42, right where the rock
		// stands.
		g.Click("\"Move\"").ClickWorld(new Vector3(40, 0, 58)).Do("seconds 3");
		Assert.False(rk.GetComponent<Rigidbody>().isKinematic); // pushed: the engine moves it
		Assert.True(Vector3.Distance(dz.transform.position, rk.transform.position) < 3);
		g.Do("seconds 2");
		// Past z 56 means the rock was pushed at least 2 m north of its start at 54.
		Assert.True(rk.transform.position.z > 56, "rock at " + rk.transform.position);
		Assert.True(AstarPath.active.GetNearest(new Vector3(42.5f, 0, 54.5f)).node.walkable); // its old spot, re-scanned
		Assert.False(AstarPath.active.GetNearest(rk.transform.position).node.walkable); // and its new one
	}

	[Fact]
	public void RockThatAUnitWalksIntoBesideADozerStopsTheDozerAndRollsTowardIt()
	{
		using var g = Game.Crewed("Launch_Dozer0 1");
		GameObject dz = g.Unload("Dozer (1)", "dozerParent(Clone)");
		GameObject rk = Find("rock");
		g.Select(dz).Click("\"Move\"").ClickWorld(new Vector3(42.3f, 0, 52.9f)).Do("seconds 5"); // up against the rock's south side
		Vector3 rock = rk.transform.position;
		Vector3 dozer = dz.transform.position;
		// Within 2.5 m of the rock's centre: the dozer touches it before the astronaut walks in.
		Assert.True(Vector3.Distance(dozer, rock) < 2.5f, "dozer at " + dozer);
		g.Select(Astronaut().gameObject).Click("\"Move\"").ClickWorld(new Vector3(42.5f, 0, 54.5f)).Do("seconds 8"); // into its north side
		Assert.True(rk.transform.position.z < rock.z, "rock at " + rk.transform.position + " dozer " + dz.transform.position + " astronaut " + Astronaut().transform.position); // toward the dozer, away from the unit
		// The rock rolled 0.3 m, to three decimals.
		Assert.Equal(0.3f, Vector3.Distance(rk.transform.position, rock), 3);
	}

	[Fact]
	public void DozerClearsTheRockPileOfLevelFive()
	{
		using var g = Game.Landed("SetLevel 5", "Rockpile 1", "Launch_Astronaut5 1", "Launch_Dozer5 1").Click("Astronaut (1)").Do("seconds 1");
		GameObject pile = Find("rockpile");
		Assert.NotNull(pile);
		// The pile blocks the graph node at 30.5 x 70.5 before the dozer comes.
		Assert.False(AstarPath.active.GetNearest(new Vector3(30.5f, 0, 70.5f)).node.walkable);
		GameObject dz = g.Unload("Dozer (1)", "dozerParent(Clone)");
		// Bulldoze mode is switched on before the Move click, so the dozer drives into the pile at
		// 32 x 68 in that mode.
		g.Select(dz).Click("\"Bulldoze\"").Do("frames 1").Click("\"Move\"").ClickWorld(new Vector3(32, 0, 68)).Do("seconds 6");
		Assert.Null(Find("rockpile"));
		// Clearing the pile also writes 0 to the Rockpile key.
		Assert.Equal(0, PlayerPrefs.GetInt("Rockpile"));
		Assert.NotNull(Find("DestroyParticle_Sound(Clone)"));
		// The node under the cleared pile is walkable again.
		Assert.True(AstarPath.active.GetNearest(new Vector3(30.5f, 0, 70.5f)).node.walkable);
	}

	[Fact]
	public void RockPileGoesOnOtherLevels()
	{
		using var g = Game.Mars("Rockpile 1");
		// With the Rockpile key at 1 the default Mars level still shows no pile; in these tests
		// only the level 5 colony has one.
		Assert.Null(Find("rockpile"));
	}

	// ---- the rover ----

	[Fact]
	public void RoverExploresWhereItIsSentAndItsSpectrometerReadsTheGround()
	{
		using var g = Game.Crewed("Launch_SmallRover0 1");
		GameObject rover = g.Unload("Rover (1)", "roverParent(Clone)");
		g.Select(rover);
		Assert.Contains("MARS ROVER", g.Screen);
		// Explore followed by a ground click sends the rover to 48 x 40.
		g.Click("\"Explore\"").ClickWorld(new Vector3(48, 0, 40)).Do("seconds 5");
		Assert.True(Vector3.Distance(rover.transform.position, new Vector3(48, 0, 40)) < 0.6f, "rover at " + rover.transform.position);
		// The maps are loaded first, so the two cell writes below go into the loaded maps and are
		// what the spectrometer reads at 48 x 40.
		levelGen.LoadMinerals();
		((UnityScript.Lang.Array)ME_Minerals.minOre[48])[40] = 0.4f;
		((UnityScript.Lang.Array)ME_Minerals.minIce[48])[40] = 0.25f;
		g.Click("\"Spectrometer\"").Do("frames 1");
		Assert.Contains("Rover Instrument: Laser Raman Spectrometer", g.Screen);
		// The cell's 0.4 of ore and 0.25 of ice show as 40% and 25%.
		Assert.Contains("\"40%\"", g.Screen);
		Assert.Contains("\"25%\"", g.Screen);
		Assert.Contains("graphPlot2", g.Screen);
		int[] data = rover.GetComponentInChildren<ClickToMove>().GetData();
		// The spectrum's data holds the same readings as whole percents at indices 262 and 263,
		// with zeros around them.
		Assert.Equal(new[] { 0, 0, 40, 25, 0 }, data[260..265]);
		Assert.True(data[22] > 40); // the ore's peak
		g.Click("\"Close\"").Do("frames 1");
		// Once the button's own quoted label is removed, no Spectrometer text is left, which means
		// the instrument window has closed.
		Assert.DoesNotContain("Spectrometer\"", g.Screen.Replace("\"Spectrometer\"", ""));
		g.Click("\"Spectrometer\"").ClickWorld(new Vector3(40, 0, 40)).Do("frames 1");
		// A ground click while Spectrometer is armed leaves no unit type selected (uType 0) and
		// opens no reading.
		Assert.Equal(0, UnitManager.uType);
		Assert.DoesNotContain("Laser Raman Spectrometer", g.Screen);
	}

	// ---- the miner ----

	// A mineral map's cell and the eight around it, as much as the miner digs there.
	static void Lay(UnityScript.Lang.Array map, int cx, int cz, float amount)
	{
		// Writes the 3 x 3 block centred on cx, cz; a centre on a map edge would index one cell
		// outside it.
		for (int x = cx - 1; x <= cx + 1; x++) for (int z = cz - 1; z <= cz + 1; z++) ((UnityScript.Lang.Array)map[x])[z] = amount;
	}

	[Fact]
	public void MinerDigsOreAndClayAndUnloadsThemBesideARefinery()
	{
		using var g = Game.Crewed("Launch_MinExt0 1");
		GameObject miner = g.Unload("Mineral Ext. (1)", "minerParent(Clone)");
		levelGen.LoadMinerals();
		Lay(ME_Minerals.minOre, 48, 40, 0.05f);
		Lay(ME_Minerals.minClay, 48, 40, 0.03f);
		g.Select(miner).Click("\"Move\"").ClickWorld(new Vector3(48.5f, 0, 40.5f)).Do("seconds 2.2");
		miner m = miner.GetComponentInChildren<miner>();
		// Mode 2 while the miner digs at the cell it was sent to.
		Assert.Equal(2, m.GetMode());
		g.Do("seconds 4");
		Assert.InRange(m.load[0], 44, 45); // 9 cells of 0.05, 100 kg a unit, until less than 0.01 is left
		// 9 cells of 0.03 at 100 kg a unit gives 27 kg.
		Assert.InRange(m.load[2], 26.9f, 27.1f); // and all the clay
		// Mode 0 once the area is empty, together with the message below.
		Assert.Equal(0, m.GetMode());
		Assert.Contains("The miner has cleaned the area of minerals.", g.Screen);
		// The loads are cut to whole kilograms, the form the colony's integer counters take.
		int ore = (int)m.load[0], clay = (int)m.load[2];
		Place(34, new Vector3(62, 0, 56), 2, 2); // a refinery
		// Driven to 59.5 x 56.5, beside the refinery placed at 62 x 56.
		g.Do("frames 2").Click("\"Move\"").ClickWorld(new Vector3(59.5f, 0, 56.5f)).Do("seconds 6");
		Assert.True(m.Load() < 2, "load " + m.Load()); // less than a kg of each
		Assert.Equal(ore, UnitManager.resOre);
		// The colony's Ore and Clay now equal the miner's loads cut to whole kilograms.
		Assert.Equal(clay, UnitManager.resClay);

		// ore under the miner beside the refinery: what it digs there reaches the colony's Ore too
		Lay(ME_Minerals.minOre, (int)miner.transform.position.x, (int)miner.transform.position.z, 0.05f);
		g.Do("seconds 4");
		// Another 44 to 45 kg from the nine fresh cells, as in the first dig, is added to the
		// colony's ore.
		Assert.InRange(UnitManager.resOre, ore + 44, ore + 45);
	}

	// ---- the forklift ----

	[Fact]
	public void LoadedForkliftTakesItsBoxesToAConstructionSite()
	{
		using var g = Game.Crewed("Launch_Forklift0 1");
		GameObject fork = g.Unload("Forklift (1)", "forklift(Clone)");
		forklift f = fork.GetComponent<forklift>();
		// Two boxes are put on the forks directly, with no astronaut loading them.
		f.AddBox();
		f.AddBox();
		Assert.Equal(2, f.GetBoxes());
		// HasBox gives 1 while the forklift carries any box.
		Assert.Equal(1, f.HasBox());
		g.Select(Astronaut().gameObject); // the astronaut, selected, runs no AI of its own
		GameObject site = Add(Prefab(18), new Vector3(62, 0, 52));
		// The four level cells under the site are marked 18, the site's type, so the level map
		// matches the placed prefab.
		levelGen.levelArr[61][51] = levelGen.levelArr[61][52] = levelGen.levelArr[62][51] = levelGen.levelArr[62][52] = 18;
		site.GetComponent<construction>().SetSave("8:3:1:0");
		g.Do("seconds 3");
		// With a site waiting, the forklift's AI mode is 1 and its path has more than one snap.
		Assert.Equal(1, f.GetAI());
		Assert.True(f.GetSnap() > 1);
		g.Do("seconds 8");
		Assert.NotNull(Find("solarpanelfarm(Clone)"));
		Assert.Equal(0, f.GetBoxes());
		// The delivered boxes finish the site as a solar panel farm, and the forklift's AI goes
		// back to 0.
		Assert.Equal(0, f.GetAI());
	}

	[Fact]
	public void IdleAstronautFetchesABoxFromTheForkliftsForks()
	{
		using var g = Game.Crewed("Launch_Forklift0 1");
		GameObject fork = g.Unload("Forklift (1)", "forklift(Clone)");
		forklift f = fork.GetComponent<forklift>();
		Assert.True(f.IsTarget(fork.transform.position + Vector3.forward * 2));
		// IsTarget is true 2 m ahead of the forklift, where its forks are, and false 2 m behind
		// it.
		Assert.False(f.IsTarget(fork.transform.position - Vector3.forward * 2));
		f.AddBox();
		// the astronaut three metres behind the forks: near enough to reach them before they would turn at 180 degrees a second
		g.Select(Astronaut().gameObject).Click("\"Move\"").ClickWorld(fork.transform.position - Vector3.right * 3).Do("seconds 3");
		g.Select(fork); // selected, the forklift runs no AI of its own: the astronaut, left to its own work, fetches the box
		Assert.Contains("FORKLIFT", g.Screen);
		// Facing +x, the forks point away from the astronaut standing 3 m to the -x side.
		fork.transform.rotation = Quaternion.LookRotation(Vector3.right);
		GameObject site = Add(Prefab(18), new Vector3(62, 0, 52));
		levelGen.levelArr[61][51] = levelGen.levelArr[61][52] = levelGen.levelArr[62][51] = levelGen.levelArr[62][52] = 18;
		site.GetComponent<construction>().SetSave("8:2:1:0");
		// Twenty seconds cover the walk to the forks, the carry to the site at 62 x 52 and the
		// build.
		g.Do("seconds 20");
		Assert.Equal(0, f.GetBoxes());
		Assert.NotNull(Find("solarpanelfarm(Clone)"));
	}
}
