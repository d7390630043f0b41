using UnityEngine;

// The selectable part of a building (halls, habitat, greenhouse, farm, tanks, printer, labs...): a click on its
// collider selects the building, as the lander and the dozer select themselves: the unit number, the unit type of
// the building's genericUnit, the selection box and the HUD's text.
public class bld_habitat2 : MonoBehaviour
{
	public GameObject selectbox; // the selection box ("Selector")
	public float selX = 0.2f;
	public float selZ = 0.2f;
	public string title = ""; // the HUD's selectedText, e.g. "HALL"
	int uNumber;

	public void SetID(int id)
	{
		uNumber = id;
	}

	public virtual void OnMouseDown()
	{
		Camera.main.GetComponent<soundManager>().playSound(1001);
		if (UnitManager.currentButton == 0)
		{
			UnitManager.CurrentUnit = uNumber;
			UnitManager.uType = transform.root.GetComponent<genericUnit>().getType();
			selectbox.transform.position = new Vector3(transform.root.position.x, selectbox.transform.position.y, transform.root.position.z);
			selectbox.transform.localScale = new Vector3(selX, selectbox.transform.localScale.y, selZ);
			GUIHandlerMars.helperGUI = 0;
			GUIHandlerMars.selectedText = title;
		}
	}
}
