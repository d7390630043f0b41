/*
 * Draws a GUI window that lists ten rows of UnitManager.bacteriaArr and applies a chosen row to
 * the current unit's bld_farm, taking one off that row's quantity. Each row is an IList read
 * through the Cell helpers. The file also holds a sort that reorders one array by a column of
 * another, a table from news codes to priorities, and toggles for the map camera layers and the
 * notifications window. MakeBacWindow keeps its state between frames in the fields currentScreen,
 * tmpStr, tmpStrain and bacWindow. The list screen and the warning screens pass control to each
 * other through those fields, not through return values.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public partial class GUIHandlerMars : MonoBehaviour
{
	/// <summary>
	/// Rows of the bacteria table and of the sort arrays are untyped, so every access goes through
	/// IList. A row that isn't an IList throws InvalidCastException.
	/// </summary>
	private static object Cell(object row, int index){
		return ((IList)row)[index];
	}

	private static void SetCell(object row, int index, object value){
		((IList)row)[index] = value;
	}

	private static string CellText(object row, int index){
		return System.Convert.ToString(Cell(row, index));
	}

	/// <summary>
	/// Accepts a boxed int, a float (truncated toward zero, so 2.9 gives 2), or anything whose
	/// ToString parses as an int. A value such as "1.5", or null, throws.
	/// </summary>
	private static int ParseInt(object value){
		if(value is int) return (int)value;
		if(value is float) return (int)(float)value;
		return int.Parse(value.ToString());
	}

	/// <summary>
	/// Works like ParseInt for floats: an int is widened, and other values are parsed from ToString
	/// using the current culture.
	/// </summary>
	private static float ParseFloat(object value){
		if(value is float) return (float)value;
		if(value is int) return (int)value;
		return float.Parse(value.ToString());
	}

	/// <summary>
	/// Sorts ascending by column col of Array2's rows, repeating passes until one pass makes no
	/// swap. Only the col cells are exchanged, not whole rows, while Array1's elements are swapped
	/// in step, so Array1 ends up in the order of those keys. For example, keys [3,1] with Array1
	/// [A,B] become [1,3] and [B,A]. Array1 is changed in place and returned; it needs at least as
	/// many elements as Array2, all GameObjects. Equal keys never swap.
	/// </summary>
	public Array Bubble(Array Array1, Array Array2, int col){
	    bool swapped;
	    swapped = true;
	 
	    while(swapped == true){
	        swapped = false;
	 
	        // With fewer than two rows the loop body never runs and Array1 comes back unchanged.
	        for (int i = 0; i < Array2.length-1; i++){
	            if (ParseInt(Cell(Array2[i], col)) > ParseInt(Cell(Array2[i+1], col))) {
	 				GameObject tmpArr1;
	                tmpArr1 = (GameObject)Array1[i+1];
	                
				    // The key written back is a boxed int even if the cell held a string.
				    int tmpNum = ParseInt(Cell(Array2[i+1], col));
					SetCell(Array2[i+1], col, Cell(Array2[i], col));
					Array1[i+1] = Array1[i];

				    SetCell(Array2[i], col, tmpNum);
					Array1[i] = tmpArr1;
	 
	                swapped = true;
	            }
	        }                
	    }
	    return Array1;
	}	
	
	/// <summary>
	/// Window callback, called on every GUI pass. Columns used: 0 is the name, 1 to 5 are bar
	/// fractions, 6 is yield text, and 7 is the quantity, where 1000 shows as researching.
	/// </summary>
	public void MakeBacWindow(int windowID){
        GUIStyle labelStyle = new GUIStyle();
        labelStyle.normal.textColor = Color.white;
        labelStyle.fontSize = 12;
        labelStyle.wordWrap = true;
        labelStyle.alignment = TextAnchor.MiddleLeft;

        GUIStyle labelStyle3 = new GUIStyle();
        labelStyle3.normal.textColor = Color.white;
        labelStyle3.fontSize = 12;
        labelStyle3.fontStyle = FontStyle.Bold;
        labelStyle3.alignment = TextAnchor.LowerRight;
        
        GUI.Label(new Rect(6, 0, 400, 25), "Select Microflora", labelStyle3);
		Array tmpArr = UnitManager.bacteriaArr;

		// When uType is not 33, bacWindow is cleared, yet the rest of this call still draws.
		if(UnitManager.uType != 33)
			bacWindow = 0;

		if(currentScreen == 0){
	        GUI.Label(new Rect(10, 34, 400, 15), "Strain / Quantity\t\t Genome\t              Food Yield", labelStyle);
	        int scrollViewHeight = 106;
	
			// The content height of 200 fits the ten 20-pixel rows; only 106 pixels show at once.
			scrollViewVector3 = GUI.BeginScrollView(new Rect(0, 54, 390, scrollViewHeight), scrollViewVector3, new Rect(0, 0, 370, 200));
			for(int i = 0; i < 10; i++){
				// Only quantities from 1 to 99 get a clickable button; 0, negatives and the 1000
				// marker do not.
				if(ParseInt(Cell(tmpArr[i], 7)) > 0 && ParseInt(Cell(tmpArr[i], 7)) < 100){
					if(GUI.Button(new Rect(10, i*20, 360, 18), "", whiteButton2)){
						tmpStr = i;
						// If column 1 is below 0.01 (times 100 truncates to 0), the click goes to
						// warning screen 1. Row 0 always goes to warning screen 2. Otherwise the
						// quantity drops by one, is stored back as a string, and the strain is
						// applied at once.
						if((int)(100 * ParseFloat(Cell(tmpArr[i], 1))) != 0 && i != 0){
							SetCell(tmpArr[i], 7, (ParseInt(Cell(tmpArr[i], 7)) - 1).ToString());						
							levelGen.levelUnits[UnitManager.CurrentUnit].GetComponentInChildren<bld_farm>().SetStrain(i);
							bacWindow = 0;
							Camera.main.GetComponent<soundManager>().playSound(1001);
						}else if(i == 0){
							Camera.main.GetComponent<soundManager>().playSound(1001);
							currentScreen = 2;
							tmpStrain = i;
						}else{
							Camera.main.GetComponent<soundManager>().playSound(1001);
							tmpStrain = i;
							currentScreen = 1;
						}
					}
				}
	
				if(CellText(tmpArr[i], 0).Length > 2){
					if(ParseInt(Cell(tmpArr[i], 7)) != 1000){
						GUI.Label(new Rect(10, i*20, 400, 18), Cell(tmpArr[i], 0) + " (" + Cell(tmpArr[i], 7) + ")", labelStyle);
						GUI.Label(new Rect(335, i*20, 400, 18), CellText(tmpArr[i], 6), labelStyle);
					}else{
						GUI.Label(new Rect(10, i*20, 400, 18), "[researching]", labelStyle);
					}
				}else{
					GUI.Label(new Rect(10, i*20, 400, 18), "[empty]", labelStyle);
				}
				// Five bars share one 4-pixel strip starting at x 160, laid end to end, each 28
				// pixels per unit of its column. Fractions 0.5, 0.25, 0.25, 0, 0 give widths 14, 7
				// and 7 starting at 160, 174 and 181. Truncation can leave the total short of 28.
				int cutoff = (int)(28 * ParseFloat(Cell(tmpArr[i], 1)));
				int cutoff2 = (int)(28 * ParseFloat(Cell(tmpArr[i], 2)));
				int cutoff3 = (int)(28 * ParseFloat(Cell(tmpArr[i], 3)));
				int cutoff4 = (int)(28 * ParseFloat(Cell(tmpArr[i], 4)));
				int cutoff5 = (int)(28 * ParseFloat(Cell(tmpArr[i], 5)));
				int cy = 20;
				GUI.DrawTexture(new Rect(160, 6 + i*cy, cutoff, 4), exitMenuGenetics1);
				GUI.DrawTexture(new Rect(160 + cutoff, 6 + i*cy, cutoff2, 4), exitMenuGenetics2);
				GUI.DrawTexture(new Rect(160 + cutoff + cutoff2, 6 + i*cy, cutoff3, 4), exitMenuGenetics3);
				GUI.DrawTexture(new Rect(160 + cutoff + cutoff2 + cutoff3, 6 + i*cy, cutoff4, 4), exitMenuGenetics4);
				GUI.DrawTexture(new Rect(160 + cutoff + cutoff2 + cutoff3 + cutoff4, 6 + i*cy, cutoff5, 4), exitMenuGenetics5);
			}	
			GUI.EndScrollView();
			if(GUI.Button(new Rect(10, 171, 380, 26), "Close", whiteButton)){
				bacWindow = 0;
				Camera.main.GetComponent<soundManager>().playSound(1001);
			}			
		}else{
			// Warning screens 1 and 2 differ only in their body text. Both reuse the tmpStrain and
			// tmpStr set by the click that opened them.
			GUIStyle labelStyle4 = new GUIStyle();
			labelStyle4.normal.textColor = Color.red;
			labelStyle4.fontSize = 16;
			labelStyle4.fontStyle = FontStyle.Bold;
			labelStyle4.alignment = TextAnchor.UpperCenter;

			if(currentScreen == 1)
			    GUI.Label(new Rect(30, 34, 350, 80), "\n\n\n\n" + "This strain contains no cyanobacteria, needed to improve and maintain the soil quality. Poor soil will not be able to produce more than 1 kg of food per sol. Combine strains at the Biology Lab.", labelStyle);
			else
			    GUI.Label(new Rect(30, 34, 350, 80), "\n\n\n\n" + "This strain contains only cyanobacteria. Cyanobacteria improves and maintains soil quality, but does not directly increase farm yield. Combine strains at the Biology Lab.", labelStyle);


			// Drawn over the same rect as the body; the four leading newlines in the body push its
			// text below this heading.
			GUI.Label(new Rect(30, 34, 350, 80), "\nWARNING", labelStyle4);
			
			if(GUI.Button(new Rect(10, 171, 187, 26), "Use Strain", whiteButton)){
				// tmpStrain and tmpStr hold the same index here, since one click sets both.
				SetCell(tmpArr[tmpStrain], 7, (ParseInt(Cell(tmpArr[tmpStrain], 7)) - 1).ToString());						
				levelGen.levelUnits[UnitManager.CurrentUnit].GetComponentInChildren<bld_farm>().SetStrain(tmpStr);
				bacWindow = 0;
				Camera.main.GetComponent<soundManager>().playSound(1001);
			}			

			// Returns to the list without changing any quantity.
			if(GUI.Button(new Rect(203, 171, 187, 26), "Reselect Strain", whiteButton)){
				currentScreen = 0;
				Camera.main.GetComponent<soundManager>().playSound(1001);
			}						
		}
		// Only the top 32 pixels act as the drag handle.
		GUI.DragWindow(new Rect(0,0,600,32));
	}

	/// <summary>
	/// Maps a news code to 0, 1 or 2. Codes 40 to 47 and any code not listed, negatives included,
	/// give 0; 98 is the only listed code above 56.
	/// </summary>
	public int GetNewsPriority(int txtcode){
		int tmpirt;
		if(txtcode == 1){
			tmpirt = 2;
		}else if(txtcode == 2){
			tmpirt = 0;
		}else if(txtcode == 3){
			tmpirt = 1;

		}else if(txtcode == 4){
			tmpirt = 1;
		}else if(txtcode == 5){
			tmpirt = 0;
		}else if(txtcode == 6){
			tmpirt = 0;
		}else if(txtcode == 7){
			tmpirt = 0;
		}else if(txtcode == 8){
			tmpirt = 0;
		}else if(txtcode == 9){
			tmpirt = 0;
		}else if(txtcode == 10){
			tmpirt = 2;
		}else if(txtcode == 11){
			tmpirt = 2;
		}else if(txtcode == 12){
			tmpirt = 2;
		}else if(txtcode == 13){
			tmpirt = 0;
		}else if(txtcode == 14){
			tmpirt = 0;
		}else if(txtcode == 15){
			tmpirt = 1;
		}else if(txtcode == 16){
			tmpirt = 1;
		}else if(txtcode == 17){
			tmpirt = 0;
		}else if(txtcode == 18){
			tmpirt = 2;
		}else if(txtcode == 19){
			tmpirt = 2;
		}else if(txtcode == 20){
			tmpirt = 2;
		}else if(txtcode == 21){
			tmpirt = 2;
		}else if(txtcode == 22){
			tmpirt = 1;
		}else if(txtcode == 23){
			tmpirt = 1;
		}else if(txtcode == 24){
			tmpirt = 1;
		}else if(txtcode == 25){
			tmpirt = 2;
		}else if(txtcode == 26){
			tmpirt = 2;
		}else if(txtcode == 27){
			tmpirt = 2;
		}else if(txtcode == 28){
			tmpirt = 0;
		}else if(txtcode == 29){
			tmpirt = 2;
		}else if(txtcode == 30){
			tmpirt = 2;
		}else if(txtcode == 31){
			tmpirt = 1;
		}else if(txtcode == 32){
			tmpirt = 0;
		}else if(txtcode == 33){
			tmpirt = 1;
		}else if(txtcode == 34){
			tmpirt = 1;
		}else if(txtcode == 35){
			tmpirt = 1;
		}else if(txtcode == 36){
			tmpirt = 1;
		}else if(txtcode == 37){
			tmpirt = 1;
		}else if(txtcode == 38){
			tmpirt = 1;
		}else if(txtcode == 39){
			tmpirt = 0;
		}else if(txtcode >= 40 && txtcode <= 47){ //no priority
			tmpirt = 0;
		}else if(txtcode == 48){
			tmpirt = 1;
		}else if(txtcode == 49){
			tmpirt = 0;
		}else if(txtcode == 50){
			tmpirt = 2;
		}else if(txtcode == 51){
			tmpirt = 2;
		}else if(txtcode == 52){
			tmpirt = 2;
		}else if(txtcode == 53){
			tmpirt = 0;
		}else if(txtcode == 54){
			tmpirt = 2;
		}else if(txtcode == 55){
			tmpirt = 2;
		}else if(txtcode == 56){
			tmpirt = 2;
		}else if(txtcode == 98){
			tmpirt = 1;
		}else{
			tmpirt = 0;
		}
		return tmpirt;
	}
	
	/// <summary>
	/// Flips minerals between 0 and 1, mirrors it into minimap.mc and resets minimap.wait. The
	/// camera culling mask is picked from four constants by the new state and the toggleShadow
	/// preference.
	/// </summary>
	public void SwitchMap(){
		Camera.main.GetComponent<soundManager>().playSound(1001);
		if(minerals == 0){
			if(PlayerPrefs.GetInt("toggleShadow", 0) != 0)
				this.GetComponent<Camera>().cullingMask = 46871;
			else
				this.GetComponent<Camera>().cullingMask = 112407;
			minerals = 1;
			minimap.mc = 1;
			minimap.wait = 0;
		}else{
			if(PlayerPrefs.GetInt("toggleShadow", 0) != 0)
				this.GetComponent<Camera>().cullingMask = 45847;
			else
				this.GetComponent<Camera>().cullingMask = 111383;
			minerals = 0;
			minimap.mc = 0;
			minimap.wait = 0;
			// Transform.position returns a copy, so each axis change is written back. The x and z
			// values go to 0 and y is kept.
			Vector3 boxPosition = selectbox2.transform.position;
			boxPosition.x = 0;
			selectbox2.transform.position = boxPosition;
			boxPosition = selectbox2.transform.position;
			boxPosition.z = 0;
			selectbox2.transform.position = boxPosition;
		}
	}
	
	public void SwitchNotifications(){
		// With no new notifications before sol 120, the toggle is ignored and no sound plays.
		if(newNotArrNum == 0 && UnitManager.sols < 120) return;
		Camera.main.GetComponent<soundManager>().playSound(1001);
		// The new visibility is stored in the toggleMsg preference so it persists.
		if(newsWindowShow == 1){
			newsWindowShow = 0;
			PlayerPrefs.SetInt("toggleMsg", 0);
		}else{
			newsWindowShow = 1;
			PlayerPrefs.SetInt("toggleMsg", 1);
		}
	}
	
	public void SetupHelp(){
	}
}
