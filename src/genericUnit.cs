using UnityEngine;
using System.Collections;

// What every unit and building of the colony has on its root: its type code, its unit number and its bounds.
// AstronautMove derives from it and overrides the astronaut's own commands.
public class genericUnit : MonoBehaviour
{
	public int unitType; // the type code (levelArr code) set on the prefab
	public int unitID;

	public virtual int getType() { return unitType; }
	public virtual void SetID(int id) { unitID = id; }
	public virtual int GetID() { return unitID; }

	// The box of every collider under the unit's root.
	public virtual Bounds GetTotalBounds()
	{
		Collider[] cols = transform.root.GetComponentsInChildren<Collider>();
		if (cols.Length == 0) return new Bounds(transform.root.position, Vector3.zero);
		Bounds b = cols[0].bounds;
		foreach (Collider c in cols) b.Encapsulate(c.bounds);
		return b;
	}
	public virtual Bounds GetMesh() { return GetTotalBounds(); }
	public virtual Vector3 GetBounds() { return GetTotalBounds().center; }

	// Removes the unit from the colony; the code says why (its own type when demolished, 500 + type when a dust devil kills it).
	public virtual void Kill(int code)
	{
		if (getType() == 1)
		{
			UnitManager.resPop--;
			UnitManager.resFoodSub -= 2;
			UnitManager.resWaterSub -= 1;
			if (code >= 500) UnitManager.resDeaths++;
		}
		for (int i = 0; i < levelGen.levelUnits.Length; i++) if (levelGen.levelUnits[i] == transform.root.gameObject) levelGen.levelUnits[i] = null;
		// its ground is free to walk and build on again
		Bounds ground = GetTotalBounds();
		transform.root.gameObject.SetActive(false);
		AstarPath.active.UpdateGraphs(ground);
		Destroy(transform.root.gameObject);
	}

	// The commands of a unit that walks and carries (AstronautMove overrides them).
	public virtual void OnMouseDown() { }
	public virtual void StopMove() { }
	public virtual void SetGender() { }
	public virtual void SetSaveGender(int gen) { }
	public virtual int GetGender() { return 0; }
	public virtual void StopWalking() { }
	public virtual object HasBox() { return 0; }
	public virtual string GetSaveAction() { return ""; }
	public virtual void SetSaveAction(string pI) { }
	public virtual int[] GetScale(int typ) { return new int[] { 1, 1 }; }
	public virtual void GetNewPath(Vector3 target) { }
	public virtual void FindFreeSpot() { }
	public virtual IEnumerator CheckTask() { yield break; }
}
