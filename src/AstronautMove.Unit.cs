/*
 * Drives one astronaut unit: it handles selection by mouse click, stopping and walking, gender,
 * and steering towards grid cells on the `levelGen.levelArr` map. It also saves and restores its
 * task state as one colon-separated string and runs a coroutine for automatic box delivery and
 * cleanup. Paths are requested by sending "NewPath" to the AstarAI component. `targetPosition`,
 * `task`, `loop` and the auto-target fields are shared between the save methods, the stop methods
 * and `CheckTask`. `GetSaveAction` and `SetSaveAction` must keep the same field order.
 */
using UnityEngine;
using System.Collections;

public partial class AstronautMove : genericUnit {

    /// <summary>
    /// Registers this astronaut as the current unit in UnitManager and plays a sound chosen by
    /// `gender`. It then moves the selection box onto the astronaut's x and z, keeping the box's
    /// own y, and scales the box to 0.14 on x and z.
    /// </summary>
    public override void OnMouseDown() {
        UnitManager.CurrentUnit = uNumber;
        UnitManager.uType = UnitManager.UnitType.Astronaut;
        cooldown = 6;
        GetComponent<soundManager>().playSound(gender);
        GUIHandlerMars.helperGUI = 0;
        // Position and scale are struct copies, so each axis is edited on a copy and written back
        // to the transform.
        Vector3 tempSelectPosition = sBox.transform.position;
        tempSelectPosition.x = this.transform.position.x;
        sBox.transform.position = tempSelectPosition;
        tempSelectPosition = sBox.transform.position;
        tempSelectPosition.z = this.transform.position.z;
        sBox.transform.position = tempSelectPosition;
        Vector3 tempSelectScale = sBox.transform.localScale;
        tempSelectScale.x = .14f;
        sBox.transform.localScale = tempSelectScale;
        tempSelectScale = sBox.transform.localScale;
        tempSelectScale.z = .14f;
        sBox.transform.localScale = tempSelectScale;
        GUIHandlerMars.selectedText = "ASTRONAUT\n" +
                                    "Deselect astronaut to automate \n" +
                                    "construction and repair";
    }

    /// <summary>
    /// Cancels the current job by clearing `task` and `loop`, then sets a short retreat target.
    /// </summary>
    public override void StopMove() {
        //Stop build and delivery and any other such task
        task = 0;
        loop = 0;
        targetPosition.y = myTransform.position.y;
        // A negative maxDistanceDelta makes MoveTowards step away from its target, one unit ahead.
        // At (5,0,5) facing +z, the result is (5,0,4.5), half a unit behind.
        targetPosition = Vector3.MoveTowards(myTransform.position, myTransform.position + myTransform.forward, -.5f); //Find target to walk to move back a little
    }

    public override void SetID(int id) {
        uNumber = id;
    }

    public override void SetGender() {
        // Random.Range with int arguments excludes the maximum, so this yields 0 or 1 with even
        // odds, giving gender 100 or 1.
        int tempGender = Random.Range(0, 2);
        if (tempGender == 0) gender = 100; else gender = 1;

        // On level 10, a unit with gender 1 loses its hair object.
        if (UnitManager.Lev == 10 && gender == 1) Destroy(hair.gameObject);
    }

    /// <summary>
    /// Used by `SetSaveAction` when the saved string holds only a gender.
    /// </summary>
    public override void SetSaveGender(int gen) {
        gender = gen;
    }

    public override int GetGender() {
        return gender;
    }


    public override void StopWalking() {
        // `CheckTask` treats `targetPositionNext.x` equal to 0 as "no next target", so clearing it
        // lets a hauling loop resume.
        targetPositionNext.x = 0;
        targetPosition = myTransform.position;
        task = 0;
    }

    public override object HasBox() {
        return holdingBox;
    }

