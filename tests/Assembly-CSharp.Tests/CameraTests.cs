/*
 * Checks the Mars camera controllers. MouseRtsJS pans with the axes and at the screen's edges,
 * stops at the map's border, zooms, turns in quarter turns, cycles the astronauts and handles
 * hotkeys. MouseRtsJS2 gives free look at the scene's start and hands over on a click. Each test
 * starts a game, feeds input through g.Do and compares the camera's transform and static fields
 * with values worked out from the speeds and a 0.02 s frame.
 */
using UnityEngine;
using Xunit;
using static Colony;

public class CameraTests
{
	/// <summary>
	/// Read fresh after each step, since the controllers move it.
	/// </summary>
	static Transform Cam() => Camera.main.transform;

	[Fact]
	public void TheCameraPansWithTheAxesAndAtTheScreensEdges()
	{
		using var g = Game.Calm();
		Assert.Equal(new Vector3(58, 23, 35), Cam().position);
		g.Do("axis Horizontal 1", "axis Horizontal 1", "axis Vertical -1");
		// Two frames of the axis give 58 + 2 × 8 × 0.02 × 1.6 = 58.512, and one frame back on z
		// gives 35 - 0.256.
		Assert.Equal(58 + 2 * 8 * 0.02f * 1.6f, Cam().position.x, 3); // scroll speed 8 a second, 1.6 times on the keys
		Assert.Equal(35 - 8 * 0.02f * 1.6f, Cam().position.z, 3);
		Vector3 backPlane = Find("BackPlane").transform.position;
		Assert.Equal(58 + 2 * 8 * 0.02f * 1.6f, backPlane.x, 3); // the backdrop goes along
		float x = Cam().position.x;
		g.Do("click 5 400", "seconds 1"); // the mouse at the left edge
		// One second at 8 a second, plus the click's frame: x falls by 8.16.
		Assert.Equal(x - 8 * 1.02f, Cam().position.x, 1);
		// With the mouse at the centre the camera stops, so x stays put.
		g.Do("click 640 400", "seconds 1");
		Assert.Equal(x - 8 * 1.02f, Cam().position.x, 1);
		float z = Cam().position.z;
		g.Do("click 640 790", "seconds 1"); // the bottom edge
		Assert.Equal(z - 8 * 1.02f, Cam().position.z, 1);
		z = Cam().position.z;
		g.Do("click 150 5", "seconds 1"); // the top edge, but over the HUD's corner buttons
		Assert.Equal(z, Cam().position.z, 3);
		g.Do("click 640 5", "seconds 1");
		Assert.Equal(z + 8 * 1.02f, Cam().position.z, 1);
	}

	[Fact]
	public void TheCameraStopsAtTheMapsBorderAndTheScrollSpeedKeySetsItsSpeed()
	{
		using var g = Game.Calm("scrollSpeed 40");
		g.Do("click 5 400", "seconds 3"); // 40 a second: it would pass x = -10
		// The limits are -10 and 110 on x and -16 and 95 on z, and the last frame can stop up to
		// 0.8 short of them.
		Assert.InRange(Cam().position.x, -10, -9.2f);
		g.Do("click 1275 400", "seconds 4");
		Assert.InRange(Cam().position.x, 109.2f, 110);
		g.Do("click 640 5", "seconds 3");
		Assert.InRange(Cam().position.z, 94.2f, 95);
		g.Do("click 640 790", "seconds 4");
		Assert.InRange(Cam().position.z, -16, -15.2f);
	}

