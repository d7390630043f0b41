using UnityEngine;
using Xunit;
using static Colony;

// The astronaut builds the colony: placement rules, building, hauling, repair, demolition, its own AI. Each test
// lands with an astronaut and six crates, the astronaut out and selected.
public class BuildTests
{
	// The player picks the astronaut from the HUD's unit list, which centres the camera on it, and Tab turns the
	// footprint a quarter: the hall that the site becomes runs along z instead of x; it takes a box from the lander and
	// marks its cells.
	[Fact]
	public void AstronautPickedFromTheUnitListBuildsAHallTurnedByTabWithABoxFromTheLander()
	{
		using var g = Game.Crewed("Launch_Supplies0 6");
		AstronautMove am = Astronaut();
		g.Click("] mini_astronaut").Do("frames 1");
		Assert.Equal(1, UnitManager.uType);
		Assert.Equal(am.GetID(), UnitManager.CurrentUnit);
		Assert.Equal(am.transform.position.x, Camera.main.transform.position.x, 3);
		g.Click("\"Build\"").Do("frames 1").Click("\"Hall\"").Do("frames 2", "key tab").Click("\"Resources\"").Do("frames 1");
		Assert.Null(Find("autoTarget(Clone)")); // the HUD's button takes its click, not the waiting blueprint
		Assert.Contains("Map: resources", g.Screen);
		// The blueprint waits through the click on the HUD's map button, and this click on the
		// ground places it.
		g.ClickWorld(new Vector3(61, 0, 53)).Do("frames 1");
		Assert.NotNull(Find("autoTarget(Clone)"));
		g.Do("seconds 8");
		GameObject hall = Find("hall1(Clone)");
		Assert.Equal(new Vector3(61, 0, 53), hall.transform.position);
		Assert.Equal(0, hall.transform.eulerAngles.y);
		// A hall at (61, 53) marks the cells from x-1 to x and from z-1 to z, so [60][52] is one
		// of them.
		Assert.Equal(15, levelGen.levelArr[60][52]);
		// Of the six crates, the hall took one.
		Assert.Equal(5, Lander().GetBoxes());
		Assert.Equal(1, UnitManager.numHall);
		g.Select(hall);
		Assert.Contains("HALL", g.Screen);
	}

	[Fact]
	public void PrinterBeforeAGeologyLabAndGreenhouseAwayFromAHallAreRefused()
	{
		using var g = Game.Crewed("Launch_Supplies0 6").Select(Astronaut().gameObject).Build("Printer", new Vector3(45, 0, 45));
		Assert.Equal(0, UnitManager.placeObj); // no blueprint, but the notice
		Assert.Contains("A geology lab is required to build geothermal power plants and 3D printers.", g.Screen);
		g.Select(Astronaut().gameObject).Build("Greenhouse", new Vector3(45, 0, 45));
		Assert.Equal(14, UnitManager.placeObj);
		Assert.Null(Find("autoTarget(Clone)"));
		// The blueprint stays waiting (placeObj 14), but no site is laid and no cell is marked.
		Assert.Equal(0, levelGen.levelArr[44][45]);
		g.Click("\"Cancel\"").Do("frames 1");
		Assert.Equal(0, UnitManager.placeObj);
		Assert.Equal(0, UnitManager.currentButton);
		Assert.Contains("\"Build\"", g.Screen);
		Place(32, new Vector3(40, 0, 56), 2, 2); // with a geology lab, the printer's blueprint comes
		g.Click("\"Build\"").Do("frames 1").Click("\"Printer\"").Do("frames 2");
		Assert.Equal(29, UnitManager.placeObj);
	}

	// The recycler goes on a pipe (cells coded 22, here turned by three Tabs: the pipe along x, open ground on its
	// south side). Refused: ground blocked behind it, a pipe that does not run under it; a blueprint at the map's edge is
	// refused with no error.
	[Fact]
	public void RecyclerGoesOnAPipeWithOpenGroundBehindItAndBlueprintsAtTheMapEdgeAreRefused()
	{
		using var g = Game.Crewed("Launch_Supplies0 6").Select(Astronaut().gameObject);
		// The pipe runs along x at z 52, from x 63 to 68.
		for (int x = 63; x < 69; x++) levelGen.levelArr[x][52] = 22;
		levelGen.levelArr[64][56] = levelGen.levelArr[67][56] = 22;
		GameObject rock = new GameObject("rock");
		rock.AddComponent<BoxCollider>();
		// Without this graph update, pathfinding would not see the rock's collider as blocking the
		// ground behind the pipe.
		rock.transform.position = new Vector3(66.5f, 0.5f, 51.5f);
		AstarPath.active.UpdateGraphs(new Bounds(rock.transform.position, Vector3.one));
		g.Build("Recycler", new Vector3(66, 0, 52), 3);
		// At (66, 56) the pipe cells are only x 64 and 67, so the pipe does not run under the
		// recycler and it is refused. The click at x 0.2 lies on the map's edge and is refused
		// too.
		g.ClickWorld(new Vector3(66, 0, 56)).Do("frames 1").ClickWorld(new Vector3(0.2f, 0, 50)).Do("frames 2");
		Assert.Equal(37, UnitManager.placeObj);
		Assert.Null(Find("autoTarget(Clone)"));
		// Filling the gap lets the pipe run under the recycler.
		levelGen.levelArr[65][56] = levelGen.levelArr[66][56] = 22;
		g.ClickWorld(new Vector3(66, 0, 56)).Do("frames 1");
		Assert.NotNull(Find("autoTarget(Clone)"));
		// At the edge the blueprint stays waiting and no site appears.
		g.Build("Greenhouse", new Vector3(99.9f, 0, 50)).Do("frames 2");
		Assert.Equal(14, UnitManager.placeObj);
	}

