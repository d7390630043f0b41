/*
 * Handles an astronaut touching another unit's trigger collider. It reads the other unit's type
 * code from the genericUnit on its root and opens airlock doors. It then decides whether to stop,
 * which happens when the walk target lies inside the other unit's mesh. After that it backs the
 * astronaut off or re-paths it through AstarAI, and acts on the current task: moving boxes to and
 * from landers, pallets and forklifts, building construction sites, repairing broken buildings,
 * or, on task 99, killing the touched unit and zeroing its cells in levelGen.levelArr. Carrying
 * state lives both in holdingBox and in the height of the carrying object: 0.73 means a box is
 * shown, -10 means none, and many checks only test whether that y is above or below zero.
 */
using UnityEngine;

public partial class AstronautMove : genericUnit {

    public virtual void OnTriggerEnter ( Collider  other   ){
        // Every collider that reaches this method needs a genericUnit on its transform root,
        // otherwise the GetComponent call on the next line returns null and getType throws before
        // anything else runs.
        int t = 0;
        t = other.transform.root.GetComponent<genericUnit>().getType();
        
        // Type 45 roots carry a bld_hall; the child collider's name picks which of its two doors
        // PlayDoor animates, and any other collider name on that unit does nothing here.
        if(t == 45) {
            if(other.name == "airlockDoorParent1") other.transform.root.GetComponent<bld_hall>().PlayDoor(1);
            else if(other.name == "airlockDoorParent2") other.transform.root.GetComponent<bld_hall>().PlayDoor(2);
        }
        
        int stop = 0;
        // stop is the flag the task branches below read before acting. Example: launchpad at
        // (30,30) and target (32,0,31) gives a distance of about 2.24, under 4, so a task-99
        // contact with type 17 stops here even if the mesh test below fails.
        if(t == 17 && task == 99 && Vector3.Distance(targetPosition, new Vector3(UnitManager.LaunchpadX, 0, UnitManager.LaunchpadY)) < 4) stop = 1;
        if(t == 28 && Mathf.Abs(terrain.SampleHeight(targetPosition)-WalkMax) > .01f){ // if standing on a solar panel
            // MoveTowards with a negative step moves away from the target, so the new target is a
            // point 0.2 behind the astronaut. From (5,0,5) heading to (8,0,5) it becomes
            // (4.8,0,5), and the astronaut steps back off the panel.
            targetPosition = Vector3.MoveTowards (myTransform.position,targetPosition,-0.2f);
            targetPosition.y = this.transform.position.y;
            GetComponent<AstarAI>().NewPath(targetPosition);
            // The auto target is only forgotten when no object is currently driving it; otherwise
            // the automatic job keeps its destination after the back-off.
            if(autoTargetObjCurrent == null){
                autoTarget = new Vector3(0, 0, 0);
                autoTargetBox = 0;
                autoTargetTask = 0;
            }
        }
        // The test point is the target's x and z at height 0.5, checked against the other unit's
        // mesh. The distance guard keeps an astronaut that is already within SnapTo of its target
        // from being pushed back.
        if(other.transform.root.GetComponent<genericUnit>().GetMesh().Contains(new Vector3(targetPosition.x, .5f, targetPosition.z)) && Vector3.Distance(myTransform.position,targetPosition) > SnapTo){
            // Example: triggers at 10.00s and 10.20s are 0.2s apart, so the second one only
            // refreshes lastTriggerTime, runs the stuck check and leaves without touching any task
            // below.
            if(Time.time - lastTriggerTime < 0.3f){ // This is used to prevent the trigger collider from triggering again if the player stays within range - It fixes them being stuck in that script in testing
                lastTriggerTime = Time.time;
                StuckCheckNoLoop();
                return;
            }
            lastTriggerTime = Time.time;
            stop = 1;
            // From here the reaction depends on type. Type 1 only gets the stuck check. Every
            // other type except 8 backs off 0.5. Type 8 branches on whether this astronaut is the
            // selected unit and on the state of its auto target.
            if(t == 1) StuckCheckNoLoop();
            else if(t != 8) {
                targetPosition = Vector3.MoveTowards (myTransform.position,targetPosition,-0.5f);
                targetPosition.y = this.transform.position.y;
                GetComponent<AstarAI>().NewPath(targetPosition);
                if(autoTargetObjCurrent == null){
                    autoTarget = new Vector3(0, 0, 0);
                    autoTargetBox = 0;
                    autoTargetTask = 0;
                }
            }
            else if(!object.Equals(UnitManager.CurrentUnit, uNumber)) {
                StuckCheckNoLoop();
                if(autoTargetObjCurrent == null){
                    autoTarget = new Vector3(0, 0, 0);
                    autoTargetBox = 0;
                    autoTargetTask = 0;
                }
            }else if(autoTarget.x == 0 && autoTarget.z == 0){
                targetPosition = Vector3.MoveTowards (myTransform.position,targetPosition,-0.3f);
                targetPosition.y = this.transform.position.y;
                GetComponent<AstarAI>().NewPath(targetPosition);
            }else if(Vector3.Distance(autoTarget, targetPosition) > 0.5f){
                targetPosition = autoTarget;
                targetPosition.y = this.transform.position.y;
                GetComponent<AstarAI>().NewPath(targetPosition, task);
            } else {
                targetPosition = Vector3.MoveTowards (myTransform.position,targetPosition,-0.2f);
                targetPosition.y = this.transform.position.y;
                GetComponent<AstarAI>().NewPath(targetPosition);
                if(autoTargetObjCurrent == null){
                    autoTarget = new Vector3(0, 0, 0);
                    autoTargetBox = 0;
                    autoTargetTask = 0;
                }
            }
        }
        
        // The other unit's root position is rounded to whole grid cells; these centre the levelArr
        // clearing loop near the end.
        int xRound = 0;
        int zRound = 0;
        xRound = (int)Mathf.Round(other.transform.root.position.x);
        zRound = (int)Mathf.Round(other.transform.root.position.z);
        // Mapping forklift type 36 to 0 makes it fail the tempType != 0 test of the box-holding
        // branch below, so forklifts are always handled in that branch's else, which still tests
        // the raw t.
        int tempType = t;
        if(tempType == 36)
            tempType = 0;
        // A task of 200 is cleared before any task checks, so it never matches a branch below.
        if(task == 200){
            task = 0;
        }
        // A type 8 contact repairs the panel only when GetPower reports under 6, and then clears
        // this astronaut's slot in astroTaskArr along with task and loop. For both task 98 and
        // type 8, the x of the shared button hit point is zeroed.
        if(task == 98 || t == 8){
            if(t == 8 && other.GetComponentInChildren<solarpanelfarmpanel>().GetPower() < 6){
                other.GetComponentInChildren<solarpanelfarmpanel>().Repair();
                UnitManager.astroTaskArr[thisAstronaut] = 0;
                task = 0;
                loop = 0;
            }
            
            Vector3 buttonPoint = UnitManager.currentButtonLoc.point;
            buttonPoint.x = 0;
            UnitManager.currentButtonLoc.point = buttonPoint;
            
        }
        // With the delivery task and a stop, lander types 10 and 17 hand over one box if the
        // astronaut's hands are empty. If they are not empty or the lander is out of boxes, the
        // task ends and the astronaut halts where it stands.
        if(task == 12 && stop == 1)
        {
                if(tempType == 10 || tempType == 17){
                    if(carrying.transform.position.y < 0 && other.GetComponent<bld_lander>().GetBoxes() > 0){
                        other.GetComponent<bld_lander>().SubBox();
                        SetCarryingHeight(0.73f);
                        
                        holdingBox = 1;
                    }
                    else{
                        task = 0;
                        loop = 0;
                        targetPosition = myTransform.position;
                    }
                }
                else if(tempType == 12){
                    // The box is added without checking the count first; the loop ends once the
                    // pallet holds exactly 6.
                    other.GetComponent<bld_pallete>().AddBox();
                    
                    if(other.GetComponent<bld_pallete>().GetBoxes() == 6){
                        loop = 0;
                        targetPosition = myTransform.position;
                    }
                    SetCarryingHeight(-10);
                    holdingBox = 0;
                    
                    // During the automatic delivery job the astronaut takes a box back off the
                    // same pallet straight away, so it leaves still holding one.
                    if( autoTargetTask == 12){
                        if(other.GetComponent<bld_pallete>().GetBoxes() > 0){ // Collect from a pallete automatically during the AutoPlace task
                            other.GetComponent<bld_pallete>().SubBox();
                            SetCarryingHeight(0.73f);
                            
                            holdingBox = 1;
                        }
                    }
                    
                }   
        }else{
            
            // Outside the delivery task, pallets work both ways on a stop: empty hands take a box
            // if any remain; full hands drop one only while the pallet holds fewer than 6, and
            // otherwise the loop ends.
            if(tempType == 12 && carrying.transform.position.y < 0 && stop == 1){
                if(other.GetComponent<bld_pallete>().GetBoxes() > 0){
                    other.GetComponent<bld_pallete>().SubBox();
                    SetCarryingHeight(0.73f);
                    
                    holdingBox = 1;
                }
            }else if(tempType == 12 && carrying.transform.position.y > 0 && stop == 1){
                if(other.GetComponent<bld_pallete>().GetBoxes() < 6){
                    other.GetComponent<bld_pallete>().AddBox();
                    SetCarryingHeight(-10);
                    holdingBox = 0;
                }else{
                    loop = 0;
                    targetPosition = myTransform.position;
                }   
            }else if((tempType == 10 || tempType == 17) && task == 12){
                if( carrying.transform.position.y < 0 && other.GetComponent<bld_lander>().GetBoxes() > 0){
                    other.GetComponent<bld_lander>().SubBox();
                    SetCarryingHeight(0.73f);
                    holdingBox = 1;
                }
                else{
                    loop = 0;
                    targetPosition = myTransform.position;
                }
                                
            }
           
          else if(object.Equals(holdingBox, 1) && tempType != 0 && tempType != 10){
                // A broken building of type 24, 37 or 39 is repaired with the held box. The sound
                // plays and the box is consumed for any collider tagged broken, even one of
                // another type.
                if(other.tag == "broken"){
                    if(t == 24)
                        other.transform.root.GetComponent<bld_ogen>().Repair();
                    else if(t == 37)
                        other.transform.root.GetComponent<bld_recycle>().Repair();
                    else if(t == 39)
                        other.transform.root.GetComponent<bld_radar>().Repair();
                    
                    Camera.main.GetComponent<soundManager>().playSound(1004);
                    UnitManager.astroTaskArr[thisAstronaut] = 0; // Just to be safe
                    SetCarryingHeight(-10);
                    holdingBox = 0;
                }
                // The early return keeps a loaded astronaut from dereferencing a missing
                // construction component on the next line.
                if(carrying.transform.position.y > 0 && other.GetComponent<construction>() == null) return;
                if(carrying.transform.position.y > 0 && !other.GetComponent<construction>().GetBuilt()){ // BUILD - only while holding a box
                        if(stop == 1){ 
                            
                            // When ToFinish reports 1, the auto target is cleared. Otherwise the
                            // site's root position and its GetType value become the auto target,
                            // but only if no auto task is set yet.
                            if(other.GetComponent<construction>().ToFinish() == 1)
                            {
                                autoTarget = new Vector3(0, 0, 0);
                                autoTargetBox = 0;
                                autoTargetTask = 0;
                            }else{
                                autoTargetBox = 0;
                                if(autoTargetTask == 0){
                                    autoTarget = other.transform.root.position;
                                    autoTargetTask = other.GetComponent<construction>().GetType();
                                }
                            }
                            
                            other.GetComponent<construction>().Build();
                            
                            
                            SetCarryingHeight(-10);
                            holdingBox = 0;
                        }
                }else{ // STOP SO NO COLLISIONS
                    task = 0;
                    loop = 0;
                    SetCarryingHeight(-10);
                    holdingBox = 0;
                }
              }else{
              
                    // Forklift pickup needs empty hands, the astronaut within 1.5 of its target,
                    // and IsTarget accepting its position. Drop-off also requires this astronaut
                    // to be the selected unit and the forklift to hold fewer than 6 boxes; at 6
                    // the task ends.
                    if(t == 36 && carrying.transform.position.y < 0 && Vector3.Distance(myTransform.position,targetPosition) < 1.5f){
                        if(other.transform.root.GetComponent<forklift>().IsTarget(myTransform.position) && other.transform.root.GetComponent<forklift>().GetBoxes() > 0){
                            other.transform.root.GetComponent<forklift>().SubBox();
                            SetCarryingHeight(0.73f);
                            
                            holdingBox = 1;
                        }
                    }else if(t == 36 && carrying.transform.position.y > 0 && 
                            Vector3.Distance(myTransform.position,targetPosition) < 1.5f
                            && object.Equals(UnitManager.CurrentUnit, uNumber) && other.transform.root.GetComponent<forklift>().IsTarget(myTransform.position) ){
                        if(other.transform.root.GetComponent<forklift>().GetBoxes() < 6){
                            other.transform.root.GetComponent<forklift>().AddBox();
                            SetCarryingHeight(-10);
                            holdingBox = 0;
                        }else{
                            task = 0;
                            loop = 0;
                            targetPosition = myTransform.position;
                        }
                    }
              }
            }
          
          
        // Task 99 only acts on a stop. Each branch sets the half-size of the grid area to clear in
        // x and z, usually marks a box as carried, kills the unit and sets clearCells. The first
        // matching branch wins, so branches placed later that test the same codes never run.
        if(task == 99 && stop == 1){
            
            int x = 0;
            int z = 0;
            
            int clearCells = 0;
            autoTargetTask = 0;
            
            // An empty pallet is killed and cleared over a 2 by 2 area. A pallet that still has
            // boxes keeps x and z at 0, so the clearing loop below covers no cells.
            if(tempType == 12){
                if(other.GetComponent<bld_pallete>().GetBoxes() < 1){
                    x = 1;
                    z = 1;
                    other.GetComponent<genericUnit>().Kill(tempType);
                }
                clearCells = 1;
            }
          else if(t == 18 || t == 19 || t == 20 || t == 21){
          
            x = 1;
            z = 1;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.GetComponent<genericUnit>().Kill(t);
            clearCells = 1;
            
          }else if(tempType == 13 || tempType == 43){
          
            x = 2;
            z = 2;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            // Types 13 and 43 are killed through the collider's parent rather than its root.
            other.transform.parent.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          
          }else if(t == 8){
            x = 1;
            z = 1;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.transform.root.GetComponent<genericUnit>().Kill(t);
            clearCells = 1;
          } else if(t == 14){
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.transform.root.GetComponent<genericUnit>().Kill(t);
            clearCells = 0;
          }else if(tempType == 24 || tempType == 37){
            x = 1;
            z = 1;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }
          else if(tempType == 15 || tempType == 45){
            x = 1;
            z = 1;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.transform.root.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }
          else if(tempType == 22 || tempType == 25){
            x = 2;
            z = 2;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.GetComponent<bld_cryotank>().Kill();
            clearCells = 1;
          
          }
            else if(tempType == 39){ // RADAR
            x = 2;
            z = 2;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }
          else if(tempType == 16 || tempType == 41){ // FARM
            x = 1;
            z = 1;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.transform.root.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }
          else if(t == 17){
            // The rocket is only removed while its RocketLanded pref for this level is 0; a landed
            // rocket leaves this branch with nothing changed and clearCells at 0.
            if(PlayerPrefs.GetInt("RocketLanded" + UnitManager.LevStr ) == 0){ // if rocket isnt landed. Destroy it here
                x = 4;
                z = 4;
                
                holdingBox = 1;
                SetCarryingHeight(0.73f);
                
                // Float bounds around the unrounded root position. With x = 4 and root x = 50.3, i
                // runs 46.3 to 53.3, eight columns that round to cells 46 through 53.
                for (float i = other.transform.root.position.x-x; i < other.transform.root.position.x+x; i++) {
                    for (float j = other.transform.root.position.z-z; j < other.transform.root.position.z+z; j++) {
                        if(i > 0 && i < 100 && j > 0 && j < 100){
                            levelGen.levelArr[Mathf.RoundToInt(i)][Mathf.RoundToInt(j)] = 0;
                        }
                    }
                }
                
                GameObject grid;
                // The removeGrid object is looked up by name and cloned at the rocket's root, then
                // scaled to 11 by 11 by 3 and dropped to ground height.
                grid = Instantiate(GameObject.Find("removeGrid"), other.transform.root.position, Quaternion.identity);
                Vector3 gridScale = grid.transform.localScale;
                gridScale.x = 11;
                gridScale.z = 11;
                gridScale.y = 3;
                grid.transform.localScale = gridScale;
                Vector3 gridPos = grid.transform.position;
                gridPos.y = 0;
                grid.transform.position = gridPos;
                
                Camera.main.GetComponent<soundManager>().playSound(1003);
                Instantiate(GameObject.Find("DestroyParticle_NoSound"),
                                new Vector3(other.transform.position.x, 1.5f, other.transform.position.z),
                                Quaternion.identity
                            );
                
                // The launchpad and colonist origin are moved to -10, the rocket root is moved to
                // -420, and colonists are turned off in both PlayerPrefs and the ES2 level file.
                UnitManager.LaunchpadX = -10;
                UnitManager.LaunchpadY = -10;
                Vector3 rootPos = other.transform.root.position;
                rootPos.x = -420;
                rootPos.z = -420;
                other.transform.root.position = rootPos;
                UnitManager.ColonistOriginX = -10;
                UnitManager.ColonistOriginZ = -10;
                PlayerPrefs.SetInt("allowColonists" + UnitManager.LevStr, 0);
                ES2.Save(0, "level" + UnitManager.LevStr + ".txt?tag=allowColonists" ) ;
                
            }
            
            
            // The cells were already cleared by the loop above, so the shared clearing step is
            // skipped.
            clearCells = 0;
          }
          else if(tempType == 18){
            x = 1;
            z = 1;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }else if(tempType == 19){
            x = 1;
            z = 2;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }else if(tempType == 20){
            x = 2;
            z = 2;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }else if(tempType == 21){
            x = 4;
            z = 4;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }else if(tempType == 24){
            x = 1;
            z = 1;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }else if(tempType == 29){
            x = 1;
            z = 1;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }else if(tempType == 30){
            x = 1;
            z = 1;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }else if(tempType == 31 || t == 31){
            x = 2;
            z = 2;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.transform.root.GetComponent<genericUnit>().Kill(t);
            clearCells = 1;
          }else if(tempType == 32 || tempType == 44){
            x = 2;
            z = 2;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.transform.root.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }else if(tempType == 33){
            x = 1;
            z = 2;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.GetComponent<genericUnit>().Kill(tempType);
            clearCells = 1;
          }else if(tempType == 34){
            x = 2;
            z = 2;
            
            holdingBox = 1;
            SetCarryingHeight(0.73f);
            other.transform.root.GetComponent<genericUnit>().Kill(t);
            clearCells = 1;
          }
          
          
          // Example: xRound 10 and x 2 give i from 8 to 11, and likewise for j, so a 4 by 4 block
          // is zeroed. Cells with index 0, 100 or beyond are skipped.
          if(clearCells == 1 && t != 37){ // allow new building of recyclers when in top position and testing remove position
            for (int i = xRound-x; i < xRound+x; i++) {
                for (int j = zRound-z; j < zRound+z; j++) {
                    if(i > 0 && i < 100 && j > 0 && j < 100){
                        levelGen.levelArr[i][j] = 0;
                    }
                }
            }
          }
            // Whatever was removed, the task ends and the x of the shared button hit point and of
            // targetPositionNext are zeroed.
            targetPositionNext.x = 0;
            task = 0;
            Vector3 resetPoint = UnitManager.currentButtonLoc.point;
            resetPoint.x = 0;
            UnitManager.currentButtonLoc.point = resetPoint;
        }else{
        
            // Outside a task-99 stop, lander pickups need no stop at all. Type 10 reads bld_lander
            // on the collider itself, and type 17 reads it from a child. Both return whether or
            // not a box was available.
            if(tempType == 10 && carrying.transform.position.y < 0 ){
                if(other.GetComponent<bld_lander>().GetBoxes() > 0){
                    other.GetComponent<bld_lander>().SubBox();
                    SetCarryingHeight(0.73f);
                    holdingBox = 1;
                    loop = 0;
                    targetPositionNext.x = 0;
                }
                return;
            }else if(tempType == 17 && carrying.transform.position.y < 0 ){
                if(other.GetComponentInChildren<bld_lander>().GetBoxes() > 0){
                    other.GetComponentInChildren<bld_lander>().SubBox();
                    SetCarryingHeight(0.73f);
                    holdingBox = 1;
                    loop = 0;
                    targetPositionNext.x = 0;
                }
                return;
            }
    }
    }

    /// <summary>
    /// The carried object is moved only vertically. Since callers read its y sign as the carrying
    /// flag, heights passed here should stay positive for holding and negative for empty.
    /// </summary>
    private void SetCarryingHeight(float height){
        Vector3 carryPos = carrying.transform.position;
        carryPos.y = height;
        carrying.transform.position = carryPos;
    }
}
