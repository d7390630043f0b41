using UnityEngine;
using UnityScript.Lang;

// A pallet (unit type 12, tag "pallet"): holds up to six supply boxes that astronauts, forklifts and the printer
// put on and take off, and shows one box model per box held.
public class bld_pallete : MonoBehaviour
{
	public GameObject selectbox; // the selection box ("Selector")
	public float selX = 0.2f;
	public float selZ = 0.2f;
	public GameObject[] boxObjs = new GameObject[0]; // the six box models
	public int palletType; // 1: a pallet that the astronauts' AI does not fill (AstronautMove.FindPallet)
	public int boxes;
	int uNumber;

	public void Start()
	{
		gameObject.tag = "pallet";
		ShowBoxes();
	}

	public void SetID(int id)
	{
		uNumber = id;
	}

	public new int GetType()
	{
		return palletType;
	}

	public int GetBoxes()
	{
		return boxes;
	}

	public void AddBox()
	{
		if (boxes < 6)
		{
			boxes++;
		}
		ShowBoxes();
	}

	public void SubBox()
	{
		if (boxes > 0)
		{
			boxes--;
		}
		ShowBoxes();
	}

	void ShowBoxes()
	{
		for (int i = 0; i < boxObjs.Length; i++)
		{
			boxObjs[i].SetActive(i < boxes);
		}
	}

	public void OnMouseDown()
	{
		Camera.main.GetComponent<soundManager>().playSound(1001);
		if (UnitManager.currentButton == 0)
		{
			UnitManager.CurrentUnit = uNumber;
			UnitManager.uType = 12;
			selectbox.transform.position = new Vector3(transform.position.x, selectbox.transform.position.y, transform.position.z);
			selectbox.transform.localScale = new Vector3(selX, selectbox.transform.localScale.y, selZ);
			GUIHandlerMars.helperGUI = 0;
			GUIHandlerMars.selectedText = "PALLET\nSupply boxes: " + boxes + "/6";
		}
	}

	public string GetSave()
	{
		return boxes.ToString();
	}

	public void SetSave(string pI)
	{
		boxes = UnityBuiltins.parseInt(pI);
		ShowBoxes();
	}
}
