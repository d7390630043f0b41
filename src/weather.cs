/*
 * Drives random Martian weather events for the current level. Start restores a stored dust storm
 * or solar flare and schedules the first roll. Each time the roll comes due, Update picks an
 * event, posts a news item through the GUIHandlerMars static fields, sets UnitManager.badWeather,
 * and starts a coroutine that spawns the effect after a delay. GoGo triggers a chosen event
 * directly. Large storms and flares are stored in PlayerPrefs under keys suffixed with
 * UnitManager.LevStr, so they are shared across scene loads of the same level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class weather : MonoBehaviour
{

public GameObject tornado;
public GameObject meteor;
public GameObject dust;
public GameObject dustLarge;
public GameObject solarFlare;
public GameObject solarFlareFlare;
/// <summary>
/// Seconds between weather rolls, loaded per level in Start; the value 99 turns random events off.
/// </summary>
public int freq;
/// <summary>
/// Whole-second time of the next roll; (int) truncation means a roll at 12.7 s with freq 100
/// schedules the next at 112.
/// </summary>
private int newFreq;
public GameObject warning;
 /// <summary>
 /// Event position on the 10–89 map range; GoDusty reads these fields rather than parameters.
 /// </summary>
 public int rX;
 public int rY;
public virtual void  Start (){
		
		freq = PlayerPrefs.GetInt("weatherLevel"+UnitManager.LevStr, 100);
		newFreq = (int)Time.time + freq;

		
		// Any non-zero stored value counts as an active storm here, so the saved sol number itself
		// is not checked in this class.
		if (PlayerPrefs.GetInt("DustStormLarge"+UnitManager.LevStr, 0)!=0){
				Instantiate(dustLarge, new Vector3(50,14,50),Quaternion.identity);
				UnitManager.badWeather=1;
		}

		if (PlayerPrefs.GetInt("SolarFlare"+UnitManager.LevStr, 0)!=0){
				Instantiate(solarFlare, new Vector3(50,14,50),Quaternion.identity);
				UnitManager.badWeather=1;
		}

}

public virtual void  Update (){
	
	// The next roll is rescheduled before the freq check, so freq 99 keeps ticking but never
	// spawns anything.
	if (Time.time > newFreq) {
		newFreq =  (int)Time.time + freq;
		if (freq!=99){
			// Integer Random.Range excludes 18, giving 0–17, so values 2, 3 and 4 each have a 1 in
			// 18 chance.
			int tmp = Random.Range(0,18);
			
			if (tmp==2 && UnitManager.Lev!=11){
				rX = Random.Range(10, 90);
				rY= Random.Range(10, 90);
				UnitManager.badWeather=1;
				if (UnitManager.numRadar>0) Instantiate(warning, new Vector3(rX,0.2f, rY),Quaternion.identity);
				GUIHandlerMars.numNews = 1;
				GUIHandlerMars.newsPos =0;
				GUIHandlerMars.newsText = "Weather Report: Meteorite shower imminent!";
				GUIHandlerMars.newsX = rX;
				GUIHandlerMars.newsZ = rY;
				GUIHandlerMars.newsCode = 26; 
				StartCoroutine(GoMeteor(rX,rY));
			}else if (tmp==3 && UnitManager.Lev!=11){
				rX = Random.Range(10, 90);
				rY= Random.Range(10, 90);
				UnitManager.badWeather=1;
				if (UnitManager.numRadar>0) Instantiate(warning, new Vector3(rX,0.2f, rY),Quaternion.identity);
				GUIHandlerMars.numNews = 1;
				GUIHandlerMars.newsPos =0;
				GUIHandlerMars.newsText = "Weather Report: Dust devil imminent!";
				GUIHandlerMars.newsX = rX;
				GUIHandlerMars.newsZ = rY;
				GUIHandlerMars.newsCode = 27; 
				StartCoroutine(GoDust(rX,rY));
			}else if (tmp==4 && UnitManager.Lev!=11  && UnitManager.Lev!=3  && UnitManager.Lev!=5 && UnitManager.sols >100){
				// Values 0 and 3 fall through both branches, so half of these rolls produce
				// nothing.
				int ty= Random.Range(0,4);
				int sols;
				if (ty==1 && PlayerPrefs.GetInt("DustStormLarge"+UnitManager.LevStr, 0)==0){
					// Stores a future sol number, not a flag; at sol 150 it becomes 170–269. A
					// non-zero value also blocks a second storm.
					sols = UnitManager.sols+Random.Range(20,120);
					
					PlayerPrefs.SetInt("DustStormLarge"+UnitManager.LevStr, sols);
					UnitManager.badWeather=1;
					if (UnitManager.numRadar>0) Instantiate(warning, new Vector3(99,0.2f,99),Quaternion.identity);
					GUIHandlerMars.numNews = 1;
					GUIHandlerMars.newsPos =0;
					GUIHandlerMars.newsText = "Weather Report: Dust storm imminent!";
					GUIHandlerMars.newsX = rX;
					GUIHandlerMars.newsZ = rY;
					GUIHandlerMars.newsCode = 54; 
					StartCoroutine( GoDustLarge() );
				}else if (ty==2 && PlayerPrefs.GetInt("SolarFlare"+UnitManager.LevStr, 0)==0){
					sols = UnitManager.sols+Random.Range(16,50);
					
					PlayerPrefs.SetInt("SolarFlare"+UnitManager.LevStr, sols);
					UnitManager.badWeather=1;
					if (UnitManager.numRadar>0) Instantiate(warning, new Vector3(99,0.2f,99),Quaternion.identity);
					GUIHandlerMars.numNews = 1;
					GUIHandlerMars.newsPos =0;
					GUIHandlerMars.newsText = "Weather Report: Increased solar activity!";
					GUIHandlerMars.newsX = rX;
					GUIHandlerMars.newsZ = rY;
					GUIHandlerMars.newsCode = 55; 
					StartCoroutine(GoSolarFlare());
				}
				
			}else {
				rX = Random.Range(10, 90);
				rY= Random.Range(10, 90);
				
				StartCoroutine(GoDusty());
				
			}
		}
	}
}

public virtual IEnumerator  GoMeteor ( int pX ,   int pY  ){
		
		// Lead time grows with radar count: two radars delay the impact by 20 s. With zero radars
		// it spawns at once, and no warning marker was placed.
		yield return new WaitForSeconds(10*UnitManager.numRadar);
		
		Instantiate(meteor, new Vector3(pX,40, pY),Quaternion.identity);
		

		
		// badWeather moves from 1 to 2 after 20 s and clears to 0 ten seconds later, 30 s after
		// impact.
		yield return new WaitForSeconds(20);
		UnitManager.badWeather=2;
		
		yield return new WaitForSeconds(10);
		UnitManager.badWeather=0;
		
}

public virtual IEnumerator  GoDust ( int pX ,   int pY  ){
		
		yield return new WaitForSeconds(10*UnitManager.numRadar);
		
		Instantiate(tornado, new Vector3(pX,.5f, pY),Quaternion.identity);
		

		
		yield return new WaitForSeconds(30);
		UnitManager.badWeather=2;
		
		yield return new WaitForSeconds(10);
		UnitManager.badWeather=0;
		
}

public virtual IEnumerator  GoDustLarge (  ){
		
		yield return new WaitForSeconds(10*UnitManager.numRadar);
		
		Instantiate(dustLarge, new Vector3(50,14, 50),Quaternion.identity);
		

		
}

public virtual IEnumerator  GoSolarFlare (  ){
		
		yield return new WaitForSeconds(10*UnitManager.numRadar);
		
		Instantiate(solarFlare, new Vector3(50,14, 50),Quaternion.identity);
		

		
}

public virtual IEnumerator  GoDusty (  ){
		// rX and rY are read before the first yield, so a later roll that overwrites them does not
		// move this cloud.
		GameObject tmpy = null;
		
		tmpy = Instantiate(dust, new Vector3(rX,4, rY),Quaternion.identity);
		

		
		yield return new WaitForSeconds(30);

		// Removes the cloud after 30 s; the large storm and flare coroutines leave their objects
		// in place.
		Destroy(tmpy);
		
}

/// <summary>
/// ty selects the event: 1 is a meteor, 2 is a dust devil, 3 is a dust storm, and any other value
/// is a solar flare. No level, sol or existing-storm checks apply, so an active storm's stored sol
/// is overwritten.
/// </summary>
public virtual void  GoGo ( int ty  ){

	if (ty==1){
		
		UnitManager.badWeather=1;
		// Targets 8 units ahead of the main camera on z, so a main camera must exist.
		rX = (int)Camera.main.transform.position.x;
		rY= (int)Camera.main.transform.position.z+8;
		if (UnitManager.numRadar>0) Instantiate(warning, new Vector3(rX,0.2f, rY),Quaternion.identity);	
			GUIHandlerMars.numNews = 1;
			GUIHandlerMars.newsPos =0;
			GUIHandlerMars.newsText = "Weather Report: Meteorite shower imminent!";
			GUIHandlerMars.newsX = rX;
			GUIHandlerMars.newsZ = rY;
			GUIHandlerMars.newsCode = 26; 
		StartCoroutine(GoMeteor(rX,rY));
		
	}else if (ty==2){
		UnitManager.badWeather=1;
		rX = (int)Camera.main.transform.position.x;
		rY= (int)Camera.main.transform.position.z+8;
		if (UnitManager.numRadar>0) Instantiate(warning, new Vector3(rX,0.2f, rY),Quaternion.identity);
		GUIHandlerMars.numNews = 1;
		GUIHandlerMars.newsPos =0;
		GUIHandlerMars.newsText = "Weather Report: Dust devil imminent!";
		GUIHandlerMars.newsX = rX;
		GUIHandlerMars.newsZ = rY;
		GUIHandlerMars.newsCode = 27; 
		StartCoroutine(GoDust(rX,rY));	
		
	}else if (ty==3){
		int sols;
			sols = UnitManager.sols+Random.Range(20,120);
			
			PlayerPrefs.SetInt("DustStormLarge"+UnitManager.LevStr, sols);
			UnitManager.badWeather=1;
			if (UnitManager.numRadar>0) Instantiate(warning, new Vector3(99,0.2f, 99),Quaternion.identity);
			GUIHandlerMars.numNews = 1;
			GUIHandlerMars.newsPos =0;
			GUIHandlerMars.newsText = "Weather Report: Dust storm imminent!";
			GUIHandlerMars.newsX = rX;
			GUIHandlerMars.newsZ = rY;
			GUIHandlerMars.newsCode = 54; 
			StartCoroutine( GoDustLarge() );
	}else{
		// Range is 16–59 here, wider than the 16–49 used by Update.
		int sols = UnitManager.sols+Random.Range(16,60);
			
		PlayerPrefs.SetInt("SolarFlare"+UnitManager.LevStr, sols);
		UnitManager.badWeather=1;
		if (UnitManager.numRadar>0) Instantiate(warning, new Vector3(99,0.2f, 99),Quaternion.identity);
		GUIHandlerMars.numNews = 1;
		GUIHandlerMars.newsPos =0;
		GUIHandlerMars.newsText = "Weather Report: Increased solar activity!";
		GUIHandlerMars.newsX = rX;
		GUIHandlerMars.newsZ = rY;
		GUIHandlerMars.newsCode = 55; 
		StartCoroutine(GoSolarFlare());
	}
	}
}