    /// <summary>
    /// Builds a 24-field record. It holds gender at index 0, `targetPosition` at 1–3, `task` at 4
    /// and `loop` at 5. Then come the auto task at 6, build position at 7–9, rotation at 10 and
    /// scale X/Z at 11–12. Grid position, rotation and scale follow at 13–21, with `autoTargetBox`
    /// at 22 and `spawnDist` at 23.
    /// </summary>
    public override string GetSaveAction() {
        string gamestr;
        gamestr = gender.ToString()
                + ":" + targetPosition.x.ToString()
                + ":" + targetPosition.y.ToString()
                + ":" + targetPosition.z.ToString()
                + ":" + task.ToString()
                + ":" + loop.ToString();
        // Index 6 is written as 0 when there is no current auto-target object, so a reload does
        // not resume the build.
        if (autoTargetObjCurrent != null) gamestr = gamestr + ":" + autoTargetTask.ToString(); else gamestr = gamestr + ":0";
        gamestr = gamestr
                + ":" + finalBuildPosition.x.ToString()
                + ":" + finalBuildPosition.y.ToString()
                + ":" + finalBuildPosition.z.ToString()
                + ":" + finalBuildRotation.ToString()
                + ":" + finalBuildScaleX.ToString()
                + ":" + finalBuildScaleZ.ToString()
                + ":" + finalBuildGridPosition.x.ToString()
                + ":" + finalBuildGridPosition.y.ToString()
                + ":" + finalBuildGridPosition.z.ToString()
                + ":" + finalBuildGridRotation.x.ToString()
                + ":" + finalBuildGridRotation.y.ToString()
                + ":" + finalBuildGridRotation.z.ToString()
                + ":" + finalBuildGridScale.x.ToString()
                + ":" + finalBuildGridScale.y.ToString()
                + ":" + finalBuildGridScale.z.ToString()
                + ":" + autoTargetBox.ToString()
                + ":" + spawnDist.ToString();
        return gamestr;
    }

    /// <summary>
    /// A string longer than 5 characters is read as a full record. A shorter one, such as "100", is
    /// parsed as the gender alone.
    /// </summary>
    public override void SetSaveAction(string pI) {
        Vector3 tempGridPosition; Quaternion tempGridRotation; Vector3 tempGridAngles; Vector3 tempGridScale;
        Debug.Log(this.transform.root.position.x + " " + pI);
        if (pI.Length > 5) {
            // `":"[0]` is the char ':', so this splits on colons into the fields written by
            // `GetSaveAction`.
            var temp = pI.Split(":"[0]);
            gender = int.Parse(temp[0]);
            targetPosition.x = float.Parse(temp[1]);
            targetPosition.y = float.Parse(temp[2]);
            targetPosition.z = float.Parse(temp[3]);
            task = int.Parse(temp[4]);
            loop = int.Parse(temp[5]);

            // Restarts pathing to the saved target at the astronaut's current height.
            GetComponent("AstarAI").SendMessage("NewPath", new Vector3(targetPosition.x, this.transform.position.y, targetPosition.z));


            // This block reads up to index 21, so it needs at least 22 fields. A record from
            // `GetSaveAction` has 24.
            if (temp.Length > 10) { //Save 1
                autoTargetTask = int.Parse(temp[6]);
                finalBuildPosition.x = float.Parse(temp[7]);
                finalBuildPosition.y = float.Parse(temp[8]);
                finalBuildPosition.z = float.Parse(temp[9]);
                finalBuildRotation = int.Parse(temp[10]);
                // `buildRotation` is given the same saved rotation as `finalBuildRotation`.
                buildRotation = int.Parse(temp[10]);
                finalBuildScaleX = int.Parse(temp[11]);
                finalBuildScaleZ = int.Parse(temp[12]);
                tempGridPosition = gridsize.transform.position;
                tempGridPosition.x = float.Parse(temp[13]);
                gridsize.transform.position = tempGridPosition;
                tempGridPosition = gridsize.transform.position;
                tempGridPosition.y = float.Parse(temp[14]);
                gridsize.transform.position = tempGridPosition;
                tempGridPosition = gridsize.transform.position;
                tempGridPosition.z = float.Parse(temp[15]);
                gridsize.transform.position = tempGridPosition;
                tempGridRotation = gridsize.transform.rotation;
                tempGridAngles = tempGridRotation.eulerAngles;
                tempGridAngles.x = float.Parse(temp[16]);
                tempGridRotation.eulerAngles = tempGridAngles;
                gridsize.transform.rotation = tempGridRotation;
                tempGridRotation = gridsize.transform.rotation;
                tempGridAngles = tempGridRotation.eulerAngles;
                tempGridAngles.y = float.Parse(temp[17]);
                tempGridRotation.eulerAngles = tempGridAngles;
                gridsize.transform.rotation = tempGridRotation;

                tempGridRotation = gridsize.transform.rotation;
                tempGridAngles = tempGridRotation.eulerAngles;
                tempGridAngles.z = float.Parse(temp[18]);
                tempGridRotation.eulerAngles = tempGridAngles;
                gridsize.transform.rotation = tempGridRotation;

                tempGridScale = gridsize.transform.localScale;
                tempGridScale.x = float.Parse(temp[19]);
                gridsize.transform.localScale = tempGridScale;
                tempGridScale = gridsize.transform.localScale;
                tempGridScale.y = float.Parse(temp[20]);
                gridsize.transform.localScale = tempGridScale;
                tempGridScale = gridsize.transform.localScale;
                tempGridScale.z = float.Parse(temp[21]);
                gridsize.transform.localScale = tempGridScale;

                // Only the full 24-field layout carries `autoTargetBox` and `spawnDist`.
                if (temp.Length > 23) { //Save 2
                    autoTargetBox = int.Parse(temp[22]);
                    spawnDist = float.Parse(temp[23]);
                }
                // `autoTargetX` and `autoTargetY` are the half-extents `CheckTask` uses when
                // clearing the object's footprint from the grid.
                autoTargetX = finalBuildScaleX;
                autoTargetY = finalBuildScaleZ; // backwards because t autocopy grid 
                // Walks back towards the saved build position only when a build task was saved.
                if (autoTargetTask > 0) SetTargetPositionNext(finalBuildPosition);

                // Once the saved grid values have been applied, `gridsize` is returned to scale
                // (1,1,0.1), position (-33,1,1) and zero rotation.
                gridsize.transform.localScale = new Vector3(1, 1, .1f); gridsize.transform.position = new Vector3(-33, 1, 1);
                tempGridAngles = new Vector3(0, 0, 0); tempGridRotation = gridsize.transform.rotation; tempGridRotation.eulerAngles = tempGridAngles;
                gridsize.transform.rotation = tempGridRotation;


            }



        } else SetSaveGender(int.Parse(pI));

    }

