/*
 * Edits a Unity terrain at runtime. Start copies the terrain's heightmap and its eight-layer splat
 * map into static arrays and resets them to a flat raised plate with a sunken rim. Later calls
 * change those arrays in place and resend the whole array with SetHeights or SetAlphamaps.
 * Draw_Old shapes height with a Gaussian falloff picked by MapEditorGUI.bType, while Draw stamps
 * the grayscale of currentBrush; DrawTexture and DrawTexture_New paint the eight weights and
 * renormalize them. Brush positions arrive as percentages of the terrain in dPt.x and dPt.z, and
 * Start must run first because it fills tData, the arrays and the resolutions.
 */
using UnityEngine;

[System.Serializable]
public class ME_Terrain : MonoBehaviour {
	
	public Terrain terrain;
	public TerrainData tData;
	
	public int xRes; //heightmap resolution
	public int yRes; //heightmap resolution
	/// <summary>
	/// Alphamap width read in Start; the texture border tests use it for both axes, so the splat
	/// map is treated as square.
	/// </summary>
	public int sRes;
	
	/// <summary>
	/// Static, so every instance shares one heightmap; the drawing methods edit it in place and
	/// then send the full array back to tData.
	/// </summary>
	[System.NonSerialized]
	public static float[,] heights;
	public float tHeight;
	/// <summary>
	/// Base altitude of the flat plate in world units, set to 30 in Start; Reset reuses it, and
	/// Draw_Old adds it to the flat height target.
	/// </summary>
	public float zeroAlt;
	
	[System.NonSerialized]
	public static SplatPrototype[] splatPrototypes;
	
	[System.NonSerialized]
	public static float[,,] texmap;
	public float[,,] tmptexarr;
	
	[System.NonSerialized]
	public static Texture2D currentBrush;
	
	/// <summary>
	/// Side length in pixels of the square stamp that Draw and DrawTexture_New read from
	/// currentBrush; Start never sets it.
	/// </summary>
	[System.NonSerialized]
	public static int currentBrushSize;
	
	public virtual void Start () {
		
		// Only a blank 256x256 texture; Draw and DrawTexture_New sample currentBrushSize pixels
		// per side from whatever texture is stored here.
		currentBrush = new Texture2D(256,256);
		
		tData = terrain.terrainData; //Set the reference to TerrainData!
		
		splatPrototypes = terrain.terrainData.splatPrototypes;
		// The third dimension is fixed at 8, so this and GetTexs assume the terrain has exactly
		// eight splat layers.
		texmap = new float[terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight, 8];
	
		sRes = terrain.terrainData.alphamapWidth;
		
		xRes = tData.heightmapWidth; //Heightmap resolution X
		yRes = tData.heightmapHeight; //Heightmap resolution Y
		
		tHeight = 400;	 //height (Y size) of a heightmap
		// The returned array is the working copy that every later height edit changes.
		heights = tData.GetHeights(0, 0, xRes, yRes);
		
		//this sets a new heightmap in case there is any - for instance on Retry or Start
		zeroAlt = 30;
		// Moving the terrain down by zeroAlt offsets the interior's raise of zeroAlt/tHeight
		// below, so with a terrain Y size equal to tHeight the plate sits at the terrain's old y
		// while the zeroed rim drops below it.
		Vector3 terrainPos = terrain.transform.position;
		terrainPos.y = -zeroAlt;
		terrain.transform.position = terrainPos;
		for (var y = 0; y < yRes; y++) {
            for (var x = 0; x < xRes; x++) {
            	// With zeroAlt 30 and tHeight 400 each interior sample becomes 30/400 = 0.075 of
            	// full height.
            	heights[x,y] = zeroAlt/tHeight;
            	// Outer rows and columns are forced to 0, giving the plate a sunken one-sample
            	// rim.
            	if (x == 0 || x == xRes - 1) heights[x,y] = 0;
            	if (y == 0 || y == yRes - 1) heights[x,y] = 0;
            }
		}
		tData.SetHeights(0, 0, heights); //apply heights data - by default, no terrain
		
		for (var y = 0; y < terrain.terrainData.alphamapHeight; y++) {
            for (var x = 0; x < terrain.terrainData.alphamapWidth; x++) {
            	// Cells within two samples of any edge get weight 0.3 on layer 0 and zero
            	// elsewhere, so their weights sum to 0.3 rather than 1; the brush methods skip
            	// these cells and never renormalize them.
            	if (x > sRes-3 || x < 2 || y > sRes-3 || y < 2) {
            		texmap[y,x,0] = 0.3f;
            	} else {
            		texmap[y,x,0] = 1f;
            	}
            	texmap[y,x,1] = 0;
            	texmap[y,x,2] = 0;
            	texmap[y,x,3] = 0;
            	texmap[y,x,4] = 0;
            	texmap[y,x,5] = 0;
            	texmap[y,x,6] = 0;
            	texmap[y,x,7] = 0;
            }
		}
		terrain.terrainData.SetAlphamaps(0, 0, texmap); //apply texture data - by default, all 1st texture
		
	}
	
