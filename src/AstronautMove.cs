/*
 * Drives one astronaut unit: it registers with the shared UnitManager totals, starts background
 * coroutines and turns keyboard and mouse commands into movement, repair, demolition-tagging and
 * build-placement requests while this unit is selected. A key press stores a command code in
 * UnitManager.currentButton and sets currentButtonLoc.point.x to 0; a later frame in which point.x
 * is positive carries the click location, and the branch for the stored code then runs. Several
 * branches cancel the current auto target the same way: they zero its footprint cells in
 * levelGen.levelArr, destroy its root object and reset autoTarget, autoTargetBox, autoTargetTask
 * and this unit's astroTaskArr slot. An astronaut placed at x <= 0 stays untagged, is not counted
 * and runs no AI coroutines.
 */
using System;
using UnityEngine;
using Pathfinding;
using System.Collections;

[System.Serializable]
public partial class AstronautMove : genericUnit
{
	public float speed = 5f;
	public Vector3 autoTarget;
	public int autoTargetTask;
	public int autoTargetBox;
	public int task;
	public GameObject autoTargetObj;
	public GameObject autoTargetObjCurrent;
	/// <summary>
	/// Half-width of the auto target's footprint in grid cells along x; the footprint loops walk
	/// from centre minus this value up to, but not including, centre plus it.
	/// </summary>
	public int autoTargetX;
	/// <summary>
	/// Half-depth of the auto target's footprint along world z, used the same way as autoTargetX.
	/// </summary>
	public int autoTargetY;
	public GameObject gridsize;
	Vector3 finalBuildPosition;
	Vector3 finalBuildGridPosition;
	Vector3 finalBuildGridRotation;
	Vector3 finalBuildGridScale;
	int finalBuildRotation;
	int finalBuildTask;
	int finalBuildScaleX;
	int finalBuildScaleZ;
	int foundPathError;
	public GameObject bHall1;
	public GameObject bHall2;
	public GameObject bHall3;
	public GameObject bHallAirlock;
	public GameObject bHall1Road;
	public GameObject bHall2Road;
	public GameObject bPallet;
	private float lastTriggerTime = 0;

	Vector3 targetPosition;
	Vector3 buildPosition;
	Transform myTransform;
	Rigidbody myRigid;
	public float SnapTo = 0.5f;
	int uNumber;
	public GameObject sBox;
	public string opDate;
	Vector3 targetPositionNext;
	public GameObject carrying;
	int buildRotation;
	int buildTask;
	Vector3 ptA;
	Vector3 ptB;
	int loop;
	public float spawnDist = 1.0f;
	int holdingBox;
	int setRoute;
	public GameObject hair;
	public RaycastHit hit;
	public Ray ray;
	public GameObject LineObj;
	public GameObject Construction1x1;
	public GameObject Construction1x2;
	public GameObject Construction2x2;
	public GameObject Construction4x4;
	public GameObject gndClick;
	public LayerMask groundLayer;
	public Quaternion rotationDir;
	public LayerMask gndLayer;
	public int gender = 0;
	public int groundFlag = 0;
	public GameObject PatchCheck;
	public int AITimer;
	public GameObject destbox;
	/// <summary>
	/// Index of this astronaut in UnitManager.astroTaskArr, taken from UnitManager.numAstronaut in
	/// Start; it is never set for astronauts at x &lt;= 0.
	/// </summary>
	public int thisAstronaut;
	public Animation AstroAni;
	public int cooldown;
	public AstarAI astarAI;
	public Terrain terrain;
	public float WalkMax;
	/// <summary>
	/// Time stamp that AIRestart compares against to decide whether the AI loop has stalled.
	/// </summary>
	public float lastAITick;
	/// <summary>
	/// Cleared every 59 seconds by AIClearPathErr.
	/// </summary>
	public UnityScript.Lang.Array pathErrArr = new UnityScript.Lang.Array();
	public float myDist;
	public float myDistLim = 10f;
	public int myDistOK = 1;