    /// <summary>
    /// Maps a build type to its grid footprint {x, z}. Type 1 gives 2×3, 2 gives 2×2, 3 gives 4×4,
    /// and type 12 and every other type give 1×1.
    /// </summary>
    public override int[] GetScale(int typ) {
        int tempXgrid = 0;
        int tempZgrid = 0;
        if (typ == 1) {
            tempXgrid = 2;
            tempZgrid = 3;
        } else if (typ == 2) {
            tempXgrid = 2;
            tempZgrid = 2;
        } else if (typ == 3) {
            tempXgrid = 4;
            tempZgrid = 4;
        } else if (typ == 12) {
            tempXgrid = 1;
            tempZgrid = 1;
        } else {
            tempXgrid = 1;
            tempZgrid = 1;
        }
        int[] arr = new int[2]{ tempXgrid, tempZgrid };
        return arr;
    }
    /// <summary>
    /// Picks where to path for a clicked point, based on the grid value under it. A value of 0
    /// means an empty cell and sends the target unchanged.
    /// </summary>
    public override void GetNewPath(Vector3 target) {
        var cell = levelGen.levelArr[(int)target.x][(int)target.z];
        Vector3 center = new Vector3();

        // Ground found at height 0.2 but not at 0 means the point is on raised ground, and no path
        // is requested.
        if (Physics.CheckSphere(new Vector3(target.x, .2f, target.z), .1f, groundLayer) && !Physics.CheckSphere(new Vector3(target.x, 0f, target.z), .1f, groundLayer)) return;
        if (cell != 0) {
            // Targets within 3 units of the launchpad are moved to a point one unit off it on each
            // axis. With the launchpad at (50,50) and the astronaut at (40,60), the target becomes
            // (51,49).
            if (Vector3.Distance(target, new Vector3(UnitManager.LaunchpadX, 0, UnitManager.LaunchpadY)) < 3) {
                if (UnitManager.LaunchpadX >= myTransform.position.x) target.x = UnitManager.LaunchpadX + 1f; else target.x = UnitManager.LaunchpadX - 1;
                if (UnitManager.LaunchpadY >= myTransform.position.z) target.z = UnitManager.LaunchpadY + 1f; else target.z = UnitManager.LaunchpadY - 1;
                GetComponent("AstarAI").SendMessage("NewPath", target);
                return;
            }
            // Cells 10 and 21 are pathed to directly. Cell 17 ends the search without any path.
            if (cell == 10 || cell == 17 || cell == 21) {
                if (cell != 17) GetComponent("AstarAI").SendMessage("NewPath", target);
                return;
            }
            if (cell == 14) {
                // This reads `contacts[0]` without a length check, so a collider is expected
                // within 0.3 of the target.
                var contacts = Physics.OverlapSphere(new Vector3(target.x, .5f, target.z), .3f);
                if (contacts[0].transform.root.name == "greenhouse_small(Clone)") {
                    // For the small greenhouse, the goal is its centre plus half the
                    // door-to-centre vector, which is on the side opposite the door.
                    var moveVector = (contacts[0].transform.root.position - contacts[0].transform.root.Find("door").transform.position) * .5f;
                    GetComponent("AstarAI").SendMessage("NewPath", (contacts[0].transform.root.position + moveVector));
                } else { GetComponent("AstarAI").SendMessage("NewPath", target); }
                return;
            }

            // For any other occupied cell, the target snaps to the bounds centre of the hit unit.
            // The cell value is passed to NewPath. If no collider is found, nothing is requested.
            var contacts2 = Physics.OverlapSphere(new Vector3(target.x, .5f, target.z), .3f);
            if (contacts2.Length > 0) {
                center = contacts2[0].transform.root.GetComponent<genericUnit>().GetBounds();
                target.x = center.x;
                target.z = center.z;
                GetComponent<AstarAI>().NewPath(target, cell);
                return;
            }
        } else { GetComponent("AstarAI").SendMessage("NewPath", target);}
    }