	[Fact]
	public void IdleAstronautFetchesTheBoxesThatAGreenhouseBesideTheHallNeeds()
	{
		using var g = Game.Crewed("Launch_Supplies0 6").Select(Astronaut().gameObject).Build("Hall", new Vector3(61, 0, 53));
		g.Do("seconds 8");
		g.Build("Greenhouse", new Vector3(59.3f, 0, 53.2f)).Do("seconds 6");
		// The greenhouse site still needs two boxes when the hall is done.
		Assert.Equal(2, Find("Construction1x2(Clone)").GetComponent<construction>().ToFinish());
		// Clicking open ground leaves the astronaut to its own work, and it fetches the boxes by
		// itself.
		g.ClickWorld(new Vector3(45, 0, 45)).Do("seconds 15");
		GameObject greenhouse = Find("greenhouse_small(Clone)");
		Assert.NotNull(greenhouse);
		Assert.Null(Find("Construction1x2(Clone)"));
		Assert.Equal(14, levelGen.levelArr[57][52]);
		Assert.Equal(2, Lander().GetBoxes());
		g.Select(greenhouse);
		Assert.Contains("GREENHOUSE", g.Screen);
	}

	[Fact]
	public void RouteFillsAPalletWithBoxesFromTheLander()
	{
		using var g = Game.Crewed("Launch_Supplies0 6").Select(Astronaut().gameObject);
		g.Click("\"Route\"").ClickWorld(new Vector3(56, 1, 46)).Do("frames 2");
		Assert.Equal(12, UnitManager.placeObj);
		g.ClickWorld(new Vector3(62, 0, 52)).Do("seconds 40");
		bld_pallete pallet = Find("pallete(Clone)").GetComponent<bld_pallete>();
		Assert.True(pallet.GetBoxes() >= 3, "pallet holds " + pallet.GetBoxes());
		// Boxes are neither made nor lost: lander, pallet and the box in hand always total the six
		// crates.
		Assert.Equal(6 - pallet.GetBoxes() - (int)Astronaut().HasBox(), Lander().GetBoxes());
	}

	[Fact]
	public void AstronautRepairsABrokenRadarWithABox()
	{
		using var g = Game.Crewed("Launch_Supplies0 6").Select(Astronaut().gameObject);
		bld_radar radar = Add(Prefab(39), new Vector3(64, 0, 46)).GetComponent<bld_radar>();
		g.Do("frames 2");
		radar.Break();
		Assert.Equal("broken", radar.tag);
		// The right-click leaves the astronaut holding a box, which the repair then uses up.
		g.ClickWorld(new Vector3(56, 1, 46), "rclick").Do("seconds 4");
		Assert.Equal(1, (int)Astronaut().HasBox());
		g.Click("\"Route\"").ClickWorld(new Vector3(64, 1, 46)).Do("seconds 6");
		Assert.Equal("radar", radar.tag);
		Assert.Equal(0, (int)Astronaut().HasBox());
	}

	[Fact]
	public void DemolishedHallFreesItsCellsAndGivesBackItsBox()
	{
		using var g = Game.Crewed("Launch_Supplies0 6").Select(Astronaut().gameObject).Build("Hall", new Vector3(61, 0, 53));
		g.Do("seconds 3.5").Click("\"Demolish\"").ClickWorld(new Vector3(61, 0, 53)).Do("seconds 6");
		Assert.Null(Find("hall1(Clone)"));
		// Demolition clears the marked cell, makes the pathfinding node walkable again and puts
		// the hall's box back in the astronaut's hands.
		Assert.Equal(0, levelGen.levelArr[60][52]);
		Assert.True(AstarPath.active.GetNearest(new Vector3(60.5f, 0, 52.5f)).node.walkable);
		Assert.Equal(1, (int)Astronaut().HasBox());
	}
}
