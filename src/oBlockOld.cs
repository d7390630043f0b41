/*
 * Moves an object at a steady speed in a straight line toward a target on one edge of a 0 to 100
 * square, carrying an oxygen amount in oxy that it exchanges with the buildings it passes. Start
 * fetches the CharacterController and, after half a second, starts a loop that probes for a
 * collider under the object every 0.2 seconds; when none is found after ten seconds of play, the
 * loop switches to mode 1, reverses the target, spawns gassy and may post a news item. FixedUpdate
 * does the motion, OnTriggerEnter does the oxygen exchange and removal, and SetDirection,
 * SetDirectionFixed and SetAir set route and amount from outside.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class oBlockOld : MonoBehaviour{
	/// <summary>
	/// Units per second given to MoveTowards; Start sets it to 4 whatever the Inspector holds.
	/// </summary>
	public float speed = 3;
	/// <summary>
	/// Start fixes y at 1, the direction setters put x or z at 0 or 100, and edge tests compare
	/// against 2 and 98 or 1 and 99.
	/// </summary>
	Vector3 targetPosition = new Vector3();
	CharacterController character;
	/// <summary>
	/// FixedUpdate jumps straight onto the target once closer than this.
	/// </summary>
	public float SnapTo = 0.1f;
	
	public int uNumber;

	public int wait;
	public int timer;
	public int moving = 1;
	public float tX;
	public float tY;
	
	public float fuzzyX;
	public float fuzzyZ;
	
	public UnityScript.Lang.Array gosNear = new UnityScript.Lang.Array();
	public float[] findNextTarget;
	public float resX;
	public float resZ;
	/// <summary>
	/// Whole seconds since UnitManager.startTimeSecond, refreshed only while nothing lies under the
	/// object.
	/// </summary>
	public float checkTime;
	
	/// <summary>
	/// Integer x and z of the last colonistTarget handled, so a target is counted once; a second
	/// trigger in the same cell is skipped.
	/// </summary>
	public int oX;
	public int oZ;
	/// <summary>
	/// Oxygen carried; each new target costs 4, or 2 in mode 1, and the object is destroyed once it
	/// drops below 1.
	/// </summary>
	public int oxy;
	public GameObject gassy;
	public GameObject air;
	
	
	/// <summary>
	/// 0 gives oxygen to buildings and 1 drains it; in mode 2 the multi-level branches neither give
	/// nor drain.
	/// </summary>
	public int mode;
	/// <summary>
	/// Keeps the CreateThree hand-off to one call.
	/// </summary>
	public int killed;
	// Use this for initialization
	public virtual void Start () {
		character = (CharacterController) GetComponent(typeof(CharacterController));
		targetPosition.y = 1;
		// Seconds within the current minute, rounded, e.g. Time.time 125.7 gives 5.7 and then 6.
		timer = (int)Mathf.Round(Time.time%60);
		speed = 4;
		oX = 0;
		oZ = 0;
		StartCoroutine_Auto(StartSphereCheckGo());
	}
	
	/// <summary>
	/// The half-second delay lets the object settle before the ground probe starts.
	/// </summary>
	public virtual IEnumerator StartSphereCheckGo(){
		yield return new WaitForSeconds(0.5f);
		StartCoroutine_Auto(StartSphereCheck());
	}
	
	public virtual IEnumerator StartSphereCheck(){
		while(true){
			// A 0.1-radius sphere at height 0.5 under the object; once mode is 1 the test fails,
			// so the switch happens once unless SetMode resets it.
			if(!Physics.CheckSphere(new Vector3(character.transform.position.x,0.5f,character.transform.position.z),0.1f) && mode !=1){
				checkTime = UnityBuiltins.parseInt((Time.time-UnitManager.startTimeSecond));
				// No switch during the first ten seconds after UnitManager.startTimeSecond.
				if(checkTime>10.0){
					mode = 1;
					// The switch resets the carried amount to 24 and sets oX and oZ to 1, so a
					// later target in cell (0,0) still counts.
					oxy = 24;
					oX =1;oZ=1;
					Vector3 instPos = transform.position;
					// Only the first matching edge is reversed; e.g. a target x of 0 becomes 100
					// and gassy spawns 0.6 further along x, toward the new heading.
					if(targetPosition.x < 2.0){targetPosition.x = 100; instPos.x=instPos.x+0.6f;}
					else if(targetPosition.x > 98.0){targetPosition.x = 0; instPos.x=instPos.x-0.6f;}
					else if(targetPosition.z < 2.0){targetPosition.z = 100; instPos.z=instPos.z+0.6f;}
					else if(targetPosition.z > 98.0 ){targetPosition.z = 0;instPos.z=instPos.z-0.6f;}
					if(transform.position.x>0){
						Instantiate(gassy,instPos,Quaternion.identity);
						
						// Posts at most one news item per gap of more than three sols: with
						// lastAirLeak 10, sols must reach 14.
						if((UnitManager.lastAirLeak+3)<UnitManager.sols){
							UnitManager.lastAirLeak = UnitManager.sols;
							GUIHandlerMars.numNews = 1;
							GUIHandlerMars.newsPos = 0;
							GUIHandlerMars.newsText = "Warning: Air leak!";
							GUIHandlerMars.newsX = (int)transform.position.x;
							GUIHandlerMars.newsZ = (int)transform.position.z;
							GUIHandlerMars.newsCode = 21;
						}
					}
				}
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	public virtual void FixedUpdate(){
		// At speed 4 and a 0.02 s step each step moves 0.08, under SnapTo, so the final step lands
		// exactly on target.
		if(Vector3.Distance(character.transform.position,targetPosition)>=SnapTo)
		{
        	transform.position = Vector3.MoveTowards(character.transform.position,targetPosition,Time.deltaTime*speed);
		} else { 
			transform.position = targetPosition;
		}
	}

	public virtual void SetMode(int md){
		mode = md;
	}
	
	
	
	public virtual void OnTriggerEnter (Collider other) {
		
		// Only colliders named colonistTarget exchange oxygen; other colliders are handled in the
		// two later branches.
		if(other.name =="colonistTarget"){
			if((UnityBuiltins.parseInt(other.transform.position.x) != oX || UnityBuiltins.parseInt(other.transform.position.z) != oZ)){
				
				oX = UnityBuiltins.parseInt(other.transform.position.x);
				oZ = UnityBuiltins.parseInt(other.transform.position.z);
				int o2Level;
				// Types 13 and 43 keep their oxygen component on the trigger's parent; most other
				// types use the root or its children.
				if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==13 || ((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==43){
					o2Level = ((bld_habitatHabitat)other.transform.parent.GetComponent(typeof(bld_habitatHabitat))).GetOxygen();
					if(o2Level <100){
						if(mode==0){
							// In mode 0 a building gets 6 only while oxy*5 reaches its level, e.g.
							// oxy 16 feeds buildings at 80 or below.
							if(oxy*5 >=o2Level){
								((bld_habitatHabitat)other.transform.parent.GetComponent(typeof(bld_habitatHabitat))).AddOxygen(6);
							}
						}else{
							// Mode 1 drains the carried amount only from buildings that still have
							// oxygen; at 100 or above mode 0 gives nothing.
							if(mode ==1 && o2Level > 0){
								((bld_habitatHabitat)other.transform.parent.GetComponent(typeof(bld_habitatHabitat))).AddOxygen(-oxy);
							}
						}
					}else{
						if(mode == 1){
							((bld_habitatHabitat)other.transform.parent.GetComponent(typeof(bld_habitatHabitat))).AddOxygen(-oxy);
						}
					}
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==14){
					o2Level = ((bld_greenhouse1)other.transform.root.GetComponent(typeof(bld_greenhouse1))).GetOxygen();
					if(o2Level <100){
						if(mode==0){
							if(oxy*5 >=o2Level){
								((bld_greenhouse1)other.transform.root.GetComponent(typeof(bld_greenhouse1))).AddOxygen(6);
							}
						}else{
							if(mode ==1 && o2Level > 0){
								((bld_greenhouse1)other.transform.root.GetComponent(typeof(bld_greenhouse1))).AddOxygen(-oxy);
							}
						}
					}else{
						if(mode == 1){
							((bld_greenhouse1)other.transform.root.GetComponent(typeof(bld_greenhouse1))).AddOxygen(-oxy);
						}
					}
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==31){
					o2Level = ((bld_biolab)other.transform.root.GetComponentInChildren(typeof(bld_biolab))).GetOxygen();
					if(o2Level <100){
						if(mode==0){
							if(oxy*5 >=o2Level){
								((bld_biolab)other.transform.root.GetComponentInChildren(typeof(bld_biolab))).AddOxygen(6);
							}
						}else{
							if(mode ==1 && o2Level > 0){
								((bld_biolab)other.transform.root.GetComponentInChildren(typeof(bld_biolab))).AddOxygen(-oxy);
							}
						}
					}else{
						if(mode == 1){
							((bld_biolab)other.transform.root.GetComponentInChildren(typeof(bld_biolab))).AddOxygen(-oxy);
						}
					}
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==32){
					o2Level = ((bld_geolab)other.transform.root.GetComponentInChildren(typeof(bld_geolab))).GetOxygen();
					if(o2Level <100){
						if(mode==0){
							if(oxy*5 >=o2Level){
								((bld_geolab)other.transform.root.GetComponentInChildren(typeof(bld_geolab))).AddOxygen(6);
							}
						}else{
							if(mode ==1 && o2Level > 0){
								((bld_geolab)other.transform.root.GetComponentInChildren(typeof(bld_geolab))).AddOxygen(-oxy);
							}
						}
					}else{
						if(mode == 1){
							((bld_geolab)other.transform.root.GetComponentInChildren(typeof(bld_geolab))).AddOxygen(-oxy);
						}
					}
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==44){
					o2Level = ((bld_nuclear)other.transform.root.GetComponent(typeof(bld_nuclear))).GetOxygen();
					if(o2Level <100){
						if(mode==0){
							if(oxy*5 >=o2Level){
								((bld_nuclear)other.transform.root.GetComponent(typeof(bld_nuclear))).AddOxygen(6);
							}
						}else{
							if(mode ==1 && o2Level > 0){
								((bld_nuclear)other.transform.root.GetComponent(typeof(bld_nuclear))).AddOxygen(-oxy);
							}
						}
					}else{
						if(mode == 1){
							((bld_nuclear)other.transform.root.GetComponent(typeof(bld_nuclear))).AddOxygen(-oxy);
						}
					}
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==30){
					((bld_kitchen)other.transform.root.GetComponent(typeof(bld_kitchen))).AddOxygen(10);
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==9){
					((bld_ecc)other.transform.root.GetComponent(typeof(bld_ecc))).AddOxygen(10);
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==33){
					((bld_station)other.transform.root.GetComponent(typeof(bld_station))).AddOxygen(10);
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==35){
					((bld_administration)other.transform.root.GetComponent(typeof(bld_administration))).AddOxygen(10);
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==25){
					((bld_softFoam)other.transform.root.GetComponent(typeof(bld_softFoam))).AddOxygen(10);
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==26){
					((bld_recreational)other.transform.root.GetComponent(typeof(bld_recreational))).AddOxygen(10);
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==40){
					((bld_clinic)other.transform.root.GetComponent(typeof(bld_clinic))).AddOxygen(10);
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==11){
					((bld_comms)other.transform.root.GetComponent(typeof(bld_comms))).AddOxygen(10);
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==28){
					((bld_factory)other.transform.root.GetComponent(typeof(bld_factory))).AddOxygen(10);
				}else if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==29){
					((bld_constructionModule)other.transform.root.GetComponent(typeof(bld_constructionModule))).AddOxygen(10);
				}else{
					// Any type not listed above is read as a bld_hall on the trigger's parent.
					o2Level = ((bld_hall)other.transform.parent.GetComponent(typeof(bld_hall))).GetOxygen();
					if(o2Level <100){
						if(mode==0){
							if(oxy*5 >=o2Level){
								((bld_hall)other.transform.parent.GetComponent(typeof(bld_hall))).AddOxygen(6);
							}
						}else{
							if(mode ==1 && o2Level > 0){
								((bld_hall)other.transform.parent.GetComponent(typeof(bld_hall))).AddOxygen(-oxy);
							}
						}
					}else{
						if(mode == 1){
							((bld_hall)other.transform.parent.GetComponent(typeof(bld_hall))).AddOxygen(-oxy);
						}
					}
				}
				// Both branches charge 4, or 2 in mode 1; they differ only for a mode outside 0 to
				// 2, which costs nothing when world scale x and z differ.
				if(other.transform.lossyScale.x != other.transform.lossyScale.z){
					if(mode==0 || mode==2){
						oxy-=4;
					}else if(mode==1){
						oxy-=2;
					}
				}else{
					if(mode !=1){
						oxy -=4;
					}else{
						oxy -=2;
					}
				}
				// Types 16 and 41 end the trip; the code passed to CreateThree names the edge
				// targeted, using the same 1 to 4 numbering as SetDirectionFixed.
				if(((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==16 || ((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType()==41){
					if(killed==0){
						killed=1;
						if(transform.root.position.x>0){
							if(targetPosition.z<1.0){
								((bld_hall)other.transform.root.GetComponent(typeof(bld_hall))).CreateThree(1,oxy,mode);
							}else if(targetPosition.x<1.0){
								((bld_hall)other.transform.root.GetComponent(typeof(bld_hall))).CreateThree(2,oxy,mode);
							}else if(targetPosition.z>99.0){
								((bld_hall)other.transform.root.GetComponent(typeof(bld_hall))).CreateThree(3,oxy,mode);
							}else if(targetPosition.x>99.0){
								((bld_hall)other.transform.root.GetComponent(typeof(bld_hall))).CreateThree(4,oxy,mode);
							}
						}
					}
					
					// Unity destroys the object after the frame, so the rest of this method still
					// runs.
					Destroy(gameObject);
				}
			
			}
			
			
			// Checked for every colonistTarget, even one skipped as a repeat of the last cell.
			if(oxy <1){
				Destroy(gameObject);
			}
		}else if(other.tag =="HallCap"){
			Destroy(gameObject);
		}else{
			// Any other collider turns the object back toward the opposite edge, first matching
			// edge only.
			if(targetPosition.x <2.0){targetPosition.x=100;}
			else if(targetPosition.x >98.0){targetPosition.x=0;}
			else if(targetPosition.z <2.0){targetPosition.z=100;}
			else if(targetPosition.z >98.0){targetPosition.z=0;}
		}
	}

	
	
	public virtual int GetID(){
		return uNumber;
	}

	public virtual void SetID(int newID){
		uNumber = newID;
	}
	


	/// <summary>
	/// Directions 2 and 4 travel along x and any other along z; Random.Range(0,2) yields 0 or 1 to
	/// pick which end, keeping the other coordinate.
	/// </summary>
	public virtual void SetDirection(int dir){
		int tempDir = UnityEngine.Random.Range(0,2);
		if(dir == 2 || dir == 4){
			if(tempDir==0){
				targetPosition.x = 0;
				targetPosition.z = transform.position.z;
			}else{
				targetPosition.x = 100;
				targetPosition.z = transform.position.z;
			}
		}else{
			if(tempDir==0){
				targetPosition.x = transform.position.x;
				targetPosition.z = 0;
			}else{
				targetPosition.x = transform.position.x;
				targetPosition.z = 100;
			}
		}
	}

	/// <summary>
	/// 2 heads to x 0, 4 to x 100, 1 to z 0, and any other value to z 100.
	/// </summary>
	public virtual void SetDirectionFixed(int dir){
		
		if(dir == 2 || dir == 4){
			if(dir==2){
				targetPosition.x = 0;
				targetPosition.z = transform.position.z;
			}else{
				targetPosition.x = 100;
				targetPosition.z = transform.position.z;
			}
		}else{
			if(dir==1){ 
				targetPosition.x = transform.position.x;
				targetPosition.z = 0;
			}else{
				targetPosition.x = transform.position.x;
				targetPosition.z = 100;
			}
		}
	}
	
	
	
	/// <summary>
	/// Sets the carried amount directly; OnTriggerEnter spends it from here.
	/// </summary>
	public virtual void SetAir(int ar){
		oxy = ar;
	}


	public virtual void Main () {}
}
