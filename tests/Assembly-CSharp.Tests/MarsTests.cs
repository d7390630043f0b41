using UnityEngine;
using Xunit;
using static Colony;

public class MarsTests
{
	[Fact]
	public void MarsLoadsWithItsScriptsAndTheOverlayGoes()
	{
		using var g = new Game("Mars");
		// After a single frame the loading overlay still shows; five seconds later it is gone and
		// the HUD reads Sol 5.
		g.Do("frames 1");
		Assert.Contains("loading", g.Screen);
		g.Do("seconds 5");
		Assert.Null(Find("Loading"));
		Assert.Equal(1, UnitManager.hasLoaded);
		Assert.Contains("Sol 5", g.Screen);
	}

	[Fact]
	public void UnloadingTheLanderPutsAnAstronautOnMars()
	{
		using var g = Game.Landed("Launch_Astronaut0 2");
		Assert.Contains("LANDER", g.Screen);
		g.Click("Astronaut (2)").Do("frames 2");
		GameObject astronaut = Find("astronaut(Clone)");
		Assert.NotNull(astronaut);
		Assert.Equal(1, UnitManager.resPop);
		Assert.Equal(1, Lander().GetInv()[2]);
		// A round trip through SetInv must leave the first three slots unchanged.
		Lander().SetInv(Lander().GetInv()); // the inventory handed back keeps its astronaut and its food apart
		Assert.Equal(new[] { 0, 0, 1 }, Lander().GetInv()[..3]);
	}

	[Fact]
	public void ASelectedAstronautWalksToTheClickedPoint()
	{
		using var g = Game.Landed("Launch_Astronaut0 1");
		g.Click("Astronaut (1)").Do("frames 2");
		GameObject astronaut = Find("astronaut(Clone)");
		g.Select(astronaut);
		Assert.Contains("ASTRONAUT", g.Screen);
		// The goal is 10 units away (8 by 6), reached within 5 s to within 1.
		Vector3 goal = astronaut.transform.position + new Vector3(8, 0, 6);
		g.Click("\"Move\"").ClickWorld(goal).Do("seconds 5");
		Assert.True(Vector3.Distance(astronaut.transform.position, goal) < 1, "astronaut at " + astronaut.transform.position);
	}

	[Fact]
	public void PostedNewsShowsInTheTickerAndTheNotificationWindow()
	{
		using var g = Game.Mars();
		GUIHandlerMars.newsText = "A dust devil wreaks havoc in the colony!";
		GUIHandlerMars.newsCode = 25;
		// With one news item the window reads "Notification 1/1", and Close removes that text.
		GUIHandlerMars.numNews = 1;
		g.Do("frames 1");
		Assert.Contains("A dust devil wreaks havoc in the colony!", g.Screen);
		Assert.Contains("Act quickly to seal off any areas damaged by meteorites", g.Screen);
		g.Click("\"Close\"").Do("frames 1");
		Assert.DoesNotContain("Notification 1/1", g.Screen);
	}

	// Each sol the colony eats and drinks what its astronaut needs (2 kg, 1 L) from its stores, never below 0; the sol
	// that its food falls short, the HUD says so.
	[Fact]
	public void TheColonyEatsAndDrinksEachSolAndTheHudSaysWhenItsFoodRunsShort()
	{
		using var g = Game.Crewed("Launch_Food0 1", "Launch_Water0 2");
		float food = UnitManager.resFoodTot, water = UnitManager.resWaterTot;
		int sol = UnitManager.sols;
		g.Do("seconds 2");
		// For each sol passed in the 2 s, food falls by 2 and water by 1. With 3 sols passed, food
		// 10 becomes 4.
		Assert.Equal(food - 2 * (UnitManager.sols - sol), UnitManager.resFoodTot);
		Assert.Equal(water - (UnitManager.sols - sol), UnitManager.resWaterTot);
		Assert.DoesNotContain("insufficient food", g.Screen);
		g.Do("seconds 5");
		// Food stops at 0 and does not go negative, even after the sol that ran short.
		Assert.Equal(0, UnitManager.resFoodTot);
		Assert.Contains("There is insufficient food to support the colony.", g.Screen);
	}

	// Every 3 s the graph logs water, population, power, methane and food; the HUD's Graph button opens its window,
	// which draws the lines at its place.
	[Fact]
	public void TheGraphWindowShowsTheResourcesLoggedEveryThreeSeconds()
	{
		using var g = Game.Mars();
		UnitManager.resWaterTot = 55;
		UnitManager.resMeth = 12;
		g.Do("seconds 3");
		// currentCount is the next slot of the 60-entry ring, so the slot just written is one
		// back. With currentCount 0, that is slot 59.
		int last = (DrawLine.currentCount + 59) % 60;
		// Rows follow the title's order: 0 is water and 3 is methane.
		Assert.Equal(55, DrawLine.graphResArr[0, last]);
		Assert.Equal(12, DrawLine.graphResArr[3, last]);
		g.Click("\"Graph\"").Do("frames 1");
		Assert.Contains("Water, population, power, methane, food (last 60)", g.Screen);
		DrawLine graph = Camera.main.GetComponent<DrawLine>();
		// The window sits at 510 x 585.
		Assert.Equal(640 - 140 + 10, graph.pX);
		Assert.Equal(800 - 60 - 155, graph.pY);
		g.Click("\"Close\"").Do("frames 1");
		Assert.DoesNotContain("(last 60)", g.Screen);
	}
}
