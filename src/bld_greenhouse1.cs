using UnityEngine;
using UnityScript.Lang;

// The small greenhouse (unit type 14): holds the air (0..100) that the oxygen blocks (oBlock) bring along the halls
// and lose in leaks. It "needs oxygen to function" (tutorial): while it holds more than 39 it grows foodRate kg of
// food into UnitManager.resFoodTot each sol, as bld_mine does ore.
public class bld_greenhouse1 : bld_pressurised
{
	public int foodRate = 2; // kg of food per sol
	public int currentSol;

	public void Start()
	{
		currentSol = UnitManager.sols;
	}

	public void Update()
	{
		if (transform.root.position.x > 0 && UnitManager.sols != currentSol)
		{
			currentSol = UnitManager.sols;
			if (oxygen > 39)
			{
				UnitManager.resFoodTot += foodRate;
			}
		}
	}
}
