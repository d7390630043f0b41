/*
 * Gives an astronaut unit its command handlers: storing haul endpoints, choosing the next haul
 * leg, recording a build task, issuing move orders and picking up a box. Movement goes through the
 * AstarAI component's NewPath or GetNewPath, while targetPosition holds the destination that later
 * checks compare against. FindEmptySpot and StuckCheck move the astronaut off a grid cell that
 * levelGen.levelArr marks as occupied.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

public partial class AstronautMove : genericUnit {
	
	public virtual void SetA ( Vector3 target ) {
		ptA = target;
	}
	public virtual void SetB ( Vector3 target ) {
		ptB = target;
		// Move resets loop to 0.
		loop = 1;
	}
	// The route (r): the lander clicked is point A, the pallet built at point B is filled with boxes carried from A,
	// until A is empty or B is full.
	public virtual void Haul () {
		task = 12;
		// A holdingBox of 1 sends the astronaut to B. Any other value sends it back to A for
		// another box.
		Vector3 next = Equals (holdingBox, 1) ? ptB : ptA;
		// Repaths only when the next point is more than 0.5 from the current target in x/z. For
		// example, with a target at (10,10) and next at (10.3,10.2), the distance is about 0.36,
		// so the running path is kept.
		if ( Vector2.Distance (new Vector2 (next.x, next.z), new Vector2 (targetPosition.x, targetPosition.z)) > 0.5f ) {
			targetPosition = new Vector3 (next.x, this.transform.position.y, next.z);
			((AstarAI) GetComponent ("AstarAI")).NewPath (targetPosition, 12);
			AstroAni.Play ("astronautWalk");
		}
	}
	public virtual void SetTask ( int tsk ) {
		task = tsk;
		// Task ids not listed in any branch keep whatever spawnDist was set before.
		if (task == 12 || task == 16 || task == 41 || task == 45) {
			spawnDist = 1.8f;
		}
		else if (task == 13 || task == 22 || task == 25 || task == 31 || task == 32 || task == 34 || task == 39 || task == 43 || task == 44) {
			spawnDist = 3;
		}
		else if (task == 8 || task == 15 || task == 24 || task == 29 || task == 30 || task == 33 || task == 37 || task == 38) {
			spawnDist = 1.5f;
		}
		else if (task == 14) {
			spawnDist = 2.3f;
		}
		else if (task == 17 || task == 35 || task == 42) {
			spawnDist = 6;
		}
		// Captures mouseGrid's current scale and swap, so this must be called while the placement
		// grid still holds the chosen footprint.
		buildTask = task;
		finalBuildTask = task;
		finalBuildScaleX = mouseGrid.scalex;
		finalBuildScaleZ = mouseGrid.scalez;
		buildRotation = mouseGrid.swap;
		finalBuildRotation = mouseGrid.swap;
	}
	public virtual void SetTargetPosition ( Vector3 vec )  {
		targetPosition = vec;
	}
	public virtual void SetTargetPositionNext_Old (Vector3 vec)  {
		targetPositionNext = vec;
		targetPosition = vec;
		buildPosition = vec;
		Vector3 localTarget;
		Vector3 buttonPoint =  UnitManager.currentButtonLoc.point;
		// Vector3 is a struct, so the copy must be written back for the x change to take effect.
		buttonPoint.x = 0;
		UnitManager.currentButtonLoc.point = buttonPoint;
		UnitManager.currentButton = 0;
		localTarget = targetPosition - this.transform.position;
		localTarget.y = 0;
		rotationDir = Quaternion.LookRotation ( localTarget );
		AstroAni.Play ("astronautWalk");
		((AstarAI) GetComponent ("AstarAI")).NewPath (new Vector3 (targetPosition.x, this.transform.position.y, targetPosition.z));
	}
	[DuckTyped]
	public override int GetID () {
		return uNumber;
	}
	
	public virtual void Move ( object dest ) {
		// Reads the "point" property dynamically. Only its x and z are used, so targetPosition
		// keeps its own y.
		Vector3 destPoint = (Vector3) UnityScript.Lang.UnityRuntimeServices.GetProperty(dest, "point");
		targetPosition.x = destPoint.x;
		targetPosition.z = destPoint.z;
		Vector3 localTarget = targetPosition - this.transform.position;
		// Flattening to the ground plane makes LookRotation give a yaw-only turn.
		localTarget.y = 0;
		rotationDir = Quaternion.LookRotation ( localTarget );
		Instantiate(gndClick, new Vector3 ( targetPosition.x, 0.3f, targetPosition.z ), Quaternion.identity );
		GetNewPath ( new Vector3 ( targetPosition.x, this.transform.position.y, targetPosition.z ) );
		AstroAni.Play ("astronautWalk");
		loop = 0;
		// While an object is being placed (placeObj > 0), the current button stays selected.
		if ( UnitManager.placeObj > 0 ) {
			return;
		}
		UnitManager.currentButton = 0;
	}
	
	public virtual void addBox () {
		
		Vector3 position = carrying.transform.position;
		position.y = 0.73f;
		carrying.transform.position = position;
		holdingBox = 1;
	}
	
	public virtual Vector2 FindEmptySpot () {
		int newx = 0;
		int newy = 0;
		Vector2 path = new Vector2(0,0);
		// Rounds the root position to the nearest grid cell index.
		newx = (int)Mathf.Round(this.transform.root.position.x);
		newy = (int)Mathf.Round(this.transform.root.position.z);
		Vector3 stepBack;
		float check = 0.01f;
		// A candidate cell must be free (0 in levelArr), and its terrain height must lie within
		// 0.01 of WalkMax. The offsets are tried in a fixed order and the first match wins.
		// Standing at (10,20), the first cell tried is (13,22).
		if ( levelGen.levelArr [ newx + 3 ][ newy + 2 ] == 0 && !(Mathf.Abs(terrain.SampleHeight(new Vector3(newx + 3, 0, newy + 2)) - WalkMax) >= check) ) {
			path = new Vector2(newx + 3,newy + 2);
		}
		else if ( levelGen.levelArr [ newx + 3][ newy + 3 ] == 0 && !(Mathf.Abs(terrain.SampleHeight(new Vector3(newx + 3, 0, newy + 3)) - WalkMax) >= check) ) {
			
			path = new Vector2(newx + 3,newy + 3);
		}
		else if ( levelGen.levelArr [ newx + 2][ newy + 3 ] == 0 && !(Mathf.Abs(terrain.SampleHeight(new Vector3(newx + 2, 0, newy + 3)) - WalkMax) >= check) ) {
			
			path = new Vector2(newx + 2,newy + 3);
		}
		
		
		else if ( levelGen.levelArr [ newx - 3 ][ newy + 3] == 0 && !(Mathf.Abs(terrain.SampleHeight(new Vector3(newx - 3, 0, newy + 3)) - WalkMax) >= check) ) {
			
			path = new Vector2(newx - 3,newy + 3);
		}
		else if ( levelGen.levelArr [ newx - 3 ][ newy + 2 ] == 0 && !(Mathf.Abs(terrain.SampleHeight(new Vector3(newx - 3, 0, newy + 2)) - WalkMax) >= check) ) {
			
			path = new Vector2(newx - 3,newy + 2);
		}
		else if ( levelGen.levelArr [ newx - 3][ newy - 3 ] == 0 && !(Mathf.Abs(terrain.SampleHeight(new Vector3(newx - 3, 0, newy - 3)) - WalkMax) >= check) ) {
			
			path = new Vector2(newx - 3,newy - 3);
		}
		else if ( levelGen.levelArr [ newx + 2][ newy - 3 ] == 0 && !(Mathf.Abs(terrain.SampleHeight(new Vector3(newx + 2, 0, newy - 3)) - WalkMax) >= check) ) {
			
			path = new Vector2(newx + 2,newy - 3);
		}
		else if ( levelGen.levelArr [ newx + 3][ newy - 3 ] == 0 && !(Mathf.Abs(terrain.SampleHeight(new Vector3(newx + 3, 0, newy - 3)) - WalkMax) >= check) ) {
			
			path = new Vector2(newx + 3,newy - 3);
		}
		else {
			// A negative maxDistance moves the point away, so the fallback is 0.3 units back from
			// targetPosition.
			stepBack = Vector3.MoveTowards(myTransform.position, targetPosition, -0.3f );
			path = new Vector2(stepBack.x,stepBack.z);
		}
		return path;
	}
	
	public virtual IEnumerator StuckCheck () {
		Vector2 path;
		// The integer overload of Random.Range excludes its upper bound, so the first wait is 1, 2
		// or 3 seconds, which staggers checks between units.
		yield return new WaitForSeconds (Random.Range (1, 4));
		
		while (true) {
			// Acts only once the astronaut is within SnapTo of its target and is standing on an
			// occupied cell.
			if( Vector3.Distance(myTransform.position, targetPosition) < this.SnapTo ) {
				if ( levelGen.levelArr [ (int)Mathf.Round(this.transform.root.position.x) ][ (int)Mathf.Round(this.transform.root.position.z) ] != 0 ) {
					path = FindEmptySpot();
					((AstarAI) GetComponent ("AstarAI")).NewPath (new Vector3 (path.x, this.transform.position.y, path.y), 12 );
					targetPosition = new Vector3 (path.x, this.transform.position.y, path.y);
				}
			}
			
			// Rechecks every 2 seconds for as long as the coroutine runs.
			yield return new WaitForSeconds (2);
		}
	}
	public virtual void StuckCheckNoLoop () {
		Vector2 path;
		// Unlike StuckCheck, this repaths at once without checking distance or whether the cell is
		// occupied.
		path = FindEmptySpot();
		((AstarAI) GetComponent ("AstarAI")).NewPath (new Vector3 (path.x, this.transform.position.y, path.y), 12 );
		targetPosition = new Vector3 (path.x, this.transform.position.y, path.y);
	}
}
