/*
 * Emits pairs of oBlock objects from the air prefab on a timer, placed beside the building on the
 * side its yaw faces, while the building works and gogo is set. Start resets the timing and leaves
 * buildings at x <= 0 idle until GoTime or GoTimeFirst sets gogo. Break and Repair switch broken,
 * particles, animation and tag, and broken stops or resumes emission. GetSave and SetSave carry
 * only the broken flag, and OnGUI blinks an icon over a broken building.
 */
using UnityEngine;

[System.Serializable]
public class bld_ogen : MonoBehaviour {
	public GameObject air;
	public float rate = 1.2f;
	public float nextRate = 2f;
	private int gotime;
	private float dist = 2;
	private int direction;
	private GameObject tmp;
	public ParticleSystem partOK;
	public ParticleSystem partN1;
	public ParticleSystem partN2;
	public int broken = 0;
	public Texture2D dirtyIcon;
	public int gogo;	

	/// <summary>
	/// Overwrites any inspector values, so the first emission waits until Time.time passes 2 s and
	/// later ones come every 1.2 s.
	/// </summary>
	public void Start () {
		rate = 1.2f;
		nextRate = 2f;
		dist = 2;
		// Objects at x <= 0 stay idle until GoTime or GoTimeFirst is called; others start emitting
		// at once.
		if(transform.position.x<=0)
		{
			gogo = 0;
		}
		else
		{
			gogo = 1;
		}
	}

	public void Update () {
		if (broken == 0 && gogo == 1)
		{
			if (Time.time > nextRate)
			{
				// nextRate is set from the current time rather than added to the old value, so a
				// late frame shifts the schedule instead of spawning catch-up pairs.
				nextRate = Time.time + rate;
				gogo = 1;
				// Yaw is rounded and reduced mod 360, so 359.7 becomes 0. A yaw that is not a
				// right angle, e.g. 45, leaves direction as it was, and while direction is still 0
				// nothing spawns.
				int yaw = Mathf.RoundToInt(gameObject.transform.eulerAngles.y) % 360;
				if (yaw == 0)
				{
					direction = 1;
				}
				else
				if (yaw == 270)
				{
					direction = 2;
				}
				else
				if (yaw == 180)
				{
					direction = 3; 
				}
				else
				if (yaw == 90)
				{
					direction = 4; 
				}
				
				// Each case spawns two blocks in the same cell, dist units away on the facing
				// side. Yaw 0 puts them at x+2 with directions 1 and 3, and the other cases pair 4
				// with 2, 3 with 1 and 2 with 4. Coordinates are cast to int, truncating toward
				// zero, so x 3.7 gives cell 5; height is always 1.
				if (direction == 1)
				{
					tmp = Instantiate(air, new Vector3((int)(gameObject.transform.position.x+dist), 1, (int)gameObject.transform.position.z), Quaternion.identity);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetDirection(1);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetMode(0);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetAir(30);
					tmp = Instantiate(air, new Vector3((int)(gameObject.transform.position.x+dist), 1, (int)gameObject.transform.position.z), Quaternion.identity);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetDirection(3);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetMode(0);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetAir(30);
				}
				else
				if (direction == 4)
				{
					tmp = Instantiate(air, new Vector3((int)gameObject.transform.position.x, 1, (int)(gameObject.transform.position.z-dist)), Quaternion.identity);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetDirection(4);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetMode(0);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetAir(30);
					tmp = Instantiate(air, new Vector3((int)gameObject.transform.position.x, 1, (int)(gameObject.transform.position.z-dist)), Quaternion.identity);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetDirection(2);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetMode(0);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetAir(30);
				}
				else
				if (direction == 3)
				{
					tmp = Instantiate(air, new Vector3((int)(gameObject.transform.position.x-dist), 1, (int)gameObject.transform.position.z), Quaternion.identity);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetDirection(3);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetMode(0);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetAir(30);
					tmp = Instantiate(air, new Vector3((int)(gameObject.transform.position.x-dist), 1, (int)gameObject.transform.position.z), Quaternion.identity);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetDirection(1);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetMode(0);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetAir(30);
				}
				else
				if (direction == 2)
				{
					tmp = Instantiate(air, new Vector3((int)gameObject.transform.position.x, 1, (int)(gameObject.transform.position.z+dist)), Quaternion.identity);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetDirection(2);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetMode(0);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetAir(30);
					tmp = Instantiate(air, new Vector3((int)gameObject.transform.position.x, 1, (int)(gameObject.transform.position.z+dist)), Quaternion.identity);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetDirection(4);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetMode(0);
					(tmp.GetComponent (typeof(oBlock)) as oBlock).SetAir(30);
				}
			}
		}
	}

	public void GoTime () {
		gotime = 1;
		gogo = 1;
	}
	/// <summary>
	/// Same as GoTime, but also starts the partOK particles.
	/// </summary>
	public void GoTimeFirst () {
		gotime = 1;
		gogo = 1;
		partOK.Play();
	}
	public void  OnGUI (){
		GUI.depth = 3;
		// The icon is drawn only during even whole seconds of Time.time, so it shows for one
		// second and hides for the next.
		if (broken == 1 && (int)Time.time % 2 == 0)
		{
			var relativePos = Camera.main.WorldToScreenPoint(transform.position);
			// Screen y runs up from the bottom while GUI y runs down from the top, hence
			// Screen.height minus y. The offsets roughly centre the 23×20 icon and raise it 36 px
			// above the building's point.
			GUI.DrawTexture(new Rect(relativePos.x-11, Screen.height - relativePos.y-36, 23, 20), dirtyIcon);
		}
	}

	public void Break () {
		// Only buildings at x > 0 can break; elsewhere the call does nothing. Repair reverses each
		// of these steps.
		if (transform.position.x > 0)
		{
			broken = 1;
			GetComponent<Animation>().Stop();
			partOK.Stop();
			partN1.Play();
			partN2.Play();
			gameObject.tag = "broken";
		}
	}
	public void Repair () {
		broken = 0;
		GetComponent<Animation>().Play();
		partOK.Play();
		partN1.Stop();
		partN2.Stop();
		gameObject.tag = "ogen";
	}
	public string GetSave () {
		// The saved form is just the flag as text, "0" or "1".
		return broken.ToString();
	}
	public void SetSave (string pI) {
		// Parse throws on text that is not an integer. broken is set before branching, and Break
		// or Repair then brings effects and tag in line; any value other than 1 goes through
		// Repair and ends as 0.
		broken = System.Int32.Parse(new System.String(pI.ToCharArray()));
		if (broken == 1)
		{
			Break();
		}
		else
		{
			Repair();
		}
	}
	public int GetBroken () {
		return broken;
	}
}
