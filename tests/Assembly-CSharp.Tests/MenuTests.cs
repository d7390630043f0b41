using UnityEngine;
using Xunit;
using static Colony;

public class MenuTests
{
	[Fact]
	public void SplashLoadsTheMainMenuAfterOneSecond()
	{
		using var g = new Game("Splash");
		// At 0.9 s the splash is still up and at 1.1 s the menu is loaded, which brackets the
		// one-second delay.
		g.Do("seconds 0.9");
		Assert.Equal("Splash", Application.loadedLevelName);
		g.Do("seconds 0.2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void EditorSplashLoadsTheMapEditor()
	{
		using var g = new Game("SplashEditor");
		g.Do("seconds 1.1");
		Assert.Equal("MapEditor", Application.loadedLevelName);
	}

	// The large rocket raises the weight limit; the weather rocket's satellites sit in the list's last row, which the
	// mouse wheel over the list scrolls to.
	[Fact]
	public void RocketButtonsSetTheWeightLimitAndTheWheelReachesTheLastRow()
	{
		using var g = new Game("MainMenu", "allowColonists0 1", "numGeolab0 1");
		g.Do("frames 1");
		Assert.Contains("Max allowable weight: 7000 kg", g.Screen);
		g.Click("(butR2)").Do("frames 1");
		Assert.Contains("Max allowable weight: 22000 kg", g.Screen);
		g.Click("(butR3)").Do("frames 1", "click 250 140");
		Assert.Contains("Total weight: 6000 kg", g.Screen);
		for (int i = 0; i < 5; i++) g.Do("axis Mouse ScrollWheel -1");
		// Five notches of 40 would be 200, but the offset stops at 170, the end of the list.
		Assert.Contains("ScrollView [30,72 246x510] scrolled 0,170", g.Screen); // 40 a notch, down to the list's end
		g.Click("\"+\"").Do("frames 1");
		// One satellite adds 1000 kg, taking the total from 6000 to 7000.
		Assert.Contains("Total weight: 7000 kg", g.Screen);
		g.Click("Launch!");
		Assert.Equal(1, PlayerPrefs.GetInt("Launch_Satellite0"));
	}

	[Fact]
	public void LaunchOverTheWeightLimitDoesNothing()
	{
		using var g = new Game("MainMenu");
		// Two more on row 3 make 7200 kg, over the 7000 kg limit. Twelve seconds outlast a launch,
		// and still nothing loads or is written.
		g.Do("frames 1").Click("\"+\"", 3).Click("\"+\"", 3).Click("Launch!").Do("seconds 12");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("Launch_Forklift0"));
		Assert.Contains("Total weight: 7200 kg", g.Screen);
	}

	[Fact]
	public void LaunchWritesTheCargoLoadsMarsAfterTheLaunchAndThePlayerPlacesTheLanderWithIt()
	{
		using var g = new Game("MainMenu");
		g.Do("frames 1").Click("\"+\"", 0).Click("(lButRight)", 2).Click("Launch!");
		Assert.Equal(1, PlayerPrefs.GetInt("Launch_SmallRover0"));
		Assert.Equal(1, PlayerPrefs.GetInt("Launch_Supplies0"));
		g.Do("frames 2");
		// The rocket on launch1 takes pad 1.
		Assert.True(Find("launch1").GetComponent<launch_rocket>().pad == 1);
		// Nine seconds into the flight the menu is still loaded and the rocket is above the
		// ground; two seconds more load Mars.
		g.Do("seconds 9");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Find("launch1").transform.position.y > 0);
		g.Do("seconds 2");
		Assert.Equal("Mars", Application.loadedLevelName);
		// placeObj 10 is the same code the placed lander leaves in levelArr. It falls back to 0
		// once the lander is placed.
		Assert.Equal(10, UnitManager.placeObj);
		g.Do("frames 2", "click 640 400", "frames 2");
		Assert.Equal(new[] { 1, 0, 0, 1, 0, 0, 0, 0 }, Lander().GetInv());
		Assert.Equal(10, levelGen.levelArr[(int)Lander().transform.position.x][(int)Lander().transform.position.z]);
		Assert.Equal(0, UnitManager.placeObj);
	}

	[Fact]
	public void SkipLoadsMarsAtOnce()
	{
		using var g = new Game("MainMenu");
		g.Do("frames 1").Click("Launch!").Do("frames 2").Click("(skipButton)").Do("frames 1");
		Assert.Equal("Mars", Application.loadedLevelName);
	}

	[Fact]
	public void FirstLandingWithAnAstronautAsksToConfirm()
	{
		using var g = new Game("MainMenu");
		g.Do("frames 1").Click("\"+\"", 2).Click("Launch!").Do("frames 1");
		// The first launch with an astronaut writes nothing until the confirm window's Launch is
		// pressed.
		Assert.False(PlayerPrefs.HasKey("Launch_Astronaut0"));
		g.Click("\"Launch\"");
		Assert.Equal(1, PlayerPrefs.GetInt("Launch_Astronaut0"));
	}
}
