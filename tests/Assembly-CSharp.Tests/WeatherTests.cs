/*
 * Runs the weather system in scripted colonies and checks the scheduler's draws, radar warnings
 * and rings, dust devils, dust storms, solar flares and the effects' materials. Random outcomes
 * are fixed by Seed, which finds a seed whose next draws match what a test needs and then resets
 * Random so the weather script makes those same draws. For that reason each test seeds just before
 * the frame in which the script draws. GoGo starts a chosen event directly. Storms and flares are
 * traced through their PlayerPrefs end-sol keys, their deadSol and lastSol fields and
 * UnitManager.badWeather, which reads 1 while bad weather lasts, 2 as it ends and 0 when clear.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Colony;
using Random = UnityEngine.Random;

public class WeatherTests
{
	static weather Weather() => Find("weather").GetComponent<weather>();

	// Seeds Random with the first seed whose next draws pass the test, so that the draws a script makes next are those.
	static void Seed(Func<bool> draws)
	{
		// The search has no bound: it returns at the first seed from 0 up whose draws pass, so a
		// predicate that no seed satisfies never returns.
		for (int s = 0; ; s++)
		{
			Random.InitState(s);
			// The predicate itself uses up draws, so the state is set to the same seed again
			// before returning; the game's next draws then repeat them from the start.
			if (draws()) { Random.InitState(s); return; }
		}
	}

	/// <summary>
	/// Unity makes a destroyed object compare equal to null with ==, so this catches units the
	/// weather destroyed.
	/// </summary>
	static bool Gone(GameObject g) => g == null;

	[Fact]
	public void TheSchedulerTurnsTheWeatherEveryWeatherLevelSeconds()
	{
		using var g = Game.Mars("SetLevel 1", "weatherLevel1 5");
		Assert.Equal(5, Weather().freq);
		// Just short of the first draw, which falls at 5 s.
		g.Do("seconds 4.9");
		Assert.Null(Find("dust(Clone)"));
		Seed(() => Random.Range(0, 18) == 0); // a quiet draw: dust blows over the map for 30 s
		g.Do("seconds 0.2");
		GameObject dust = Find("dust(Clone)");
		Assert.NotNull(dust);
		// Dust floats at height 4 and does not count as bad weather.
		Assert.Equal(4, dust.transform.position.y);
		Assert.Equal(0, UnitManager.badWeather);
		g.Do("seconds 4.7");
		// At 4.9 + 0.2 + 4.7 = 9.8 s, just before the second draw at 10 s.
		Seed(() => Random.Range(0, 18) == 2); // the next draw, 5 s later: a meteor shower
		g.Do("seconds 0.2");
		Assert.Contains("Weather Report: Meteorite shower imminent!", g.Screen);
		Assert.Equal(1, UnitManager.badWeather);
		Assert.Equal(40, Find("meteor(Clone)").transform.position.y); // no radar: no lead time
		Weather().freq = 99; // no more draws
		g.Do("seconds 20");
		// Twenty seconds into the shower its state is 2, ending.
		Assert.Equal(2, UnitManager.badWeather);
		g.Do("seconds 10");
		// At 40 s the shower has cleared, and the dust from 5 s has also run out its 30 s.
		Assert.Equal(0, UnitManager.badWeather);
		Assert.Null(Find("dust(Clone)"));
	}

	[Fact]
	public void WeatherLevel99TurnsTheRandomWeatherOffAndNoKeyMeans100Seconds()
	{
		using (var g = Game.Calm())
		{
			// At time scale 10 each 2 s step is 20 s of game time, so six steps make 120 s and any
			// event drawn would still be showing at a check.
			Time.timeScale = 10;
			for (int i = 0; i < 6; i++) // 120 s; dust and dust devils last 30 s, bad weather 30 s or more
			{
				g.Do("seconds 2");
				Assert.Null(Find("dust(Clone)"));
				Assert.Null(Find("tornado(Clone)"));
				Assert.Null(Find("warning(Clone)"));
				Assert.Equal(0, UnitManager.badWeather);
			}
		}
		using (var g = Game.Mars("SetLevel 1"))
			Assert.Equal(100, Weather().freq);
	}

	[Fact]
	public void StormsAndFlaresWaitForSol100AndSpareTheTutorialAndLevels3And5()
	{
		using (var g = Game.Mars("SetLevel 1", "weatherLevel1 2", "Sols1 50"))
		{
			// Just short of the draw at 2 s.
			g.Do("seconds 1.9");
			// A draw of 4 and then 1 would pick a dust storm.
			Seed(() => Random.Range(0, 18) == 4 && Random.Range(0, 4) == 1);
			g.Do("seconds 0.2");
			Assert.Equal(0, PlayerPrefs.GetInt("DustStormLarge1")); // sol 52: too early; the draw gives dust instead
			Assert.NotNull(Find("dust(Clone)"));
		}
		using (var g = Game.Mars("SetLevel 1", "weatherLevel1 2", "Sols1 150"))
		{
			g.Do("seconds 1.9");
			// A draw of 4 and then 2 picks a flare, and the third draw, 30, sets its length.
			Seed(() => Random.Range(0, 18) == 4 && Random.Range(0, 4) == 2 && Random.Range(16, 50) == 30);
			g.Do("seconds 0.2");
			// The end key is the sol at the draw, 152 here just as it was 52 in the first colony,
			// plus the drawn 30.
			Assert.Equal(152 + 30, PlayerPrefs.GetInt("SolarFlare1"));
			Assert.Contains("Weather Report: Increased solar activity!", g.Screen);
			Assert.NotNull(Find("solarFlare(Clone)"));
		}
		using (var g = Game.Mars("SetLevel 11", "weatherLevel11 2"))
		{
			g.Do("seconds 1.9");
			Seed(() => Random.Range(0, 18) == 3); // no dust devil in the tutorial
			g.Do("seconds 0.2");
			Assert.Equal(0, UnitManager.badWeather);
			Assert.NotNull(Find("dust(Clone)"));
		}
	}

	[Fact]
	public void RadarGivesTenSecondsOfWarningPerRadarWithACountdownOnTheRing()
	{
		using var g = Game.Calm();
		UnitManager.numRadar = 2;
		// Two radars make 20 s of warning, and the countdown starts at "20".
		Weather().GoGo(2); // a dust devil in front of the camera (x 58, z 35 + 8)
		g.Do("frames 1");
		Assert.Contains("Weather Report: Dust devil imminent!", g.Screen);
		Assert.Contains("Dust devils can destroy most structures", g.Screen);
		GameObject warning = Find("warning(Clone)");
		Assert.Equal(new Vector3(58, 0.2f, 43), warning.transform.position);
		Vector3 ring = Camera.main.WorldToScreenPoint(warning.transform.position);
		Vector2 label = Countdown(g.Screen, "20");
		Assert.Equal(ring.x - 12, label.x, 1);
		// The label sits 12 px up and left of the ring's screen point; GUI y runs from the top,
		// hence Screen.height - ring.y.
		Assert.Equal(Screen.height - ring.y - 12, label.y, 1);
		g.Do("seconds 9");
		// 9 s later the countdown reads 11.
		Countdown(g.Screen, "11");
		g.Do("seconds 10.8");
		// At 19.8 s the devil has not arrived; by 20.2 s the ring is gone and the devil stands at
		// its spot.
		Assert.Null(Find("tornado(Clone)"));
		g.Do("seconds 0.4");
		Assert.True(Gone(warning));
		Assert.Equal(new Vector3(58, 0.5f, 43), Find("tornado(Clone)").transform.position, new Approx(1));
		Assert.Equal(1, UnitManager.badWeather);
		Time.timeScale = 5;
		// At time scale 5, 6 s is 30 s of game time.
		g.Do("seconds 6"); // 30 s
		Assert.Equal(2, UnitManager.badWeather);
		Assert.Null(Find("tornado(Clone)")); // it blows out after 30 s
		g.Do("seconds 2");
		Assert.Equal(0, UnitManager.badWeather);
	}

	// The countdown's label with that number: where it shows.
	static Vector2 Countdown(string screen, string number)
	{
		// Matches a 40 x 40 label whose text is the number, with or without the "Weather incoming:
		// " prefix, and captures its x and y, which may be negative or decimal.
		Match m = Regex.Match(screen, @"Label \[([-\d.]+),([-\d.]+) 40x40\] ""(Weather incoming: )?" + number + @"""");
		Assert.True(m.Success, "no countdown " + number + " on the screen:\n" + screen);
		// Parsed with the invariant culture, so the dot reads as a decimal point on any machine.
		return new Vector2(float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
	}

	[Fact]
	public void TheRadarRingSpinsGrowsAndPulses()
	{
		using var g = Game.Calm();
		UnitManager.numRadar = 1;
		Weather().GoGo(1);
		g.Do("frames 1");
		GameObject ring = Find("warning(Clone)/ring");
		Material m = ring.GetComponent<Renderer>().material;
		g.Do("seconds 1");
		Assert.InRange(ring.transform.localScale.x, 0.58f, 0.63f); // from 0.1, 0.5 a second
		Assert.Equal(1, m.color.a);
		float turned = ring.transform.eulerAngles.y;
		g.Do("frames 1");
		// 6 degrees in one frame at 300 degrees a second is a 0.02 s frame; adding 360 before the
		// modulo handles a turn past 0.
		Assert.Equal(6, (ring.transform.eulerAngles.y - turned + 360) % 360, 1); // 300 degrees a second
		g.Do("seconds 1");
		Assert.True(ring.transform.localScale.x > 0.8f && m.color.a < 0.5f); // past 0.8 it fades
		g.Do("seconds 0.5");
		Assert.True(ring.transform.localScale.x < 0.3f && m.color.a == 1); // faded out, it starts again small
	}

	[Fact]
	public void ADustDevilKillsTheUnitsItMeets()
	{
		// weatherLevel1 99 turns off the random draws, so only the devils made below strike.
		using var g = Game.Landed("SetLevel 1", "weatherLevel1 99", "Launch_Astronaut1 1");
		g.Click("Astronaut (1)").Do("seconds 2");
		GameObject astronaut = Find("astronaut(Clone)");
		GameObject lander = Find("landerParent(Clone)");
		Assert.Equal(1, UnitManager.resPop);
		UnityEngine.Object.Instantiate(Weather().tornado, astronaut.transform.position, Quaternion.identity);
		g.Do("frames 2");
		Assert.True(Gone(astronaut)); // an astronaut dies (Kill 501)
		Assert.Equal(0, UnitManager.resPop);
		Assert.Equal(1, UnitManager.resDeaths);
		Assert.Contains("A dust devil wreaks havoc in the colony!", g.Screen);
		UnityEngine.Object.Instantiate(Weather().tornado, lander.transform.position, Quaternion.identity);
		g.Do("frames 2");
		Assert.True(Gone(lander)); // any other unit is wrecked (Kill 0)
		// The wrecked lander adds no death to the count.
		Assert.Equal(1, UnitManager.resDeaths);
		GameObject panel = Place(8, new Vector3(66, 0, 46));
		g.Do("frames 2");
		UnityEngine.Object.Instantiate(Weather().tornado, panel.transform.position, Quaternion.identity);
		g.Do("frames 2");
		Assert.Equal((0, 0), (UnitManager.numSolar, UnitManager.resPowerAdd)); // a wrecked panel takes its count and its power
	}

	// Halls and habitats stand a dust devil by the colony's armor research: they fall when its roll (0..399)
	// passes the armor's mark (none 0, then 370, 385, 395, 395, 396, 397, 398, and 399 from level 8 on). One roll for
	// each level of armor, beside its mark.
	[Fact]
	public void HallsStandADustDevilByTheArmorResearch()
	{
		using var g = Game.Calm();
		g.Do("seconds 3");
		int spot = 0;
		bool Falls(int armor, int roll)
		{
			UnitManager.techArmor = armor;
			spot++;
			// Each hall gets a fresh spot on a grid of 6 m steps, 12 to a row, so one trial's
			// wreck or devil does not touch the next hall.
			Vector3 at = new Vector3(10 + 6 * (spot % 12), 0, 10 + 6 * (spot / 12));
			GameObject hall = Add(Prefab(15), at);
			g.Do("frames 1");
			Seed(() => { Random.Range(0, 1000); Random.Range(0, 1000); return Random.Range(0, 400) == roll; }); // the devil's meander, then its roll
			GameObject devil = (GameObject)UnityEngine.Object.Instantiate(Weather().tornado, at + new Vector3(0, 0.5f, 0), Quaternion.identity);
			g.Do("frames 2");
			// The devil is removed before the check, so it cannot strike the hall again.
			UnityEngine.Object.Destroy(devil);
			g.Do("frames 1");
			return Gone(hall);
		}
		// The rolls are chosen just past a mark, where the hall falls, or right on it, where it
		// stands: 371 passes 370, 385 does not pass 385, 396 passes 395, 395 does not.
		Assert.True(Falls(0, 1));
		Assert.True(Falls(1, 371));
		Assert.False(Falls(2, 385));
		Assert.True(Falls(3, 396));
		Assert.False(Falls(4, 395));
		Assert.True(Falls(5, 397));
		Assert.False(Falls(6, 397));
		Assert.True(Falls(7, 399));
		Assert.False(Falls(8, 399));
	}

	[Fact]
	public void ADustStormDimsOneSolarPanelASolAndGivesThePowerBackWhenItEnds()
	{
		using var g = Game.Calm();
		g.Do("seconds 3");
		UnitManager.numSolar = 3;
		UnitManager.resPowerAdd = 10;
		Weather().GoGo(3);
		g.Do("frames 1");
		Assert.Contains("Weather Report: Dust storm imminent!", g.Screen);
		Assert.Contains("Solar panel output reduced.", g.Screen);
		int end = PlayerPrefs.GetInt("DustStormLarge1");
		// The storm's end sol is drawn between 20 and 119 sols from now.
		Assert.InRange(end, UnitManager.sols + 20, UnitManager.sols + 119);
		dustStormLarge storm = Find("dustLarge(Clone)").GetComponentInChildren<dustStormLarge>();
		g.Do("seconds 5");
		Assert.Equal(end, storm.deadSol);
		Assert.Equal(6, UnitManager.resPowerSub); // 2 for each of the three panels, one more each sol
		// 10 added less 6 taken away shows as Power 4.
		Assert.Contains("Power 4 ", g.Screen);
		UnitManager.numSolar = 1; // two panels lost in the storm: their dimming goes with them, one a sol
		g.Do("seconds 1");
		Assert.Equal(4, UnitManager.resPowerSub);
		g.Do("seconds 1");
		Assert.Equal(2, UnitManager.resPowerSub);
		g.Do("seconds 2");
		// The one remaining panel keeps its 2 for as long as the storm lasts.
		Assert.Equal(2, UnitManager.resPowerSub);
		// Setting the end to the current sol ends the storm on its next check.
		storm.deadSol = UnitManager.sols;
		g.Do("seconds 1.1");
		Assert.Contains("Weather report: Exiting dust storm", g.Screen);
		Assert.Equal(0, UnitManager.resPowerSub);
		Assert.Equal(0, PlayerPrefs.GetInt("DustStormLarge1"));
		// At its end the storm gives back all dimmed power, clears its key and sets state 2.
		Assert.Equal(2, UnitManager.badWeather);
		g.Do("seconds 10");
		Assert.Null(Find("dustLarge(Clone)"));
		Assert.Equal(0, UnitManager.badWeather);
	}

	[Fact]
	public void ADustStormKillsAFarmsCropOrBreaksARadarNowAndThen()
	{
		using var g = Game.Calm();
		g.Do("seconds 3");
		UnitManager.numRadar = 1;
		Weather().GoGo(3);
		// 10.1 s into the storm, before the farm and radar are added.
		g.Do("seconds 10.1");
		GameObject farm = Add(Prefab(33), new Vector3(30, 0, 30));
		GameObject radar = Add(Prefab(39), new Vector3(40, 0, 30));
		g.Do("frames 1");
		farm.GetComponentInChildren<bld_farm>().SetStrain(0);
		dustStormLarge storm = Find("dustLarge(Clone)").GetComponentInChildren<dustStormLarge>();
		storm.lastSol = -1; // a new sol for the storm now
		// A draw of 3 out of 50 strikes the farm, whose strain becomes -1.
		Seed(() => Random.Range(0, 50) == 3);
		g.Do("frames 2");
		Assert.Equal(-1, farm.GetComponentInChildren<bld_farm>().strain);
		Assert.Contains("Dust has contaminated our crops!", g.Screen);
		Assert.Contains("Increased dust levels during the storm have destroyed part of the colony.", g.Screen);
		storm.lastSol = -1;
		Seed(() => Random.Range(0, 50) == 4 && Random.Range(0, 2) == 1); // the radar, not the template
		g.Do("frames 2");
		Assert.Equal("broken", radar.tag);
		Assert.Equal(1, UnitManager.numRadar); // the built radar counted itself and broke; the 1 set above stays
		Assert.Contains("Radar offline due to dust damage!", g.Screen);
		storm.lastSol = -1;
		Seed(() => Random.Range(0, 50) == 0); // most sols nothing breaks
		g.Do("frames 1");
		// Nothing breaks, so the news text stays the radar message from the sol before.
		Assert.Equal("Radar offline due to dust damage!", GUIHandlerMars.newsText);
	}

	[Fact]
	public void ASolarFlareCrashesAMovingVehicleAndEnds()
	{
		using var g = Game.Landed("SetLevel 1", "weatherLevel1 99", "Launch_SmallRover1 1");
		g.Click("Rover (1)").Do("frames 2");
		GameObject rover = Find("roverParent(Clone)");
		Weather().GoGo(4);
		g.Do("frames 1");
		Assert.Contains("Weather Report: Increased solar activity!", g.Screen);
		Assert.Contains("Stop all motorized units during high solar activity.", g.Screen);
		int end = PlayerPrefs.GetInt("SolarFlare1");
		// The flare's end sol is drawn between 16 and 59 sols from now.
		Assert.InRange(end, UnitManager.sols + 16, UnitManager.sols + 59);
		solarFlare flare = Find("solarFlare(Clone)").GetComponent<solarFlare>();
		g.Do("seconds 5");
		// The lamp's intensity is |sin((time - start) / 20) * 2|.
		Assert.Equal(Mathf.Abs(Mathf.Sin((Time.time - flare.startTime) / 20) * 2), flare.Lamp.intensity, 3); // the light pulses
		flare.lastSol = -1;
		Seed(() => Random.Range(0, 20) == 1); // a rover's sol, but it stands still
		g.Do("frames 1");
		Assert.False(Gone(rover));
		g.Select(rover).Click("\"Explore\"");
		// The rover is driving now, so the same draw as before crashes it.
		g.ClickWorld(rover.transform.position + new Vector3(15, 0, 10)).Do("seconds 1");
		flare.lastSol = -1;
		Seed(() => Random.Range(0, 20) == 1);
		g.Do("frames 2");
		Assert.True(Gone(rover));
		Assert.Contains("A rover has become corrupted and has crashed!", g.Screen);
		// An end sol one before now ends the flare within the next frames.
		flare.deadSol = UnitManager.sols - 1;
		g.Do("frames 2");
		Assert.Contains("Weather report: Exiting solar event", g.Screen);
		Assert.Equal(0, PlayerPrefs.GetInt("SolarFlare1"));
		Assert.Equal(2, UnitManager.badWeather);
		g.Do("seconds 2.5");
		Assert.True(flare.Lamp.intensity <= 0.1f); // the light fades out
		g.Do("seconds 8");
		Assert.Null(Find("solarFlare(Clone)"));
		Assert.Equal(0, UnitManager.badWeather);
	}

	[Fact]
	public void ASavedStormAndFlareGoOnWhenTheColonyLoads()
	{
		using var g = Game.Calm("Sols1 150", "DustStormLarge1 200", "SolarFlare1 170");
		// A saved storm is rebuilt at 50, 14, 50 with its saved end sol, and the flare with its
		// own.
		Assert.Equal(new Vector3(50, 14, 50), Find("dustLarge(Clone)").transform.position);
		Assert.Equal(200, Find("dustLarge(Clone)").GetComponentInChildren<dustStormLarge>().deadSol);
		Assert.Equal(170, Find("solarFlare(Clone)").GetComponent<solarFlare>().deadSol);
		// Loading either one sets state 1, not the 2 of an ending event.
		Assert.Equal(1, UnitManager.badWeather);
	}

	[Fact]
	public void TheWeatherEffectsScrollAndTintTheirPlanes()
	{
		using var g = Game.Calm();
		Weather().GoGo(4);
		GameObject dust = (GameObject)UnityEngine.Object.Instantiate(Weather().dust, new Vector3(30, 4, 30), Quaternion.identity);
		g.Do("frames 1");
		// the ambient dust shows as the camera rises: alpha (height - 20) / 30, between 0 and 1
		Material haze = dust.transform.Find("plane").GetComponent<Renderer>().material;
		// For example, at camera height 35 the alpha is (35 - 20) / 30 = 0.5.
		Assert.Equal((Camera.main.transform.position.y - 20) / 30, haze.color.a, 3);
		g.Do("axis Mouse ScrollWheel -1", "axis Mouse ScrollWheel -1", "axis Mouse ScrollWheel -1", "axis Mouse ScrollWheel -1", "axis Mouse ScrollWheel -1",
			"axis Mouse ScrollWheel -1", "axis Mouse ScrollWheel -1", "axis Mouse ScrollWheel -1", "seconds 5");
		// Eight scroll-downs zoom out above 50, where (50 - 20) / 30 reaches 1 and the alpha holds
		// there.
		Assert.True(Camera.main.transform.position.y > 50);
		Assert.Equal(1, haze.color.a);
		// the sky's plane is clear and drifts
		Material sky = Find("environment/plane").GetComponent<Renderer>().material;
		Assert.Equal(0, sky.color.a);
		// The sky drifts -0.006 texture units a second in x.
		Assert.Equal(-0.006f * Time.time, sky.mainTextureOffset.x, 3);
		// the solar flare's glow scrolls both ways
		solarFlareFlare glow = Find("solarFlare(Clone)").GetComponentInChildren<solarFlareFlare>();
		Vector2 o = glow.plane.GetComponent<Renderer>().material.mainTextureOffset;
		g.Do("seconds 1");
		Vector2 n = glow.plane.GetComponent<Renderer>().material.mainTextureOffset;
		// In one second the glow's offset moves by -speed in x and -speed2 in y.
		Assert.Equal(-glow.speed, n.x - o.x, 3);
		Assert.Equal(-glow.speed2, n.y - o.y, 3);
		// the dust storm's plane fades in to 0.95 as it scrolls
		Weather().GoGo(3);
		g.Do("seconds 5");
		Material storm = Find("dustLarge(Clone)/storm/plane").GetComponent<Renderer>().material;
		// 5 s at 0.1 a second puts the storm plane's alpha near 0.5.
		Assert.InRange(storm.color.a, 0.45f, 0.55f); // 0.1 a second
		g.Do("seconds 6");
		// After 11 s the alpha has stopped at its 0.95 cap.
		Assert.True(storm.color.a >= 0.95f);
		Assert.True(storm.mainTextureOffset.x < 0);
	}

	[Fact]
	public void ThePlanetsCloudsTurnTheStarsTwinkleAndItsLookFollowsTheTerraforming()
	{
		using var g = Game.Calm();
		marsClouds globe = Find("MarsGlobe").GetComponent<marsClouds>();
		// The globe's marsMat is the very material on the newMars renderer, not a copy.
		Assert.Same(globe.marsMat, globe.newMars.GetComponent<Renderer>().material);
		Assert.Equal(new Color(0.972549f, 0.38039216f, 0f), globe.Atmo.GetComponent<Renderer>().material.GetColor("_Color"));
		Assert.Equal(0, globe.cloud1.GetComponent<Renderer>().material.color.a);
		g.Do("seconds 5");
		// Five seconds turn cloud1 to 10 degrees, cloud2 the other way to 350 and the satellite to
		// 20.
		Assert.Equal(10, globe.cloud1.transform.eulerAngles.y, 0);
		Assert.Equal(350, globe.cloud2.transform.eulerAngles.y, 0);
		Assert.Equal(20, globe.sat.transform.eulerAngles.y, 0);
		Assert.Equal(0.15f, Find("stars").GetComponent<Renderer>().material.GetTextureOffset("_Illum").x, 2); // twinkle
		globe.Reset(1);
		Assert.Equal(1, globe.terraformed);
		// Reset(1) marks the planet terraformed, tints the atmosphere and shows cloud2 at 0.3
		// alpha; Reset(0) hides cloud2 again.
		Assert.Equal(new Color(0.70980394f, 1f, 1f), globe.Atmo.GetComponent<Renderer>().material.GetColor("_Color"));
		Assert.Equal(0.3f, globe.cloud2.GetComponent<Renderer>().material.color.a, 3);
		globe.Reset(0);
		Assert.Equal(0, globe.cloud2.GetComponent<Renderer>().material.color.a);
	}
}
