/*
 * Manages one panel of a solar farm, with power 6 meaning full output and age tracking wear. When
 * built (parent x > 0), the panel adds itself to UnitManager.numSolar and adds 6 - age to
 * resPowerAdd, and OnDestroy removes the same amounts. Every 160 to 199 sols Update ages the
 * panel, lowers its power and the shared total, shows the dirt object and posts warnings. Repair
 * undoes the wear. While power is below 6, FindAstro keeps AstroID set to a nearby free astronaut.
 * GetSave and SetSave carry the state as a colon-joined string.
 */
using UnityEngine;
using System.Collections;

public class solarpanelfarmpanel : MonoBehaviour
{
    public int angle = 0;
    public int direction = 0;
    public GameObject masterPanel;
    /// <summary>
    /// Output level; below 6 the dirt object is shown and FindAstro searches for an astronaut.
    /// </summary>
    public int power;
    public int age;
    public int currentSol;
    /// <summary>
    /// Sol after which the next wear step happens; panels at negative x get 50000.
    /// </summary>
    public int repairTimer;
    public GameObject dirt1;
    public int dirty;
    public Texture2D dirtyIcon;
    public int AstroID;
    /// <summary>
    /// Set only when Start added this panel to the shared totals, so OnDestroy takes them back just
    /// once.
    /// </summary>
    bool counted;

    public virtual void Start()
    {
        GetComponent<Animation>().Play("solarpanelfarm");
        angle = 0;
        direction = 0;
        // Only built panels are counted. Their share is 6 - age; e.g. a panel of age 2 adds 4.
        if (transform.parent.position.x > 0)
        {
            UnitManager.numSolar++;
            UnitManager.resPowerAdd += 6 - age;
            counted = true;
        }
        currentSol = 0;
        // A nonzero timer set before Start, such as one from SetSave, is kept. A zero timer is set
        // to 160 to 199 sols from now.
        if (transform.position.x < 0)
            repairTimer = 50000;
        else if (repairTimer == 0)
            repairTimer = UnitManager.sols + int.Parse(Random.Range(160, 200) + "");
        StartCoroutine(FindAstro());
    }

    public virtual void Update()
    {
        // Fires at most once per sol after the timer has passed, and moves the timer 160 to 199
        // sols ahead.
        if ((UnitManager.sols > repairTimer) && (currentSol != UnitManager.sols))
        {
            repairTimer = UnitManager.sols + int.Parse(Random.Range(160, 200) + "");
            currentSol = UnitManager.sols;
            // The wear of 1 or 2 is added to age and taken from both power and resPowerAdd, so the
            // counted share stays 6 - age. E.g. age 0, power 6 and a roll of 2 give age 2, power 4
            // and a share of 4.
            if ((age < 6) && (power > 3))
            {
                int tempage = int.Parse(Random.Range(1, 3) + "");
                age += tempage;

                // The first-wear notice appears only when the panel was at full power and the
                // solar news toggle is on.
                if ((power == 6) && (GUIHandlerMars.toggleSolarPanel))
                {
                    GUIHandlerMars.numNews = 1;
                    GUIHandlerMars.newsPos = 0;
                    GUIHandlerMars.newsText = "Solar panels need repair and maintenance!";
                    GUIHandlerMars.newsX = ((int)transform.root.position.x);
                    GUIHandlerMars.newsZ = ((int)transform.root.position.z);
                    GUIHandlerMars.newsCode = 24;
                }
                power -= tempage;
                UnitManager.resPowerAdd -= tempage;
                var dirtPos = dirt1.transform.position;
                dirtPos.y = 0.75f;
                dirt1.transform.position = dirtPos;
		
            }
            // Warns on every cycle while power is below 4, whether or not wear was applied; e.g.
            // power 4 worn by 1 drops to 3 and warns.
            if ((power < 4) && (GUIHandlerMars.toggleSolarPanel))
            {
                GUIHandlerMars.numNews = 1;
                GUIHandlerMars.newsPos = 0;
                GUIHandlerMars.newsText = "Solar panel at 50% efficiency, needs repairing!";
                GUIHandlerMars.newsX = ((int)transform.root.position.x);
                GUIHandlerMars.newsZ = ((int)transform.root.position.z);
                GUIHandlerMars.newsCode = 24;
            }
        }
    }

    /// <summary>
    /// Below 6 the dirt object is raised to y 0.75 and dirty is set; at full power it is moved far
    /// below the scene and cleared.
    /// </summary>
    public virtual void SetPower(int pW)
    {
        power = pW;
        if (power < 6)
        {
            var dirtPos = dirt1.transform.position;
            dirtPos.y = 0.75f;
            dirt1.transform.position = dirtPos;
            dirty = 1;
        }
        else
        {
            var dirtPos = dirt1.transform.position;
            dirtPos.y = -10000.558f;
            dirt1.transform.position = dirtPos;
            dirty = 0;
        }
    }


