using UnityEngine;
using UnityScript.Lang;

// A hall segment (unit type 15 straight, 16 junction, 45 airlock; 41 the old junction): counted in UnitManager.numHall
// (after the first hall, mouseGrid wants new halls beside one), holds the air (a pressurised building) that the oxygen blocks
// bring through its "colonistTarget" child, and at a junction sends the air on. Its doors (a straight hall's two ends,
// a junction's four sides) stay shut until the player opens them: a shut door is a "HallCap" that stops the air
// ("open the left door so that oxygen can flow to the habitat", tutorial). An airlock opens its doors for the
// astronauts who pass.
public class bld_hall : bld_pressurised
{
	public GameObject air; // the oxygen block (oBlock) prefab, as bld_ogen's
	public Animation door1; // airlock doors (children "airlockDoorParent1"/"airlockDoorParent2")
	public Animation door2;
	public int[] sides = { 2, 2, 2, 2 }; // the first four save fields, as the builder gives them ("2:2:2:2:0"): 2 door shut, 0 open
	public GameObject[] doors = new GameObject[4]; // each side's door (a "HallCap" trigger): 0 +z, 1 +x, 2 -z, 3 -x of the hall; none on a wall
	public float dist = 2; // one hall along: where a junction puts the air it sends on
	bool counted;

	public void Start()
	{
		ShowDoors();
		if (transform.position.x > 0)
		{
			UnitManager.numHall++;
			counted = true;
		}
	}

	// Demolished, blown away or left with the scene.
	public void OnDestroy()
	{
		if (counted)
		{
			UnitManager.numHall--;
			counted = false;
		}
	}

	// A junction sends the air on: one block each way but back where it came from and through its shut doors (dir is
	// the block's way, as oBlock.SetDirectionFixed takes it: 1 -z, 2 -x, 3 +z, 4 +x), with what air it has left and its mode.
	public void CreateThree(int dir, int oxy, int mode)
	{
		int back = dir + 2;
		if (back > 4)
		{
			back -= 4;
		}
		for (int d = 1; d <= 4; d++)
		{
			if (d != back && !Shut(d))
			{
				float x = transform.position.x;
				float z = transform.position.z;
				if (d == 1) z -= dist;
				else if (d == 2) x -= dist;
				else if (d == 3) z += dist;
				else x += dist;
				GameObject tmp = (GameObject)Instantiate(air, new Vector3((int)x, 1, (int)z), Quaternion.identity);
				tmp.GetComponent<oBlock>().SetDirectionFixed(d);
				tmp.GetComponent<oBlock>().SetMode(mode);
				tmp.GetComponent<oBlock>().SetAir(oxy);
			}
		}
	}

	// Whether a shut door closes the side that the way d (as in CreateThree) leads out of.
	bool Shut(int d)
	{
		Vector3 way = new Vector3(d == 4 ? 1 : d == 2 ? -1 : 0, 0, d == 3 ? 1 : d == 1 ? -1 : 0);
		for (int i = 0; i < 4; i++)
		{
			if (doors[i] != null && sides[i] == 2 && Vector3.Dot(doors[i].transform.position - transform.position, way) > 0.1f)
			{
				return true;
			}
		}
		return false;
	}

	// The player opens or shuts a door (the HUD's door buttons).
	public void OpenDoor(int side)
	{
		if (doors[side] != null)
		{
			sides[side] = sides[side] == 2 ? 0 : 2;
			ShowDoors();
		}
	}

	// 2 shut, 0 open, -1 no door on that side.
	public int GetDoor(int side)
	{
		return doors[side] != null ? sides[side] : -1;
	}

	// Where the door lies as the camera shows it (north up): "Up", "Right", "Down" or "Left".
	public string DoorName(int side)
	{
		Vector3 d = doors[side].transform.position - transform.position;
		if (Mathf.Abs(d.x) > Mathf.Abs(d.z))
		{
			return d.x > 0 ? "Right" : "Left";
		}
		return d.z > 0 ? "Up" : "Down";
	}

	void ShowDoors()
	{
		for (int i = 0; i < 4; i++)
		{
			if (doors[i] != null)
			{
				doors[i].SetActive(sides[i] == 2);
			}
		}
	}

	// An astronaut passes an airlock door (1 or 2).
	public void PlayDoor(int d)
	{
		if (d == 1)
		{
			door1.Play();
		}
		else
		{
			door2.Play();
		}
	}

	public new string GetSave()
	{
		return sides[0] + ":" + sides[1] + ":" + sides[2] + ":" + sides[3] + ":" + oxygen;
	}

	// The save, and the hall type it is built as (the Lev 10 road prefab serves both 16 and 45).
	public void SetSave(string pI, int t)
	{
		string[] s = pI.Split(':');
		for (int i = 0; i < 4; i++)
		{
			sides[i] = UnityBuiltins.parseInt(s[i]);
		}
		oxygen = UnityBuiltins.parseInt(s[4]);
		GetComponent<genericUnit>().unitType = t;
		ShowDoors();
	}
}
