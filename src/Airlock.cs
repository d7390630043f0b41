/*
 * Two seconds after Start, calls ApplyAir(1) on this object's GraphUpdateScene; KillAirlock calls
 * ApplyAir(0) at once.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Airlock : MonoBehaviour {
	
	public void Start ()
	{
		StartCoroutine (OpenAirlock ());
	}
	
	public IEnumerator OpenAirlock ()
	{
		yield return new WaitForSeconds (2);
		
		GetComponent<GraphUpdateScene>().ApplyAir (1);
	}
	
	public void KillAirlock ()
	{
		GetComponent<GraphUpdateScene>().ApplyAir (0);
	}
}
