using System.Linq;
using UnityEngine;
using Xunit;

public class MarsTests
{
	// A rocket launched earlier with this cargo: its lander waits to be placed.
	static Game Landing(params string[] cargo) =>
		new Game("Mars", cargo.Concat(new[] { "Reload 0" }).ToArray());

	static GameObject Lander() => GameObject.Find("landerParent(Clone)");

	static Game Landed(params string[] cargo)
	{
		Game g = Landing(cargo).Do("frames 2", "click 640 400", "frames 5");
		return g.ClickWorld(Lander().transform.position + Vector3.up).Do("frames 1");
	}

	[Fact]
	public void MarsLoadsWithItsScriptsAndTheOverlayGoes()
	{
		using var g = new Game("Mars");
		g.Do("frames 1");
		Assert.Contains("loading", g.Screen);
		g.Do("seconds 5");
		Assert.Null(GameObject.Find("Loading"));
		Assert.Equal(1, UnitManager.hasLoaded);
		Assert.Contains("Sol 5", g.Screen);
	}

	[Fact]
	public void LaunchFromTheRocketScreenLetsThePlayerPlaceTheLanderWithItsCargo()
	{
		using var g = new Game("MainMenu");
		g.Do("frames 1").Click("\"+\"", 0).Click("(lButRight)", 2).Click("Launch!").Do("seconds 12");
		Assert.Equal("Mars", Application.loadedLevelName);
		Assert.Equal(10, UnitManager.placeObj);
		g.Do("frames 2", "click 640 400", "frames 2");
		bld_lander lander = Lander().GetComponentInChildren<bld_lander>();
		Assert.Equal(new[] { 1, 0, 0, 1, 0, 0, 0, 0 }, lander.GetInv());
		Assert.Equal(10, levelGen.levelArr[(int)Lander().transform.position.x][(int)Lander().transform.position.z]);
		Assert.Equal(0, UnitManager.placeObj);
	}

	[Fact]
	public void UnloadingTheLanderPutsAnAstronautOnMars()
	{
		using var g = Landed("Launch_Astronaut0 1");
		Assert.Contains("LANDER", g.Screen);
		g.Click("Astronaut (1)").Do("frames 2");
		GameObject astronaut = GameObject.Find("astronaut(Clone)");
		Assert.NotNull(astronaut);
		Assert.Equal(1, UnitManager.resPop);
		Assert.Equal(0, Lander().GetComponentInChildren<bld_lander>().GetInv()[1]);
	}

	[Fact]
	public void ASelectedAstronautWalksToTheClickedPoint()
	{
		using var g = Landed("Launch_Astronaut0 1");
		g.Click("Astronaut (1)").Do("frames 2");
		GameObject astronaut = GameObject.Find("astronaut(Clone)");
		g.ClickWorld(astronaut.transform.position + Vector3.up * 0.5f).Do("frames 1");
		Assert.Contains("ASTRONAUT", g.Screen);
		Vector3 goal = astronaut.transform.position + new Vector3(8, 0, 6);
		g.Click("\"Move\"").ClickWorld(goal).Do("seconds 5");
		Assert.True(Vector3.Distance(astronaut.transform.position, goal) < 1, "astronaut at " + astronaut.transform.position);
	}

	[Fact]
	public void PostedNewsShowsInTheTickerAndTheNotificationWindow()
	{
		using var g = new Game("Mars");
		g.Do("frames 2");
		GUIHandlerMars.newsText = "A dust devil wreaks havoc in the colony!";
		GUIHandlerMars.newsCode = 25;
		GUIHandlerMars.numNews = 1;
		g.Do("frames 1");
		Assert.Contains("A dust devil wreaks havoc in the colony!", g.Screen);
		Assert.Contains("Act quickly to seal off any areas damaged by meteorites", g.Screen);
		g.Click("\"Close\"").Do("frames 1");
		Assert.DoesNotContain("Notification 1/1", g.Screen);
	}

	[Fact]
	public void MenuButtonReturnsToTheRocketScreen()
	{
		using var g = new Game("Mars");
		g.Do("frames 2").Click("\"Menu\"").Do("frames 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
