/*
 * Turns the main camera in place while the mouse is within 150 pixels of a screen edge: left and
 * right edges change yaw, bottom and top edges raise and lower pitch, at 80 degrees per second. A
 * left click hands control back to MouseRtsJS, disables this script, detaches the camera from any
 * parent and resets it to pitch 60 at position 58, 19, 35.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MouseRtsJS2 : MonoBehaviour
{
	public  int  ScrollArea = 150;                       
	[System.NonSerialized]
	public static  int  ScrollSpeed = 80;                       
	
	public virtual void  Awake (){
		ScrollArea = 150;
		ScrollSpeed = 80;
	}
	
	public virtual void  Update (){
		if (!(Input.mousePosition.x >= ScrollArea)) {
			// Scaling by Time.deltaTime keeps the turn rate in degrees per second whatever the
			// frame rate.
			var r= Camera.main.transform.rotation.eulerAngles.y - ScrollSpeed * Time.deltaTime;
			var rt = Camera.main.transform.rotation;
			var euA = rt.eulerAngles;
			euA.y = r;
			rt.eulerAngles = euA;
			Camera.main.transform.rotation = rt;
		}
		
		if (!(Input.mousePosition.x < Screen.width - ScrollArea)) {
			var r= Camera.main.transform.rotation.eulerAngles.y + ScrollSpeed * Time.deltaTime;
			var rt = Camera.main.transform.rotation;
			var euA = rt.eulerAngles;
			euA.y = r;
			rt.eulerAngles = euA;
			Camera.main.transform.rotation = rt;
		}
		
		if (!(Input.mousePosition.y >= ScrollArea)) {
			var r= Camera.main.transform.rotation.eulerAngles.x + ScrollSpeed * Time.deltaTime;
			var rt = Camera.main.transform.rotation;
			var euA = rt.eulerAngles;
			euA.x = r;
			rt.eulerAngles = euA;
			Camera.main.transform.rotation = rt;
		}
		if (!(Input.mousePosition.y <= Screen.height - ScrollArea)) {
			var r= Camera.main.transform.rotation.eulerAngles.x - ScrollSpeed * Time.deltaTime;
			var rt = Camera.main.transform.rotation;
			var euA = rt.eulerAngles;
			euA.x = r;
			rt.eulerAngles = euA;
			Camera.main.transform.rotation = rt;
		}

		if (Input.GetKeyDown (KeyCode.Mouse0)) {
			Camera.main.GetComponent<MouseRtsJS>().enabled = true;
			Camera.main.GetComponent<MouseRtsJS2>().enabled = false;
			Camera.main.transform.parent = null;
			var rt = Camera.main.transform.rotation;
			rt.eulerAngles = new Vector3(60.0f,0,0.0f);
			Camera.main.transform.rotation = rt;
			Camera.main.transform.position = new Vector3(58.0f,19.0f,35.0f);
		}
	}
}
