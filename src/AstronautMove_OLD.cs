using System.Collections;
using UnityEngine;

[System.Serializable]
public class AstronautMove_OLD : MonoBehaviour
{
	/// <summary>
	/// World units per second passed to MoveTowards; the turn Slerp uses eight times this value as
	/// its rate.
	/// </summary>
	public float speed = 5f;
	/// <summary>
	/// Build site for the pending placement order. The zero vector means no site; CheckTask and the
	/// pallet collision case test for that with x and z both equal to zero.
	/// </summary>
	public Vector3 autoTarget = new Vector3(0, 0, 0);
	/// <summary>
	/// Code of the pending automatic job. It holds the placement code copied from
	/// UnitManager.placeObj, 99 for a demolition marked on a building, 10001 for a right-click
	/// move, or a construction's own type picked up while feeding it. Zero means idle, which is
	/// what AstroAI waits for before choosing work.
	/// </summary>
	public int autoTargetTask = 0;
	/// <summary>
	/// Set to 1 once FindBox has chosen a supply source for the current site, so CheckTask stops
	/// searching; it also allows taking a forklift box while the unit is not selected.
	/// </summary>
	public int autoTargetBox = 0;
	/// <summary>
	/// Current action code. Building codes select a spawn branch in Update; 12 ferries boxes to
	/// pallets, 98 walks to repair, 99 demolishes the next building touched, 200 is cleared on any
	/// trigger contact, and 0 means no action.
	/// </summary>
	public int task = 0;
	/// <summary>
	/// Prefab for the marker that shows a reserved build area; autoTargetObjCurrent holds the live
	/// instance, and its position plus autoTargetX and autoTargetY describe which grid cells are
	/// reserved.
	/// </summary>
	public GameObject autoTargetObj;
	public GameObject autoTargetObjCurrent;
	/// <summary>
	/// Half extents copied from mouseGrid.scalex and scalez. Reservation loops run from position
	/// minus extent up to position plus extent, so an extent of 2 covers four cells on that axis.
	/// </summary>
	public int autoTargetX;
	public int autoTargetY;
	/// <summary>
	/// Placement cursor whose position, rotation and scale are copied when an order is given.
	/// </summary>
	public GameObject gridsize;
	/// <summary>
	/// Where the finished building is instantiated; set only by SetTargetPositionNext, separate
	/// from buildPosition, which is the walk target and the grid cell stamped afterwards.
	/// </summary>
	private Vector3 finalBuildPosition;
	/// <summary>
	/// mouseGrid.swap at the moment of ordering; only the mining and farm-parent spawn branches
	/// read it to pick a yaw of 0 or 270 degrees.
	/// </summary>
	private int finalBuildRotation = 0;
	
	/// <summary>
	/// Finished-building prefabs used by the mining, factory and hall level 2 branches; the Road
	/// variants replace them when UnitManager.Lev is 10.
	/// </summary>
	public GameObject bHall1;
	public GameObject bHall2;
	public GameObject bHall3;
	public GameObject bHall1Road;
	public GameObject bHall2Road;
	/// <summary>
	/// Prefab spawned when task 12 places a new pallet.
	/// </summary>
	public GameObject bPallet;
	
	/// <summary>
	/// Final walk destination; once the unit is within SnapTo of it, Update snaps onto it and
	/// treats the unit as arrived.
	/// </summary>
	private Vector3 targetPosition;
	/// <summary>
	/// Position whose grid cell receives the task code after a build, and where the unit is sent
	/// back after spawning.
	/// </summary>
	private Vector3 buildPosition;
	private CharacterController character;
	/// <summary>
	/// Arrival radius in world units for the snap in Update and for the standing-still test in
	/// AstroAI.
	/// </summary>
	public float SnapTo = 0.5f;
	/// <summary>
	/// Unit ID assigned by SetID. It is stored boxed and compared with UnitManager.CurrentUnit
	/// through object.Equals, which is how every "is this unit selected" test works; OnMouseDown
	/// unboxes it to int, so SetID must run before the unit can be clicked.
	/// </summary>
	private object uNumber;	
	/// <summary>
	/// Selection ring that OnMouseDown places under the unit and Update keeps following it while
	/// selected.
	/// </summary>
	public GameObject sBox;
	public string opDate;
	/// <summary>
	/// Pending second leg of a trip. An x above zero means it is set; it is also one of the
	/// conditions for spawning a building, and many paths clear it by zeroing x.
	/// </summary>
	private Vector3 targetPositionNext;

	/// <summary>
	/// Visible box model. A y above zero means a box is shown as carried, a y below zero means
	/// hidden; several collision branches test this height rather than holdingBox, so the two must
	/// be changed together through SetCarryingHeight.
	/// </summary>
	public GameObject carrying;

	/// <summary>
	/// mouseGrid.swap captured in SetTask and passed to each construction holder's SetRotation.
	/// </summary>
	private int buildRotation = 0;

	/// <summary>
	/// Route points set by SetA and SetB; SetB raises loop to 1, and most stop paths reset loop to
	/// 0. loop is also written into the saved action string.
	/// </summary>
	private Vector3 ptA = new Vector3(0,0,0);
	private Vector3 ptB = new Vector3(0,0,0);
	private int loop = 0;
	/// <summary>
	/// Boxed arrival radius around autoTarget that triggers a spawn; SetTask picks it by building
	/// footprint, and Update reads it back with Convert.ToSingle.
	/// </summary>
	public object spawnDist;
	/// <summary>
	/// 1 while a box is carried, 0 otherwise; it gates spawning in Update, the idle solar search,
	/// and AstroAI's choice of job.
	/// </summary>
	private int holdingBox = 0;
	private int setRoute = 0;

	/// <summary>
	/// Hair model removed by SetGender for gender 1 on level 10.
	/// </summary>
	public GameObject hair;
	
	public RaycastHit hit;
   	public Ray ray;
	public GameObject LineObj;
	
	//Build holders
	public GameObject Construction1x1;
	public GameObject Construction1x2;
	public GameObject Construction2x2;
	public GameObject Construction4x4;
	
	//Ground Click
	public GameObject gndClick;
	/// <summary>
	/// Layer tested by GetNewPath to decide whether a clicked point lies on open ground.
	/// </summary>
	public LayerMask groundLayer;
	
	
	/// <summary>
	/// Yaw the unit turns toward with Slerp while walking.
	/// </summary>
	public Quaternion rotationDir;
	/// <summary>
	/// Layer of ground colliders whose bounds are rescanned by AstarPath after a building is
	/// spawned.
	/// </summary>
	public LayerMask gndLayer;
	
	/// <summary>
	/// SetGender picks either value with equal odds; the value is also passed to
	/// soundManager.playSound to choose the voice.
	/// </summary>
	public int gender;	//1 is male, 100 is girl
	
	public int groundFlag = 0;
	/// <summary>
	/// Object carrying the PatchManager that recounts population when an astronaut becomes active.
	/// </summary>
	public GameObject PatchCheck;
	
	/// <summary>
	/// Whole-second game time after which Update's idle solar-panel check may run again; each check
	/// re-rolls it 2 to 4 seconds ahead.
	/// </summary>
	public int AITimer;
	/// <summary>
	/// Prefab placed over a building marked for demolition, set up with that building's type and
	/// yaw.
	/// </summary>
	public GameObject destbox;
	/// <summary>
	/// This unit's index into UnitManager.astroTaskArr, taken from UnitManager.numAstronaut in
	/// Start.
	/// </summary>
	public int thisAstronaut;
	public Animation AstroAni;
	
	//Animation: cooldown
	public int cooldown = 0;
	
	/// <summary>
	/// Resets carry and auto-job state before Start. The first idle check is scheduled 2 to 4
	/// seconds after spawn, because Random.Range with int arguments 2 and 5 returns 2, 3 or 4.
	/// </summary>
	public virtual void Awake ()
	{
		holdingBox = 0;
		autoTargetBox = 0;
		AITimer = (int)(Time.time+Random.Range(2,5));
		autoTarget = new Vector3(0, 0, 0);
		autoTargetTask = 0;
		
		AstroAni = GetComponent<Animation>();
		cooldown = 0;		
		
	}

	public virtual void Start ()
	{
		character = GetComponent(typeof(CharacterController)) as CharacterController;
		// Starting with the destination equal to the current position makes Update take the
		// arrived branch at once, so a new unit stands still.
		targetPosition = transform.position;
		opDate = UnitManager.sols.ToString();
		

		targetPositionNext = new Vector3(0,0,0);
		task = 0;
	
		ptA = new Vector3(0,0,0);
		ptB = new Vector3(0,0,0);
		
		loop = 0;
		// Default spawn radius until SetTask chooses one for a building.
		spawnDist = 1;
		setRoute = 0;
		groundFlag = 0;
		
		// Only units placed at positive x become active: they get the coroutines, resource upkeep,
		// a slot in the unit list and the "astronaut" tag. Units at x of zero or below stay
		// untagged and idle, matching the positive-x filter used by every search in this class.
		if(character.transform.position.x > 0)
		{
			StartCoroutine(CheckTask());
			
			// Adds this astronaut's food and water upkeep (2 and 1) and one head of population,
			// then lets PatchManager recount.
			UnitManager.resFoodSub += 2;
			UnitManager.resWaterSub += 1;
			UnitManager.resPop += 1;
			(PatchCheck.GetComponent(typeof(PatchManager)) as PatchManager).CheckPopulation();
			// Appends the root object to UnitManager.unitArr at unitArrCount, the next free index,
			// then advances the counter.
			UnitManager.unitArr[UnitManager.unitArrCount] = transform.root.gameObject;
			UnitManager.unitArrCount ++;
			// Claims the next astronaut index for astroTaskArr before the counter is raised, so
			// indices run 0, 1, 2 in start order.
			thisAstronaut = UnitManager.numAstronaut;
			UnitManager.numAstronaut ++;
			gameObject.tag="astronaut";
			
			StartCoroutine(AstroAI());
		}
		else
		{
			gameObject.tag="Untagged";
		}
	}
	
