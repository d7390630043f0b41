/*
 * Sets this camera to a fixed 170-pixel viewport and starts it disabled.
 */
using UnityEngine;

public class ME_Mars : MonoBehaviour {

	public void Start () {

		GetComponent<Camera>().pixelRect = new Rect(441, 86, 170, 170);
		GetComponent<Camera>().enabled = false;

	}

}
