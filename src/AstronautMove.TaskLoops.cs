/*
 * Three endless coroutines, each ticking every two seconds, drive an astronaut's automatic
 * behaviour. CheckAstroTask picks the next job while the unit is not the one selected in
 * UnitManager. UpdatePathing moves the astronaut off an occupied grid cell, and HoldBox fetches or
 * delivers boxes toward autoTarget. They share targetPosition, task, holdingBox and
 * autoTargetTask, and they record each chosen job's y value in UnitManager.astroTaskArr under
 * thisAstronaut.
 */
using UnityEngine;
using System.Collections;

public partial class AstronautMove : genericUnit {
	CharacterState state;
	/// <summary>
	/// Distance threshold for the auto-target branches: 2 units before searching for a box, 1.1 (2
	/// - 0.9) before searching for a pallet.
	/// </summary>
	float astroTouchRange = 2f;

	IEnumerator CheckAstroTask()
	{
		// Random.Range with ints excludes the upper bound, so the start is delayed by 1, 2 or 3
		// seconds, which staggers astronauts.
		yield return new WaitForSeconds (Random.Range (1,4));
		while (true) {
			lastAITick = Time.time;
			// While this unit is the selected one, the AI only arms cooldown. After deselection,
			// the first tick clears it and waits two more seconds before choosing work.
			if(UnitManager.CurrentUnit == uNumber){
				cooldown = 2;
			} else {
				if(cooldown > 0){
					cooldown = 0;
					yield return new WaitForSeconds (2);
				} else {
					// A target more than SnapTo + 0.1 away is dropped by resetting task and making
					// the current position the target.
					if(Vector3.Distance(targetPosition, transform.position) >= SnapTo + 0.1f){
						task = 0;
						targetPosition = transform.position;
					}
					Vector3 newPos = Vector3.zero;
					//logic for AI
					if(autoTargetTask == 0 && holdingBox == 1){
						newPos = FindSolarPanel();
						// A Find result counts as found only when x > 0; its y is what gets stored
						// in astroTaskArr.
						if(newPos.x > 0 && Vector3.Distance(targetPosition, transform.position) >= SnapTo && task != 98){
							newPos = FindPallet();
							if(newPos.x > 0){
								UnitManager.astroTaskArr[thisAstronaut] = newPos.y;
								AIGoTo(newPos,0,12);
							} else {
								newPos = FindBroken();
								if(newPos.x > 0){
									UnitManager.astroTaskArr[thisAstronaut] = newPos.y;
									AIGoTo(newPos,0,12);
								} else {
									newPos = FindConstruction();
									if(newPos.x > 0){
										UnitManager.astroTaskArr[thisAstronaut] = newPos.y;
										AIGoTo(newPos,0,0);
									} else {
										if(task != 98){
											targetPosition = myTransform.position; //clears task
											UnitManager.astroTaskArr[thisAstronaut] = 0;
											AstroAni.Stop();
										}
										
									}
								}
								
							}
							}else{
							//else either do repairs... or building
							newPos = FindBroken();
							if(newPos.x > 0){
								UnitManager.astroTaskArr[thisAstronaut] = newPos.y;
								AIGoTo(newPos,0,12);
		
							} else {
								newPos = FindConstruction();
								if(newPos.x > 0){
									UnitManager.astroTaskArr[thisAstronaut] = newPos.y;
									AIGoTo(newPos,0,0);
								
								} else {
									//IDLE!?
									newPos = FindPallet();
									if(newPos.x > 0){
										UnitManager.astroTaskArr[thisAstronaut] = newPos.y;
										AIGoTo(newPos,0,12);
									} else {
										if(task != 98){
											targetPosition = myTransform.position; //clears task
											UnitManager.astroTaskArr[thisAstronaut] = 0;
											AstroAni.Stop();
										}
										
									}
								}
							}
						}	
					}
					else if (autoTargetTask == 0 && holdingBox == 0){
						// Empty-handed astronauts go to a solar panel first, passing 98 as the
						// task. While task is 98, no other job is chosen.
						newPos = FindSolarPanel();
						if(newPos.x > 0 && task != 98){
							UnitManager.astroTaskArr[thisAstronaut] = newPos.y;
							AIGoTo(newPos,98,12);
						}else if (task != 98){
							//gotta keep 'em occupied
							newPos = FindBroken();
							// When repairs or construction exist, the astronaut goes for a box
							// instead of the site. The box's y value is used both as the recorded
							// task and, converted to int, as AIGoTo's third argument.
							if(newPos.x > 0){
								//pick up boxes
								
								newPos = FindBox();
								if(newPos.x > 0){
									//neither are busy
									UnitManager.astroTaskArr[thisAstronaut] = newPos.y;
									AIGoTo (newPos, 0, System.Convert.ToInt32(newPos.y));
								}
							} else {
								newPos = FindConstruction();
								if(newPos.x > 0){
									//pick up boxes
									
									newPos = FindBox();
									if(newPos.x > 0){
										//neither are busy
										UnitManager.astroTaskArr[thisAstronaut] = newPos.y;
										AIGoTo (newPos, 0, System.Convert.ToInt32(newPos.y));
									}
									
								} else {
									// With no work at all, the target collapses onto the current
									// position and the animation stops.
									if(task != 98){
										targetPosition = myTransform.position; //clears task
										UnitManager.astroTaskArr[thisAstronaut] = 0;
										AstroAni.Stop();
									}
									
								}
							}
						}
					} else if (autoTargetTask > 0 && holdingBox == 0){
						// A box is searched only while the astronaut is still at least
						// astroTouchRange from its current target.
						if(Vector3.Distance(targetPosition, transform.position) >= astroTouchRange){
							newPos = FindBox();
							if(newPos.x > 0){
								//pick up boxes
								UnitManager.astroTaskArr[thisAstronaut] = newPos.y;
								AIGoTo (newPos, 0, System.Convert.ToInt32(newPos.y));
							}
						}
					} else if(autoTargetTask > 0 && holdingBox == 1){
						if(Vector3.Distance(targetPosition, transform.position) >= astroTouchRange - 0.9f){
							newPos = FindPallet();
							if(newPos.x > 0){
								UnitManager.astroTaskArr[thisAstronaut] = newPos.y;
								AIGoTo(newPos,0,12);
							} else {
								if(task != 98){
									targetPosition = myTransform.position; //clears task
									UnitManager.astroTaskArr[thisAstronaut] = 0;
									AstroAni.Stop();
								}
							}
						}
					}
				}
			}
			// This two-second wait runs after every branch, including the selected-unit case.
			yield return new WaitForSeconds (2);
		}
	}
	
