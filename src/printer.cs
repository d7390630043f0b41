/*
 * Runs a box-printing building that turns ore from UnitManager.resOre into boxes on the nearest
 * pallet. Print queues jobs and charges for each one up front. Update then runs the front job for
 * just over 30 seconds of frame time, flickering a light and four indicator materials, and adds a
 * box to a pallet found in a small sphere beside the printer. With autofill on, Update starts a
 * single job every three seconds while that pallet holds fewer than six boxes, and it charges each
 * finished job again instead of removing it. GetSave and SetSave pack the queue and the autofill
 * flag into one integer.
 */
using System;
using System.Linq;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public partial class printer : MonoBehaviour
{
    public GameObject lighter;
    public int intensityHigh;
    public int intensityLow;
    /// <summary>
    /// Holds the Light taken from lighter in Start, typed as object, so its intensity is read and
    /// written through RuntimeServices by property name.
    /// </summary>
    public object lighty;
    public GameObject l1;
    public GameObject l2;
    public GameObject l3;
    public GameObject l4;
    public Material l1Mat;
    public Material l2Mat;
    public Material l3Mat;
    public Material l4Mat;
    public Animation ani;
    public float progress;
    public object pos;
    /// <summary>
    /// Result of the latest sphere query for pallets, shared by Update; Print uses its own local
    /// array instead.
    /// </summary>
    public Collider[] pallete;
    /// <summary>
    /// Number of pending print jobs, each already paid for in ore; Print caps it at 5.
    /// </summary>
    public int queue;
    public int autofill;
    /// <summary>
    /// Game time of the next autofill check, pushed three seconds ahead each time.
    /// </summary>
    public float AITimer;
    public float pX;
    public float pZ;
    public int boxCost;
    public virtual void Start()
    {
        boxCost = 50;
        intensityHigh = 6;
        intensityLow = 2;
        lighty = ((Light)lighter.GetComponent(typeof(Light)));
        RuntimeServices.SetProperty(lighty, "intensity", 0.5f);
        float m;
        Vector3 n;
        // Shifts the printer 0.17 units along its local x axis each time Start runs.
        m = this.transform.localPosition.x - 0.17f;
        n = this.transform.localPosition;
        n.x = m;
        this.transform.localPosition = n;
        progress = 0;
        AITimer = Time.time + 3;
        if (!(transform.position.x <= 0))
        {
            UnitManager.resPowerSub += 2;
        }
        ani = GetComponent<Animation>();
        l1Mat = l1.GetComponent<Renderer>().material;
        l2Mat = l2.GetComponent<Renderer>().material;
        l3Mat = l3.GetComponent<Renderer>().material;
        l4Mat = l4.GetComponent<Renderer>().material;
        int dir = 0;
        // The yaw is truncated to an integer and compared exactly, so 89.99 becomes 89 and matches
        // no branch; pX and pZ then keep their previous values, 0 by default.
        dir = UnityBuiltins.parseInt(transform.rotation.eulerAngles.y);
        if (dir == 0)
        {
            pX = transform.position.x - 2;
            pZ = transform.position.z;
        }
        else if (dir == 90)
        {
            pX = transform.position.x;
            pZ = transform.position.z + 1;
        }
        else if (dir == 180)
        {
            pX = transform.position.x + 1;
            pZ = transform.position.z;
        }
        else if (dir == 270)
        {
            pX = transform.position.x;
            pZ = transform.position.z - 2;
        }

    }

    public virtual void Update()
    {

        if (queue > 0) //if printing start animation
        {
            int AN;
            AN = UnityEngine.Random.Range(0, 10);
            // There is a one-in-ten chance each frame to toggle between dim grey (intensity 0.5)
            // and bright green (intensity 6), so the flicker rate depends on frame rate.
            if (AN == 1)
            {
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(lighty, "intensity"), 5)))
                {
                    RuntimeServices.SetProperty(lighty, "intensity", 0.5f);
                    l1Mat.color = Color.gray;
                    l2Mat.color = Color.gray;
                    l3Mat.color = Color.gray;
                    l4Mat.color = Color.gray;
                }
                else
                {
                    RuntimeServices.SetProperty(lighty, "intensity", 6);
                    l1Mat.color = Color.green;
                    l2Mat.color = Color.green;
                    l3Mat.color = Color.green;
                    l4Mat.color = Color.green;
                }
            }
            ani.Play();
            progress = progress + Time.deltaTime;
            // A job finishes once the integer part of progress exceeds 30, that is at 31
            // accumulated seconds.
            if (UnityBuiltins.parseInt(progress) > 30)
            {
                // In manual mode the finished job leaves the queue. In autofill mode boxCost is
                // charged again to keep the queue as it is, or the queue is cleared when ore runs
                // short.
                if (autofill == 0)
                {
                    queue--;
                }
                else
                {
                    if (UnitManager.resOre >= boxCost)
                    {
                        UnitManager.resOre -= boxCost;
                    }
                    else
                    {
                        queue = 0;
                    }
                }
                progress = 0;
                RuntimeServices.SetProperty(lighty, "intensity", 0.5f);
                // The 0.5 radius sphere is centred one unit along the printer's negative local x
                // axis, where its pallet is expected.
                pallete = Physics.OverlapSphere(transform.position - transform.right, 0.5f);
                int loopTest;
                int palletCount = 0;
                var i = 0;
                loopTest = 0;
                while (i < pallete.Length)
                {
                    // Only the first collider named "pallete(Clone)" counts. With no pallet in
                    // range, the finished job adds no box and refunds nothing.
                    if (pallete[i].name == "pallete(Clone)" && (loopTest == 0))
                    {
                        palletCount = ((bld_pallete)pallete[i].transform.GetComponent(typeof(bld_pallete))).GetBoxes();
						loopTest = 1;
						// A full pallet (six boxes) gets no box; instead the boxCost charged for
						// this job is refunded and the whole queue is cleared.
						if (palletCount < 6)
                        {
							((bld_pallete)pallete[i].transform.GetComponent(typeof(bld_pallete))).AddBox();
						}
                        else
                        {
                            UnitManager.resOre += boxCost;
                            queue = 0;
                        }

                    }
                    i++;
                }

            }
        }
        else
        {
            if (autofill == 0)
            {
                ani.Stop();
            }
            else
            {

                // Autofill polls every three seconds instead of every frame.
                if (AITimer < Time.time)
                {
                    AITimer = Time.time + 3;
                    pallete = Physics.OverlapSphere(transform.position - transform.right, 0.5f);
                    int loopTest;
                    int palletCount = 0;
                    loopTest = 0;
                    for (var i = 0; i < pallete.Length; i++)
                    {
                        if (pallete[i].name == "pallete(Clone)" && (loopTest == 0))
                        {
                            palletCount = ((bld_pallete)pallete[i].transform.GetComponent(typeof(bld_pallete))).GetBoxes();
                            if (palletCount < 6 && (UnitManager.resOre >= boxCost))
                            {

                                // Sets the queue to exactly one job and pays for it now, so the
                                // branch above takes over on the next frame.
                                queue = 1;
                                UnitManager.resOre -= boxCost;
                            }

                            loopTest = 1;
                        }

                    }

                }

            }
        }
    }

    public virtual int GetQueue()
    {

        return queue;

    }
    public virtual float GetProgress()
    {

        // Clamps the stored field itself, not just the returned value, to at most 100.
        if (progress > 100)
        {
            progress = 100;
        }
        return progress;

    }

    public virtual void Print()
    {

        // Print accepts a job only if some pallet in range has fewer than six boxes and fewer than
        // five jobs are queued.
        var i = 0;
        var palletCount = 0;
        Collider[] pallete;

        pallete = Physics.OverlapSphere(transform.position - transform.right, 0.5f);
        int loopTest;
        loopTest = 0;
        for (i = 0; i < pallete.Length; i++)
        {
            if (pallete[i].name == "pallete(Clone)" && (loopTest == 0))
            {
                int boxes = ((bld_pallete)pallete[i].transform.GetComponent(typeof(bld_pallete))).GetBoxes();
                
                if (boxes < 6)
                {
                    palletCount = 1;
                }
            }
        }
        // When five jobs are already queued and a pallet is available, neither branch acts and no
        // message is posted.
        if (queue < 5 && (palletCount == 1))
        {
            if (UnitManager.resOre >= boxCost)
            {
                UnitManager.resOre -= boxCost;
                queue++;
            }
            else
            {
                GUIHandlerMars.numNews = 1;
                GUIHandlerMars.newsPos = 0;
                // With boxCost 50 this builds "Requires 50 kg ore!".
                GUIHandlerMars.newsText = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Requires ", boxCost.ToString()), " kg ore!");
                GUIHandlerMars.newsX = (int)transform.position.x;
                GUIHandlerMars.newsZ = (int)transform.position.z;
                GUIHandlerMars.newsCode = 23;
            }
        }
        else
        {
            // No pallet in range and a full pallet both give palletCount 0, and both post the same
            // message.
            if (palletCount == 0)
            {
                GUIHandlerMars.numNews = 1;
                GUIHandlerMars.newsPos = 0;
                GUIHandlerMars.newsText = "Printer: Pallet full";
                GUIHandlerMars.newsX = (int)transform.position.x;
                GUIHandlerMars.newsZ = (int)transform.position.z;
                GUIHandlerMars.newsCode = 98;
            }
        }
    }

    //Will kill one unit from build queue.
    public virtual void Kill()
    {
        // The count drops only when more than one job is queued, so a queue of 1 stays at 1.
        if (queue > 1)
        {
            queue--;
        }
    }

    //Set Save.  Will decipher string saved into world and read it into unit's variables.
    public virtual void SetSave(string pI)
    {
        // For example "1003" gives autofill on with queue 3, "1001" gives autofill on with queue 0
        // because values below 2 are zeroed, and "4" gives manual mode with queue 4.
        if (UnityBuiltins.parseInt(pI) > 999)
        {
            queue = (UnityBuiltins.parseInt(pI) - 1000);
            autofill = 1;
            if ((queue < 2))
            {
                queue = 0;
            }
        }
        else
        {
            autofill = 0;
            queue = UnityBuiltins.parseInt(pI);
        }

    }

    //Get Save. Will package up unit data to be saved into a world file in string form.
    public virtual string GetSave()
    {

        string s = default(string);

        // Reverses SetSave by adding 1000 in autofill mode, so queue 3 saves as "1003"; a saved
        // autofill queue of 1 reloads as 0.
        if (autofill == 1)
        {
            s = (queue + 1000).ToString();
        }
        else
        {
            s = queue.ToString();
        }
        return s;
    }
    //Toggles autofill setting
    public virtual void SetAutofill()
    {
        if (autofill == 0)
            autofill = 1;
        else
            autofill = 0;
    }
    public virtual int GetAutofill()
    {
        return autofill;
    }

}