	public virtual void Update () 
	{
			// Order handling runs only for the selected unit. ClearButtonLocX zeroes the stored
			// click's x, and every order below requires that x to be above zero, so clearing it
			// stops a stale click from firing the new order.
			if(object.Equals(UnitManager.CurrentUnit, uNumber))			
			{
				if(Input.GetKeyDown("b"))
				{
					GUIHandlerMars.submenu = 1;//Construction
					ClearButtonLocX();
					(Camera.main.GetComponent(typeof(soundManager)) as soundManager).playSound(1001);
				}
				else if(Input.GetKeyDown("m"))
				{
					UnitManager.currentButton = 1;//move
					ClearButtonLocX();
					(Camera.main.GetComponent(typeof(soundManager)) as soundManager).playSound(1001);
					GUIHandlerMars.cursor = 2;
				}else if(Input.GetKeyDown("r"))
				{
					UnitManager.currentButton = 2;//resource
					ClearButtonLocX();
					(Camera.main.GetComponent(typeof(soundManager)) as soundManager).playSound(1001);
					GUIHandlerMars.cursor = 1;
				}else if(Input.GetKeyDown("t"))
				{
					UnitManager.currentButton = 10;//resource cooking
					ClearButtonLocX();
					(Camera.main.GetComponent(typeof(soundManager)) as soundManager).playSound(1001);
					GUIHandlerMars.cursor = 3;
				}
			
				
				// Move mode consumes a click once it has a positive x; Move computes the path, and
				// clearing the click keeps the order from repeating next frame.
				if(UnitManager.currentButton == 1)
				{
					if(UnitManager.currentButtonLoc.point.x > 0)
					{
						Move(UnitManager.currentButtonLoc);
						ClearButtonLocX();
				
						(GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(UnitManager.currentButtonLoc.point.x, transform.position.y, UnitManager.currentButtonLoc.point.z));
					}
				}else if(UnitManager.currentButton == 10)
				{
					if(UnitManager.currentButtonLoc.point.x > 0)
					{
						ClearButtonLocX();
						targetPositionNext.x = 0;
						task = 99;
						UnitManager.currentButton = 0;
						(Camera.main.GetComponent(typeof(soundManager)) as soundManager).playSound(gender,1);
						
						// Horizontal plane at the unit's height; the ray distance where the camera
						// ray meets it gives the ground point under the cursor. If the ray misses,
						// targetPosition keeps its old value and the collider search below uses
						// that.
						Plane plane1 = new Plane(Vector3.up, transform.position);             
						Ray camRay1 = Camera.main.ScreenPointToRay(Input.mousePosition); 
						float rayDist1 = 0; 
						if (plane1.Raycast (camRay1, out rayDist1))             
						{  
							targetPosition = camRay1.GetPoint(rayDist1);
							Instantiate(gndClick, new Vector3(targetPosition.x, 0.3f, targetPosition.z), Quaternion.identity);
							GetNewPath(new Vector3(targetPosition.x,transform.position.y,targetPosition.z));
	
							
							// Zeroing y makes LookRotation produce a pure yaw toward the target.
							Vector3 diff1 = targetPosition - transform.position;
							diff1.y = 0;
							rotationDir = Quaternion.LookRotation(diff1);
							AstroAni.Play("astronautWalk");
							targetPositionNext.x = 0;
							loop = 0;
						}

			        	// Looks for buildings within 0.3 of the target point at height 0.6. The
			        	// first whose genericUnit total bounds contain the point gets a destbox
			        	// marker turned to the building's yaw, and autoTargetTask 99 records the
			        	// pending demolition.
			        	Collider[] collider1 = Physics.OverlapSphere (new Vector3(targetPosition.x, 0.6f, targetPosition.z), 0.3f);         
   
                        for(int count1 = 0; count1 < collider1.Length; count1++)
			         	{
			         		if((collider1[count1].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetTotalBounds().Contains(new Vector3(targetPosition.x, 0.6f, targetPosition.z)))
			         		{
								GameObject temp = Instantiate(destbox, collider1[count1].transform.root.position, Quaternion.identity);
								(temp.GetComponent(typeof(destCube)) as destCube).Setup((collider1[count1].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).getType(),collider1[count1].transform.root.rotation.eulerAngles.y);
								autoTargetTask = 99;
								
								break;
							}
					    }
						
					}
				}
				
				// Resource mode: a click sends the unit there with task 98, the same code that the
				// repair branch in OnTriggerEnter acts on.
				if(UnitManager.currentButton == 2)
				{
					if(UnitManager.currentButton == 2)
					{
						if(UnitManager.currentButtonLoc.point.x > 0)
						{
							Move(UnitManager.currentButtonLoc);
							targetPositionNext.x = 0;
							task = 98;
							UnitManager.currentButton = 0;
	
							(GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(UnitManager.currentButtonLoc.point.x, transform.position.y, UnitManager.currentButtonLoc.point.z));
						}
					}
					
				}else if(UnitManager.currentButton > 1)
				{
					if(UnitManager.currentButton == 3)//Road
					{
						UnitManager.placeObj = 13;
					}else if(UnitManager.currentButton == 4)//Hall level 1
					{
						UnitManager.placeObj = 8;
					}else if(UnitManager.currentButton == 5)//Farm
					{
						UnitManager.placeObj = 14;
					}else if(UnitManager.currentButton == 6)//Mining
					{
						UnitManager.placeObj = 15;
					}else if(UnitManager.currentButton == 7)//Factory
					{
						UnitManager.placeObj = 16;
					}else if(UnitManager.currentButton == 8)//Greenhouse
					{
						UnitManager.placeObj = 17;
					}else if(UnitManager.currentButton == 9)//Bulldoze
					{
						UnitManager.placeObj = 12;
					}
					else if(UnitManager.currentButton == 11)//House
					{
						UnitManager.placeObj = 22;
					}
					else if(UnitManager.currentButton == 12)//Solar Panel
					{
						UnitManager.placeObj = 24;
					}
					else if(UnitManager.currentButton == 13)//Cryotanks
					{
						UnitManager.placeObj = 25;
					}
					else if(UnitManager.currentButton == 14)//Solar Farm
					{
						UnitManager.placeObj = 29;
					}
					else if(UnitManager.currentButton == 15)//o2 generator
					{
						UnitManager.placeObj = 30;
					}
					else if(UnitManager.currentButton == 16)//Cargo
					{
						UnitManager.placeObj = 31;
					}
					else if(UnitManager.currentButton == 17)//Supply
					{
						UnitManager.placeObj = 32;
					}
					else if(UnitManager.currentButton == 18)//Recycle
					{
						UnitManager.placeObj = 33;
					}
					else if(UnitManager.currentButton == 19)//Research
					{
						UnitManager.placeObj = 34;
					}
					else if(UnitManager.currentButton == 20)//Spaceport
					{
						UnitManager.placeObj = 35;
					}
					else if(UnitManager.currentButton == 37)//Wall
					{
						UnitManager.placeObj = 37;
					}
					else if(UnitManager.currentButton == 21)//Gate
					{
						UnitManager.placeObj = 38;
					}
					else if(UnitManager.currentButton == 22)//Turret
					{
						UnitManager.placeObj = 39;
					}
					else if(UnitManager.currentButton == 23)//Hall level 2
					{
						UnitManager.placeObj = 41;
					}
					else if(UnitManager.currentButton == 24)//Mining 2
					{
						UnitManager.placeObj = 42;
					}
					else if(UnitManager.currentButton == 25)//Factory 2
					{
						UnitManager.placeObj = 43;
					}
					else if(UnitManager.currentButton == 26)//Research 2
					{
						UnitManager.placeObj = 44;
					}
				}
			}
			
			// Right-click cancels everything automatic: the reserved area is released and its
			// marker destroyed, auto state and this unit's claim in astroTaskArr are cleared, then
			// the unit walks to the cursor point.
			if(Input.GetKeyDown(KeyCode.Mouse1) && object.Equals(UnitManager.CurrentUnit, uNumber))
			{
						
				(Camera.main.GetComponent(typeof(soundManager)) as soundManager).playSound(gender,1);
				
				Plane plane = new Plane(Vector3.up, transform.position);             
			  	Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition); 
  				float rayDist = 0; 

				task = 0;
				
				if(autoTargetObjCurrent != null)
				{
					// Releases the reservation made in SetTargetPositionNext. For a marker at x 10
					// with autoTargetX 2, x runs 8 to 11, and each of those columns is zeroed over
					// the matching z range.
					for (int x = (int)(autoTargetObjCurrent.transform.position.x - autoTargetX); x < autoTargetObjCurrent.transform.position.x + autoTargetX; x ++) {
						for (float y = autoTargetObjCurrent.transform.position.z - autoTargetY; y < autoTargetObjCurrent.transform.position.z + autoTargetY; y ++) {
						   levelGen.levelArr[x][(int)y] = 0;
						}
					}
					
					Destroy(autoTargetObjCurrent.transform.root.gameObject);
				}
				
				autoTarget = new Vector3(0, 0, 0);
				
				autoTargetBox = 0;
				autoTargetTask = 0;
				UnitManager.astroTaskArr[thisAstronaut] = 0;
				  				   
				  if (plane.Raycast (camRay, out rayDist))             
				  {  

						targetPosition = camRay.GetPoint(rayDist);

                        Instantiate(gndClick, new Vector3(targetPosition.x, 0.3f, targetPosition.z), Quaternion.identity);
                        GetNewPath(new Vector3(targetPosition.x,transform.position.y,targetPosition.z));

						
						Vector3 diff = targetPosition - transform.position;
						diff.y = 0;
						rotationDir = Quaternion.LookRotation(diff);
						
						AstroAni.Play("astronautWalk");
						targetPositionNext.x = 0;
						loop = 0;
						
						// Marks a manual move; on arrival it is swapped for a cooldown so AstroAI
						// pauses before giving new work.
						autoTargetTask = 10001;
				  }
			}
			
			// Arrived: snap exactly onto the destination and stop the walk animation.
			if(Vector3.Distance(character.transform.position,targetPosition) < SnapTo)
			{
				character.transform.position = targetPosition;
				AstroAni.Stop();
				
				if(autoTargetTask == 10001)
				{
					autoTargetTask = 0;
					cooldown = 6;
				}
				
		        // A pending second leg becomes the new destination. targetPositionNext is not
		        // cleared here, which keeps the spawn test in the walking branch possible.
		        if(targetPositionNext.x > 0)
		        {
					targetPosition = targetPositionNext;
					
					Vector3 diff1 = targetPosition - transform.position;
					diff1.y = 0;
					rotationDir = Quaternion.LookRotation(diff1);
					AstroAni.Play("astronautWalk");
				}
				
				//AI
				if(AITimer < Time.time)
				{
					AITimer = (int)(Time.time+Random.Range(2,5));
					
					//SolarPanelCheck
					
					if(!object.Equals(UnitManager.CurrentUnit, uNumber))
					{
						if(holdingBox == 0)//Not holding a box
						{
							GameObject[] solarArr;
							float distance = 99;
							int aBox = 100;
							solarArr = GameObject.FindGameObjectsWithTag("solar");
						   	for (int c=0;c<solarArr.Length;c++)
						   	{
						   		int powerOut = (solarArr[c].GetComponent(typeof(solarpanelfarmpanel)) as solarpanelfarmpanel).GetPower();
						   		if(powerOut<6)//If solar panel is not in its top 2 squares. If it is off
						   		{

									if(Vector3.Distance(solarArr[c].transform.position,transform.position) < distance && solarArr[c].transform.position.x > 0)
									{
										aBox = c;
										distance = Vector3.Distance(solarArr[c].transform.position,transform.position);
									}
								}
							}
							
							if(aBox != 100)//a solar panel was found
							{
							
								// A panel is skipped when any astronaut's entry in astroTaskArr
								// equals its root's genericUnit ID. Entries are written both from
								// GetID and from the float y of a search result, so each is
								// converted to float before comparing.
								int alreadyTaken = 0;
								
								for(int alreadyVar=0;alreadyVar<UnitManager.numAstronaut;alreadyVar++)
								{
									if(System.Convert.ToSingle(UnitManager.astroTaskArr[alreadyVar]) == (solarArr[aBox].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetID())
									{
										alreadyTaken = 1;
									}
								}
								
								if(alreadyTaken == 0)
								{
									
									// Claims the panel so other astronauts skip it, then walks
									// there with task 98 so the repair branch of OnTriggerEnter
									// fires on contact.
									UnitManager.astroTaskArr[thisAstronaut] = (solarArr[aBox].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetID();
									
									
									targetPosition = solarArr[aBox].transform.root.position;
									(GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(targetPosition.x,transform.position.y,targetPosition.z));
									
									Vector3 diff1 = targetPosition - transform.position;
									diff1.y = 0;
									rotationDir = Quaternion.LookRotation(diff1);
									targetPositionNext.x = 0;
									loop = 0;
									task = 98;
								}
							}
						}
					}
				}
			}else
			{
				// Next waypoint from AstarAI; an x of zero is treated as having no waypoint.
				Vector3 direction = (GetComponent("AstarAI") as AstarAI).GetNextPt();
				
				// Within 0.5 of the destination on the ground plane, the unit stops following
				// waypoints and moves straight onto targetPosition, so the final approach does not
				// depend on the path ending exactly there.
				if(Vector2.Distance(new Vector2(character.transform.position.x,character.transform.position.z),new Vector2(targetPosition.x,targetPosition.z)) < 0.5f)
				{
					rotationDir = Quaternion.LookRotation(new Vector3(targetPosition.x, 0, targetPosition.z) - transform.position);
					// Zeroing the quaternion's x and z parts removes the tilt that comes from
					// aiming at a point at height zero from the unit's own height, leaving a turn
					// about the vertical axis.
					rotationDir.x = 0;
					rotationDir.z = 0;
					
					// Step length is speed times frame time; with speed 5 at 60 frames per second
					// that is about 0.083 units per frame, and the turn Slerp factor is about
					// 0.67.
					character.transform.position = Vector3.MoveTowards(character.transform.position, targetPosition, Time.deltaTime * speed);
		 			transform.rotation = Quaternion.Slerp(character.transform.rotation,rotationDir,Time.deltaTime * speed * 8);  
		 			
				}else	
				if(direction.x != 0)
				{
					// LookRotation of a zero vector is skipped when the unit already stands on the
					// waypoint, so the previous heading is kept.
					if(new Vector3(direction.x, 0, direction.z) - transform.position != Vector3.zero)
					{
						rotationDir = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z) - transform.position);
						rotationDir.x = 0;
						rotationDir.z = 0;
					}
					
					character.transform.position = Vector3.MoveTowards(character.transform.position, direction, Time.deltaTime * speed);
		 			transform.rotation = Quaternion.Slerp(character.transform.rotation,rotationDir,Time.deltaTime * speed * 8);  

					AstroAni.Play("astronautWalk");

				}else
				{
					AstroAni.Stop();
				}
				
				
				
				// Keeps the selection ring under the selected unit at height 0.1 while it walks.
				if(object.Equals(UnitManager.CurrentUnit, uNumber))
				{
					sBox.transform.position = transform.position;
					Vector3 sBoxPos = sBox.transform.position;
					sBoxPos.y = 0.1f;
					sBox.transform.position = sBoxPos;
				}
				
				
				
				// Spawn trigger: a pending second leg, a carried box, and a distance to autoTarget
				// below spawnDist. For example, a greenhouse (task 17, radius 6) spawns as soon as
				// the carrier is within 6 units of the site centre, before reaching it.
				if(targetPositionNext.x > 0 && Vector3.Distance(character.transform.position,autoTarget) < System.Convert.ToSingle(spawnDist) && holdingBox != 0)
				{
					targetPosition = buildPosition;
					
					// Set by any branch that spawned something, so AstarPath is refreshed around
					// the spot below.
					int buildComplete = 0;
					
					// Task 12 places a new pallet under the next UnitManager.numRovers ID and
					// registers it in levelGen.levelUnits. If the carried box is shown it goes
					// into the pallet, and the auto job ends.
					if(task == 12)
					{
						UnitManager.numRovers += 1;
						GameObject tmpPallet = Instantiate(bPallet, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpPallet;
						(tmpPallet.GetComponent(typeof(bld_pallete)) as bld_pallete).SetID(UnitManager.numRovers);
						(tmpPallet.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						
						if(carrying.transform.position.y > 0)//Add box
						{
							(tmpPallet.GetComponent(typeof(bld_pallete)) as bld_pallete).AddBox();
							SetCarryingHeight(-10);
							holdingBox = 0;
						}
						
						autoTarget = new Vector3(0, 0, 0);
						UnitManager.astroTaskArr[thisAstronaut] = 0;
						autoTargetBox = 0;
						autoTargetTask = 0;
						buildComplete = 1;
						
						(GetComponent("AstarAI") as AstarAI).NewPath(Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f));
						targetPosition = Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f);
				
						
					}else if(task == 13)//Road
					{
						UnitManager.numRovers += 1;
						GameObject tmpRoad = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpRoad;
						(tmpRoad.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpRoad.GetComponent(typeof(construction)) as construction).SetSave(13+":3"+":0"+":0");	//full health!!
						
						(tmpRoad.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpRoad.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 13;
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
						buildComplete = 1;
						
						
					}else if(task == 8)//Hall level 1
					{
						UnitManager.numRovers += 1;
						GameObject tmpConstHall = Instantiate(Construction1x1, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConstHall;
						(tmpConstHall.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConstHall.GetComponent(typeof(construction)) as construction).SetSave(8+":2"+":0"+":0");	//full health!!
						
						(tmpConstHall.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpConstHall.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						// task is rewritten before the grid stamp below, so a hall level 1 site is
						// recorded in levelArr as 18. The farm and greenhouse holders are likewise
						// recorded as 19 and 21, the codes the demolition branch of OnTriggerEnter
						// recognises.
						task = 18;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
						
					}else if(task == 14)//Farm
					{
						UnitManager.numRovers += 1;
						GameObject tmpConstFarm = Instantiate(Construction1x2, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConstFarm;
						(tmpConstFarm.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConstFarm.GetComponent(typeof(construction)) as construction).SetSave(14+":3"+":0"+":0");	//full health!!
						
						(tmpConstFarm.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpConstFarm.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 19;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 15)//Mining
					{
						UnitManager.numRovers += 1;
						targetPosition.y = -0.03727102f;
						GameObject tmpConstMine;
						if(UnitManager.Lev != 10)
						{
							tmpConstMine = Instantiate(bHall1, finalBuildPosition, Quaternion.identity);
						}else
						{
							tmpConstMine = Instantiate(bHall1Road, finalBuildPosition, Quaternion.identity);
							
							//For AstarAI grid update
							
							Bounds bounds = ((Collider)tmpConstMine.GetComponentInChildren(typeof(Collider))).bounds;
							Component[] colliders = tmpConstMine.GetComponentsInChildren(typeof(Collider));
							foreach(Collider childCollider in colliders){
								bounds.Encapsulate(childCollider.bounds);
							}
							AstarPath.active.UpdateGraphs (bounds);
							
						}
						
						(Camera.main.GetComponent(typeof(soundManager)) as soundManager).playSound(1004);
						
						levelGen.levelUnits[UnitManager.numRovers] = tmpConstMine;
						(tmpConstMine.GetComponent(typeof(bld_habitat2)) as bld_habitat2).SetID(UnitManager.numRovers);
						(tmpConstMine.GetComponent(typeof(bld_hall)) as bld_hall).SetSave("2:2:2:2:0",15);
						SetCarryingHeight(-10);
						holdingBox = 0;
						autoTarget = new Vector3(0, 0, 0);
						autoTargetBox = 0;
						autoTargetTask = 0;
						UnitManager.astroTaskArr[thisAstronaut] = 0;
						(tmpConstMine.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						buildComplete = 1;
						
						// Rotation codes 1 and 3 give yaw 0 and any other code gives 270; the
						// farm-parent branch pairs 0 and 2 with yaw 0 instead.
						Vector3 mineAngles = tmpConstMine.transform.eulerAngles;
						if (finalBuildRotation == 1 || finalBuildRotation == 3)
						{ 
							mineAngles.y = 0; 
						}
						else
						{
							mineAngles.y = 270; 
						}
						tmpConstMine.transform.eulerAngles = mineAngles;
						
						(GetComponent("AstarAI") as AstarAI).NewPath(Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f));
						targetPosition = Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f);
					}else if(task == 16)//Factory
					{
						targetPosition.y = -0.02549696f;
						UnitManager.numRovers += 1;
						GameObject tmpConstFac;
						if(UnitManager.Lev != 10)
						{
							tmpConstFac = Instantiate(bHall2, finalBuildPosition, Quaternion.identity);
						}else
						{
							tmpConstFac = Instantiate(bHall2Road, finalBuildPosition, Quaternion.identity);
							
							//For AstarAI grid update
							
							Bounds bounds2 = ((Collider)tmpConstFac.GetComponentInChildren(typeof(Collider))).bounds;
							Component[] colliders2 = tmpConstFac.GetComponentsInChildren(typeof(Collider));
							foreach(Collider childCollider in colliders2){
								bounds2.Encapsulate(childCollider.bounds);
							}
							AstarPath.active.UpdateGraphs (bounds2);
						}
						
						(Camera.main.GetComponent(typeof(soundManager)) as soundManager).playSound(1004);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConstFac;
						(tmpConstFac.GetComponent(typeof(bld_habitat2)) as bld_habitat2).SetID(UnitManager.numRovers);
						(tmpConstFac.GetComponent(typeof(bld_hall)) as bld_hall).SetSave("2:2:2:2:0",16);
						(tmpConstFac.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						SetCarryingHeight(-10);
						holdingBox = 0;
						autoTarget = new Vector3(0, 0, 0);
						UnitManager.astroTaskArr[thisAstronaut] = 0;
						autoTargetBox = 0;
						autoTargetTask = 0;
						buildComplete = 1;
						
						(GetComponent("AstarAI") as AstarAI).NewPath(Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f));
						targetPosition = Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f);
					}else if(task == 17)//Greenhouse
					{
						UnitManager.numRovers += 1;
						GameObject tmpConstGhouse = Instantiate(Construction4x4, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConstGhouse;
						(tmpConstGhouse.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConstGhouse.GetComponent(typeof(construction)) as construction).SetSave(17+":6"+":0"+":0");	//full health!!
						
						(tmpConstGhouse.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpConstGhouse.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 21;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}
					else if(task == 22)//House
					{
						UnitManager.numRovers += 1;
						GameObject tmpConstHouse = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConstHouse;
						(tmpConstHouse.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConstHouse.GetComponent(typeof(construction)) as construction).SetSave(22+":2"+":0"+":0");	//full health!!
						
						(tmpConstHouse.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpConstHouse.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 22;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 24)//Solar Panel
					{
						UnitManager.numRovers += 1;
						GameObject tmpConstSol = Instantiate(Construction1x1, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConstSol;
						(tmpConstSol.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConstSol.GetComponent(typeof(construction)) as construction).SetSave(24+":2"+":0"+":0");	//full health!!
						
						(tmpConstSol.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpConstSol.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 24;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 25)//Cryotanks
					{
						UnitManager.numRovers += 1;
						GameObject tmpConstCryo = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConstCryo;
						(tmpConstCryo.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConstCryo.GetComponent(typeof(construction)) as construction).SetSave(25+":2"+":0"+":0");	//full health!!
						
						(tmpConstCryo.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpConstCryo.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 25;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}
					else if(task == 29)//Factory 2
					{
						UnitManager.numRovers += 1;
						GameObject tmpConstFac2 = Instantiate(Construction1x1, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConstFac2;
						(tmpConstFac2.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConstFac2.GetComponent(typeof(construction)) as construction).SetSave(29+":5"+":0"+":0");	//full health!!
						
						(tmpConstFac2.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpConstFac2.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 29;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 30)//o2 generator
					{
						UnitManager.numRovers += 1;
						GameObject tmpConst = Instantiate(Construction1x1, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConst;
						(tmpConst.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConst.GetComponent(typeof(construction)) as construction).SetSave(30+":6"+":0"+":0");	//full health!!
						
						(tmpConst.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpConst.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 30;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 31)//Cargo
					{
						UnitManager.numRovers += 1;
						GameObject tmpConst2 = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConst2;
						(tmpConst2.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConst2.GetComponent(typeof(construction)) as construction).SetSave(31+":5"+":0"+":0");	//full health!!
						
						(tmpConst2.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpConst2.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 31;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 32)//Supply
					{
						UnitManager.numRovers += 1;
						GameObject tmpConst32 = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConst32;
						(tmpConst32.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConst32.GetComponent(typeof(construction)) as construction).SetSave(32+":5"+":0"+":0");	//full health!!
						
						(tmpConst32.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpConst32.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 32;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 33)//Greenhouse
					{
						UnitManager.numRovers += 1;
						targetPosition.y = 0;
						GameObject tmpGhouse = Instantiate(GameObject.Find("farmParent"), finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpGhouse;
						(tmpGhouse.GetComponent(typeof(bld_habitat2)) as bld_habitat2).SetID(UnitManager.numRovers);
						(tmpGhouse.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						(tmpGhouse.GetComponentInChildren(typeof(bld_farm)) as bld_farm).SetupFarm();
								
						SetCarryingHeight(-10);
						holdingBox = 0;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
						
						task = 33;//display farm
						
						buildComplete = 1;
						autoTarget = new Vector3(0, 0, 0);
						autoTargetBox = 0;
						
						Vector3 ghouseAngles = tmpGhouse.transform.eulerAngles;
						if (finalBuildRotation == 2 || finalBuildRotation == 0)
						{ 
							ghouseAngles.y = 0; 
						}
						else
						{
							ghouseAngles.y = 270; 
						}
						tmpGhouse.transform.eulerAngles = ghouseAngles;
						
						(Camera.main.GetComponent(typeof(soundManager)) as soundManager).playSound(1004);
						
						(GetComponent("AstarAI") as AstarAI).NewPath(Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f));
						targetPosition = Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f);
				
					}else if(task == 34)//Research
					{
						UnitManager.numRovers += 1;
						GameObject tmpGhouse34 = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpGhouse34;
						(tmpGhouse34.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpGhouse34.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						(tmpGhouse34.GetComponent(typeof(construction)) as construction).SetSave(34+":4"+":0"+":0");	//full health!!
						
						(tmpGhouse34.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						task = 34;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 35)//Spaceport
					{
						UnitManager.numRovers += 1;
						GameObject tmpGhouse35 = Instantiate(Construction4x4, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpGhouse35;
						(tmpGhouse35.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpGhouse35.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						(tmpGhouse35.GetComponent(typeof(construction)) as construction).SetSave(35+":20"+":0"+":0");	//full health!!
						
						(tmpGhouse35.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						task = 35;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 37)//Wall
					{
						UnitManager.numRovers += 1;
						GameObject tmpWall37 = Instantiate(Construction1x1, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpWall37;
						(tmpWall37.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpWall37.GetComponent(typeof(construction)) as construction).SetSave(37+":2"+":0"+":0");	//full health!!
						
						(tmpWall37.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpWall37.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 37;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 38)//Gate
					{
						UnitManager.numRovers += 1;
						GameObject tmpWall38 = Instantiate(Construction1x1, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpWall38;
						(tmpWall38.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpWall38.GetComponent(typeof(construction)) as construction).SetSave(38+":3"+":0"+":0");	//full health!!
						
						(tmpWall38.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpWall38.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 38;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 39)//Turret
					{
						UnitManager.numRovers += 1;
						GameObject tmpWall39 = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpWall39;
						(tmpWall39.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpWall39.GetComponent(typeof(construction)) as construction).SetSave(39+":3"+":0"+":0");	//full health!!
						
						(tmpWall39.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpWall39.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 39;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}
					else if(task == 41)//Hall level 2
					{
						targetPosition.y = -0.02549696f;
						UnitManager.numRovers += 1;
						GameObject tmpConstMine41;
						if(UnitManager.Lev != 10)
						{
							tmpConstMine41 = Instantiate(bHall3, finalBuildPosition, Quaternion.identity);
						}else
						{
							tmpConstMine41 = Instantiate(bHall2Road, finalBuildPosition, Quaternion.identity);
						}
						
						buildComplete = 1;
						levelGen.levelUnits[UnitManager.numRovers] = tmpConstMine41;
						(tmpConstMine41.GetComponent(typeof(bld_habitat2)) as bld_habitat2).SetID(UnitManager.numRovers);
						(tmpConstMine41.GetComponent(typeof(bld_hall)) as bld_hall).SetSave("2:2:2:2:0",41);
						(tmpConstMine41.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						SetCarryingHeight(-10);
						holdingBox = 0;
						autoTargetTask = 0;
						autoTarget = new Vector3(0, 0, 0);
						autoTargetBox = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
						(GetComponent("AstarAI") as AstarAI).NewPath(Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f));
						targetPosition = Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f);
					}else if(task == 42)//Mining 2
					{
						UnitManager.numRovers += 1;
						GameObject tmpConstMine42 = Instantiate(Construction4x4, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConstMine42;
						(tmpConstMine42.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConstMine42.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						(tmpConstMine42.GetComponent(typeof(construction)) as construction).SetSave(42+":5"+":0"+":0");	//full health!!
						
						(tmpConstMine42.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						task = 42;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 43)//Factory 2
					{
						UnitManager.numRovers += 1;
						GameObject tmpConstFac43 = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConstFac43;
						(tmpConstFac43.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConstFac43.GetComponent(typeof(construction)) as construction).SetSave(43+":4"+":0"+":0");	//full health!!
						
						(tmpConstFac43.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpConstFac43.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 43;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}else if(task == 44)//Research 2
					{
						UnitManager.numRovers += 1;
						GameObject tmpConst44 = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
						levelGen.levelUnits[UnitManager.numRovers] = tmpConst44;
						(tmpConst44.GetComponent(typeof(construction)) as construction).SetID(UnitManager.numRovers);
						(tmpConst44.GetComponent(typeof(construction)) as construction).SetSave(44+":6"+":0"+":0");	//full health!!
						
						(tmpConst44.GetComponent(typeof(construction)) as construction).SetRotation(buildRotation);
						(tmpConst44.GetComponent(typeof(genericUnit)) as genericUnit).SetID(UnitManager.numRovers);
						task = 44;
						buildComplete = 1;
						
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr[thisAstronaut] = 0;
					}
				
					// Finalises the grid: every reserved cell under the marker changes from 999 to
					// the task code, the marker is destroyed, and the buildPosition cell is
					// stamped too. Task and the pending second leg are then cleared so the spawn
					// cannot repeat.
					if(task > 0)
					{
						if(autoTargetObjCurrent != null)
						{
							for (int x9 = (int)(autoTargetObjCurrent.transform.position.x - autoTargetX); x9 < autoTargetObjCurrent.transform.position.x + autoTargetX; x9 ++) {
								for (float y9 = autoTargetObjCurrent.transform.position.z - autoTargetY; y9 < autoTargetObjCurrent.transform.position.z + autoTargetY; y9 ++) {
									levelGen.levelArr[x9][(int)y9] = task;
								}
							}
							
							Destroy(autoTargetObjCurrent.transform.root.gameObject);
						}
					
						
						levelGen.levelArr[(int)buildPosition.x][(int)buildPosition.z] = task;
						if(task == 12)task = 0;//allow units to keep carrying more pallets
						task = 0;
						targetPositionNext.x = 0;
					}
					
					// Rescans the path graph over each ground collider within 2 units of the new
					// destination, so walkability reflects the spawned object.
					if(buildComplete == 1)
					{
					   Collider[] groundColliders = Physics.OverlapSphere (new Vector3(targetPosition.x,1.2f,targetPosition.z),2,gndLayer);
   
				        for(int countBuild1 = 0; countBuild1 < groundColliders.Length; countBuild1++){
				         	AstarPath.active.UpdateGraphs (groundColliders[countBuild1].bounds);
				   		}
				   	}
				}
				
			}
	}
	//SetA
	public virtual void SetA(Vector3 target)
	{
		ptA = target;
	}
	
	//SetB
	public virtual void SetB(Vector3 target)
	{
		ptB = target;
		loop = 1;
	}
	
	//SetTask
	public virtual void SetTask(int tsk)
	{
		task = tsk;
		
		if(task == 12 || task == 16 || task == 41)spawnDist = 1.8f;
		else if(task == 13 || task == 22 || task == 25 || task == 31 || task == 32 || task == 34 || task == 39
					|| task == 43 || task == 44)spawnDist = 3;
		else if(task == 8 || task == 15 || task == 24 || task == 29 || task == 30 || task == 33 || task == 37 || task == 38)spawnDist = 1.5f;
		else if(task == 14) spawnDist = 2.3f;
		else if(task == 17 || task == 35 || task == 42)spawnDist = 6;
		
		buildRotation = mouseGrid.swap;
	}
	
	//SetTargetPosition
	public virtual void SetTargetPosition(Vector3 vec)
	{
		targetPosition = vec;
	}
	
	//SetTargetPositionNext_Old
	public virtual void SetTargetPositionNext_Old(Vector3 vec)
	{
		targetPositionNext = vec;
		targetPosition = vec;
		buildPosition = vec;
		ClearButtonLocX();
		UnitManager.currentButton = 0;
			Vector3 diff = targetPosition - transform.position;
			diff.y = 0;
			rotationDir = Quaternion.LookRotation(diff);
			
			AstroAni.Play("astronautWalk");

        (GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(targetPosition.x,transform.position.y,targetPosition.z));
	}
	
	//GetID
	public virtual object GetID()
	{
		return uNumber;
	}
	
	/// <summary>
	/// dest must be a boxed RaycastHit, since it is cast directly. Only x and z of the hit are
	/// copied, so the destination keeps its previous height. While a placement object is selected,
	/// currentButton is kept so placement continues after the move.
	/// </summary>
	public virtual void Move(object dest)
	{
		targetPosition.x = ((RaycastHit)dest).point.x;
		targetPosition.z = ((RaycastHit)dest).point.z;
			
		Vector3 diff2 = targetPosition - transform.position;
		diff2.y = 0;
		rotationDir = Quaternion.LookRotation(diff2);
			
		Instantiate(gndClick, new Vector3(targetPosition.x, 0.3f, targetPosition.z), Quaternion.identity);
        GetNewPath(new Vector3(targetPosition.x,transform.position.y,targetPosition.z));
			
		AstroAni.Play("astronautWalk");
		
		loop = 0;
		
		if(UnitManager.placeObj > 0)return;
		UnitManager.currentButton = 0;
	}
	
	//AddBox
	public virtual void addBox()
	{
		SetCarryingHeight(0.73f);
		holdingBox = 1;
	}
	
	/// <summary>
	/// Moves only the box model's height; 0.73 shows it and -10 hides it, and the sign of this
	/// height is what the pickup and drop tests read.
	/// </summary>
	private void SetCarryingHeight(float height)
	{
		Vector3 carryPos = carrying.transform.position;
		carryPos.y = height;
		carrying.transform.position = carryPos;
	}
	
	/// <summary>
	/// RaycastHit.point is a property of a struct held in a static field, so the point is copied,
	/// changed and written back whole.
	/// </summary>
	private static void ClearButtonLocX()
	{
		Vector3 locPoint = UnitManager.currentButtonLoc.point;
		locPoint.x = 0;
		UnitManager.currentButtonLoc.point = locPoint;
	}
	
	//Collision//trigger
    public virtual void OnTriggerEnter(Collider other)
    {
		int type = (other.transform.root.GetComponent(typeof(genericUnit)) as genericUnit).getType();
		
		int colCheck = 0;
		
		
		if((other.transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetMesh().Contains(new Vector3(targetPosition.x, 0.5f, targetPosition.z))
		|| type == 17)//greenhouse2
		{
			colCheck = 1;
			
			switch (type) 
			{
				case 8://habitat level 1
					(GetComponent("AstarAI") as AstarAI).NewPath(Vector3.MoveTowards(character.transform.position, targetPosition, -0.3f));
					targetPosition = Vector3.MoveTowards(character.transform.position, targetPosition, -0.3f);
					break;
				case 12://Pallet
					if(autoTarget.x == 0 && autoTarget.z == 0)
					{
						(GetComponent("AstarAI") as AstarAI).NewPath(Vector3.MoveTowards(character.transform.position, targetPosition, -0.1f));
						targetPosition = Vector3.MoveTowards(character.transform.position, targetPosition, -0.1f);
					}
					break;
				default:
					(GetComponent("AstarAI") as AstarAI).NewPath(Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f));
					targetPosition = Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f);
					break;
			}
		}else
		{
			
			
			// When the unit merely brushes past a building, AstarAI's collision point decides. For
			// mining, factory and hall level 2, the path is kept if the unit's distance to the
			// building is within 0.1 of that point's distance, and otherwise the destination backs
			// off 0.5.
			Vector3 tmpCol = (GetComponent("AstarAI") as AstarAI).GetColCheck();
			
			if(tmpCol.x != 0)
			{
				switch (type) 
				{
					case 15://mining
					case 16://factory
					case 41://hall level 2
						if(Mathf.Abs(Vector3.Distance(character.transform.position,other.transform.position) - Vector3.Distance(tmpCol,other.transform.position)) <= 0.1f)
						{
							break;
						}
						
						(GetComponent("AstarAI") as AstarAI).NewPath(Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f));
						targetPosition = Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f);
						break;
				}
			}
		}
		
        

		int buildPosX = 0;
		int buildPosY = 0;
		// Looks up the grid code under the other unit's rounded root position; a root at (12.6, 0,
		// 7.4) reads cell [13][7]. This code can differ from the genericUnit type, as with
		// construction sites stamped 18 to 21.
		buildPosX = (int)Mathf.Round(other.transform.root.position.x);
		buildPosY = (int)Mathf.Round(other.transform.root.position.z);
		
		int buildingType = levelGen.levelArr[buildPosX][buildPosY];
		
		if(task == 200)task = 0;
		
		// Repair task: if the contacted root is within 1.7 of the destination and is type 8, the
		// solar panel is repaired and the claim released. The pending click is cleared either way.
		if(task == 98)//Repair
		{
			if(Vector3.Distance(other.transform.root.position,targetPosition) < 1.7f)
			{
				if(type == 8)//Solar Panels
				{
					(other.GetComponentInChildren(typeof(solarpanelfarmpanel)) as solarpanelfarmpanel).Repair();
					UnitManager.astroTaskArr[thisAstronaut] = 0;
					task = 0;
					loop = 0;
				}
				ClearButtonLocX();
			}
		}
		
		// Pallet-ferrying contact with the intended target. A lander or escape unit hands over a
		// box only if hands are empty and it has boxes; otherwise ferrying stops on the spot. A
		// pallet takes the box, stops the unit once it holds 6, and for a pallet auto job calls
		// SubBox twice and shows a box again.
		if(task == 12 && colCheck == 1)
		{
				if(buildingType == 10 || buildingType == 17)//Lander and ESC
				{
					if(carrying.transform.position.y < 0 && (other.GetComponent(typeof(bld_lander)) as bld_lander).GetBoxes() > 0)
					{
						(other.GetComponent(typeof(bld_lander)) as bld_lander).SubBox();
						SetCarryingHeight(0.73f);
						holdingBox = 1;
					}else
					{
						task = 0;
						loop = 0;
						targetPosition = character.transform.position;
					}
				}else if(buildingType == 12)
				{
					(other.GetComponent(typeof(bld_pallete)) as bld_pallete).AddBox();
					if((other.GetComponent(typeof(bld_pallete)) as bld_pallete).GetBoxes() == 6)
					{
						loop = 0;
						targetPosition = character.transform.position;
					}
					SetCarryingHeight(-10);
					holdingBox = 0;
					if(autoTargetTask == 12 && (other.GetComponent(typeof(bld_pallete)) as bld_pallete).GetBoxes() > 0)//Scroll array and build template
					{
						(other.GetComponent(typeof(bld_pallete)) as bld_pallete).SubBox();
						(other.GetComponent(typeof(bld_pallete)) as bld_pallete).SubBox();
						SetCarryingHeight(0.73f);
						holdingBox = 1;
					}
				}
		}else
		{
			// Other contacts with an empty-handed unit at its target pallet take a box if any
			// remain. A carrying unit adds its box while the pallet holds fewer than 6, and
			// otherwise stops in place.
			if(buildingType == 12 && carrying.transform.position.y < 0 && colCheck == 1)//Pallet
			{
				if((other.GetComponent(typeof(bld_pallete)) as bld_pallete).GetBoxes() > 0)
				{
					(other.GetComponent(typeof(bld_pallete)) as bld_pallete).SubBox();
					SetCarryingHeight(0.73f);
					holdingBox = 1;
				}
			}else if(buildingType == 12 && carrying.transform.position.y > 0 && colCheck == 1)//Pallet
			{
				if((other.GetComponent(typeof(bld_pallete)) as bld_pallete).GetBoxes() < 6)
				{
					(other.GetComponent(typeof(bld_pallete)) as bld_pallete).AddBox();
					SetCarryingHeight(-10);
					holdingBox = 0;
				}else
				{
					loop = 0;
					targetPosition = character.transform.position;
				}
			}else if((buildingType == 10 || buildingType == 17) && task == 12)//Lander
			{
				if(carrying.transform.position.y < 0 && (other.GetComponent(typeof(bld_lander)) as bld_lander).GetBoxes() > 0)
				{
					(other.GetComponent(typeof(bld_lander)) as bld_lander).SubBox();
					SetCarryingHeight(0.73f);
					holdingBox = 1;
				}else
				{
					loop = 0;
					targetPosition = character.transform.position;
				}
			}else if(holdingBox==1 && buildingType != 0 && buildingType != 10)
			{
				
				if(other.tag == "broken")
				{
					if(type==24)//Ogen
					{
						(other.transform.root.GetComponent(typeof(bld_ogen)) as bld_ogen).Repair();
					}else if(type==37)//Recycling
					{
						(other.transform.root.GetComponent(typeof(bld_recycle)) as bld_recycle).Repair();
					}else if(type==39)//Radar
					{
						(other.transform.root.GetComponent(typeof(bld_radar)) as bld_radar).Repair();
					}
					(Camera.main.GetComponent(typeof(soundManager)) as soundManager).playSound(1004);
					UnitManager.astroTaskArr[thisAstronaut] = 0;
					
					SetCarryingHeight(-10);
					holdingBox = 0;
				}
				
				if(carrying.transform.position.y > 0 && !(other.GetComponent(typeof(construction)) as construction).GetBuilt())
				{
					if(colCheck == 1)
					{
						// When ToFinish returns 1 the site is treated as done and auto state is
						// cleared; otherwise the site becomes this unit's autoTarget if it had
						// none, so CheckTask keeps bringing boxes back to it.
						if((other.GetComponent(typeof(construction)) as construction).ToFinish()==1)
							{autoTarget = new Vector3(0, 0, 0);autoTargetBox = 0;autoTargetTask = 0;
						}else{autoTargetBox = 0;
						if(autoTargetTask == 0)
						{
							autoTarget = other.transform.root.position;//Add to other astronaut TASK
							autoTargetTask = (other.GetComponent(typeof(construction)) as construction).GetType();
						}}
						(other.GetComponent(typeof(construction)) as construction).Build();
						
						SetCarryingHeight(-10);
						holdingBox = 0;
					}
					
				}else//Stop
				{
					task = 0;
					loop = 0;
					SetCarryingHeight(-10);
					holdingBox = 0;
				}
			}else if(type == 36)//Forklift
			{
				if(carrying.transform.position.y < 0 && Vector3.Distance(character.transform.position,targetPosition)<1)
				{
					if((other.transform.parent.GetComponent(typeof(forklift)) as forklift).IsTarget(character.transform.position))
					{
						if(object.Equals(UnitManager.CurrentUnit, uNumber) || autoTargetBox == 1)
						{
							if((other.transform.parent.GetComponent(typeof(forklift)) as forklift).GetBoxes() > 0)
							{
								(other.transform.parent.GetComponent(typeof(forklift)) as forklift).SubBox();
								SetCarryingHeight(0.73f);
								holdingBox = 1;
							}
						}
					}
				}else if(type == 36)//Forklift
				{
					if(carrying.transform.position.y > 0 && Vector3.Distance(character.transform.position,targetPosition)<1
					&& object.Equals(UnitManager.CurrentUnit, uNumber)
					&& (other.transform.parent.GetComponent(typeof(forklift)) as forklift).IsTarget(character.transform.position))
					{
						if((other.transform.parent.GetComponent(typeof(forklift)) as forklift).GetBoxes() < 6)
						{
							(other.transform.parent.GetComponent(typeof(forklift)) as forklift).AddBox();
							SetCarryingHeight(-10);
							holdingBox = 0;
						}else
						{
							task = 0;
							loop = 0;
							targetPosition = character.transform.position;
						}
					}
				}
			}
		}
		
		// Demolition. Each recognised building sets half extents, is killed, and usually leaves
		// the astronaut holding a salvaged box. A pallet still holding boxes keeps extents of 0
		// and is not killed, so the clearing loops below run zero times.
		if(task == 99 && colCheck == 1)
		{
				int x1tmp = 0;
				int z1tmp = 0;
				int check = 0;
				autoTargetTask = 0;
				if(buildingType == 12)//Pallet
				{
					if((other.GetComponent(typeof(bld_pallete)) as bld_pallete).GetBoxes() < 1)
					{
						x1tmp = 1;
						z1tmp = 1;
						(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					}
						check = 1;
				}else if(type == 18 || type == 19 || type == 20 || type == 21)//Hab
				{
					x1tmp = 1;
					z1tmp = 1;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(type);
					check = 1;
				}else if(buildingType == 13 || buildingType == 43)//Roads
				{
					x1tmp = 2;
					z1tmp = 2;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					(other.transform.parent.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}else if(type == 8)//Hall level 1
				{
					x1tmp = 1;
					z1tmp = 1;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					(other.transform.root.GetComponent(typeof(genericUnit)) as genericUnit).Kill(type);
					check = 1;
				}else if(type == 14)//Farm
				{
					x1tmp = 2;
					z1tmp = 2;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					
					(other.transform.root.GetComponent(typeof(genericUnit)) as genericUnit).Kill(type);
					check = 1;
				}else if(buildingType == 24 || buildingType == 37)//solar panel, Recycle
				{
					x1tmp = 1;
					z1tmp = 1;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}else if(buildingType == 15)//mining
				{
					x1tmp = 1;
					z1tmp = 1;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					
					(other.transform.root.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}else if(buildingType == 22 || buildingType == 25 )//House, CryoT
				{
					x1tmp = 2;
					z1tmp = 2;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					(other.GetComponent(typeof(bld_cryotank)) as bld_cryotank).Kill();
					check = 1;
				}else if(buildingType == 39 )//Radar
				{
					x1tmp = 2;
					z1tmp = 2;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}else if(buildingType == 16 || buildingType == 41 )//Factory
				{
					x1tmp = 1;
					z1tmp = 1;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					(other.transform.root.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}else if(type == 17)//Greenhouse
				{
					// The type 17 launch site is removed only while the PlayerPrefs flag
					// "RocketLanded" plus the level string is 0. Its 8 by 8 cells are cleared here
					// and check stays 0 so they are not cleared twice. It is moved to -120, -120,
					// where positive-x searches ignore it, and the launchpad and colonist origin
					// are reset.
					if(PlayerPrefs.GetInt("RocketLanded"+UnitManager.LevStr) == 0)
					{
						x1tmp = 4;
						z1tmp = 4;
						holdingBox = 1;
						SetCarryingHeight(0.73f);
						
						for (float xCell=other.transform.position.x-x1tmp;xCell<other.transform.position.x+x1tmp;xCell++)
						{
							for (float zCell=other.transform.position.z-z1tmp;zCell<other.transform.position.z+z1tmp;zCell++)
							{
								levelGen.levelArr[(int)xCell][(int)zCell]=0;
							}
						}
						
						(Camera.main.GetComponent(typeof(soundManager)) as soundManager).playSound(1003);
						Instantiate(GameObject.Find("DestroyParticle_NoSound"), new Vector3(other.transform.position.x,1.5f,other.transform.position.z), Quaternion.identity);
						
						
						UnitManager.LaunchpadX = -10;
						UnitManager.LaunchpadY = -10;
						
						
						Vector3 padPos = other.transform.root.position;
						padPos.x=-120;
						padPos.z=-120;
						other.transform.root.position = padPos;
						
						UnitManager.ColonistOriginX = -10;
						UnitManager.ColonistOriginZ = -10;
						
						// Colonist arrival is switched off in PlayerPrefs and in the level's ES2
						// save file under the allowColonists tag.
						PlayerPrefs.SetInt("allowColonists"+UnitManager.LevStr,0);
						
						
						ES2.Save(0,"level"+UnitManager.LevStr+".txt?tag=allowColonists");
					}
					check = 0;
				}else if(buildingType == 18)
				{
					x1tmp = 1;
					z1tmp = 1;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}else if(buildingType == 19)
				{
					x1tmp = 1;
					z1tmp = 2;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}else if(buildingType == 20)
				{
					x1tmp = 2;
					z1tmp = 2;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}else if(buildingType == 21)
				{
					x1tmp = 4;
					z1tmp = 4;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					
					(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}
				else if(type == 24)//Solar
				{
					x1tmp = 1;
					z1tmp = 1;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					
					(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}else if(buildingType == 29)//Factory2
				{
					x1tmp = 1;
					z1tmp = 1;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					
					(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}else if(buildingType == 30)//O2 Gen
				{
					x1tmp = 1;
					z1tmp = 1;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					
					(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}else if(buildingType == 31 || type == 31)//Cargo
				{
					x1tmp = 2;
					z1tmp = 2;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					(other.transform.root.GetComponent(typeof(genericUnit)) as genericUnit).Kill(type);
					check = 1;
				}
				else if(buildingType == 32 || buildingType == 44)//Supply
				{
					x1tmp = 2;
					z1tmp = 2;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}
				else if(buildingType == 33)//Greenhouse
				{
					x1tmp = 1;
					z1tmp = 2;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					
					(other.GetComponent(typeof(genericUnit)) as genericUnit).Kill(buildingType);
					check = 1;
				}
				else if(buildingType == 34)//Research
				{
					x1tmp = 2;
					z1tmp = 2;
					holdingBox = 1;
					SetCarryingHeight(0.73f);
					
					(other.transform.root.GetComponent(typeof(genericUnit)) as genericUnit).Kill(type);
					check = 1;
				}
				
				// Clears a square of twice the half extents around the rounded root position; a
				// road at (20, 30) with extents 2 frees cells 18 to 21 by 28 to 31. Type 37 keeps
				// its cells.
				if(check == 1 && type != 37)
				{
					for (int xCell=buildPosX-x1tmp;xCell<buildPosX+x1tmp;xCell++)
					{
						for (int zCell=buildPosY-z1tmp;zCell<buildPosY+z1tmp;zCell++)
						{
							levelGen.levelArr[xCell][zCell]=0;
						}
					}
				}
					
				// Every demolition contact ends the task and drops the pending leg and click,
				// whether or not something was destroyed.
				targetPositionNext.x = 0;
				task = 0;
				ClearButtonLocX();
		}
		else
		{
			// Outside demolition, touching a lander (bld_lander on the object for code 10, on a
			// child for 17) with empty hands takes a box. A box taken earlier in this call has
			// already raised the carry height, so these tests fail then.
			if(buildingType == 10 && carrying.transform.position.y < 0)//Lander
			{
				if((other.GetComponent(typeof(bld_lander)) as bld_lander).GetBoxes() > 0)
				{
					(other.GetComponent(typeof(bld_lander)) as bld_lander).SubBox();
					SetCarryingHeight(0.73f);
					holdingBox = 1;
					loop = 0;
					targetPositionNext.x = 0;
				}
			}else if(buildingType == 17 && carrying.transform.position.y < 0 && (other.GetComponentInChildren(typeof(bld_lander)) as bld_lander).GetBoxes() > 0)
			{
				(other.GetComponentInChildren(typeof(bld_lander)) as bld_lander).SubBox();
				SetCarryingHeight(0.73f);
				holdingBox = 1;
				loop = 0;
				targetPositionNext.x = 0;
			}
		}
		
    }
    
    //MouseClick
    public virtual void OnMouseDown()
    {
    	// Selects this unit; uNumber must already be set or the int unbox throws. The cooldown
    	// makes AstroAI pause after the player deselects it, and the selection ring is moved under
    	// the unit and shrunk to 0.14.
    	UnitManager.CurrentUnit = (int)uNumber;
		UnitManager.uType = UnitManager.UnitType.Astronaut;
		
		cooldown = 6;
			
		(Camera.main.GetComponent(typeof(soundManager)) as soundManager).playSound(gender);
		GUIHandlerMars.helperGUI = 0;
		
		Vector3 sBoxPos = sBox.transform.position;
		sBoxPos.x = transform.position.x;
   		sBoxPos.z = transform.position.z;
   		sBox.transform.position = sBoxPos;
   		Vector3 sBoxScale = sBox.transform.localScale;
   		sBoxScale.x = 0.14f;
   		sBoxScale.z = 0.14f;
   		sBox.transform.localScale = sBoxScale;
   		GUIHandlerMars.selectedText = "ASTRONAUT";
    }
    
    public virtual void StopMove()
    {
    	task = 0;
    	loop = 0;
    	targetPosition.y = character.transform.position.y;
    	// MoveTowards with -0.5 toward a point one unit ahead yields a destination half a unit
    	// behind the unit, so it steps back; task and loop are cleared first.
    	targetPosition = Vector3.MoveTowards(character.transform.position, character.transform.position + character.transform.forward, -0.5f);
    }
    
    //SetID
   	public virtual void SetID(int id)
	{
		uNumber = id;
	}
	
	
	public virtual void SetGender()
	{
		// Random.Range with ints 0 and 2 returns 0 or 1, so either gender is equally likely.
		int tmpGender = Random.Range(0, 2);
		if(tmpGender == 0)
		{
			gender = 100;
		}else
		{
			gender = 1;
		}
		
		// On level 10 the hair model is destroyed for gender 1.
		if(UnitManager.Lev == 10){if(gender == 1){Destroy(hair.gameObject);}}
	}
	
	public virtual void SetSaveGender(int gen)
	{
		gender = gen;
	}
	
	public virtual int GetGender()
	{
		return gender;
	}
	
	public virtual void StopWalking()
	{
		targetPositionNext.x = 0;
		// Setting the destination to the current position makes Update take the arrived branch on
		// the next frame.
		targetPosition = character.transform.position;
		task = 0;
	}
	
	//Has a box
	public virtual object HasBox()
	{
		// Returns the carry flag boxed as an object, 1 or 0.
		return holdingBox;
	}
	
	//Save node
	public virtual string GetSaveAction(int ty)
	{
		// Produces ty, x, y, z, task and loop joined by colons, for example "3:12.5:0.1:40:0:0"
		// for ty 3.
		return ty + ":" + targetPosition.x + ":" + targetPosition.y + ":" + targetPosition.z + ":" + task + ":" + loop;
	}
	
	//Set Astronaut action
	public virtual void SetSaveAction(string pI)
	{	
		// Splits on the colon character and reads x, y, z, task and loop from indices 4 to 8, so
		// the string passed in carries four fields before them. A shorter string throws on
		// indexing, and values are parsed with float.Parse and int.Parse.
		string[] explode = pI.Split(":"[0]);
		targetPosition.x = float.Parse(explode[4]);
		targetPosition.y = float.Parse(explode[5]);
		targetPosition.z = float.Parse(explode[6]);
		task = int.Parse(explode[7]);
		loop = int.Parse(explode[8]);
		(GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(targetPosition.x, transform.position.y, targetPosition.z));
	}
	
	//GetScale
	public virtual int[] GetScale(int typ)
	{
		// Returns the footprint {x, z} for a building code, for example {4, 4} for code 3 or {2,
		// 3} for code 1; any code not listed gets {1, 1}.
		int scalex;
		int scalez;
		
		if(typ == 1)//Habitat				
		{
			scalex = 2;
			scalez = 3;
		}else if(typ == 2)//Life support
		{
			scalex = 2;
			scalez = 2;
		}else if(typ == 3)//Solar farm
		{
			scalex = 4;
			scalez = 4;
		}else if(typ == 12)//Pallet
		{
			scalex = 1;
			scalez = 1;
		}else if(typ == 15)//Mining
		{
			scalex = 1;
			scalez = 1;
		}else if(typ == 16)//Factory
		{
			scalex = 1;
			scalez = 1;
		}else if(typ == 13)//Road
		{
			scalex = 2;
			scalez = 2;
		}else if(typ == 8)//Hall level 1
		{
			scalex = 1;
			scalez = 1;
		}else if(typ == 10)//Lander
		{
			scalex = 4;
			scalez = 4;
		}else if(typ == 14)//Farm
		{
			scalex = 1;
			scalez = 1;
		}else if(typ == 17)//Greenhouse
		{
			scalex = 4;
			scalez = 4;
		}else if(typ == 22)//House
		{
			scalex = 2;
			scalez = 2;
		}else if(typ == 24)//Solar
		{
			scalex = 1;
			scalez = 1;
		}else if(typ == 25)//CryoT
		{
			scalex = 2;
			scalez = 2;
		}else if(typ == 29)//Factory 2
		{
			scalex = 1;
			scalez = 1;
		}else if(typ == 30)//o2 Gen
		{
			scalex = 1;
			scalez = 1;
		}else if(typ == 31)//Cargo
		{
			scalex = 2;
			scalez = 2;
		}else if(typ == 32)//Supply
		{
			scalex = 2;
			scalez = 2;
		}else if(typ == 33)//Greenhouse
		{
			scalex = 1;
			scalez = 1;
		}else if(typ == 34)//Research
		{
			scalex = 2;
			scalez = 2;
		}else if(typ == 35)//Spaceport
		{
			scalex = 4;
			scalez = 4;
		}
		else if(typ == 37)//Wall
		{
			scalex = 1;
			scalez = 1;
		}
		else if(typ == 38)//Gate
		{
			scalex = 1;
			scalez = 1;
		}
		else if(typ == 39)//Turret
		{
			scalex = 2;
			scalez = 2;
		}
		else if(typ == 41)//Hall level 2
		{
			scalex = 1;
			scalez = 1;
		}else if(typ == 42)//Mining 2
		{
			scalex = 4;
			scalez = 4;
		}else if(typ == 43)//Factory 2
		{
			scalex = 2;
			scalez = 2;
		}else if(typ == 44)//Research 2
		{
			scalex = 2;
			scalez = 2;
		}else
		{
			scalex = 1;
			scalez = 1;
		}
		return new int[] {scalex,scalez};
	}
	
	/// <summary>
	/// Chooses a path target for a clicked point. The point must hit the ground layer at height 0
	/// but not at 0.2; otherwise no path is requested. An empty cell (code 0) is used as is;
	/// occupied cells are adjusted below.
	/// </summary>
	public virtual void GetNewPath(Vector3 target)
	{
		bool foundPath = true;
		int cellType = levelGen.levelArr[(int)target.x][(int)target.z];
		Vector3 temp = new Vector3(0, 0, 0);
		
		//On ground check
     	if(Physics.CheckSphere(new Vector3(target.x, 0.2f, target.z),0.1f,groundLayer) != foundPath && Physics.CheckSphere(new Vector3(target.x, 0, target.z),0.1f,groundLayer))
     	{
     		
     	//To Lander check
     	if(cellType != 0)
		{		
     	
     	//Check if near airlock
     	if(Vector3.Distance(target,new Vector3(UnitManager.LaunchpadX,0,UnitManager.LaunchpadY))<3)
		{
			// Within 3 units of the launchpad, the target moves one unit off it toward the
			// astronaut's side. With the pad at (50, 50) and the astronaut at (40, 60), x becomes
			// 49 and z 51.
			if(UnitManager.LaunchpadX >= character.transform.position.x)
			target.x = UnitManager.LaunchpadX-1;
			else
			target.x = UnitManager.LaunchpadX+1;
			if(UnitManager.LaunchpadY >= character.transform.position.z)
			target.z = UnitManager.LaunchpadY-1;
			else
			target.z = UnitManager.LaunchpadY+1;
			
			(GetComponent("AstarAI") as AstarAI).NewPath(target);
		}else if(cellType == 10 || cellType == 17 || cellType == 21)
		{
			(GetComponent("AstarAI") as AstarAI).NewPath(target);
		}else if(cellType == 14)
		{
			// For farm cells, when the first collider's root is named greenhouse_small(Clone), the
			// target is the root plus half the root-to-door offset. Other farm cells keep the
			// clicked point.
			Collider[] collider = Physics.OverlapSphere (new Vector3(target.x, 0.5f, target.z), 0.3f);         
			if(collider[0].transform.root.name == "greenhouse_small(Clone)")//great for habitats too
			{
				Vector3 diff = (collider[0].transform.root.position - collider[0].transform.root.Find("door").position)*0.5f;
				(GetComponent("AstarAI") as AstarAI).NewPath(collider[0].transform.root.position+diff);
			}else
			{
				(GetComponent("AstarAI") as AstarAI).NewPath(target);
			}
			
		}else
		{
			// Other occupied cells path to the x and z from the first collider's genericUnit
			// GetBounds; if no collider is found, no path is requested.
			Collider[] collider2 = Physics.OverlapSphere (new Vector3(target.x, 0.5f, target.z), 0.3f);         
			if(collider2.Length>0)
			{
				temp = (collider2[0].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetBounds();
				target.x = temp.x;
				target.z = temp.z;
				(GetComponent("AstarAI") as AstarAI).NewPath(target);
			}
		}
		}else
		{
			(GetComponent("AstarAI") as AstarAI).NewPath(target);
		}
		}
		
	}
	
	/// <summary>
	/// Tries the eight neighbouring grid cells of the truncated position in a fixed order and paths
	/// to the first empty one, nudged 0.1 across the cell edge. At (10.7, 5.2), an empty [9][4]
	/// gives the destination (9.9, y, 4.9); if none is empty, nothing changes.
	/// </summary>
	public virtual void FindFreeSpot()
	{
		int tmpx = (int)character.transform.position.x;
		int tmpz = (int)character.transform.position.z;
		
		if(levelGen.levelArr[tmpx-1][tmpz-1] == 0)//Left down
		{
			(GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(tmpx-0.1f, character.transform.position.y, tmpz-0.1f));
			targetPosition = new Vector3(tmpx-0.1f, character.transform.position.y, tmpz-0.1f);
		}else if(levelGen.levelArr[tmpx-1][tmpz] == 0)//Left
		{
			(GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(tmpx-0.1f, character.transform.position.y, tmpz));
			targetPosition = new Vector3(tmpx-0.1f, character.transform.position.y, tmpz);
		}else if(levelGen.levelArr[tmpx-1][tmpz+1] == 0)//Left up
		{
			(GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(tmpx-0.1f, character.transform.position.y, tmpz+0.1f));
			targetPosition = new Vector3(tmpx-0.1f, character.transform.position.y, tmpz+0.1f);
		}else if(levelGen.levelArr[tmpx][tmpz+1] == 0)//Up
		{
			(GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(tmpx, character.transform.position.y, tmpz+0.1f));
			targetPosition = new Vector3(tmpx, character.transform.position.y, tmpz+0.1f);
		}else if(levelGen.levelArr[tmpx][tmpz-1] == 0)//Down
		{
			(GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(tmpx, character.transform.position.y, tmpz-0.1f));
			targetPosition = new Vector3(tmpx, character.transform.position.y, tmpz-0.1f);
		}else if(levelGen.levelArr[tmpx+1][tmpz-1] == 0)//Right down
		{
			(GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(tmpx+0.1f, character.transform.position.y, tmpz-0.1f));
			targetPosition = new Vector3(tmpx+0.1f, character.transform.position.y, tmpz-0.1f);
		}else if(levelGen.levelArr[tmpx+1][tmpz] == 0)//Right
		{
			(GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(tmpx+0.1f, character.transform.position.y, tmpz));
			targetPosition = new Vector3(tmpx+0.1f, character.transform.position.y, tmpz);
		}else if(levelGen.levelArr[tmpx+1][tmpz+1] == 0)//Right up
		{
			(GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(tmpx+0.1f, character.transform.position.y, tmpz+0.1f));
			targetPosition = new Vector3(tmpx+0.1f, character.transform.position.y, tmpz+0.1f);
		}
	}
	
	
	//AI Movement
	
	public virtual IEnumerator CheckTask () {
        // Runs every 2 seconds for the lifetime of an active unit and does nothing while
        // autoTarget is the zero vector.
        while (true) 
        {
        	yield return new WaitForSeconds (2);
        	
			if(autoTarget.x != 0 || autoTarget.z != 0)
			{
				if(holdingBox == 1)//Holding a box
				{
					// With a box in hand, the unit is re-sent to the build site whenever its
					// destination has drifted more than 0.5 from it. All three target fields are
					// set so the spawn test in Update can fire on arrival.
					if(Vector3.Distance(targetPosition, autoTarget) > 0.5f)
					{
							targetPositionNext = autoTarget;
							targetPosition = autoTarget;//Add detination check
							buildPosition = autoTarget;
							ClearButtonLocX();
							UnitManager.currentButton = 0;
							Vector3 diff = targetPosition - transform.position;
							diff.y = 0;
							rotationDir = Quaternion.LookRotation(diff);
							AstroAni.Play("astronautWalk");
					
					        (GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(targetPosition.x,transform.position.y,targetPosition.z));
					}
				}else//Find a box
				{
					// Empty-handed and no supply source yet: FindBox picks one and the unit walks
					// there. If nothing has boxes, the reserved area and its marker are dropped,
					// while autoTarget stays set, so the search repeats every tick.
					if(autoTargetBox == 0)
					{
						Vector3 boxTarget = FindBox();
						
						if(boxTarget.x != 0 || boxTarget.z != 0)
						{
							autoTargetBox = 1;
							
							targetPositionNext = boxTarget;
							targetPosition = boxTarget;
							buildPosition = boxTarget;
							ClearButtonLocX();
							UnitManager.currentButton = 0;
							Vector3 diff = targetPosition - transform.position;
							diff.y = 0;
							rotationDir = Quaternion.LookRotation(diff);
							AstroAni.Play("astronautWalk");
					        (GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(targetPosition.x,transform.position.y,targetPosition.z));
						}else
						{
							if(autoTargetObjCurrent != null && autoTargetTask != 0)//Task interrupted, set to nothing
							{
								for (float x1 = autoTargetObjCurrent.transform.position.x - autoTargetX; x1 < autoTargetObjCurrent.transform.position.x + autoTargetX; x1 ++) {
									for (float y1 = autoTargetObjCurrent.transform.position.z - autoTargetY; y1 < autoTargetObjCurrent.transform.position.z + autoTargetY; y1 ++) {
										levelGen.levelArr[(int)x1][(int)y1] = 0;
									}
								}
								
								Destroy(autoTargetObjCurrent.transform.root.gameObject);
							}
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Entry point for a placement order. Any earlier reservation is released. The new site becomes
	/// autoTarget with the current placeObj as its job, a marker copies the cursor at a tenth of
	/// its scale, and the covered cells are stamped 999 so other placements see them taken.
	/// </summary>
	public virtual void SetTargetPositionNext(Vector3 vec)
	{
		finalBuildPosition = vec;
		finalBuildRotation = mouseGrid.swap;
		
		//Reset build area
		if(autoTargetObjCurrent != null && autoTargetTask != 0)
		{
			for (float x9 = autoTargetObjCurrent.transform.position.x - autoTargetX; x9 < autoTargetObjCurrent.transform.position.x + autoTargetX; x9 ++) {
				for (float y9 = autoTargetObjCurrent.transform.position.z - autoTargetY; y9 < autoTargetObjCurrent.transform.position.z + autoTargetY; y9 ++) {
				   levelGen.levelArr[(int)x9][(int)y9] = 0;
				}
			}
			
			Destroy(autoTargetObjCurrent.transform.root.gameObject);
		}
		
		autoTarget = vec;//Add detination check
		Vector3 tmpTarget = new Vector3(0, 0, 0);
		
		autoTargetTask = UnitManager.placeObj;
		autoTargetObjCurrent = Instantiate(autoTargetObj, gridsize.transform.position, Quaternion.identity);
		autoTargetObjCurrent.transform.rotation = gridsize.transform.rotation;
		autoTargetObjCurrent.transform.localScale = gridsize.transform.localScale*0.1f;
		autoTargetX = mouseGrid.scalex;
		autoTargetY = mouseGrid.scalez;
		
		// With the cursor at (30, 40), scalex 1 and scalez 2, cells 29 to 30 by 38 to 41 are
		// reserved.
		for (float x3 = gridsize.transform.position.x - mouseGrid.scalex; x3 < gridsize.transform.position.x + mouseGrid.scalex; x3 ++) 
		{
			for (float y3 = gridsize.transform.position.z - mouseGrid.scalez; y3 < gridsize.transform.position.z + mouseGrid.scalez; y3 ++) 
			{
			   levelGen.levelArr[(int)x3][(int)y3] = 999;
			}
		}
					
		
		// A carrying unit goes straight to the site; an empty-handed one goes to the nearest box
		// source first.
		if(holdingBox == 1)
		{
			targetPositionNext = vec;
			targetPosition = vec;
			buildPosition = vec;
			ClearButtonLocX();
			UnitManager.currentButton = 0;
			Vector3 diff = targetPosition - transform.position;
			diff.y = 0;
			rotationDir = Quaternion.LookRotation(diff);
			AstroAni.Play("astronautWalk");
	
	        (GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(targetPosition.x,transform.position.y,targetPosition.z));
		}else
		{
			tmpTarget = FindBox();
			if(tmpTarget.x != 0 || tmpTarget.z != 0)
			{
				autoTargetBox = 1;
				
				targetPositionNext = tmpTarget;
				targetPosition = tmpTarget;
				buildPosition = tmpTarget;
				ClearButtonLocX();
				UnitManager.currentButton = 0;
				Vector3 diff = targetPosition - transform.position;
				diff.y = 0;
				rotationDir = Quaternion.LookRotation(diff);
				AstroAni.Play("astronautWalk");
		        (GetComponent("AstarAI") as AstarAI).NewPath(new Vector3(targetPosition.x,transform.position.y,targetPosition.z));
			}else
			{
				//Reset build area
				if(autoTargetObjCurrent != null && autoTargetTask != 0)
				{
					for (float x2 = autoTargetObjCurrent.transform.position.x - autoTargetX; x2 < autoTargetObjCurrent.transform.position.x + autoTargetX; x2 ++) {
						for (float y2 = autoTargetObjCurrent.transform.position.z - autoTargetY; y2 < autoTargetObjCurrent.transform.position.z + autoTargetY; y2 ++) {
						   levelGen.levelArr[(int)x2][(int)y2] = 0;
						}
					}
					
					Destroy(autoTargetObjCurrent.transform.root.gameObject);
				}
				
				// No source has boxes: the reservation is released and a news message is posted at
				// the marker's position. Destroy takes effect at the end of the frame, so that
				// position is still readable here.
				ClearButtonLocX();
				UnitManager.currentButton = 0;
				GUIHandlerMars.numNews = 1;
				GUIHandlerMars.newsPos = 0;
				GUIHandlerMars.newsText = "No supplies are available!";
				GUIHandlerMars.newsX = (int)autoTargetObjCurrent.transform.position.x;
				GUIHandlerMars.newsZ = (int)autoTargetObjCurrent.transform.position.z;
				GUIHandlerMars.newsCode = 60;
			}
		}
	}
	
	/// <summary>
	/// Returns the nearest box source within 100 units at positive x, or the zero vector. Pallets
	/// with boxes come first, then landers tagged rocket, then idle forklifts with a box and snap
	/// below 0.6. A later source wins only if closer than the truncated distance of the current
	/// pick: a pallet at 12.8 sets the bar at 12, so a lander at 12.5 loses but one at 11.9 wins.
	/// </summary>
	public virtual Vector3 FindBox() {
		//Look for a box
		Vector3 PosReturn = new Vector3(0,0,0);
		GameObject[] boxArrLocal;
		float distance = 100;
		int closestBoxId = 100;
		
		int distanceMinBench = 100;
		boxArrLocal = GameObject.FindGameObjectsWithTag("pallet");
	   	for (int c=0;c<boxArrLocal.Length;c++)
	   	{
  			int tmpBox = (boxArrLocal[c].GetComponent(typeof(bld_pallete)) as bld_pallete).GetBoxes();
	   		if(tmpBox>0)
  			{
				if(Vector3.Distance(boxArrLocal[c].transform.position,transform.position) < distance && boxArrLocal[c].transform.position.x > 0)
				{
					closestBoxId = c;
					distance = Vector3.Distance(boxArrLocal[c].transform.position,transform.position);
				}
			}
		}
		
		if(distance < distanceMinBench)				//Don't check lander if go for the pallet
		{
			distanceMinBench = (int)distance;
			PosReturn = boxArrLocal[closestBoxId].transform.position;
		}
		
		distance = 100;
		closestBoxId = 100;
		
		boxArrLocal = GameObject.FindGameObjectsWithTag("rocket");
	   	for (int c=0;c<boxArrLocal.Length;c++)
	   	{
  			int tmpBox = (boxArrLocal[c].GetComponent(typeof(bld_lander)) as bld_lander).GetBoxes();
	   		if(tmpBox>0)
  			{
				if(Vector3.Distance(boxArrLocal[c].transform.position,transform.position) < distance && boxArrLocal[c].transform.position.x > 0)
				{
					closestBoxId = c;
					distance = Vector3.Distance(boxArrLocal[c].transform.position,transform.position);
				}
			}
		}
		
		if(distance < distanceMinBench)				//Don't check forklift if lander has boxes
		{
			distanceMinBench = (int)distance;
			PosReturn = boxArrLocal[closestBoxId].transform.position;
		}
		
		
		//Forklifts
		distance = 100;
		closestBoxId = 100;
		
		boxArrLocal = GameObject.FindGameObjectsWithTag("forklift");
	   	for (int c=0;c<boxArrLocal.Length;c++)
	   	{
  			int tmpBox = (boxArrLocal[c].GetComponent(typeof(forklift)) as forklift).HasBox();
	   		if(tmpBox>0)
  			{
				if(Vector3.Distance(boxArrLocal[c].transform.position,transform.position) < distance 
				&& boxArrLocal[c].transform.position.x > 0
				&& (boxArrLocal[c].GetComponent(typeof(forklift)) as forklift).GetAI() == 0
				&& (boxArrLocal[c].GetComponent(typeof(forklift)) as forklift).GetSnap() < 0.6f)
				{
					closestBoxId = c;
					distance = Vector3.Distance(boxArrLocal[c].transform.position,transform.position);
				}
			}
		}
		
		if(distance < distanceMinBench)				//Don't check forklift if lander has boxes
		{
			distanceMinBench = (int)distance;
			PosReturn = boxArrLocal[closestBoxId].transform.position;
		}
		
		return PosReturn;
	}
	
	
	//AI
		public virtual IEnumerator AstroAI () {
		// After an initial 6 seconds, this loop runs about every 2 seconds and assigns work only
		// while the unit is unselected. The y of each search result is a target ID and is stored
		// in astroTaskArr as this unit's claim.
		Vector3 tmpPos;
		
		yield return new WaitForSeconds (6);
        while (true) 
        {
			if(!object.Equals(UnitManager.CurrentUnit, uNumber))
			{
				//Cool down
				if(cooldown > 0)
				{
					cooldown = 0;
					yield return new WaitForSeconds (10);
				}else
				{
					// Carrying with no job: a unit standing still while a dim solar panel exists
					// takes the box to the nearest pallet with space. Otherwise it prefers a
					// broken building, then a construction site, then a pallet, and if none is
					// found it stops and clears its claim.
					if(autoTargetTask == 0 && holdingBox==1)//Nothing to do
					{
						tmpPos = FindSolarPanel();
						if(tmpPos.x > 0 && Vector3.Distance(targetPosition,transform.position) < SnapTo)//Found a broken solar panel
						{
							tmpPos = FindPallet();
							if(tmpPos.x > 0)//Found a pallet
							{
								UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
								AIGoTo(tmpPos,0);
							}
						}else
						{
							tmpPos = FindBroken();
							if(tmpPos.x > 0)//Found a broken building
							{
								UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
								AIGoTo(tmpPos,0);
							}else
							{
								tmpPos = FindConstruction();
								if(tmpPos.x > 0)
								{
									UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
									AIGoTo(tmpPos,0);
								}else
								{
									tmpPos = FindPallet();
									if(tmpPos.x > 0)//Found a pallet
									{
										UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
										AIGoTo(tmpPos,0);
									}else
									{
										targetPosition = transform.position;
										UnitManager.astroTaskArr[thisAstronaut] = 0;
										AstroAni.Stop();
									}
								}
							}
						}
					}else if(autoTargetTask == 0 && holdingBox == 0)//Nothing to do + doesn't hold a box
					{
						tmpPos = FindSolarPanel();
						if(tmpPos.x > 0)//Found a broken solar panel
						{
							UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
							AIGoTo(tmpPos,98);
						}else
						{
							tmpPos = FindBroken();
							if(tmpPos.x > 0)
							{
								tmpPos = FindBox2();
								if(tmpPos.x > 0)//Found a box
								{
									UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
									AIGoTo(tmpPos,0);
								}
							}else//Build health
							{
								tmpPos = FindConstruction();
								if(tmpPos.x > 0)
								{
									tmpPos = FindBox2();
									if(tmpPos.x > 0)//Found a box
									{
										UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
										AIGoTo(tmpPos,0);
									}
								}else
								{
									targetPosition = transform.position;
									UnitManager.astroTaskArr[thisAstronaut] = 0;
									AstroAni.Stop();
								}
							}
						}
					}
				}
			}else
			{
				// While selected, the cooldown is kept raised so a 10 second pause follows
				// deselection.
				cooldown = 6;
			}
			yield return new WaitForSeconds (2);
		}
	}
	
	//Other units functions
	public virtual Vector3 FindSolarPanel() {
		GameObject[] solarArr;
		float distance = 100;
		int aBox = 100;
		
		Vector3 returnPos;
		returnPos = new Vector3(0, 0, 0);
		solarArr = GameObject.FindGameObjectsWithTag("solar");
	   	for (int c=0;c<solarArr.Length;c++)
	   	{
	   		int powerOut = (solarArr[c].GetComponent(typeof(solarpanelfarmpanel)) as solarpanelfarmpanel).GetPower();
	   		if(powerOut<6)//If solar panel is not in its top 2 squares. If it is off
	   		{

				if(solarArr[c].transform.position.x > 0 && Vector3.Distance(solarArr[c].transform.position,transform.position) < distance)
				{
					aBox = c;
					distance = Vector3.Distance(solarArr[c].transform.position,transform.position);
				}
			}
		}
		
		if(aBox != 100)//a solar panel was found
		{
			returnPos = solarArr[aBox].transform.root.position;
			returnPos.y = (solarArr[aBox].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetID();
		}
		
		return returnPos;
	}
	
	/// <summary>
	/// Nearest object tagged broken under 100 units at positive x that no forklift has claimed.
	/// Other astronauts' claims exclude it only when this unit's own claim differs, so a target
	/// this unit already claimed stays eligible. y carries the root's ID.
	/// </summary>
	public virtual Vector3 FindBroken() {
		GameObject[] brokenArr;
		float distance = 100;
		int aBox = 100;
		
		Vector3 returnPos;
		returnPos = new Vector3(0, 0, 0);
		
		brokenArr = GameObject.FindGameObjectsWithTag("broken");
		if(brokenArr.Length!=0)
		{
			distance = 100;
		
			aBox = 100;
		   	for (int c=0;c<brokenArr.Length;c++)
		   	{
				if(Vector3.Distance(brokenArr[c].transform.position,transform.position) < distance)
				{
					int found = 0;
					int check = 0;
					for (check=0;check< UnitManager.numForklift;check++)//Check if the forklifts are already tasked to complete
					{
						if(System.Convert.ToSingle(UnitManager.forkliftTaskArr[check]) == (brokenArr[c].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetID())
						{
							found=1;
						}
					}
					
					for (check=0;check< UnitManager.numAstronaut;check++)//Check if the astronauts are already tasked to complete
					{
						if(System.Convert.ToSingle(UnitManager.astroTaskArr[check]) == (brokenArr[c].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetID()
						&& System.Convert.ToSingle(UnitManager.astroTaskArr[thisAstronaut]) != System.Convert.ToSingle(UnitManager.astroTaskArr[check]))
						{
							found=1;
						}
					}
					
					if(brokenArr[c].transform.position.x > 0 && found == 0)
					{
						aBox = c;
						distance = Vector3.Distance(brokenArr[c].transform.position,transform.position);
					}
				}
			}
			
			if(aBox != 100)//a broken was found
			{
				returnPos = brokenArr[aBox].transform.position;
				returnPos.y = (brokenArr[aBox].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetID();
			}
		}
		
		return returnPos;
	}
	
	/// <summary>
	/// Same selection as FindBroken but over objects tagged construction, returning the nearest
	/// unclaimed site with its root ID in y, or the zero vector.
	/// </summary>
	public virtual Vector3 FindConstruction() {
		GameObject[] conArr;
		float distance = 100;
		int aBox = 100;
		
		Vector3 returnPos;
		returnPos = new Vector3(0, 0, 0);
		
		conArr = GameObject.FindGameObjectsWithTag("construction");
		if(conArr.Length!=0)
		{
			distance = 100;
		
			aBox = 100;
		   	for (int c=0;c<conArr.Length;c++)
		   	{
				if(Vector3.Distance(conArr[c].transform.position,transform.position) < distance)
				{
					int found = 0;
					int check = 0;
					for (check=0;check< UnitManager.numForklift;check++)//Check if the forklifts are already tasked to complete
					{
						if(System.Convert.ToSingle(UnitManager.forkliftTaskArr[check]) == (conArr[c].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetID())
						{
							found=1;
						}
					}
					
					for (check=0;check< UnitManager.numAstronaut;check++)//Check if the astronauts are already tasked to complete
					{
						if(System.Convert.ToSingle(UnitManager.astroTaskArr[check]) == (conArr[c].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetID()
						&& System.Convert.ToSingle(UnitManager.astroTaskArr[thisAstronaut]) != System.Convert.ToSingle(UnitManager.astroTaskArr[check]))
						{
							found=1;
						}
					}
					
					if(conArr[c].transform.position.x > 0 && found == 0)
					{
						aBox = c;
						distance = Vector3.Distance(conArr[c].transform.position,transform.position);
					}
				}
			}
			
			if(aBox != 100)
			{
				returnPos = conArr[aBox].transform.position;
				returnPos.y = (conArr[aBox].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetID();
			}
		}
		
		return returnPos;
	}
	
	/// <summary>
	/// Nearest pallet with boxes, with the pallet's ID in y. If none exists, the nearest lander
	/// tagged rocket that has boxes is returned with y set to 0, so the caller's claim becomes 0.
	/// </summary>
	public virtual Vector3 FindBox2() {
		//Look for a box
		GameObject[] boxArr;
		float distance = 100;
		int aBox = 100;
		
		Vector3 returnPos;
		returnPos = new Vector3(0, 0, 0);
		boxArr = GameObject.FindGameObjectsWithTag("pallet");
		
		{
			distance = 100;
			aBox = 100;
		   	for (int d =0;d<boxArr.Length;d++)
		   	{
	  			int checkOut = (boxArr[d].GetComponent(typeof(bld_pallete)) as bld_pallete).GetBoxes();
		   		if(checkOut>0)
	  			{
					if(Vector3.Distance(boxArr[d].transform.position,transform.position) < distance
					&& boxArr[d].transform.position.x > 0)
					{

						aBox = d;
						distance = Vector3.Distance(boxArr[d].transform.position,transform.position);
					}
				}
			}
			
			if(aBox != 100)
			{
				returnPos = boxArr[aBox].transform.position;
				returnPos.y = (boxArr[aBox].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetID();
			}else
			{
				distance = 100;
				aBox = 100;
				boxArr = GameObject.FindGameObjectsWithTag("rocket");
			   	for (int d=0;d<boxArr.Length;d++)
			   	{
		  			int checkOut = (boxArr[d].GetComponent(typeof(bld_lander)) as bld_lander).GetBoxes();
			   		if(checkOut>0)
		  			{
						if(Vector3.Distance(boxArr[d].transform.position,transform.position) < distance
						&& boxArr[d].transform.position.x > 0)
						{
		
							aBox = d;
							distance = Vector3.Distance(boxArr[d].transform.position,transform.position);
						}
					}
				}
				
				if(aBox != 100)
				{
					returnPos = boxArr[aBox].transform.position;
					returnPos.y = 0;
				}
			}
		}
	
		return returnPos;
	}

	//Find pallet
	public virtual Vector3 FindPallet() {
		GameObject[] palArr;
		float distance = 100;
		int aBox = 100;
		
		Vector3 returnPos;
		returnPos = new Vector3(0, 0, 0);
		palArr = GameObject.FindGameObjectsWithTag("pallet");
		
		distance = 100;
	
		aBox = 100;
	   	for (int c=0;c<palArr.Length;c++)
	   	{
  			int checkOut = (palArr[c].GetComponent(typeof(bld_pallete)) as bld_pallete).GetBoxes();
	   		if(checkOut<6)
  			{
				if(Vector3.Distance(palArr[c].transform.position,transform.position) < distance
				&& palArr[c].transform.position.x > 0)
				{

					aBox = c;
					distance = Vector3.Distance(palArr[c].transform.position,transform.position);
				}
			}
		}
		
		if(aBox != 100)
		{
			returnPos = palArr[aBox].transform.position;
			returnPos.y = (palArr[aBox].transform.root.GetComponent(typeof(genericUnit)) as genericUnit).GetID();
		}
	
		return returnPos;
	}
	
	/// <summary>
	/// Sends the unit to tar at its own height with the given task. The pending second leg and
	/// route flag are cleared, so no spawn is triggered on arrival.
	/// </summary>
	public virtual void AIGoTo(Vector3 tar, int tsk) {
		task = tsk;
		targetPosition = tar;
		targetPosition.y = transform.position.y;
		(GetComponent("AstarAI") as AstarAI).NewPath(targetPosition);
		Vector3 diff = targetPosition - transform.position;
		diff.y = 0;
		rotationDir = Quaternion.LookRotation(diff);
		AstroAni.Play("astronautWalk");
		targetPositionNext.x = 0;
		loop = 0;
	}
	
	/// <summary>
	/// If rt's cell is occupied, walks a square spiral of up to 36 offsets around it and goes to
	/// the first empty cell. Starting at (0, 0), the offsets run (1, 0), (1, 1), (0, 1), (-1, 1),
	/// (-1, 0) and so on outward. tmpx is reused as the swap variable once length has been
	/// computed.
	/// </summary>
	public virtual void MoveToEmpty(Vector3 rt)
	{
		int xrt = (int)rt.x;
		int yrt = (int)rt.z;
		if(levelGen.levelArr[xrt][yrt] != 0)
		{
			int x = 0;
			int y = 0;
			int dx = 0;
			int dy = -1;
			int tmpx = 6;
			int length = tmpx * tmpx;
			for (int i = 0; i < length; i++) {
			  if (x == y || (x < 0 && x == -y) || (x > 0 && x == 1 - y)) {
			    tmpx = dx;
			    dx = -dy;
			    dy = tmpx;
			  }

			Debug.Log("Testing "+x+" "+y);
			Debug.Log(levelGen.levelArr[xrt+x][yrt+y]);

			  if(levelGen.levelArr[xrt+x][yrt+y]==0)
			  {
			  	Debug.Log("Found "+xrt+" "+yrt);
			  	AIGoTo(new Vector3(xrt+x,0,yrt+y),0);
			  	break;
			  }
		    x += dx;
		    y += dy;
		  }
		}
	}
	
	public virtual void Main () {
		
	}
}
