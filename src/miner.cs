using UnityEngine;
using UnityScript.Lang;

// The mineral extractor (unit type 23, tag "miner", on a child of the miner's root): drives where it is sent along
// an A* path; standing on ore it digs (mode 2) the ore of its cell and the eight around it out of the mineral map
// until it is full (mode 1) or the area is clean (news 13); beside a refinery (type 34) it unloads its ore into
// UnitManager.resOre, more with each refinery research level (techRefinery).
public class miner : MonoBehaviour
{
	public float speed = 5;
	public float SnapTo = 0.5f;
	public GameObject sBox; // the selection box ("Selector")
	public float digRate = 0.05f; // map units a second it digs from each cell
	public float kgPerUnit = 100; // kg of ore in one unit of the ore map
	public float capacity = 100; // kg of ore it carries
	public float reach = 1.5f; // how near a refinery's box it unloads
	public float refineryBonus = 0.25f; // extra ore per refinery research level
	public float load; // kg of ore on board
	int mode; // 0 drives or waits, 1 full, 2 digging
	Vector3 targetPosition;

	public virtual void Start()
	{
		targetPosition = transform.root.position;
		if (transform.root.position.x > 0)
		{
			UnitManager.unitArr[UnitManager.unitArrCount] = transform.root.gameObject;
			UnitManager.unitArrCount++;
		}
	}

	public virtual void Update()
	{
		if (UnitManager.CurrentUnit == GetID())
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
		Drive();
		if (transform.root.position.x > 0 && GetSnap() < SnapTo)
		{
			if (load > 0 && NearRefinery()) Unload();
			else if (mode == 2) Dig();
			else if (mode == 0 && load < capacity && OreAround() >= 0.01f) mode = 2;
		}
	}

	public virtual void Move(Vector3 dest)
	{
		targetPosition = new Vector3(dest.x, transform.root.position.y, dest.z);
		mode = load >= capacity ? 1 : 0;
		transform.root.GetComponent<AstarAI>().NewPath(targetPosition);
		Camera.main.GetComponent<soundManager>().playSound(27, 1);
	}

	// Follows the A* path to the target; stops where the path ends (short of a blocked target) or fails.
	void Drive()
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

	// The ore left in the miner's cell and the eight around it.
	float OreAround()
	{
		ClickToMove.LoadMinerals();
		float ore = 0;
		int cx = (int)transform.root.position.x, cz = (int)transform.root.position.z;
		for (int x = cx - 1; x <= cx + 1; x++)
			for (int z = cz - 1; z <= cz + 1; z++)
				if (x >= 0 && x < 100 && z >= 0 && z < 100) ore += ClickToMove.Mineral(ME_Minerals.minOre, x, z);
		return ore;
	}

	void Dig()
	{
		float taken = 0;
		int cx = (int)transform.root.position.x, cz = (int)transform.root.position.z;
		for (int x = cx - 1; x <= cx + 1; x++)
			for (int z = cz - 1; z <= cz + 1; z++)
				if (x >= 0 && x < 100 && z >= 0 && z < 100)
				{
					float ore = ClickToMove.Mineral(ME_Minerals.minOre, x, z);
					float dug = Mathf.Min(ore, digRate * Time.deltaTime);
					((Array)ME_Minerals.minOre[x])[z] = ore - dug;
					taken += dug;
				}
		load += taken * kgPerUnit;
		if (load >= capacity)
		{
			load = capacity;
			mode = 1;
		}
		else if (OreAround() < 0.01f)
		{
			mode = 0;
			GUIHandlerMars.numNews = 1;
			GUIHandlerMars.newsPos = 0;
			GUIHandlerMars.newsText = "The miner has cleaned the area of minerals. Move to a new location or return the miner to a refinery for mineral processing.";
			GUIHandlerMars.newsX = (int)transform.root.position.x;
			GUIHandlerMars.newsZ = (int)transform.root.position.z;
			GUIHandlerMars.newsCode = 13;
		}
	}

	// Whether a refinery (a built unit of type 34) stands within reach.
	bool NearRefinery()
	{
		foreach (GameObject unit in levelGen.levelUnits)
		{
			if (unit == null || unit.transform.position.x <= 0) continue;
			genericUnit g = unit.GetComponent<genericUnit>();
			if (g == null || g.getType() != 34) continue;
			Bounds b = g.GetMesh();
			Vector3 p = transform.root.position;
			p.y = b.center.y;
			if (b.SqrDistance(p) < reach * reach) return true;
		}
		return false;
	}

	void Unload()
	{
		UnitManager.resOre += (int)(load * (1 + refineryBonus * UnitManager.techRefinery));
		load = 0;
		mode = 0;
		Camera.main.GetComponent<soundManager>().playSound(1004);
	}

	public virtual void OnMouseDown()
	{
		UnitManager.CurrentUnit = GetID();
		UnitManager.uType = 23;
		GUIHandlerMars.helperGUI = 0;
		Camera.main.GetComponent<soundManager>().playSound(27);
		sBox.transform.position = new Vector3(transform.root.position.x, sBox.transform.position.y, transform.root.position.z);
		sBox.transform.localScale = new Vector3(0.3f, sBox.transform.localScale.y, 0.3f);
		GUIHandlerMars.selectedText = "MINERAL EXTRACTOR\nStop on ore to mine it, then unload\nthe ore beside a refinery";
	}

	public virtual int GetID()
	{
		return transform.root.GetComponent<genericUnit>().GetID();
	}

	// 0 drives or waits, 1 full, 2 digging.
	public virtual int GetMode()
	{
		return mode;
	}

	// How far the miner still has to drive (more than 1 while it is moving).
	public virtual float GetSnap()
	{
		return Vector3.Distance(transform.root.position, targetPosition);
	}

	// After the save's x:y:z: its type, the point it drives to, its mode and its load (read back from [4] on).
	public virtual string GetSaveAction(int ty)
	{
		return ty + ":" + targetPosition.x + ":" + targetPosition.y + ":" + targetPosition.z + ":" + mode + ":" + load;
	}

	public virtual void SetSaveAction(string pI)
	{
		string[] saveD = pI.Split(':');
		targetPosition.x = UnityBuiltins.parseFloat(saveD[4]);
		targetPosition.y = UnityBuiltins.parseFloat(saveD[5]);
		targetPosition.z = UnityBuiltins.parseFloat(saveD[6]);
		mode = UnityBuiltins.parseInt(saveD[7]);
		load = UnityBuiltins.parseFloat(saveD[8]);
		transform.root.GetComponent<AstarAI>().NewPath(new Vector3(targetPosition.x, transform.root.position.y, targetPosition.z));
	}
}
