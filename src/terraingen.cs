/*
 * Generates a random heightmap and splat painting for a Unity terrain, and builds four 100x100
 * mineral maps. BuildTerrain draws random parameters, then runs Hills, then Crater for each
 * crater, then ColorTerrain, then Minerals four times, and saves every parameter to PlayerPrefs.
 * ReconstructTerrain reads those saved values back and replays the same Hills and Crater calls.
 * Hills must run first: it rewrites every height and fills heightsSandy. Each Crater call adds
 * onto the current heights and records its crater in cratArr. ColorTerrain reads both heightsSandy
 * and cratArr.
 */
using UnityEngine;

[System.Serializable]
public class terraingen : MonoBehaviour
{
	public Terrain terrain;
	public TerrainData tData;
	public int xRes;
	public int yRes; 
	public int numCrat;
	/// <summary>
	/// One row per crater: centre x, centre y and radius, in heightmap samples. Crater fills it,
	/// and the crater pass in ColorTerrain reads it.
	/// </summary>
	public float[,] cratArr;
	public float[] heights;
	public float[,] mineralArr;
	/// <summary>
	/// Per-sample sand weight set by Hills, with values from 0 up to 0.002506. ColorTerrain
	/// multiplies it by 240 to set a floor on the third splat layer.
	/// </summary>
	public float[,] heightsSandy;
	/// <summary>
	/// Perlin offsets that Hills uses for the base, detail and ridge layers. They are saved so the
	/// hills can be regenerated.
	/// </summary>
	public int rnd1;
	public int rnd2;
	public int rnd3;
	public int rnd4;
	/// <summary>
	/// hilly1 divides the base noise amplitude, and hilly2 scales the detail layer in Hills.
	/// </summary>
	public float hilly1;
	public float hilly2;
	public float hilly3;
	/// <summary>
	/// Running totals that Minerals adds to for deposits on the flat floor. They must be zeroed
	/// before a fresh set of Minerals calls, because Minerals only adds.
	/// </summary>
	public float onFlatGyp;
	public float onFlatOre;
	public float onFlatCla;
	public float onFlatMet;
	public float onFlatWat;
	
	public virtual void Awake()
	{
		// The heightmap resolution is cached here, and every loop and noise coordinate below
		// relies on it.
		tData = terrain.terrainData;
		xRes = tData.heightmapWidth;
		yRes = tData.heightmapHeight;
		onFlatGyp = 0;
		onFlatOre = 0;
		onFlatCla = 0;
		onFlatMet = 0;
		onFlatWat = 0;
	}
	
	public virtual void Start()
	{
		// BuildTerrain always saves a crater count of at least 1, and PlayerPrefs returns 0 for a
		// missing key. So a positive count means a terrain was saved earlier.
		if (Application.loadedLevelName == "MainMenu" && PlayerPrefs.GetInt("RandomTerrain_v7") > 0)
		{
			ReconstructTerrainSimple();
		}
	}
	
	public virtual void OnGUI()
	{
	}
	
	/// <summary>
	/// Replays the saved seeds in the same order as BuildTerrain. Hill and crater noise use only
	/// the saved offsets or fixed seeds, so the heights come out the same for the same heightmap
	/// size. The stripe pass in ColorTerrain still draws from Random.
	/// </summary>
	public virtual void ReconstructTerrain()
	{
		rnd1 = PlayerPrefs.GetInt("RandomTerrain_v1");
		rnd2 = PlayerPrefs.GetInt("RandomTerrain_v2");
		rnd3 = PlayerPrefs.GetInt("RandomTerrain_v3");
		rnd4 = PlayerPrefs.GetInt("RandomTerrain_v4");
		int dipX = PlayerPrefs.GetInt("RandomTerrain_v5");
		int dipY = PlayerPrefs.GetInt("RandomTerrain_v6");
		Hills(rnd1, rnd2, rnd3, rnd4, dipX, dipY);
		numCrat = PlayerPrefs.GetInt("RandomTerrain_v7");
		// cratArr must be sized before the Crater calls, because each call writes row n.
		cratArr = new float[numCrat,3];
		for (int n = 0; n < numCrat; n += 1)
		{
			int craterX;
			craterX = default(int);
			int craterY;
			craterY = default(int);
			craterX = PlayerPrefs.GetInt("RandomTerrain_v8_" + n);
			craterY = PlayerPrefs.GetInt("RandomTerrain_v9_" + n);
			int craterRad = PlayerPrefs.GetInt("RandomTerrain_v10_" + n);
			float craterHeight = PlayerPrefs.GetFloat("RandomTerrain_v11_" + n);
			Crater(n, craterX, craterY, craterRad, craterHeight);
		}
		ColorTerrain();
	}
	
