using UnityEngine;
using UnityScript.Lang;

// A pallet (unit type 12, tag "pallet"): holds up to six supply boxes that astronauts, forklifts and the printer
// put on and take off, and shows one box model per box held. It is selected as the other buildings are.
public class bld_pallete : bld_habitat2
{
	public GameObject[] boxObjs = new GameObject[0]; // the six box models
	public int palletType; // 1: a pallet that the astronauts' AI does not fill (AstronautMove.FindPallet)
	public int boxes;

	public void Start()
	{
		gameObject.tag = "pallet";
		ShowBoxes();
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

	public override void OnMouseDown()
	{
		title = "PALLET\nSupply boxes: " + boxes + "/6";
		base.OnMouseDown();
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
