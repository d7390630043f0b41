using UnityEngine;
using UnityScript.Lang;
using System.Globalization;

// A cryotank (unit type 22 water, 25 methane), built over ice or methane: each sol it extracts `rate` into its own
// store and the colony's total (UnitManager.resWaterTot / resMeth). It takes a slot (0..19, 0 = free) of
// UnitManager.cryoWaterArr / cryoMethaneArr and counts in cryoWaterNum / cryoMethaneNum, so that a lander refuelling
// from the colony's stores draws on it (bld_lander.Refuel calls Subtract); what it holds goes with it when it goes,
// but no more than the colony still holds (the mine burns methane and the colony drinks water from the total only).
public class bld_cryotank : MonoBehaviour
{
	public float rate = 10; // litres of water (kg of methane) extracted per sol
	public float stored; // the part of the colony's total held here
	public int currentSol;
	int slot = -1;
	bool methane;

	public void Start()
	{
		currentSol = UnitManager.sols;
		if (transform.root.position.x > 0)
		{
			methane = transform.root.GetComponent<genericUnit>().getType() == 25;
			object[] arr = methane ? UnitManager.cryoMethaneArr : UnitManager.cryoWaterArr;
			for (int i = 0; i < 20 && slot < 0; i++)
			{
				if (Equals(arr[i], 0))
				{
					slot = i;
					arr[i] = gameObject;
					if (methane) UnitManager.cryoMethaneNum++;
					else UnitManager.cryoWaterNum++;
				}
			}
		}
	}

	public void Update()
	{
		if (slot >= 0 && UnitManager.sols != currentSol)
		{
			currentSol = UnitManager.sols;
			stored += rate;
			if (methane) UnitManager.resMeth += rate;
			else UnitManager.resWaterTot += rate;
		}
	}

	// Drawn on by a refuelling lander, which has already taken the amount from the colony's total.
	public void Subtract(float f)
	{
		stored = Mathf.Max(0, stored - f);
	}

	// Demolished by an astronaut.
	public void Kill()
	{
		transform.root.GetComponent<genericUnit>().Kill(transform.root.GetComponent<genericUnit>().getType());
	}

	// Demolished, blown away or left with the scene: its slot frees and what it holds leaves the colony's total.
	public void OnDestroy()
	{
		if (slot >= 0)
		{
			if (methane)
			{
				UnitManager.cryoMethaneArr[slot] = 0;
				UnitManager.cryoMethaneNum--;
				UnitManager.resMeth -= Mathf.Min(stored, UnitManager.resMeth);
			}
			else
			{
				UnitManager.cryoWaterArr[slot] = 0;
				UnitManager.cryoWaterNum--;
				UnitManager.resWaterTot -= Mathf.Min(stored, UnitManager.resWaterTot);
			}
			slot = -1;
		}
	}

	public string GetSave()
	{
		return stored.ToString(CultureInfo.InvariantCulture);
	}

	public void SetSave(string pI)
	{
		stored = UnityBuiltins.parseFloat(pI);
	}
}
