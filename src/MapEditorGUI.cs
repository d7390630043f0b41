using UnityEngine;

// The map editor's tools and their state.
public class MapEditorGUI : MonoBehaviour
{
	public static int bType, texType, minType, flatHeightInt;
	public static Texture2D[] texArr = new Texture2D[8];
}
