using System.Linq;
using UnityEngine;
using Xunit;

public class MusicAndToolbarTests
{
	static Game Colony()
	{
		var g = new Game("Mars", "SetLevel 1", "weatherLevel1 99");
		Random.InitState(1);
		return g.Do("frames 2");
	}

	// Every 2 s the background music looks whether its track still plays; when it has ended, it plays one of its five.
	[Fact]
	public void TheMusicPlaysOneOfItsTracksAfterAnother()
	{
		using var g = Colony();
		soundBackground music = GameObject.Find("Music").GetComponent<soundBackground>();
		AudioSource source = music.GetComponent<AudioSource>();
		AudioClip[] tracks = { music.music1, music.music2, music.music3, music.music4, music.music5 };
		foreach (AudioClip t in tracks) t.length = 5;
		Assert.False(source.loop);
		Assert.False(source.isPlaying);
		g.Do("seconds 2");
		Assert.True(source.isPlaying);
		Assert.Same(tracks[music.musicnum], source.clip);
		var played = new System.Collections.Generic.HashSet<AudioClip> { source.clip };
		int starts = 1, quiet = 0;
		for (int i = 0; i < 3000; i++) // a minute
		{
			bool was = source.isPlaying;
			g.Do("frames 1");
			if (!was && source.isPlaying) { starts++; played.Add(source.clip); Assert.Same(tracks[music.musicnum], source.clip); }
			quiet = source.isPlaying ? 0 : quiet + 1;
			Assert.True(quiet <= 100, "no music for more than 2 s"); // the next track within 2 s
		}
		Assert.InRange(starts, 9, 12); // 5 s a track and up to 2 s between
		Assert.Equal(5, played.Count);
	}

	[Fact]
	public void TheOldToolbarSpawnsARoverAnAstronautAndACar()
	{
		using var g = Colony();
		GUIHandler bar = GameObject.Find("Toolbar").GetComponent<GUIHandler>();
		g.Click("\"Spawn New Rover\"").Click("\"Spawn Astronaut\"").Click("\"Spawn Car\"").Do("frames 2");
		Assert.Equal(bar.spawnLocation, GameObject.Find("roverParent(Clone)").transform.position);
		Assert.Equal(bar.spawnLocation, GameObject.Find("astronaut(Clone)").transform.position, new Approx(0.5f));
		GameObject car = GameObject.Find("car(Clone)");
		Assert.Equal(bar.spawnLocationCar, car.transform.position);
		Assert.Equal(1, UnitManager.resPop);
		g.ClickWorld(car.transform.position + Vector3.up * 0.5f).Do("frames 1");
		Assert.Equal(3, UnitManager.uType);
		g.ClickWorld(car.transform.position + new Vector3(5, 0, 4), "rclick").Do("seconds 3");
		Assert.Equal(bar.spawnLocationCar + new Vector3(5, 0, 4), car.transform.position, new Approx(0.6f));
	}

	// With an astronaut selected, the greenhouse, cryotank and rocket buttons hand mouseGrid its old placeObj codes 1-3:
	// the footprint follows the mouse and a click clones the template there (a tank, as the new ones, beside a hall).
	[Fact]
	public void TheOldToolbarPlacesAGreenhouseACryotankAndARocket()
	{
		var g = new Game("Mars", "SetLevel 1", "weatherLevel1 99", "Launch_Astronaut1 1", "Reload 0");
		using (g)
		{
			Random.InitState(1);
			g.Do("frames 2", "click 640 400", "frames 5");
			g.ClickWorld(GameObject.Find("landerParent(Clone)").transform.position + Vector3.up).Do("frames 1").Click("Astronaut (1)").Do("seconds 1");
			g.ClickWorld(GameObject.Find("astronaut(Clone)").transform.position + Vector3.up * 0.5f).Do("frames 1");
			Assert.Equal(1, UnitManager.uType);
			Assert.Contains("\"Habitat\"", g.Screen); // the toolbar's buttons for an astronaut
			g.Click("\"Spawn Greenhouse\"").Do("frames 2");
			Assert.Equal(1, UnitManager.placeObj);
			g.ClickWorld(new Vector3(48, 0, 56)).Do("frames 1");
			Assert.Equal(new Vector3(48 - 1, 0, 56 - 1), GameObject.Find("greenhouse(Clone)").transform.position); // the footprint's corner
			Assert.Equal(0, UnitManager.placeObj);
			levelGen.levelArr[67][55] = levelGen.levelArr[67][54] = 16; // a hall junction's cells beside the tank's place
			g.Click("\"Spawn Cryotank\"").Do("frames 2").ClickWorld(new Vector3(66, 0, 56)).Do("frames 1");
			Assert.Equal(new Vector3(65, 1.2f, 55), GameObject.Find("cryotank(Clone)").transform.position);
			g.Click("\"Spawn Rocket\"").Do("frames 2").ClickWorld(new Vector3(58, 0, 62)).Do("frames 1");
			Assert.Equal(new Vector3(56, 0, 60), GameObject.Find("rocketParent(Clone)").transform.position);
			g.ClickWorld(new Vector3(56, 3, 60)).Do("frames 1");
			Assert.Contains("MARS TRANSPORT", g.Screen);
		}
	}

	// Without an astronaut selected mouseGrid drops the toolbar's placement at once.
	[Fact]
	public void TheOldToolbarPlacesNothingWithoutAnAstronaut()
	{
		using var g = Colony();
		g.Click("\"Spawn Greenhouse\"").Do("frames 2");
		Assert.Equal(0, UnitManager.placeObj);
		Assert.Contains("\"Aviary\"", g.Screen);
	}
}