	/// <summary>
	/// Restores the same plate and splat state as Start without reading the terrain again, so it
	/// depends on the arrays and resolutions Start filled.
	/// </summary>
	public virtual void Reset() {
		
		//heightmaps
		for (var y = 0; y < yRes; y++) {
            for (var x = 0; x < xRes; x++) {
            	heights[x,y] = zeroAlt/tHeight;
            	if (x == 0 || x == xRes - 1) heights[x,y] = 0;
            	if (y == 0 || y == yRes - 1) heights[x,y] = 0;
            }
		}
		tData.SetHeights(0, 0, heights); //apply heights data
		
		//splatmaps
		for (var y = 0; y < terrain.terrainData.alphamapHeight; y++) {
            for (var x = 0; x < terrain.terrainData.alphamapWidth; x++) {
            	if (x > sRes-3 || x < 2 || y > sRes-3 || y < 2) {
            		texmap[y,x,0] = 0.3f;
            	} else {
            		texmap[y,x,0] = 1f;
            	}
            	texmap[y,x,1] = 0;
            	texmap[y,x,2] = 0;
            	texmap[y,x,3] = 0;
            	texmap[y,x,4] = 0;
            	texmap[y,x,5] = 0;
            	texmap[y,x,6] = 0;
            	texmap[y,x,7] = 0;
            }
		}
		terrain.terrainData.SetAlphamaps(0, 0, texmap); //apply texture data
		
		//this clears all minerals and updates the grid
		Camera.main.transform.GetComponent<ME_Minerals>().ClearAll();
		Camera.main.transform.GetComponent<ME_Minerals>().GridUpdateAll();
		

	}
	
	/// <summary>
	/// Reads the static array captured in Start, so textures assigned later through SetTexs are not
	/// seen here; fewer than eight prototypes throws an index exception.
	/// </summary>
	public virtual Texture2D[] GetTexs() {
		return new Texture2D[] {splatPrototypes[0].texture,splatPrototypes[1].texture,splatPrototypes[2].texture,splatPrototypes[3].texture,splatPrototypes[4].texture,splatPrototypes[5].texture,splatPrototypes[6].texture,splatPrototypes[7].texture};
	}
	
	public virtual int GetTerrSize() {
		return terrain.terrainData.alphamapWidth;
	}
	
	/// <summary>
	/// vals holds tile sizes at 0 to 7 and tile offsets at 8 to 15, so it needs at least eight more
	/// entries than the terrain has prototypes.
	/// </summary>
	public virtual void SetTexs(float[] vals) {
		
		//var to store the splatprototypes
    	SplatPrototype[] tmpSplatPrototypes = terrain.terrainData.splatPrototypes;
    	//New struct array
    	var newSplatPrototypes = new SplatPrototype[tmpSplatPrototypes.Length];
    	
    	//Just because we can only read, yet not write into splatPrototypes
	    for (var i=0; i<tmpSplatPrototypes.Length; i++)
	    {
	        var newSplatPrototype = new SplatPrototype();
	        //We re-use loaded ones
	        newSplatPrototype.texture = (Texture2D)MapEditorGUI.texArr[i];
	        newSplatPrototype.tileSize = new Vector2(vals[i],vals[i]);
	        newSplatPrototype.tileOffset = new Vector2(vals[i+8],vals[i+8]);
	        newSplatPrototypes[i] = newSplatPrototype;
	    }
    
    	//Finally assign the new splatPrototyps
    	terrain.terrainData.splatPrototypes = newSplatPrototypes;
    
	}
	
