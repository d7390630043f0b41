using UnityEngine;
using UnityScript.Lang;

// The mineral extractor (unit type 23, tag "miner", on a child of the miner's root): drives as the rover does
// (ClickToMove, its base) along an A* path; standing on minerals it digs (mode 2) the ore, gypsum and clay of its cell
// and the eight around it out of their maps until it is full (mode 1) or the area is clean (news 13); then, beside a
// refinery (type 34), it unloads them into UnitManager.resOre, resGypsum and resClay, more with each refinery research
// level (techRefinery).
public class miner : ClickToMove
{
	public float digRate = 0.05f; // map units a second it digs of each mineral from each cell
	public float kgPerUnit = 100; // kg of a mineral in one unit of its map
	public float capacity = 100; // kg of minerals it carries
	public float reach = 1.5f; // how near a refinery's box it unloads
	public float refineryBonus = 0.25f; // extra yield per refinery research level
	public float[] load = new float[3]; // kg on board of ore, gypsum and clay
	int mode; // 0 drives or waits, 1 full, 2 digging

	public override void Update()
	{
		base.Update();
		if (transform.root.position.x > 0 && GetSnap() < SnapTo)
		{
			if (mode != 2 && (load[0] >= 1 || load[1] >= 1 || load[2] >= 1) && NearRefinery()) Unload();
			else if (mode == 2) Dig();
			else if (mode == 0 && Load() < capacity && DigAround(0) >= 0.01f) mode = 2;
		}
	}

	public override void Move(Vector3 dest)
	{
		mode = Load() >= capacity ? 1 : 0;
		base.Move(dest);
	}

	// kg of minerals on board.
	public float Load()
	{
		return load[0] + load[1] + load[2];
	}

	// Digs up to `amount` map units of each mineral (ore, gypsum, clay, as load holds them) from the miner's cell and
	// the eight around it into its load (0 digs nothing); the minerals left there.
	float DigAround(float amount)
	{
		float left = 0;
		int cx = (int)transform.root.position.x, cz = (int)transform.root.position.z;
		Array[] maps = { ME_Minerals.minOre, ME_Minerals.minGyp, ME_Minerals.minClay };
		for (int m = 0; m < 3; m++)
			for (int x = cx - 1; x <= cx + 1; x++)
				for (int z = cz - 1; z <= cz + 1; z++)
					if (x >= 0 && x < 100 && z >= 0 && z < 100)
					{
						float there = ClickToMove.Mineral(maps[m], x, z);
						float dug = Mathf.Min(there, amount);
						((Array)maps[m][x])[z] = there - dug;
						load[m] += dug * kgPerUnit;
						left += there - dug;
					}
		return left;
	}

	void Dig()
	{
		float left = DigAround(digRate * Time.deltaTime);
		if (Load() >= capacity)
		{
			mode = 1;
		}
		else if (left < 0.01f)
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
		{
			genericUnit g = c.transform.root.GetComponent<genericUnit>();
			if (c.transform.root.position.x > 0 && g != null && g.getType() == 34) return true;
		}
		return false;
	}

	// The whole kg of each mineral on board go to the colony's stores; what is left of a kg stays on board for the next load.
	void Unload()
	{
		float yield = 1 + refineryBonus * UnitManager.techRefinery;
		int[] kg = new int[3];
		for (int m = 0; m < 3; m++)
		{
			kg[m] = (int)(load[m] * yield);
			load[m] -= kg[m] / yield;
		}
		UnitManager.resOre += kg[0];
		UnitManager.resGypsum += kg[1];
		UnitManager.resClay += kg[2];
		mode = 0;
		Camera.main.GetComponent<soundManager>().playSound(1004);
	}

	public override void OnMouseDown()
	{
		Select(23, 0.3f, "MINERAL EXTRACTOR\nStop on ore, gypsum or clay to mine it, then\nunload the load beside a refinery");
	}

	// 0 drives or waits, 1 full, 2 digging.
	public virtual int GetMode()
	{
		return mode;
	}

	// After the save's x:y:z: its type, the point it drives to, its mode and its load of each mineral (read back from [4] on).
	public virtual string GetSaveAction(int ty)
	{
		return SaveTarget(ty) + ":" + mode + ":" + levelGen.F(load[0]) + ":" + levelGen.F(load[1]) + ":" + levelGen.F(load[2]);
	}

	public virtual void SetSaveAction(string pI)
	{
		string[] saveD = LoadTarget(pI);
		mode = UnityBuiltins.parseInt(saveD[7]);
		for (int m = 0; m < 3; m++) load[m] = UnityBuiltins.parseFloat(saveD[8 + m]);
	}
}
