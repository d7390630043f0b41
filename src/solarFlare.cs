/*
 * Scrolls a texture on the plane every frame and pulses Lamp while the solar event lasts. On each
 * new sol it rolls a chance to destroy one random forklift, rover, dozer or miner and post a news
 * item about it. The event ends at a sol read from PlayerPrefs for the current level. Once the sol
 * count passes that value, the saved key is zeroed, an exit report is posted and GoKill runs.
 * GoKill fades the lamp, holds UnitManager.badWeather at 2 for ten seconds, then clears it and
 * destroys the whole root object.
 */
using UnityEngine;
using System.Collections;

public class solarFlare : MonoBehaviour
{
	public GameObject plane;
	public float speedx;
	public float speedz;
	public int lastSol;
	public int deadSol;
	public int killed;
	public GameObject filter;
	public Light Lamp;
	public float startTime;
	
	public virtual void  Start() {
		killed = 0;
		lastSol = UnitManager.sols;
		// With no saved entry the event lasts until the sol after the current one; e.g. at sol 40
		// deadSol is 41, and the end check in Update fires when sols reaches 42.
		deadSol = PlayerPrefs.GetInt("SolarFlare" + UnitManager.LevStr,UnitManager.sols + 1);
		// Looked up by name in the scene; the result is null if no such object exists.
		filter = GameObject.Find("SolarFlareFlare(Clone)");
		startTime = Time.time;
		
	}
	
