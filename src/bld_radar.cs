/*
 * Spins a radar dish and keeps the shared UnitManager.numRadar equal to the working radars at x >
 * 0. The counted flag lets each instance add at most one to that count: Start and Repair add it,
 * and Break and OnDestroy take it away. After a repair the dish turns to match the yaw of
 * setRadar, then resumes a slow spin.
 */
using UnityEngine;

[System.Serializable]
public class bld_radar : MonoBehaviour {
	public GameObject radar;
	public GameObject setRadar;
	public int check = 0;// 0 for check radar, 1 for turn radar
	public int broken = 0;
	public Texture2D dirtyIcon;
	private bool counted;

	public void  Start(){
		// Every dish starts at yaw 180 before any turning.
		var dishRotation = radar.transform.rotation;
		var dishEuler = dishRotation.eulerAngles;
		dishEuler.y = 180;
		dishRotation.eulerAngles = dishEuler;
		radar.transform.rotation = dishRotation;
        
		if(transform.position.x<=0)
		{
			setRadar = gameObject;
		}
		else
		{
			// Buildings at x > 0 take their target yaw from the object tagged radar; those at x <=
			// 0 use themselves.
			setRadar = GameObject.FindGameObjectWithTag("radar");
			if (broken == 0 && !counted)
			{
				UnitManager.numRadar++;
				counted = true;
			}
		}
	}

	public void  Update(){
		if (broken == 0)
		{
			if (check == 1)
			{
				var now = (int)radar.transform.rotation.eulerAngles.y;
				// Yaws are truncated to whole degrees and compared as plain numbers from 0 to 360,
				// not by the shortest path. With now 350 and target 10, the dish turns back
				// through 340 at 8 degrees per second. Once the whole degrees match, check returns
				// to 0 and the 0.8 deg/s spin goes on.
				var res = (int)(setRadar.GetComponent(typeof(bld_radar)) as bld_radar).GetRot();
				if(now != res)
				{
					if(now > res)
					{
						radar.transform.RotateAround(transform.position, transform.up, Time.deltaTime * -8);
					}
					else
					{
						radar.transform.RotateAround(transform.position, transform.up, Time.deltaTime * 8);
					}
				}
				else
				{
					radar.transform.RotateAround(transform.position, transform.up, Time.deltaTime * 0.8f);
					check = 0;
				}
			}
			else
			{
				radar.transform.RotateAround(transform.position, transform.up, Time.deltaTime * 0.8f);
			}
		}
	}

	public void  OnGUI (){
		GUI.depth = 3;
		if (broken == 1 && (int)Time.time % 2 == 0)
		{
			var relativePos = Camera.main.WorldToScreenPoint(transform.position);
			GUI.DrawTexture(new Rect(relativePos.x-11, Screen.height - relativePos.y-36, 23, 20), dirtyIcon);
		}
	}
	public float GetRot () {
		return radar.transform.rotation.eulerAngles.y;
	}

	public void Break () {
		if (transform.position.x > 0)
		{
			broken = 1;

			if (counted) { UnitManager.numRadar--; counted = false; }
			// The clamp keeps the shared count from going below zero.
			if (UnitManager.numRadar < 0)
			{
				UnitManager.numRadar = 0;
			}
			gameObject.tag = "broken";
		}
	}
	public void Repair () {
		broken = 0;
		if (transform.position.x > 0 && !counted)
		{
			UnitManager.numRadar++;
			counted = true;
		}
		// Setting check makes Update realign the dish before spinning again.
		check = 1;
		gameObject.tag = "radar";
	}
	public string GetSave () {
		return broken.ToString();
	}
	public void SetSave (string pI) {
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
	// Demolished, blown away or left with the scene: a working radar's count goes with it.
	public void OnDestroy () {
		if (counted) { UnitManager.numRadar--; counted = false; }
	}
}
