/*
 * Pans and zooms a camera from keyboard axes, screen-edge mouse position and the mouse wheel. Each
 * frame Update builds a step in screen terms, turns it by the quarter-turn index camRot into world
 * x/z, stops motion past the map bounds, eases height toward vertPos and moves BackPlane by the
 * same step. Rotate sets the camera yaw in 90° steps and advances camRot, so it and Update's step
 * mapping must stay matched. Update also runs hotkeys for GUIHandlerMars, with a shared
 * half-second cooldown, and cycles the view between astronauts. The zoom target is stored in
 * PlayerPrefs under "zoom".
 */
using UnityEngine;
using System;

[System.Serializable]
public class MouseRtsJS : MonoBehaviour
{
	public  int  LevelArea;                        
	public  int  ScrollArea;                        
	[System.NonSerialized]
	public static  int  ScrollSpeed;                 
	[System.NonSerialized]
	public static  int  ScrollSpeedConst;                 
	public  int  DragSpeed;                        
	public  int  ZoomSpeed;                         
	public  int  ZoomMin;
	public  int  ZoomMax;                          
	public  float  PanSpeed;                       
	public  float  PanAngleMin;                    
	public  float  PanAngleMax;
	public  object  translationRot;
	public  LayerMask  lMask;
	[System.NonSerialized]
public static  int  vertPos;
	private  float  curY;
	private  float  fVertPos;
	public  GameObject  camLight;
	public  GameObject  BackPlane;
	public  Vector3  tmp = new Vector3();
	public  Vector3  aPosition;
	public  Vector3  startingTmp;
	public  Ray  ray;
	[System.NonSerialized]
public static  int  camRot;
	/// <summary>
	/// Time.time of the last accepted Resource, Notifications or Cycle input, boxed as object and
	/// read back with Convert.ToSingle. All three share it, so firing one blocks the others for 0.5
	/// s.
	/// </summary>
	public  object  tC;
	public  Transform  CamPos;
	public  Rigidbody  CamPosRigid;
	public  float  smooth;
	public  int  thisAstro;
	/// <summary>
	/// Per-frame world x and z step, boxed as object; Update sets both before reading them.
	/// </summary>
	public  object  fX;
	public  object  fZ;

	/// <summary>
	/// Sets defaults, replacing any Inspector values; Start runs later and overrides several of
	/// them.
	/// </summary>
	public virtual void  Awake (){
		thisAstro = 0;
		LevelArea = 10;
		ScrollArea = 25;
		ScrollSpeed = 8;
		ScrollSpeedConst = 8;
		DragSpeed = 100;
		ZoomSpeed = 25;
		ZoomMin = 20;
		ZoomMax = 100;
		PanSpeed = 50.0f;
		PanAngleMin = 25.0f;
		PanAngleMax = 60.0f;
		vertPos = PlayerPrefs.GetInt("zoom",23);
		curY = 0;
		fVertPos = 0;
		aPosition = Vector3.zero;
		startingTmp = Vector3.zero;
		camRot = 0;
		tC = Time.time;
	}

	/// <summary>
	/// Needs a Camera on this object, since CamPos is taken from it. The camera starts at x 58, z
	/// 35 and the saved zoom height.
	/// </summary>
	public virtual void  Start (){
		aPosition = new Vector3(72.0f,0,42.0f);
		startingTmp = new Vector3(58.0f,0,35.0f);
		startingTmp.y = PlayerPrefs.GetInt("zoom",23);
		Camera.main.transform.position = startingTmp;
		vertPos = PlayerPrefs.GetInt("zoom",23);
		ScrollSpeed = PlayerPrefs.GetInt ("scrollSpeed", 8);
		ScrollSpeedConst = ScrollSpeed;
		CamPos = GetComponent<Camera>().transform;
		CamPosRigid = GetComponent<Rigidbody>();
	}
	
