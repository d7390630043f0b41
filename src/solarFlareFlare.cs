/*
 * Scrolls the plane's texture each frame by lowering its offset at speed and speed2 units per
 * second.
 */
using UnityEngine;

public class solarFlareFlare : MonoBehaviour
{
	
	public GameObject plane;
	public float speed;
	public float speed2;
	
	public virtual void  Update() {
		
		float tempx ;
		Vector2 temp5x ;
		float tempy ;
		Vector2 temp5y ;
		
		// At speed 0.5 and 60 fps, x drops by about 0.0083 each frame.
		tempx = plane.GetComponent<Renderer>().material.mainTextureOffset.x - Time.deltaTime * speed;
		// The offset is a struct, so it is copied, edited and assigned back.
		temp5x = plane.GetComponent<Renderer>().material.mainTextureOffset;
		temp5x.x = tempx;
		plane.GetComponent<Renderer>().material.mainTextureOffset = temp5x;
		tempy = plane.GetComponent<Renderer>().material.mainTextureOffset.y - Time.deltaTime * speed2;
		temp5y = plane.GetComponent<Renderer>().material.mainTextureOffset;
		temp5y.y = tempy;
		plane.GetComponent<Renderer>().material.mainTextureOffset = temp5y;
		
	}
}
