/*
 * Draws an 80-pixel bar of spawn buttons along the screen bottom. Three buttons instantiate
 * prefabs at once, while the rest only set UnitManager.placeObj to a code from 1 to 8, or set msg,
 * for whatever reads those values; UnitManager.uType picks the last button group.
 */
using UnityEngine;

[System.Serializable]
public class GUIHandler : MonoBehaviour
{
	[System.NonSerialized]
	public static string msg = "none";

	public GameObject prefabToSpawn;
	public GameObject prefabToSpawn2;
	public GameObject prefabToSpawn3;
	public GameObject prefabToSpawn4;
	/// <summary>
	/// The rover and astronaut both spawn here; the car uses spawnLocationCar instead.
	/// </summary>
	public Vector3 spawnLocation;
	public Vector3 spawnLocationCar;

	public void OnGUI () {
		 // The button rows at height-70 and height-40 sit inside this box, and the columns step
		 // 160 pixels from x=20.
		 GUI.Box (new Rect (0, Screen.height-80, Screen.width, 80), string.Empty);
		 
		 // Each click makes another copy with no rotation, and nothing limits how many are made.
		 if (GUI.Button(new Rect(20, Screen.height-70, 140, 20), "Spawn New Rover"))
			Instantiate(prefabToSpawn, spawnLocation, Quaternion.identity);
		if (GUI.Button(new Rect(20, Screen.height-40, 140, 20), "Spawn Astronaut"))
			Instantiate(prefabToSpawn2, spawnLocation, Quaternion.identity);
			
		if (GUI.Button(new Rect(180, Screen.height-70, 140, 20), "Spawn Car"))
		    Instantiate(prefabToSpawn3, spawnLocationCar, Quaternion.identity);
		if (GUI.Button(new Rect(180, Screen.height-40, 140, 20), "Spawn Greenhouse"))
			UnitManager.placeObj = 1;
		if (GUI.Button(new Rect(340, Screen.height-70, 140, 20), "Spawn Cryotank"))
			UnitManager.placeObj = 2;
		if (GUI.Button(new Rect(340, Screen.height-40, 140, 20), "Spawn Rocket"))
			UnitManager.placeObj = 3;
		if (GUI.Button(new Rect(500, Screen.height-70, 140, 20), "Spawn Storage"))
			UnitManager.placeObj = 4;
			
		// When uType is not 1, Hall takes the free slot under Storage, and column 660 holds Hall
		// Cross and Aviary.
		if (UnitManager.uType == 1){ // is Robot
			if (GUI.Button(new Rect(660, Screen.height-40, 140, 20), "Unpack Rocket"))
				msg = "unpackrocket";
			if (GUI.Button(new Rect(660, Screen.height-70, 140, 20), "Habitat"))
			UnitManager.placeObj = 7;
		}
		
		else{
			if (GUI.Button(new Rect(500, Screen.height-40, 140, 20), "Hall"))
			UnitManager.placeObj = 5;
			if (GUI.Button(new Rect(660, Screen.height-70, 140, 20), "Hall Cross"))
			UnitManager.placeObj = 6;
			if (GUI.Button(new Rect(660, Screen.height-40, 140, 20), "Aviary"))
			UnitManager.placeObj = 8;
		}
	}
}