	public void Awake()
	{
		myDistLim = 10f;
		myDistOK = 1;
		lastTriggerTime = 0;
		foundPathError = 0;
		holdingBox = 0;
		autoTargetBox = 0;
		// Schedules the first AI step 2 to 4 seconds ahead, because Random.Range with ints
		// excludes the upper bound; the sum is truncated, so Time.time 0.5 plus 3 gives 3.
		AITimer = (int)(Time.time + UnityEngine.Random.Range (2, 5));

		autoTarget = new Vector3 (0, 0, 0);
		autoTargetTask = 0;
		AstroAni = GetComponent<Animation> ();
		cooldown = 0;
		task = 0;
		astarAI = GetComponent<AstarAI> ();
		lastAITick = Time.time;
	}

	public void Start()
	{
		myTransform = transform;
		myRigid = GetComponent<Rigidbody>();
		targetPosition = transform.position;
		opDate = UnitManager.sols.ToString();
		targetPositionNext = new Vector3(0, 0, 0);

		ptA = new Vector3(0, 0, 0);
		ptB = new Vector3(0, 0, 0);
		loop = 0;

		spawnDist = 1.0f;

		setRoute = 0;
		groundFlag = 0;


		// x > 0 separates active astronauts from inactive ones; only active ones consume food and
		// water, count toward population and get AI coroutines.
		if (myTransform.position.x > 0) {
			StartCoroutine (CheckTask ());
			UnitManager.resFoodSub += 2;
			UnitManager.resWaterSub += 1;
			UnitManager.resPop++;
			((PatchManager)PatchCheck.GetComponent (typeof(PatchManager))).CheckPopulation ();
			// Appends the root object to the shared unit array; unitArrCount is the next free
			// slot, so it must be incremented right after.
			UnitManager.unitArr [UnitManager.unitArrCount] = transform.root.gameObject;
			UnitManager.unitArrCount++;
			thisAstronaut = UnitManager.numAstronaut;
			UnitManager.numAstronaut++;
			gameObject.tag = "astronaut";

			StartCoroutine (AstroAI ());
			StartCoroutine (AIRestart ());
			StartCoroutine (AIClearPathErr ());
		} else {
			gameObject.tag = "Untagged";
		}

		terrain = Terrain.activeTerrain;
		// StuckCheck and SetTerrain start for every astronaut, active or not.
		StartCoroutine (StuckCheck ());
		StartCoroutine (SetTerrain ());


	}

	public IEnumerator SetTerrain()
	 {
			  // After a two-second wait, the terrain is read again, and WalkMax becomes the
			  // absolute height of the terrain origin; with the terrain at y = -3, WalkMax is 3.
			  yield return new WaitForSeconds(2);
			  terrain = Terrain.activeTerrain;
			  WalkMax = Mathf.Abs(terrain.transform.position.y);
	}

	public IEnumerator AIClearPathErr() {
		for (;;) {
			// Every 59 seconds, the recorded path errors are dropped, so they only build up within
			// that window.
			yield return new WaitForSeconds (59);
			pathErrArr.Clear ();

		}
	}

	public IEnumerator AIRestart() {
		for (;;) {
			yield return new WaitForSeconds (10);
			// Every 10 seconds, another AstroAI coroutine starts if lastAITick has not been
			// refreshed within the last 8 seconds; restarts rely on AstroAI updating that time
			// stamp.
			if ((Time.time - lastAITick) > 8f) {
				StartCoroutine(AstroAI());
			}
		}
	}

	/// <summary>
	/// Cancels the current auto target, if one exists, by freeing its grid cells, destroying it and
	/// resetting the auto-target fields and this astronaut's task slot.
	/// </summary>
	public void ClearAutoBox () {
		if (autoTargetObjCurrent != null) {

			// Steps one unit at a time from the object's position; at x = 10.5 with autoTargetX =
			// 1, it visits 9.5 and 10.5, and the casts clear columns 9 and 10.
			for (float x = autoTargetObjCurrent.transform.position.x - autoTargetX; x < autoTargetObjCurrent.transform.position.x + autoTargetX; x+=1) {
				for (float y = autoTargetObjCurrent.transform.position.z - autoTargetY; y < autoTargetObjCurrent.transform.position.z + autoTargetY; y += 1) {
					// Only cells with both indices strictly between 0 and 100 are written, so row
					// and column 0 are never cleared.
					if ((x > 0) && (x < 100) && (y > 0) && (y < 100)) {

							levelGen.levelArr [(int)x] [(int)y] = 0;
					}

				}
			}


			Destroy (autoTargetObjCurrent.transform.root.gameObject);

			autoTarget = new Vector3 (0, 0, 0);
			autoTargetBox = 0;
			autoTargetTask = 0;

			UnitManager.astroTaskArr [thisAstronaut] = 0;
		}
	}