	public virtual void Draw_Old(Vector3 dPt) {
		
		// Radius in heightmap samples grows with both brush radius and resolution; ME_Brush.radius
		// 1 with xRes 513 gives 0.64 * 513 ≈ 328.
		var radius = 4*ME_Brush.radius*16/100f * xRes;
		var radius2 = radius * 2;
		
		// dPt is given in percent, so dPt.x 50 on xRes 513 lands at 256.5.
		var xPos = xRes * dPt.x / 100f;
		var zPos = yRes * dPt.z / 100f;
		
		// Target height for the lower brush, normalized by 400; flatHeightInt 10 gives (10 + 30) /
		// 400 = 0.1.
		var zeroHeight = (MapEditorGUI.flatHeightInt + zeroAlt) / 400f; //height (Y size) of a heightmap
		var s = Mathf.Abs(ME_Brush.strength); //brush strength modifier for texture blends
		
		// The loop covers a square of side 2 * radius in whole steps; dx moves along the first
		// heights index and dy along the second.
		for (var dx = -radius; dx < radius; dx += 1) {
			for (var dy = -radius; dy < radius; dy += 1) {
		
				var dX = xPos - dy;
				var dZ = zPos - dx;
				
				//create a brush circle
				double dX2;
				
				if (MapEditorGUI.bType == 0) { //raise here
					// Gaussian weight exp(-(dx² + dy²) / (2 * radius)); with radius 10 the center
					// gets factor 1 and dx 4, dy 2 gets e^-1 ≈ 0.37. Signed strength here means a
					// negative value digs.
					dX2 = ME_Brush.strength/200f * Mathf.Exp((float)(-((dx*dx + dy*dy) / radius2)));
					if (dZ <= 1 || dZ >= xRes - 1 || dX <= 1 || dX >= yRes - 1) {continue;} else {heights[(int)dZ,(int)dX] += (float)dX2;}
				} else if (MapEditorGUI.bType == 1 && !(dZ <= 1 || dZ >= xRes - 1 || dX <= 1 || dX >= yRes - 1)) { //lower here
					dX2 = s/2f * Mathf.Exp((float)(-((dx*dx + dy*dy) / radius2)));
					// Moves height toward zeroHeight by the weight; h 0.3, target 0.1 and weight
					// 0.5 give 0.3 - 0.2 * 0.5 = 0.2.
					heights[(int)dZ,(int)dX] -= (float)((heights[(int)dZ,(int)dX] - zeroHeight) * dX2);
				} else if (MapEditorGUI.bType == 2 && !(dZ <= 1 || dZ >= xRes - 1 || dX <= 1 || dX >= yRes - 1)) { //flatten here
					dX2 = s/2f * Mathf.Exp((float)(-((dx*dx + dy*dy) / radius2)));
					// The bounds test keeps dZ above 1 and below xRes - 1, so every index of this
					// 3x3 neighbourhood stays inside the array.
					float averageVal = (heights[(int)(dZ-1),(int)(dX+1)] + heights[(int)dZ,(int)(dX+1)] + heights[(int)(dZ+1),(int)(dX+1)] +
							heights[(int)(dZ-1),(int)dX] + heights[(int)dZ,(int)dX] + heights[(int)(dZ+1),(int)dX] +
							heights[(int)(dZ-1),(int)(dX-1)] + heights[(int)dZ,(int)(dX-1)] + heights[(int)(dZ+1),(int)(dX-1)]) / 9f;
							
					heights[(int)dZ,(int)dX] -= (float)((heights[(int)dZ,(int)dX] - averageVal) * dX2);
							
				} else if (MapEditorGUI.bType == 3 && !(dZ <= 1 || dZ >= xRes - 1 || dX <= 1 || dX >= yRes - 1)) { //add noise here
					dX2 = ME_Brush.strength/200f * Mathf.Exp((float)(-((dx*dx + dy*dy) / radius2)));
					// Noise coordinates scale with 500 / (radius * 16), so a larger brush samples
					// a wider, smoother band of Perlin noise.
					var pVal = Mathf.PerlinNoise((float)dZ/xRes*500f/(ME_Brush.radius * 16),(float)dX/yRes*500f/(ME_Brush.radius * 16));
					heights[(int)dZ,(int)dX] += (float)(pVal * dX2);
				}
			}
		}
		
		// The whole heightmap is sent once per call, after every sample in the brush has been
		// changed.
		tData.SetHeights(0, 0, heights); //apply heights data
		
	}
	
