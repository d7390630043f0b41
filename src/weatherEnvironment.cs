using UnityEngine;
using UnityEngine.SceneManagement;


public class weatherEnvironment : MonoBehaviour {
	public GameObject plane;
	public  float speed;
	public Renderer pRen;
	void Start () {
		// Overrides any Inspector value, so the texture offset drops by 0.006 units per second.
		speed = 0.006f;
		pRen = plane.GetComponent<Renderer>();
		Color tmpc = plane.GetComponent<Renderer>().material.color;
		// Zeroes the material color's alpha before writing the color back.
		tmpc.a = 0;
		plane.GetComponent<Renderer>().material.color = tmpc;
	}
	
	
	void Update () {
		// Scaling by frame time keeps the scroll rate independent of frame rate.
		float newX = plane.GetComponent<Renderer>().material.mainTextureOffset.x - Time.deltaTime * speed;
		Vector2 tmpg = pRen.material.mainTextureOffset;
		tmpg.x = newX;
		pRen.material.mainTextureOffset =tmpg;
	}
}
