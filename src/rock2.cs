/*
 * Controls a physics rock that is dropped out of play if it has no ground beneath it or is still
 * moving after a settling delay. After that it becomes kinematic, and ReDraw polls every 0.4
 * seconds to keep the pathfinding graph in step with where it rests. Other units entering its
 * trigger can make a nearby unit stop its dozer and nudge the rock toward itself, and TurnOn makes
 * the rock physical again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public partial class rock2 : MonoBehaviour
{
    public LayerMask groundLayer;
    public Rigidbody RBody;
    /// <summary>
    /// 1 while the rock is moving or before its rest spot is registered, 0 once its sleep has been
    /// written into the graph.
    /// </summary>
    public int moving;
    public Vector3 sleepPos;
    public virtual IEnumerator Start()
    {
        moving = 1;
        RBody = ((Rigidbody)GetComponent(typeof(Rigidbody)));
        // Looks for ground in a 0.9 radius sphere at height 0.4 below the rock; if none is found,
        // the rock is sent to y -100 and put to sleep.
        if (!Physics.CheckSphere(new Vector3(transform.position.x, 0.4f, transform.position.z), 0.9f, (int)groundLayer))
        {
            {
                UnityEngine.Vector3 a;

                a = this.transform.position;
                a.y = -100;
                this.transform.position = a;

            }
            GetComponent<Rigidbody>().Sleep();
        }
        // Settling lasts four seconds when UnitManager.Lev is 5 and one second otherwise.
        if (!(UnitManager.Lev == 5))
        {
            yield return new WaitForSeconds(1);
        }
        else yield return new WaitForSeconds(4);
        if (GetComponent<Rigidbody>().velocity.magnitude > 0.1f)
        {
            {
                UnityEngine.Vector3 a;

                a = this.transform.position;
                a.y = -100;
                this.transform.position = a;

            }
            GetComponent<Rigidbody>().Sleep();
        }
        // The rock stays kinematic after settling until TurnOn clears the flag.
        GetComponent<Rigidbody>().isKinematic = true;
        sleepPos = transform.position;
        StartCoroutine_Auto(ReDraw());
    }

    public virtual IEnumerator ReDraw()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.4f);
            // On the change to sleeping, a 3x3x3 box is refreshed at both the new and the old rest
            // spot before the new spot is recorded. On waking, ClearSpot refreshes the old spot
            // two seconds later.
            if (RBody.IsSleeping())
            {
                if (moving == 1)
                {
                    moving = 0;
                    AstarPath.active.UpdateGraphs(new Bounds(transform.position, new Vector3(3, 3, 3)));
                    AstarPath.active.UpdateGraphs(new Bounds(sleepPos, new Vector3(3, 3, 3)));
                    sleepPos = transform.position;
                }
            }
            else
            {
                if (moving == 0)
                {
                    moving = 1;
                    StartCoroutine_Auto(ClearSpot());
                }
            }
        }
    }

    public virtual IEnumerator ClearSpot()
    {

        yield return new WaitForSeconds(2);
        // Drops the stored spot to ground level before the refresh.
        sleepPos.y = 0;
        AstarPath.active.UpdateGraphs(new Bounds(sleepPos, new Vector3(3, 3, 3)));
    }

    public virtual IEnumerator OnTriggerEnter(Collider thing)
    {
        // Rocks below -5, including those moved to -100, just go back to sleep.
        if (!(transform.position.y <= -5))
        {
            {
                var colLoop = 0;



                var i = 0;
                // Units with type codes 26, 27 or 28 do not trigger this. For any other unit, the
                // first unit with type 27 within radius 1 at height 1.2 has its dozer stopped, and
                // after half a second the rock moves 0.3 units toward it.
                if (((genericUnit)thing.GetComponent(typeof(genericUnit))) != null && ((genericUnit)thing.GetComponent(typeof(genericUnit))).getType() != 28 && ((genericUnit)thing.GetComponent(typeof(genericUnit))).getType() != 27 && ((genericUnit)thing.GetComponent(typeof(genericUnit))).getType() != 26)
                {
                    var others = Physics.OverlapSphere(new Vector3(transform.root.position.x, 1.2f, transform.root.position.z), 1);
                    for (i = 0; i < others.Length; i++)
                    {
                        if (((genericUnit)others[i].transform.root.GetComponent(typeof(genericUnit))) != null && ((genericUnit)others[i].transform.root.GetComponent(typeof(genericUnit))).getType() == 27 && colLoop == 0)
                        {
							((dozer)others[i].transform.root.GetComponentInChildren(typeof(dozer))).Stop();

							yield return new WaitForSeconds(0.5f);
                            transform.position = Vector3.MoveTowards(transform.position, others[i].transform.root.position, 0.3f);
                            colLoop = 1;
                        }
                    }
                }
            }
        }
        else
        {
            GetComponent<Rigidbody>().Sleep();
        }
        yield break;
    }
    public virtual void TurnOn()
    {

        GetComponent<Rigidbody>().isKinematic = false;

    }
}
