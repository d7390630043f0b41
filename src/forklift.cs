using UnityEngine;
using Boo.Lang.Runtime;

// The forklift (unit type 36, tag "forklift", on the unit's root): carries up to six supply boxes that astronauts
// put on and take off its forks, drives as the rover does (ClickToMove, its base) along an A* path, and turns its
// forks toward an astronaut that comes for a box (SetRotTarget). While not selected and loaded, its AI (GetAI: 0 when
// idle) takes the boxes to a broken building or a construction site, which it claims in UnitManager.forkliftTaskArr.
public class forklift : ClickToMove
{
	public float reach = 1.5f; // how near the site's box it hands over boxes
	public float waitForAstronaut = 10; // seconds its AI waits after turning toward an astronaut
	public int boxes;
	int ai; // 1 while taking boxes to aiSite
	GameObject aiSite;
	int forkIndex;
	float aiTimer;

	public override void Start()
	{
		base.Start();
		if (transform.position.x > 0)
		{
			forkIndex = UnitManager.numForklift;
			UnitManager.forkliftTaskArr[forkIndex] = 0;
			UnitManager.numForklift++;
		}
	}

	public override void Update()
	{
		if (UnitManager.CurrentUnit == GetID()) Steer();
		else if (ai == 0 && boxes > 0 && transform.position.x > 0 && GetSnap() < SnapTo && Time.time > aiTimer)
		{
			aiTimer = Time.time + 2;
			FindWork();
		}
		if (ai == 1)
		{
			if (aiSite == null || (aiSite.tag != "broken" && aiSite.tag != "construction")) StopAI();
			else if (NearSite())
			{
				targetPosition = transform.position;
				HandOver();
			}
			else if (GetSnap() < SnapTo) StopAI(); // the path ended short of the site
		}
		Drive();
	}

	// The player's move stops its AI.
	public override void Move(Vector3 dest)
	{
		StopAI();
		base.Move(dest);
	}

	// The nearest broken building, else the nearest construction site, that no astronaut or other forklift claimed.
	void FindWork()
	{
		string[] tags = { "broken", "construction" };
		foreach (string tag in tags)
		{
			float bestDist = 100;
			foreach (GameObject site in GameObject.FindGameObjectsWithTag(tag))
			{
				if (site.transform.position.x <= 0) continue;
				if (tag == "construction" && site.transform.root.GetComponent<construction>().GetBuilt()) continue;
				float dist = Vector3.Distance(site.transform.position, transform.position);
				if (dist < bestDist && !Claimed(site.transform.root.GetComponent<genericUnit>().GetID()))
				{
					aiSite = site;
					bestDist = dist;
				}
			}
			if (aiSite != null) break;
		}
		if (aiSite == null) return;
		int siteID = aiSite.transform.root.GetComponent<genericUnit>().GetID();
		ai = 1;
		UnitManager.forkliftTaskArr[forkIndex] = siteID;
		targetPosition = new Vector3(aiSite.transform.position.x, transform.position.y, aiSite.transform.position.z);
		GetComponent<AstarAI>().NewPath(targetPosition, 0, siteID);
		if (GetComponent<AstarAI>().GetError(siteID))
		{
			targetPosition = transform.position;
			StopAI();
		}
	}

	bool Claimed(int id)
	{
		for (int k = 0; k < UnitManager.numAstronaut; k++)
			if (RuntimeServices.EqualityOperator(UnitManager.astroTaskArr[k], id)) return true;
		for (int k = 0; k < UnitManager.numForklift; k++)
			if (k != forkIndex && RuntimeServices.EqualityOperator(UnitManager.forkliftTaskArr[k], id)) return true;
		return false;
	}

	bool NearSite()
	{
		Bounds b = aiSite.transform.root.GetComponent<genericUnit>().GetMesh();
		Vector3 p = transform.position;
		p.y = b.center.y;
		return b.SqrDistance(p) < reach * reach;
	}

	// One box a frame: it repairs the broken building, or goes into the construction until it is finished.
	void HandOver()
	{
		if (aiSite.tag == "broken")
		{
			int t = aiSite.transform.root.GetComponent<genericUnit>().getType();
			if (t == 24) aiSite.transform.root.GetComponent<bld_ogen>().Repair();
			else if (t == 37) aiSite.transform.root.GetComponent<bld_recycle>().Repair();
			else if (t == 39) aiSite.transform.root.GetComponent<bld_radar>().Repair();
			Camera.main.GetComponent<soundManager>().playSound(1004);
			SubBox();
			StopAI();
			return;
		}
		construction site = aiSite.transform.root.GetComponent<construction>();
		if (site.GetBuilt())
		{
			StopAI();
			return;
		}
		bool last = site.ToFinish() == 1;
		site.Build();
		SubBox();
		if (last || boxes == 0) StopAI();
	}

	void StopAI()
	{
		ai = 0;
		aiSite = null;
		UnitManager.forkliftTaskArr[forkIndex] = 0;
	}

	public override void OnMouseDown()
	{
		Select(36, 0.2f, "FORKLIFT\nCarries up to six supply boxes\nDeselect to automate construction and repair");
	}

	// Stops and turns the forks toward an astronaut coming for a box (at once: one that stands near touches it in a
	// moment, and IsTarget is asked then), and waits for it a while.
	public virtual void SetRotTarget(Vector3 pos)
	{
		StopAI();
		aiTimer = Time.time + waitForAstronaut;
		targetPosition = transform.position;
		Vector3 look = pos - transform.position;
		look.y = 0;
		transform.rotation = Quaternion.LookRotation(look);
	}

	// Whether a point (an astronaut) stands in front of the forks.
	public virtual bool IsTarget(Vector3 pos)
	{
		Vector3 toPos = pos - transform.position;
		toPos.y = 0;
		Vector3 forks = transform.forward;
		forks.y = 0;
		return Vector3.Angle(forks, toPos) < 60;
	}

	public virtual int GetBoxes()
	{
		return boxes;
	}

	public virtual int HasBox()
	{
		return boxes > 0 ? 1 : 0;
	}

	public virtual void AddBox()
	{
		boxes++;
	}

	public virtual void SubBox()
	{
		boxes--;
	}

	public virtual int GetAI()
	{
		return ai;
	}

	// After the save's x:y:z: its type, the point it drives to and its boxes (read back from [4] on).
	public virtual string GetSaveAction(int ty)
	{
		return SaveTarget(ty) + ":" + boxes;
	}

	public virtual void SetSaveAction(string pI)
	{
		boxes = UnityScript.Lang.UnityBuiltins.parseInt(LoadTarget(pI)[7]);
	}
}
