/*
 * Draws a 1024x487 splash centred on screen, then loads MainMenu once more than one second has
 * passed since Start.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SplashScreenGUI : MonoBehaviour
{
	public  Texture2D  Splash;
	public  float  sT;
	public  int  gogo;
	public virtual void  Start (){
		// Time.time stops advancing when timeScale is zero, so the splash would never leave
		// without this reset.
		Time.timeScale = 1;
		sT = Time.time;
	}
	
	public virtual void  OnGUI (){
		GUI.DrawTexture(new Rect(Screen.width / 2 - 512,Screen.height / 2 - 243,1024,487),Splash);
	}
	
	public virtual void  Update (){
		if (!(Time.time <= sT + 1)) Gogo();
	}
	
	public virtual void  Gogo (){
		Application.LoadLevel("MainMenu");
	}
}
