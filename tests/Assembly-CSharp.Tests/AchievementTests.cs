/*
 * Checks the colony's achievement patches: each test starts a game through Game, sets UnitManager
 * counters directly, then calls a PatchManager check or plays frames, and reads what came of it.
 * The results read are the PlayerPrefs keys (patch name plus level number, and a global key),
 * GUIHandlerMars.exitmenu for the popup, and the screen text.
 */
using UnityEngine;
using Xunit;
using static Colony;

public class AchievementTests
{
	/// <summary>
	/// Looks the PatchManager up on each call, so every check runs on the game the current test
	/// started.
	/// </summary>
	static PatchManager Patches() => Find("PatchManager").GetComponent<PatchManager>();

	// Population 36 goes to a colony of 36 that has lost no one, population 100 to a hundred; each patch comes once a level.
	[Fact]
	public void PopulationPatchesComeWithTheirPopupsOnceALevel()
	{
		using var g = Game.Landed("SetLevel 1", "Launch_Astronaut1 1");
		UnitManager.resPop = 36;
		UnitManager.resDeaths = 1;
		Patches().CheckPopulation();
		// With one death, a population of 36 at level 1 earns nothing: no key and no popup.
		Assert.Equal(0, PlayerPrefs.GetInt("patch_pop361"));
		Assert.Equal(0, GUIHandlerMars.exitmenu);
		UnitManager.resPop = 35;
		UnitManager.resDeaths = 0;
		// The click and two frames take resPop from 35 to 36, and the game awards the patch by
		// itself, with no CheckPopulation call.
		g.Click("Astronaut (1)").Do("frames 2"); // the 36th colonist
		Assert.Equal(36, UnitManager.resPop);
		Assert.Equal(6, GUIHandlerMars.exitmenu);
		Assert.Equal(1, PlayerPrefs.GetInt("patch_pop361"));
		Assert.Equal(1, PlayerPrefs.GetInt("patch_global_pop36"));
		Assert.Contains("Achievement", g.Screen);
		Assert.Contains("Population 36: the colony grows with no losses!", g.Screen);
		Assert.Equal("achievement", Camera.main.GetComponent<AudioSource>().clip.name);
		g.Click("\"Close\"").Do("frames 1");
		Assert.DoesNotContain("Achievement", g.Screen);
		// A second check at the same level opens no popup again, so exitmenu stays 0.
		Patches().CheckPopulation();
		Assert.Equal(0, GUIHandlerMars.exitmenu);
		// At 100 the hundred patch comes with its own popup value and sets the global flag in
		// GUIHandlerMars as well as in PlayerPrefs.
		UnitManager.resPop = 100;
		Patches().CheckPopulation();
		Assert.Equal(5, GUIHandlerMars.exitmenu);
		Assert.Equal(1, PlayerPrefs.GetInt("patch_pop100" + "1"));
		Assert.Equal(1, PlayerPrefs.GetInt("patch_global_pop100"));
		Assert.Equal(1, GUIHandlerMars.patchglobal_pop100);
		g.Do("frames 1");
		Assert.Contains("Population 100: a hundred people live in the colony!", g.Screen);
	}

	[Fact]
	public void ResearchTerraformAndMonumentPatches()
	{
		using var g = Game.Mars("SetLevel 2");
		UnitManager.techRefinery = 1; UnitManager.techArmor = 1; UnitManager.techFarm = 3;
		Patches().CheckResearch();
		Assert.Equal(0, PlayerPrefs.GetInt("patch_research2")); // refinery and armor: more than 2 together
		UnitManager.techArmor = 2;
		Patches().CheckResearch();
		// With armor at 2 alongside the refinery, the level-2 key and the global research key are
		// both set.
		Assert.Equal(1, PlayerPrefs.GetInt("patch_research2"));
		Assert.Equal(1, PlayerPrefs.GetInt("patch_global_research"));
		g.Do("frames 1");
		Assert.Contains("Research: new farming and refining techniques!", g.Screen);
		Patches().CheckTerraform();
		Assert.Equal(0, PlayerPrefs.GetInt("patch_terraform2"));
		// One terraformer is enough for the level-2 terraform patch that was refused at zero.
		UnitManager.numTerraform = 1;
		Patches().CheckTerraform();
		Assert.Equal(1, PlayerPrefs.GetInt("patch_terraform2"));
		Patches().CheckMonument();
		Assert.Equal(1, PlayerPrefs.GetInt("patch_monument2"));
		Assert.Equal(1, PlayerPrefs.GetInt("patch_global_monument")); // what unlocks the colonist rocket
	}

	// A level played with the weather off (weatherLevel 99) earns no patches.
	[Fact]
	public void NoPatchesWithTheWeatherOff()
	{
		using var g = Game.Landed("SetLevel 1", "weatherLevel1 99", "Launch_Astronaut1 1");
		UnitManager.resPop = 99;
		// Crossing 100 by a real arrival still gives no popup and no key when the weather is off.
		g.Click("Astronaut (1)").Do("frames 2");
		Assert.Equal(0, GUIHandlerMars.exitmenu);
		Assert.Equal(0, PlayerPrefs.GetInt("patch_pop1001"));
		UnitManager.numTerraform = 1;
		Patches().CheckTerraform();
		Patches().CheckMonument();
		Assert.Equal(0, PlayerPrefs.GetInt("patch_terraform1"));
		Assert.Equal(0, PlayerPrefs.GetInt("patch_monument1"));
	}
}
