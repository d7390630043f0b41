using UnityEngine;
using Xunit;
using static Colony;

public class AchievementTests
{
	static PatchManager Patches() => Find("PatchManager").GetComponent<PatchManager>();

	[Fact]
	public void TheHundredthColonistBringsThePopulationPatchWithItsPopup()
	{
		using var g = Game.Landed("SetLevel 1", "Launch_Astronaut1 1", "patch_pop361 1"); // the colony had its population 36 patch at 36
		UnitManager.resPop = 99;
		g.Click("Astronaut (1)").Do("frames 2");
		Assert.Equal(100, UnitManager.resPop);
		Assert.Equal(5, GUIHandlerMars.exitmenu);
		Assert.Contains("Achievement", g.Screen);
		Assert.Contains("Population 100: a hundred people live in the colony!", g.Screen);
		Assert.Equal(1, PlayerPrefs.GetInt("patch_pop100" + "1"));
		Assert.Equal(1, PlayerPrefs.GetInt("patch_global_pop100"));
		Assert.Equal(1, GUIHandlerMars.patchglobal_pop100);
		Assert.Equal(1008, Camera.main.GetComponent<soundManager>().lastSound);
		g.Click("\"Close\"").Do("frames 1");
		Assert.DoesNotContain("Achievement", g.Screen);
	}

	// Population 36 goes to a colony of 36 that has lost no one; each patch comes once a level.
	[Fact]
	public void ThePopulation36PatchNeeds36ColonistsAndNoDeaths()
	{
		using (var g = Game.Landed("SetLevel 1", "Launch_Astronaut1 1"))
		{
			UnitManager.resPop = 34;
			g.Click("Astronaut (1)").Do("frames 2");
			Assert.Equal(0, PlayerPrefs.GetInt("patch_pop361"));
			Assert.Equal(0, GUIHandlerMars.exitmenu);
			UnitManager.resPop = 36;
			UnitManager.resDeaths = 1;
			Patches().CheckPopulation();
			Assert.Equal(0, PlayerPrefs.GetInt("patch_pop361"));
			UnitManager.resDeaths = 0;
			Patches().CheckPopulation();
			Assert.Equal(1, PlayerPrefs.GetInt("patch_pop361"));
			Assert.Equal(1, PlayerPrefs.GetInt("patch_global_pop36"));
			g.Do("frames 1");
			Assert.Contains("Population 36: the colony grows with no losses!", g.Screen);
			GUIHandlerMars.exitmenu = 0;
			Patches().CheckPopulation();
			Assert.Equal(0, GUIHandlerMars.exitmenu);
		}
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
		Assert.Equal(1, PlayerPrefs.GetInt("patch_research2"));
		Assert.Equal(1, PlayerPrefs.GetInt("patch_global_research"));
		g.Do("frames 1");
		Assert.Contains("Research: new farming and refining techniques!", g.Screen);
		Patches().CheckTerraform();
		Assert.Equal(0, PlayerPrefs.GetInt("patch_terraform2"));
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
