using System.Linq;
using UnityEngine;
using Xunit;
using static Colony;

public class TutorialTests
{
	/// <summary>
	/// Null when there is no tutorial object, as on levels other than 11.
	/// </summary>
	static tutorial Tutorial() => Find("tutorial")?.GetComponent<tutorial>();

	// Level 11 after the tutorial's rocket launch: an astronaut and fifteen crates (all that the rocket's 7000 kg
	// takes beside it, and all that the training's buildings need) wait in the lander.
	static readonly string[] Training = { "SetLevel 11", "Launch_Astronaut11 1", "Launch_Supplies11 15", "Reload 0" };

	// The checklist's row: what marks it (tutDot for the step at hand, tutCheck for a step done, nothing ahead).
	static string Mark(Game g, string row)
	{
		string[] lines = Host.Screen.ToArray();
		int i = System.Array.FindIndex(lines, l => l.Contains("\"" + row + "\""));
		// i > 0 so that a line before the row exists to carry its mark.
		Assert.True(i > 0, "no row " + row + " on the screen:\n" + g.Screen);
		string before = lines[i - 1];
		return before.Contains("tutDot") ? "dot" : before.Contains("tutCheck") ? "check" : "";
	}

	// The lander placed where the arrow points: the footprint's corner at 64 x 49 under the mouse at 66 x 51.
	static void Land(Game g)
	{
		g.ClickWorld(new Vector3(66, 0, 51)).Do("frames 2");
		Assert.Equal(new Vector3(64, 0, 49), Find("landerParent(Clone)").transform.position);
	}

	[Fact]
	public void TheChecklistAdvancesAsThePlayerLandsAndUnloads()
	{
		using var g = Game.Mars(Training);
		// Steps advance tutItem in twos: 1, 3, 5, up to 21.
		Assert.Equal(1, Tutorial().tutItem);
		Assert.Contains("Astronaut training checklist", g.Screen);
		Assert.Equal("dot", Mark(g, "Complete landing"));
		Assert.Equal("", Mark(g, "Unload supplies"));
		Assert.Equal("tutorial", Camera.main.GetComponent<AudioSource>().clip.name);
		Assert.DoesNotContain("Astronaut Training", g.Screen);
		g.Do("seconds 4"); // two seconds after the colony has loaded, the training window
		Assert.Contains("Astronaut Training", g.Screen);
		Assert.Contains("Land a rocket in the area designated by the blue arrow.", g.Screen);
		// The arrow sits 1 above the lander's corner cell, 64 x 49.
		Assert.Equal(new Vector3(64, 1, 49), Tutorial().arrow.transform.position, new Approx(0.001f));
		Assert.NotNull(Find("TutorialBlocker"));

		g.ClickWorld(new Vector3(60, 0, 45)).Do("frames 2"); // only where the arrow points
		Assert.Null(Find("landerParent(Clone)"));
		Assert.Equal(1, Tutorial().tutItem);
		Land(g);
		// The blocker goes once the lander is down.
		Assert.Null(Find("TutorialBlocker"));
		Assert.Equal(3, Tutorial().tutItem);
		Assert.Equal("check", Mark(g, "Complete landing"));
		Assert.Contains("Select the lander and deploy an astronaut.", g.Screen);

		g.Select(Lander().gameObject).Click("Astronaut (1)").Do("frames 2");
		Assert.Equal(5, Tutorial().tutItem);
		Assert.Equal("dot", Mark(g, "Unload supplies"));
		Assert.Contains("Build a pallet in the area designated by the blue arrow.", g.Screen);
		Assert.Equal(new Vector3(57.4f, 0, 47.2f), Tutorial().arrow.transform.position, new Approx(0.001f));
	}

	// The arrow's point on the ground, where the text sends the player.
	static Vector3 Arrow() => Vector3.Scale(Tutorial().arrow.transform.position, new Vector3(1, 0, 1));

	// The player picks the astronaut from the HUD's unit list (it may stand behind a building).
	static Game PickAstronaut(Game g) => g.Click("] mini_astronaut").Do("frames 1");

	// The player deselects the astronaut (a click on open ground), which then fetches the site's boxes on its own.
	static Game LeaveToIt(Game g, float seconds) => g.Do("seconds 3").ClickWorld(new Vector3(70, 0, 47)).Do("seconds " + seconds);

