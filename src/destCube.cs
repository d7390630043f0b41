using UnityEngine;

// The demolish marker (AstronautMove's destbox): set over the building to be taken down, covering its footprint
// (the half sizes mouseGrid places it with) and turned as it is, then gone after a moment.
public class destCube : MonoBehaviour
{
	public float life = 2; // seconds shown

	public void Setup(int t, float r)
	{
		int sx = 1;
		int sz = 1;
		if (t == 14 || t == 19 || t == 33)
		{
			sx = 2;
		}
		else if (t == 13 || t == 20 || t == 22 || t == 25 || t == 31 || t == 32 || t == 34 || t == 39 || t == 43 || t == 44)
		{
			sx = 2;
			sz = 2;
		}
		else if (t == 10 || t == 17 || t == 21 || t == 35 || t == 42)
		{
			sx = 4;
			sz = 4;
		}
		transform.localScale = new Vector3(sx * 2, transform.localScale.y, sz * 2);
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, r, transform.eulerAngles.z);
		Destroy(gameObject, life);
	}
}
