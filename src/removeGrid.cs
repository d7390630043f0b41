/*
 * Only for objects placed at positive x, waits two seconds, refreshes the pathfinding graph over
 * its collider's bounds, waits two more seconds, then destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public partial class removeGrid : MonoBehaviour
{
    public virtual void Start()
    {
        if (this.transform.position.x > 0)
        {
            StartCoroutine_Auto(GoGo());
        }
    }

    public virtual IEnumerator GoGo()
    {
        yield return new WaitForSeconds(2);
        AstarPath.active.UpdateGraphs(((Collider)this.transform.GetComponent(typeof(Collider))).bounds);
        yield return new WaitForSeconds(2);
        Destroy(this.gameObject);
        yield break;
    }
}
