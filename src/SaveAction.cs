using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class SaveAction : MonoBehaviour
{
	public  float  sT;
	public  int  gogo;
	public virtual void  Start (){
		sT = Time.time;
		gogo = 0;
	}
	
	public virtual void  Update (){
		if (!(Time.time <= sT + 4)) if (gogo == 0) { gogo = 1; Lo(); }
	}
	
	public virtual void  Lo (){
		GameObject[] units = null;
		
		var  savedActions = PlayerPrefs.GetString("SaveGameAction" + UnitManager.LevStr,"0");
		// Skips the default "0" and empty or very short values. Entries are split on commas and
		// fields on colons: [0] is x, [2] is z, [3] is the unit type code.
		if (savedActions.Length > 2) {
			var  entries = savedActions.Split(","[0]);
			for (var i=0; i<entries.Length; i++) {
				var  parts = entries[i].Split(":"[0]);
				// An entry whose x reads as 0 is skipped.
				if (UnityBuiltins.parseInt(UnityBuiltins.parseFloat(parts[0])) != 0) {
					if (UnityBuiltins.parseInt(parts[3]) == 1) {
						units = GameObject.FindGameObjectsWithTag("astronaut");
						foreach (var unit in units) {
							// A unit is matched when its integer x and z equal the saved ones.
							if (UnityBuiltins.parseInt(unit.transform.position.x)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(parts[0])))
								if (UnityBuiltins.parseInt (unit.transform.position.z)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(parts[2])))
									 (unit.GetComponent(typeof(AstronautMove)) as AstronautMove)
										 .SetSaveAction(entries[i].Split(":"[0], 5)[4]);
						}
					} else if (UnityBuiltins.parseInt(parts[3]) == 23) { // miner
					units = GameObject.FindGameObjectsWithTag("miner");
						foreach (var unit in units) {
							if (UnityBuiltins.parseInt(unit.transform.position.x)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(parts[0])))
								if (UnityBuiltins.parseInt (unit.transform.position.z)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(parts[2])))
									 (unit.GetComponentInChildren(typeof(miner)) as miner)
										 .SetSaveAction(entries[i]);
						}
					} else if (UnityBuiltins.parseInt(parts[3]) == 27) { // dozer
						units = GameObject.FindGameObjectsWithTag("dozer");
						foreach (var unit in units) {
							if (UnityBuiltins.parseInt(unit.transform.position.x)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(parts[0])))
								if (UnityBuiltins.parseInt (unit.transform.position.z)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(parts[2])))
									 (unit.GetComponentInChildren(typeof(dozer)) as dozer)
										 .SetSaveAction(entries[i]);
						}
					} else if (UnityBuiltins.parseInt(parts[3]) == 36) { // forklift
						units = GameObject.FindGameObjectsWithTag("forklift");
						foreach (var unit in units) {
							if (UnityBuiltins.parseInt(unit.transform.position.x)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(parts[0])))
								if (UnityBuiltins.parseInt (unit.transform.position.z)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(parts[2])))
									 (unit.GetComponent(typeof(forklift)) as forklift)
										 .SetSaveAction(entries[i]);
						}
					}
				}
			}
		}
		
		Destroy(gameObject);
	}
}
