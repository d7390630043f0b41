using UnityEngine;
using UnityScript.Lang;

// The mineral extractor (unit type 23, tag "miner", on a child of the miner's root): drives as the rover does
// (ClickToMove, its base) along an A* path; standing on ore it digs (mode 2) the ore of its cell and the eight
// around it out of the mineral map until it is full (mode 1) or the area is clean (news 13); beside a refinery
// (type 34) it unloads its ore into UnitManager.resOre, more with each refinery research level (techRefinery).
public class miner : ClickToMove
{
	public float digRate = 0.05f; // map units a second it digs from each cell
	public float kgPerUnit = 100; // kg of ore in one unit of the ore map
	public float capacity = 100; // kg of ore it carries
	public float reach = 1.5f; // how near a refinery's box it unloads
	public float refineryBonus = 0.25f; // extra ore per refinery research level
	public float load; // kg of ore on board
	int mode; // 0 drives or waits, 1 full, 2 digging

	public override void Update()
	{
		base.Update();
		if (transform.root.position.x > 0 && GetSnap() < SnapTo)
		{
			if (load > 0 && NearRefinery()) Unload();
			else if (mode == 2) Dig();
			else if (mode == 0 && load < capacity && OreAround() >= 0.01f) mode = 2;
		}
	}

	public override void Move(Vector3 dest)
	{
		mode = load >= capacity ? 1 : 0;
		base.Move(dest);
	}

	// The ore left in the miner's cell and the eight around it.
	float OreAround()
	{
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
		foreach (Collider c in Physics.OverlapSphere(transform.root.position, reach))
			if (c.transform.root.position.x > 0 && c.transform.root.GetComponent<genericUnit>() is genericUnit g && g.getType() == 34) return true;
		return false;
	}

	void Unload()
	{
		UnitManager.resOre += (int)(load * (1 + refineryBonus * UnitManager.techRefinery));
		load = 0;
		mode = 0;
		Camera.main.GetComponent<soundManager>().playSound(1004);
	}

	public override void OnMouseDown()
	{
		Select(23, 0.3f, "MINERAL EXTRACTOR\nStop on ore to mine it, then unload\nthe ore beside a refinery");
	}

	// 0 drives or waits, 1 full, 2 digging.
	public virtual int GetMode()
	{
		return mode;
	}

	// After the save's x:y:z: its type, the point it drives to, its mode and its load (read back from [4] on).
	public virtual string GetSaveAction(int ty)
	{
		return SaveTarget(ty) + ":" + mode + ":" + load.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	public virtual void SetSaveAction(string pI)
	{
		string[] saveD = LoadTarget(pI);
		mode = UnityBuiltins.parseInt(saveD[7]);
		load = UnityBuiltins.parseFloat(saveD[8]);
	}
}