	public virtual void DrawTexture(Vector3 dPt) {
		
		//add texture - the brush is REUSED for texture drawing! Feel free to encourage any improvements in this area
		
		//Get width now
		var texwidth = terrain.terrainData.alphamapWidth;
		
		// Radius in alphamap cells is 0.4 * ME_Brush.radius percent of the width; radius 1 on a
		// 512 map gives 204.8, truncated to 204 below.
		var radius = 40f * ME_Brush.radius/100f * texwidth;
		var radius2 = radius * 2;
		
		var xPos = (int)(texwidth * dPt.x / 100f);
		var zPos = (int)(texwidth * dPt.z / 100f);

		var radiusI = (int)radius;
		
		var s = Mathf.Abs(ME_Brush.strength);
		
		for (var dx = -radiusI; dx < radiusI; dx++) {
			for (var dy = -radiusI; dy < radiusI; dy++) {
				
				var dX = xPos - dy;
				var dZ = zPos - dx;
				
				// Unlike the height brush this weight is not capped at 1; it scales with
				// |strength|, so strength 2 puts 2 at the center.
				float dX2 = 1 * s * Mathf.Exp((float)(-((dy*dy + dx*dx) / radius2)));
				
				//filter borders out
				if (dZ > 2 && dZ < texwidth - 3 && dX > 2 && dX < texwidth - 3) {
					
					// Adding the weight to one layer and multiplying all eight by 1 / (old sum +
					// weight) makes them sum to 1 again; layer 0 at 1 plus weight 0.5 on layer 1
					// gives 0.667 and 0.333.
					var texSummed = texmap[dZ,dX,0] + texmap[dZ,dX,1] + texmap[dZ,dX,2] + texmap[dZ,dX,3] + texmap[dZ,dX,4] + texmap[dZ,dX,5] + texmap[dZ,dX,6] + texmap[dZ,dX,7] + dX2;
					texSummed = 1 / texSummed;
					
					// texType picks the layer that gets the weight; a value outside 0 to 7 matches
					// no case and leaves the cell unchanged.
					switch (MapEditorGUI.texType) {
						case 0:
							texmap[dZ,dX,0] = (texmap[dZ,dX,0] + dX2) * texSummed;
							texmap[dZ,dX,1] = texmap[dZ,dX,1] * texSummed;
							texmap[dZ,dX,2] = texmap[dZ,dX,2] * texSummed;
							texmap[dZ,dX,3] = texmap[dZ,dX,3] * texSummed;
							texmap[dZ,dX,4] = texmap[dZ,dX,4] * texSummed;
							texmap[dZ,dX,5] = texmap[dZ,dX,5] * texSummed;
							texmap[dZ,dX,6] = texmap[dZ,dX,6] * texSummed;
							texmap[dZ,dX,7] = texmap[dZ,dX,7] * texSummed;
							break;
						case 1:
							texmap[dZ,dX,0] = texmap[dZ,dX,0] * texSummed;
							texmap[dZ,dX,1] = (texmap[dZ,dX,1] + dX2) * texSummed;
							texmap[dZ,dX,2] = texmap[dZ,dX,2] * texSummed;
							texmap[dZ,dX,3] = texmap[dZ,dX,3] * texSummed;
							texmap[dZ,dX,4] = texmap[dZ,dX,4] * texSummed;
							texmap[dZ,dX,5] = texmap[dZ,dX,5] * texSummed;
							texmap[dZ,dX,6] = texmap[dZ,dX,6] * texSummed;
							texmap[dZ,dX,7] = texmap[dZ,dX,7] * texSummed;
							break;
						case 2:
							texmap[dZ,dX,0] = texmap[dZ,dX,0] * texSummed;
							texmap[dZ,dX,1] = texmap[dZ,dX,1] * texSummed;
							texmap[dZ,dX,2] = (texmap[dZ,dX,2] + dX2) * texSummed;
							texmap[dZ,dX,3] = texmap[dZ,dX,3] * texSummed;
							texmap[dZ,dX,4] = texmap[dZ,dX,4] * texSummed;
							texmap[dZ,dX,5] = texmap[dZ,dX,5] * texSummed;
							texmap[dZ,dX,6] = texmap[dZ,dX,6] * texSummed;
							texmap[dZ,dX,7] = texmap[dZ,dX,7] * texSummed;
							break;
						case 3:
							texmap[dZ,dX,0] = texmap[dZ,dX,0] * texSummed;
							texmap[dZ,dX,1] = texmap[dZ,dX,1] * texSummed;
							texmap[dZ,dX,2] = texmap[dZ,dX,2] * texSummed;
							texmap[dZ,dX,3] = (texmap[dZ,dX,3] + dX2) * texSummed;
							texmap[dZ,dX,4] = texmap[dZ,dX,4] * texSummed;
							texmap[dZ,dX,5] = texmap[dZ,dX,5] * texSummed;
							texmap[dZ,dX,6] = texmap[dZ,dX,6] * texSummed;
							texmap[dZ,dX,7] = texmap[dZ,dX,7] * texSummed;
							break;
						case 4:
							texmap[dZ,dX,0] = texmap[dZ,dX,0] * texSummed;
							texmap[dZ,dX,1] = texmap[dZ,dX,1] * texSummed;
							texmap[dZ,dX,2] = texmap[dZ,dX,2] * texSummed;
							texmap[dZ,dX,3] = texmap[dZ,dX,3] * texSummed;
							texmap[dZ,dX,4] = (texmap[dZ,dX,4] + dX2) * texSummed;
							texmap[dZ,dX,5] = texmap[dZ,dX,5] * texSummed;
							texmap[dZ,dX,6] = texmap[dZ,dX,6] * texSummed;
							texmap[dZ,dX,7] = texmap[dZ,dX,7] * texSummed;
							break;
						case 5:
							texmap[dZ,dX,0] = texmap[dZ,dX,0] * texSummed;
							texmap[dZ,dX,1] = texmap[dZ,dX,1] * texSummed;
							texmap[dZ,dX,2] = texmap[dZ,dX,2] * texSummed;
							texmap[dZ,dX,3] = texmap[dZ,dX,3] * texSummed;
							texmap[dZ,dX,4] = texmap[dZ,dX,4] * texSummed;
							texmap[dZ,dX,5] = (texmap[dZ,dX,5] + dX2) * texSummed;
							texmap[dZ,dX,6] = texmap[dZ,dX,6] * texSummed;
							texmap[dZ,dX,7] = texmap[dZ,dX,7] * texSummed;
							break;
						case 6:
							texmap[dZ,dX,0] = texmap[dZ,dX,0] * texSummed;
							texmap[dZ,dX,1] = texmap[dZ,dX,1] * texSummed;
							texmap[dZ,dX,2] = texmap[dZ,dX,2] * texSummed;
							texmap[dZ,dX,3] = texmap[dZ,dX,3] * texSummed;
							texmap[dZ,dX,4] = texmap[dZ,dX,4] * texSummed;
							texmap[dZ,dX,5] = texmap[dZ,dX,5] * texSummed;
							texmap[dZ,dX,6] = (texmap[dZ,dX,6] + dX2) * texSummed;
							texmap[dZ,dX,7] = texmap[dZ,dX,7] * texSummed;
							break;
						case 7:
							texmap[dZ,dX,0] = texmap[dZ,dX,0] * texSummed;
							texmap[dZ,dX,1] = texmap[dZ,dX,1] * texSummed;
							texmap[dZ,dX,2] = texmap[dZ,dX,2] * texSummed;
							texmap[dZ,dX,3] = texmap[dZ,dX,3] * texSummed;
							texmap[dZ,dX,4] = texmap[dZ,dX,4] * texSummed;
							texmap[dZ,dX,5] = texmap[dZ,dX,5] * texSummed;
							texmap[dZ,dX,6] = texmap[dZ,dX,6] * texSummed;
							texmap[dZ,dX,7] = (texmap[dZ,dX,7] + dX2) * texSummed;
							break;		
					}
				}
			}
		}

		// The whole alphamap is sent back once per call, after all cells in the brush area are
		// updated.
		terrain.terrainData.SetAlphamaps(0, 0, texmap); //apply texture data
	}
	
