using UnityEngine;
using UnityScript.Lang;

// A building site (Construction1x1/1x2/2x2/4x4, unit types 18/19/20/21), tagged "construction" while it waits for
// supply boxes. Its save "type:boxesNeeded:boxesDelivered:health" says what it becomes and how many boxes that takes
// (the box the astronaut drops when it starts the site is already counted: "8:2:1:0"). Each Build() is one box
// delivered; with the last one it turns into its building: the prefab for its type, at its place and rotation,
// with its unit number, and the site's cells of levelArr take the building's code.
public class construction : MonoBehaviour
{
	public GameObject[] buildings = new GameObject[45]; // the finished building prefab for each type code (index = type)
	public int type;
	public int cost; // boxes needed
	public int delivered; // boxes in
	public int health; // the save's last field ("full health" = 0 when the astronaut starts the site)
	public int rotation; // quarter turns, as mouseGrid.swap
	int uNumber;
	bool built;

	public void Start()
	{
		gameObject.tag = "construction";
	}

	public void SetID(int id)
	{
		uNumber = id;
	}

	public void SetRotation(int r)
	{
		rotation = r;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, rotation * 90, transform.eulerAngles.z);
	}

	// The building type code this site becomes (hides object.GetType, as the astronaut reads it as an int).
	public new int GetType()
	{
		return type;
	}

	// Boxes still needed: 1 means the next box finishes it.
	public int ToFinish()
	{
		return cost - delivered;
	}

	public bool GetBuilt()
	{
		return built;
	}

	// One supply box delivered.
	public void Build()
	{
		delivered++;
		if (delivered >= cost)
		{
			Finish();
		}
	}

	void Finish()
	{
		built = true;
		gameObject.tag = "Untagged";
		GameObject building = (GameObject)Instantiate(buildings[type], transform.position, transform.rotation);
		building.GetComponent<genericUnit>().unitType = type;
		levelGen.levelUnits[uNumber] = building;
		// every part of it that answers to SetID (genericUnit, bld_habitat2, bld_lander...) takes the unit number
		building.BroadcastMessage("SetID", uNumber, SendMessageOptions.DontRequireReceiver);

		// the cells marked with the site's own code (a solar panel's 18, a greenhouse's 19, a launchpad's 21) take the building's
		int site = GetComponent<genericUnit>().getType();
		Bounds footprint = GetComponent<Collider>().bounds; // the site's box covers its cells, turned as it is
		int sx = Mathf.RoundToInt(footprint.extents.x);
		int sz = Mathf.RoundToInt(footprint.extents.z);
		for (float x = transform.position.x - sx; x < transform.position.x + sx; x += 1)
		{
			for (float z = transform.position.z - sz; z < transform.position.z + sz; z += 1)
			{
				if (x > 0 && x < 100 && z > 0 && z < 100 && levelGen.levelArr[(int)x][(int)z] == site)
				{
					levelGen.levelArr[(int)x][(int)z] = type;
				}
			}
		}

		AstarPath.active.UpdateGraphs(building.GetComponent<genericUnit>().GetTotalBounds());
		Camera.main.GetComponent<soundManager>().playSound(1004);
		Destroy(gameObject);
	}

	public string GetSave()
	{
		return type + ":" + cost + ":" + delivered + ":" + health;
	}

	public void SetSave(string pI)
	{
		string[] s = pI.Split(':');
		type = UnityBuiltins.parseInt(s[0]);
		cost = UnityBuiltins.parseInt(s[1]);
		delivered = UnityBuiltins.parseInt(s[2]);
		health = UnityBuiltins.parseInt(s[3]);
	}
}