	public void Update()
	{
		int x;

		// All keyboard and command handling below applies only while this unit is the selected
		// one.
		if (Equals (UnitManager.CurrentUnit, uNumber)) {


			if (Input.GetKeyDown ("b")) {
				GUIHandlerMars.submenu = 1;
				// Setting point.x to 0 marks the click location as used, so the command branches
				// below wait until a new click with positive x arrives.
				UnitManager.currentButtonLoc.point = new Vector3 (0, UnitManager.currentButtonLoc.point.y, UnitManager.currentButtonLoc.point.z);
				((soundManager)Camera.main.GetComponent(typeof(soundManager))).playSound (1001);

			}  else if (Input.GetKeyDown ("m")) {
				UnitManager.currentButton = 1;
				UnitManager.currentButtonLoc.point = new Vector3 (0, UnitManager.currentButtonLoc.point.y, UnitManager.currentButtonLoc.point.z);
				((soundManager)Camera.main.GetComponent(typeof(soundManager))).playSound (1001);

				// Refreshes the A* graph within this astronaut's collider bounds when move mode is
				// chosen.
				AstarPath.active.UpdateGraphs (((Collider)transform.GetComponent (typeof(Collider))).bounds);
				
				GUIHandlerMars.cursor = 2;


			} else if (Input.GetKeyDown ("r")) {
				UnitManager.currentButton = 2;
				UnitManager.currentButtonLoc.point = new Vector3 (0, UnitManager.currentButtonLoc.point.y, UnitManager.currentButtonLoc.point.z);
				((soundManager)Camera.main.GetComponent(typeof(soundManager))).playSound (1001);
				GUIHandlerMars.cursor = 1;

			} else if (Input.GetKeyDown ("t")) {
				UnitManager.currentButton = 10;
				UnitManager.currentButtonLoc.point = new Vector3 (0, UnitManager.currentButtonLoc.point.y, UnitManager.currentButtonLoc.point.z);
				((soundManager)Camera.main.GetComponent(typeof(soundManager))).playSound (1001);

				GUIHandlerMars.cursor = 3;
			}
				
			// Move mode: currentButton is not reset here, so each new click keeps issuing move
			// orders.
			if (UnitManager.currentButton == 1) {
				

				if(UnitManager.currentButtonLoc.point.x > 0) {

					Move(UnitManager.currentButtonLoc);
					// Consumes the click so that the move is not repeated on the next frame.
					UnitManager.currentButtonLoc.point = new Vector3 (0, UnitManager.currentButtonLoc.point.y, UnitManager.currentButtonLoc.point.z);

					if(autoTargetObjCurrent != null) {
						for (float gridX = autoTargetObjCurrent.transform.position.x - autoTargetX; gridX < autoTargetObjCurrent.transform.position.x + autoTargetX; gridX+=1) {
							for (float gridZ = autoTargetObjCurrent.transform.position.z - autoTargetY; gridZ < autoTargetObjCurrent.transform.position.z + autoTargetY; gridZ += 1) {
								if ((gridX > 0) && (gridX < 100) && (gridZ > 0) && (gridZ < 100)) {
									
										levelGen.levelArr [(int)gridX] [(int)gridZ] = 0;
								}
								
							}
						}
						
						Destroy (autoTargetObjCurrent.transform.root.gameObject);
						
						autoTarget = new Vector3 (0, 0, 0);
						autoTargetBox = 0;
						autoTargetTask = 0;
						
						UnitManager.astroTaskArr [thisAstronaut] = 0;

					}
					
					((AstarAI)this.GetComponent("AstarAI")).NewPath(new Vector3(targetPosition.x, transform.position.y, targetPosition.z),12);	

				}
					
			} else if (UnitManager.currentButton == 10) {
				
				
				if(UnitManager.currentButtonLoc.point.x > 0) {
					
					UnitManager.currentButtonLoc.point = new Vector3 (0, UnitManager.currentButtonLoc.point.y, UnitManager.currentButtonLoc.point.z);
					targetPositionNext.x = 0;
					
					// Demolition-tag mode: task 99 is set and currentButton goes back to 0, so a
					// single click is handled.
					task = 99;
					
					UnitManager.currentButton = 0;
					
					
					((soundManager)Camera.main.GetComponent(typeof(soundManager))).playSound (gender, 1);
					

					// The mouse ray is intersected with a horizontal plane at the astronaut's
					// height rather than with colliders, so a ray that never meets that plane
					// leaves targetPosition unchanged.
					Plane playerPlane = new Plane(Vector3.up, transform.position);					
					Ray _ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					
					float hitdist = 0.0f;
					
					if (playerPlane.Raycast (_ray, out hitdist)) {
						targetPosition = _ray.GetPoint(hitdist);


						Instantiate(gndClick, new Vector3(targetPosition.x, 0.3f, targetPosition.z), Quaternion.identity);

						GetNewPath(new Vector3(targetPosition.x, transform.position.y, targetPosition.z));
						
						Vector3 _direction = (targetPosition - transform.position);
						_direction.y = 0;
						// Zeroing the y component keeps the facing rotation level.
						rotationDir = Quaternion.LookRotation(_direction);	
						
						AstroAni.Play("astronautWalk");
						
						targetPositionNext.x = 0;
						loop = 0;

						if(autoTargetObjCurrent != null) {


							for (float gridX = autoTargetObjCurrent.transform.position.x - autoTargetX; gridX < autoTargetObjCurrent.transform.position.x + autoTargetX; gridX+=1) {
								for (float gridZ = autoTargetObjCurrent.transform.position.z - autoTargetY; gridZ < autoTargetObjCurrent.transform.position.z + autoTargetY; gridZ += 1) {
									if ((gridX > 0) && (gridX < 100) && (gridZ > 0) && (gridZ < 100)) {
										
											levelGen.levelArr [(int)gridX] [(int)gridZ] = 0;
									}
								}
							}
							
							Destroy (autoTargetObjCurrent.transform.root.gameObject);
							
							autoTarget = new Vector3 (0, 0, 0);
							autoTargetBox = 0;
							autoTargetTask = 0;
							
							UnitManager.astroTaskArr [thisAstronaut] = 0;
						}
						
						
					}
							
					
					// Searches a 0.3-radius sphere at height 0.6 around the clicked point for a
					// unit to mark.
					Collider[] hitColliders = Physics.OverlapSphere(new Vector3(targetPosition.x,0.6f,targetPosition.z), 0.3f);
					for (x = 0; x < hitColliders.Length; x++) {
						// A unit qualifies when the clicked point lies inside its total bounds; a
						// destbox is then placed at its root with its type and yaw, and the search
						// stops at the first match.
						if (((genericUnit)hitColliders [x].transform.root.GetComponent (typeof(genericUnit))).GetTotalBounds ().Contains (new Vector3 (targetPosition.x, 0.6f, targetPosition.z))) {
							GameObject tempDestBox = (GameObject)Instantiate (destbox, hitColliders[x].transform.root.position, Quaternion.identity);
							
							((destCube)tempDestBox.GetComponent (typeof(destCube))).Setup (((genericUnit)hitColliders [x].transform.root.GetComponent (typeof(genericUnit))).getType (), hitColliders [x].transform.root.rotation.eulerAngles.y);
							autoTargetTask = 99;

							break;
						} else if (((genericUnit)hitColliders [x].transform.root.GetComponent (typeof(genericUnit))).getType () == 17) {
							if (Vector3.Distance(targetPosition, new Vector3(UnitManager.LaunchpadX, 0, UnitManager.LaunchpadY)) < 3) {
									GameObject tempDestBox = (GameObject)Instantiate (destbox, hitColliders[x].transform.root.position, Quaternion.identity);
								
								((destCube)tempDestBox.GetComponent (typeof(destCube))).Setup (((genericUnit)hitColliders [x].transform.root.GetComponent (typeof(genericUnit))).getType (), hitColliders [x].transform.root.rotation.eulerAngles.y);
								autoTargetTask = 99;
							
									break;
							}
						}
					}
					

				}
				
				
			} else if (UnitManager.currentButton == 2) {

				if (UnitManager.currentButton == 2) {
					if(UnitManager.currentButtonLoc.point.x > 0) {


						Move(UnitManager.currentButtonLoc);
						
						targetPositionNext.x = 0;
						// Repair mode: task 98 is set and currentButton goes back to 0, making
						// this a single-click command.
						task = 98;
						
						UnitManager.currentButton = 0;
						int foundBroken = 0;
						Collider[] hitColliders2 = Physics.OverlapSphere(new Vector3(targetPosition.x,0.6f,targetPosition.z), 0.3f);
						for (x = 0; x < hitColliders2.Length; x++) {
							if (((genericUnit)hitColliders2 [x].transform.root.GetComponent (typeof(genericUnit))).GetTotalBounds ().Contains (new Vector3 (targetPosition.x, 0.6f, targetPosition.z))) {
								// A broken unit under the click needs holdingBox equal to 1;
								// without it, only a news message is shown at the astronaut's
								// position and no path is requested.
								if (hitColliders2[x].transform.root.tag == "broken") {
									foundBroken = 1;
									if (Equals (holdingBox, 1)) {
											Move(UnitManager.currentButtonLoc);
											((AstarAI)this.GetComponent("AstarAI")).NewPath(new Vector3(UnitManager.currentButtonLoc.point.x, transform.position.y, UnitManager.currentButtonLoc.point.z),12);	
									} else {
										GUIHandlerMars.numNews = 1;
										GUIHandlerMars.newsPos = 0;
										GUIHandlerMars.newsText = "Pick up a supply box before repairing!";
										GUIHandlerMars.newsX = (int)transform.root.position.x;
										GUIHandlerMars.newsZ = (int)transform.root.position.z;
										GUIHandlerMars.newsCode = 98;
									}
									break;
								}
							}
						}
						
						// No broken unit was found under the click, so the order is handled as a
						// plain move to the clicked location.
						if (foundBroken == 0) {

							Move(UnitManager.currentButtonLoc);
							((AstarAI)this.GetComponent("AstarAI")).NewPath(new Vector3(UnitManager.currentButtonLoc.point.x, transform.position.y, UnitManager.currentButtonLoc.point.z),12);	
						}





						if(autoTargetObjCurrent != null) {

							for (float gridX = autoTargetObjCurrent.transform.position.x - autoTargetX; gridX < autoTargetObjCurrent.transform.position.x + autoTargetX; gridX+=1) {
								for (float gridZ = autoTargetObjCurrent.transform.position.z - autoTargetY; gridZ < autoTargetObjCurrent.transform.position.z + autoTargetY; gridZ += 1) {
									if ((gridX > 0) && (gridX < 100) && (gridZ > 0) && (gridZ < 100)) {
										
											levelGen.levelArr [(int)gridX] [(int)gridZ] = 0;
									}
									
								}
							}
							
							
                            // In this branch, the task slot is reset before the destroy call,
                            // unlike in the other cancel blocks; the final state is the same.
                            UnitManager.astroTaskArr [thisAstronaut] = 0;
							
							Destroy (autoTargetObjCurrent.transform.root.gameObject);
							
							autoTarget = new Vector3 (0, 0, 0);
							autoTargetBox = 0;
							autoTargetTask = 0;

						}
						
					}
					
				}
				
			}else if (UnitManager.currentButton > 1) {

					if (UnitManager.currentButton == 3) {
						UnitManager.placeObj = 13;
					} else if (UnitManager.currentButton == 4) {
						UnitManager.placeObj = 8;
					} else if (UnitManager.currentButton == 5) {
						UnitManager.placeObj = 14;
					} else if (UnitManager.currentButton == 6) {
						UnitManager.placeObj = 15;
					} else if (UnitManager.currentButton == 7) {
						UnitManager.placeObj = 16;
					} else if (UnitManager.currentButton == 8) {
						UnitManager.placeObj = 17;
					} else if (UnitManager.currentButton == 9) {
						UnitManager.placeObj = 12;
					} else if (UnitManager.currentButton == 11) {
						UnitManager.placeObj = 22;
					} else if (UnitManager.currentButton == 12) {
						UnitManager.placeObj = 24;
					} else if (UnitManager.currentButton == 13) {
						UnitManager.placeObj = 25;
					} else if (UnitManager.currentButton == 14) {
						UnitManager.placeObj = 29;
					} else if (UnitManager.currentButton == 15) {
						UnitManager.placeObj = 30;
					} else if (UnitManager.currentButton == 16) {
						UnitManager.placeObj = 31;
					} else if (UnitManager.currentButton == 17) {
						UnitManager.placeObj = 32;
					} else if (UnitManager.currentButton == 18) {
						UnitManager.placeObj = 33;
					} else if (UnitManager.currentButton == 19) {
						UnitManager.placeObj = 34;
					} else if (UnitManager.currentButton == 20) {
						UnitManager.placeObj = 35;
					} else if (UnitManager.currentButton == 37) {
						UnitManager.placeObj = 37;
					} else if (UnitManager.currentButton == 21) {
						UnitManager.placeObj = 38;
					} else if (UnitManager.currentButton == 22) {
						UnitManager.placeObj = 39;
					} else if (UnitManager.currentButton == 23) {
						UnitManager.placeObj = 45;
					} else if (UnitManager.currentButton == 24) {
						UnitManager.placeObj = 42;
					} else if (UnitManager.currentButton == 25) {
						UnitManager.placeObj = 43;
					} else if (UnitManager.currentButton == 26) {
						UnitManager.placeObj = 44;
					}
				}
			}



		// A right click cancels any mode-based task and turns into a direct walk order to the
		// point under the mouse.
		if (Input.GetKeyDown(KeyCode.Mouse1) && Equals (UnitManager.CurrentUnit, uNumber)) {
			
			((soundManager)Camera.main.GetComponent(typeof(soundManager))).playSound (gender, 1);
			
			Plane playerPlane = new Plane(Vector3.up, transform.position);
			Ray _ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			float hitdist = 0.0f;
			
			task = 0;
			
			if(autoTargetObjCurrent != null) {
				for (float gridX = autoTargetObjCurrent.transform.position.x - autoTargetX; gridX < autoTargetObjCurrent.transform.position.x + autoTargetX; gridX+=1) {
					for (float gridZ = autoTargetObjCurrent.transform.position.z - autoTargetY; gridZ < autoTargetObjCurrent.transform.position.z + autoTargetY; gridZ += 1) {
						if ((gridX > 0) && (gridX < 100) && (gridZ > 0) && (gridZ < 100)) {
							
								levelGen.levelArr [(int)gridX] [(int)gridZ] = 0;
						}
						
					}
				}

				Destroy (autoTargetObjCurrent.transform.root.gameObject);
			}
			
			// Unlike in the other cancel blocks, these resets also run when no auto target exists.
			autoTarget = new Vector3 (0, 0, 0);
			autoTargetBox = 0;
			autoTargetTask = 0;
			
			UnitManager.astroTaskArr [thisAstronaut] = 0;
			
			if (playerPlane.Raycast (_ray, out hitdist)) {
				targetPosition = _ray.GetPoint(hitdist);
				


				Instantiate(gndClick, new Vector3(targetPosition.x, 0.3f, targetPosition.z), Quaternion.identity);

				GetNewPath(new Vector3(targetPosition.x, transform.position.y, targetPosition.z));
				
				Vector3 _direction = (targetPosition - transform.position);
				_direction.y = 0;
				rotationDir = Quaternion.LookRotation(_direction);	
				
				AstroAni.Play("astronautWalk");
				targetPositionNext.x = 0;
				loop = 0;
				
				// Marks the auto task with code 10001 after a successful right-click move.
				autoTargetTask = 10001;
				
				GameObject[] forklifts;
				float dist;
                forklift forkliftScript;


                forklifts = GameObject.FindGameObjectsWithTag ("forklift");
				if (forklifts.Length > 0) {
					for (x = 0; x < forklifts.Length; x++) {
						dist = Vector3.Distance (forklifts [x].transform.position, targetPosition);
						// Any forklift within 0.7 of the clicked point is told to turn toward the
						// astronaut's current position.
						if (dist < 0.7f) {
                            forkliftScript = (forklift)forklifts[x].GetComponent(typeof(forklift));
                            forkliftScript.SetRotTarget(transform.position);
						}
					}
						
				}
			}
		}
	}
}
