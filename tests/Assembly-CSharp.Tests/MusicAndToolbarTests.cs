using UnityEngine;
using Xunit;
using static Colony;

public class MusicAndToolbarTests
{
	// Every 2 s the background music looks whether its track still plays; when it has ended, it plays one of its five.
	[Fact]
	public void TheMusicPlaysOneOfItsTracksAndAnotherWithinTwoSecondsOfItsEnd()
	{
		using var g = Game.Calm();
		soundBackground music = Find("Music").GetComponent<soundBackground>();
		AudioSource source = music.GetComponent<AudioSource>();
		AudioClip[] tracks = { music.music1, music.music2, music.music3, music.music4, music.music5 };
		// Clips are cut to 5 s so a track ends within the test.
		foreach (AudioClip t in tracks) t.length = 5;
		Assert.False(source.loop);
		// Nothing plays at first; the first check, 2 s in, starts a track.
		Assert.False(source.isPlaying);
		g.Do("seconds 2");
		Assert.True(source.isPlaying);
		// musicnum indexes the five tracks, so it must stay within 0-4.
		Assert.Same(tracks[music.musicnum], source.clip);
		int frames = 0;
		while (source.isPlaying && frames++ < 300) g.Do("frames 1"); // the 5 s track ends
		Assert.False(source.isPlaying);
		for (int quiet = 0; !source.isPlaying; quiet++)
		{
			// 100 frames stand for the 2 s between checks.
			Assert.True(quiet < 100, "no music for more than 2 s");
			g.Do("frames 1");
		}
		Assert.Same(tracks[music.musicnum], source.clip);
	}

	[Fact]
	public void TheOldToolbarSpawnsARoverAnAstronautAndACar()
	{
		using var g = Game.Calm();
		GUIHandler bar = Find("Toolbar").GetComponent<GUIHandler>();
		g.Click("\"Spawn New Rover\"").Click("\"Spawn New Rover\"").Click("\"Spawn Astronaut\"").Click("\"Spawn Car\"").Do("frames 2");
		Assert.Equal(bar.spawnLocation, Find("roverParent(Clone)").transform.position);
		GameObject[] rovers = GameObject.FindGameObjectsWithTag("rover"); // each numbers itself, as the car does
		// Rovers are numbered 1 and 2 in spawn order.
		Assert.Equal(new[] { 1, 2 }, new[] { rovers[0].GetComponent<genericUnit>().GetID(), rovers[1].GetComponent<genericUnit>().GetID() });
		g.Select(rovers[1]);
		Assert.Contains("\"Explore\"", g.Screen);
		Assert.Equal(bar.spawnLocation, Find("astronaut(Clone)").transform.position, new Approx(0.5f));
		GameObject car = Find("car(Clone)");
		Assert.Equal(bar.spawnLocationCar, car.transform.position);
		Assert.Equal(1, UnitManager.resPop);
		// The car takes the shared counter numRovers as its own ID.
		Assert.Equal(UnitManager.numRovers, car.GetComponent<CarMove>().GetID());
		g.Select(car);
		// uType 3 is what selecting the car sets, and CurrentUnit follows its ID.
		Assert.Equal(3, UnitManager.uType);
		Assert.Equal(car.GetComponent<CarMove>().GetID(), UnitManager.CurrentUnit);
		// A right click moves the selected car; it arrives within 0.1 of an offset about 6.4 units
		// away.
		g.ClickWorld(car.transform.position + new Vector3(5, 0, 4), "rclick").Do("seconds 3");
		Assert.Equal(bar.spawnLocationCar + new Vector3(5, 0, 4), car.transform.position, new Approx(0.1f));
	}

	// With an astronaut selected, the greenhouse, cryotank and rocket buttons hand mouseGrid its old placeObj codes 1-3:
	// the footprint follows the mouse and a click clones the template there (a tank, as the new ones, beside a hall).
	[Fact]
	public void TheOldToolbarPlacesAGreenhouseACryotankAndARocket()
	{
		using var g = Game.Landed("SetLevel 1", "weatherLevel1 99", "Launch_Astronaut1 1").Click("Astronaut (1)").Do("seconds 1");
		g.Select(Astronaut().gameObject);
		Assert.Equal(1, UnitManager.uType);
		Assert.Contains("\"Habitat\"", g.Screen); // the toolbar's buttons for an astronaut
		g.Click("\"Spawn Greenhouse\"").Do("frames 2");
		Assert.Equal(1, UnitManager.placeObj);
		g.ClickWorld(new Vector3(48, 0, 56)).Do("frames 1");
		// A click at 48 x 56 puts the template at 47 x 55, one cell down and left.
		Assert.Equal(new Vector3(48 - 1, 0, 56 - 1), Find("greenhouse(Clone)").transform.position); // the footprint's corner
		Assert.Equal(0, UnitManager.placeObj);
		// These cells are marked before placing, so the tank finds a hall beside it.
		levelGen.levelArr[67][55] = levelGen.levelArr[67][54] = 16; // a hall junction's cells beside the tank's place
		g.Click("\"Spawn Cryotank\"").Do("frames 2").ClickWorld(new Vector3(66, 0, 56)).Do("frames 1");
		// A click at 66 x 56 gives 65 x 55, raised to a height of 1.2.
		Assert.Equal(new Vector3(65, 1.2f, 55), Find("cryotank(Clone)").transform.position);
		g.Click("\"Spawn Rocket\"").Do("frames 2").ClickWorld(new Vector3(58, 0, 62)).Do("frames 1");
		// The rocket's corner is two cells down and left of the click: 58 x 62 becomes 56 x 60.
		Assert.Equal(new Vector3(56, 0, 60), Find("rocketParent(Clone)").transform.position);
		g.Select(Find("rocketParent(Clone)"));
		Assert.Contains("MARS TRANSPORT", g.Screen);
	}

	// Without an astronaut selected mouseGrid drops the toolbar's placement at once.
	[Fact]
	public void TheOldToolbarPlacesNothingWithoutAnAstronaut()
	{
		using var g = Game.Calm();
		g.Click("\"Spawn Greenhouse\"").Do("frames 2");
		Assert.Equal(0, UnitManager.placeObj);
		Assert.Contains("\"Aviary\"", g.Screen);
	}
}