	// The training played by its text, by clicks: each step waits for its building, built by the astronaut from the
	// lander's fifteen crates, and the state the text asks for; Finish leads to the main menu.
	[Fact]
	public void EachStepWaitsForItsBuildingAndFinishLeadsToTheMainMenu()
	{
		using var g = Game.Mars(Training).Do("seconds 4");
		Land(g);
		g.Select(Lander().gameObject).Click("Astronaut (1)").Do("frames 2");
		PickAstronaut(g).Build("Pallet", Arrow()).Do("seconds 8");
		Assert.Equal(7, Tutorial().tutItem); // the pallet stands: now fill it, a box at a time from the lander
		GameObject pallet = Find("pallete(Clone)");
		// Five trips end with six boxes, so the pallet holds one already when it is built.
		for (int i = 0; i < 5; i++)
			g.ClickWorld(Lander().transform.position, "rclick").Do("seconds 4").ClickWorld(pallet.transform.position, "rclick").Do("seconds 4");
		Assert.Equal(6, pallet.GetComponent<bld_pallete>().GetBoxes());
		Assert.Equal(9, Tutorial().tutItem);
		Assert.Equal("dot", Mark(g, "Basics: power"));

		LeaveToIt(g.Build("Solar Panel", Arrow()), 12);
		GameObject panel = Find("solarpanelfarm(Clone)");
		Assert.NotNull(panel);
		Assert.Equal(11, Tutorial().tutItem);
		PickAstronaut(g).Build("Hall", Arrow()).Do("seconds 8");
		GameObject hall = Find("hall1(Clone)");
		Assert.Equal(11, Tutorial().tutItem); // a hall, and a greenhouse to its right, its entrance turned (Tab) to the hall's door
		LeaveToIt(PickAstronaut(g).Build("Greenhouse", hall.transform.position + new Vector3(4, 0, 0), 2), 20);
		Assert.Equal(13, Tutorial().tutItem);
		LeaveToIt(PickAstronaut(g).Build("O2 Gen.", hall.transform.position - new Vector3(0, 0, 2), 1), 15); // the arrow up
		Assert.NotNull(Find("o2generator(Clone)"));
		Assert.Equal(13, Tutorial().tutItem); // the greenhouse's air waits for the hall's right door
		g.Select(hall).Click("\"Open Right\"").Do("seconds 30");
		Assert.Equal(15, Tutorial().tutItem);
		Assert.Contains("Press the button on the corner of the minimap to turn on resource mode.", g.Screen);

		g.Click("\"Resources\"").Do("frames 2");
		Assert.Equal(17, Tutorial().tutItem);
		LeaveToIt(PickAstronaut(g).Build("Water Tank", Arrow() + new Vector3(0.7f, 0, -0.8f)), 15); // beside the greenhouse
		Assert.Equal(19, Tutorial().tutItem);
		Assert.Equal("dot", Mark(g, "Basics: shelter"));
		LeaveToIt(PickAstronaut(g).Build("Solar Panel", panel.transform.position + new Vector3(2, 0, 0)), 15);
		// With two panels, resPowerAdd reads 12.
		Assert.Equal(12, UnitManager.resPowerAdd);
		LeaveToIt(PickAstronaut(g).Build("Habitat", hall.transform.position + new Vector3(-2, 0, 1), 1), 20);
		Assert.NotNull(Find("habitat2(Clone)"));
		Assert.Equal(19, Tutorial().tutItem); // its air waits for the hall's left door
		g.Select(hall).Click("\"Open Left\"").Do("seconds 30");
		Assert.Equal(21, Tutorial().tutItem);
		Assert.Equal("check", Mark(g, "Training complete!"));
		Assert.Contains("Astronaut training complete!", g.Screen);
		// The quoted title has gone, so the training window is closed while the completion text
		// shows.
		Assert.DoesNotContain("Astronaut Training\"", g.Screen);

		g.Click("\"Finish\"").Do("frames 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheTutorialKeepsTheColonyBeforeSol100()
	{
		using var g = Game.Mars("SetLevel 11", "Sols11 150");
		// Level 11 caps a saved 150 sols at 100.
		Assert.Equal(100, UnitManager.sols);
	}

	[Fact]
	public void OtherLevelsRemoveTheTutorial()
	{
		using var g = new Game("Mars", "SetLevel 1").Do("frames 1");
		Assert.DoesNotContain("Astronaut training checklist", g.Screen);
		// clip?.name, because the camera may have no clip on this level.
		Assert.NotEqual("tutorial", Camera.main.GetComponent<AudioSource>().clip?.name);
		// Unity destroys objects at the end of a frame, so the tutorial is still found until the
		// next one.
		g.Do("frames 1");
		Assert.Null(Tutorial());
	}
}