	[Fact]
	public void TheCameraZoomsWithTheKeysAndTheWheelAndKeepsItsZoom()
	{
		using var g = Game.Calm("zoom 40");
		Assert.Equal(40, Cam().position.y);
		// The key zooms in by 4, from 40 to 36, and the height is stored in the "zoom" preference.
		g.Do("key =", "seconds 3");
		Assert.Equal(36, MouseRtsJS.vertPos);
		Assert.Equal(36, Cam().position.y, 1);
		Assert.Equal(36, PlayerPrefs.GetInt("zoom"));
		// Two wheel steps and one key step out each add 4: 36 + 12 = 48.
		g.Do("axis Mouse ScrollWheel -1", "axis Mouse ScrollWheel -1", "key -", "seconds 3");
		Assert.Equal(48, MouseRtsJS.vertPos);
		Assert.Equal(48, Cam().position.y, 1);
		g.Do("axis Mouse ScrollWheel 1");
		Assert.Equal(44, PlayerPrefs.GetInt("zoom"));
		for (int i = 0; i < 30; i++) g.Do("key =");
		// Steps of 4 go from 44 to 16; from 16 no further step is taken.
		Assert.Equal(16, MouseRtsJS.vertPos); // no step from 18 or nearer
		for (int i = 0; i < 30; i++) g.Do("axis Mouse ScrollWheel -1");
		Assert.Equal(100, MouseRtsJS.vertPos); // no step from 100 or farther
		GUIHandlerMars.resWindow = 1; // the wheel over the graph window scrolls nothing
		g.Do("click 640 150", "axis Mouse ScrollWheel 1");
		GUIHandlerMars.resWindow = 0;
		Assert.Equal(100, MouseRtsJS.vertPos);
	}

	[Fact]
	public void RotatingTurnsTheCameraAboutItsViewInQuarterTurns()
	{
		using var g = Game.Calm();
		MouseRtsJS rts = Camera.main.GetComponent<MouseRtsJS>();
		Vector3 start = Cam().position;
		// A quarter turn yaws the view to 270 and shifts x and z by tan 30° × 23, the ground
		// distance seen from height 23 at a 60° pitch.
		rts.Rotate();
		Assert.Equal(1, MouseRtsJS.camRot);
		Assert.Equal(270, Cam().eulerAngles.y, 1);
		Assert.Equal(start.x + 0.57735f * 23, Cam().position.x, 3);
		Assert.Equal(start.z + 0.57735f * 23, Cam().position.z, 3);
		Vector3 turned = Cam().position;
		g.Do("axis Horizontal 1");
		Assert.Equal(turned.x, Cam().position.x, 3); // "right" on the screen is now along z
		Assert.Equal(turned.z + 8 * 0.02f * 1.6f, Cam().position.z, 3);
		// Three more turns bring camRot back to 0, with the view offset undone on z.
		rts.Rotate(); rts.Rotate(); rts.Rotate();
		Assert.Equal(0, MouseRtsJS.camRot);
		Assert.Equal(0, Cam().eulerAngles.y, 1);
		Assert.Equal(60, Cam().eulerAngles.x, 1);
		Assert.Equal(turned.z + 8 * 0.02f * 1.6f - 0.57735f * 23, Cam().position.z, 2);
	}

	[Fact]
	public void CycleSelectsTheNextAstronautAndCentresTheCameraOnIt()
	{
		using (var g = Game.Landed("SetLevel 1", "weatherLevel1 99", "Launch_Astronaut1 3"))
		{
			// Each astronaut button is clicked in turn, its count falling as one is taken.
			g.Click("Astronaut (3)").Do("frames 1").Click("Astronaut (2)").Do("frames 1").Click("Astronaut (1)").Do("frames 2");
			GameObject[] crew = GameObject.FindGameObjectsWithTag("astronaut");
			Assert.Equal(3, crew.Length);
			// The wait clears the half-second guard. Cycling then selects the next astronaut and
			// centres the camera, set back on z by tan 30° times its height.
			g.Do("seconds 0.6", "axis Cycle 1");
			Assert.Equal(1, UnitManager.uType);
			Assert.Equal(crew[1].GetComponent<AstronautMove>().GetID(), UnitManager.CurrentUnit);
			Assert.InRange(Cam().position.x - crew[1].transform.position.x, -0.2f, 0.2f);
			Assert.InRange(Cam().position.z - (crew[1].transform.position.z - 0.57735f * Cam().position.y), -0.2f, 0.2f);
			g.Do("axis Cycle 1"); // within half a second: nothing
			Assert.Equal(crew[1].GetComponent<AstronautMove>().GetID(), UnitManager.CurrentUnit);
			g.Do("seconds 0.6", "axis Cycle 1");
			Assert.Equal(crew[2].GetComponent<AstronautMove>().GetID(), UnitManager.CurrentUnit);
			g.Do("seconds 0.6", "axis Cycle 1");
			Assert.Equal(crew[0].GetComponent<AstronautMove>().GetID(), UnitManager.CurrentUnit);
			g.Do("seconds 0.6", "axis Cycle 1", "seconds 0.6", "axis Cycle 1");
			Assert.Equal(crew[2].GetComponent<AstronautMove>().GetID(), UnitManager.CurrentUnit);
			crew[1].GetComponent<genericUnit>().Kill(0); // two of the crew gone: the count falls below the last one cycled to
			crew[2].GetComponent<genericUnit>().Kill(0);
			// With one astronaut left, cycling goes back to the first.
			g.Do("seconds 0.6", "axis Cycle 1");
			Assert.Equal(crew[0].GetComponent<AstronautMove>().GetID(), UnitManager.CurrentUnit);
		}
	}