	public virtual void  Update (){
		var  tmp = Vector3.zero;

		smooth = Time.smoothDeltaTime;

		// Full axis with ScrollSpeed 8 and a 0.016 s frame gives 1 × 8 × 0.016 × 1.6 ≈ 0.2 units
		// of movement.
		tmp += new Vector3 (Input.GetAxis ("Horizontal") * ScrollSpeed * smooth * 1.6f, 0, Input.GetAxis ("Vertical") * 1.6f * ScrollSpeed * smooth);

		if (!(Input.mousePosition.x >= ScrollArea)) 
			tmp += Vector3.right * -ScrollSpeed * smooth;
		
		if (!(Input.mousePosition.x < Screen.width - ScrollArea)) 
			tmp += Vector3.right * ScrollSpeed * smooth;
		
		if (!(Input.mousePosition.y >= ScrollArea)) 
			tmp += Vector3.forward * -ScrollSpeed * smooth;
		
		// Top-edge scrolling is skipped while the mouse x lies from 80 to 212 pixels.
		if (!(Input.mousePosition.y <= Screen.height - ScrollArea)) {
			if (Input.mousePosition.x < 80 || !(Input.mousePosition.x <= (90*2)+32)) 
				tmp += Vector3.forward * ScrollSpeed * smooth;
		}
		
		var aPosition = CamPos.position + tmp;
		
		// Screen right maps to world +x at camRot 0, +z at 1, −x at 2 and −z at 3; screen up turns
		// the same way a quarter ahead.
		if (camRot == 0) {
			fX = tmp.x;
			fZ = tmp.z;
		} else if (camRot == 1) {
			fX = - tmp.z;
			fZ = tmp.x;
		} else if (camRot == 2) {
			fX = - tmp.x;
			fZ = - tmp.z;
		} else {
			fX = tmp.z;
			fZ = - tmp.x;
		}
		
		// A bound only cancels motion further outward, so the camera can always move back inside x
		// −10 to 110 and z −16 to 95.
		if (!(aPosition.x >= -10) && Convert.ToSingle(fX) < 0) fX = 0;
		if (!(110 >= aPosition.x) && Convert.ToSingle(fX) > 0) fX = 0;
		if ((aPosition.y < ZoomMin) || !(ZoomMax >= aPosition.y)) tmp.y = 0;
		if (!(aPosition.z >= -16) && Convert.ToSingle(fZ) < 0) fZ = 0;
		if (!(aPosition.z <= 95) && Convert.ToSingle(fZ) > 0) fZ = 0;
		
		if (Input.GetKeyDown ("=")) {
			if (vertPos > 18)
				vertPos-=4;
			PlayerPrefs.SetInt ("zoom", vertPos);
		}

		if (Input.GetKeyDown ("-")) {
			if (vertPos < 100)
				vertPos+=4;
			PlayerPrefs.SetInt ("zoom", vertPos); 
		}

		// Wheel zoom runs only with the help window closed and the pointer outside any open
		// resource or bac window. The pointer y is flipped because GUI rects count from the top of
		// the screen.
		if (GUIHandlerMars.helpWindow == 0)
			if (!(Input.GetAxis ("Mouse ScrollWheel") >= 0)) {
				if (GUIHandlerMars.resWindow == 0 || !GUIHandlerMars.resWindowRect.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
				if (GUIHandlerMars.bacWindow == 0 || !GUIHandlerMars.bacWindowRect.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y))) 
				if (vertPos < 100) {
					vertPos+=4;
					PlayerPrefs.SetInt ("zoom", vertPos);
				}
			} else if (!(Input.GetAxis ("Mouse ScrollWheel") <= 0)) 
				if (GUIHandlerMars.resWindow == 0 || !GUIHandlerMars.resWindowRect.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
				if (GUIHandlerMars.bacWindow == 0 || !GUIHandlerMars.bacWindowRect.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
				if (vertPos > 18) {
					vertPos-=4;
					
					PlayerPrefs.SetInt ("zoom", vertPos);
				}

		// Height moves a fraction smooth × 6 of the remaining gap each frame rather than jumping
		// to vertPos.
		CamPos.position = new Vector3(CamPos.position.x + Convert.ToSingle(fX),Mathf.Lerp(CamPos.position.y,(float)vertPos,smooth*6),CamPos.position.z + Convert.ToSingle(fZ));

		// BackPlane follows the camera's horizontal step but keeps its own height.
		var planePos = BackPlane.transform.position;
		planePos.x += Convert.ToSingle(fX);
		planePos.z += Convert.ToSingle(fZ);
		BackPlane.transform.position = planePos;

		if (Input.GetAxis ("Resource")!=0) {
			if (Time.time - Convert.ToSingle(tC) > 0.5f) {
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GUIHandlerMars>().SwitchMap();
				tC = Time.time;
			}
		}
	
		if (Input.GetKeyDown ("m") || Input.GetKeyDown (KeyCode.Escape)) 
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GUIHandlerMars>().GoMenu ();

		if (Input.GetAxis ("Notifications") != 0) {
			if (Time.time - Convert.ToSingle(tC) > 0.5f) {
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GUIHandlerMars>().SwitchNotifications();
				tC = Time.time;
			}
		}

		if (Input.GetAxis ("Cycle") != 0) {
			if (Time.time - Convert.ToSingle(tC) > 0.5f) {
				// thisAstro is advanced before use and wraps to 0, so with three astronauts
				// presses pick indexes 1, 2, 0. An astronaut at x 0 or below is selected in the
				// count but not shown.
				GameObject[] astronauts = GameObject.FindGameObjectsWithTag("astronaut");
				if (astronauts.Length > 0) {
				thisAstro++;
				if (thisAstro >= astronauts.Length) thisAstro = 0;

				if (astronauts[thisAstro].transform.position.x > 0) {
					astronauts[thisAstro].GetComponent<AstronautMove>().OnMouseDown();
					var dX = astronauts[thisAstro].transform.position.x;
					var pos = CamPos.position;
					pos.x = dX;
					CamPos.position = pos;
					// The camera sits behind the astronaut along −z by 0.57735 × height, about
					// 13.3 at height 23.
					var dZ = astronauts[thisAstro].transform.position.z - 0.57735f*Camera.main.transform.position.y;
					var postw = CamPos.position;
					postw.z = dZ;
					CamPos.position = postw;
				}
			}
				// The cooldown restarts even when no astronaut is found.
				tC = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Each call offsets x and z by ±0.57735 × camera height and sets yaw to 270, 180, 90 then 0.
	/// The signs cancel over four calls, so at constant height a full cycle returns the camera to
	/// its starting spot.
	/// </summary>
	public virtual void  Rotate (){
		var  cotangent = 0.57735f*Camera.main.transform.position.y;
		var  cotangentZ = 0.57735f*Camera.main.transform.position.y;
		if (camRot == 0) {
			float pX = Camera.main.transform.position.x + cotangent;
			var posref = Camera.main.transform.position;
			posref.x = pX;
			Camera.main.transform.position = posref;
			float pZ = Camera.main.transform.position.z + cotangentZ;
			var posreff = Camera.main.transform.position;
			posreff.z = pZ;
			Camera.main.transform.position = posreff;

			var rt = Camera.main.transform.rotation;
			var euA = rt.eulerAngles;
			euA.y = 270;
			rt.eulerAngles = euA;
			Camera.main.transform.rotation = rt;
			camRot++;
		} else if (camRot == 1) {
			float pX = Camera.main.transform.position.x - cotangent;
			var posref = Camera.main.transform.position;
			posref.x = pX;
			Camera.main.transform.position = posref;
			float pZ = Camera.main.transform.position.z + cotangentZ;
			var posreff = Camera.main.transform.position;
			posreff.z = pZ;
			Camera.main.transform.position = posreff;
			var rt = Camera.main.transform.rotation;
			var euA = rt.eulerAngles;
			euA.y = 180;
			rt.eulerAngles = euA;
			Camera.main.transform.rotation = rt;
			camRot++;
		} else if (camRot == 2) {
			float pX = Camera.main.transform.position.x - cotangent;
			var posref = Camera.main.transform.position;
			posref.x = pX;
			Camera.main.transform.position = posref;
			float pZ = Camera.main.transform.position.z - cotangentZ;
			var posreff = Camera.main.transform.position;
			posreff.z = pZ;
			Camera.main.transform.position = posreff;
			var rt = Camera.main.transform.rotation;
			var euA = rt.eulerAngles;
			euA.y = 90;
			rt.eulerAngles = euA;
			Camera.main.transform.rotation = rt;
			camRot++;
		} else {
			float pX = Camera.main.transform.position.x + cotangent;
			var posref = Camera.main.transform.position;
			posref.x = pX;
			Camera.main.transform.position = posref;
			float pZ = Camera.main.transform.position.z - cotangentZ;
			var posreff = Camera.main.transform.position;
			posreff.z = pZ;
			Camera.main.transform.position = posreff;
			var rt = Camera.main.transform.rotation;
			var euA = rt.eulerAngles;
			euA.y = 0;
			rt.eulerAngles = euA;
			Camera.main.transform.rotation = rt;
			camRot = 0;
		}
		
	}
}