	IEnumerator UpdatePathing()
	{
		Vector2 destinationPosForAI;
		yield return new WaitForSeconds (Random.Range (1,4)); //some splay
		while(true)
		{
			// The occupancy check happens only while the astronaut is still away from its target.
			if(Vector3.Distance(myTransform.position, targetPosition) >= SnapTo)
			{
				// The root position is rounded to a grid cell, e.g. (10.4, 0, 7.6) reads
				// levelArr[10][8]. A nonzero value triggers a repath to an empty spot, keeping the
				// current height.
				if(levelGen.levelArr[(int)Mathf.Round(transform.root.position.x)][(int)Mathf.Round(transform.root.position.z)] != 0)
				{
					destinationPosForAI = FindEmptySpot();
					GetComponent("AstarAI").SendMessage("NewPath",new Vector3(destinationPosForAI.x, transform.position.y, destinationPosForAI.y));
					targetPosition = new Vector3(destinationPosForAI.x, transform.position.y, destinationPosForAI.y);	
				}
			}
			yield return new WaitForSeconds (2);
		}
	}
	
	//transportation code
	
	IEnumerator HoldBox()
	{
		Vector3 newVect;
		while (true)
		{
			// An autoTarget of zero in both x and z means no auto target, so the loop idles.
			if(autoTarget.x != 0 || autoTarget.z !=0)
			{
				if(holdingBox == 1) //if holding a box, do stuff. Otherwise just go exchange the box for a new one
				{
					// Paths are re-issued only when the current target differs from autoTarget by
					// more than 0.5, so a steady target is not repathed every tick.
					if(Vector3.Distance(targetPosition, autoTarget) > 0.5f){
						//move here
						targetPositionNext = autoTarget;
						targetPosition = autoTarget;
						buildPosition = autoTarget;
						//and code for placing astronaut
						Vector3 buttonPoint = UnitManager.currentButtonLoc.point;
						// Clearing the button point's x and currentButton resets UnitManager's
						// placement selection before the walk.
						buttonPoint.x = 0;
						UnitManager.currentButtonLoc.point = buttonPoint;	
						UnitManager.currentButton = 0;
						Vector3 vecTarg = targetPosition - transform.position;
						// Zeroing y makes LookRotation turn only around the vertical axis.
						vecTarg.y = 0;
						rotationDir = Quaternion.LookRotation(vecTarg);
						state = CharacterState.Running;
						AstroAni.Play("astronautWalk");
						GetComponent("AstarAI").SendMessage("NewPath",new Vector3(targetPosition.x, transform.position.y, targetPosition.z));
					}
				} else {
					if(autoTargetBox == 0){
						newVect = FindBox();
						if(newVect.x != 0 || newVect.z != 0){
							//get box, show placement calculation for walking over
							int levelTypeBox = (int)newVect.y;
							newVect.y = transform.position.y;
							// Setting autoTargetBox stops later ticks from searching again while
							// this box is pending.
							autoTargetBox = 1;
							targetPositionNext = newVect;
							targetPosition = newVect;
							buildPosition = newVect;
							//and code for placing astronaut
							Vector3 buttonPointBox = UnitManager.currentButtonLoc.point;
							buttonPointBox.x = 0;
							UnitManager.currentButtonLoc.point = buttonPointBox;	
							UnitManager.currentButton = 0;
							Vector3 vecTargBox = targetPosition - transform.position;
							vecTargBox.y = 0;
							rotationDir = Quaternion.LookRotation(vecTargBox);
							state = CharacterState.Running;
							AstroAni.Play("astronautWalk");
							GetComponent<AstarAI>().NewPath(new Vector3(targetPosition.x, transform.position.y, targetPosition.z),levelTypeBox);
						} else {
							if(autoTargetObjCurrent != null &&autoTargetTask != 0){
								// With no box left, the cells around the target object are
								// cleared. For centre x 10 and autoTargetX 2, i runs over 8, 9, 10
								// and 11. Only indices strictly between 0 and 100 are written.
								for(float i = autoTargetObjCurrent.transform.position.x - autoTargetX; i < autoTargetObjCurrent.transform.position.x + autoTargetX;i++){
									for(float o = autoTargetObjCurrent.transform.position.z - autoTargetY; o < autoTargetObjCurrent.transform.position.z + autoTargetY; o++){
										if(i > 0 && i < 100 && o > 0 && o < 100){
											levelGen.levelArr[(int)i][(int)o] = 0;
										}

									}
								}	
								// The whole root object is destroyed after its grid footprint is
								// cleared.
								Destroy(autoTargetObjCurrent.transform.root.gameObject);
								
							}
						}
					}
				}
			} 
			yield return new WaitForSeconds (2);
		}
	}
}
