using UnityEngine;
using UnityScript.Lang;
using System.Globalization;

// A colonist (tag "Colonist"): counts in the colony's population (1 kg of food and 1 L of water per sol, menus.cs)
// and walks from building to building inside the colony: from the "colonistTarget" trigger it stands at to a
// neighbouring one within reach, pausing at each. Its save is the point it walks to.
public class Colonist : MonoBehaviour
{
	public float speed = 1;
	public float reach = 2.5f; // how far the next colonistTarget may be
	public float pause = 2; // seconds it stays at each stop
	public GameObject PatchCheck; // the object holding PatchManager
	public int uNumber;
	Vector3 targetPosition;
	float nextMove;

	public void Start()
	{
		if (targetPosition.x <= 0)
		{
			targetPosition = transform.root.position;
		}
		if (transform.root.position.x > 0)
		{
			UnitManager.resPop++;
			UnitManager.resFoodSub += 1;
			UnitManager.resWaterSub += 1;
			((PatchManager)PatchCheck.GetComponent(typeof(PatchManager))).CheckPopulation();
		}
	}

	public void Update()
	{
		Transform body = transform.root;
		if (body.position.x <= 0)
		{
			return;
		}
		Vector3 target = new Vector3(targetPosition.x, body.position.y, targetPosition.z);
		if (Vector3.Distance(body.position, target) > 0.01f)
		{
			body.position = Vector3.MoveTowards(body.position, target, Time.deltaTime * speed);
			nextMove = Time.time + pause;
		}
		else if (Time.time > nextMove)
		{
			nextMove = Time.time + pause;
			Collider[] near = Physics.OverlapSphere(body.position, reach);
			int count = 0;
			for (int i = 0; i < near.Length; i++)
			{
				if (near[i].name == "colonistTarget" && Vector3.Distance(Flat(near[i].transform.position), Flat(body.position)) > 0.1f)
				{
					near[count++] = near[i];
				}
			}
			if (count > 0)
			{
				targetPosition = near[Random.Range(0, count)].transform.position;
				Vector3 dir = Flat(targetPosition) - Flat(body.position);
				body.rotation = Quaternion.LookRotation(dir);
			}
		}
	}

	static Vector3 Flat(Vector3 v)
	{
		return new Vector3(v.x, 0, v.z);
	}

	public void SetID(int newID)
	{
		uNumber = newID;
	}

	public string GetSave()
	{
		return targetPosition.x.ToString(CultureInfo.InvariantCulture) + ":" + targetPosition.z.ToString(CultureInfo.InvariantCulture);
	}

	public void SetSave(string pI)
	{
		string[] s = pI.Split(':');
		targetPosition = new Vector3(UnityBuiltins.parseFloat(s[0]), 0, UnityBuiltins.parseFloat(s[1]));
	}
}
