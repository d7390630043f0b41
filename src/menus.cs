/*
 * Runs the pre-launch payload screen. The player picks one of up to four rocket setups, adds
 * vehicles and colonists, and sets food, water and supplies on sliders, while totalWeight is kept
 * as a running sum against maxWeight. Start reads graphics settings, the level key suffix LevStr
 * and the colony's stored figures from PlayerPrefs, then decides which windows open. OnGUI draws
 * the loadout and three draggable windows whose callbacks share the same count fields. Launch
 * writes every count to Launch_ keys, sets launchAnim to 1 and stamps timer. Update then times the
 * animation and moves the camera, and after about ten seconds, or on skip, goLoad makes OnGUI load
 * the Mars scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All payload counts, the running weight and the window flags are fields on this one component, so
/// OnGUI, the three window callbacks and Update read and write the same values across frames.
/// </summary>
public class menus : MonoBehaviour
{
	
	/// <summary>
	/// Food slider position, 0 to 40. Each step counts 10 kg, so 25 means 250 kg of food in
	/// totalWeight.
	/// </summary>
	public int hSliderValue; 
	/// <summary>
	/// Supplies slider position in crates, 0 to 20. Each crate adds 60 kg, so 7 crates weigh 420
	/// kg.
	/// </summary>
	public int hSliderValue2; 
	/// <summary>
	/// Water slider position, 0 to 40. Each step is 10 L and is counted as 10 kg of weight.
	/// </summary>
	public int hSliderValue3; 
	/// <summary>
	/// Scroll offset of the payload list. It is passed into BeginScrollView and taken back from it
	/// on every pass, so the position persists between frames.
	/// </summary>
	public Vector2 scrollViewVector = Vector2.zero;
	/// <summary>
	/// Each change to one of these counts adds or subtracts that item's unit weight on totalWeight
	/// in the same step, which keeps the displayed total matched to the counts.
	/// </summary>
	public int numRovers; 
	public int numMeth;
	public int numAstronaut; 
	public int numColonist;
	public int numMinExt; 
	public int numDozer; 
	public int numForklift; 
	public int numSatellite;
	/// <summary>
	/// Weight of the lander base plus every item chosen. Count changes move it by deltas, and the
	/// preset buttons set it outright. It is never summed from the counts, so a count changed
	/// without the matching delta leaves the figure off.
	/// </summary>
	public int totalWeight;
	/// <summary>
	/// Rocket 0 carries 7000 kg. Rocket 1 carries 22000 kg and allows colonists, extractors and
	/// dozers. Rocket 2 carries 7000 kg and takes satellites plus the sliders. Rocket 3 carries
	/// 22600 kg, takes colonists only and hides the sliders. Update, OnGUI and Gas all branch on
	/// this value.
	/// </summary>
	public int rocketType;
	public GameObject WeatherCam; 
	public Texture2D newRocketAvailable;
	
	public GUIStyle lButLeft; 
	public GUIStyle lButRight; 
	public Texture2D helpBuild2;
	
	/// <summary>
	/// Colony figures for the current level, read once in Start and only displayed by
	/// MakeGraphWindow3. thisPop and thisPopCapacity also limit how many colonists can be added.
	/// </summary>
	public int thisPop; 
	public int thisPower; 
	public int thisSol; 
	public int thisFood; 
	public float thisWater; 	public int thisOre; 
	public int thisGyp; 
	public float thisMeth; 
	public int thisClay; 
	public float thisWaterDiff; 
	public float thisFoodDiff; 
	public int thisPopCapacity;

	public Texture2D menubar;
	public Texture2D menubar2;
	public Texture2D menubar3;
	public Texture2D menubar4;
	public Texture2D title; 
	public Texture2D loading; 
	public Texture2D traj; 
	public GUIStyle butR1; 
	public GUIStyle butR2; 
	public GUIStyle butR3;  
	public GUIStyle butR4; 
	
	// STATUSwindow
	public Rect graphWindowRect = new Rect(20, 20, 400, 207);
	public GUIStyle graphWindowStyle;
	public Texture2D graphWindowBack;
	/// <summary>
	/// graphWindow is static, so one open flag is shared by every instance of this component. It is
	/// 1 while the unit-info window shows, and it is opened by the ? buttons, the preset help
	/// button and the astronaut launch check.
	/// </summary>
	[System.NonSerialized]
	public static int graphWindow;


	/// <summary>
	/// Window listing three suggested payloads. Start opens it only when the level has no sols
	/// recorded.
	/// </summary>
	public Rect graphWindowRect2 = new Rect(20, 20, 325, 400);
	public GUIStyle graphWindowStyle2;
	public Texture2D graphWindowBack2;
	/// <summary>
	/// Static like graphWindow. A value of 1 shows the preset payload window.
	/// </summary>
	[System.NonSerialized]
	public static int graphWindow2;	
	
	/// <summary>
	/// Colony status window, opened in Start only when the level already has sols recorded. This
	/// window and the preset window are therefore never both opened at start.
	/// </summary>
	public Rect graphWindowRect3 = new Rect(20, 20, 325, 400);
	public GUIStyle graphWindowStyle3;
	public Texture2D graphWindowBack3;	
	public int graphWindow3;

	
	/// <summary>
	/// Fairing models. farring is parked far below the scene until rocket 2 places it; farring2 is
	/// placed for rocket 1 and pushed out of view for rocket 3.
	/// </summary>
	public GameObject farring;
	public GameObject farring2;
	
	/// <summary>
	/// Stays 0 while the loadout screen is active. It is 1 for the single OnGUI pass that starts
	/// the launch, then 2 while the animation plays.
	/// </summary>
	public int launchAnim; 
	public GUIStyle whiteButton; 
	public GUIStyle skipButton;

	public GUIStyle blackButton; 
	public int intro; 
	/// <summary>
	/// Tutorial page. Pages 1 to 3 have text, and Next keeps incrementing past 3, which leaves the
	/// page-3 text showing because no branch replaces it.
	/// </summary>
	public int page = 1; 
	public string introText = string.Empty; 
	/// <summary>
	/// Time.time rounded to whole seconds when the launch begins. Update compares the current
	/// rounded time against timer plus lAnim.
	/// </summary>
	public int timer; 
	/// <summary>
	/// Seconds of launch animation before the scene load, set to 10 in Start.
	/// </summary>
	public int lAnim; 
	/// <summary>
	/// Row height in the payload scroll list. Eight rows of 85 pixels fill the 680-pixel content
	/// rect exactly.
	/// </summary>
	public int itemSize; 
	/// <summary>
	/// Row counter, reset at the start of each list pass. It positions each row and also becomes
	/// the infoNumber that MakeGraphWindow maps to a unit description.
	/// </summary>
	public int itemNumber; 
	/// <summary>
	/// Set to 1 either by the timeout in Update or by the skip button. OnGUI then draws the loading
	/// art and loads the Mars scene.
	/// </summary>
	public int goLoad; 
	public GUISkin skin; 
	/// <summary>
	/// Level number from SetLevel. LevStr is its text, or the stored SetLevelStr for levels above
	/// 100. LevStr is appended to most PlayerPrefs keys so each level keeps separate data.
	/// </summary>
	public int Lev; 
	public string LevStr; 
	/// <summary>
	/// Capacity of the chosen rocket: 7000, 22000 or 22600 kg. The rocket buttons compare it with
	/// these exact values to decide whether to add or remove the 14000 kg difference.
	/// </summary>
	public int maxWeight; 
	/// <summary>
	/// Food and water weight from before this pass's slider call. Subtracting it from the new
	/// slider weight turns the slider value into a delta on totalWeight.
	/// </summary>
	private int oldFood; 
	private int oldWater; 
	private object quotes;
	public GUIStyle blackText; 
	public Texture2D miniRover; 
	public Texture2D miniMethaneExtractor; 
	public Texture2D miniAstronaut; 
	public Texture2D miniColonist; 
	public Texture2D miniMiner; 
	public Texture2D miniDozer; 
	public Texture2D miniForklift; 
	public Texture2D miniSatellite; 
	/// <summary>
	/// Set to 15 when the scroll viewport is taller than 678 pixels. It widens each row box and
	/// shifts the row icons right.
	/// </summary>
	public Texture2D miniMars; 	public int fullscreen; 
	public GameObject Soundtrack; 
	public GameObject Soundtrack2;
	
	/// <summary>
	/// infoNumber picks the text in MakeGraphWindow: 0 to 7 follow the list rows, 99 is the preset
	/// help, and 999 turns the window into the astronaut launch confirmation. isRocket3 holds the
	/// global patch_global_monument value and gates the fourth rocket button.
	/// </summary>
	public int infoNumber;	public int isRocket3; 
	public GameObject gas; 
	public GameObject MainC; 
	
	/// <summary>
	/// A value of 1 draws the new-rocket banner. Start sets it when an unlock is first granted, and
	/// any rocket button clears it.
	/// </summary>
	public int showRocketNew; 
	
	/// <summary>
	/// Finds the camera by name before Start runs, so Update can move it from the first frame.
	/// </summary>
	void Awake () {
		MainC = GameObject.Find("Main Camera");
	}

	// Use this for initialization
	void Start ()
	{
		
		// start gas animation.
		StartCoroutine(Gas());
		
		// Anti-aliasing comes from PlayerPrefs and defaults to 4. VSync stays on unless the saved
		// flag is 0.
		QualitySettings.antiAliasing = PlayerPrefs.GetInt("AAQuality", 4);
		if (PlayerPrefs.GetInt("VSync", 1) != 0) QualitySettings.vSyncCount = 1; else QualitySettings.vSyncCount = 0; 
        // Forces normal time speed so the WaitForSeconds in Gas and the Time.time launch timer run
        // at real rate.
        Time.timeScale = 1;
		itemSize = 85; 
		itemNumber = 0;
		
		Cursor.visible = true;

		// Clearing the launch state here means each load of this scene starts on the loadout
		// screen rather than mid-animation.
		launchAnim = 0;
		timer = 0;
		goLoad = 0;
		lAnim = 10;
		
		rocketType = 0; // default
		numColonist = 0; // default 
		numMinExt = 0; // default 
		numDozer = 0; // default 
		numSatellite = 0; // default 

		intro = 0; 
		
		graphWindow = 0;
		
		// The window rects are anchored to the right edge. For example, on a 1920-wide screen the
		// info window starts at x 1490 and the status window at x 1651.
		graphWindowRect = new Rect(Screen.width - 430, 30, 400, 207);
		graphWindowRect2 = new Rect(Screen.width - (430-85), 20, 325, 400);
		graphWindowRect3 = new Rect(Screen.width - 269, 250, 239, 262);

		Lev = PlayerPrefs.GetInt("SetLevel"); LevStr = Lev.ToString(); if (Lev > 100) LevStr = PlayerPrefs.GetString("SetLevelStr"); 
		// A new visit starts on the 7000 kg rocket with the 6000 kg lander already counted,
		// leaving 1000 kg free.
		maxWeight = 7000; // default
		totalWeight = 6000; // default 
		
		infoNumber=0; 
		

		// Both soundtracks take the saved volume, or 0.2 if none is stored.
		Soundtrack.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("volSound", 0.2F);
		Soundtrack2.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("volSound", 0.2F);

		// move farring out of the way until needed
		Vector3 myPos = farring.transform.position;
		// Parks the fairing a million units below the pad so it stays out of view until rocket 2
		// positions it.
		myPos.y = -1000000;
		farring.transform.position = myPos;

		graphWindow2 = 0;
		
		// A level with zero sols recorded is treated as the first launch. The presets window
		// opens, and the info window moves 355 pixels further left, to x width-785, so it ends
		// before the presets window starts at width-345.
		if (PlayerPrefs.GetInt("Sols" + LevStr) == 0) {
			graphWindow2 = 1;
			graphWindowRect = new Rect(Screen.width - 430-355, 30, 400, 207);

		}

		graphWindow3 = 0;
		if (PlayerPrefs.GetInt("Sols" + LevStr) != 0) graphWindow3 = 1;
		
		fullscreen = 0;
		// A 1080-pixel screen gives a 790-pixel viewport, which is over 678, so fullscreen becomes
		// 15. A 900-pixel screen gives 610 and keeps 0.
		if ((Screen.height - 290) > 678) fullscreen = 15; 
		// watch buttons availablility
		thisPop = PlayerPrefs.GetInt("resPop"+LevStr, 0); 

		// resources
		thisGyp = PlayerPrefs.GetInt("resGypsum" + LevStr, 0);
		thisClay = PlayerPrefs.GetInt("resClay" + LevStr, 0);
		thisOre = PlayerPrefs.GetInt("resOre" + LevStr, 0);
		thisWater = PlayerPrefs.GetFloat("resWaterTot" + LevStr, (float)0.0);
		thisFood = PlayerPrefs.GetInt("resFoodTot" + LevStr, 0);
		thisMeth = PlayerPrefs.GetFloat("resMeth" + LevStr, (float)0.0);
		thisPower = PlayerPrefs.GetInt("resPowerTot" + LevStr, 0); 
		thisWaterDiff = PlayerPrefs.GetFloat("resWaterDiff" + LevStr, (float)0.0);
		// Read with GetInt, so the stored food delta arrives as a whole number despite the float
		// field.
		thisFoodDiff = PlayerPrefs.GetInt("resFoodDiff" + LevStr, 0); 
		thisPopCapacity = PlayerPrefs.GetInt("resPopCapacity" + LevStr, 0); 
		
		
		
		// Unlike the other keys, this one has no level suffix, so the fourth rocket unlocks for
		// every level at once.
		isRocket3 = PlayerPrefs.GetInt("patch_global_monument", 0); 
		
		
		// Check for new rocket upgrades 
		if (PlayerPrefs.GetInt("rocket_large" + LevStr, 0) == 0) {
			// new upgrade! Large rocket.
			if (PlayerPrefs.GetInt("allowColonists" + LevStr) > 0) {
				// Each unlock is flagged per level the first time its condition holds, so the
				// banner appears once per unlock rather than on every visit.
				showRocketNew = 1; 
				PlayerPrefs.SetInt("rocket_large" + LevStr, 1); 
			}
		}

		if (PlayerPrefs.GetInt("rocket_weather" + LevStr, 0) == 0) {
			// The weather rocket unlock needs numGeolab to be exactly 1, the same condition that
			// shows its button in OnGUI.
			if (PlayerPrefs.GetInt("numGeolab" + LevStr) == 1) {
				showRocketNew = 1; 
				PlayerPrefs.SetInt("rocket_weather" + LevStr, 1); 
			}
		}

		if (PlayerPrefs.GetInt("rocket_colonist" + LevStr, 0) == 0) {
			// The third unlock follows the global flag read into isRocket3 above.
			if (isRocket3 != 0) {
				showRocketNew = 1; 
				PlayerPrefs.SetInt("rocket_colonist" + LevStr, 1); 
			}
			
		}



		
		// The array is held in an object-typed field, so any reader must cast it back to string[]
		// before indexing.
		quotes = new string[] {	
			"We are at a point in history where a proper attention to space, and especially near space, may be absolutely crucial in bringing the world together. \n\n- Margaret Mead",
			"Nothing endures but change. \n\n- Heraclitus, about 500 B.C.", 
			"If I could get one message to you it would be this: the future of this country and the welfare of the free world depends upon our success in space. There is no room in this country for any but a fully cooperative, urgently motivated all\n\n-out effort toward space leadership. No one person, no one company, no one government agency, has a monopoly on the competence, the missions, or the requirements for the space program. \n\n- Lyndon Baines Johnson",
			"Heavier\n\n-than\n\n-air flying machines are impossible. \n\n- Lord Kelvin, 1892",
			"The demonstration that no possible combination of known substances, known forms of machinery and known forms of force, can be united in a practical machine by which men shall fly along distances through the air, seems to the writer as complete as it is possible for the demonstration to be. \n\n- Simon Newcomb, 1900",
			"Flight by machines heavier than air is unpractical and insignificant, if not utterly impossible. \n\n- Simon Newcomb, 1902",
			"The aeroplane will never fly. \n\n- Lord Haldane, Minister of War, Britain, 1907 (statement made four years after Kitty Hawk.) ",
			"It is the policy of the United States that activities in space should be devoted to peaceful purposes for the benefit of all mankind. \n\n- Space Act of 1958",
			"The 1990s will differ from the 1970s as profoundly as the nineteenth century from the eighteenth. \n\n- Clive Sinclair",
			"For I dipped into the Future, far as human eye could see; saw the vision of the world, and all the wonder that would be. \n\n- Alfred, Lord Tennyson, 1842",
			"And then, the Earth being small, mankind will migrate into space, and will cross the airless Saharas which separate planet from planet and sun from sun. The Earth will become a Holy Land which will be visited by pilgrims from all the quarters of the Universe. Finally, men will master the forces of Nature; they will become themselves architects of systems, manufacturers of worlds. \n\n- Winwood Reade, THE MARTYRDOM OF MAN, 1872",
			"The future cannot be predicted, but futures can be invented. \n\n- Dennis Gabor, 1963 ",
			"I know that some knowledgeable people fear that although we might be willing to spend a couple of billion dollars in 1958, because we still remember the humiliation of Sputnik last October, next year we will be so preoccupied by color television, or new\n\n-style cars, or the beginning of another national election, that we will be unwilling to pay another year's installment on our space conquest bill. For that to happen well, I'd just as soon we didn't start. \n\n- Hugh L. Dryden ",
			"Where there is no vision, the people perish. \n\n- Proverbs 29:18 ",
			"A vision must be much more than a project, even a big project. \n\n- Robert S. Walker, FINAL FRONTIER, April 1989. ",
			"You would make a ship sail against the winds and currents by lighting a bonfire under her deck...I have no time for such nonsense. \n\n- Napoleon (commenting on Fulton's Steamship.) ",
			"It is difficult to say what is impossible, for the dream of yesterday is the hope of today and reality of tomorrow. \n\n- Robert Goddard ",
			"The only weapon we have to oppose the bad effects of technology is technology itself. There is no other. We can't retreat into a nontechnological Eden which never existed...It is only by the rational use of technology to control and guide what technology is doing that we can keep any hopes of a social life more desireable than our own: or in fact of a social life which is not appalling to imagine. \n\n- C. P. Snow ",
			"What good is the Moon? You can't buy it or sell it. \n\n- Ivan F. Boesky, Wall Street broker convicted of insider trading (shortly after his release from prison.) ",
			"...the United States was not built by those who waited and rested and wished to look behind them. This country was conquered by those who moved forward, and so will space. \n\n- John F. Kennedy, 1962 ",
			"We choose to go to the moon. We choose to go to the moon in this decade... not because they are easy but because they are hard; \n\n- John F. Kennedy, 1962 ",
			"But why, some say, the moon? Why choose this as our goal? And they may well ask, why climb the highest mountain? Why, 35 years ago, fly the Atlantic? Why does Rice play Texas? \n\n- John F. Kennedy, 1962 ",
			"Mankind will not remain on Earth forever, but in its quest for light and space will at first timidly penetrate beyond the confines of the atmosphere, and later will conquer for itself all the space near the Sun. \n\n- Konstantin E. Tsiolkovsky, father of cosmonautics. ",
			"I had the ambition to not only go farther than man had gone before, but to go as far as it was possible to go. \n\n- Captain Cook (on his voyage to the Pacific in Endeavor.) ",
			"The important thing is not to stop questioning. \n\n- Albert Einstein ",
			"When men are arrived at the goal, they should not turn back. \n\n- Plutarch ",
			"Taking a new step...is what people fear most. \n\n- Dostoyevski ",
			"Man's mind and spirit grow with the space in which they are allowed to operate. \n\n- Krafft A. Ehricke, rocket pioneer ",
			"Freedom lies in being bold. \n\n- Robert Frost ",
			"I do not know what I seem to the world, but to myself I appear to have been like a boy playing upon the seashore and diverting myself by now and then finding a smoother pebble or prettier shell than ordinary, while the great ocean of truth lay before me all undiscovered. \n\n- Sir Isaac Newton's, English philosopher and physicist, 1727 (his last words.) ",
			"The Earth is a cradle of the mind, but we cannot live forever in a cradle. \n\n- Konstantin E. Tsiolkovsky, Father of Russian Astronautics, 1896 ",
			"To set foot on the soil of the asteroids, to lift by hand a rock from the Moon, to observe Mars from a distance of several tens of kilometers, to land on its satellite or even on its surface, what can be more fantastic? From the moment of using rocket devices a new great era will begin in astronomy: the epoch of the more intensive study of the firmament. \n\n- Konstantin E. Tsiolkovsky, Father of Russian Astronautics, 1896 ",
			"It may be said that the development of science in the field of space flight and related research will be of great significance for the progress of human culture. \n\n- Professor Leonid Sedor, U.S.S.R. ",
			"There shall be wings! If the accomplishment be not for me, 'tis for some other. The spirit cannot die; and man, who shall know all and shall have wings... \n\n- Leonardo da Vinci (1452\n\n-1519) ",
			"If we die, we want people to accept it. We are in a risky business, and we hope that if anything happens to us it will not delay the program. The conquest of space is worth the risk of life. \n\n- Astronaut Virgil I. Grissom (On January 27, 1967, astronauts Grissom, White, and Chaffee died from a flash fire aboard Apollo 204 Spacecraft.) ",
			"First I believe that this Nation should commit itself to achieving the goal, before this decade is out, of landing a man on the Moon... \n\n- John F. Kennedy, May 24, 1961 ",
			"Some day people will travel to Mars. It will be a long trip, but fun. This will be a big step for mankind. We would be able to find out if there was life on this planet. It probably will look like a red desert. \n\n- R. Daniel Okafor, Seventh Grader, 1984 ",
			"Science\n\n-fiction yesterday, fact today\n\n- obsolete tomorrow. \n\n- Otto O. Binder, Editor in Chief, SPACE WORLD MAGAZINE ",
			"The greatest gain from space travel consists in the extension of our knowledge. In a hundred years this newly won knowledge will pay huge and unexpected dividends. \n\n- Professor Wernher von Braun ",
			"Destiny is not a matter of chance. It is a matter of choice. It's not a thing to be waited for \n\n- it is a thing to be achieved. \n\n- William Jennings Bryan ",
			"Those who came before us made certain that this country rode the first waves of the industrial revolution, the first waves of modern invention and the first wave of nuclear power. And this generation does not intend to founder in the backwash of the coming age of space. We mean to be part of it \n\n- we mean to lead it. \n\n- John F. Kennedy (at the onset of the lunar landing program.) ",
			"Now is the time...for this nation to take a clearly leading role in space achievement, which in many ways may hold the key to our future on Earth. \n\n- John F. Kennedy ",
			"...because of what you have done the heavens have become part of man's world... For one priceless moment in the whole history of man all of the people on this Earth are truly one. \n\n- President Richard M. Nixon (on first lunar landing.) ",
			"Here men from the planet Earth first set foot upon the Moon July 1969, A.D. WE CAME IN PEACE FOR ALL MANKIND. \n\n- Apollo 11 plaque left on Moon. ",
			"...the swifter the pace of change, the more lovingly men had to care for and criticize their institutions to keep them intact through the turbulent passages. \n\n- John Gardner ","Where there is no vision, the people perish... \n\n- Proverbs 29:18 ",
			"Where no counsel is, the people fall; but in the multitude of counsellors there is safety. \n\n- Proberbs 11:14 ",
			"In the long run men hit only what they aim at. \n\n- Thoreau ",
			"New ideas are not only the enemies of old ones; they also appear often in an extremely unacceptable form. \n\n- C.G. Jung ",
			"I must create a system, or be enslav'd by another man's. \n\n- William Blake ",
			"The highest and best form of efficiency is the spontaneous cooperation of a free people. \n\n- Woodrow Wilson ",
			"Perfection never exists in reality but only in our dreams and, if we are foolish enough to think so, in the past. \n\n- Dr. Rudolph Dreikurs ",
			"The dogmas of the quiet past are inadequate to the stormy present. \n\n- Abraham Lincoln ",
			"Education is a progressive discovery of our own ignorance. \n\n- Will Durant, American historian"
			};
	
	}


	/// <summary>
	/// Runs once per scene. It waits a whole number of seconds from 5 to 19, since the integer
	/// Random.Range excludes its upper bound. It then rolls 0 to 3 and plays the gas sound and
	/// particles only on a 2, which is a one-in-four chance. This happens only before launch and on
	/// rocket 0 or 2, judged when the wait ends.
	/// </summary>
	public IEnumerator Gas() {
		// gas animation chance.
		yield return new WaitForSeconds(Random.Range(5,20)); 
		if (Random.Range(0,4) == 2) {
			if ((launchAnim == 0) && (rocketType != 1) && (rocketType != 3)) {
				gas.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("volSound", 0.2F);

				gas.GetComponent<AudioSource>().Play();
				gas.GetComponent<ParticleSystem>().Play(); 
			}
		}
	}

	/// <summary>
	/// Each frame, checks the launch timeout and keeps the camera framed for the chosen rocket.
	/// </summary>
	public void Update () {
		if (launchAnim > 0) { 
			// Example: a launch at Time.time 12.4 gives timer 12. With lAnim at 10, goLoad is set
			// once the rounded time exceeds 22, which is just past 22.5 seconds.
			float now = Mathf.Round(Time.time); 
			if (now > (timer + lAnim)) goLoad = 1;	
		}
		
		// The two heavy rockets pull the camera back at 80 units per second, lowering it 16 per
		// second and tilting it, until z reaches -137. From the default z of about -36, that takes
		// about 1.3 seconds.
		if ((rocketType == 1) || (rocketType == 3)) { // rover, zoom out even farther in heavy rocket. 
			if (MainC.transform.position.z > -137) { 
				Vector3 camPos = MainC.transform.position;
				camPos.z -= 80 * Time.deltaTime; 
				MainC.transform.position = camPos;
				Quaternion camRot = MainC.transform.localRotation;
				// Adds directly to the x component of the local rotation quaternion, not to an
				// Euler angle.
				camRot.x += .13f * Time.deltaTime; 
				MainC.transform.localRotation = camRot;
				camPos = MainC.transform.position;
				camPos.y -= 16 * Time.deltaTime; 				
				MainC.transform.position = camPos;
			}
		} else if (rocketType == 2) { // weather sat rocket, zoom out slightly.
			// Rocket 2 holds the camera between z -68 and -60. The camera backs away while closer
			// than -60 and moves in while farther than -68, so switching from a heavy rocket
			// brings it back into this band.
			if (MainC.transform.position.z > -60) { 
				Vector3 camPos = MainC.transform.position;
				camPos.z -= 80 * Time.deltaTime; 
				MainC.transform.position = camPos;
				Quaternion camRot = MainC.transform.localRotation;
				camRot.x += .13f * Time.deltaTime; 
				MainC.transform.localRotation = camRot;
				camPos = MainC.transform.position;
				camPos.y -= 16 * Time.deltaTime; 				
				MainC.transform.position = camPos;
			} else if (MainC.transform.position.z < -68) { 
				Vector3 camPos = MainC.transform.position;
				camPos.z += 80 * Time.deltaTime; 
				MainC.transform.position = camPos;
				Quaternion camRot = MainC.transform.localRotation;
				camRot.x -= .13f * Time.deltaTime; 
				MainC.transform.localRotation = camRot;
				camPos = MainC.transform.position;
				camPos.y += 16 * Time.deltaTime; 		
				MainC.transform.position = camPos;
				
			}
		} else { // regular rocket 
			// Every other rocket type snaps the camera to a fixed pose each frame, which undoes
			// any zoom from the other types at once.
			Vector3 camPos = MainC.transform.position;
			camPos.z = -36.27902f; 
			camPos.y =  25; 
			MainC.transform.position = camPos;
			MainC.transform.eulerAngles = new Vector3(0.4300032f, 356.4f, 0); 
		}
	}

	/// <summary>
	/// Immediate-mode GUI that Unity calls several times per frame. Button clicks and slider deltas
	/// are applied in the pass that reports them, and the whole layout is rebuilt from the fields
	/// every time.
	/// </summary>
	public void OnGUI () {
		
		GUIStyle textStyle = new GUIStyle();
		textStyle.normal.textColor = new Color(0.05f,0.05f,0.05f);
		textStyle.alignment = TextAnchor.UpperRight;

		// Once goLoad is set, the loading art is drawn and the Mars scene is requested. The Reload
		// key is written as 0 first, so the next scene reads 0.
		if (goLoad == 1) {
				GetComponent<AudioSource>().Stop(); 
				print("Loading "+ LevStr);
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loading);	
				GUI.DrawTexture(new Rect(Screen.width/2 - 567, Screen.height/2 - 250, 1137, 500), traj);	
				PlayerPrefs.SetInt("Reload", 0);                  
				Application.LoadLevel("Mars");	
	
		}
		

		
		// Window ids 3, 1 and 2 keep the three windows distinct. Each call returns the rect after
		// any drag, so the new position persists.
		if (graphWindow == 1) graphWindowRect = GUI.Window (3, graphWindowRect, MakeGraphWindow, "", graphWindowStyle);	

		if (graphWindow2 == 1) graphWindowRect2 = GUI.Window (1, graphWindowRect2, MakeGraphWindow2, "", graphWindowStyle2);	
								
		if (graphWindow3 == 1) graphWindowRect3 = GUI.Window (2, graphWindowRect3, MakeGraphWindow3, "", graphWindowStyle3);	

		// The loadout UI is drawn only before launch; launchAnim values 1 and 2 take the later
		// branches.
		if (launchAnim == 0) {
			
			// background box
			GUI.DrawTexture(new Rect(0, 0, 300, 300), menubar);	
			GUI.DrawTexture(new Rect(0, 300, 300, Screen.height -334), menubar2);	
			GUI.DrawTexture(new Rect(0, Screen.height - 334, 300, 334), menubar3);	
		
			if (showRocketNew == 1) GUI.DrawTexture(new Rect(271, 11, 279, 60), newRocketAvailable);	
		
		
			// Rocket 0 button. It shows launch1, hides launch3, removes the 14000 kg difference
			// when coming from a heavy rocket, and clears the items the standard rocket cannot
			// carry. Example: switching from rocket 1 with a total of 20500 gives 6500 before the
			// item resets.
			if (GUI.Button(new Rect(227 + 1, 14, 32, 50),"" , butR1)) {
				showRocketNew = 0; 
				GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
				
				Vector3 myPos = GameObject.Find("launch1").transform.position; 
				myPos.y = -5.730698f; 
				GameObject.Find("launch1").transform.position = myPos; 	
			
				Vector3 myPos2 = GameObject.Find("launch3").transform.position; 
				myPos2.y = -200; 
				GameObject.Find("launch3").transform.position = myPos2; 					
			
			
				rocketType = 0; 
				
				
				// Both heavy capacities carry the same 14000 kg base difference, so either one is
				// removed here.
				if (maxWeight == 22000) totalWeight = totalWeight - 14000; 
				if (maxWeight == 22600) totalWeight = totalWeight - 14000; 
				
				maxWeight = 7000; 
				
				// move farring out of the way until needed
				Vector3 myPos3 = farring.transform.position; 
				myPos3.y = -1000000; 
				farring.transform.position = myPos3; 				

				
				
				// The weight of extractors, dozers, satellites and colonists is subtracted before
				// their counts are zeroed. Zeroing first would leave their weight counted in the
				// total.
				totalWeight = totalWeight - (1000 * (numMinExt)) - (1000 * (numDozer)) - (1000 * (numSatellite)) - (70 * (numColonist));
				numMinExt = 0; numDozer = 0; numSatellite = 0; numColonist = 0; 
			}
	
			// The rocket 1 button appears only when colonists are allowed and RocketLanded is 0
			// for this level. Because the checks come first, GUI.Button is called and drawn only
			// when both hold.
			if ((PlayerPrefs.GetInt("allowColonists" + LevStr) > 0) && (PlayerPrefs.GetInt("RocketLanded" + LevStr) == 0) && (GUI.Button(new Rect(191 + 1, 14, 32, 50),"" , butR2))) {
				showRocketNew = 0; 	
				GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
				
				rocketType = 1; 
				Vector3 myPos = GameObject.Find("launch1").transform.position; 
				myPos.y = -100; 
				GameObject.Find("launch1").transform.position = myPos; 	
			
				Vector3 myPos2 = GameObject.Find("launch3").transform.position; 
				myPos2.y = -3; 
				GameObject.Find("launch3").transform.position = myPos2; 						
				
				// Adds the 14000 kg heavy base only when arriving from a 7000 kg rocket, so
				// pressing twice or coming from rocket 3 does not add it again. Example: 6500
				// becomes 20500 against a 22000 cap.
				if (maxWeight == 7000) totalWeight = totalWeight + 14000; 
				
				maxWeight = 22000; 	
			
				
				Vector3 myPos3 = farring2.transform.localPosition; 
				myPos3.y = 4.165f; 
				farring2.transform.localPosition = myPos3; 				
			
				// Only the two heavy rocket buttons write CurrentRocketSkin: 1 here and 2 for
				// rocket 3.
				PlayerPrefs.SetInt("CurrentRocketSkin", 1); 
				
				
				// Methane extractors and satellites are not offered on this rocket, so their
				// weight goes first. The next step also clears extractors, dozers and colonists,
				// and its satellite term is already zero.
				totalWeight = totalWeight - (160 * (numMeth)) - (1000 * (numSatellite));
				numMeth = 0; numSatellite = 0; 
			
				// reset possibly restricted buildings!
				totalWeight = totalWeight - (1000 * (numMinExt)) - (1000 * (numDozer)) - (1000 * (numSatellite)) - (70 * (numColonist));
				numMinExt = 0; numDozer = 0; numSatellite = 0; numColonist = 0; 

			}
			
			// The rocket 2 button requires numGeolab to equal 1 for this level.
			if ((PlayerPrefs.GetInt("numGeolab" + LevStr) == 1) && GUI.Button(new Rect(156, 14, 32, 50),	"" , butR3)) {
				showRocketNew = 0; 
				GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
				
				Vector3 myPos = GameObject.Find("launch1").transform.position; 
				myPos.y = -5.730698f; 
				GameObject.Find("launch1").transform.position = myPos; 	
			
				Vector3 myPos2 = GameObject.Find("launch3").transform.position; 
				myPos2.y = -200; 
				GameObject.Find("launch3").transform.position = myPos2; 						

				
				rocketType = 2; 
				if (maxWeight == 22000) totalWeight = totalWeight - 14000; 
				if (maxWeight == 22600) totalWeight = totalWeight - 14000; 
				
				maxWeight = 7000; 
				
				// Places the fairing at its working local height for the satellite rocket.
				Vector3 myPos3 = farring.transform.localPosition; 
				myPos3.y = 7.109619f; 
				farring.transform.localPosition = myPos3; 				
							
				// Removes every item except satellites. The sliders stay because rocket 2 still
				// shows food, water and supplies. Example: 2 rovers and 1 extractor take 560 kg
				// off.
				totalWeight = totalWeight - (600 * (numForklift)) - (1000 * (numMinExt)) - (1000 * (numDozer)) - (70 * (numColonist)) - (200 * (numRovers)) - (160 * (numMeth)) - (100 * (numAstronaut));
				numRovers = 0; numMeth = 0; numAstronaut = 0; numColonist = 0; numMinExt = 0; numDozer = 0; numForklift = 0; 

			}

			
			// Rocket 3 is offered only when the global flag is exactly 1 and the same colonist
			// conditions as rocket 1 hold.
			if (isRocket3 == 1) {
				if ((PlayerPrefs.GetInt("allowColonists" + LevStr) > 0) && (PlayerPrefs.GetInt("RocketLanded" + LevStr) == 0) && (GUI.Button(new Rect(120, 14, 32, 50),	"" , butR4))) {
					showRocketNew = 0; 
					GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
					
					rocketType = 3; 
					
					Vector3 myPos = GameObject.Find("launch1").transform.position; 
					myPos.y = -100; 
					GameObject.Find("launch1").transform.position = myPos; 	
				
					Vector3 myPos2 = GameObject.Find("launch3").transform.position; 
					myPos2.y = -3; 
					GameObject.Find("launch3").transform.position = myPos2; 						

					
					// Uses the same 14000 kg step as rocket 1. Coming from rocket 1, the cap rises
					// by 600 kg and totalWeight does not change.
					if (maxWeight == 7000) totalWeight = totalWeight + 14000; 
					maxWeight = 22600; 	
					
					// remove fuel tanks
				
					Vector3 myPos3 = farring2.transform.localPosition; 
					// Moves the second fairing far out of view for this rocket.
					myPos3.y = -1000.10962f; 
					farring2.transform.localPosition = myPos3; 				
				
					// change texture + nose. 
					PlayerPrefs.SetInt("CurrentRocketSkin", 2); 

					totalWeight = totalWeight - (600 * (numForklift)) - (1000 * (numMinExt)) - (1000 * (numDozer)) - (1000 * (numSatellite)) - (200 * (numRovers)) - (160 * (numMeth)) - (100 * (numAstronaut));
					// Rocket 3 hides the sliders, so their weight is taken off and they are reset:
					// 10 kg per food or water step and 60 kg per crate. Otherwise hidden cargo
					// would still count and would still be written at launch.
					totalWeight = totalWeight - (hSliderValue * 10) - (hSliderValue3 * 10) - (hSliderValue2 * 60); // the food, water and supplies sliders hide
					hSliderValue = 0; hSliderValue2 = 0; hSliderValue3 = 0;
					
					// reset possibly restricted buildings!
					numSatellite = 0; 
					numRovers = 0; numMeth = 0; numAstronaut = 0; numMinExt = 0; numDozer = 0; numForklift = 0; 
		
				}		
			}
			
			// The tutorial panel shows only while intro is 1, and Start sets intro to 0.
			if (intro == 1) { 				
				// show intro menu box.
				GUI.DrawTexture(new Rect(Screen.width - 320, 20, 300, 261), menubar4);	
				if (GUI.Button(new Rect(Screen.width - 280, 230, 100, 30), "Close tutorial")) intro = 0;                        				
				if (GUI.Button(new Rect(Screen.width - 150, 230, 100, 30), "Next >")) page +=1; 
				if (page == 1) introText = "Congratulations! The government has approved funding for a Mars exploration and colonization program! We've got enough in the current budget for a launch every year for the next five years. If our program is successful, it's likely that more launches will be added."; 
				if (page == 2) introText = "It's time to load up our rocket! This rocket has enough juice to send 7000kg to the surface of Mars. Our lander is 6000kg, so that leaves 1000kg free. We can't start sending astronauts until we have a return vehicle on the surface, fueled and ready to come back home (we want to make sure we can bring them home!). However we can send along a rover to start exploring."; 
				if (page == 3) introText = "We might also consider a Methane Extractor. That will start to extract methane from the atmosphere, which we can use as propellant to refill our lander tanks for the return trip home. If we've got some extra space, we might as well start bringing up food and other supplies that our astronauts will eventually need!"; 
				GUI.Label(new Rect(Screen.width - 300, 46, 265, 230), introText);

				
			}
			
			
				// Icon x position for each list row. It moves right by fullscreen only on tall
				// screens, so with fullscreen at 15 the icons sit at 175.
				int guiIcon = 160; 
				int guiPosY = 10;
				if ((Screen.height - 290) > 508) guiIcon = guiIcon + fullscreen; 
				
			// The three sliders are drawn for every rocket except rocket 3.
			if (rocketType != 3) {
			// food
				int btw = 39; // slider width
				// Records the food weight before the slider call; the new slider weight minus this
				// value is the delta. Example: moving from 5 to 12 adds 120 - 50 = 70 kg.
				oldFood = (hSliderValue * 10); 
				// The float slider value is cast to int, which truncates it to whole steps from 0
				// to 40.
				hSliderValue = (int)GUI.HorizontalSlider(new Rect(30, Screen.height - 190, 240 - btw, 15), hSliderValue,  0f, 40f);
				totalWeight = totalWeight + (hSliderValue * 10) - oldFood; 
				GUI.Label(new Rect(30, Screen.height - 205, 100, 30), "Food", blackText);
				GUI.Label(new Rect(30, Screen.height - 205, 240 - btw, 30), (hSliderValue * 10) + " kg", textStyle);
				
				// The arrow buttons step one unit at a time. The slider has already applied its
				// delta this pass, so oldFood still holds the weight before the step, and the
				// change comes out as exactly 10 kg. Example: at 5, left makes 4 and adds 40 - 50.
				if (GUI.Button(new Rect(240 - 4, Screen.height - 205, 23, 31), "" , lButLeft)) {
					if (hSliderValue > 0) {
						hSliderValue = hSliderValue - 1; 
						totalWeight = totalWeight + (hSliderValue * 10) - oldFood; 
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
					}
				}
				
				
				if (GUI.Button(new Rect(262 - 3, Screen.height - 205, 24, 31), "" , lButRight)) {
					if (hSliderValue < 40) {
						hSliderValue = hSliderValue + 1; 
						totalWeight = totalWeight + (hSliderValue * 10) - oldFood; 
						
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				

					}
				}
				
			

			// water
			oldWater = (hSliderValue3 * 10); 
			// Water uses the same before-and-after scheme with oldWater, at 10 per step.
			hSliderValue3 = (int)GUI.HorizontalSlider(new Rect(30, Screen.height - 160, 240- btw, 15), hSliderValue3,  0f, 40f);
			totalWeight = totalWeight + (hSliderValue3 * 10) - oldWater; 
			
			GUI.Label(new Rect(30, Screen.height - 175, 100, 30), "Water", blackText);
			GUI.Label(new Rect(30, Screen.height - 175, 240 - btw, 30), (hSliderValue3 * 10) + " L", textStyle);
			
			if (GUI.Button(new Rect(240 - 4, Screen.height - 175, 23, 31), "" , lButLeft)) {
				if (hSliderValue3 > 0) {
					hSliderValue3 = hSliderValue3 - 1; 
					totalWeight = totalWeight + (hSliderValue3 * 10) - oldWater; 
						
					GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}
			}
			
			
			if (GUI.Button(new Rect(262 - 3, Screen.height - 175, 24, 31), "" , lButRight)) {
				if (hSliderValue3 < 40) {
					hSliderValue3 = hSliderValue3 + 1; 
					totalWeight = totalWeight + (hSliderValue3 * 10) - oldWater; 
						
					GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}
			}

			// Supplies keep their previous weight in a local variable. Each crate weighs 60 kg, so
			// 0 to 20 crates span 0 to 1200 kg.
			int oldSupplies = hSliderValue2 * 60; 
			hSliderValue2 = (int)GUI.HorizontalSlider(new Rect(30, Screen.height - 130, 240 - btw, 15), hSliderValue2,  0f, 20f);
			totalWeight = totalWeight + (hSliderValue2 * 60) - oldSupplies; 
			
			GUI.Label(new Rect(30, Screen.height - 145, 100, 30), "Supplies", blackText);
			GUI.Label(new Rect(30, Screen.height - 145, 240 - btw, 30), hSliderValue2 + " crates", textStyle);
			
			if (GUI.Button(new Rect(240 - 4, Screen.height - 145, 23, 31), "" , lButLeft)) {
				if (hSliderValue2 > 0) {
					hSliderValue2 = hSliderValue2 - 1; 
					totalWeight = totalWeight + (hSliderValue2 * 60) - oldSupplies; 
						
					GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}
			}
			
			
			if (GUI.Button(new Rect(262 - 3, Screen.height - 145, 24, 31), "" , lButRight)) {
				if (hSliderValue2 < 20) {
					hSliderValue2 = hSliderValue2 + 1; 
					totalWeight = totalWeight + (hSliderValue2 * 60) - oldSupplies; 
						
					GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}
			}

			}			
		
			
			// vehicles
			itemNumber = 0; 
			
			// The viewport height is the screen height minus 290 pixels. The 680-pixel content
			// holds eight 85-pixel rows, so the list scrolls only on shorter screens.
			scrollViewVector = GUI.BeginScrollView(new Rect(30, 72, 246, Screen.height - 290),scrollViewVector, new Rect(0, 0, 228, 680));

			// Each row box is 80 pixels tall, leaving a 5-pixel gap, and is widened by fullscreen.
			GUI.Box(new Rect(0, (itemSize * itemNumber), 228+fullscreen, itemSize - 5), string.Empty);	
			GUI.Label(new Rect(5, 5 + (itemSize * itemNumber), 160,30), "Small Rover");
			GUI.Label(new Rect(5, 20 + (itemSize * itemNumber), 160,30), "Weight: 200kg");
			GUI.DrawTexture(new Rect(guiIcon, guiPosY + (itemSize*itemNumber), 60, 60), miniRover);	
			// Rovers can be changed on rockets 0 and 1 only. There is no upper count, so the
			// launch weight check is the only limit.
			if ((rocketType != 2) && (rocketType != 3)) {
				if (GUI.Button(new Rect(5, 50 + (itemSize * itemNumber), 20, 20),"-" , whiteButton)) {
					if (numRovers > 0) {
						numRovers = numRovers - 1; 
						totalWeight = totalWeight - 200; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
					}
				}
				
				if (GUI.Button(new Rect(30, 50 + (itemSize * itemNumber), 20, 20),"+" , whiteButton)) {
						numRovers = numRovers + 1; 
						totalWeight = totalWeight + 200; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}
			}		
			
			// The ? button sets infoNumber to the row index (0 for rovers) and opens the info
			// window.
			if (GUI.Button(new Rect(100, 50 + (itemSize * itemNumber), 50, 20),"?  ")) {
				infoNumber = itemNumber; 
				graphWindow = 1; 
				GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
			}			
			
			GUI.Label(new Rect(60, 50 + (itemSize * itemNumber), 100,30), numRovers.ToString());
			itemNumber++; 

			GUI.Box(new Rect(0, (itemSize * itemNumber), 228+fullscreen, itemSize - 5), string.Empty);	
			GUI.Label(new Rect(5, 5 + (itemSize * itemNumber), 160,30), "Methane Extractor");
			GUI.Label(new Rect(5, 20 + (itemSize * itemNumber), 160,30), "Weight: 160kg");
			GUI.DrawTexture(new Rect(guiIcon, guiPosY + (itemSize*itemNumber), 60, 60), miniMethaneExtractor);	
			// Methane extractors are offered only on rocket 0, and the + button is hidden once the
			// count reaches 1.
			if (rocketType == 0) {
				if (GUI.Button(new Rect(5, 50 + (itemSize * itemNumber), 20, 20),"-" , whiteButton)) {
					if (numMeth > 0) {
						numMeth = numMeth - 1; 
						totalWeight = totalWeight - 160; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
					}
				}
				
				
				if (numMeth < 1) {
					if (GUI.Button(new Rect(30, 50 + (itemSize * itemNumber), 20, 20),"+" , whiteButton)) {
							numMeth = numMeth + 1; 
							totalWeight = totalWeight + 160; 
						
							GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
					}
				}
			}			
			
				if (GUI.Button(new Rect(100, 50 + (itemSize * itemNumber), 50, 20),"?  ")) {
							infoNumber = itemNumber; 
							graphWindow = 1; 
							GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}			
			
			GUI.Label(new Rect(60, 50 + (itemSize * itemNumber), 100,30), numMeth.ToString());
			itemNumber++; 
			

			
			GUI.Box(new Rect(0, (itemSize * itemNumber), 228+fullscreen, itemSize - 5), string.Empty);	
			GUI.Label(new Rect(5, 5 + (itemSize * itemNumber), 160,30), "Astronaut");
			GUI.Label(new Rect(5, 20 + (itemSize * itemNumber), 160,30), "Weight: 100kg");
			GUI.DrawTexture(new Rect(guiIcon, guiPosY + (itemSize*itemNumber), 60, 60), miniAstronaut);	
			// Astronauts follow the rover rule: rockets 0 and 1 only, with no cap besides the
			// launch weight check.
			if ((rocketType != 2) && (rocketType != 3)) {
				if (GUI.Button(new Rect(5, 50 + (itemSize * itemNumber), 20, 20),"-" , whiteButton)) {
					if (numAstronaut > 0) {
						numAstronaut = numAstronaut - 1; 
						totalWeight = totalWeight - 100; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
					}
				}
				
				if (GUI.Button(new Rect(30, 50 + (itemSize * itemNumber), 20, 20),"+" , whiteButton)) {
						numAstronaut = numAstronaut + 1; 
						totalWeight = totalWeight + 100; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}
			}	
			
			if (GUI.Button(new Rect(100, 50 + (itemSize * itemNumber), 50, 20),"?  ")) {
				infoNumber = itemNumber; 
				graphWindow = 1; 
				GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
			}			
			
			
			GUI.Label(new Rect(60, 50 + (itemSize * itemNumber), 100,30), numAstronaut.ToString());
			itemNumber++; 
			
			
			GUI.Box(new Rect(0, (itemSize * itemNumber), 228+fullscreen, itemSize - 5), string.Empty);	
			GUI.Label(new Rect(5, 5 + (itemSize * itemNumber), 160,30), "Forklift");
			GUI.Label(new Rect(5, 20 + (itemSize * itemNumber), 160,30), "Weight: 600kg");
			GUI.DrawTexture(new Rect(guiIcon, guiPosY + (itemSize*itemNumber), 60, 60), miniForklift);	
			// Forklifts, at 600 kg each, follow the same rule.
			if ((rocketType != 2) && (rocketType != 3)) {
				if (GUI.Button(new Rect(5, 50 + (itemSize * itemNumber), 20, 20),"-" , whiteButton)) {
					if (numForklift > 0) {
						numForklift = numForklift - 1; 
						totalWeight = totalWeight - 600; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
					}
				}
				
				if (GUI.Button(new Rect(30, 50 + (itemSize * itemNumber), 20, 20),"+" , whiteButton)) {
						numForklift = numForklift + 1; 
						totalWeight = totalWeight + 600; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}
			}	
			
				if (GUI.Button(new Rect(100, 50 + (itemSize * itemNumber), 50, 20),"?  ")) {
                infoNumber = itemNumber; 

					graphWindow = 1; 
					GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}			
			

			
			GUI.Label(new Rect(60, 50 + (itemSize * itemNumber), 100,30), numForklift.ToString());
			itemNumber++; 
			

			
			GUI.Box(new Rect(0, (itemSize * itemNumber), 228+fullscreen, itemSize - 5), string.Empty);	
			GUI.Label(new Rect(5, 5 + (itemSize * itemNumber), 160,30), "Colonist");
			GUI.Label(new Rect(5, 20 + (itemSize * itemNumber), 160,30), "Weight: 70kg");
			GUI.DrawTexture(new Rect(guiIcon, guiPosY + (itemSize*itemNumber), 60, 60), miniColonist);	
			// Colonists come in groups of four at 70 kg each, so each click moves 280 kg.
			if ((rocketType == 1) || (rocketType == 3)) {
				if (GUI.Button(new Rect(5, 50 + (itemSize * itemNumber), 20, 20),"-" , whiteButton)) {
					if (numColonist > 0) {
						numColonist = numColonist - 4; 
						totalWeight = totalWeight - 280; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
					}
				}
				
				int rocketMaxColonist = 12; 
				if (rocketType == 3) rocketMaxColonist = 36; 
					// The + button shows while the count is below the rocket cap (12, or 36 on
					// rocket 3) and four more would still fit in free housing. Example: capacity
					// 10 and population 2 leave 8 free. From 0, 3 < 8 allows 4; from 4, 7 < 8
					// allows 8; from 8, 11 < 8 stops.
					if ((numColonist < rocketMaxColonist) && (((numColonist+3) < thisPopCapacity-thisPop))) {
						if (GUI.Button(new Rect(30, 50 + (itemSize * itemNumber), 20, 20),"+" , whiteButton)) {
							numColonist = numColonist + 4; 
							totalWeight = totalWeight + 280; 
						
							GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
						}
					}

				// The colonist count is labelled only when the colonist buttons are shown.
				GUI.Label(new Rect(60, 50 + (itemSize * itemNumber), 100,30), numColonist.ToString());
			}	
			
				if (GUI.Button(new Rect(100, 50 + (itemSize * itemNumber), 50, 20),"?  ")) {
                infoNumber = itemNumber; 

					graphWindow = 1; 
					GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}	
			itemNumber++; 

			
			GUI.Box(new Rect(0, (itemSize * itemNumber), 228+fullscreen, itemSize - 5), string.Empty);	
			GUI.Label(new Rect(5, 5 + (itemSize * itemNumber), 160,30), "Mineral Extractor");
			GUI.Label(new Rect(5, 20 + (itemSize * itemNumber), 160,30), "Weight: 1000kg");
			GUI.DrawTexture(new Rect(guiIcon, guiPosY + (itemSize*itemNumber), 60, 60), miniMiner);	
			// Mineral extractors can be changed on rocket 1 only.
			if (rocketType == 1) {
				if (GUI.Button(new Rect(5, 50 + (itemSize * itemNumber), 20, 20),"-" , whiteButton)) {
					if (numMinExt > 0) {
						numMinExt = numMinExt - 1; 
						totalWeight = totalWeight - 1000; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
					}
				}
				
				if (GUI.Button(new Rect(30, 50 + (itemSize * itemNumber), 20, 20),"+" , whiteButton)) {
						numMinExt = numMinExt + 1; 
						totalWeight = totalWeight + 1000; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}
				
				GUI.Label(new Rect(60, 50 + (itemSize * itemNumber), 100,30), numMinExt.ToString());
			}	
			
				if (GUI.Button(new Rect(100, 50 + (itemSize * itemNumber), 50, 20),"?  ")) {
                infoNumber = itemNumber; 

					graphWindow = 1; 
					GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}	
			itemNumber++; 

			
			GUI.Box(new Rect(0, (itemSize * itemNumber), 228+fullscreen, itemSize - 5), string.Empty);	
			GUI.Label(new Rect(5, 5 + (itemSize * itemNumber), 160,30), "RMV-20");
			GUI.Label(new Rect(5, 20 + (itemSize * itemNumber), 160,30), "Weight: 1000kg");
			GUI.DrawTexture(new Rect(guiIcon, guiPosY + (itemSize*itemNumber), 60, 60), miniDozer);	
			// Dozers can be changed on rocket 1 only.
			if (rocketType == 1) {
				if (GUI.Button(new Rect(5, 50 + (itemSize * itemNumber), 20, 20),"-" , whiteButton)) {
					if (numDozer> 0) {
						numDozer = numDozer - 1; 
						totalWeight = totalWeight - 1000; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
					}
				}
				
				if (GUI.Button(new Rect(30, 50 + (itemSize * itemNumber), 20, 20),"+" , whiteButton)) {
						numDozer = numDozer + 1; 
						totalWeight = totalWeight + 1000; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}
				
				GUI.Label(new Rect(60, 50 + (itemSize * itemNumber), 100,30), numDozer.ToString());
				
			}	
			
				if (GUI.Button(new Rect(100, 50 + (itemSize * itemNumber), 50, 20),"?  ")) {
					infoNumber = itemNumber; 

					graphWindow = 1; 
					GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}	
			itemNumber++; 
			
			
			GUI.Box(new Rect(0, (itemSize * itemNumber), 228+fullscreen, itemSize - 5), string.Empty);	
			GUI.Label(new Rect(5, 5 + (itemSize * itemNumber), 160,30), "Weather Satellite");
			GUI.Label(new Rect(5, 20 + (itemSize * itemNumber), 160,30), "Weight: 1000kg");
			GUI.DrawTexture(new Rect(guiIcon, guiPosY + (itemSize*itemNumber), 60, 60), miniSatellite);	
			// Satellites can be changed on rocket 2 only.
			if (rocketType == 2) {
				if (GUI.Button(new Rect(5, 50 + (itemSize * itemNumber), 20, 20),"-" , whiteButton)) {
					if (numSatellite > 0) {
						numSatellite = numSatellite - 1; 
						totalWeight = totalWeight - 1000; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
					}
				}
				
				if (GUI.Button(new Rect(30, 50 + (itemSize * itemNumber), 20, 20),"+" , whiteButton)) {
						numSatellite = numSatellite + 1; 
						totalWeight = totalWeight + 1000; 
					
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}
				
				GUI.Label(new Rect(60, 50 + (itemSize * itemNumber), 100,30), numSatellite.ToString());
				
			}	
			
				if (GUI.Button(new Rect(100, 50 + (itemSize * itemNumber), 50, 20),"?  ")) {
                infoNumber = itemNumber; 

					graphWindow = 1; 
					GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				}	
			itemNumber++; 
			
			GUI.EndScrollView();

		
		
			GUIStyle textStyle2 = new GUIStyle();
			textStyle2.normal.textColor = new Color(1, 0.2f, 0.2f); 
			textStyle2.fontStyle = FontStyle.Bold; 
			textStyle2.alignment = TextAnchor.UpperLeft;
		 
			GUI.Label(new Rect(30, Screen.height - 81, 260, 30), "Max allowable weight: " + maxWeight + " kg", blackText);
			// Totals over capacity are drawn in bold red, and the launch button refuses them.
			if (totalWeight > maxWeight) GUI.Label(new Rect(30, Screen.height - 99, 260, 30), "Total weight: " + totalWeight + " kg", textStyle2); 
			else GUI.Label(new Rect(30, Screen.height - 99, 260, 30), "Total weight: " + totalWeight + " kg", blackText);
			
			
			if (GUI.Button(new Rect(27, Screen.height - 60, 250, 40), "Launch!", whiteButton)) {
				// Allows totals up to and including maxWeight, such as exactly 7000 of 7000.
				if (totalWeight < (maxWeight+1)) {
					// On a level with no sols yet, choosing astronauts opens the info window as a
					// confirmation instead of launching. The window is centred by subtracting half
					// its 400x207 size from the screen centre. The real launch then comes from its
					// Launch button.
					if ((PlayerPrefs.GetInt("Sols" + LevStr) == 0) && (numAstronaut > 0)) {
						infoNumber = 999; // special code for astronaut confirmation check, but nothing else.
						graphWindow = 1; 
						graphWindowRect = new Rect(Screen.width / 2 - (200 ), Screen.height / 2 - (103), 400, 207);

					} else {
						// Closes all three windows so they do not draw over the launch animation.
						graphWindow = 0; 
						graphWindow2 = 0; 
						graphWindow3 = 0; 
						
						GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();	 
						
						// store payload to PlayerPrefs for later. 
						PlayerPrefs.SetInt("Launch_SmallRover"+LevStr, numRovers); 
						PlayerPrefs.SetInt("Launch_MethaneExtractor"+LevStr, numMeth); 
						PlayerPrefs.SetInt("Launch_Food"+LevStr, hSliderValue); 
						PlayerPrefs.SetInt("Launch_Supplies"+LevStr, hSliderValue2); 
						PlayerPrefs.SetInt("Launch_Water"+LevStr, hSliderValue3);
						PlayerPrefs.SetInt("Launch_Astronaut"+LevStr, numAstronaut);
						PlayerPrefs.SetInt("Launch_Colonist"+LevStr, numColonist);
						PlayerPrefs.SetInt("Launch_MinExt"+LevStr, numMinExt);
						PlayerPrefs.SetInt("Launch_Dozer"+LevStr, numDozer); 
						PlayerPrefs.SetInt("Launch_Forklift"+LevStr, numForklift);
						PlayerPrefs.SetInt("Launch_Satellite"+LevStr, numSatellite);
						PlayerPrefs.SetInt("Launch_RocketType", rocketType);
			
						// The next OnGUI pass picks up launchAnim 1, and timer starts the
						// countdown that Update checks.
						launchAnim = 1; 
						timer = (int)Mathf.Round(Time.time);
					}
				}	
			}
		
			
		} else if (launchAnim == 1) {
			// Moves to state 2 straight away, so the animation and rocket launches start only once
			// even though OnGUI runs several times per frame.
			launchAnim = 2; 
			GetComponent<Animation>().Play("launch_zoomback");
			
		
			// Rockets 0 and 2 fire the launch1 and launch2 objects; rockets 1 and 3 fire launch3.
			if ((rocketType == 0) || (rocketType == 2)) { 
				// normal rocket
				GameObject.Find("launch1").GetComponent<launch_rocket>().Launch(1); 
				GameObject.Find("launch2").GetComponent<launch_rocket>().Launch(2); 
			} else {
				// new rocket
                GameObject.Find("launch3").GetComponent<launch_rocket>().Launch(3); 
			}
			
		} else {
			
			// During the animation a skip button sets goLoad early. The button is hidden once
			// loading has begun.
			if (goLoad != 1) if (GUI.Button(new Rect(40, Screen.height - 140, 283, 99),"", skipButton)) {
				goLoad = 1; 
				GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();	
			} 
		}
	}

	/// <summary>
	/// Draws the unit description chosen by infoNumber, or the launch confirmation when it is 999.
	/// A value with no matching case leaves icon, title and text null.
	/// </summary>
	public void MakeGraphWindow (int windowID) {

		// dimensions for help elements
		int posX = 100;

		Texture2D icon = null; 
		string tit = null; string Help = null; 
		if (infoNumber == 0) {
			icon = miniRover; 
			tit = "Mars Rover"; 
			Help = "Mars rovers are essential for exploring the Martian surface and for locating minerals and other natural resources.\n\nRovers are self-sustaining thanks to a solar panel, and do not require any resources to operate."; 
		} else if (infoNumber == 2) {
			icon = miniAstronaut; 
			tit = "Astronaut"; 
			Help =  "Astronauts require 240 kg of food and 120 L of water to survive between launches, or 2 kg of food and 1 L of water per sol. Astronauts require a place to live (a lander is fine).\n\nBefore sending astronauts to the Martian surface, it is a good idea to send an unmanned lander with food, water, supplies, and a rover to search for ice.";		
		} else if (infoNumber == 1) { 
			icon = miniMethaneExtractor; 
			tit = "Methane Extractor"; 
			Help = "Methane extractors generate rocket fuel by extracting methane from the Martian atmosphere. These units are automated, and provide a good way to refuel landers for the return trip to Earth. Unfortunately these units do not provide enough fuel for larger rockets.";		
		} else if (infoNumber == 3) { 
			icon = miniForklift; 
			tit = "Forklift"; 
			Help = "Forklifts are capable of carrying up to six supply boxes. These machines can greatly speed up the construction of a colony, as astronauts can carry only one supply box at a time. Once an astronaut has initiated construction of a building, a forklift can drop off the remaining supplies to complete the structure.";		
		} else if (infoNumber == 4) { 
			icon = miniColonist; 
			tit = "Colonist"; 
			Help = "Colonists are required to build some of the more advanced laboratories and buildings that the colony needs to grow. If the population of the colony is not high enough, buildings will start to fall into disrepair. Colonists require 1 kg of food and 1 kg of water per sol.\n\nRequires: Launchpad";		
		} else if (infoNumber == 6) { 
			icon = miniDozer; 
			tit = "Dozer"; 
			Help = "Dozers are heavy machinery, and require a large rocket to bring to the Martian surface. These machines can easily push boulders, clearing space for more development.\n\nRequires: Launchpad";		
		} else if (infoNumber == 5) { 
			icon = miniMiner; 
			tit = "Resource Miner"; 
			Help = "There are several resources available to mine on the Martian surface. Gypsum, clay, and ore may all be extracted with a miner. Once a load of minerals has been mined, the miner must return to a refinery to process the load.\n\nRequires: Launchpad";		
		} else if (infoNumber == 7) { 
			icon = miniSatellite; 
			tit = "Weather Satellite"; 
			Help = "A weather satellite, coupled with a radar array on the Martian surface, allows meteorite and dust storms to be predicted in advance. Build multiple radar systems to increase the lead time on weather events. A geology lab is required to launch a weather satellite.";		
		} else if (infoNumber == 99) { 
			icon = miniMars; 
			tit = "Suggested Launch Payloads"; 
			Help = "A new launch will occur every 120 sols (Martian days). Our scientists have suggested that it might be wise to send supplies and a rover on the first launch to characterize the Martain landscape before sending the first astronaut. Three possible launch payloads have been provided as suggestions.";	
		} else if (infoNumber == 999) { 
			icon = miniMars; 
			tit = "Confirm Launch"; 
			Help = "Are you sure you wish to send an astronaut on the first launch? Astronauts require 240 kg of food and 120 L of water to survive between launches. It is recommended to first send an unmanned launch with food, water, supplies, and a rover to search for water.";					
		}
		
		GUIStyle textStyle = new GUIStyle();
		textStyle.normal.textColor = Color.white;
		textStyle.fontSize = 12;
		textStyle.wordWrap = true; 
		textStyle.alignment = TextAnchor.UpperLeft;


		GUIStyle textStyle2 = new GUIStyle();
		textStyle2.normal.textColor = Color.white;
		textStyle2.fontSize = 12;
		textStyle2.fontStyle = FontStyle.Bold; 
		textStyle2.alignment = TextAnchor.LowerCenter;
		// The preset help and the confirmation use the bare title; unit entries get the "Unit
		// Information:" prefix.
		string myStr = "Unit Information: " + tit;
		if (infoNumber == 999) myStr = tit; 
		if (infoNumber == 99) myStr = tit; 
		
		GUI.Label(new Rect(6, 0, 400,25), myStr, textStyle2);
		GUI.DrawTexture(new Rect(posX - 84, 42, 60, 60), icon);	
		GUI.Label(new Rect(posX - 14, 42, 294 ,  120), Help, textStyle);
		
		if (infoNumber == 999) { 
			// different bottom buttons
			if (GUI.Button(new Rect(10, 171, 189, 26), "Cancel", whiteButton)) {
				graphWindow = 0; 
				GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();	
			}				
			
			// Confirming repeats the Launch handler in OnGUI: the windows close, the same payload
			// keys are written, and launchAnim and timer are set. Any key added in one place
			// therefore belongs in the other as well.
			if (GUI.Button(new Rect(201, 171, 189, 26), "Launch", whiteButton)) {
				graphWindow = 0; 
				graphWindow2 = 0; 
				graphWindow3 = 0; 
				
				GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();	 
				
				// store payload to PlayerPrefs for later. 
				PlayerPrefs.SetInt("Launch_SmallRover"+LevStr, numRovers); 
				PlayerPrefs.SetInt("Launch_MethaneExtractor"+LevStr, numMeth); 
				PlayerPrefs.SetInt("Launch_Food"+LevStr, hSliderValue); 
				PlayerPrefs.SetInt("Launch_Supplies"+LevStr, hSliderValue2); 
				PlayerPrefs.SetInt("Launch_Water"+LevStr, hSliderValue3);
				PlayerPrefs.SetInt("Launch_Astronaut"+LevStr, numAstronaut);
				PlayerPrefs.SetInt("Launch_Colonist"+LevStr, numColonist);
				PlayerPrefs.SetInt("Launch_MinExt"+LevStr, numMinExt);
				PlayerPrefs.SetInt("Launch_Dozer"+LevStr, numDozer); 
				PlayerPrefs.SetInt("Launch_Forklift"+LevStr, numForklift);
				PlayerPrefs.SetInt("Launch_Satellite"+LevStr, numSatellite);
				PlayerPrefs.SetInt("Launch_RocketType", rocketType);
			
				launchAnim = 1; 
				timer = (int)Mathf.Round(Time.time);
			}
		} else {
		
			// close window
			if (GUI.Button(new Rect(10, 171, 380, 26), "Close", whiteButton)) {
				graphWindow = 0; 
				GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();	
			}			
		
		}
		// Only the top 32 pixels act as the drag handle, which leaves the buttons below clickable.
		GUI.DragWindow(new Rect(0,0, 600,32));
	}	

	
	
	/// <summary>
	/// Shows three suggested payloads as unlabelled buttons beneath the helpBuild2 artwork, plus a
	/// ? button that opens the preset help in the info window.
	/// </summary>
	public void MakeGraphWindow2 (int windowID) {

		GUIStyle textStyle = new GUIStyle();
		textStyle.normal.textColor = Color.white;
		textStyle.fontSize = 14;
		textStyle.wordWrap = true; 
		textStyle.alignment = TextAnchor.UpperLeft;


		GUIStyle textStyle2 = new GUIStyle();
		textStyle2.normal.textColor = Color.white;
		textStyle2.fontSize = 12;
		textStyle2.fontStyle = FontStyle.Bold; 
		textStyle2.alignment = TextAnchor.LowerCenter;
		
		string myStr = string.Empty;

		GUI.Label(new Rect(6, 0, 325,25), myStr, textStyle2);
		
		string Help2 = string.Empty; 

		GUI.Label(new Rect(20, 42, 294 ,  120), Help2, textStyle);
		
		if (GUI.Button(new Rect(260, 79, 50, 20),"?  ")) {
            infoNumber = 99;
			graphWindow = 1; 
			GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
		}	

			// new buttons! Rover #1
			if (GUI.Button(new Rect(9, 108, 308, 82), "")) {
				GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				

				// Each preset sets the counts and writes totalWeight as a fixed figure: the 6000
				// kg base plus these items, 6000 + 2×200 + 160 + 7×60 = 6980. Colonist, extractor,
				// dozer and satellite counts are left as they are.
				numRovers = 2;
				numMeth = 1;
				hSliderValue = 0; // food
				hSliderValue2 = 7; // supplies
				hSliderValue3 = 0; // water
				numAstronaut = 0;
				numForklift = 0;
				totalWeight = 6980; 
			}


			if (GUI.Button(new Rect(9, 192, 308, 82), "")) {
				GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				

				// 6000 + 200 + 160 + 10×10 + 8×60 + 6×10 = 7000, which fills a standard rocket
				// exactly.
				numRovers = 1; 
				numMeth = 1; 
				hSliderValue = 10; 
				hSliderValue2 = 8; 
				hSliderValue3 = 6; 
				numAstronaut = 0; 
				numForklift = 0; 
				totalWeight = 7000; 
			}

			if (GUI.Button(new Rect(9, 276, 308, 82), "")) {
				GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();				
				
				// 6000 + 200 + 25×10 + 7×60 + 13×10 = 7000, giving up the extractor for more food
				// and water.
				numRovers = 1; 
				numMeth = 0; 
				hSliderValue = 25; 
				hSliderValue2 = 7; 
				hSliderValue3 = 13; 
				numAstronaut = 0; 
				numForklift = 0; 
				totalWeight = 7000; 
			}
			
			
		// The artwork is drawn after the buttons. It appears on top, while the buttons still
		// respond to clicks in their areas.
		GUI.DrawTexture(new Rect(0, 0, 325, 400), helpBuild2);	
		if (GUI.Button(new Rect(10, 364, 305, 26), "Close", whiteButton)) {
			graphWindow2 = 0; 
			GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();	
		}			
		
		GUI.DragWindow(new Rect(0,0, 600,32));
	}	

	/// <summary>
	/// Shows the colony's stored figures under a site header for the level numbers listed below;
	/// any other level gets an empty header.
	/// </summary>
	public void MakeGraphWindow3 (int windowID) {

		GUIStyle textStyle = new GUIStyle();
		textStyle.normal.textColor = Color.white;
		textStyle.fontSize = 12;
		textStyle.wordWrap = true; 
		textStyle.alignment = TextAnchor.UpperLeft;


		GUIStyle textStyle2 = new GUIStyle();
		textStyle2.normal.textColor = Color.white;
		textStyle2.fontSize = 12;
		textStyle2.fontStyle = FontStyle.Bold; 
		textStyle2.alignment = TextAnchor.LowerCenter;
		// A year is 669 sols, so 1500 sols reads as 2y 162d. Integer division already drops the
		// fraction, so Floor only turns the result into a float.
		float years = Mathf.Floor(PlayerPrefs.GetInt("Sols" + LevStr) / 669);
		int days = PlayerPrefs.GetInt("Sols" + LevStr) % 669;
		string myStr = string.Empty; 
		if (Lev == 1) myStr = "Gusev Crater  [" + years + "y " + days + "d]"; 
		if (Lev == 2) myStr = "Meridiani Planum  [" + years + "y " + days + "d]"; 
		if (Lev == 3) myStr = "Planum Boreum  [" + years + "y " + days + "d]"; 
		if (Lev == 4) myStr = "Arsia Mons  [" + years + "y " + days + "d]"; 
		if (Lev == 5) myStr = "Hellas Planitia  [" + years + "y " + days + "d]"; 
		if (Lev == 6) myStr = "Solis Lacus  [" + years + "y " + days + "d]"; 
		if (Lev == 7) myStr = "Cydonia  [" + years + "y " + days + "d]"; 
		if (Lev == 10) myStr = "Memnonia  [" + years + "y " + days + "d]"; 
		if (Lev == 99) myStr = "Current Date  [" + years + "y " + days + "d]"; 
		


		GUI.Label(new Rect(0, 0, 239,25), myStr, textStyle2);
		// Rows are 23 pixels apart, starting at y 39.
		int gap = 23; 	
		GUI.Label(new Rect(34, 39 + (0*gap), 226 ,  16), "Population: ", textStyle);
		GUI.Label(new Rect(34, 39 + (1*gap), 226 ,  16), "Food:", textStyle);
		GUI.Label(new Rect(34, 39 + (2*gap), 226 ,  16), "Water:", textStyle);
		GUI.Label(new Rect(34, 39 + (3*gap), 226 ,  16), "Power:", textStyle);
		GUI.Label(new Rect(34, 39 + (4*gap), 226 ,  16), "Ore:", textStyle);
		GUI.Label(new Rect(34, 39 + (5*gap), 226 ,  16), "Gypsum:", textStyle);
		GUI.Label(new Rect(34, 39 + (6*gap), 226 ,  16), "Clay:", textStyle);
		GUI.Label(new Rect(34, 39 + (7*gap), 226 ,  16), "Methane:", textStyle);

		GUI.Label(new Rect(110, 39 + (0*gap), 226 ,  16), thisPop + " / " + thisPopCapacity, textStyle);
		GUI.Label(new Rect(110, 39 + (1*gap), 226 ,  16), thisFood + " kg  (" +  thisFoodDiff + ")", textStyle);
		// Water and methane are floats shown to one decimal place; food and its delta print as
		// stored.
		GUI.Label(new Rect(110, 39 + (2*gap), 226 ,  16), thisWater.ToString("F1") + " L  (" +  thisWaterDiff.ToString("F1") + ")", textStyle);
		GUI.Label(new Rect(110, 39 + (3*gap), 226 ,  16), thisPower + " kWh" , textStyle);
		GUI.Label(new Rect(110, 39 + (4*gap), 226 ,  16), thisOre + " kg", textStyle);
		GUI.Label(new Rect(110, 39 + (5*gap), 226 ,  16), thisGyp + " kg", textStyle);
		GUI.Label(new Rect(110, 39 + (6*gap), 226 ,  16), thisClay + " kg", textStyle);
		GUI.Label(new Rect(110, 39 + (7*gap), 226 ,  16), thisMeth.ToString("F1") + " L", textStyle);
		
		
		if (GUI.Button(new Rect(10, 226, 219, 26), "Close", whiteButton)) {
			graphWindow3 = 0; 
			GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();	
		}			
		
		GUI.DragWindow(new Rect(0,0, 239,32));
	}	

		
	
		
}