	/// <summary>
	/// Adds the grayscale of each currentBrush pixel, scaled by strength / 500, to the heightmap
	/// under a square stamp centered on dPt.
	/// </summary>
	public virtual void Draw(Vector3 dPt) {
		float brushStrength;
			// Signed strength, so a negative value subtracts the brush shape; strength 100 on a
			// white pixel adds 0.2 of full height.
			brushStrength = ME_Brush.strength/500f;
			
		var size = currentBrushSize;
		var bOffset = size/2;
		
		// The axes are crossed here: dPt.z selects the first heights index and dPt.x the second,
		// matching Draw_Old's dZ and dX.
		var xPos = xRes * dPt.z / 100f;
		var yPos = yRes * dPt.x / 100f;
		
		for (var x = 0; x < size; x++) {
			for (var y = 0; y < size; y++) {
			
				// Subtracting bOffset centres the stamp; with size 64 the brush spans 32 samples
				// on each side of the hit point.
				var fX = xPos + y - bOffset;
				var fY = yPos + x - bOffset;
				
				// Samples within one step of the edge are skipped, so the zeroed rim from Start
				// stays untouched.
				if (!(fX <= 1 || fX >= xRes - 1 || fY <= 1 || fY >= yRes - 1)) {
					heights[(int)fX,(int)fY] += currentBrush.GetPixel(x,y).grayscale * brushStrength;
				}
				
			}
		}
		
		tData.SetHeights(0, 0, heights); //apply heights data
	}
	
