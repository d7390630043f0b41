using UnityEngine;

// A colonist (tag "Colonist", unit type 4), whom a colonist rocket brings (levelGen) and the monument clones: counts
// in the colony's population and needs 1 kg of food and 1 L of water per sol (menus.cs).
public class Colonist : MonoBehaviour
{
	public GameObject PatchCheck; // the object holding PatchManager
	public int uNumber;

	public void Start()
	{
		if (transform.root.position.x > 0)
		{
			UnitManager.resPop++;
			UnitManager.resFoodSub += 1;
			UnitManager.resWaterSub += 1;
			((PatchManager)PatchCheck.GetComponent(typeof(PatchManager))).CheckPopulation();
		}
	}

	public void SetID(int newID)
	{
		uNumber = newID;
	}

	// Its state, which the monument hands on to the colonist it brings: a colonist keeps none beyond its place.
	public string GetSave()
	{
		return "";
	}

	public void SetSave(string pI)
	{
	}
}