    /// <summary>
    /// The dirt state is chosen from the current power, not from the age given.
    /// </summary>
    public virtual void SetAge(int ag)
    {
        age = ag;
        if (power < 6)
        {
            var dirtPos = dirt1.transform.position;
            dirtPos.y = 0.75f;
            dirt1.transform.position = dirtPos;
            dirty = 1;
        }
        else
        {
            var dirtPos = dirt1.transform.position;
            dirtPos.y = -10000.558f;
            dirt1.transform.position = dirtPos;
            dirty = 0;
        }
    }


    public virtual int GetPower()
    {
        return power;
    }


    /// <summary>
    /// Adding age back returns the counted share to 6. Age and power are then reset, the timer is
    /// moved 160 to 199 sols ahead, sound 1004 is played and the dirt is hidden.
    /// </summary>
    public virtual void Repair()
    {
        UnitManager.resPowerAdd += age;
        age = 0;
        power = 6;
        repairTimer = UnitManager.sols + int.Parse(Random.Range(160, 200) + "");
        ((soundManager)Camera.main.GetComponent(typeof(soundManager))).playSound(1004);
        var dirtPos = dirt1.transform.position;
        dirtPos.y = -10000.558f;
        dirt1.transform.position = dirtPos;
		dirty = 0;
    }


    /// <summary>
    /// Format is power:age:angle:repairTimer, e.g. 4:2:0:350, and SetSave reads it back in the same
    /// order.
    /// </summary>
    public virtual string GetSave()
    {
        return System.Convert.ToString(power) + ":" + System.Convert.ToString(age) + ":" + System.Convert.ToString(angle) + ":" + System.Convert.ToString(repairTimer);
    }

    public virtual int GetAstroID()
    {
        return AstroID;
    }

    /// <summary>
    /// Every two seconds, a panel below full power resets AstroID to -1. It then keeps the closest
    /// astronaut within 100 units at x &gt; 0 that is not the current unit and holds no box,
    /// truncating distances to int.
    /// </summary>
    public virtual System.Collections.IEnumerator FindAstro()
    {
        while (true)
        {
            yield return new WaitForSeconds(2);
            if (power < 6)
            {
                int distance = 100;
                int nearestAstronaut = 0;
                AstroID = -1;
                GameObject[] astronauts = GameObject.FindGameObjectsWithTag("astronaut");
                for (int i = 0; i < astronauts.Length; i++)
                {
                    if (Vector3.Distance(astronauts[i].transform.position, transform.position) < distance)
                    {
                        if (astronauts[i].transform.position.x > 0)
                        {
                            if (UnitManager.CurrentUnit != astronauts[i].transform.root.GetComponent<genericUnit>().GetID())
                                if ((int)astronauts[i].transform.root.GetComponent<AstronautMove>().HasBox() == 0)
                                {
                                    nearestAstronaut = i;
                                    distance = ((int)Vector3.Distance(astronauts[i].transform.position, transform.position));
                                }
                        }

                    }
                }
                // A distance still at 100 means no astronaut qualified, so AstroID stays -1.
                if (distance != 100)
                    AstroID = astronauts[nearestAstronaut].transform.root.GetComponent<genericUnit>().GetID();

            }
        }
    }


    /// <summary>
    /// Expects four colon-separated integers as GetSave writes them; fewer parts or non-numeric
    /// text make the parsing throw.
    /// </summary>
    public virtual void SetSave(string pI)
    {
        string[] splitpoint = pI.Split(":"[0]);
        power = int.Parse(splitpoint[0]);
        age = int.Parse(splitpoint[1]);
        angle = int.Parse(splitpoint[2]);
        repairTimer = int.Parse(splitpoint[3]);
        if (power < 6)
        {
            var dirtPos = dirt1.transform.position;
            dirtPos.y = 0.75f;
            dirt1.transform.position = dirtPos;
            dirty = 1;
        }
        else
        {
            var dirtPos = dirt1.transform.position;
            dirtPos.y = -10000.558f;
            dirt1.transform.position = dirtPos;
            dirty = 0;
        }
    }


    public virtual void Kill()
    {
    }

    // Demolished, blown away or left with the scene: its count and its power (6 - age) go with it.
    public virtual void OnDestroy()
    {
        if (counted)
        {
            UnitManager.numSolar--;
            UnitManager.resPowerAdd -= 6 - age;
            counted = false;
        }
    }
}
