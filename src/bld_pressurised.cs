using UnityEngine;
using UnityScript.Lang;

// A pressurised building: it holds the air (0..100) that the oxygen blocks (oBlock) bring along the halls and lose
// in leaks. The buildings that take air derive from it.
public class bld_pressurised : MonoBehaviour
{
	public int oxygen;

	public void AddOxygen(int o)
	{
		oxygen = Mathf.Clamp(oxygen + o, 0, 100);
	}

	public int GetOxygen()
	{
		return oxygen;
	}

	public string GetSave()
	{
		return oxygen.ToString();
	}

	public void SetSave(string pI)
	{
		oxygen = UnityBuiltins.parseInt(pI);
	}
}
