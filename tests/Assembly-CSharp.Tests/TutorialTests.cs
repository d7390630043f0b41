using System.Linq;
using UnityEngine;
using Xunit;
using static Colony;

public class TutorialTests
{
	static tutorial Tutorial() => Find("tutorial")?.GetComponent<tutorial>();

	// Level 11 after the tutorial's rocket launch: an astronaut and six crates wait in the lander.
	static readonly string[] Training = { "SetLevel 11", "Launch_Astronaut11 1", "Launch_Supplies11 6", "Reload 0" };

	// The checklist's row: what marks it (tutDot for the step at hand, tutCheck for a step done, nothing ahead).
	static string Mark(Game g, string row)
	{
		string[] lines = Host.Screen.ToArray();
		int i = System.Array.FindIndex(lines, l => l.Contains("\"" + row + "\""));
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
		Assert.Equal(1, Tutorial().tutItem);
		Assert.Contains("Astronaut training checklist", g.Screen);
		Assert.Equal("dot", Mark(g, "Complete landing"));
		Assert.Equal("", Mark(g, "Unload supplies"));
		Assert.Equal("tutorial", Camera.main.GetComponent<AudioSource>().clip.name);
		Assert.DoesNotContain("Astronaut Training", g.Screen);
		g.Do("seconds 4"); // two seconds after the colony has loaded, the training window
		Assert.Contains("Astronaut Training", g.Screen);
		Assert.Contains("Land a rocket in the area designated by the blue arrow.", g.Screen);
		Assert.Equal(new Vector3(64, 1, 49), Tutorial().arrow.transform.position, new Approx(0.001f));
		Assert.NotNull(Find("TutorialBlocker"));

		g.ClickWorld(new Vector3(60, 0, 45)).Do("frames 2"); // only where the arrow points
		Assert.Null(Find("landerParent(Clone)"));
		Assert.Equal(1, Tutorial().tutItem);
		Land(g);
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

	// Each step waits for its building (the clone that the astronaut's site turns into) and the state it asks for.
	[Fact]
	public void EachStepWaitsForItsBuildingAndFinishLeadsToTheMainMenu()
	{
		using var g = Game.Mars(Training).Do("seconds 4");
		Land(g);
		g.Select(Lander().gameObject).Click("Astronaut (1)").Do("frames 2");

		bld_pallete pallet = Add(Prefab(12), new Vector3(49, 0, 49)).GetComponent<bld_pallete>();
		g.Do("frames 2");
		Assert.Equal(7, Tutorial().tutItem); // the pallet stands: now fill it
		for (int i = 0; i < 5; i++) pallet.AddBox();
		g.Do("frames 2");
		Assert.Equal(7, Tutorial().tutItem);
		pallet.AddBox();
		g.Do("frames 2");
		Assert.Equal(9, Tutorial().tutItem);
		Assert.Equal("check", Mark(g, "Unload supplies"));
		Assert.Equal("dot", Mark(g, "Basics: power"));

		Add(Prefab(8), new Vector3(49, 0, 53));
		g.Do("frames 2");
		Assert.Equal(11, Tutorial().tutItem);
		Add(Prefab(15), new Vector3(51, 0, 46));
		g.Do("frames 2");
		Assert.Equal(11, Tutorial().tutItem); // a hall, and a greenhouse beside it
		bld_greenhouse1 greenhouse = Add(Prefab(14), new Vector3(54, 0, 46)).GetComponent<bld_greenhouse1>();
		g.Do("frames 2");
		Assert.Equal(13, Tutorial().tutItem);
		greenhouse.AddOxygen(39);
		g.Do("frames 2");
		Assert.Equal(13, Tutorial().tutItem); // its air must pass 39
		greenhouse.AddOxygen(1);
		g.Do("frames 2");
		Assert.Equal(15, Tutorial().tutItem);
		Assert.Contains("Press the button on the corner of the minimap to turn on resource mode.", g.Screen);

		g.Click("\"Resources\"").Do("frames 2");
		Assert.Equal(17, Tutorial().tutItem);
		Add(Prefab(22), new Vector3(58, 0, 44));
		g.Do("frames 2");
		Assert.Equal(19, Tutorial().tutItem);
		Assert.Equal("dot", Mark(g, "Basics: shelter"));
		bld_habitatHabitat habitat = Add(Prefab(13), new Vector3(48, 0, 46)).GetComponentInChildren<bld_habitatHabitat>();
		g.Do("frames 2");
		Assert.Equal(19, Tutorial().tutItem);
		habitat.AddOxygen(40);
		g.Do("frames 2");
		Assert.Equal(21, Tutorial().tutItem);
		Assert.Equal("check", Mark(g, "Training complete!"));
		Assert.Contains("Astronaut training complete!", g.Screen);
		Assert.DoesNotContain("Astronaut Training\"", g.Screen);

		g.Click("\"Finish\"").Do("frames 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheTutorialKeepsTheColonyBeforeSol100()
	{
		using var g = Game.Mars("SetLevel 11", "Sols11 150");
		Assert.Equal(100, UnitManager.sols);
	}

	[Fact]
	public void OtherLevelsRemoveTheTutorial()
	{
		using var g = new Game("Mars", "SetLevel 1").Do("frames 1");
		Assert.DoesNotContain("Astronaut training checklist", g.Screen);
		Assert.NotEqual("tutorial", Camera.main.GetComponent<AudioSource>().clip?.name);
		g.Do("frames 1");
		Assert.Null(Tutorial());
	}
}
