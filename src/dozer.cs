/// <summary>
/// Drives one selectable unit toward a target point, either straight through the air or along a
/// path from a sibling AstarAI component, and keeps the shared UnitManager and GUI statics in step.
/// Start registers the root object and parks the target at the current position. Update then takes
/// new targets from a pending UI button command or a left click, moves the parent transform a step
/// per frame, and snaps it home once close. Move, ChangeDriveMode, Stop and the collision handlers
/// only rewrite targetPosition, rotationDir or the path, and the next Update does the actual
/// moving.
/// </summary>
[System.Serializable]
public class dozer : UnityEngine.MonoBehaviour
{
	
	
	/// <summary>
	/// Travel rate in world units per second; it also scales the turn rate of the Slerp calls in
	/// Update.
	/// </summary>
	public float speed;
	
	
	/// <summary>
	/// Destination the parent is moved toward; set by clicks, Move, save data and the back-off
	/// nudges, and compared with this object's position each frame.
	/// </summary>
	private UnityEngine.Vector3 targetPosition;
	
	
	/// <summary>
	/// Cached in Start from this object, so character.transform.position is the point measured
	/// against targetPosition.
	/// </summary>
	private UnityEngine.CharacterController character;
	
	
	/// <summary>
	/// Arrival radius: within this distance of targetPosition, Update snaps the parent onto it and
	/// stops the animation.
	/// </summary>
	public float SnapTo;
	
	
	/// <summary>
	/// Compared with UnitManager.CurrentUnit to decide whether this unit is selected and obeys
	/// clicks and button commands.
	/// </summary>
	public int uNumber;
	
	
	public UnityEngine.GameObject sBox;
	
	
	public UnityEngine.Ray dest;
	
	
	/// <summary>
	/// Receives the hit distance from the ground-plane raycast in Update.
	/// </summary>
	public float hitdist;

	public object originDate;
	
	
	/// <summary>
	/// Target heading, a look direction with 90 degrees added to its yaw, eased toward by Slerp
	/// while moving.
	/// </summary>
	public UnityEngine.Quaternion rotationDir;

