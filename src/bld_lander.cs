/*
 * Controls a unit that lands, holds fuel and a small cargo inventory, reacts to clicks, and
 * finally launches and is removed. Fuel refills in one of two ways: Update adds one point every
 * few seconds while refuel is 1, or Refuel fills the tank at once and pays for the missing share
 * from UnitManager's methane and water totals and the cryo tanks. GetSave and SetSave store fuel,
 * the refuel state and the cargo counts as one colon-separated string. Launch empties the cargo,
 * frees map cells and starts WaitAndDestroy, which removes the object after a delay. uType 10
 * takes its own path in Start, Refuel, Launch and WaitAndDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class bld_lander : MonoBehaviour
{
    private int landing = 1;
    public GameObject selectbox;
    /// <summary>
    /// Unit id matched against UnitManager.CurrentUnit; it stays 1 until SetID assigns it.
    /// </summary>
    private int uNumber = 1;
    /// <summary>
    /// Sol count captured as a string when Start runs.
    /// </summary>
    public object opDate;
    /// <summary>
    /// Boxed fuel level: Update counts it up to 100, Refuel sets 100 directly, and GetSave adds
    /// 1000 to it while refueling.
    /// </summary>
    public object fuel;
    public int fuelMeth;
    public int fuelWater;
    /// <summary>
    /// 1 while Update is counting fuel up, 0 otherwise; a press of button 1, SubInv with code 4 and
    /// SetSave can turn it on.
    /// </summary>
    public object refuel;
    /// <summary>
    /// Rounded Time.time of the last fuel tick, compared against wait in Update.
    /// </summary>
    public object timer;
    [NonSerialized]
    public static float wait;
    private int supplies;
    private Vector2 scrollViewVector = Vector2.zero;
    private int numRov;
    private int numAstronaut;
    private int numFood;
    private int numMeth;
    private int numMinExt;
    private int numDozer;
    private int numForklift;
    public int uType;
    public UnityScript.Lang.Array gosNear = new UnityScript.Lang.Array();
    public GameObject Rocket;
    /// <summary>
    /// Scale given to selectbox on x, and selZ on z, when this unit is selected.
    /// </summary>
    public float selX;
    public float selZ;
    public ParticleSystem pE1;
    public ParticleSystem pE2;
    public ParticleSystem pE3;
    public ParticleSystem pE4;
    public ParticleSystem pE5;
    public ParticleSystem pE6;
    public ParticleSystem pE7;
    public ParticleSystem pE8;
    public ParticleSystem pE9;
    public ParticleSystem pE10;
    /// <summary>
    /// Set to 1 by Launch and read by CheckLaunch and HasLaunched.
    /// </summary>
    public int hasLaunched;
    /// <summary>
    /// Position recorded when Launch starts; WaitAndDestroy centers its pathfinding update on it.
    /// </summary>
    public Vector3 launchPos;

    public virtual void Awake()
    {
        // Boxed zeros, so the duck-typed comparisons in Update and GetSave have a value from the
        // first frame.
        fuel = 0;
        refuel = 0;
    }

    public virtual void Start()
    {
        opDate = UnitManager.sols.ToString();
        timer = Mathf.Round(Time.time);
        wait = 4f;
        // Only uType 10 adds population capacity and can play the landing; Launch takes the same 2
        // away for this type.
        if (uType == 10)
        {
            // A parent at x 0 or below adds no capacity.
            if (transform.parent.position.x > 0)
            {
                UnitManager.resPopCapacity += 2;
            }
            // The landing animation and sound play only when the parent sits exactly on the cell
            // mouseGrid recorded for a new lander, compared on x and on y.
            if (mouseGrid.newLanderX == transform.parent.position.x)
            {
                if (mouseGrid.newLanderY == transform.parent.position.y)
                {
                    GetComponent<Animation>().Play("lander_land");
                    // Marks the parent's grid cell as 10 in levelGen.levelArr; Launch writes 0
                    // back to the cell.
                    RuntimeServices.SetSlice(levelGen.levelArr[(int)transform.parent.position.x], string.Empty, new object[] { transform.parent.position.z, 10 });
                    GetComponent<AudioSource>().volume = GUIHandlerMars.hSliderValue;
                    GetComponent<AudioSource>().Play();
                }
            }
        }
    }

    public virtual void Update()
    {
        // Button 1 applies only to the selected unit, and it is reset to 0 so refueling starts
        // once rather than on every frame.
        if (UnitManager.CurrentUnit == uNumber)
        {
            if (UnitManager.currentButton == 1)
            {
                refuel = 1;
                UnitManager.currentButton = 0;
            }
        }
        if (RuntimeServices.EqualityOperator(refuel, 1))
        {
            // Mathf.Round makes the difference a whole number, so with wait 4 a point is added
            // only after at least 5 seconds. At timeScale 1 a fill from 0 takes 100 such ticks.
            // Because timer only moves while refueling, the first point after refuel turns on can
            // come on the next frame.
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.InvokeBinaryOperator("op_Subtraction", Mathf.Round(Time.time), timer), wait)))
            {
                wait = 4f / Time.timeScale;
                timer = Mathf.Round(Time.time);
                fuel = RuntimeServices.InvokeBinaryOperator("op_Addition", fuel, 1);
            }
            // Completion needs an exact match on 100. It clears refuel, stores the allowAstronauts
            // flag for this level in PlayerPrefs and posts a news item at this position with code
            // 2.
            if (RuntimeServices.EqualityOperator(fuel, 100))
            {
                refuel = 0;
                PlayerPrefs.SetInt(RuntimeServices.op_Addition("allowAstronauts", UnitManager.LevStr), 1);
                GUIHandlerMars.numNews = 1;
                GUIHandlerMars.newsPos = 0;
                GUIHandlerMars.newsText = "Spacecraft refueling complete!";
                GUIHandlerMars.newsX = (int)transform.position.x;
                GUIHandlerMars.newsZ = (int)transform.position.z;
                GUIHandlerMars.newsCode = 2;
            }
        }
    }

    public virtual void OnMouseDown()
    {
        ((soundManager)Camera.main.GetComponent(typeof(soundManager))).playSound(1001);
        // With no button pending, a click selects this unit; with button 2 and an astronaut
        // selected, the click sends that astronaut here instead.
        if (UnitManager.currentButton == 0)
        {
            UnitManager.CurrentUnit = uNumber;
            UnitManager.uType = uType;
            {
                // Transform position and scale are structs, so each axis is changed on a copy and
                // then assigned back.
                Vector3 selPos = selectbox.transform.position;
                selPos.x = transform.position.x;
                selectbox.transform.position = selPos;
            }
            {
                Vector3 selPos = selectbox.transform.position;
                selPos.z = transform.position.z;
                selectbox.transform.position = selPos;
            }
            {
                Vector3 selScale = selectbox.transform.localScale;
                selScale.x = selX;
                selectbox.transform.localScale = selScale;
            }
            {
                Vector3 selScale = selectbox.transform.localScale;
                selScale.z = selZ;
                selectbox.transform.localScale = selScale;
            }
            GUIHandlerMars.helperGUI = 0;
        }
        else if (UnitManager.currentButton == 2 && UnitManager.uType == UnitManager.UnitType.Astronaut)
        {
            // Sets placeObj to 12 and moves the selected astronaut, found in levelGen.levelUnits
            // by CurrentUnit, to this object's x and z at height 0.
            UnitManager.placeObj = 12;
            ((AstronautMove)levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetA(new Vector3(transform.position.x, 0, transform.position.z));
        }
    }

    /// <summary>
    /// Returns the supplies count that SubBox lowers.
    /// </summary>
    public virtual int GetBoxes()
    {
        return supplies;
    }

    public virtual void SubBox()
    {
        // Stops at zero, so repeated calls never push supplies below 0.
        if (supplies > 0)
        {
            supplies -= 1;
        }
    }

    /// <summary>
    /// Array order is rov, food, astronaut, supplies, meth, min ext, dozer, forklift. This differs
    /// from the order GetSave writes; SetInv reads back the same indices.
    /// </summary>
    public virtual int[] GetInv()
    {
        int[] inv = new int[] { numRov, numFood, numAstronaut, supplies, numMeth, numMinExt, numDozer, numForklift };
        return inv;
    }

    /// <summary>
    /// Expects at least eight entries laid out as GetInv returns them; a shorter array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public virtual void SetInv(int[] inv)
    {
        numRov = inv[0];
        numAstronaut = inv[2];
        numFood = inv[1];
        numMeth = inv[4];
        supplies = inv[3];
        numMinExt = inv[5];
        numDozer = inv[6];
        numForklift = inv[7];
    }

    public virtual void SetID(int nId)
    {
        uNumber = nId;
    }

    /// <summary>
    /// Codes 1 to 7 map to rov, astronaut, food, meth, min ext, dozer and forklift, which is not
    /// the GetInv index order. Supplies have no code and go through SubBox, and any other value
    /// changes nothing.
    /// </summary>
    public virtual void SubInv(int thing)
    {
        if (thing == 1)
        {
            numRov -= 1;
        }
        else if (thing == 2)
        {
            numAstronaut -= 1;
        }
        else if (thing == 3)
        {
            numFood -= 1;
        }
        else if (thing == 4)
        {
            // Taking methane also turns on gradual refueling in Update.
            numMeth -= 1;
            refuel = 1;
        }
        else if (thing == 5)
        {
            numMinExt -= 1;
        }
        else if (thing == 6)
        {
            numDozer -= 1;
        }
        else if (thing == 7)
        {
            numForklift -= 1;
        }
    }

    public virtual string GetSave()
    {
        string save = null;
        // The refuel state is packed into the first field by adding 1000 to fuel, so fuel 37 while
        // refueling is written as 1037. SetSave treats any first field of 1000 or more as
        // refueling and subtracts 1000 again.
        if (RuntimeServices.EqualityOperator(refuel, 1))
        {
            save = RuntimeServices.InvokeBinaryOperator("op_Addition", 1000, fuel).ToString();
        }
        else
        {
            save = fuel.ToString();
        }
        // Fields after fuel are rov, astronaut, food, meth, supplies, min ext, dozer, forklift,
        // nine fields in all.
        save = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(save, ":"), numRov.ToString()), ":"), numAstronaut.ToString()), ":"), numFood.ToString()), ":"), numMeth.ToString()), ":"), supplies.ToString()), ":"), numMinExt.ToString()), ":"), numDozer.ToString()), ":"), numForklift.ToString());
        return save;
    }

    /// <summary>
    /// Leaves refuel untouched, so an active refuel keeps counting from the new value.
    /// </summary>
    public virtual void SetFuel(int fu)
    {
        fuel = fu;
    }

    /// <summary>
    /// Reads the nine fields in the order GetSave writes them. For "1037:2:1:0:3:5:0:1:0" it sets
    /// fuel 37 with refuel on, two rovs, one astronaut, three meth, five supplies and one dozer.
    /// Fewer than nine fields throws IndexOutOfRangeException.
    /// </summary>
    public virtual void SetSave(string pI)
    {
        char[] separators = new char[] { ':' };
        string[] loaded = pI.Split(separators);
        int savedFuel = UnityBuiltins.parseInt(loaded[0]);
        numRov = UnityBuiltins.parseInt(loaded[1]);
        numAstronaut = UnityBuiltins.parseInt(loaded[2]);
        numFood = UnityBuiltins.parseInt(loaded[3]);
        numMeth = UnityBuiltins.parseInt(loaded[4]);
        supplies = UnityBuiltins.parseInt(loaded[5]);
        numMinExt = UnityBuiltins.parseInt(loaded[6]);
        numDozer = UnityBuiltins.parseInt(loaded[7]);
        numForklift = UnityBuiltins.parseInt(loaded[8]);
        if (savedFuel >= 1000)
        {
            refuel = 1;
            fuel = savedFuel - 1000;
        }
        else
        {
            refuel = 0;
            fuel = savedFuel;
        }
    }

    [DuckTyped]
    public virtual object GetFuel()
    {
        return fuel;
    }

    /// <summary>
    /// Fills the tank at once when the colony holds enough methane and water for the missing share,
    /// charging both the global totals and the cryo tanks.
    /// </summary>
    public virtual void Refuel()
    {
        int refCheck = 1;
        object meth;
        object waterCheck;
        int i;
        float wFCalc;
        if (uType == 10)
        {
            // The missing share of a full tank, truncated to int. For uType 10 a full tank costs
            // 800 methane and 200 water, so at fuel 25 it needs 800 - 0.25*800 = 600 methane and
            // 200 - 50 = 150 water.
            meth = UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", 800, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseFloat", new object[] { fuel }, typeof(MonoBehaviour)), 100f), 800)) }, typeof(MonoBehaviour));
            waterCheck = UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", 200, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseFloat", new object[] { fuel }, typeof(MonoBehaviour)), 100f), 200)) }, typeof(MonoBehaviour));
            // Each shortage posts its own news item; when both are short, the water message is
            // written last and replaces the methane one.
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnitManager.resMeth, meth)))
            {
                refCheck = 0;
                GUIHandlerMars.numNews = 1;
                GUIHandlerMars.newsPos = 0;
                GUIHandlerMars.newsText = "Refueling halted: Not enough methane!";
                GUIHandlerMars.newsX = (int)transform.position.x;
                GUIHandlerMars.newsZ = (int)transform.position.z;
                GUIHandlerMars.newsCode = 3;
            }
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnitManager.resWaterTot, waterCheck)))
            {
                refCheck = 0;
                GUIHandlerMars.numNews = 1;
                GUIHandlerMars.newsPos = 0;
                GUIHandlerMars.newsText = "Refueling halted: Not enough water!";
                GUIHandlerMars.newsX = (int)transform.position.x;
                GUIHandlerMars.newsZ = (int)transform.position.z;
                GUIHandlerMars.newsCode = 4;
            }
            // Nothing is charged unless both checks passed.
            if (refCheck == 1)
            {
                fuel = 100;
                UnitManager.resMeth = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnitManager.resMeth, meth));
                UnitManager.resWaterTot = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnitManager.resWaterTot, waterCheck));
                // The water cost is split evenly over the non-zero slots of cryoWaterArr, dividing
                // by cryoWaterNum; with 150 water and cryoWaterNum 3, each tank's Subtract gets
                // 50.
                i = 0;
                while (i < 20)
                {
                    if (!(RuntimeServices.EqualityOperator(UnitManager.cryoWaterArr[i], 0)))
                    {
                        wFCalc = UnityBuiltins.parseFloat((int)waterCheck) / UnityBuiltins.parseFloat(UnitManager.cryoWaterNum);
                        UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnitManager.cryoWaterArr[i], "GetComponent", new object[] { typeof(bld_cryotank) }, typeof(MonoBehaviour)), "Subtract", new object[] { wFCalc }, typeof(MonoBehaviour));
                    }
                    i++;
                }
                // Methane is split the same way over cryoMethaneArr, dividing by cryoMethaneNum.
                i = 0;
                while (i < 20)
                {
                    if (!(RuntimeServices.EqualityOperator(UnitManager.cryoMethaneArr[i], 0)))
                    {
                        wFCalc = UnityBuiltins.parseFloat((int)meth) / UnityBuiltins.parseFloat(UnitManager.cryoMethaneNum);
                        UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnitManager.cryoMethaneArr[i], "GetComponent", new object[] { typeof(bld_cryotank) }, typeof(MonoBehaviour)), "Subtract", new object[] { wFCalc }, typeof(MonoBehaviour));
                    }
                    i++;
                }
            }
        }
        else
        {
            // Other types cost twice as much, 1600 methane and 400 water for a full tank, scaled
            // by the same missing share, so at fuel 25 that is 1200 and 300.
            meth = UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", 1600, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseFloat", new object[] { fuel }, typeof(MonoBehaviour)), 100f), 1600)) }, typeof(MonoBehaviour));
            waterCheck = UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", 400, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseFloat", new object[] { fuel }, typeof(MonoBehaviour)), 100f), 400)) }, typeof(MonoBehaviour));
            // The checks, news items and charging below match the uType 10 branch.
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnitManager.resMeth, meth)))
            {
                refCheck = 0;
                GUIHandlerMars.numNews = 1;
                GUIHandlerMars.newsPos = 0;
                GUIHandlerMars.newsText = "Refueling halted: Not enough methane!";
                GUIHandlerMars.newsX = (int)transform.position.x;
                GUIHandlerMars.newsZ = (int)transform.position.z;
                GUIHandlerMars.newsCode = 3;
            }
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnitManager.resWaterTot, waterCheck)))
            {
                refCheck = 0;
                GUIHandlerMars.numNews = 1;
                GUIHandlerMars.newsPos = 0;
                GUIHandlerMars.newsText = "Refueling halted: Not enough water!";
                GUIHandlerMars.newsX = (int)transform.position.x;
                GUIHandlerMars.newsZ = (int)transform.position.z;
                GUIHandlerMars.newsCode = 4;
            }
            if (refCheck == 1)
            {
                fuel = 100;
                UnitManager.resMeth = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnitManager.resMeth, meth));
                UnitManager.resWaterTot = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnitManager.resWaterTot, waterCheck));
                i = 0;
                while (i < 20)
                {
                    if (!(RuntimeServices.EqualityOperator(UnitManager.cryoWaterArr[i], 0)))
                    {
                        wFCalc = UnityBuiltins.parseFloat((int)waterCheck) / UnityBuiltins.parseFloat(UnitManager.cryoWaterNum);
                        UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnitManager.cryoWaterArr[i], "GetComponent", new object[] { typeof(bld_cryotank) }, typeof(MonoBehaviour)), "Subtract", new object[] { wFCalc }, typeof(MonoBehaviour));
                    }
                    i++;
                }
                i = 0;
                while (i < 20)
                {
                    if (!(RuntimeServices.EqualityOperator(UnitManager.cryoMethaneArr[i], 0)))
                    {
                        wFCalc = UnityBuiltins.parseFloat((int)meth) / UnityBuiltins.parseFloat(UnitManager.cryoMethaneNum);
                        UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnitManager.cryoMethaneArr[i], "GetComponent", new object[] { typeof(bld_cryotank) }, typeof(MonoBehaviour)), "Subtract", new object[] { wFCalc }, typeof(MonoBehaviour));
                    }
                    i++;
                }
            }
        }
    }

    /// <summary>
    /// Removes the whole parent object of a uType 10 unit that has already launched; other types
    /// and units that have not launched are left alone.
    /// </summary>
    public virtual void CheckLaunch()
    {
        if (uType == 10 && hasLaunched == 1)
        {
            UnityEngine.Object.Destroy(transform.parent.gameObject);
        }
    }

    public virtual IEnumerator Launch()
    {
        // Cargo is emptied first, so GetInv and GetSave report nothing for a launched unit.
        hasLaunched = 1;
        numRov = 0;
        numAstronaut = 0;
        numFood = 0;
        numMeth = 0;
        supplies = 0;
        numMinExt = 0;
        numDozer = 0;
        numForklift = 0;
        launchPos = transform.position;
        if (uType == 10)
        {
            // Takes back the 2 capacity that Start adds.
            UnitManager.resPopCapacity -= 2;
            GetComponent<Animation>().Play("lander_launch");
            GetComponent<AudioSource>().volume = GUIHandlerMars.hSliderValue;
            GetComponent<AudioSource>().Play();
            pE1.GetComponent<ParticleSystem>().Play();
            pE2.GetComponent<ParticleSystem>().Play();
            // Frees this cell. The loops then clear the block from x-4 to x+3 and z-4 to z+3, 8 by
            // 8 at whole-number positions, skipping indices at or below 0 and at or above 100.
            RuntimeServices.SetSlice(levelGen.levelArr[(int)transform.position.x], string.Empty, new object[] { transform.position.z, 0 });
            {
                float i = transform.position.x - 4;
                while (i < transform.position.x + 4)
                {
                    {
                        float j = transform.position.z - 4;
                        for (; j < transform.position.z + 4; j += 1)
                        {
                            if (!(i <= 0 || i >= 100 || j <= 0 || j >= 100))
                            {
                                RuntimeServices.SetSlice(levelGen.levelArr[(int)i], string.Empty, new object[] { j, 0 });
                            }
                        }
                    }
                    i += 1;
                }
            }
            GameObject[] gos = null;
            gosNear.Clear();
            // Each methane extractor whose squared distance is under 3, that is closer than about
            // 1.73 units, is killed with code 11.
            gos = GameObject.FindGameObjectsWithTag("MethaneExtractor");
            {
                int count = gos.Length;
                int g = 0;
                while (g < count)
                {
                    Vector3 diff = gos[g].transform.position - transform.position;
                    float curDistance = diff.sqrMagnitude;
                    if (!(curDistance >= 3))
                    {
                        ((genericUnit)gos[g].transform.GetComponent(typeof(genericUnit))).Kill(11);
                    }
                    g++;
                }
            }
        }
        else
        {
            // Other types launch a separate Rocket object with ten particle systems, wait 16
            // seconds and move it to x -600, so for them the selection reset below runs only after
            // that wait.
            GetComponent<AudioSource>().volume = GUIHandlerMars.hSliderValue;
            GetComponent<AudioSource>().Play();
            Rocket.GetComponent<Animation>().Play("rocketlaunch");
            pE1.GetComponent<ParticleSystem>().Play();
            pE2.GetComponent<ParticleSystem>().Play();
            pE3.GetComponent<ParticleSystem>().Play();
            pE4.GetComponent<ParticleSystem>().Play();
            pE5.GetComponent<ParticleSystem>().Play();
            pE6.GetComponent<ParticleSystem>().Play();
            pE7.GetComponent<ParticleSystem>().Play();
            pE8.GetComponent<ParticleSystem>().Play();
            pE9.GetComponent<ParticleSystem>().Play();
            pE10.GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(16);
            {
                Vector3 rocketPos = Rocket.transform.position;
                rocketPos.x = -600;
                Rocket.transform.position = rocketPos;
            }
        }
        {
            // For every type, resets the selection box and UnitManager's selection state, then
            // schedules removal.
            Vector3 selPos = selectbox.transform.position;
            selPos.x = 0;
            selectbox.transform.position = selPos;
        }
        {
            Vector3 selPos = selectbox.transform.position;
            selPos.z = 0;
            selectbox.transform.position = selPos;
        }
        {
            Vector3 selScale = selectbox.transform.localScale;
            selScale.x = 0.3f;
            selectbox.transform.localScale = selScale;
        }
        {
            Vector3 selScale = selectbox.transform.localScale;
            selScale.z = 0.3f;
            selectbox.transform.localScale = selScale;
        }
        UnitManager.uType = 0;
        UnitManager.CurrentUnit = -1;
        UnitManager.currentButton = 0;
        StartCoroutine(WaitAndDestroy());
    }

    public virtual IEnumerator WaitAndDestroy()
    {
        // Only uType 10 is removed; for other types the coroutine ends at once.
        if (uType == 10)
        {
            // Each of the nine control groups whose slot 4 holds this unit's genericUnit id is
            // reset to five zeros, so no group still points at the removed unit.
            for (int zz = 0; zz < 9; zz++)
            {
                if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(UnitManager.controlGroups[zz], string.Empty, new object[] { 4 }), ((genericUnit)transform.root.GetComponent(typeof(genericUnit))).GetID()))
                {
                    UnitManager.controlGroups[zz] = new int[] { 0, 0, 0, 0, 0 };
                }
            }
            // After 8 seconds the A* graphs are updated over a 4 by 3 by 4 box at launchPos, so
            // pathfinding sees the cells Launch cleared, and then the parent is destroyed.
            yield return new WaitForSeconds(8);
            Bounds bounds = new Bounds(launchPos, new Vector3(4, 3, 4));
            AstarPath.active.UpdateGraphs(bounds);
            UnityEngine.Object.Destroy(transform.parent.gameObject);
        }
    }

    /// <summary>
    /// Returns 1 once Launch has run; otherwise it returns the field's current value, 0 by default.
    /// </summary>
    public virtual int HasLaunched()
    {
        return hasLaunched;
    }

    public virtual void Main()
    {
    }
}