	/// <summary>
	/// Same as ReconstructTerrain, but it leaves the splat maps untouched.
	/// </summary>
	public virtual void ReconstructTerrainSimple()
	{
		rnd1 = PlayerPrefs.GetInt("RandomTerrain_v1");
		rnd2 = PlayerPrefs.GetInt("RandomTerrain_v2");
		rnd3 = PlayerPrefs.GetInt("RandomTerrain_v3");
		rnd4 = PlayerPrefs.GetInt("RandomTerrain_v4");
		int dipX = PlayerPrefs.GetInt("RandomTerrain_v5");
		int dipY = PlayerPrefs.GetInt("RandomTerrain_v6");
		Hills(rnd1, rnd2, rnd3, rnd4, dipX, dipY);
		numCrat = PlayerPrefs.GetInt("RandomTerrain_v7");
		cratArr = new float[numCrat,3];
		for (int n = 0; n < numCrat; n += 1)
		{
			int craterX;
			craterX = default(int);
			int craterY;
			craterY = default(int);
			craterX = PlayerPrefs.GetInt("RandomTerrain_v8_" + n);
			craterY = PlayerPrefs.GetInt("RandomTerrain_v9_" + n);
			int craterRad = PlayerPrefs.GetInt("RandomTerrain_v10_" + n);
			float craterHeight = PlayerPrefs.GetFloat("RandomTerrain_v11_" + n);
			Crater(n, craterX, craterY, craterRad, craterHeight);
		}
	}
	
	public virtual void BuildTerrain()
	{
		// These are reset because Minerals accumulates with +=.
		onFlatGyp = 0;
		onFlatOre = 0;
		onFlatCla = 0;
		onFlatMet = 0;
		onFlatWat = 0;
		// The integer Random.Range excludes its maximum, so the offsets fall in 0..99, the dip
		// values in 0..59 and the crater count in 1..9.
		rnd1 = Random.Range(0, 100);
		rnd2 = Random.Range(0, 100);
		rnd3 = Random.Range(0, 100);
		rnd4 = Random.Range(0, 100);
		int dipX = Random.Range(0, 60);
		int dipY = Random.Range(0, 60);
		Hills(rnd1, rnd2, rnd3, rnd4, dipX, dipY);
		numCrat = Random.Range(1, 10);
		cratArr = new float[numCrat,3];
		for (int n = 0; n < numCrat; n += 1)
		{
			int craterX;
			craterX = default(int);
			int craterY;
			craterY = default(int);
			// Crater centres stay within the middle 90% of each axis.
			craterX = (int)Random.Range(xRes * 0.05f, xRes * 0.95f);
			craterY = (int)Random.Range(yRes * 0.05f, yRes * 0.95f);
			int craterRad = Random.Range(10, 60);
			// Depth scales with radius: for radius 40 it is drawn from 0.002 to 0.006.
			float craterHeight = Random.Range(craterRad * 0.00005f, craterRad * 0.00015f);
			Crater(n, craterX, craterY, craterRad, craterHeight);
			PlayerPrefs.SetInt("RandomTerrain_v8_" + n, craterX);
			PlayerPrefs.SetInt("RandomTerrain_v9_" + n, craterY);
			PlayerPrefs.SetInt("RandomTerrain_v10_" + n, craterRad);
			PlayerPrefs.SetFloat("RandomTerrain_v11_" + n, craterHeight);
		}
		ColorTerrain();
		// Minerals runs after painting so it samples the final heights. Types 0 to 3 match the
		// Gypsum, Methane, Clay/Water and Ore keys written inside Minerals.
		Minerals(2, 10, 10, 0.5f, 4);
		Minerals(1, 6, 6, 0.7f, 5);
		Minerals(0, 7, 7, 0.7f, 8);
		Minerals(3, 12, 12, 0.5f, 4);
		PlayerPrefs.SetInt("RandomTerrain_v1", rnd1);
		PlayerPrefs.SetInt("RandomTerrain_v2", rnd2);
		PlayerPrefs.SetInt("RandomTerrain_v3", rnd3);
		PlayerPrefs.SetInt("RandomTerrain_v4", rnd4);
		PlayerPrefs.SetInt("RandomTerrain_v5", dipX);
		PlayerPrefs.SetInt("RandomTerrain_v6", dipY);
		PlayerPrefs.SetInt("RandomTerrain_v7", numCrat);
	}
	