	[Fact]
	public void KeysAndAxesOpenTheResourceMapTheNotificationsAndTheMenu()
	{
		using (var g = Game.Calm("Sols1 150"))
		{
			// Each press toggles: the mineral map opens and closes, and the "toggleMsg" preference
			// flips to 0 and back to 1.
			g.Do("seconds 0.6", "axis Resource 1");
			Assert.Equal(1, GUIHandlerMars.minerals);
			g.Do("axis Resource 1"); // within half a second: nothing
			Assert.Equal(1, GUIHandlerMars.minerals);
			g.Do("seconds 0.6", "axis Resource 1");
			Assert.Equal(0, GUIHandlerMars.minerals);
			g.Do("seconds 0.6", "axis Notifications 1");
			Assert.Equal(0, PlayerPrefs.GetInt("toggleMsg", 1));
			g.Do("seconds 0.6", "axis Notifications 1");
			Assert.Equal(1, PlayerPrefs.GetInt("toggleMsg", 1));
			// The m key, and Escape in the next game, load the main menu.
			g.Do("key m", "frames 1");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
		using (var g = Game.Calm())
		{
			g.Do("key escape", "frames 1");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
	}

	// The scene starts with the free-look camera, which turns the view at the screen's edges and gives the camera to
	// MouseRtsJS on the first click.
	[Fact]
	public void TheFreeLookCameraTurnsAtTheEdgesAndHandsBackOnAClick()
	{
		using var g = Game.Mars("SetLevel 1", "weatherLevel1 99");
		Assert.False(Camera.main.GetComponent<MouseRtsJS>().enabled);
		Assert.True(Camera.main.GetComponent<MouseRtsJS2>().enabled);
		g.Do("key m", "frames 1");
		Assert.Equal("Mars", Application.loadedLevelName); // MouseRtsJS's keys wait for it
		// At the left edge for 25 frames, 0.5 s at 80° a second turns the yaw to 320.
		Input.MoveMouse(100, 400);
		g.Do("frames 25");
		Assert.Equal(360 - 40, Cam().eulerAngles.y, 1); // 80 degrees a second
		// Low on the screen for 10 frames, 0.2 s tilts the pitch by 16.
		Input.MoveMouse(640, 700);
		g.Do("frames 10");
		Assert.Equal(60 + 16, Cam().eulerAngles.x, 1);
		// At the top right, the yaw goes back by 40 to 0 and the pitch falls by 40 to 36.
		Input.MoveMouse(1200, 100);
		g.Do("frames 25");
		Assert.InRange((Cam().eulerAngles.y + 180) % 360 - 180, -0.1f, 0.1f);
		Assert.Equal(76 - 40, Cam().eulerAngles.x, 1);
		// The click hands the camera to MouseRtsJS, which resets its angles and position.
		g.Do("click 640 400");
		Assert.True(Camera.main.GetComponent<MouseRtsJS>().enabled);
		Assert.False(Camera.main.GetComponent<MouseRtsJS2>().enabled);
		Assert.Equal(new Vector3(60, 0, 0), Cam().eulerAngles, new Approx(0.01f));
		Assert.Equal(new Vector3(58, 19, 35), Cam().position);
	}
}
