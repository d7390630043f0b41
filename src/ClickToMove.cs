using UnityEngine;
using UnityScript.Lang;

// The rover (unit type 2, on a child of the rover's root): drives where it is sent along an A* path (the HUD's
// "Explore" point, or a right click while selected) and reads the ground under it with its Raman spectrometer
// (GetData, drawn by the HUD's graph window). It reads the level's mineral maps (ME_Minerals) that levelGen lays and the miner digs.
// The miner and the forklift derive from it for the driving (selection, move point, A* path); it moves
// transform.root, so the script may sit on the unit's root or on a child.
public class ClickToMove : MonoBehaviour
{
	public float speed = 5;
	public float SnapTo = 0.5f;
	public GameObject sBox; // the selection box ("Selector")
	protected Vector3 targetPosition;

	// Where each mineral peaks on the 260 points of the spectrum, and how wide: gypsum, clay, ore, ice, methane.
	static readonly int[] peak = { 67, 45, 22, 226, 209 };
	static readonly float[] width = { 3, 5, 4, 12, 3 };

	// A vehicle that nothing numbered (the old toolbar's) numbers itself, as CarMove does.
	public virtual void Start()
	{
		targetPosition = transform.root.position;
		if (GetID() == 0)
		{
			UnitManager.numRovers++;
			levelGen.levelUnits[UnitManager.numRovers] = transform.root.gameObject;
			transform.root.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
		}
	}

	public virtual void Update()
	{
		if (UnitManager.CurrentUnit == GetID()) Steer();
		Drive();
	}

	// While selected it is sent to the HUD's move point or to a right click, and its selection box follows it.
	protected void Steer()
	{
		if (UnitManager.currentButton == 1 && UnitManager.currentButtonLoc.point.x > 0)
		{
			Move(UnitManager.currentButtonLoc.point);
			UnitManager.currentButton = 0;
			UnitManager.currentButtonLoc.point = new Vector3(0, UnitManager.currentButtonLoc.point.y, UnitManager.currentButtonLoc.point.z);
			GUIHandlerMars.cursor = 0;
		}
		if (Input.GetKeyDown(KeyCode.Mouse1))
		{
			Plane groundPlane = new Plane(Vector3.up, transform.root.position);
			Ray clickRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			float hitdist;
			if (groundPlane.Raycast(clickRay, out hitdist)) Move(clickRay.GetPoint(hitdist));
		}
		Vector3 boxPosition = sBox.transform.position;
		boxPosition.x = transform.root.position.x;
		boxPosition.z = transform.root.position.z;
		sBox.transform.position = boxPosition;
	}

	public virtual void Move(Vector3 dest)
	{
		targetPosition = new Vector3(dest.x, transform.root.position.y, dest.z);
		transform.root.GetComponent<AstarAI>().NewPath(targetPosition);
		Camera.main.GetComponent<soundManager>().playSound(27, 1);
	}

	// Follows the A* path to the target; stops where the path ends (short of a blocked target) or fails.
	protected void Drive()
	{
		Transform body = transform.root;
		Vector3 pos = body.position;
		if (Vector3.Distance(pos, targetPosition) < SnapTo)
		{
			body.position = new Vector3(targetPosition.x, pos.y, targetPosition.z);
			return;
		}
		AstarAI ai = body.GetComponent<AstarAI>();
		Vector3 next = ai.GetNextPt();
		if (next == Vector3.zero)
		{
			if (ai.error) targetPosition = pos;
			return;
		}
		next.y = pos.y;
		Vector3 end = ai.GetColCheck();
		end.y = pos.y;
		if (next == end && Vector3.Distance(pos, end) < 0.01f)
		{
			targetPosition = pos;
			return;
		}
		body.position = Vector3.MoveTowards(pos, next, Time.deltaTime * speed);
		if ((next - pos).sqrMagnitude > 0.0001f)
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(next - pos), Time.deltaTime * speed * 2);
	}

	public virtual void OnMouseDown()
	{
		Select(2, 0.2f, "MARS ROVER\nExplore the surface; the Raman spectrometer\nreads the minerals under the rover");
	}

	// Makes it the selected unit of this type, with its selection box of this size and the HUD's text.
	protected void Select(int type, float boxSize, string text)
	{
		UnitManager.CurrentUnit = GetID();
		UnitManager.uType = type;
		GUIHandlerMars.helperGUI = 0;
		Camera.main.GetComponent<soundManager>().playSound(27);
		sBox.transform.position = new Vector3(transform.root.position.x, sBox.transform.position.y, transform.root.position.z);
		sBox.transform.localScale = new Vector3(boxSize, sBox.transform.localScale.y, boxSize);
		GUIHandlerMars.selectedText = text;
	}

	public virtual int GetID()
	{
		return transform.root.GetComponent<genericUnit>().GetID();
	}

	// How far the vehicle still has to drive (more than 1 while it is moving).
	public virtual float GetSnap()
	{
		return Vector3.Distance(transform.root.position, targetPosition);
	}

	// The spectrometer's reading at the rover's cell: [0..259] the spectrum (0..119), [260..264] the percentages
	// of gypsum, clay, ore, ice and methane (scaled down to 100 in all when the maps overlap more).
	public virtual int[] GetData()
	{
		int[] data = new int[265];
		float[] found = new float[5];
		int x = (int)transform.root.position.x;
		int z = (int)transform.root.position.z;
		if (x >= 0 && x < 100 && z >= 0 && z < 100)
		{
			found[0] = Mineral(ME_Minerals.minGyp, x, z);
			found[1] = Mineral(ME_Minerals.minClay, x, z);
			found[2] = Mineral(ME_Minerals.minOre, x, z);
			found[3] = Mineral(ME_Minerals.minIce, x, z);
			found[4] = Mineral(ME_Minerals.minMeth, x, z);
		}
		float total = 0;
		for (int k = 0; k < 5; k++) total += Mathf.Clamp(found[k], 0, 1) * 100;
		float scale = total > 100 ? 100 / total : 1;
		for (int k = 0; k < 5; k++) data[260 + k] = Mathf.RoundToInt(Mathf.Clamp(found[k], 0, 1) * 100 * scale);
		for (int p = 0; p < 260; p++)
		{
			float y = Random.Range(2, 6);
			for (int k = 0; k < 5; k++)
				y += data[260 + k] * 1.1f * Mathf.Exp(-(p - peak[k]) * (p - peak[k]) / (2 * width[k] * width[k]));
			data[p] = (int)Mathf.Clamp(y, 0, 119);
		}
		return data;
	}

	public static float Mineral(Array map, int x, int z)
	{
		return System.Convert.ToSingle(((Array)map[x])[z]);
	}

	// A vehicle's saved action, as the dozer's: its type and its target; its own fields follow ([7] on).
	protected string SaveTarget(int ty)
	{
		return ty + ":" + levelGen.F(targetPosition.x) + ":" + levelGen.F(targetPosition.y) + ":" + levelGen.F(targetPosition.z);
	}

	// Drives on to the saved target ([4..6]) and gives the fields back for the vehicle's own.
	protected string[] LoadTarget(string pI)
	{
		string[] saveD = pI.Split(':');
		targetPosition = new Vector3(UnityBuiltins.parseFloat(saveD[4]), UnityBuiltins.parseFloat(saveD[5]), UnityBuiltins.parseFloat(saveD[6]));
		transform.root.GetComponent<AstarAI>().NewPath(new Vector3(targetPosition.x, transform.root.position.y, targetPosition.z));
		return saveD;
	}
}