	public virtual void resetPoints()
	{
		// Fetching the heights only supplies an array of the right size; every cell is then set to
		// zero.
		float[,] heightMap = tData.GetHeights(0, 0, xRes, yRes);
		for (int ii = 0; ii < yRes; ii += 1)
		{
			for (int i = 0; i < xRes; i += 1)
				heightMap[i, ii] = 0;
		}
		tData.SetHeights(0, 0, heightMap);
	}
	
	public virtual void Minerals(int minType, int varX, int varY, float clip, int scaly)
	{
		// The mineral grid is a fixed 100x100, independent of the heightmap size. It is remapped
		// onto the heightmap when heights are sampled.
		mineralArr = new float[100,100];
		float[,] heightMap = tData.GetHeights(0, 0, xRes, yRes);
		int varXX = varX;
		int varYY = varY;
		// A random offset, so each call gives a different pattern that is not stored as a seed.
		// Only the resulting string is stored.
		int noiseOffset = Random.Range(0, 100);
		float hillyy = hilly1;
		float mostHeight = 0;
		float leastHeight = 0;
		for (int postY = 0; postY < 100; postY += 1)
		{
			for (int postX = 0; postX < 100; postX += 1)
			{
				// varX and varY set how many noise periods span the grid. mostHeight tracks the
				// peak value, which the clip threshold below is measured against.
				mineralArr[postX, postY] = Mathf.PerlinNoise((float)postY / 100 * varYY + noiseOffset, (float)postX / 100 * varXX + noiseOffset);
				if (mineralArr[postX, postY] > mostHeight)
					mostHeight = mineralArr[postX, postY];
			}
		}
		string mineralString = string.Empty;
		for (int postY = 0; postY < 100; postY += 1)
		{
			for (int postX = 0; postX < 100; postX += 1)
			{
				// Cells below clip times the peak become 0. Above it, the excess is squared and
				// scaled. Example with clip 0.5, peak 0.8 and scaly 4: a value of 0.7 gives 0.3,
				// then 0.09/0.4*4 = 0.9. A value of 0.8 gives 1.6.
				if (mineralArr[postX, postY] >= (clip * mostHeight))
				{
					mineralArr[postX, postY] = mineralArr[postX, postY] - clip * mostHeight;
					mineralArr[postX, postY] = mineralArr[postX, postY] * mineralArr[postX, postY] / ((1 - clip) * mostHeight) * scaly;
					// (v*2)^2 > 7 means v above about 1.32. Such cells, like the 1.6 above, are
					// replaced by a value between 1 and 1.1.
					if ((Mathf.Pow(mineralArr[postX, postY] * 2, 2)) > 7)
					{
						mineralArr[postX, postY] = Random.Range(1, 1.1f);
					}
					// The grid position maps proportionally onto the heightmap, so grid cell 50
					// samples heightmap column xRes/2.
					float heightnow1 = heightMap[(int)((float)postX / 100 * (float)xRes), (int)((float)postY / 100 * (float)yRes)];
					if (minType == 0)
					{
						// A deposit counts only where the height lies just above the 0.01 floor
						// set by Hills, strictly between 0.01 and 0.010017.
						if (!((heightnow1 - 0.01f) >= 0.000017f || heightnow1 <= 0.01f))
							onFlatGyp += mineralArr[postX, postY];
					}
					else if (minType == 1)
					{
						if (!((heightnow1 - 0.01f) >= 0.000017f || heightnow1 <= 0.01f))
							onFlatMet += mineralArr[postX, postY];
					}
					else if (minType == 2)
					{
						// For type 2, cells above 1.05 add to the water total and the rest add to
						// clay. Both land in the same map string.
						if (!(mineralArr[postX, postY] > 1.05f))
						{
							if (!((heightnow1 - 0.01f) >= 0.000017f || heightnow1 <= 0.01f))
								onFlatCla += mineralArr[postX, postY];
						}
						else if (!((heightnow1 - 0.01f) >= 0.000017f || heightnow1 <= 0.01f))
						{
							onFlatWat += mineralArr[postX, postY];
						}
					}
					else if (minType == 3)
					{
						if (!((heightnow1 - 0.01f) >= 0.000017f || heightnow1 <= 0.01f))
							onFlatOre += mineralArr[postX, postY];
					}
				}
				else
				{
					mineralArr[postX, postY] = 0;
				}
				// The string holds 10000 comma-separated values, row by row, with no trailing
				// comma.
				if (postX == 99 && postY == 99)
					mineralString = mineralString + mineralArr[postX, postY];
				else
					mineralString = mineralString + mineralArr[postX, postY] + ",";
			}
		}
		if (minType == 0)
		{
			PlayerPrefs.SetString("RandomMinerals_Gypsum", mineralString);
			PlayerPrefs.SetFloat("RandomQuantity_Gypsum", onFlatGyp);
			ES2.Save(mineralString, "level99.txt?tag=RandomMinerals_Gypsum");
		}
		else if (minType == 1)
		{
			PlayerPrefs.SetString("RandomMinerals_Methane", mineralString);
			PlayerPrefs.SetFloat("RandomQuantity_Methane", onFlatMet);
			ES2.Save(mineralString, "level99.txt?tag=RandomMinerals_Methane");
		}
		else if (minType == 2)
		{
			PlayerPrefs.SetString("RandomMinerals_Clay", mineralString);
			PlayerPrefs.SetFloat("RandomQuantity_Clay", onFlatCla);
			PlayerPrefs.SetFloat("RandomQuantity_Water", onFlatWat);
			ES2.Save(mineralString, "level99.txt?tag=RandomMinerals_Clay");
		}
		else if (minType == 3)
		{
			PlayerPrefs.SetString("RandomMinerals_Ore", mineralString);
			PlayerPrefs.SetFloat("RandomQuantity_Ore", onFlatOre);
			ES2.Save(mineralString, "level99.txt?tag=RandomMinerals_Ore");
		}
	}
	
