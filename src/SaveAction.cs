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
		GameObject[] Astronauts = null;
		
		var  SAstronauts = PlayerPrefs.GetString("SaveGameAction" + UnitManager.LevStr,"0");
		if (SAstronauts.Length > 2) {
			var  arAst = SAstronauts.Split(","[0]);
			for (var i=0; i<arAst.Length; i++) {
				var  arAstParts = arAst[i].Split(":"[0]);
				if (UnityBuiltins.parseInt(UnityBuiltins.parseFloat(arAstParts[0])) != 0) {
					if (UnityBuiltins.parseInt(arAstParts[3]) == 1) {
						Astronauts = GameObject.FindGameObjectsWithTag("astronaut");
						foreach (var Astronaut2 in Astronauts) {
							if (UnityBuiltins.parseInt(Astronaut2.transform.position.x)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(arAstParts[0])))
								if (UnityBuiltins.parseInt (Astronaut2.transform.position.z)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(arAstParts[2])))
									 (Astronaut2.GetComponent(typeof(AstronautMove)) as AstronautMove)
										 .SetSaveAction(arAst[i].Split(":"[0], 5)[4]);
						}
					} else if (UnityBuiltins.parseInt(arAstParts[3]) == 23) { // miner
					Astronauts = GameObject.FindGameObjectsWithTag("miner");
						foreach (var Astronaut2 in Astronauts) {
							if (UnityBuiltins.parseInt(Astronaut2.transform.position.x)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(arAstParts[0])))
								if (UnityBuiltins.parseInt (Astronaut2.transform.position.z)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(arAstParts[2])))
									 (Astronaut2.GetComponentInChildren(typeof(miner)) as miner)
										 .SetSaveAction(arAst[i]);
						}
					} else if (UnityBuiltins.parseInt(arAstParts[3]) == 27) { // dozer
						Astronauts = GameObject.FindGameObjectsWithTag("dozer");
						foreach (var Astronaut2 in Astronauts) {
							if (UnityBuiltins.parseInt(Astronaut2.transform.position.x)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(arAstParts[0])))
								if (UnityBuiltins.parseInt (Astronaut2.transform.position.z)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(arAstParts[2])))
									 (Astronaut2.GetComponentInChildren(typeof(dozer)) as dozer)
										 .SetSaveAction(arAst[i]);
						}
					} else if (UnityBuiltins.parseInt(arAstParts[3]) == 36) { // forklift
						Astronauts = GameObject.FindGameObjectsWithTag("forklift");
						foreach (var Astronaut2 in Astronauts) {
							if (UnityBuiltins.parseInt(Astronaut2.transform.position.x)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(arAstParts[0])))
								if (UnityBuiltins.parseInt (Astronaut2.transform.position.z)==UnityBuiltins.parseInt(UnityBuiltins.parseFloat(arAstParts[2])))
									 (Astronaut2.GetComponent(typeof(forklift)) as forklift)
										 .SetSaveAction(arAst[i]);
						}
					}
				}
			}
		}
		
		Destroy(gameObject);
	}
}
