using UnityEngine;

[System.Serializable]
public class bld_rocket : MonoBehaviour {
	private int landing = 1;
	/// <summary>
	/// Boxed as an object; the string concatenation below calls its ToString, so the label shows
	/// its number.
	/// </summary>
	private object fuel = 0;
	private int supplies;
	private int numRov;
	private int numAstronaut;
	private int numFood;
	private int numMeth;
	public int refuel = 0;

	public void  Start(){
	}

	public void Update () {

	}

	public void  OnMouseDown(){
		// Each click overwrites the shared static selectedText, replacing whatever another object
		// last stored there.
		GUIHandlerMars.selectedText = "MARS TRANSPORT\nFuel: "+fuel+"%\n";
	}
}