	public virtual void ColorTerrain()
	{
		float noiseSeed = 55.5f;
		// Needs Hills and the crater rows already done. The alphamap is indexed with heightmap
		// coordinates, so it is assumed to fit within heightsSandy and the heightmap.
		float[,] heightMap = tData.GetHeights(0, 0, xRes, yRes);
		// Later passes write layers up to index 6, so the terrain needs at least seven splat
		// layers. Layers not written in the first pass start at 0.
		float[,,] alphas = new float[terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight, terrain.terrainData.alphamapLayers];
		for (int y = 0; y < terrain.terrainData.alphamapHeight; y += 1)
		{
			for (int x = 0; x < terrain.terrainData.alphamapWidth; x += 1)
			{
				float terrainHeight;
				// Layer 0 covers low ground. From 6 world units upward it blends toward layer 2,
				// which it reaches fully at 13; at 9.5 the blend is (0.5, 0, 0.5). The sand weight
				// raises the layer 2 share.
				terrainHeight = terrain.terrainData.GetHeight(y, x);
				Vector3 blend = new Vector3(1, 0, 0);
				if (terrainHeight > 6)
					blend = Vector3.Lerp(blend, new Vector3(0, 0, 1), (terrainHeight - 6) / 7);
				if (blend.z < heightsSandy[x, y] * 240)
					blend.z = heightsSandy[x, y] * 240;
				blend.z = blend.z * 1.1f;
				// Squaring the components of a unit vector gives weights that sum to 1.
				blend.Normalize();
				alphas[x, y, 0] = Mathf.Pow(blend.x, 2);
				alphas[x, y, 1] = Mathf.Pow(blend.y, 2);
				alphas[x, y, 2] = Mathf.Pow(blend.z, 2);
			}
		}
		float scaleX = 6;
		float scaleY = 6;
		int offset = 10;
		// prevAlphas refers to the same array, not a copy. The update still works because each
		// cell's sum is taken before its own layers are rewritten, and a cell reads only its own
		// entries.
		float[,,] prevAlphas = alphas;
		for (int y = 0; y < terrain.terrainData.alphamapHeight; y += 1)
		{
			for (int x = 0; x < terrain.terrainData.alphamapWidth; x += 1)
			{
				float patch;
				// The patch is nonzero only where 10 times the noise reaches 6. Noise 0.8 gives
				// (8-6)/6*1.3 = 0.433, which is added to layer 1 before dividing by the new sum
				// keeps the weights at 1.
				patch = 10 * Mathf.PerlinNoise((float)y / yRes * scaleY + offset, (float)x / xRes * scaleX + offset);
				if (patch < 6)
					patch = 0;
				else
					patch = ( patch - 6 ) / 6;
				patch *= 1.3f;
				float sum1;
				sum1 = prevAlphas[x, y, 0] + prevAlphas[x, y, 1] + prevAlphas[x, y, 2] + prevAlphas[x, y, 3] + prevAlphas[x, y, 4] + patch;
				alphas[x, y, 0] = prevAlphas[x, y, 0] / sum1;
				alphas[x, y, 1] = (prevAlphas[x, y, 1] + patch) / sum1;
				alphas[x, y, 2] = prevAlphas[x, y, 2] / sum1;
				alphas[x, y, 3] = prevAlphas[x, y, 3] / sum1;
				alphas[x, y, 4] = prevAlphas[x, y, 4] / sum1;
			}
		}
		scaleX = 8;
		scaleY = 8;
		// A second patch pass at a higher frequency and a fixed offset of 55 adds to layer 6.
		offset = (int)noiseSeed;
		prevAlphas = alphas;
		for (int y = 0; y < terrain.terrainData.alphamapHeight; y += 1)
		{
			for (int x = 0; x < terrain.terrainData.alphamapWidth; x += 1)
			{
				float patch;
				patch = 10 * Mathf.PerlinNoise((float)y / yRes * scaleY + offset, (float)x / xRes * scaleX + offset);
				if (patch < 6)
					patch = 0;
				else
					patch = ( patch - 6 ) / 6;
				patch *= 1.3f;
				float sum2;
				sum2 = prevAlphas[x, y, 0] + prevAlphas[x, y, 1] + prevAlphas[x, y, 2] + prevAlphas[x, y, 3] + prevAlphas[x, y, 4] + prevAlphas[x, y, 5] + prevAlphas[x, y, 6] + patch;
				alphas[x, y, 0] = prevAlphas[x, y, 0] / sum2;
				alphas[x, y, 1] = prevAlphas[x, y, 1] / sum2;
				alphas[x, y, 2] = prevAlphas[x, y, 2] / sum2;
				alphas[x, y, 3] = prevAlphas[x, y, 3] / sum2;
				alphas[x, y, 4] = prevAlphas[x, y, 4] / sum2;
				alphas[x, y, 5] = prevAlphas[x, y, 5] / sum2;
				alphas[x, y, 6] = (prevAlphas[x, y, 6] + patch) / sum2;
			}
		}
		for (int n = 0; n < numCrat; n += 1)
		{
			prevAlphas = alphas;
			for (int y = 0; y < terrain.terrainData.alphamapHeight; y += 1)
			{
				for (int x = 0; x < terrain.terrainData.alphamapWidth; x += 1)
				{
					float craterDist;
					craterDist = default(float);
					float centre1X;
					centre1X = default(float);
					float centre1Y;
					centre1Y = default(float);
					centre1X = cratArr[n, 0];
					centre1Y = cratArr[n, 1];
					// Distances are measured in alphamap samples, from the crater centre stored in
					// heightmap samples.
					craterDist = Mathf.Pow(Mathf.Pow(Mathf.Abs(x - centre1X), 2) + Mathf.Pow(Mathf.Abs(y - centre1Y), 2), 0.5f);
					int craterScaleY = 16;
					int craterScaleX = 16;
					offset = (int)centre1X;
					float rimFactor = 1.2f;
					float rimNoise;
					rimNoise = default(float);
					rimNoise = 0.5f * Mathf.PerlinNoise((float)y / yRes * craterScaleX + offset, (float)x / xRes * craterScaleY + offset);
					// Noise goes to layer 3 out to radius+10. Beyond 0.75 of the radius it fades
					// linearly. For radius 40 it is full up to 30 and zero at 50, so at distance
					// 40 the factor is (50-40)/(50-30) = 0.5.
					if (craterDist < cratArr[n, 2] + 10)
					{
						if (craterDist > cratArr[n, 2] * 0.75f)
						{
							rimNoise = rimNoise * (cratArr[n, 2] + 10 - craterDist) / (cratArr[n, 2] + 10 - cratArr[n, 2] * 0.75f);
							if (rimNoise < 0)
								rimNoise = 0;
						}
						rimNoise *= 1.5f;
						float sum2 = prevAlphas[x, y, 0] + prevAlphas[x, y, 1] + prevAlphas[x, y, 2] + prevAlphas[x, y, 3] + prevAlphas[x, y, 4] + prevAlphas[x, y, 5] + prevAlphas[x, y, 6] + rimNoise;
						alphas[x, y, 0] = prevAlphas[x, y, 0] / sum2;
						alphas[x, y, 1] = prevAlphas[x, y, 1] / sum2;
						alphas[x, y, 2] = prevAlphas[x, y, 2] / sum2;
						alphas[x, y, 3] = (prevAlphas[x, y, 3] + rimNoise) / sum2;
						alphas[x, y, 4] = prevAlphas[x, y, 4] / sum2;
						alphas[x, y, 5] = prevAlphas[x, y, 5] / sum2;
						alphas[x, y, 6] = prevAlphas[x, y, 6] / sum2;
					}
				}
			}
		}
		// Adds 15 to 24 random stripes to layer 5. These are the only random part of the painting,
		// so reconstruction repaints them differently.
		int num = Random.Range(15, 25);
		for (int n = 0; n < num; n += 1)
		{
			prevAlphas = alphas;
			int ii = Random.Range(0, xRes);
			int jj = Random.Range(0, yRes);
			// ii picks the start row in y, and jj picks the start column in x. nn is a width of up
			// to a quarter of xRes; when it is 0, the inner loop does not run. mm is a height of 5
			// to 29 rows.
			int nn = (int)Random.Range(0, (float)xRes / 4);
			int mm = Random.Range(5, 30);
			for (int y = ii; y < ii + mm; y += 1)
			{
				for (int x = jj; x < jj + nn; x += 1)
				{
					float stripe;
					// The stripe weight is a product of two tents, 1 at the stripe centre and 0 at
					// its edges. With mm = 10, two rows in, the row factor is 1-|(2-5)/5| = 0.4.
					stripe = 1 - 1 * Mathf.Abs((y - ii - (float)mm / 2) / ((float)mm / 2));
					stripe *= 1 - 1 * Mathf.Abs((x - jj - (float)nn / 2) / ((float)nn / 2));
					// Parts of a stripe past the map edge are skipped.
					if (x < terrain.terrainData.alphamapWidth && y < terrain.terrainData.alphamapHeight)
					{
						float sum2 = prevAlphas[x, y, 0] + prevAlphas[x, y, 1] + prevAlphas[x, y, 2] + prevAlphas[x, y, 3] + prevAlphas[x, y, 4] + alphas[x, y, 5] + alphas[x, y, 6] + stripe;
						alphas[x, y, 0] = prevAlphas[x, y, 0] / sum2;
						alphas[x, y, 1] = prevAlphas[x, y, 1] / sum2;
						alphas[x, y, 2] = prevAlphas[x, y, 2] / sum2;
						alphas[x, y, 3] = prevAlphas[x, y, 3] / sum2;
						alphas[x, y, 4] = prevAlphas[x, y, 4] / sum2;
						alphas[x, y, 5] = (prevAlphas[x, y, 5] + stripe) / sum2;
						alphas[x, y, 6] = prevAlphas[x, y, 6] / sum2;
					}
				}
			}
		}
		// The outermost ring of cells is forced to pure layer 4, matching the zero-height border
		// that Hills sets.
		for (int y = 0; y < terrain.terrainData.alphamapHeight; y += 1)
		{
			for (int x = 0; x < terrain.terrainData.alphamapWidth; x += 1)
				if (y == 0 || y == terrain.terrainData.alphamapHeight - 1 || x == 0 || x == terrain.terrainData.alphamapWidth - 1)
				{
					alphas[x, y, 0] = 0;
					alphas[x, y, 1] = 0;
					alphas[x, y, 2] = 0;
					alphas[x, y, 3] = 0;
					alphas[x, y, 4] = 1;
					alphas[x, y, 5] = 0;
					alphas[x, y, 6] = 0;
				}
		}
		terrain.terrainData.SetAlphamaps(0, 0, alphas);
	}
	