    /// <summary>
    /// Truncates the astronaut's position to a grid cell. It then tries the eight neighbours in a
    /// fixed order: (-1,-1), (-1,0), (-1,+1), (0,+1), (0,-1), (+1,-1), (+1,0), (+1,+1). The first
    /// neighbour whose value is 0 becomes the target, 0.1 past the cell's corner. At (12.7, y, 8.3)
    /// with [11][7] empty, the target is (11.9, y, 7.9). If no neighbour is free, nothing changes.
    /// Indexing one cell either side needs the astronaut to be at least one cell inside the grid.
    /// </summary>
    public override void FindFreeSpot() {
        var tempXgrid = (int)myTransform.position.x;
        var tempYgrid = (int)myTransform.position.z;

        if (levelGen.levelArr[tempXgrid - 1][tempYgrid - 1] == 0) {
            GetComponent("AstarAI").SendMessage("NewPath", new Vector3(tempXgrid - .1f, myTransform.position.y, tempYgrid - .1f));
            targetPosition = new Vector3(tempXgrid - .1f, myTransform.position.y, tempYgrid - .1f);
        } else if (levelGen.levelArr[tempXgrid - 1][tempYgrid] == 0) {
            GetComponent("AstarAI").SendMessage("NewPath", new Vector3(tempXgrid - .1f, myTransform.position.y, tempYgrid + .0f));
            targetPosition = new Vector3(tempXgrid - .1f, myTransform.position.y, tempYgrid + .0f);
        } else if (levelGen.levelArr[tempXgrid - 1][tempYgrid + 1] == 0) {
            GetComponent("AstarAI").SendMessage("NewPath", new Vector3(tempXgrid - .1f, myTransform.position.y, tempYgrid + .1f));
            targetPosition = new Vector3(tempXgrid - .1f, myTransform.position.y, tempYgrid + .1f);
        } else if (levelGen.levelArr[tempXgrid][tempYgrid + 1] == 0) {
            GetComponent("AstarAI").SendMessage("NewPath", new Vector3(tempXgrid - .0f, myTransform.position.y, tempYgrid + .1f));
            targetPosition = new Vector3(tempXgrid - .0f, myTransform.position.y, tempYgrid + .1f);
        } else if (levelGen.levelArr[tempXgrid][tempYgrid - 1] == 0) {
            GetComponent("AstarAI").SendMessage("NewPath", new Vector3(tempXgrid - .0f, myTransform.position.y, tempYgrid - .1f));
            targetPosition = new Vector3(tempXgrid - .0f, myTransform.position.y, tempYgrid - .1f);
        } else if (levelGen.levelArr[tempXgrid + 1][tempYgrid - 1] == 0) {
            GetComponent("AstarAI").SendMessage("NewPath", new Vector3(tempXgrid + .1f, myTransform.position.y, tempYgrid - .1f));
            targetPosition = new Vector3(tempXgrid + .1f, myTransform.position.y, tempYgrid - .1f);
        } else if (levelGen.levelArr[tempXgrid + 1][tempYgrid] == 0) {
            GetComponent("AstarAI").SendMessage("NewPath", new Vector3(tempXgrid + .1f, myTransform.position.y, tempYgrid - .0f));
            targetPosition = new Vector3(tempXgrid + .1f, myTransform.position.y, tempYgrid - .0f);
        } else if (levelGen.levelArr[tempXgrid + 1][tempYgrid + 1] == 0) {
            GetComponent("AstarAI").SendMessage("NewPath", new Vector3(tempXgrid + .1f, myTransform.position.y, tempYgrid + .1f));
            targetPosition = new Vector3(tempXgrid + .1f, myTransform.position.y, tempYgrid + .1f);
        }
    }

