/*
 * Records achievement flags in PlayerPrefs, keyed per level by appending UnitManager.LevStr, plus
 * a global flag for most awards. Every check first skips when the level's stored weatherLevel is
 * exactly 99. The population and research awards also set GUIHandlerMars.exitmenu, play sound 1008
 * and copy the global flag into a GUIHandlerMars field.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PatchManager : MonoBehaviour
{
	public virtual void  CheckTerraform (){
		// A level with no stored weatherLevel reads the default 120, so it still passes this
		// check.
		if (PlayerPrefs.GetInt ("weatherLevel" + UnitManager.LevStr, 120) != 99) {
			 if (UnitManager.numTerraform > 0)
				 PlayerPrefs.SetInt("patch_terraform" + UnitManager.LevStr, 1);
		}
	}
	
	public virtual void  CheckPopulation (){
		if (PlayerPrefs.GetInt ("weatherLevel" + UnitManager.LevStr, 120) != 99) {
			if (UnitManager.resPop > 99) 
			if ( PlayerPrefs.GetInt("patch_pop100" + UnitManager.LevStr,0) == 0 )  {
				PlayerPrefs.SetInt("patch_pop100" + UnitManager.LevStr,1);
				GUIHandlerMars.exitmenu = 5; 
				((Camera.main.GetComponent(typeof(soundManager))) as soundManager) .playSound(1008);
				PlayerPrefs.SetInt("patch_global_pop100",1);
				GUIHandlerMars.patchglobal_pop100 = 1;
			}

			if (UnitManager.resPop > 35) 
			if ( PlayerPrefs.GetInt("patch_pop36" + UnitManager.LevStr,0) == 0 ) 
			if (UnitManager.resDeaths == 0)  {
				PlayerPrefs.SetInt("patch_pop36" + UnitManager.LevStr,1);
				GUIHandlerMars.exitmenu = 6; 
				((Camera.main.GetComponent(typeof(soundManager))) as soundManager) .playSound(1008);
				PlayerPrefs.SetInt("patch_global_pop36",1);
				GUIHandlerMars.patchglobal_pop36 = 1;
			}
		}
	}
	

	public virtual void  CheckResearch (){
		if (PlayerPrefs.GetInt ("weatherLevel" + UnitManager.LevStr, 120) != 99) {
			 // Example: techRefinery 2 plus techArmor 1 gives 3, which passes; techFarm must
			 // separately reach 3.
			 if ((UnitManager.techRefinery + UnitManager.techArmor) > 2) 
			     if (UnitManager.techFarm > 2)
			     	if ( PlayerPrefs.GetInt("patch_research" + UnitManager.LevStr,0) == 0 )  {
				 		PlayerPrefs.SetInt("patch_research" + UnitManager.LevStr,1);
				 		GUIHandlerMars.exitmenu = 7; 
					 	((Camera.main.GetComponent(typeof(soundManager))) as soundManager) .playSound(1008);
					 	PlayerPrefs.SetInt("patch_global_research",1);
					 	GUIHandlerMars.patchglobal_research = 1;
					}
		}
	}

	public virtual void  CheckMonument (){
		if (PlayerPrefs.GetInt ("weatherLevel" + UnitManager.LevStr, 120) != 99) {
			// There is no threshold or once-only guard here, so each call rewrites both flags and
			// shows no menu.
			PlayerPrefs.SetInt("patch_monument" + UnitManager.LevStr,1);
			PlayerPrefs.SetInt("patch_global_monument",1);
		}
	}
	
}
