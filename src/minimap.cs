using UnityEngine;

// The resource map's state: mc 1 while the map shows the minerals, wait 0 to redraw it now.
public class minimap : MonoBehaviour
{
	public static int mc, wait;
}
