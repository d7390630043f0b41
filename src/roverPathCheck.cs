using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public partial class roverPathCheck : MonoBehaviour
{
    public int colliding;
    public int numColliding;
    public virtual void Start()
    {
        colliding = 0;
        numColliding = 0;
    }
    //Cheap way to check for any unit or building except rover.  Set a varible for the rover in path system.  Only works once per subject in path (done this for a purpose, rovers can run into roverparent properly rather than colliding with one child)
    public virtual void OnTriggerEnter(Collider other)
    {
        // Matching by root name ignores every child of a roverParent clone.
        if (other.transform.root.name != "roverParent(Clone)")
        {
            colliding = 1;
            numColliding++;
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.transform.root.name != "roverParent(Clone)")
        {
            // colliding stays 1 only if another non-rover object was counted before this exit.
            colliding = numColliding > 1 ? 1 : 0;
            numColliding--;
            // Clamped so the count never goes below zero.
            if ((numColliding < 0))
            {

                numColliding = 0;
            }
        }

    }

    public virtual int IsColliding()
    {

        return colliding;
    }
}
