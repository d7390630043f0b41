/*
 * Runs an astronaut's self-directed behaviour: picking boxes, pallets, broken or construction
 * sites and solar panels to walk to, and marking a placed build marker's footprint on the shared
 * grid levelGen.levelArr. AstroAI polls every two seconds and calls the Find methods. Each returns
 * a Vector3 whose x and z are the target position and whose y carries an ID or a type code; a zero
 * vector means nothing was found. AIGoTo then starts an AstarAI path. Unreachable IDs go into
 * pathErrArr, which CheckIfPathError reads so later searches skip them. Claims are shared through
 * UnitManager.astroTaskArr and forkliftTaskArr.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

public partial class AstronautMove : genericUnit {
	
	/// <summary>
	/// Places a new auto-target marker at vec and then sends the astronaut either straight to vec,
	/// when holding a box, or to the box source FindBox picks. If there is no source, it removes
	/// the marker and posts a news message.
	/// </summary>
	public virtual void SetTargetPositionNext(Vector3 vec){
		finalBuildPosition = vec;
		// Keeps a snapshot of the grid preview's position, rotation and scale, which the marker
		// placement below copies.
		finalBuildGridPosition = gridsize.transform.position;
		finalBuildGridRotation = gridsize.transform.rotation.eulerAngles;
		finalBuildGridScale = gridsize.transform.localScale;
		float i;
		float j;
		// Resets the previous marker's footprint cells to 0 before that marker is destroyed, so
		// the old area becomes free again on the grid.
		if ((autoTargetObjCurrent != null) && (autoTargetTask != 0)){
		for(i=(autoTargetObjCurrent.transform.position.x - autoTargetX); i<(autoTargetObjCurrent.transform.position.x + autoTargetX); ++i){
			for(j=(autoTargetObjCurrent.transform.position.z - autoTargetY); j<(autoTargetObjCurrent.transform.position.z + autoTargetY); ++j){
				// Only cells strictly inside 1..99 are written. The float loop steps by 1 and each
				// index is truncated to int.
				if ((i > 0) && (i < 100) && (j > 0) && (j < 100)){
					levelGen.levelArr[(int)i][(int)j] = 0;
				}
			}
		}
		// Destroys the whole root object, not just the child that holds the marker.
		Destroy(autoTargetObjCurrent.transform.root.gameObject);
		}
		autoTarget = vec;
		Vector3 p;
		autoTargetTask = task;
		// The marker is placed at height 0.2 on the chosen x and z. Its autoTargetClick child gets
		// this unit's number and the current task.
		autoTargetObjCurrent = Instantiate(autoTargetObj, new Vector3(finalBuildPosition.x, 0.2f, finalBuildPosition.z), Quaternion.identity);
		((autoTargetClick)autoTargetObjCurrent.transform.GetComponentInChildren(typeof(autoTargetClick))).SetID(uNumber);
		((autoTargetClick)autoTargetObjCurrent.transform.GetComponentInChildren(typeof(autoTargetClick))).SetTask(task);
		autoTargetObjCurrent.transform.rotation = gridsize.transform.rotation;
		autoTargetObjCurrent.transform.localScale = (gridsize.transform.localScale * 0.1f);

		// These half-extents are kept so that the next call clears a rectangle of the same size
		// around this marker.
		autoTargetX = finalBuildScaleX;
		autoTargetY = finalBuildScaleZ;
		// Marks the new footprint as 999. For example, a grid x of 10.5 and a scale of 2 gives i =
		// 8.5, 9.5, 10.5 and 11.5, so columns 8 to 11 are written.
		for(i=(gridsize.transform.position.x - finalBuildScaleX); i<(gridsize.transform.position.x + finalBuildScaleX); ++i){
			for(j=(gridsize.transform.position.z - finalBuildScaleZ); j<(gridsize.transform.position.z + finalBuildScaleZ); ++j){
				if ((i > 0) && (i < 100) && (j > 0) && (j < 100)){
					levelGen.levelArr[(int)i][(int)j] = 999;
				}
			}
		}
		// Already carrying a box, so the astronaut heads to vec itself with the current task as
		// the path type.
		if (RuntimeServices.EqualityOperator(holdingBox, 1))
		{
			targetPositionNext = vec;
			targetPosition = vec;
			buildPosition = vec;
			Vector3 buttonPoint = UnitManager.currentButtonLoc.point;
			// Zeroing the button point's x and currentButton clears the pending UI placement.
			buttonPoint.x = 0;
			UnitManager.currentButtonLoc.point = buttonPoint;
			UnitManager.currentButton = 0;
			p = (targetPosition-transform.position);
			p.y = 0;
			rotationDir = Quaternion.LookRotation(p);
			AstroAni.Play("astronautWalk");
			((AstarAI)GetComponent("AstarAI")).NewPath(new Vector3(targetPosition.x,transform.position.y,targetPosition.z), task);
		} else {
			// FindBox puts its source type code (12, 17 or 36) in y, and a zero x and z means no
			// source was found.
			var boxTarget = FindBox();
			if ((boxTarget.x != 0) || (boxTarget.z != 0))
			{
				int boxType = (int)boxTarget.y;
				// The type code is taken out of y before y is replaced with the astronaut's own
				// height, so the facing direction and path stay level.
				boxTarget.y = transform.position.y; 
				autoTargetBox = 1;
				targetPositionNext = boxTarget;
				targetPosition = boxTarget;
				buildPosition = boxTarget;
				Vector3 buttonPoint = UnitManager.currentButtonLoc.point;
				buttonPoint.x = 0;
				UnitManager.currentButtonLoc.point = buttonPoint;
				UnitManager.currentButton = 0;
				p = (targetPosition-transform.position);
				p.y = 0;
				rotationDir = Quaternion.LookRotation(p);
				AstroAni.Play("astronautWalk");
				((AstarAI)GetComponent("AstarAI")).NewPath(
					new Vector3(targetPosition.x,transform.position.y,targetPosition.z),
					boxType
				);
			} else {
				// No box source exists, so the marker just placed is removed again and its
				// footprint is reset to 0.
				if ((autoTargetObjCurrent != null) && (autoTargetTask != 0)){
				for(i=(autoTargetObjCurrent.transform.position.x - autoTargetX); i<(autoTargetObjCurrent.transform.position.x + autoTargetX); ++i){
					for(j=(autoTargetObjCurrent.transform.position.z - autoTargetY); j<(autoTargetObjCurrent.transform.position.z + autoTargetY); ++j){
						if ((i > 0) && (i < 100) && (j > 0) && (j < 100)){
							levelGen.levelArr[(int)i][(int)j] = 0;
						}
					}
				}
				Destroy(autoTargetObjCurrent.transform.root.gameObject);
				}
				Vector3 buttonPoint = UnitManager.currentButtonLoc.point;
				buttonPoint.x = 0;
				UnitManager.currentButtonLoc.point = buttonPoint;
				UnitManager.currentButton = 0;
				GUIHandlerMars.numNews = 1;
				GUIHandlerMars.newsPos = 0;
				GUIHandlerMars.newsText = "No supplies are available!";
				// Unity's Destroy takes effect at the end of the frame, so the marker's position
				// can still be read here to place the news item.
				GUIHandlerMars.newsX = (int)autoTargetObjCurrent.transform.position.x;
				GUIHandlerMars.newsZ = (int)autoTargetObjCurrent.transform.position.z;
				GUIHandlerMars.newsCode = 60;
			}
		}
	}
	
	/// <summary>
	/// Finds the nearest box source in three passes: pallets with boxes, then landers tagged rocket
	/// with boxes, then loaded idle forklifts. Each pass looks within 100 units and skips sources
	/// with x at or below 0 and any in pathErrArr. A later pass replaces the earlier result only
	/// when it is strictly closer than the earlier distance truncated to int.
	/// </summary>
	public virtual Vector3 FindBox(){
		var tPos = new Vector3(0,0,0);
		GameObject[] pallete = null;
		var palleteDist=100.0f;
		var rocketInd=100;
		var palletInd=100;
		var forkDistInd=100;
		var prioLow=100;
		var prioType = 0;
		var thisID=0;
		int i;
		int boxCount;
		pallete = GameObject.FindGameObjectsWithTag("pallet");
		for (i=0;i<pallete.Length;++i){
			boxCount = ((bld_pallete)pallete[i].GetComponent(typeof(bld_pallete))).GetBoxes();
			thisID = ((genericUnit)pallete[i].transform.root.GetComponent(typeof(genericUnit))).GetID();
			if(boxCount > 0){
				if(Vector3.Distance(pallete[i].transform.position,transform.position) < palleteDist){
					if((pallete[i].transform.position.x > 0) && (! CheckIfPathError(thisID))){
						palletInd = i;
						palleteDist = Vector3.Distance(pallete[i].transform.position,transform.position);
					}
				}
			}
		}
		// prioLow holds the truncated winning distance. For example, a pallet at 7.8 sets prioLow
		// to 7; a lander at 7.5 then loses (7 > 7.5 is false), but one at 6.9 wins.
		if(prioLow > palleteDist){
			prioLow=(int)palleteDist;
			tPos = pallete[palletInd].transform.position;
			prioType=12;
		}
		
		palleteDist=100.0f;
		rocketInd=100;
		pallete = GameObject.FindGameObjectsWithTag("rocket");
		for (i=0;i<pallete.Length;++i){
			boxCount = ((bld_lander)pallete[i].GetComponent(typeof(bld_lander))).GetBoxes();
			thisID = ((genericUnit)pallete[i].transform.root.GetComponent(typeof(genericUnit))).GetID();
			if(boxCount > 0){
				// Landers are measured and returned by their root position, not by the tagged
				// object's own position.
				if(Vector3.Distance(pallete[i].transform.root.position,transform.position) < palleteDist){
					if((pallete[i].transform.root.position.x > 0) && (! CheckIfPathError(thisID))){
						rocketInd = i;
						palleteDist = Vector3.Distance(pallete[i].transform.root.position,transform.position);
					}
				}
			}
		}
		if(prioLow > palleteDist){
			prioLow=(int)palleteDist;
			tPos = pallete[rocketInd].transform.root.position;
			prioType=17;
		}
		
		palleteDist=100.0f;
		rocketInd=100;
		pallete = GameObject.FindGameObjectsWithTag("forklift");
		for (i=0;i<pallete.Length;++i){
			var loaded = ((forklift)pallete[i].GetComponent(typeof(forklift))).HasBox();
			thisID = ((genericUnit)pallete[i].transform.root.GetComponent(typeof(genericUnit))).GetID();
			if(loaded > 0){
				if(Vector3.Distance(pallete[i].transform.position,transform.position) < palleteDist){
					// A forklift counts only if GetAI() returns 0 and GetSnap() is below 0.6.
					if((pallete[i].transform.position.x > 0) && (((forklift)pallete[i].GetComponent(typeof(forklift))).GetAI() == 0) && (!(((forklift)pallete[i].GetComponent(typeof(forklift))).GetSnap() >= 0.6f)) && (! CheckIfPathError(thisID))){
						forkDistInd = i;
						palleteDist = Vector3.Distance(pallete[i].transform.position,transform.position);
					}
				}
			}
		}
		// When a forklift wins, it is told to turn toward this astronaut.
		if(prioLow > palleteDist){
			prioLow=(int)palleteDist;
			tPos = pallete[forkDistInd].transform.position;
			((forklift)pallete[forkDistInd].GetComponent(typeof(forklift))).SetRotTarget(transform.position);
			prioType=36;
		}
		// y becomes the source type: 0 if none, 12 for a pallet, 17 for a lander, 36 for a
		// forklift.
		tPos.y = prioType;
		return tPos;
	}

	/// <summary>
	/// Coroutine that waits one second and then, every two seconds, picks the next job. It records
	/// lastAITick on each pass.
	/// </summary>
	public virtual IEnumerator AstroAI(){
		var tmpPos = new Vector3();
		yield return new WaitForSeconds(1f);
		for (;;){
			lastAITick = Time.time;
			// While the player has this unit selected, the AI only sets cooldown. After it is
			// deselected, the first pass clears cooldown and waits an extra two seconds before
			// acting.
			if(!RuntimeServices.EqualityOperator(UnitManager.CurrentUnit, uNumber)){	
				if(cooldown > 0){
					cooldown = 0;
					yield return new WaitForSeconds(2f);
				} else {
					// On reaching the target (within SnapTo + 0.1), the task is cleared and the
					// target is pinned to the current position.
					if(Vector3.Distance(targetPosition,transform.position) < (SnapTo+0.1f)){
						task = 0;
						targetPosition = transform.position;
					}
					// Holding a box with no auto-target set.
					if((autoTargetTask == 0) && RuntimeServices.EqualityOperator(holdingBox, 1)){
						tmpPos = FindSolarPanel();
						// If a panel exists and the astronaut is standing still outside task 98,
						// the box goes to a pallet first. Otherwise the order is broken site,
						// construction, then pallet.
						if((tmpPos.x > 0) && (Vector3.Distance(targetPosition,transform.position) < SnapTo) && (task != 98)){
							tmpPos = FindPallet();
							if(tmpPos.x > 0){
								// Storing the target's ID claims it, so FindBroken and
								// FindConstruction in other astronauts skip it.
								UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
								AIGoTo(tmpPos,0,12);
							} else {
							tmpPos = FindBroken();
							if(tmpPos.x > 0){
								UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
								AIGoTo(tmpPos,0,12);
							} else {
							tmpPos = FindConstruction();
							if(tmpPos.x > 0){
								UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
								AIGoTo(tmpPos,0,0);
							} else if (task != 98) {
								// Nothing to do: stays in place, releases its claim and stops the
								// walk animation.
								targetPosition = myTransform.position;
								UnitManager.astroTaskArr[thisAstronaut] = 0;
								AstroAni.Stop();
							}
							}
							}
						} else {
							tmpPos = FindBroken();
							if(tmpPos.x > 0){
								UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
								AIGoTo(tmpPos,0,12);
							} else {
							tmpPos = FindConstruction();
							if(tmpPos.x > 0){
								UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
								AIGoTo(tmpPos,0,0);
							} else {
							tmpPos = FindPallet();
							if(tmpPos.x > 0){
								UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
								AIGoTo(tmpPos,0,12);
							} else if (task != 98) {
								targetPosition = myTransform.position;
								UnitManager.astroTaskArr[thisAstronaut] = 0;
								AstroAni.Stop();
							}
							}
							}
						}
					} else {
						// Empty-handed with no auto-target. A solar panel is served first and sets
						// task 98; while task 98 is active no other job is started.
						if((autoTargetTask == 0) && RuntimeServices.EqualityOperator(holdingBox, 0)){
							tmpPos = FindSolarPanel();
							if((tmpPos.x > 0)  && (task != 98)){
								UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
								AIGoTo(tmpPos,98,12);
							} else {
							if(task != 98){
								// Broken and construction sites are only checked for existence
								// here; the astronaut actually walks to a box source from FindBox.
								tmpPos = FindBroken();
								if(tmpPos.x > 0){
									tmpPos = FindBox();
									if(tmpPos.x > 0){
										UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
										AIGoTo(tmpPos,0,(int)tmpPos.y);
									}
								} else {
								tmpPos = FindConstruction();
								if(tmpPos.x > 0){
									tmpPos = FindBox();
									if(tmpPos.x > 0){
										UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
										AIGoTo(tmpPos,0,(int)tmpPos.y);
									}
								} else if (task != 98) {
							targetPosition = myTransform.position;
							UnitManager.astroTaskArr[thisAstronaut] = 0;
							AstroAni.Stop();
								}
								}
							}
							}
						} else {
							// With an auto-target set, it fetches a box once within 2.0 of its
							// target when empty-handed, and seeks a pallet once within 1.4 when
							// carrying one.
							if((autoTargetTask > 0) && RuntimeServices.EqualityOperator(holdingBox, 0) && (Vector3.Distance(targetPosition,transform.position) < 2.0f) ){
								tmpPos = FindBox();
								if(tmpPos.x > 0){
									UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
									AIGoTo(tmpPos,0,(int)tmpPos.y);
								}
							} else if((autoTargetTask > 0) && RuntimeServices.EqualityOperator(holdingBox, 1) && (Vector3.Distance(targetPosition,transform.position) < 1.4f)){
								tmpPos = FindPallet();
								if(tmpPos.x > 0){
									UnitManager.astroTaskArr[thisAstronaut] = tmpPos.y;
									AIGoTo(tmpPos,0,12);
								} else if (task != 98) {
								targetPosition = myTransform.position;
								UnitManager.astroTaskArr[thisAstronaut] = 0;
								AstroAni.Stop();
								}
							}
						}
					}
				}
			} else {
				cooldown = 2;
			}
			yield return new WaitForSeconds(2f);
		}
	}

	/// <summary>
	/// Picks one of this astronaut's own solar panels with power below 6, chosen at random among
	/// those within 10 units, or among the farther ones if none are close. It returns the panel
	/// root's position with its ID in y.
	/// </summary>
	public virtual Vector3 FindSolarPanel(){
		var tPos = new Vector3(0,0,0);
		GameObject[] pallete = null;
		var dist = 100.0f;
		var panelInd=100;
		var thisID=0;
		int i;
		int j;
		int power;
		int owner;
		int myID;
		pallete = GameObject.FindGameObjectsWithTag("solar");
		var closeArr = new UnityScript.Lang.Array();
		var farArr = new UnityScript.Lang.Array();
		var count = 0;
		for (i=0;i<pallete.Length;++i){
			power = ((solarpanelfarmpanel)pallete[i].GetComponent(typeof(solarpanelfarmpanel))).GetPower();
			owner = ((solarpanelfarmpanel)pallete[i].GetComponent(typeof(solarpanelfarmpanel))).GetAstroID();
			thisID = ((genericUnit)pallete[i].transform.root.GetComponent(typeof(genericUnit))).GetID();
			myID = ((genericUnit)transform.root.GetComponent(typeof(genericUnit))).GetID();
			if(power < 6){
				// Ownership is matched against the ID of the genericUnit on this astronaut's root.
				if(owner == myID){
					if(! CheckIfPathError(thisID)){
						var panelPos = pallete[i].transform.position;
						if(panelPos.x > 0){
							dist = Vector3.Distance(pallete[i].transform.position,transform.position);
							if(dist < 10){
								closeArr.Push(i);
							} else {
								farArr.Push(i);
							}
							count = count + 1;
						}
					}
				}
			}
		}
		// count > 0 guarantees that at least one list is non-empty. Random.Range with int bounds
		// excludes the upper bound, so j is always a valid index.
		if(count > 0){
			if(closeArr.length > 0){
				j = Random.Range(0,closeArr.length);
				panelInd = (int)closeArr[j];
				dist = Vector3.Distance(pallete[panelInd].transform.position,transform.position);
			} else if (farArr.length > 0){
				j = Random.Range(0,farArr.length);
				panelInd = (int)farArr[j];
				dist = Vector3.Distance(pallete[panelInd].transform.position,transform.position);
			}
			if(panelInd != 100){
				tPos = pallete[panelInd].transform.root.position;
				tPos.y = ((genericUnit)pallete[panelInd].transform.root.GetComponent(typeof(genericUnit))).GetID();
			}
		}
		return tPos;
	}
	
	/// <summary>
	/// Returns the nearest reachable object tagged broken that no other unit has claimed, with its
	/// root ID in y, or a zero vector.
	/// </summary>
	public virtual Vector3 FindBroken(){
		var tPos = new Vector3(0,0,0);
		GameObject[] pallete = null;
		var palleteDist=100.0f;
		var palleteInd=100;
		int thisID;
		var j=0;
		pallete = GameObject.FindGameObjectsWithTag("broken");
		if(pallete.Length != 0){
			palleteDist=100.0f;
			palleteInd=100;
			for (var i=0;i<pallete.Length;++i){
				if(Vector3.Distance(pallete[i].transform.position,transform.position) < palleteDist){
				thisID = ((genericUnit)pallete[i].transform.root.GetComponent(typeof(genericUnit))).GetID();
				j=0;
				int k;
				for(k=0;k<UnitManager.numForklift;++k){
					// A forklift whose task equals this site's ID blocks it, but only while the
					// site is farther than myDistLim; close sites ignore claims.
					if(RuntimeServices.EqualityOperator(UnitManager.forkliftTaskArr[k], ((genericUnit)pallete[i].transform.root.GetComponent(typeof(genericUnit))).GetID()) && (!(Vector3.Distance(pallete[i].transform.position,transform.position) <= myDistLim))){
						j=1;
					}
				}
				for(k=0;k<UnitManager.numAstronaut;++k){
					// Another astronaut's claim blocks the site unless this astronaut's own task
					// entry is the same value, so the astronaut does not skip its own claimed
					// site.
					if(RuntimeServices.EqualityOperator(UnitManager.astroTaskArr[k], ((genericUnit)pallete[i].transform.root.GetComponent(typeof(genericUnit))).GetID()) && (!RuntimeServices.EqualityOperator(UnitManager.astroTaskArr[thisAstronaut], UnitManager.astroTaskArr[k])) && (!(Vector3.Distance(pallete[i].transform.position,transform.position) <= myDistLim))){
						j=1;
					}
				}
					if((pallete[i].transform.position.x > 0)  && (j == 0)){
						if(! CheckIfPathError(thisID)){
							palleteInd = i;
							palleteDist = Vector3.Distance(pallete[i].transform.position,transform.position);
						}
					}
				}
			}
			if(palleteInd != 100){
				tPos = pallete[palleteInd].transform.position;
				tPos.y = ((genericUnit)pallete[palleteInd].transform.root.GetComponent(typeof(genericUnit))).GetID();
			}
		}
		return tPos;
	}
	
	/// <summary>
	/// Same search as FindBroken, applied to objects tagged construction.
	/// </summary>
	public virtual Vector3 FindConstruction(){
		GameObject[] pallete = null;
		var palleteDist=100.0f;
		var palleteInd=100;
		var tPos = new Vector3(0,0,0);
		int thisID;
		var j=0;
		pallete = GameObject.FindGameObjectsWithTag("construction");
		if(pallete.Length != 0){
			palleteDist=100.0f;
			palleteInd=100;
			for (var i=0;i<pallete.Length;++i){
				if(Vector3.Distance(pallete[i].transform.position,transform.position) < palleteDist){
					thisID = ((genericUnit)pallete[i].transform.root.GetComponent(typeof(genericUnit))).GetID();
					j=0;
					int k;
					for(k=0;k<UnitManager.numForklift;++k){
						if(RuntimeServices.EqualityOperator(UnitManager.forkliftTaskArr[k], ((genericUnit)pallete[i].transform.root.GetComponent(typeof(genericUnit))).GetID()) && (!(Vector3.Distance(pallete[i].transform.position,transform.position) <= myDistLim))){
							j=1;
						}
					}
					for(k=0;k<UnitManager.numAstronaut;++k){
						if(RuntimeServices.EqualityOperator(UnitManager.astroTaskArr[k], ((genericUnit)pallete[i].transform.root.GetComponent(typeof(genericUnit))).GetID()) && (!RuntimeServices.EqualityOperator(UnitManager.astroTaskArr[thisAstronaut], UnitManager.astroTaskArr[k])) && (!(Vector3.Distance(pallete[i].transform.position,transform.position) <= myDistLim))){
							j=1;
						}
					}
					if((pallete[i].transform.position.x > 0)  && (j == 0)){
						if(! CheckIfPathError(thisID)){
							palleteInd = i;
							palleteDist = Vector3.Distance(pallete[i].transform.position,transform.position);
						}
					}
				}
			}
			if(palleteInd != 100){		
				tPos = pallete[palleteInd].transform.position;
				tPos.y = ((genericUnit)pallete[palleteInd].transform.root.GetComponent(typeof(genericUnit))).GetID()
				;
			}
		}
		return tPos;
	}

	/// <summary>
	/// Like FindBox but without the path-error and forklift checks. Each pallet with boxes is
	/// considered with a coin flip, and landers are searched only if no pallet was picked.
	/// </summary>
	public virtual Vector3 FindBox2(){ //Any Box
		GameObject[] pallete = null;
		var palleteDist=100.0f;
		var palleteInd=100;
		var tPos = new Vector3(0,0,0);
		var prioType = 0;
		int i;
		int boxCount;
		pallete = GameObject.FindGameObjectsWithTag("pallet");
		palleteDist=100.0f;
		palleteInd=100;
		for (i=0;i<pallete.Length;++i){
			boxCount = ((bld_pallete)pallete[i].GetComponent(typeof(bld_pallete))).GetBoxes();
			if(boxCount > 0){
			if(Vector3.Distance(pallete[i].transform.position,transform.position) < palleteDist){
				// Random.Range(0, 2) yields 0 or 1, so each qualifying pallet is skipped half the
				// time, and the choice is not always the nearest.
				if((pallete[i].transform.position.x > 0) && (Random.Range(0,2) == 1)){
				palleteInd = i;
				palleteDist = Vector3.Distance(pallete[i].transform.position,transform.position);
				}
			}
			}
		}
		if(palleteInd != 100){
			tPos = pallete[palleteInd].transform.position;
			tPos.y = ((genericUnit)pallete[palleteInd].transform.root.GetComponent(typeof(genericUnit))).GetID();
			prioType=12;
		} else {
			palleteDist=100.0f;
			palleteInd=100;
			pallete = GameObject.FindGameObjectsWithTag("rocket");
			for (i=0;i<pallete.Length;++i){
				boxCount = ((bld_lander)pallete[i].GetComponent(typeof(bld_lander))).GetBoxes();
				if(boxCount > 0){
				if(Vector3.Distance(pallete[i].transform.root.position,transform.position) < palleteDist){
					if((pallete[i].transform.root.position.x > 0)){
						palleteInd = i;
						palleteDist = Vector3.Distance(pallete[i].transform.root.position,transform.position);
					}
				}
				}
			}
			if(palleteInd != 100){
				tPos = pallete[palleteInd].transform.root.position;
				tPos.y = 0;
				prioType=17;
			}
		}
		// The returned y is always the type code (0, 12 or 17), replacing the ID written above.
		tPos.y = prioType;
		return tPos;
	}

	/// <summary>
	/// Finds the nearest pallet with fewer than 6 boxes whose GetType() is not 1 and which is
	/// reachable. The returned y holds the pallet root's ID.
	/// </summary>
	public virtual Vector3 FindPallet(){
		GameObject[] pallete = null;
		var palleteDist=100.0f;
		var palleteInd=100;
		float dist;
		var tPos = new Vector3(0,0,0);
		int thisID;
		pallete = GameObject.FindGameObjectsWithTag("pallet");
		palleteDist=100.0f;
		palleteInd=100;
		for (var i=0;i<pallete.Length;++i){
			var boxCount = ((bld_pallete)pallete[i].GetComponent(typeof(bld_pallete))).GetBoxes();
			thisID = ((genericUnit)pallete[i].GetComponent(typeof(genericUnit))).GetID();
			dist = Vector3.Distance(pallete[i].transform.position,transform.position);
			var ptype = ((bld_pallete)pallete[i].GetComponent(typeof(bld_pallete))).GetType();
			if((boxCount < 6) && (!(dist >= palleteDist)) && (ptype != 1)){
				// Requiring dist > 1.6 skips a pallet the astronaut is already standing at.
				if((pallete[i].transform.position.x > 0) && (dist > 1.6f) && (! CheckIfPathError(thisID))){
					palleteInd = i;
					palleteDist = dist;
				}
			}
		}
		if(palleteInd != 100){
			tPos = pallete[palleteInd].transform.position;
			tPos.y = ((genericUnit)pallete[palleteInd].transform.root.GetComponent(typeof(genericUnit))).GetID();
		}
		return tPos;
	}

	/// <summary>
	/// Linear scan of pathErrArr. Entries are boxed and are unboxed as Int32 for the comparison.
	/// </summary>
	public virtual bool CheckIfPathError(int thisID){
		foreach(var i in pathErrArr){
			if(thisID == RuntimeServices.UnboxInt32(i)){	
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Starts a walk to tar. tar.y carries the target's ID, which is passed to NewPath and
	/// GetError; typ is the path type.
	/// </summary>
	public virtual void AIGoTo(Vector3 tar, int tsk, int typ){
		task = tsk;
		targetPosition = tar;
		// Vector3 is a struct, so changing targetPosition.y leaves tar.y, and the ID it holds,
		// untouched.
		targetPosition.y = transform.position.y;
		astarAI.NewPath(targetPosition,typ,(int)tar.y);
		var p = (targetPosition-transform.position);
		p.y = 0;
		rotationDir = Quaternion.LookRotation(p);
		AstroAni.Play("astronautWalk");
		// Clearing targetPositionNext.x and loop resets the movement state for the new path.
		targetPositionNext.x = 0;
		loop = 0;
		// If AstarAI reports that no path exists, the error ID is recorded so every Find method
		// skips it from then on, and the animation stops.
		if(astarAI.GetError((int)tar.y)){
			foundPathError = 1;
			pathErrArr.Push(astarAI.GetErrorID());
			AstroAni.Stop();
		}
	}
	
	/// <summary>
	/// If the grid cell under rt is not 0, walks to the nearest cell with value 0 found by a square
	/// spiral around it. Nothing happens if no such cell turns up.
	/// </summary>
	public virtual void MoveToEmpty(Vector3 rt){
		int _x = (int)rt.x;int _z = (int)rt.z;
		if(!RuntimeServices.EqualityOperator(levelGen.levelArr[_x][_z], 0)){
		var x = 0;
		var y = 0;
		var dx = 0;
		var dy = -1;
		var t = 6;
		var max = t*t;
		// The spiral visits 36 offsets: (0,0), (1,0), (1,1), (0,1), (-1,1), (-1,0), (-1,-1),
		// (0,-1), (1,-1), then the next ring. The first 25 offsets cover the 5x5 square. t is
		// reused as the swap temporary when turning.
		for(var i=0;i<max;++i){
			if( (x == y) || (x < 0 && x == -y) || (x > 0 && x == 1-y) ) {
				t = dx;
				dx = -dy;
				dy = t;
			}
			// Here the bounds accept index 0, and the first free cell ends the search through
			// AIGoTo with ID 0.
			if(_x+x >= 0 && _x+x < 100 && _z+y >= 0 && _z+y < 100 && RuntimeServices.EqualityOperator(levelGen.levelArr[_x+x][_z+y], 0)){
				AIGoTo(new Vector3(_x+x,0,_z+y),0,0);
				break;
			}
			x += dx;
			y += dy;
		}
		}
	}
	
	public virtual void Main() {}
}