    /// <summary>
    /// Coroutine that wakes every 2 seconds, without end, to advance automatic work.
    /// </summary>
    public override IEnumerator CheckTask() {
        int typ = 0;
        while (true) {
            yield return new WaitForSeconds(2);
            // Resumes hauling when looping is on, no next target is set and a pickup point `ptA`
            // exists.
            if (Equals(loop, 1) && targetPositionNext.x == 0 && !Equals(ptA, Vector3.zero)) Haul();
            // A nonzero x or z in `autoTarget` means a delivery destination has been assigned.
            if (autoTarget.x != 0 || autoTarget.z != 0) {//auto delievery to - outsider function
                if (Equals(holdingBox, 1)) {
                    // Redirects only when the current target is more than 0.5 from the
                    // destination, so the same path is not re-sent every tick.
                    if (Vector3.Distance(targetPosition, autoTarget) > .5f) {
                        targetPositionNext = autoTarget;
                        targetPosition = autoTarget;
                        buildPosition = autoTarget;
                        // Clears the current UnitManager button and its point's x, so the button
                        // does not act on this order.
                        Vector3 tempButtonPoint = UnitManager.currentButtonLoc.point; tempButtonPoint.x = 0; UnitManager.currentButtonLoc.point = tempButtonPoint;
                        UnitManager.currentButton = 0;
                        // Zeroing `dir.y` keeps the facing rotation to the vertical axis only.
                        var dir = targetPosition - transform.position; dir.y = 0; rotationDir = Quaternion.LookRotation(dir);
                        AstroAni.Play("astronautWalk");
                        GetComponent("AstarAI").SendMessage("NewPath", new Vector3(targetPosition.x, this.transform.position.y, targetPosition.z));
                    }
                } else if (autoTargetBox == 0) {
                    // `FindBox` reports "none" as zero x and z. Its y carries the type, which is
                    // handed to NewPath and then replaced by the astronaut's height.
                    var boxTarget = FindBox();
                    if (boxTarget.x != 0 || boxTarget.z != 0) {
                        typ = (int)boxTarget.y;
                        boxTarget.y = transform.position.y;
                        // Setting `autoTargetBox` to 1 stops later ticks from searching for
                        // another box while this one is being fetched.
                        autoTargetBox = 1;
                        targetPositionNext = boxTarget;
                        targetPosition = boxTarget;
                        buildPosition = boxTarget;
                        Vector3 tempButtonPoint = UnitManager.currentButtonLoc.point; tempButtonPoint.x = 0; UnitManager.currentButtonLoc.point = tempButtonPoint;
                        UnitManager.currentButton = 0;
                        var dir = targetPosition - transform.position; dir.y = 0; rotationDir = Quaternion.LookRotation(dir);
                        AstroAni.Play("astronautWalk");
                        GetComponent<AstarAI>().NewPath(new Vector3(targetPosition.x, this.transform.position.y, targetPosition.z), typ);
                    } else {
                        // With no box left, the finished auto-target object is removed from the
                        // grid and the scene.
                        if (autoTargetObjCurrent != null && autoTargetTask != 0) {
                            // Clears cells from centre minus half-extent up to, but not including,
                            // centre plus half-extent, skipping coordinates at or beyond 0 and
                            // 100. An object at (20,y,30) with extents 2 and 3 clears x 18–21 and
                            // z 27–32, which is 4×6 cells.
                            for (var a = autoTargetObjCurrent.transform.position.x - autoTargetX; a < autoTargetObjCurrent.transform.position.x + autoTargetX; a++) {
                                for (var c = autoTargetObjCurrent.transform.position.z - autoTargetY; c < autoTargetObjCurrent.transform.position.z + autoTargetY; c++) {
                                    if (a <= 0 || a >= 100 || c <= 0 || c >= 100) { } else levelGen.levelArr[(int)a][(int)c] = 0;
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
