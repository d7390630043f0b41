/*
 * Moves an astronaut each physics step and, when a build order is pending, turns the box it
 * carries into a structure at the build site. Within SnapTo of targetPosition it stops, and it may
 * take over the queued targetPositionNext. Otherwise it walks toward targetPosition or toward the
 * next point from its A* helper, moving through the Rigidbody. On reaching the marker with a box,
 * it reads the task code from the marker and spawns the matching object at finalBuildPosition. The
 * new object is registered in levelGen.levelUnits under a fresh UnitManager.numRovers id and its
 * code is stamped into levelGen.levelArr over the marker's footprint. Finally it clears the
 * astronaut's auto-target fields and its UnitManager.astroTaskArr slot, and rescans the A* graph
 * near the site.
 */
using UnityEngine;

public partial class AstronautMove : genericUnit
{
    /// <summary>
    /// Unity calls this once per fixed physics step, where Time.deltaTime returns the fixed step
    /// length, so speed is in units per second of simulated time. The two halves are exclusive.
    /// Near targetPosition the astronaut only stops and may adopt the queued point. Otherwise it
    /// moves one step and, if a build is queued, checks whether it has arrived at the build site.
    /// </summary>
    public virtual void FixedUpdate()
    {
        // Full 3D distance. Example: with SnapTo 0.1, an astronaut at (5,0,5) and a target at
        // (5,0,5.08) are 0.08 apart, so this branch runs.
        if (Vector3.Distance(myTransform.position, targetPosition) < SnapTo)
        {
            // Pinning the target to the current position makes the distance zero, so while SnapTo
            // is positive this branch keeps running on later steps and the astronaut stays put
            // instead of heading back to the old point.
            targetPosition = myTransform.position;
            AstroAni.Stop();
            // Only the value 10001 is cleared on arrival; it also sets cooldown to 6. Any other
            // autoTargetTask value is left as it was.
            if (autoTargetTask == 10001)
            {
                autoTargetTask = 0;
                cooldown = 6;
            }
            // The code treats targetPositionNext.x above zero as the flag for a queued
            // destination, so a point whose x is zero or negative counts as no point.
            if (targetPositionNext.x > 0)
            {
                // Adopting the queued point makes the distance check fail on the next step, so
                // movement resumes in the else branch. targetPositionNext itself stays set, and
                // that is what lets the build-site check further down run.
                targetPosition = targetPositionNext;
                Vector3 relativePos = targetPosition - transform.position;
                // Zeroing y keeps LookRotation to a turn about the vertical axis, so a target
                // above or below the astronaut does not tilt the facing.
                relativePos.y = 0;
                // This only stores the wanted facing; no rotation is applied to the body in this
                // branch.
                rotationDir = Quaternion.LookRotation(relativePos);
                AstroAni.Play("astronautWalk");
            }
        }
        else
        {
            // The waypoint is fetched on every moving step, even when the close-range branch below
            // steers at targetPosition instead.
            Vector3 finalTargetPos = new Vector3();
            finalTargetPos = astarAI.GetNextPt();
            // Horizontal distance only. Once the astronaut is within 0.5 of targetPosition in x
            // and z, it heads straight for targetPosition instead of the path waypoint. Example:
            // at (3,0,3) with the target at (3.3,0,3.2) the distance is about 0.36, so this branch
            // runs.
            if (Vector2.Distance(new Vector2(myTransform.position.x, myTransform.position.z), new Vector2(targetPosition.x, targetPosition.z)) <
                0.5f)
            {
                // The target's x and z are taken at height 0, but the full position is subtracted.
                // So relativePos.y equals minus the astronaut's height, and LookRotation can pick
                // up some pitch.
                Vector3 relativePos = new Vector3(targetPosition.x, 0, targetPosition.z) - transform.position;
                rotationDir = Quaternion.LookRotation(relativePos);
                // Zeroing the quaternion's x and z parts leaves only its y and w parts, which
                // keeps the turn about the vertical axis and drops the pitch picked up above.
                rotationDir.x = 0;
                rotationDir.z = 0;

                // MoveTowards never overshoots. With speed 2 and a fixed step of 0.02, the
                // astronaut moves at most 0.04 units per step and lands exactly on the target once
                // it is closer than that.
                myRigid.MovePosition(Vector3.MoveTowards(myTransform.position, targetPosition, Time.deltaTime * speed));
                // The slerp fraction is eight times the step distance, 0.32 with the numbers
                // above, so each step closes about a third of the remaining angle.
                myRigid.MoveRotation(Quaternion.Slerp(myTransform.rotation, rotationDir, Time.deltaTime * speed * 8));
            }
            else
            {
                // The code treats a waypoint whose x is exactly 0 as no waypoint: the astronaut
                // does not move and the walk animation stops.
                if (finalTargetPos.x != 0)
                {
                    Vector3 relativePos = new Vector3(finalTargetPos.x, 0, finalTargetPos.z) - transform.position;
                    // LookRotation is skipped for a zero vector. That happens only when the
                    // astronaut stands exactly at the waypoint's x and z at height 0. Position
                    // still advances in that case.
                    if (relativePos != Vector3.zero)
                    {
                        rotationDir = Quaternion.LookRotation(relativePos);
                        rotationDir.x = 0;
                        rotationDir.z = 0;
                        myRigid.MoveRotation(Quaternion.Slerp(myTransform.rotation, rotationDir, Time.deltaTime * speed * 8));
                    }
                    // Movement heads for the waypoint's full position, including its y, while the
                    // facing uses only x and z.
                    myRigid.MovePosition(Vector3.MoveTowards(myTransform.position, finalTargetPos, Time.deltaTime * speed));
                    AstroAni.Play("astronautWalk");
                }
                else AstroAni.Stop();
            }
            // Only the selected unit carries the selection marker sBox along. The marker follows
            // the astronaut's x and z and is kept at height 0.1.
            if (UnitManager.CurrentUnit == uNumber)
            {
                sBox.transform.position = transform.position;
                sBox.transform.position = new Vector3(sBox.transform.position.x, 0.1f, sBox.transform.position.z);
            }
            // A build order counts as pending while targetPositionNext.x is above zero. Once a
            // task above zero has been handled below, that x is set to 0, so the site is processed
            // only once.
            if (targetPositionNext.x > 0)
            {
                // Building needs both conditions: the astronaut is within spawnDist of autoTarget,
                // measured in 3D, and holdingBox is nonzero. An astronaut that arrives without a
                // box keeps moving, and this test repeats on every step.
                if (Vector3.Distance(myTransform.position, autoTarget) < spawnDist && holdingBox != 0)
                {
                    // The marker's autoTargetClick supplies the task code. If autoTargetObjCurrent
                    // is null, task keeps whatever value it held before.
                    if (autoTargetObjCurrent != null) task = autoTargetObjCurrent.transform.GetComponentInChildren<autoTargetClick>().GetTask();
                    // targetPosition is set to buildPosition before the chain, so each branch's
                    // back-off step is measured from the build site.
                    targetPosition = buildPosition;
                    // Every branch that matches sets cost above zero, and a nonzero cost triggers
                    // the graph rescan at the end. A task with no branch leaves cost at 0 and
                    // spawns nothing.
                    var cost = 0;
                    // Each branch follows the same order: raise UnitManager.numRovers, instantiate
                    // at finalBuildPosition, store the object in levelGen.levelUnits at the new
                    // count, and pass that count to SetID. If the increment came after
                    // registration, the new object would reuse the previous unit's id and slot.
                    if (task == 12)
                    {
                        // Task 12 spawns a pallet instead of a construction site. It keeps task at
                        // 12, so 12 is also the value stamped into levelArr.
                        UnitManager.numRovers += 1;
                        var rover = Instantiate(bPallet, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = rover;
                        rover.GetComponent<bld_pallete>().SetID(UnitManager.numRovers);
                        rover.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        // The carried box counts as visible while its y is above 0. When it is,
                        // the pallet receives it through AddBox and the box is parked at y -10, so
                        // this test fails on later checks. An invisible box leaves holdingBox
                        // unchanged.
                        if (carrying.transform.position.y > 0)
                        {
                            rover.GetComponent<bld_pallete>().AddBox();
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                        }
                        // Zeroing autoTarget, autoTargetBox and autoTargetTask, together with this
                        // astronaut's slot in UnitManager.astroTaskArr, clears the order on both
                        // the astronaut and the shared task array.
                        autoTarget = new Vector3(0,0, 0);
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        autoTargetBox = 0;
                        autoTargetTask = 0;
                        cost = 1;
                        // A negative step makes MoveTowards move away from the target. From
                        // (10,0,10) with a build site at (12,0,10) it gives (9.5,0,10). If the
                        // astronaut stands exactly on the target, the result is the target itself.
                        // The same point is requested as a new A* path and stored as
                        // targetPosition, so the two agree.
                        GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                        targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                    }
                    else if (task == 13)
                    {
                        // Task 13 places a Construction2x2 site. In this branch and every other
                        // construction branch, the first field of the SetSave string equals the
                        // task code and the second equals the cost set in the branch.
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("13:3:1:0");
                        // The construction site receives buildRotation through SetRotation. The
                        // hall and farm branches set eulerAngles themselves instead.
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 13;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        cost = 3;
                        // In the construction branches, the box is hidden and the astronaut backs
                        // off only when the box was visible. Otherwise holdingBox stays nonzero
                        // and targetPosition stays at buildPosition.
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 8)
                    {
                        // Task 8 uses Construction1x1 with cost 2.
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction1x1, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("8:2:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        // The footprint stamp below uses this rewritten value, so cells in
                        // levelArr receive 18, not 8.
                        task = 18;
                        cost = 2;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 14)
                    {
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction1x2, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("14:3:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        // Likewise, task 14 ends up stamped as 19.
                        task = 19;
                        cost = 3;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 15)
                    {
                        // Task 15 spawns a hall prefab rather than a construction site. The box is
                        // hidden unconditionally, without the visibility test the construction
                        // branches use.
                        UnitManager.numRovers += 1;
                        // This y is set before the back-off step below, so it feeds into the
                        // direction of the half-unit move away from the site.
                        targetPosition.y = -0.03727102f;
                        GameObject rover;
                        // On level 10 the road variant of the hall is used. Its colliders' bounds
                        // are merged, starting from the first collider found and growing with
                        // Encapsulate, and the A* graph is rescanned over that single box.
                        if (UnitManager.Lev != 10) rover = Instantiate(bHall1, finalBuildPosition, Quaternion.identity);
                        else
                        {
                            rover = Instantiate(bHall1Road, finalBuildPosition, Quaternion.identity);
                            var b = rover.GetComponentInChildren<Collider>().bounds;
                            var cols = rover.GetComponentsInChildren<Collider>();
                            foreach (Collider c in cols)
                                b.Encapsulate(c.bounds);
                            AstarPath.active.UpdateGraphs(b);
                        }
                        // Sound 1004 plays for the placements of tasks 15, 16 and 33 only.
                        Camera.main.GetComponent<soundManager>().playSound(1004);
                        levelGen.levelUnits[UnitManager.numRovers] = rover;
                        rover.GetComponent<bld_habitat2>().SetID(UnitManager.numRovers);
                        // Halls take a fixed save string plus the task code as a separate
                        // argument, whereas construction sites carry the code inside the string.
                        rover.GetComponent<bld_hall>().SetSave("2:2:2:2:0", 15);
                        carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                        holdingBox = 0;
                        autoTarget = new Vector3(0, 0, 0);
                        autoTargetBox = 0;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        rover.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        cost = 4;
                        // Build rotations 1 and 3 leave the hall at yaw 0. The values 0 and 2, and
                        // any other value, turn it to 270 degrees. The farm branch pairs the
                        // values the other way round.
                        if (finalBuildRotation == 1 || finalBuildRotation == 3)
                        {
                            rover.transform.eulerAngles = new Vector3(
                                rover.transform.eulerAngles.x,
                                0,
                                rover.transform.eulerAngles.z);
                        }
                        else
                        {
                            rover.transform.eulerAngles = new Vector3(
                                rover.transform.eulerAngles.x,
                                270,
                                rover.transform.eulerAngles.z);
                        }
                        GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                        targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                    }
                    else if (task == 16)
                    {
                        // Task 16 repeats the task 15 steps with the bHall2 prefabs and is stamped
                        // as 16.
                        targetPosition.y = -0.02549696f;
                        UnitManager.numRovers += 1;
                        GameObject rover;
                        if (UnitManager.Lev != 10) rover = Instantiate(bHall2, finalBuildPosition, Quaternion.identity);
                        else
                        {
                            rover = Instantiate(bHall2Road, finalBuildPosition, Quaternion.identity);
                            var b = rover.GetComponentInChildren<Collider>().bounds;
                            var cols = rover.GetComponentsInChildren<Collider>();
                            foreach (Collider c in cols)
                                b.Encapsulate(c.bounds);
                            AstarPath.active.UpdateGraphs(b);
                        }
                        Camera.main.GetComponent<soundManager>().playSound(1004);
                        levelGen.levelUnits[UnitManager.numRovers] = rover;
                        rover.GetComponent<bld_habitat2>().SetID(UnitManager.numRovers);
                        rover.GetComponent<bld_hall>().SetSave("2:2:2:2:0", 16);
                        rover.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                        holdingBox = 0;
                        autoTarget = new Vector3(0, 0, 0);
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        autoTargetBox = 0;
                        autoTargetTask = 0;
                        cost = 4;
                        GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                        targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                    }
                    else if (task == 17)
                    {
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction4x4, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("17:6:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        // Task 17 builds on Construction4x4 and is stamped as 21, not 17.
                        task = 21;
                        cost = 6;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 22)
                    {
                        // From task 22 on, each construction branch keeps its own code, so
                        // levelArr receives the task number itself. These branches differ in
                        // prefab, save string and cost.
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("22:2:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 22;
                        cost = 2;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 24)
                    {
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction1x1, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("24:2:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 24;
                        cost = 2;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 25)
                    {
                        // Task 25 shares the 2x2 prefab and cost 2 with task 22. Only the code in
                        // the save string and the stamped value tell them apart.
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("25:2:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 25;
                        cost = 2;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 29)
                    {
                        // Tasks 29 and 30 both use Construction1x1, with costs 5 and 6.
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction1x1, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("29:5:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 29;
                        cost = 5;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 30)
                    {
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction1x1, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("30:6:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 30;
                        cost = 6;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x, -10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 31)
                    {
                        // Tasks 31 and 32 are the same apart from their code: both are 2x2 sites
                        // with cost 5.
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("31:5:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 31;
                        cost = 5;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 32)
                    {
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("32:5:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 32;
                        cost = 5;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 33)
                    {
                        // Task 33 clones the scene object found by the name farmParent instead of
                        // a prefab field. GameObject.Find returns only active objects, so the
                        // clone needs that object active at this moment.
                        UnitManager.numRovers += 1;
                        // The target's y is set to 0 before the back-off step.
                        targetPosition.y = 0;
                        var farm = Instantiate(GameObject.Find("farmParent"), finalBuildPosition,Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = farm;
                        farm.GetComponent<bld_habitat2>().SetID(UnitManager.numRovers);
                        farm.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        // SetupFarm runs on the first bld_farm found on the clone or its children.
                        farm.GetComponentInChildren<bld_farm>().SetupFarm();
                        carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                        holdingBox = 0;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        task = 33;
                        cost = 6;
                        autoTarget = new Vector3(0, 0, 0);
                        autoTargetBox = 0;

                        // Rotations 0 and 2 leave the farm at yaw 0; any other value gives 270.
                        if (finalBuildRotation == 2 || finalBuildRotation == 0)
                        {
                            farm.transform.eulerAngles = new Vector3(
                                farm.transform.eulerAngles.x,
                                0,
                                farm.transform.eulerAngles.z);
                        }
                        else
                        {
                            farm.transform.eulerAngles = new Vector3(
                                farm.transform.eulerAngles.x,
                                270,
                                farm.transform.eulerAngles.z);
                        }
                        Camera.main.GetComponent<soundManager>().playSound(1004);
                        GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                        targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);

                    }
                    else if (task == 34)
                    {
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("34:4:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        task = 34;
                        cost = 4;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x, -10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 35)
                    {
                        // Task 35 has the highest cost in the chain, 20, on a 4x4 site. This
                        // method reads cost only as a zero or nonzero flag.
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction4x4, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("35:20:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        task = 35;
                        cost = 20;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x, -10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 37)
                    {
                        // Task 37 is the one code that the footprint stamp below treats specially.
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction1x1, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("37:2:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 37;
                        cost = 2;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 38)
                    {
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction1x1, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("38:3:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 38;
                        cost = 3;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 39)
                    {
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("39:3:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 39;
                        cost = 3;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 45)
                    {
                        // Task 45 uses bHallAirlock. On level 10 it takes bHall2Road instead and,
                        // unlike tasks 15 and 16, does no graph rescan and plays no sound there.
                        targetPosition.y = -0.02549696f;
                        UnitManager.numRovers += 1;
                        GameObject rover;
                        if (UnitManager.Lev != 10) rover = Instantiate(bHallAirlock, finalBuildPosition, Quaternion.identity);
                        else  rover = Instantiate(bHall2Road, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = rover;
                        rover.GetComponent<bld_habitat2>().SetID(UnitManager.numRovers);
                        rover.GetComponent<bld_hall>().SetSave("2:2:2:2:0", 45);
                        rover.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        carrying.transform.position = new Vector3(carrying.transform.position.x, -10, carrying.transform.position.z);
                        holdingBox = 0;
                        autoTargetTask = 0;
                        autoTarget = new Vector3(0, 0, 0);
                        autoTargetBox = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        cost = 6;
                        if (finalBuildRotation == 1 || finalBuildRotation == 3)
                        {
                            rover.transform.eulerAngles = new Vector3(
                                rover.transform.eulerAngles.x,
                                0,
                                rover.transform.eulerAngles.z);
                        }
                        else
                        {
                            rover.transform.eulerAngles = new Vector3(
                                rover.transform.eulerAngles.x,
                                270,
                                rover.transform.eulerAngles.z);
                        }
                        GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                        targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                    }
                    else if (task == 42)
                    {
                        // Task 42 is the third 4x4 site, alongside tasks 17 and 35.
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction4x4, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("42:5:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        task = 42;
                        cost = 5;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x, -10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 43)
                    {
                        // Tasks 43 and 44 end the chain. A code with no branch spawns nothing, but
                        // if it is above zero it still reaches the footprint stamp and cleanup
                        // below.
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("43:4:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 43;
                        cost = 4;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    else if (task == 44)
                    {
                        UnitManager.numRovers += 1;
                        var hab = Instantiate(Construction2x2, finalBuildPosition, Quaternion.identity);
                        levelGen.levelUnits[UnitManager.numRovers] = hab;
                        hab.GetComponent<construction>().SetID(UnitManager.numRovers);
                        hab.GetComponent<construction>().SetSave("44:6:1:0");
                        hab.GetComponent<construction>().SetRotation(buildRotation);
                        hab.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                        task = 44;
                        cost = 6;
                        autoTargetTask = 0;
                        UnitManager.astroTaskArr[thisAstronaut] = 0;
                        if (carrying.transform.position.y > 0)
                        {
                            carrying.transform.position = new Vector3(carrying.transform.position.x,-10, carrying.transform.position.z);
                            holdingBox = 0;
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            GetComponent<AstarAI>().NewPath(Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f));
                            targetPosition = Vector3.MoveTowards(myTransform.position, targetPosition, -0.5f);
                        }
                    }
                    // Runs for every task above zero, whether or not a branch matched. The
                    // marker's footprint is written into levelGen.levelArr, the marker is removed,
                    // and targetPositionNext.x is zeroed so the pending-build check fails from the
                    // next step on.
                    if (task > 0)
                    {
                        if (autoTargetObjCurrent != null)
                        {
                            // The loop covers the half-open range from centre minus autoTargetX to
                            // centre plus autoTargetX in steps of 1, and the cell index is the
                            // truncated float. Example: centre 10.5 with autoTargetX 1 visits 9.5
                            // and 10.5, which are cells 9 and 10. Centre 10 with autoTargetX 1.5
                            // visits 8.5, 9.5 and 10.5, which are cells 8, 9 and 10.
                            for (float x = autoTargetObjCurrent.transform.position.x - autoTargetX; x < autoTargetObjCurrent.transform.position.x + autoTargetX; x += 1)
                            {
                                // The inner loop walks world z but names it y, matching the second
                                // index of levelArr.
                                for (float y = autoTargetObjCurrent.transform.position.z - autoTargetY; y < autoTargetObjCurrent.transform.position.z + autoTargetY; y += 1)
                                {
                                    // The test is on the float position, before truncation. So 0.5
                                    // passes and writes cell 0, and 99.5 passes and writes cell
                                    // 99, while exactly 0, and 100 or more, are skipped.
                                    if (x > 0 && x < 100 && y > 0 && y < 100)
                                    {
                                        if (task == 37)
                                        {
                                            // For task 37, cells that already hold 22 keep that
                                            // value; every other cell in the footprint gets 37.
                                            if (levelGen.levelArr[(int) x][(int) y] != 22)
                                            {
                                                levelGen.levelArr[(int) x][(int) y] = task;
                                            }
                                        }
                                        else levelGen.levelArr[(int) x][(int) y] = task;
                                    }
                                }
                            }
                            // Destroying the root removes the whole marker hierarchy. The fields
                            // below are cleared here too, which covers construction branches that
                            // left them set because the box was not visible.
                            Destroy(autoTargetObjCurrent.transform.root.gameObject);
                            autoTarget = new Vector3(0, 0, 0);
                            autoTargetBox = 0;
                            autoTargetTask = 0;
                            UnitManager.astroTaskArr[thisAstronaut] = 0;
                        }
                        // task is reset even when there was no marker. Without this, a later
                        // arrival with no marker would reuse the stale code.
                        task = 0;
                        targetPositionNext.x = 0;
                    }
                    // Colliders on gndLayer within radius 2 of targetPosition, taken at height
                    // 1.2, each have their bounds rescanned in the A* graph. targetPosition is the
                    // backed-off point when the branch moved the astronaut, and buildPosition
                    // otherwise.
                    if (cost != 0)
                    {
                        var nearColliders = Physics.OverlapSphere(new Vector3(targetPosition.x, 1.2f, targetPosition.z), 2, gndLayer);
                        for (var i = 0; i < nearColliders.Length; i++)
                        {
                            AstarPath.active.UpdateGraphs(nearColliders[i].bounds);
                        }
                    }
                }
            }
        }
    }
}
