/*
 * Plays the door's "move" animation at Start and again every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class playAnimation : MonoBehaviour{
	public GameObject door;
	public virtual void Start(){door.GetComponent<Animation>().Play("move");}
	public virtual void Update(){door.GetComponent<Animation>().Play("move");}
	public virtual void Main(){}
}