	public virtual void Crater(int cratNum, int centerX, int centerY, int rad, float height)
	{
		// The central uplift has a fifth of the crater radius, so radius 40 gives a peak of radius
		// 8. The wall goes first; the uplift then adds on top of the carved bowl.
		float upliftRad = (float)rad / 5;
		CraterWall(centerX, centerY, rad, height);
		CraterUplift(centerX, centerY, upliftRad);
		cratArr[cratNum, 0] = centerX;
		cratArr[cratNum, 1] = centerY;
		cratArr[cratNum, 2] = rad;
	}
	
	public virtual void Hills(float rnd1, float rnd2, float rnd3, float rnd4, float rndDipX, float rndDipY)
	{
		float[,] heightMap = tData.GetHeights(0, 0, xRes, yRes);
		float scaleY = 4;
		float scaleX = 4;
		float offset = rnd1;
		float hilly = hilly1;
		for (int y = 0; y < yRes; y += 1)
		{
			for (int x = 0; x < xRes; x += 1)
				heightMap[x, y] = Mathf.PerlinNoise((float)y / yRes * scaleX + offset, (float)x / xRes * scaleY + offset) / hilly;
		}
		int detailScaleX = 16;
		int detailScaleY = 16;
		offset = rnd2;
		float detailAmount = hilly2;
		for (int y = 0; y < yRes; y += 1)
		{
			for (int x = 0; x < xRes; x += 1)
			{
				float h = heightMap[x, y];
				// The detail is added in proportion to the current height, so flat low ground
				// stays smoother than high ground.
				heightMap[x, y] = h + Mathf.PerlinNoise((float)y / yRes * detailScaleY + offset, (float)x / xRes * detailScaleX + offset) * h * detailAmount;
			}
		}
		float ridgeScaleX = 7;
		float ridgeScaleY = 7;
		float hillyRidge = hilly3;
		offset = rnd3;
		float ridgeOffset = rnd4;
		int fineScaleX = 80;
		int fineScaleY = 80;
		float ridgeAmount = 0.2f;
		float aniMod = 0.002f;
		for (int y = 0; y < yRes; y += 1)
		{
			for (int x = 0; x < xRes; x += 1)
			{
				// Fine ridges appear only where the mask exceeds 0.4, weighted by (mask-0.3)*0.2.
				// A mask of 0.6 adds h times the fine noise times 0.06.
				float ridgeMask = Mathf.PerlinNoise((float)y / yRes * ridgeScaleY + offset, (float)x / xRes * ridgeScaleX + offset);
				float h = heightMap[x, y];
				if (ridgeMask > 0.4f)
					heightMap[x, y] = h + h * Mathf.PerlinNoise((float)y / yRes * fineScaleY + ridgeOffset, (float)x / xRes * fineScaleX + ridgeOffset) * (ridgeMask - 0.3f) * ridgeAmount;
			}
		}
		float distX;
		distX = default(float);
		float distY;
		distY = default(float);
		// The dip centre is x from 20 to about xRes+20, and y from -20 to about yRes-20, so it can
		// sit off the map.
		distX = rndDipX * xRes / 60 + 20;
		distY = rndDipY * yRes / 60 - 20;
		for (int y = 0; y < yRes; y += 1)
		{
			for (int x = 0; x < xRes; x += 1)
			{
				float dist;
				dist = default(float);
				// Each height is scaled by (distance / (yRes/2))^0.3. This gives 0 at the dip
				// centre, about 0.81 at yRes/4 and 1 at yRes/2, and heights are raised beyond
				// that.
				dist = Mathf.Pow(Mathf.Pow(Mathf.Pow(Mathf.Abs(x - distX), 2) + Mathf.Pow(Mathf.Abs(y - distY), 2), 0.5f) / (yRes / 2), 0.3f);
				heightMap[x, y] = heightMap[x, y] * dist;
			}
		}
		// Fetching only supplies an array of the right size, because every cell is assigned below.
		// The band is taken before the floor clamp. It is a tent that peaks at 0.002506 at height
		// 0.009166 and covers heights from 0.00666 to 0.01166.
		heightsSandy = tData.GetHeights(0, 0, xRes, yRes);
		for (int y = 0; y < yRes; y += 1)
		{
			for (int x = 0; x < xRes; x += 1)
				if (heightMap[x, y] > 0.00666f && heightMap[x, y] <= 0.01166f)
				{
					heightsSandy[x, y] = 0.002506f - Mathf.Abs(heightMap[x, y] - 0.009166f);
				}
				else
				{
					heightsSandy[x, y] = 0;
				}
		}
		float floor = 0.01f;
		float band = 0.012f;
		for (int y = 0; y < yRes; y += 1)
		{
			for (int x = 0; x < xRes; x += 1)
			{
				float h = heightMap[x, y];
				// Heights below 0.01 are raised to that floor. The flat floor is what Minerals
				// later checks for.
				if (h < floor)
					heightMap[x, y] = floor;
				else if (h > floor && h < floor + band)
					heightMap[x, y] = h;
			}
		}
		for (int y = 0; y < yRes; y += 1)
		{
			for (int x = 0; x < xRes; x += 1)
				if (y == 0 || y == yRes - 1 || x == 0 || x == xRes - 1)
				{
					heightMap[x, y] = 0;
				}
		}
		tData.SetHeights(0, 0, heightMap);
	}
	