	public UnityEngine.GameObject gndClick;
	
	
	/// <summary>
	/// Layers tested by the two CheckSphere probes in Update.
	/// </summary>
	public UnityEngine.LayerMask groundLayer;
	/*
	0 = RIDE on all terrain
	1 = FLY over everything
	*/
	public int DriveMode;
	
	
	/// <summary>
	/// Defaults of 5 units per second and a 0.5 arrival radius; values serialized in the Inspector
	/// replace them.
	/// </summary>
	public dozer()
	{
		speed = 5;
		SnapTo = 0.5f;
	}
	
	
	public virtual new void Start()
	{
		character = ((UnityEngine.CharacterController)(GetComponent(typeof(UnityEngine.CharacterController))));
		// Aims at the current position so the unit stays put until ordered.
		targetPosition = transform.parent.position;
		originDate = UnitManager.sols.ToString();
		GetComponent<UnityEngine.Animation>().Stop();
		// Appends the root object to the shared unit list and advances its count.
		UnitManager.unitArr[UnitManager.unitArrCount] = transform.root.gameObject;
		UnitManager.unitArrCount = (UnitManager.unitArrCount + 1);
	}
	
	
	public virtual new void Update()
	{
		bool rf = true;
		UnityEngine.Vector3 direction = targetPosition;
		// Pending UI button command: Move clears currentButton and zeroes the point's x, so the
		// command is taken once, and an x of 0 or less means nothing pending.
		if ((UnitManager.CurrentUnit == uNumber) && (UnitManager.currentButton == 1))
		{
			if (UnitManager.currentButtonLoc.point.x <= 0); else 
			{
				Move(UnitManager.currentButtonLoc);
				if (DriveMode == 0)
				{
					// Ground mode also needs an A* path to the new point, kept at the unit's own
					// height.
					UnityScript.Lang.UnityRuntimeServices.Invoke(transform.root.GetComponent("AstarAI"), "NewPath", new object[] {new UnityEngine.Vector3(targetPosition.x, transform.position.y, targetPosition.z), 500}, typeof(UnityEngine.MonoBehaviour));
				}
			}
		}
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Mouse0) && (UnitManager.CurrentUnit == uNumber))
		{
			// Intersects the click ray with a horizontal plane through the unit, so no collider is
			// needed under the cursor and the target lies at the unit's height.
			UnityEngine.Plane groundPlane = new UnityEngine.Plane(UnityEngine.Vector3.up, transform.position);
			UnityEngine.Ray clickRay = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
			if (groundPlane.Raycast(clickRay, out hitdist))
			{
				targetPosition = clickRay.GetPoint(hitdist);
				((soundManager)(UnityEngine.Camera.main.GetComponent(typeof(soundManager)))).playSound(27, 1);
				direction = (targetPosition - transform.position);
				direction.y = 0;
				UnityEngine.Object.Instantiate(gndClick, new UnityEngine.Vector3(targetPosition.x, 0.3f, targetPosition.z), UnityEngine.Quaternion.identity);
				if (DriveMode == 0)
				{
					UnityScript.Lang.UnityRuntimeServices.Invoke(transform.root.GetComponent("AstarAI"), "NewPath", new object[] {new UnityEngine.Vector3(targetPosition.x, transform.position.y, targetPosition.z), 500}, typeof(UnityEngine.MonoBehaviour));
				}
				rotationDir = UnityEngine.Quaternion.LookRotation(direction);
				UnityEngine.Vector3 turnedEuler = rotationDir.eulerAngles;
				// Adds the same 90 degree yaw offset used by Move and the arrival branch.
				turnedEuler.y = rotationDir.eulerAngles.y + 90;
				rotationDir.eulerAngles = turnedEuler;
				GetComponent<UnityEngine.Animation>().Play("dozer");
			}
		}
		// With SnapTo 0.5, a unit 0.3 from its target is placed exactly on it this frame and stops
		// animating.
		if (UnityEngine.Vector3.Distance(character.transform.position, targetPosition) < SnapTo)
		{
			transform.parent.position = targetPosition;
			GetComponent<UnityEngine.Animation>().Stop("dozer");
		}
		else
		{
			if (DriveMode == 1)
			{
				// Fly mode ignores terrain: at 60 frames per second and speed 5 it moves about
				// 0.083 units per frame, and the factor deltaTime*speed*4 closes about a third of
				// the remaining turn per frame.
				transform.parent.position = UnityEngine.Vector3.MoveTowards(character.transform.position, targetPosition, (UnityEngine.Time.deltaTime * speed));
				transform.rotation = UnityEngine.Quaternion.Slerp(character.transform.rotation, rotationDir, ((UnityEngine.Time.deltaTime * speed) 
							* 4));
			}
			else
			{
				UnityEngine.Vector3 NextPt = default(UnityEngine.Vector3);
				// Ground mode asks AstarAI for the next waypoint every frame; a waypoint with x
				// equal to 0 is treated below as no path.
				NextPt = ((UnityEngine.Vector3)(UnityScript.Lang.UnityRuntimeServices.Invoke(transform.root.GetComponent("AstarAI"), "GetNextPt", new object[] {}, typeof(UnityEngine.MonoBehaviour))));
				rotationDir = UnityEngine.Quaternion.LookRotation((new UnityEngine.Vector3(NextPt.x, 0, NextPt.z) - transform.position));
				// Zeroing the quaternion's x and z parts keeps only rotation about the vertical
				// axis.
				rotationDir.x = 0;
				rotationDir.z = 0;
				// Within 1 unit of the goal the waypoint is ignored and the unit steers straight
				// at targetPosition, turning twice as fast as in fly mode.
				if (UnityEngine.Vector3.Distance(transform.parent.position, targetPosition) < 1)
				{
					rotationDir = UnityEngine.Quaternion.LookRotation((new UnityEngine.Vector3(targetPosition.x, 0, targetPosition.z) - transform.position));
					rotationDir.x = 0;
					rotationDir.z = 0;
					UnityEngine.Vector3 turnedEuler = rotationDir.eulerAngles;
					turnedEuler.y = rotationDir.eulerAngles.y + 90;
					rotationDir.eulerAngles = turnedEuler;
					transform.parent.position = UnityEngine.Vector3.MoveTowards(character.transform.position, targetPosition, (UnityEngine.Time.deltaTime * speed));
					transform.rotation = UnityEngine.Quaternion.Slerp(character.transform.rotation, rotationDir, (((UnityEngine.Time.deltaTime * speed) 
								* 4) 
								* 2));
				}
				else if (NextPt.x != 0)
				{
					UnityEngine.Vector3 turnedEuler = rotationDir.eulerAngles;
					turnedEuler.y = rotationDir.eulerAngles.y + 90;
					rotationDir.eulerAngles = turnedEuler;
					// Heads for the waypoint rather than the final target; the yaw offset is added
					// here because the LookRotation above lacks it.
					transform.parent.position = UnityEngine.Vector3.MoveTowards(transform.parent.position, NextPt, (UnityEngine.Time.deltaTime * speed));
					transform.rotation = UnityEngine.Quaternion.Slerp(character.transform.rotation, rotationDir, (((UnityEngine.Time.deltaTime * speed) 
								* 4) 
								* 2));
				}
				else
				{
					// No usable waypoint: only the animation stops.
					GetComponent<UnityEngine.Animation>().Stop("dozer");
				}
			}
			// Backs off when the probe at height 0.2 touches groundLayer or the probe at height 0
			// finds none; a distance of -0.1 gives a point 0.1 behind the unit, away from the
			// target, which is within SnapTo, so the unit snaps there and halts.
			if ((UnityEngine.Physics.CheckSphere(new UnityEngine.Vector3(character.transform.position.x, 0.2f, character.transform.position.z), 0.1f, (int)groundLayer) == rf) 
						|| (!UnityEngine.Physics.CheckSphere(new UnityEngine.Vector3(character.transform.position.x, 0, character.transform.position.z), 0.1f, (int)groundLayer)))
			{
				targetPosition = UnityEngine.Vector3.MoveTowards(character.transform.position, targetPosition, -0.1f);
			}
			if (UnitManager.CurrentUnit == uNumber)
			{
				// Keeps the selection marker under the unit on x and z while it moves, leaving the
				// marker's height alone.
				UnityEngine.Vector3 boxPosition = sBox.transform.position;
				boxPosition.x = transform.position.x;
				sBox.transform.position = boxPosition;
				boxPosition = sBox.transform.position;
				boxPosition.z = transform.position.z;
				sBox.transform.position = boxPosition;
			}
			// Pins this object's height to 0.495 on every moving frame.
			float groundHeight = 0.495f;
			UnityEngine.Vector3 groundedPosition = character.transform.position;
			groundedPosition.y = groundHeight;
			character.transform.position = groundedPosition;
		}
	}
	
	
	/// <summary>
	/// Takes x and z from dest.point through late-bound property access, leaving targetPosition.y
	/// unchanged; zeroing currentButton and the point's x then marks the button command as consumed
	/// for Update.
	/// </summary>
	public virtual new void Move(object dest)
	{
		targetPosition.x = ((float)(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(dest, "point"), "x")));
		targetPosition.z = ((float)(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(dest, "point"), "z")));
		UnityEngine.Vector3 direction = (targetPosition - transform.position);
		direction.y = 0;
		rotationDir = UnityEngine.Quaternion.LookRotation(direction);
		UnityEngine.Vector3 turnedEuler = rotationDir.eulerAngles;
		turnedEuler.y = rotationDir.eulerAngles.y + 90;
		rotationDir.eulerAngles = turnedEuler;
		GetComponent<UnityEngine.Animation>().Play("dozer");
		UnitManager.currentButton = 0;
		UnityEngine.Vector3 buttonPoint = UnitManager.currentButtonLoc.point;
		buttonPoint.x = 0;
		UnitManager.currentButtonLoc.point = buttonPoint;
	}
	
	
	/// <summary>
	/// Fly mode backs off from any unit whose type is not 26 and turns on a type 26 rock2; ground
	/// mode reacts only when what GetMesh returns contains the target at height 0.5, then moves
	/// both path and target 0.5 behind the unit.
	/// </summary>
	public virtual new void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (DriveMode == 1)
		{
			if (((genericUnit)(other.transform.root.GetComponent(typeof(genericUnit)))).getType() != 26)
			{
				targetPosition = UnityEngine.Vector3.MoveTowards(character.transform.position, targetPosition, -0.1f);
			}
			else
			{
				((rock2)(other.transform.root.GetComponent(typeof(rock2)))).TurnOn();
			}
		}
		else
		{
			int type = 0;
			type = ((genericUnit)(other.transform.root.GetComponent(typeof(genericUnit)))).getType();
			if (((genericUnit)(other.transform.root.GetComponent(typeof(genericUnit)))).GetMesh().Contains(new UnityEngine.Vector3(targetPosition.x, 0.5f, targetPosition.z)))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(transform.root.GetComponent("AstarAI"), "NewPath", new object[] {UnityEngine.Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f)}, typeof(UnityEngine.MonoBehaviour));
				targetPosition = UnityEngine.Vector3.MoveTowards(character.transform.position, targetPosition, -0.5f);
			}
		}
	}
	
	
	/// <summary>
	/// Selects this unit, sets the unit type to 27, and shrinks the shared marker to 0.25 on x and
	/// z under the unit.
	/// </summary>
	public virtual new void OnMouseDown()
	{
		UnitManager.CurrentUnit = uNumber;
		UnitManager.uType = 27;
		GUIHandlerMars.helperGUI = 0;
		((soundManager)(UnityEngine.Camera.main.GetComponent(typeof(soundManager)))).playSound(27);
		UnityEngine.Vector3 boxPosition = sBox.transform.position;
		boxPosition.x = transform.position.x;
		sBox.transform.position = boxPosition;
		boxPosition = sBox.transform.position;
		boxPosition.z = transform.position.z;
		sBox.transform.position = boxPosition;
		UnityEngine.Vector3 boxScale = sBox.transform.localScale;
		boxScale.x = 0.25f;
		sBox.transform.localScale = boxScale;
		boxScale = sBox.transform.localScale;
		boxScale.z = 0.25f;
		sBox.transform.localScale = boxScale;
		GUIHandlerMars.selectedText = "MARS DOZER\nEngage \'bulldoze\' to move rocks";
	}
	
	
	public virtual new int GetID()
	{
		return uNumber;
	}
	
	
	public virtual new void SetID(int id)
	{
		uNumber = id;
	}
	
	
	/// <summary>
	/// Switching either way halts the unit: target and path reset to the parent's position and the
	/// animation stops.
	/// </summary>
	public virtual new void ChangeDriveMode()
	{
		if (DriveMode == 1)
		{
			DriveMode = 0;
			UnityScript.Lang.UnityRuntimeServices.Invoke(transform.root.GetComponent("AstarAI"), "NewPath", new object[] {transform.parent.position}, typeof(UnityEngine.MonoBehaviour));
			targetPosition = transform.parent.position;
			GetComponent<UnityEngine.Animation>().Stop("dozer");
		}
		else
		{
			DriveMode = 1;
			targetPosition = transform.parent.position;
			UnityScript.Lang.UnityRuntimeServices.Invoke(transform.root.GetComponent("AstarAI"), "NewPath", new object[] {transform.parent.position}, typeof(UnityEngine.MonoBehaviour));
			GetComponent<UnityEngine.Animation>().Stop("dozer");
		}
	}
	
	
	/// <summary>
	/// Sets the mode without resetting target or path, unlike ChangeDriveMode.
	/// </summary>
	public virtual new void SetDriveMode(int setDriveMode)
	{
		DriveMode = setDriveMode;
	}
	
	
	public virtual new int GetDriveMode()
	{
		return DriveMode;
	}
	
	
	/// <summary>
	/// Puts the target 0.3 behind the unit, inside the default SnapTo of 0.5, so the next Update
	/// snaps there.
	/// </summary>
	public virtual new void Stop()
	{
		targetPosition = UnityEngine.Vector3.MoveTowards(character.transform.position, targetPosition, -0.3f);
	}
	
	
	/// <summary>
	/// Contact with a type 26 unit turns on its rock2 in either drive mode.
	/// </summary>
	public virtual new void OnCollisionEnter(UnityEngine.Collision collision)
	{
		if (((genericUnit)(collision.collider.gameObject.transform.root.GetComponent(typeof(genericUnit)))).getType() == 26)
		{
			((rock2)(collision.collider.gameObject.transform.root.GetComponent(typeof(rock2)))).TurnOn();
		}
	}
	
	
	/// <summary>
	/// Produces type:x:y:z:mode; for example ty 27, target (10, 0.5, 4) and mode 0 give
	/// 27:10:0.5:4:0.
	/// </summary>
	public virtual new string GetSaveAction(int ty)
	{
		return (ty + ":" 
					+ (targetPosition.x + ":" 
					+ (targetPosition.y + (":" 
						+ (targetPosition.z + (":" + DriveMode))))));
	}
	
	
	/// <summary>
	/// Reads the target from fields 4 to 6 and the mode from field 7, so the string needs at least
	/// eight colon-separated fields; mode 0 also requests a path at the unit's height, and
	/// DriveMode itself is not set.
	/// </summary>
	public virtual new void SetSaveAction(string pI)
	{
		char[] separator = (new char[] {':'});
		string[] saveD = pI.Split(separator);
		if (UnityScript.Lang.UnityBuiltins.parseInt(saveD[7]) == 0)
		{
			targetPosition.x = UnityScript.Lang.UnityBuiltins.parseFloat(saveD[4]);
			targetPosition.y = UnityScript.Lang.UnityBuiltins.parseFloat(saveD[5]);
			targetPosition.z = UnityScript.Lang.UnityBuiltins.parseFloat(saveD[6]);
			UnityScript.Lang.UnityRuntimeServices.Invoke(transform.root.GetComponent("AstarAI"), "NewPath", new object[] {new UnityEngine.Vector3(targetPosition.x, transform.position.y, targetPosition.z)}, typeof(UnityEngine.MonoBehaviour));
		}
		else
		{
			targetPosition.x = UnityScript.Lang.UnityBuiltins.parseFloat(saveD[4]);
			targetPosition.y = UnityScript.Lang.UnityBuiltins.parseFloat(saveD[5]);
			targetPosition.z = UnityScript.Lang.UnityBuiltins.parseFloat(saveD[6]);
		}
	}
	
	
	/// <summary>
	/// Same distance that Update compares with SnapTo.
	/// </summary>
	public virtual new float GetSnap()
	{
		float distance = UnityEngine.Vector3.Distance(character.transform.position, targetPosition);
		return distance;
	}
}
