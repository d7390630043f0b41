/*
 * Draws a brush outline that follows the terrain and reports the grid cells under a point.
 * DrawBrush places line points on a circle around pt, each 0.5 above the sampled terrain height.
 * DrawMinerals builds the 3x3 cells around a rounded point and hands them to the ME_Minerals
 * component on the main camera.
 */
using UnityEngine;
using UnityScript.Lang;

public class ME_Brush : MonoBehaviour {

    public LineRenderer lineRenderer;
    static public float radius;
    static public float strength;
    public int numPoints;
    public float angleDiff;
    public Array grid1 = new Array(4);

	public void Start () {

		lineRenderer = (LineRenderer)GameObject.Find("BrushLine").GetComponent(typeof(LineRenderer));
		radius = 20;
		strength = 1;
        numPoints = 24;
		lineRenderer.SetVertexCount(numPoints);
		angleDiff = 6f;

	}

	public void DrawBrush (Vector3 pt) {

        // The default radius of 20 gives a circle of 320 world units.
        double radius1 = radius * 16;

        for(int i = 0; i < 23; i ++){

            double hOffset = Mathf.Sin(i*angleDiff) * radius1;
            double vOffset = Mathf.Cos(i*angleDiff) * radius1;
            float ptempy = Terrain.activeTerrain.SampleHeight(new Vector3((float)(pt.x+hOffset), 0, (float)(pt.z+vOffset))) + Terrain.activeTerrain.transform.position.y;

            lineRenderer.SetPosition(i, new Vector3((float)(pt.x + hOffset),  ptempy + 0.5f, (float)(pt.z + vOffset)));

            if (i == 0){
                lineRenderer.SetPosition(i, new Vector3((float)(pt.x + hOffset),  ptempy + 0.5f, (float)(pt.z + vOffset)));
                // Index 23 repeats point 0, so the line closes into a loop.
                lineRenderer.SetPosition(23, new Vector3((float)(pt.x + hOffset),  ptempy + 0.5f, (float)(pt.z + vOffset)));
            }else lineRenderer.SetPosition(i, new Vector3((float)(pt.x + hOffset),  ptempy + 0.5f, (float)(pt.z + vOffset)));

        }
	}

    public void DrawMinerals (Vector3 pt) {

        // The cap of 98 keeps the neighbour at +1 no higher than 99.
        float gx = Mathf.Min(Mathf.Round(pt.x), 98);
        float gz = Mathf.Min(Mathf.Round(pt.z), 98);

        int cont = 0;
        int cont1 = 0;
        for(int a = 0;a < 3; a++){

            for(int b = 0;b < 3; b++){

                // For example, gx 37 with a 0 gives 36, so tempx is 30 and the remainder is 6: the
                // cell's block of ten and its offset within it.
                int tempx = (int)(gx+a-1 - ((gx+a-1) % 10));
                int tempz = (int)(gz+b-1 - ((gz+b-1) % 10));
                grid1[cont1] = new float [] {tempx, tempz, (gx+a-1) % 10, (gz+b-1) % 10};
                cont1 += 1;
                cont ++;

            }

        }

        if(cont > 0) {
        	ME_Minerals Grids = (ME_Minerals)Camera.main.transform.GetComponent(typeof(ME_Minerals));
            Grids.GridUpdate(grid1);
        }

    }


}
