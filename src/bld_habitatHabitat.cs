using UnityEngine;
using UnityScript.Lang;

// A habitat (unit type 13, bonus habitat 43): holds the air (0..100) that the oxygen blocks (oBlock) bring along
// the halls and lose in leaks. It "needs oxygen to function" (tutorial): while it holds more than 39 it gives the
// colony its beds (UnitManager.resPopCapacity), as the lander does for its crew.
public class bld_habitatHabitat : bld_pressurised
{
	public int beds = 4; // colonists housed; colonists come in fours (menus.cs)
	int housed; // beds now counted in resPopCapacity

	public void Update()
	{
		if (transform.root.position.x > 0)
		{
			int h = oxygen > 39 ? beds : 0;
			if (h != housed)
			{
				UnitManager.resPopCapacity += h - housed;
				housed = h;
			}
		}
	}

	// Demolished, blown away or left with the scene: its beds go with it.
	public void OnDestroy()
	{
		UnitManager.resPopCapacity -= housed;
		housed = 0;
	}
}
