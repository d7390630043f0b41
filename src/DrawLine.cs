/*
 * Samples five resource totals from UnitManager every three seconds into a shared 60-slot ring
 * buffer, and draws each total as a line graph in screen pixels with GL immediate drawing. SetPos
 * takes a window rect, sets the graph origin, draws a gray reference line, then calls DrawLines
 * once per series. DrawLines scales each series to a 116-pixel height and raises currentMax when a
 * point overflows, and GoLog resets currentMax to 1 on each sample.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DrawLine : MonoBehaviour
{
	public Material mat;
	[System.NonSerialized]
	public static float[,] graphResArr = new float[5,60];
	[System.NonSerialized]
	public static int currentCount = 0;
	public Material lineMaterial;

	public void Awake(){
		if (!mat){
			// Built only when mat is unset; otherwise lineMaterial keeps its serialized value for
			// SetPass.
			lineMaterial = new Material( "Shader \"Lines/Colored Blended\" {" +
					"SubShader { Pass { " +
					"    Blend SrcAlpha OneMinusSrcAlpha " +
					"    ZWrite Off Cull Off Fog { Mode Off } " +
					"    BindChannels {" +
					"      Bind \"vertex\", vertex Bind \"color\", color }" +
					"} } }" );
				
			lineMaterial.hideFlags = HideFlags.HideAndDontSave;
			lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
		}
		
		StartCoroutine(GoLog());
	}

	public IEnumerator GoLog(){
		while (true){
			graphResArr[0,currentCount] = UnitManager.resWaterTot;
			graphResArr[1,currentCount] = UnitManager.resPop;
			graphResArr[2,currentCount] = UnitManager.resPowerAdd;
			graphResArr[3,currentCount] = UnitManager.resMeth; 
			graphResArr[4,currentCount] = UnitManager.resFoodTot;

			if (currentCount == 59){
				currentCount = 0;
			}
			else{ 
				currentCount = currentCount + 1;
			}

			currentMax = 1;
		
			yield return new WaitForSeconds(3);
		}
	}

	public float FindMax(int typ)
	{
		// Starting at 1 means a series of zeros or negatives returns 1, never less.
		float max;
		max  = 1;

		for (int i=0;i<60;i++)
		{ 
			if (graphResArr[typ,i] > max) {
			
				max = graphResArr[typ,i];
			}
		}
		return max;
	}

	public void DrawLines(int typ){

		GL.Begin(GL.LINES);
		
		float max = 0;
		
		if (typ == 0){ // H2O	
			GL.Color(new Color((41/255f), (122/255f), (255/255f), 1.0f));
			max = FindMax(0);
		}
		else if (typ == 1){ // Pop
			GL.Color(new Color(255/255f, 255/255f, 255/255f, 1.0f));
			max = FindMax(1);
		}
		else if (typ == 2){ // elec
			GL.Color(new Color(255/255f, 0/255f, 0/255f, 1.0f));
			max = FindMax(2);
		}
		else if (typ == 3){ // meth
			GL.Color(new Color(0/255f, 255/255f, 0/255f, 1.0f));
			max = FindMax(3);
		}
		else if (typ == 4){ // food
			GL.Color(new Color(255/255f, 255/255f, 0/255f, 1.0f));
			max = FindMax(4);
		}
		
		// For example, with currentMax 1 and a peak of 232, each pixel is 2 units, so the peak
		// plots at 116.
		max = currentMax*max/116;
		
		if (max == 0){
			max = 1;
		}
		
		for (int k = 0; k < 59; k++) {
			
			// Starting from the oldest slot puts the newest sample at the right; with currentCount
			// 10, k 55 gives j 65, which wraps to 5.
			int j = k+currentCount;
			
			if (j > 59){
				j = j - 60;
			}
			
			int y1;
			int y2;
			
			// Slot 0 follows slot 59 in the ring.
			if (j == 59) {
			
				y1 = (int)(graphResArr[typ, j]/max);
				y2 = (int)(graphResArr[typ, 0]/max);
				
				// A segment with a point above 116 is drawn flat at the top edge.
				if (y1 > 116 || y2 > 116) {
					GL.Vertex3(k*4 + pX, 116 + pY, 0);
					GL.Vertex3((k+1)*4 + pX, 116 + pY, 0);
				}
			
				else{	
					GL.Vertex3(k*4 + pX, y1 + pY, 0);
					GL.Vertex3((k+1)*4 + pX, y2 + pY, 0);
				}
			}
			else{
				
				y1 = (int)(graphResArr[typ, j]/max);
				y2 = (int)(graphResArr[typ, j+1]/max);
			
				if (y1 > 116 || y2 > 116) {
					GL.Vertex3(k*4 + pX, 116 + pY, 0);
					GL.Vertex3((k+1)*4 + pX, 116 + pY, 0);
				}
			
				else{
					GL.Vertex3(k*4 + pX, y1 + pY, 0);
					GL.Vertex3((k+1)*4 + pX, y2 + pY, 0);
				}
			}
			
			if (y2 > 116) {
			
				// The overflow ratio enlarges the divisor on the next draw, shrinking the plot.
				float tmpFindCurrentMax = y2/116f;
				if (tmpFindCurrentMax > currentMax) {
					currentMax = tmpFindCurrentMax;
				}
			}
		}
		GL.End();
	}

	public int pX;
	public int pY;
	public float currentMax;

	public void SetPos(Rect win){

		pX = (int)(win.x + 10);
		// Subtracting from Screen.height flips GUI y-down coordinates to the pixel matrix's y-up.
		pY = (int)(Screen.height - win.y - 155);

		GL.PushMatrix();
		lineMaterial.SetPass( 0 );
		
		GL.LoadPixelMatrix();
		
		GL.Begin(GL.LINES);
		
		GL.Color(new Color(0.3f, 0.3f, 0.3f, 1.0f));
	
		// Drawn at the height where each series' own maximum plots once currentMax widens the
		// scale.
		GL.Vertex3(pX, 116/currentMax+pY, 0);
		GL.Vertex3(pX+15*16, 116/currentMax+pY, 0);
	    
	    GL.End();
	    
	    DrawLines(0);
	    DrawLines(1);
	    DrawLines(2);
	    DrawLines(3);
	    DrawLines(4);
		
		GL.PopMatrix();
	}
}
