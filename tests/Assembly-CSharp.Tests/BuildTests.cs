using UnityEngine;
using Xunit;

// The astronaut builds the colony: placement rules, building, hauling, repair, demolition, its own AI.
public class BuildTests
{
	static GameObject Find(string name) => GameObject.Find(name);
	static AstronautMove Astronaut() => Find("astronaut(Clone)").GetComponent<AstronautMove>();
	static bld_lander Lander() => Find("landerParent(Clone)").GetComponentInChildren<bld_lander>();

	// Landed with an astronaut and six crates; the astronaut is out and selected.
	static Game Landed()
	{
		var g = new Game("Mars", "Launch_Astronaut0 1", "Launch_Supplies0 6", "Reload 0");
		g.Do("frames 2", "click 640 400", "seconds 3").ClickWorld(new Vector3(56, 1, 46)).Click("Astronaut (1)").Do("seconds 1");
		return g.ClickWorld(Find("astronaut(Clone)").transform.position + Vector3.up * 0.5f);
	}

	static Game Build(Game g, string building, Vector3 at) =>
		g.Click("\"Build\"").Do("frames 1").Click("\"" + building + "\"").Do("frames 2").ClickWorld(at).Do("frames 1");

	[Fact]
	public void HallBuiltWithABoxFromTheLanderMarksItsCells()
	{
		using var g = Build(Landed(), "Hall", new Vector3(61, 0, 53));
		Assert.NotNull(Find("autoTarget(Clone)"));
		g.Do("seconds 8");
		GameObject hall = Find("hall1(Clone)");
		Assert.Equal(new Vector3(61, 0, 53), hall.transform.position);
		Assert.Equal(15, levelGen.levelArr[60][52]);
		Assert.Equal(5, Lander().GetBoxes());
		Assert.Equal(1, UnitManager.numHall);
		g.ClickWorld(hall.transform.position + Vector3.up).Do("frames 1");
		Assert.Contains("HALL", g.Screen);
	}

	[Fact]
	public void GreenhouseAwayFromAHallIsRefused()
	{
		using var g = Build(Landed(), "Greenhouse", new Vector3(45, 0, 45));
		Assert.Equal(14, UnitManager.placeObj);
		Assert.Null(Find("autoTarget(Clone)"));
		Assert.Equal(0, levelGen.levelArr[44][45]);
	}

	[Fact]
	public void IdleAstronautFetchesTheBoxesThatAGreenhouseBesideTheHallNeeds()
	{
		using var g = Build(Landed(), "Hall", new Vector3(61, 0, 53));
		g.Do("seconds 8");
		Build(g, "Greenhouse", new Vector3(59.3f, 0, 53.2f)).Do("seconds 6");
		Assert.Equal(2, Find("Construction1x2(Clone)").GetComponent<construction>().ToFinish());
		g.ClickWorld(new Vector3(45, 0, 45)).Do("seconds 15");
		GameObject greenhouse = Find("greenhouse_small(Clone)");
		Assert.NotNull(greenhouse);
		Assert.Null(Find("Construction1x2(Clone)"));
		Assert.Equal(14, levelGen.levelArr[57][52]);
		Assert.Equal(2, Lander().GetBoxes());
		g.ClickWorld(greenhouse.transform.position + Vector3.up).Do("frames 1");
		Assert.Contains("GREENHOUSE", g.Screen);
	}

	[Fact]
	public void RouteFillsAPalletWithBoxesFromTheLander()
	{
		using var g = Landed();
		g.Click("\"Route\"").ClickWorld(new Vector3(56, 1, 46)).Do("frames 2");
		Assert.Equal(12, UnitManager.placeObj);
		g.ClickWorld(new Vector3(62, 0, 52)).Do("seconds 40");
		bld_pallete pallet = Find("pallete(Clone)").GetComponent<bld_pallete>();
		Assert.True(pallet.GetBoxes() >= 3, "pallet holds " + pallet.GetBoxes());
		Assert.Equal(6 - pallet.GetBoxes() - (int)Astronaut().HasBox(), Lander().GetBoxes());
	}

	[Fact]
	public void AstronautRepairsABrokenRadarWithABox()
	{
		using var g = Landed();
		GameObject prefab = Astronaut().Construction2x2.GetComponent<construction>().buildings[39];
		bld_radar radar = ((GameObject)Object.Instantiate(prefab, new Vector3(64, 0, 46), Quaternion.identity)).GetComponent<bld_radar>();
		g.Do("frames 2");
		radar.Break();
		Assert.Equal("broken", radar.tag);
		g.ClickWorld(new Vector3(56, 1, 46), "rclick").Do("seconds 4");
		Assert.Equal(1, (int)Astronaut().HasBox());
		g.Click("\"Route\"").ClickWorld(new Vector3(64, 1, 46)).Do("seconds 6");
		Assert.Equal("radar", radar.tag);
		Assert.Equal(0, (int)Astronaut().HasBox());
	}

	[Fact]
	public void DemolishedHallFreesItsCellsAndGivesBackItsBox()
	{
		using var g = Build(Landed(), "Hall", new Vector3(61, 0, 53));
		g.Do("seconds 8").Click("\"Demolish\"").ClickWorld(new Vector3(61, 1, 53)).Do("seconds 12");
		Assert.Null(Find("hall1(Clone)"));
		Assert.Equal(0, levelGen.levelArr[60][52]);
		Assert.Equal(1, (int)Astronaut().HasBox());
	}
}