	public virtual void  Update() {
		float tempx ;
		Vector2 temp5x ;
		float tempy ;
		Vector2 temp5y ;
		
		// Each axis offset drops by deltaTime times its speed, so the texture drifts at speedx and
		// speedz units per second; the offset is read again before the y write so the new x value
		// is kept.
		tempx = plane.GetComponent<Renderer>().material.mainTextureOffset.x - Time.deltaTime * speedx;
		temp5x = plane.GetComponent<Renderer>().material.mainTextureOffset;
		temp5x.x = tempx;
		plane.GetComponent<Renderer>().material.mainTextureOffset = temp5x;
		tempy = plane.GetComponent<Renderer>().material.mainTextureOffset.y - Time.deltaTime * speedz;
		temp5y = plane.GetComponent<Renderer>().material.mainTextureOffset;
		temp5y.y = tempy;
		plane.GetComponent<Renderer>().material.mainTextureOffset = temp5y;
		// Intensity follows |sin(t/20)|*2, so it ranges from 0 to 2 with a period of about 62.8
		// seconds (20*pi); it stops once killed is set so RampUp can fade it without being
		// overwritten.
		if (killed == 0) Lamp.intensity = Mathf.Abs(Mathf.Sin((Time.time - startTime) / 20) * 2);
		
		// Runs once per sol change. One roll of 0 to 19 picks a vehicle type for results 0 to 3,
		// so each type has a 1 in 20 chance and nothing happens on 16 rolls in 20.
		if (lastSol != UnitManager.sols) {
			lastSol = UnitManager.sols;
			int rand = Random.Range(0,20);
			
			if (rand == 0) {
				GameObject[] findForklifts = null;
				findForklifts = GameObject.FindGameObjectsWithTag("forklift");
				// Picks an index from 0 to Length-1; the round trip through a string leaves the
				// integer unchanged.
				int pickfork = int.Parse(Random.Range(0,findForklifts.Length)+"");
				if (findForklifts != null && findForklifts.Length > 0) {
					if (findForklifts[pickfork].transform.root.position.x > 0 ) { // ignore unbuilt vehicles
						if (findForklifts[pickfork].transform.root.GetComponent<forklift>().GetSnap() > 1) { // ignore vehicles on matrices
							// The count, position, text, map coordinates of the victim and code 59
							// are set together so GUIHandlerMars shows them as one news item.
							GUIHandlerMars.numNews = 1;
							GUIHandlerMars.newsPos = 0;
				            GUIHandlerMars.newsText = "A forklift has become corrupted and has crashed!";
							GUIHandlerMars.newsX = ((int)findForklifts[pickfork].transform.position.x);
							GUIHandlerMars.newsZ = ((int)findForklifts[pickfork].transform.position.z);
							GUIHandlerMars.newsCode = 59;
			         	    // Kill(0) is called on the root's genericUnit, so it targets the whole
			         	    // vehicle rather than the tagged child object.
			         	    findForklifts[pickfork].transform.root.GetComponent<genericUnit>().Kill(0);
						}
					}
				}
			}
			else if (rand == 1) {
				GameObject[] findForklifts = GameObject.FindGameObjectsWithTag("rover");
				int pickfork = int.Parse(Random.Range(0,findForklifts.Length)+"");
				if (findForklifts != null && findForklifts.Length > 0) {
					if (findForklifts[pickfork].transform.root.position.x > 0 ) { // ignore unbuilt vehicles
						if (findForklifts[pickfork].transform.root.GetComponentInChildren<ClickToMove>().GetSnap() > 1) { // ignore vehicles on matrices
							GUIHandlerMars.numNews = 1;
							GUIHandlerMars.newsPos = 0;
				            GUIHandlerMars.newsText = "A rover has become corrupted and has crashed!";
							GUIHandlerMars.newsX = ((int)findForklifts[pickfork].transform.position.x);
							GUIHandlerMars.newsZ = ((int)findForklifts[pickfork].transform.position.z);
							GUIHandlerMars.newsCode = 59;
							findForklifts[pickfork].transform.root.GetComponent<genericUnit>().Kill(0);
						}
					}
				}
			}
			else if (rand == 2) {
				GameObject[] findForklifts = GameObject.FindGameObjectsWithTag("dozer");
				int pickfork = int.Parse(Random.Range(0,findForklifts.Length)+"");
				if (findForklifts != null && findForklifts.Length > 0) {
					if (findForklifts[pickfork].transform.root.position.x > 0 ) { // ignore unbuilt vehicles
						if (findForklifts[pickfork].transform.root.GetComponentInChildren<dozer>().GetSnap() > 1) { // ignore vehicles on matrices
							GUIHandlerMars.numNews = 1;
							GUIHandlerMars.newsPos = 0;
				            GUIHandlerMars.newsText = "A dozer has become corrupted and has crashed!";
							GUIHandlerMars.newsX = ((int)findForklifts[pickfork].transform.position.x);
							GUIHandlerMars.newsZ = ((int)findForklifts[pickfork].transform.position.z);
							GUIHandlerMars.newsCode = 59;
							findForklifts[pickfork].transform.root.GetComponent<genericUnit>().Kill(0);
						}
					}
				}
			}
			else if (rand == 3) {
				GameObject[] findForklifts = GameObject.FindGameObjectsWithTag("miner");
				int pickfork = int.Parse(Random.Range(0,findForklifts.Length)+"");
				if (findForklifts != null && findForklifts.Length > 0) {
					if (findForklifts[pickfork].transform.root.position.x > 0 ) { // ignore unbuilt vehicles
						// A miner also qualifies when GetMode() returns 2, even if its snap value
						// is 1 or less.
						if ( findForklifts[pickfork].transform.root.GetComponentInChildren<miner>().GetSnap() > 1 || findForklifts[pickfork].transform.root.GetComponentInChildren<miner>().GetMode() == 2) { // ignore vehicles on matrices
							GUIHandlerMars.numNews = 1;
							GUIHandlerMars.newsPos = 0;
				            GUIHandlerMars.newsText = "A miner has become corrupted and has crashed!";
							GUIHandlerMars.newsX = ((int)findForklifts[pickfork].transform.position.x);
							GUIHandlerMars.newsZ = ((int)findForklifts[pickfork].transform.position.z);
							GUIHandlerMars.newsCode = 59;
							findForklifts[pickfork].transform.root.GetComponent<genericUnit>().Kill(0);
						}
					}
				}
			}
		}
		
		
		// killed makes this block run once. Writing 0 to the key means a later event on this level
		// reads deadSol as 0 and ends on its first frame whenever sols is above 0.
		if (UnitManager.sols > deadSol && killed == 0) {
			
			killed = 1;
			PlayerPrefs.SetInt("SolarFlare"+UnitManager.LevStr,0);
			GUIHandlerMars.numNews = 1;
			GUIHandlerMars.newsPos = 0;
            GUIHandlerMars.newsText = "Weather report: Exiting solar event";
			GUIHandlerMars.newsX = 0;
			GUIHandlerMars.newsZ = 0;
			GUIHandlerMars.newsCode = 58;
			StartCoroutine(GoKill());
		}
		
	}
	
	/// <summary>
	/// Zeroes the lamp, then waits each frame until the plane material's alpha reaches 0.95.
	/// </summary>
	public virtual System.Collections.IEnumerator  Ramp (){
		Lamp.intensity = 0;
		while (plane.GetComponent<Renderer>().material.color.a < 0.95f) { yield return null;}
	}
	
	
	/// <summary>
	/// RampUp runs alongside this. badWeather stays at 2 for ten seconds while the lamp fades, and
	/// then it is cleared. Destroying the root ends these coroutines with the object.
	/// </summary>
	public virtual System.Collections.IEnumerator  GoKill (){
		StartCoroutine(RampUp());
		UnitManager.badWeather = 2;
		yield return new WaitForSeconds(10);
		UnitManager.badWeather = 0;
		Destroy (transform.root.gameObject);
	}
	
	public virtual System.Collections.IEnumerator  RampUp (){
		// Fades at one unit per second and stops at or below 0.1; from intensity 2 this takes
		// about 1.9 seconds.
		while (Lamp.intensity > 0.1f) {
			Lamp.intensity -= Time.deltaTime;
			yield return null;
		}
	}
}
