/// <summary>
/// Fades an overlay plane in as the main camera rises.
/// </summary>
[System.Serializable]
public class dustStormFilter : UnityEngine.MonoBehaviour
{
	
	
	public UnityEngine.GameObject plane;
	
	
	public void Update()
	{
		// Alpha ramps from 0 at camera height 20 to 1 at 50; at 35 it is 0.5.
		float newAlpha = ((UnityEngine.Camera.main.transform.position.y - 20f) 
					/ 30f);
		if (newAlpha > 1f)
		{
			newAlpha = 1f;
		}
		if (newAlpha < 0)
		{
			newAlpha = 0;
		}
		UnityEngine.Color planeColor = plane.GetComponent<UnityEngine.Renderer>().material.color;
		planeColor.a = newAlpha;
		plane.GetComponent<UnityEngine.Renderer>().material.color = planeColor;
	}
}
