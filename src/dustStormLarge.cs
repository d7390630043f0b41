/// <summary>
/// Runs a dust storm that lasts until the sol counter passes a per-level end sol kept in
/// PlayerPrefs. Each frame scrolls the overlay texture and fades it in. On each new sol the storm
/// steps its power penalty toward the solar count and may break a random building and post news.
/// Once the end sol is passed it reports the exit and refunds the penalty, and GoKill sets
/// badWeather for ten seconds while the overlay fades, then destroys the parent object.
/// </summary>
[System.Serializable]
public class dustStormLarge : UnityEngine.MonoBehaviour
{
	
	
	public UnityEngine.GameObject plane;
	
	
	public float speed;
	
	
	/// <summary>
	/// Solar units currently penalized; each costs 2 in resPowerSub, and the total is refunded when
	/// the storm ends.
	/// </summary>
	public int currentLoss;
	
	
	/// <summary>
	/// Last sol seen; a mismatch with UnitManager.sols marks a new sol.
	/// </summary>
	public int lastSol;
	
	
	/// <summary>
	/// Sol after which the storm ends.
	/// </summary>
	public int deadSol;
	
	
	/// <summary>
	/// Set to 1 when the storm ends, so the exit runs once and the fade-in stops.
	/// </summary>
	public int killed;
	
	
	public virtual new void Start()
	{
		speed = 0.006f;
		killed = 0;
		currentLoss = 0;
		lastSol = UnitManager.sols;
		// Keyed by level string; with no saved value the storm ends after the next sol, and the
		// end stores 0 here.
		deadSol = UnityEngine.PlayerPrefs.GetInt(("DustStormLarge" + UnitManager.LevStr), (UnitManager.sols + 1));
		float startAlpha = 0;
		UnityEngine.Color planeColor = plane.GetComponent<UnityEngine.Renderer>().material.color;
		planeColor.a = startAlpha;
		plane.GetComponent<UnityEngine.Renderer>().material.color = planeColor;
	}
	
	
	public virtual new void Update()
	{
		// Scrolls the texture along x at speed units per second.
		float offsetX = (plane.GetComponent<UnityEngine.Renderer>().material.mainTextureOffset.x 
					- (UnityEngine.Time.deltaTime * speed));
		UnityEngine.Vector2 textureOffset = plane.GetComponent<UnityEngine.Renderer>().material.mainTextureOffset;
		textureOffset.x = offsetX;
		plane.GetComponent<UnityEngine.Renderer>().material.mainTextureOffset = textureOffset;
		if (lastSol != UnitManager.sols)
		{
			lastSol = UnitManager.sols;
			// Steps the penalty once per sol toward numSolar; with 3 solar units it reaches 3
			// steps, 6 power, after three sols.
			if (currentLoss < UnitManager.numSolar)
			{
				currentLoss++;
				UnitManager.resPowerSub = (UnitManager.resPowerSub + 2);
			}
			else if (currentLoss > UnitManager.numSolar)
			{
				currentLoss--;
				UnitManager.resPowerSub = (UnitManager.resPowerSub - 2);
			}
			int hit = 0;
			// Integer Range excludes 50, so each of the values 1 to 4 has a 1 in 50 chance per sol
			// and the rest do nothing.
			hit = UnityEngine.Random.Range(0, 50);
			UnityEngine.GameObject[] buildings = null;
			int pick = 0;
			if (hit == 1)
			{
				buildings = UnityEngine.GameObject.FindGameObjectsWithTag("ogen");
				// With no tagged buildings Range(0, 0) returns 0 and the length check below skips
				// the event.
				pick = UnityScript.Lang.UnityBuiltins.parseInt(UnityEngine.Random.Range(0, buildings.Length));
				if ((buildings != null) && (buildings.Length > 0))
				{
					// Buildings whose root sits at x 0 or less are skipped.
					if (!(buildings[pick].transform.root.position.x <= 0))
					{
						GUIHandlerMars.numNews = 1;
						GUIHandlerMars.newsPos = 0;
						GUIHandlerMars.newsText = "Dust has contaminated an oxygen generator!";
						GUIHandlerMars.newsX = ((int)(buildings[pick].transform.position.x));
						GUIHandlerMars.newsZ = ((int)(buildings[pick].transform.position.z));
						((bld_ogen)(buildings[pick].transform.root.GetComponent(typeof(bld_ogen)))).Break();
						GUIHandlerMars.newsCode = 56;
					}
				}
			}
			else if (hit == 2)
			{
				buildings = UnityEngine.GameObject.FindGameObjectsWithTag("recycle");
				pick = UnityScript.Lang.UnityBuiltins.parseInt(UnityEngine.Random.Range(0, buildings.Length));
				if ((buildings != null) && (buildings.Length > 0))
				{
					if (!(buildings[pick].transform.root.position.x <= 0))
					{
						GUIHandlerMars.numNews = 1;
						GUIHandlerMars.newsPos = 0;
						GUIHandlerMars.newsText = "A recycling center has ruptured!";
						GUIHandlerMars.newsX = ((int)(buildings[pick].transform.position.x));
						GUIHandlerMars.newsZ = ((int)(buildings[pick].transform.position.z));
						((bld_recycle)(buildings[pick].transform.root.GetComponent(typeof(bld_recycle)))).Break();
						GUIHandlerMars.newsCode = 56;
					}
				}
			}
			else if (hit == 3)
			{
				buildings = UnityEngine.GameObject.FindGameObjectsWithTag("farm");
				pick = UnityScript.Lang.UnityBuiltins.parseInt(UnityEngine.Random.Range(0, buildings.Length));
				if ((buildings != null) && (buildings.Length > 0))
				{
					if (!(buildings[pick].transform.root.position.x <= 0))
					{
						GUIHandlerMars.numNews = 1;
						GUIHandlerMars.newsPos = 0;
						GUIHandlerMars.newsText = "Dust has contaminated our crops!";
						GUIHandlerMars.newsX = ((int)(buildings[pick].transform.position.x));
						GUIHandlerMars.newsZ = ((int)(buildings[pick].transform.position.z));
						((bld_farm)(buildings[pick].transform.root.GetComponentInChildren(typeof(bld_farm)))).LoseStrain();
						GUIHandlerMars.newsCode = 56;
					}
				}
			}
			else if (hit == 4)
			{
				buildings = UnityEngine.GameObject.FindGameObjectsWithTag("radar");
				pick = UnityScript.Lang.UnityBuiltins.parseInt(UnityEngine.Random.Range(0, buildings.Length));
				if ((buildings != null) && (buildings.Length > 0))
				{
					if (!(buildings[pick].transform.root.position.x <= 0))
					{
						GUIHandlerMars.numNews = 1;
						GUIHandlerMars.newsPos = 0;
						GUIHandlerMars.newsText = "Radar offline due to dust damage!";
						GUIHandlerMars.newsX = ((int)(buildings[pick].transform.position.x));
						GUIHandlerMars.newsZ = ((int)(buildings[pick].transform.position.z));
						((bld_radar)(buildings[pick].transform.root.GetComponent(typeof(bld_radar)))).Break();
						GUIHandlerMars.newsCode = 56;
					}
				}
			}
		}
		// Ending runs once: stores 0 as the end sol, posts news code 57, refunds currentLoss*2
		// power and starts GoKill; later frames fade the overlay by 0.1 per second.
		if (UnitManager.sols > deadSol)
		{
			if (killed == 0)
			{
				killed = 1;
				UnityEngine.PlayerPrefs.SetInt(("DustStormLarge" + UnitManager.LevStr), 0);
				GUIHandlerMars.numNews = 1;
				GUIHandlerMars.newsPos = 0;
				GUIHandlerMars.newsText = "Weather report: Exiting dust storm";
				GUIHandlerMars.newsX = 0;
				GUIHandlerMars.newsZ = 0;
				GUIHandlerMars.newsCode = 57;
				UnitManager.resPowerSub = (UnitManager.resPowerSub - (currentLoss * 2));
				StartCoroutine_Auto(GoKill());
			}
			else
			{
				float fadedAlpha = (plane.GetComponent<UnityEngine.Renderer>().material.color.a - (UnityEngine.Time.deltaTime * 0.100000001490116f));
				UnityEngine.Color fadedColor = plane.GetComponent<UnityEngine.Renderer>().material.color;
				fadedColor.a = fadedAlpha;
				plane.GetComponent<UnityEngine.Renderer>().material.color = fadedColor;
			}
		}
		// Before the end the overlay rises by 0.1 per second to 0.95, about 9.5 seconds from zero.
		if (!(plane.GetComponent<UnityEngine.Renderer>().material.color.a >= 0.949999988079071f))
		{
			if (killed == 0)
			{
				float risenAlpha = (plane.GetComponent<UnityEngine.Renderer>().material.color.a + (UnityEngine.Time.deltaTime * 0.100000001490116f));
				UnityEngine.Color risenColor = plane.GetComponent<UnityEngine.Renderer>().material.color;
				risenColor.a = risenAlpha;
				plane.GetComponent<UnityEngine.Renderer>().material.color = risenColor;
			}
		}
	}
	
	
	/// <summary>
	/// Holds badWeather at 2 for ten seconds, about the fade-out time from 0.95, then clears it and
	/// destroys the parent object.
	/// </summary>
	public virtual new System.Collections.IEnumerator GoKill()
	{
		UnitManager.badWeather = 2;
		yield return new UnityEngine.WaitForSeconds(10);
		UnitManager.badWeather = 0;
		UnityEngine.Object.Destroy(transform.parent.gameObject);
	}
}
