using UnityEngine;

// The colony's shared state: the level being played and the sols that have passed on it.
public class UnitManager : MonoBehaviour
{
	public static string LevStr;
	public static int sols;
}