	public virtual void CraterWall(int centerX, int centerY, float rad, float height)
	{
		float rimWidth = 10;
		float[,] heightMap = tData.GetHeights(0, 0, xRes, yRes);
		float scaleX = 12;
		float scaleY = 12;
		float wallHeight = 1;
		int seedA = 10;
		int seed = 10;
		int fineScaleX = 60;
		int fineScaleY = 60;
		float wallAlpha = 0.6f;
		float wallAniMod = 0.002f;
		for (int i = 0; i < yRes; i += 1)
		{
			for (int j = 0; j < xRes; j += 1)
			{
				float dx;
				dx = 0;
				float dy;
				dy = 0;
				dx = Mathf.Abs(j - centerX);
				dy = Mathf.Abs(i - centerY);
				float dist = Mathf.Pow(Mathf.Pow(dx, 2) + Mathf.Pow(dy, 2), 0.5f);
				if (dist < (rad + rimWidth))
				{
					float before = heightMap[j, i];
					// Inside the radius the change is height*(2(d/r)^2 - 1). It is -height at the
					// centre, 0 at r/√2 and +height at the rim. Outside, it falls as a square to 0
					// at r+10. Example with r = 40 and height 0.004: at d = 20 the change is
					// -0.002, and at d = 45 it is +0.001.
					if (dist < rad)
						heightMap[j, i] = heightMap[j, i] + 2 * height * Mathf.Pow(((rad - Mathf.Abs(rad - dist))) / rad, 2) - height;
					else
						heightMap[j, i] = heightMap[j, i] + height * Mathf.Pow(((rimWidth - Mathf.Abs(rad - dist))) / rimWidth, 2);
					// These two lines scale the change just applied by (1-N1) and then by
					// (1-0.6*N2). They use a fixed seed, so repeated builds give the same wall;
					// with both noise values at 0.5, 35% of the change remains.
					heightMap[j, i] = heightMap[j, i] - Mathf.PerlinNoise((float)i / yRes * scaleY + seed, (float)j / xRes * scaleX + seed) * (heightMap[j, i] - before) * wallHeight;
					heightMap[j, i] = heightMap[j, i] - Mathf.PerlinNoise((float)i / yRes * fineScaleY + seed, (float)j / xRes * fineScaleX + seed) * (heightMap[j, i] - before) * wallAlpha;
				}
			}
		}
		tData.SetHeights(0, 0, heightMap);
	}
	
	public virtual void CraterUplift(int centerX, int centerY, float rad)
	{
		// A linear cone, tallest at the centre and zero at the radius. For radius 8 the peak is
		// 0.0032, and at distance 4 it adds 0.0016.
		float upliftHeight = 0.0004f * rad;
		float[,] heightMap = tData.GetHeights(0, 0, xRes, yRes);
		for (int i = 0; i < yRes; i += 1)
		{
			for (int j = 0; j < xRes; j += 1)
			{
				float dx;
				dx = default(float);
				float dy;
				dy = default(float);
				dx = Mathf.Abs(j - centerX);
				dy = Mathf.Abs(i - centerY);
				float dist = Mathf.Pow(Mathf.Pow(dx, 2) + Mathf.Pow(dy, 2), 0.5f);
				if (dist < rad)
					heightMap[j, i] = heightMap[j, i] + Mathf.Pow(rad - dist, 1) / rad * upliftHeight;
			}
		}
		tData.SetHeights(0, 0, heightMap);
	}
}
