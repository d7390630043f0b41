/*
 * Keeps UnitManager.numRecycle equal to the working recyclers at x > 0, using counted so that each
 * instance adds at most one. Break and Repair toggle broken, the broken particles and the tag, and
 * SetSave restores the flag from a saved "0" or "1".
 */
using UnityEngine;

[System.Serializable]
public class bld_recycle : MonoBehaviour {
	private int broken = 0;
	public Texture2D dirtyIcon;
	private bool counted;
	public ParticleSystem brokenPart;

	public void Start () {
		// Objects at x <= 0 never add to the count, here or in Repair.
		if (transform.position.x > 0 && broken == 0 && !counted)
		{
			UnitManager.numRecycle++;
			counted = true;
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

	public void Break () {
		if (transform.position.x > 0)
		{
			broken = 1;
			brokenPart.Play();

			if (counted) { UnitManager.numRecycle--; counted = false; }
			if (UnitManager.numRecycle < 0)
			{
				UnitManager.numRecycle = 0;
			}
			gameObject.tag = "broken";
		}
	}
	public void Repair () {
		broken = 0;
		brokenPart.Stop();

		if (transform.position.x > 0 && !counted)
		{
			UnitManager.numRecycle++;
			counted = true;
		}

		gameObject.tag = "recycle";
	}
	public string GetSave () {
		return broken.ToString();
	}
	public void SetSave (string pI) {
		// Parse throws on text that is not an integer; any value other than 1 goes through Repair
		// and ends as 0.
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
	// Demolished, blown away or left with the scene: a working recycler's count goes with it.
	public void OnDestroy () {
		if (counted) { UnitManager.numRecycle--; counted = false; }
	}
}