	/// <summary>
	/// Same stamp as Draw, but it blends the chosen splat layer by brush grayscale and renormalizes
	/// the eight weights.
	/// </summary>
	public virtual void DrawTexture_New(Vector3 dPt) {
		var s = Mathf.Abs(ME_Brush.strength);
		float brushStrength;
		brushStrength = s/2f;
		
		int size = currentBrushSize;
		int bOffset = size/2;
		
		var xPos = sRes * dPt.z / 100f;
		var yPos = sRes * dPt.x / 100f;
		for (var x = 0; x < size; x++) {
			for (var y = 0; y < size; y++) {
				// Cells within about two of any edge fail the test below, keeping the 0.3 border
				// from Start as it is.
				var texX = xPos + y - bOffset;
				var texY = yPos + x - bOffset;
				//Spamming on borders are not advisable
				if (!(texX <= 2 || texX >= sRes - 2 || texY <= 2 || texY >= sRes - 2)) {
					var tX = (int)texX;
					var tY = (int)texY;
					// Paint weight is grayscale times |strength| / 2; a white pixel with strength
					// 1 adds 0.5 before renormalizing.
					float period = currentBrush.GetPixel(x,y).grayscale * brushStrength;
					var texSummed = texmap[tX,tY,0] + texmap[tX,tY,1] + texmap[tX,tY,2] + texmap[tX,tY,3] + texmap[tX,tY,4] + texmap[tX,tY,5] + texmap[tX,tY,6] + texmap[tX,tY,7] + period;
					texSummed = 1 / texSummed;
					
					switch (MapEditorGUI.texType) {
						case 0:
							texmap[tX,tY,0] = (texmap[tX,tY,0] + period) * texSummed;
							texmap[tX,tY,1] = texmap[tX,tY,1] * texSummed;
							texmap[tX,tY,2] = texmap[tX,tY,2] * texSummed;
							texmap[tX,tY,3] = texmap[tX,tY,3] * texSummed;
							texmap[tX,tY,4] = texmap[tX,tY,4] * texSummed;
							texmap[tX,tY,5] = texmap[tX,tY,5] * texSummed;
							texmap[tX,tY,6] = texmap[tX,tY,6] * texSummed;
							texmap[tX,tY,7] = texmap[tX,tY,7] * texSummed;
							break;
						case 1:
							texmap[tX,tY,0] = texmap[tX,tY,0] * texSummed;
							texmap[tX,tY,1] = (texmap[tX,tY,1] + period) * texSummed;
							texmap[tX,tY,2] = texmap[tX,tY,2] * texSummed;
							texmap[tX,tY,3] = texmap[tX,tY,3] * texSummed;
							texmap[tX,tY,4] = texmap[tX,tY,4] * texSummed;
							texmap[tX,tY,5] = texmap[tX,tY,5] * texSummed;
							texmap[tX,tY,6] = texmap[tX,tY,6] * texSummed;
							texmap[tX,tY,7] = texmap[tX,tY,7] * texSummed;
							break;
						case 2:
							texmap[tX,tY,0] = texmap[tX,tY,0] * texSummed;
							texmap[tX,tY,1] = texmap[tX,tY,1] * texSummed;
							texmap[tX,tY,2] = (texmap[tX,tY,2] + period) * texSummed;
							texmap[tX,tY,3] = texmap[tX,tY,3] * texSummed;
							texmap[tX,tY,4] = texmap[tX,tY,4] * texSummed;
							texmap[tX,tY,5] = texmap[tX,tY,5] * texSummed;
							texmap[tX,tY,6] = texmap[tX,tY,6] * texSummed;
							texmap[tX,tY,7] = texmap[tX,tY,7] * texSummed;
							break;
						case 3:
							texmap[tX,tY,0] = texmap[tX,tY,0] * texSummed;
							texmap[tX,tY,1] = texmap[tX,tY,1] * texSummed;
							texmap[tX,tY,2] = texmap[tX,tY,2] * texSummed;
							texmap[tX,tY,3] = (texmap[tX,tY,3] + period) * texSummed;
							texmap[tX,tY,4] = texmap[tX,tY,4] * texSummed;
							texmap[tX,tY,5] = texmap[tX,tY,5] * texSummed;
							texmap[tX,tY,6] = texmap[tX,tY,6] * texSummed;
							texmap[tX,tY,7] = texmap[tX,tY,7] * texSummed;
							break;
						case 4:
							texmap[tX,tY,0] = texmap[tX,tY,0] * texSummed;
							texmap[tX,tY,1] = texmap[tX,tY,1] * texSummed;
							texmap[tX,tY,2] = texmap[tX,tY,2] * texSummed;
							texmap[tX,tY,3] = texmap[tX,tY,3] * texSummed;
							texmap[tX,tY,4] = (texmap[tX,tY,4] + period) * texSummed;
							texmap[tX,tY,5] = texmap[tX,tY,5] * texSummed;
							texmap[tX,tY,6] = texmap[tX,tY,6] * texSummed;
							texmap[tX,tY,7] = texmap[tX,tY,7] * texSummed;
							break;
						case 5:
							texmap[tX,tY,0] = texmap[tX,tY,0] * texSummed;
							texmap[tX,tY,1] = texmap[tX,tY,1] * texSummed;
							texmap[tX,tY,2] = texmap[tX,tY,2] * texSummed;
							texmap[tX,tY,3] = texmap[tX,tY,3] * texSummed;
							texmap[tX,tY,4] = texmap[tX,tY,4] * texSummed;
							texmap[tX,tY,5] = (texmap[tX,tY,5] + period) * texSummed;
							texmap[tX,tY,6] = texmap[tX,tY,6] * texSummed;
							texmap[tX,tY,7] = texmap[tX,tY,7] * texSummed;
							break;
						case 6:
							texmap[tX,tY,0] = texmap[tX,tY,0] * texSummed;
							texmap[tX,tY,1] = texmap[tX,tY,1] * texSummed;
							texmap[tX,tY,2] = texmap[tX,tY,2] * texSummed;
							texmap[tX,tY,3] = texmap[tX,tY,3] * texSummed;
							texmap[tX,tY,4] = texmap[tX,tY,4] * texSummed;
							texmap[tX,tY,5] = texmap[tX,tY,5] * texSummed;
							texmap[tX,tY,6] = (texmap[tX,tY,6] + period) * texSummed;
							texmap[tX,tY,7] = texmap[tX,tY,7] * texSummed;
							break;
						case 7:
							texmap[tX,tY,0] = texmap[tX,tY,0] * texSummed;
							texmap[tX,tY,1] = texmap[tX,tY,1] * texSummed;
							texmap[tX,tY,2] = texmap[tX,tY,2] * texSummed;
							texmap[tX,tY,3] = texmap[tX,tY,3] * texSummed;
							texmap[tX,tY,4] = texmap[tX,tY,4] * texSummed;
							texmap[tX,tY,5] = texmap[tX,tY,5] * texSummed;
							texmap[tX,tY,6] = texmap[tX,tY,6] * texSummed;
							texmap[tX,tY,7] = (texmap[tX,tY,7] + period) * texSummed;
							break;		
					}
				}
			}
		}		
		// Sends the full alphamap once after all stamp pixels are blended.
		terrain.terrainData.SetAlphamaps(0, 0, texmap); //apply texture data
	}
	
	public virtual void Main() { 
	}

}
