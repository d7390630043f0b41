using UnityEngine;
using System.IO;

public class ME_LoadBrushes : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		Debug.Log(Application.persistentDataPath);
	}
	
	public Texture2D LoadPNG(string filePath) {
		 
		Texture2D tex = null;
		byte[] fileData;
 
		if (File.Exists(filePath))     {
			fileData = File.ReadAllBytes(filePath);
			tex = new Texture2D(256,256);
			tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
		}

		return tex;
	}

}
