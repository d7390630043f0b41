using UnityEngine;
using UnityScript.Lang;
using System.Globalization;

// A farm (unit type 33, on a child of the "farmParent" clone, whose root is tagged "farm"): it grows the microflora
// strain chosen in the HUD's microflora window (a row of UnitManager.bacteriaArr: [0] name, [1..5] genome shares,
// cyanobacteria first, [6] food yield "N kg", [7] quantity) and each sol adds its yield to UnitManager.resFoodTot.
// Poor soil gives no more than 1 kg a sol; cyanobacteria improve the soil each sol, a terraformer makes it good
// (SetSoilQ); dust can kill the strain (LoseStrain).
public class bld_farm : MonoBehaviour
{
	public float soilQ; // soil quality 0..1; below 0.5 the soil is poor
	public float soilGain = 0.1f; // soil quality gained per sol by a strain of cyanobacteria only
	public int strain = -1; // the bacteriaArr row growing, -1 none
	public float yield; // kg of food per sol of that strain
	public float cyano; // its share of cyanobacteria
	public int currentSol;

	public void Start()
	{
		currentSol = UnitManager.sols;
		if (transform.root.position.x > 0)
		{
			transform.root.gameObject.tag = "farm";
		}
	}

	// A new farm: nothing grows yet, and its soil is good if the colony already terraforms.
	public void SetupFarm()
	{
		LoseStrain();
		soilQ = UnitManager.numTerraform > 0 ? 1 : 0;
	}

	public void Update()
	{
		if (transform.root.position.x > 0 && UnitManager.sols != currentSol)
		{
			currentSol = UnitManager.sols;
			if (strain >= 0)
			{
				float food = yield;
				if (soilQ < 0.5f && food > 1)
				{
					food = 1;
				}
				UnitManager.resFoodTot += food;
				soilQ = Mathf.Min(1, soilQ + cyano * soilGain);
			}
		}
	}

	public void SetSoilQ(float q)
	{
		soilQ = q;
	}

	public void SetStrain(int i)
	{
		Array row = (Array)UnitManager.bacteriaArr[i];
		strain = i;
		cyano = UnityBuiltins.parseFloat(row[1].ToString());
		yield = UnityBuiltins.parseFloat(row[6].ToString().Split(' ')[0]);
	}

	public void LoseStrain()
	{
		strain = -1;
		yield = 0;
		cyano = 0;
	}

	public string GetSave()
	{
		return strain + ":" + yield.ToString(CultureInfo.InvariantCulture) + ":" + cyano.ToString(CultureInfo.InvariantCulture) + ":" + soilQ.ToString(CultureInfo.InvariantCulture);
	}

	public void SetSave(string pI)
	{
		string[] s = pI.Split(':');
		strain = UnityBuiltins.parseInt(s[0]);
		yield = UnityBuiltins.parseFloat(s[1]);
		cyano = UnityBuiltins.parseFloat(s[2]);
		soilQ = UnityBuiltins.parseFloat(s[3]);
	}
}
