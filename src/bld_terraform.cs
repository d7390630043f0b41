/*
 * When its parent sits at x > 0, adds one terraformer to the count, records it in PlayerPrefs for
 * this level and globally, and sets soil quality 1 on every farm-tagged object.
 */
using UnityEngine;

[System.Serializable]
public class bld_terraform : MonoBehaviour {
	public void  Start(){
		if (transform.parent.position.x > 0)
		{
			UnitManager.numTerraform++;
			PlayerPrefs.SetInt("patch_terraform"+UnitManager.LevStr, 1);
			PlayerPrefs.SetInt("patch_global_terraform", 1);
			GUIHandlerMars.patchglobal_terraform = 1;
			var farms = GameObject.FindGameObjectsWithTag("farm");
			foreach (var farm in farms)
			{
				(farm.GetComponentInChildren(typeof(bld_farm)) as bld_farm).SetSoilQ(1f);
			}
		}
	}
}
