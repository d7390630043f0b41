/*
 * Drives building placement on a 100 by 100 cell map while UnitManager.placeObj holds a nonzero
 * blueprint code. FixedUpdate sets the footprint half sizes for that code and raycasts the mouse
 * onto layer 8. It snaps the preview grid to whole cells, then colours the spot green or red from
 * levelGen.levelArr, pathfinding walkability and the checkSpace family of neighbour tests. Update
 * reads the verdicts FixedUpdate leaves in clear, terrainClear and hit, and turns the rotation
 * state swap on Tab. On a valid left click it clones an object, creates a lander or gives the
 * current astronaut a task and target. Both an accepted click and a cancel reset placeObj to 0 and
 * park the grid, the ground collider and the 100 marker planes away from the map.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class mouseGrid : MonoBehaviour
{
    /// <summary>
    /// Offsets for sampling the pathfinding graph, set in Awake. FixedUpdate combines v1, v2 and v3
    /// into three sample points per axis inside each cell of the terrain window.
    /// </summary>
    public float v1;
    public float v2;
    public float v3;
    public float v4;

	/// <summary>
	/// Preview scaled to the footprint and moved under the cursor. When idle it sits at x = -33,
	/// and Update accepts a click only while the grid's x is above 0.
	/// </summary>
	public GameObject grid;
	/// <summary>
	/// Its material colour shows the verdict: green when the spot is allowed, red when not, at
	/// alpha 0.8, or 0.4 when checkTerrain tints it.
	/// </summary>
	public GameObject square;
    public GameObject squareCollider;
        /// <summary>
        /// Holds the last lander instance created by a click.
        /// </summary>
        public GameObject tmpObj;
    private Vector3 targetPosition;
    /// <summary>
    /// Last raycast hit, with its point snapped to whole cells by FixedUpdate. Update places at
    /// this point, and the level 11 and neighbour tests read it even in steps where this step's ray
    /// missed.
    /// </summary>
    public RaycastHit hit;
    public Ray ray;
    /// <summary>
    /// Scratch value for exchanging scalex and scalez.
    /// </summary>
    private int tmp;
    /// <summary>
    /// Rotation step 0 to 3, advanced by Tab. Steps 1 and 3 are quarter turns that make FixedUpdate
    /// exchange the footprint's x and z extents.
    /// </summary>
    public static int swap = 0;
    /// <summary>
    /// 1 while the footprint is placeable. FixedUpdate recomputes it each step, and Update needs 1
    /// before it acts on a click.
    /// </summary>
    private int clear = 1;
    /// <summary>
    /// Held as object, so the test in Update goes through object.Equals and is true only when it
    /// holds a boxed int 1.
    /// </summary>
    public static object specialClear = null;
    /// <summary>
    /// Truncated coordinates taken from the hit where the last lander was placed.
    /// </summary>
    public static int newLanderX=0;
    public static int newLanderY=0;
    public LayerMask groundLayer;
    public LayerMask rockLayer;

    /// <summary>
    /// Footprint half sizes in cells, so a spot spans 2*scalex by 2*scalez cells. FixedUpdate sets
    /// them per blueprint and exchanges them on quarter turns. They are public static and shared by
    /// every instance. checkTerrain indexes a 10 by 10 mask from 5 - scalex to 4 + scalex, so
    /// values up to 5 stay inside it.
    /// </summary>
    public static int scalex =1;
    public static float scaley = .1f;
    public static int scalez = 1;

    /// <summary>
    /// Direction marker. FixedUpdate raises it to a height of 0.25 to show it, or drops it to -100
    /// to put it out of view, depending on the blueprint.
    /// </summary>
    public GameObject arrow;
    /// <summary>
    /// Result of checkTerrain: 0 when no blocked mask cell fails the footprint, 1 otherwise. Update
    /// only places on 0.
    /// </summary>
    private int terrainClear;


    /// <summary>
    /// Found by name in Awake. It follows the snapped cursor during placement and is parked at
    /// (-500, 0, -100) otherwise.
    /// </summary>
    public GameObject groundCollider;
	/// <summary>
	/// Red marker planes, one per cell of a 10 by 10 window around the cursor, indexed [x, z] and
	/// filled in Start.
	/// </summary>
	public GameObject[,] groundColArrPl;
	/// <summary>
	/// Terrain mask for the same window. A cell is 1 when it is walkable, on the map and free in
	/// levelArr, and 0 otherwise. Index 5 lines up with the snapped cursor cell.
	/// </summary>
	public int[,] groundColArr;
    
	/// <summary>
	/// Snapped cursor position at the last mask rebuild. While it is unchanged, FixedUpdate skips
	/// the rebuild.
	/// </summary>
	public float lMousePosX;
    public float lMousePosZ;
    /// <summary>
    /// Set by TooMuch: 1 when the selected blueprint would push weighted need above the resident
    /// population.
    /// </summary>
    public static int isTooMuch = 0;

    // Use this for initialization
    public virtual void Awake()
    {
        // With v1 = 0.2, v2 = 0.7 and v3 = 4.2, FixedUpdate samples at offsets -4.7, -4.5 and -4.3
        // from hit.x + x. These surround the marker centre at -4.5, so every sample falls inside
        // the cell being judged.
        groundCollider = GameObject.Find("groundColliderParent");
        v1 = 0.2F;
        v2 = 0.7F;
        v3 = 4.2F;        
        v4= 5;

        // Starting at zero means the first mask rebuild happens as soon as the snapped cursor is
        // anywhere other than (0, 0).
        lMousePosX = 0;
        lMousePosZ = 0;
    }

    /// <summary>
    /// Computes whether adding blueprint th would push the weighted need above the resident
    /// population, and stores the answer in isTooMuch. Update calls it every frame while a
    /// blueprint is selected, so the flag follows both the current selection and the latest totals.
    /// </summary>
    public virtual void TooMuch(int th)
    {
        // weightedNeed and resPop are read from UnitManager and parsed on every call, so no total
        // is cached between calls.
        var totalWeight = UnityBuiltins.parseFloat(UnitManager.weightedNeed);
        var lastTotal = totalWeight;
        // The two tables match except for code 45, which adds 0.2 when isIndependent is 0 and
        // 0.125 otherwise.
        if (UnitManager.isIndependent == 0)
        {
            if(th == 39){ totalWeight += 1; } // hydro
            if(th == 31){ totalWeight += 3; } // crypoFarm
            if(th == 32){ totalWeight += 3; } // grnhseFarm
            if(th == 44){ totalWeight += 3; } // waterPump
            if(th == 42){ totalWeight += 3; } // heater
            if(th == 35){ totalWeight += 4; } // o2
            if(th == 37){ totalWeight += 2; } // recycle
            if(th == 14){ totalWeight += (float)1/3; } // hall1
            if(th == 15){ totalWeight += 0.2f; } // hall2
            if(th == 16){ totalWeight += .2f; } // hall3
            if(th == 45){ totalWeight += .2f; }  // hall4
            if(th == 33){ totalWeight += .25f; }  // garage
        }
        // if its independent, need less power + air stuff
        else
        {
            if(th == 39){ totalWeight += 1; } // hydro
            if(th == 31){ totalWeight += 3; } // crypoFarm
            if(th == 32){ totalWeight += 3; } // grnhseFarm
            if(th == 44){ totalWeight += 3; } // waterPump
            if(th == 42){ totalWeight += 3; } // heater
            if(th == 35){ totalWeight += 4; } // o2
            if(th == 37){ totalWeight += 2; } // recycle
            if(th == 14){ totalWeight += (float)1/3; } // hall1
            if(th == 15){ totalWeight += 0.2f; } // hall2
            if(th == 16){ totalWeight += .2f; } // hall3
            if(th == 45){ totalWeight += .1250f; } // hall4
            if(th == 33){ totalWeight += .25f; }  // garage
        }
        // Example: weightedNeed 9, resPop 10, th 35 gives (9 + 4) / 10 = 1.3, which is over 1, so
        // the flag is set. If resPop parses to 0, float division gives infinity, so any code that
        // adds weight sets the flag.
        var needPercent = totalWeight / UnityBuiltins.parseFloat(UnitManager.resPop);
        // A code missing from the table leaves totalWeight equal to lastTotal. Such a code never
        // sets the flag, even when need is already above the population.
        if (needPercent > 1.0 && lastTotal != totalWeight)
        {
            isTooMuch = 1;
        }
        else
        {
            isTooMuch = 0;
        }
    }

    /// <summary>
    /// Static fields keep their values across scene loads, so the shared rotation, lander and
    /// specialClear state is reset here before the 10 by 10 window arrays are built.
    /// </summary>
    public virtual void Start()
    {
        newLanderX = 0;
        newLanderY = 0;
        specialClear = 0;
        swap = 0;
        clear = 1;
        groundColArrPl = new GameObject[10,10];
       groundColArr = new int[10, 10];

       // Every child "Plane n" must exist under this parent, with n = ix + 10 * iz; plane 23, for
       // example, is stored at [3, 2]. If a child is missing, Transform.Find returns null and
       // reading .gameObject throws.
       GameObject GroundColliderStaticParent = GameObject.Find("groundColliderParentStatic");
        for (int ix=0;ix<10;ix++){
            for (int iz=0;iz<10;iz++){
                groundColArrPl[ix,iz] = GroundColliderStaticParent.transform.Find("Plane " + (ix+10*iz)).gameObject;
                
        }}
    }

    /// <summary>
    /// Acts only while a blueprint is selected (placeObj &gt; 0). A click is judged by the clear,
    /// terrainClear and hit values the most recent physics step left behind.
    /// </summary>
    public virtual void Update()
    {
        if (UnitManager.placeObj > 0)
        {
            // Runs every frame so isTooMuch always matches the blueprint now selected.
            TooMuch(UnitManager.placeObj);
            
            // Each Tab press advances swap one step and turns the preview 90 degrees about y. Four
            // presses bring both back to the start.
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                if (swap == 0)
                {
                    swap = 1;
                    grid.gameObject.transform.Rotate(0, 90, 0);
                }
                else if (swap == 1)
                {
                    swap = 2;
                    grid.gameObject.transform.Rotate(0, 90, 0);
                }
                else if (swap == 2)
                {
                    swap = 3;
                    grid.gameObject.transform.Rotate(0, 90, 0);
                }
                else if (swap == 3)
                {
                    swap = 0;
                    grid.gameObject.transform.Rotate(0, 90, 0);
                }
            }
           
            // Every blueprint except the lander (10) needs the current unit type to be an
            // astronaut. Otherwise the GUI state is cleared and the placement is cancelled.
            if (UnitManager.uType != UnitManager.UnitType.Astronaut && UnitManager.placeObj != 10)
            {
                GUIHandlerMars.helperGUI = 0;
                GUIHandlerMars.submenu = 0;

                if (UnitManager.placeObj != 10)
                {
                    UnitManager.placeObj = 0;
                }

                GUIHandlerMars.cursor = 0;


                // Vector3 is a value type, so the point is copied out, its x changed and the whole
                // vector assigned back; that is the only way the stored point changes.
                Vector3 buttonPoint = UnitManager.currentButtonLoc.point;
                buttonPoint.x = 0;
                UnitManager.currentButtonLoc.point = buttonPoint;
                UnitManager.currentButton = 0;

                // SetGrid moves the grid to x = -33. Because of that, the click branch below,
                // which needs grid x > 0, cannot run in this same frame.
                SetGrid();

            }

            // A click acts only when the last FixedUpdate found the footprint clear, the terrain
            // mask passed and the preview is on the positive side of x = 0.
            if (Input.GetKeyDown(KeyCode.Mouse0) && clear == 1 && terrainClear == 0 && grid.transform.position.x > 0)
            {
                // Clicks inside two screen rectangles anchored to the bottom centre are ignored,
                // so pressing GUI there does not place anything. On a 1920 pixel wide screen this
                // first rectangle spans x from 1290 to 1317 and y from 96 to 123, with both ends
                // exclusive.
                if (Input.mousePosition.x > Screen.width / 2 + 330 && Input.mousePosition.x < Screen.width / 2 + 357 && Input.mousePosition.y > 96 && Input.mousePosition.y < 123)
                    return;
                // On that same 1920 pixel screen, this rectangle spans x from 1205 to 1305 and y
                // from 0 to 123.
                if (Input.mousePosition.x > Screen.width / 2 + 245 && Input.mousePosition.x < Screen.width / 2 + 345 && Input.mousePosition.y > 0 && Input.mousePosition.y < 123)
                    return;
                ((soundManager) Camera.main.GetComponent(typeof(soundManager))).playSound(1000);
                // Codes 1, 2 and 3 clone a template object found by name in the scene and put the
                // copy at the snapped point. The cryotank copy sits 1.2 units up; the others sit
                // on the ground.
                if (UnitManager.placeObj == 1)
                    Instantiate(GameObject.Find("greenhouse"), new Vector3(hit.point.x, 0, hit.point.z), Quaternion.identity);
                if (UnitManager.placeObj == 2)
                    Instantiate(GameObject.Find("cryotank"), new Vector3(hit.point.x, 1.2F, hit.point.z), Quaternion.identity);
                if (UnitManager.placeObj == 3)
                    Instantiate(GameObject.Find("rocketParent"), new Vector3(hit.point.x, 0, hit.point.z), Quaternion.identity);
                // For blueprints an astronaut builds, the current unit's AstronautMove receives
                // the code as its task, plus the snapped point at y = 0 through both
                // SetTargetPositionNext and SetB. The same three calls repeat for each such code
                // below.
                if (UnitManager.placeObj == 12)
                {
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(12);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                    // object.Equals compares the boxed values, so this is true only while
                    // specialClear holds an int 1.
                    if (Equals(specialClear, 1))
                    {
                        UnitManager.placeObj = 1012;
                        specialClear = 0;
                    }
                }
                if (UnitManager.placeObj == 15)
                {
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(15);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                if (UnitManager.placeObj == 16)
                {
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(16);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                if (UnitManager.placeObj == 13)
                {
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(13);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                if (UnitManager.placeObj == 8)
                {
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(8);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                if (UnitManager.placeObj == 14)
                {
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(14);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                // Lander: a new unit is created at the snapped point and registered in
                // levelGen.levelUnits.
                if (UnitManager.placeObj == 10)
                {
                    // Both values are truncated toward zero from the hit's x and y.
                    newLanderX = (int) hit.point.x;
                    newLanderY = (int) hit.point.y;
                    // numRovers is raised before it is used. With 3 rovers, the lander goes into
                    // levelUnits[4] and gets ID 4 on both its lander child and its root
                    // genericUnit, so levelUnits needs room at that index.
                    UnitManager.numRovers += 1;
                    tmpObj = Instantiate(GameObject.Find("landerParent"),
                        new Vector3(hit.point.x, 0, hit.point.z), Quaternion.identity);
                    levelGen.levelUnits[UnitManager.numRovers] = tmpObj;
                    // Eight counts read from PlayerPrefs, each keyed by a name plus the level
                    // string. Slot 1 is always 0, and a key that was never saved reads as 0.
                    var information = new int[]{
                        PlayerPrefs.GetInt((("Launch_SmallRover") + UnitManager.LevStr)),
                        0,
                        PlayerPrefs.GetInt((("Launch_Astronaut") + UnitManager.LevStr)),
                       PlayerPrefs.GetInt((("Launch_Supplies") + UnitManager.LevStr)),
                      PlayerPrefs.GetInt((("Launch_MethaneExtractor") + UnitManager.LevStr)), 
                      PlayerPrefs.GetInt((("Launch_MinExt") + UnitManager.LevStr)), 
                      PlayerPrefs.GetInt((("Launch_Dozer") + UnitManager.LevStr)),
                      PlayerPrefs.GetInt((("Launch_Forklift") + UnitManager.LevStr))
                      };
                    ((bld_lander) tmpObj.transform.Find("lander").GetComponent(typeof(bld_lander))).SetInv(information);
                    ((bld_lander) tmpObj.transform.Find("lander").GetComponent(typeof(bld_lander))).SetID(UnitManager.numRovers);
                    ((bld_lander) tmpObj.transform.Find("lander").GetComponent(typeof(bld_lander))).SetFuel(14);
                    ((genericUnit) tmpObj.GetComponent(typeof(genericUnit))).SetID(UnitManager.numRovers);
                    
                }

                // Besides setting the task, code 17 also closes the helper GUI.
                if(UnitManager.placeObj == 17){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(17);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                    GUIHandlerMars.helperGUI = 0;
                }

                if(UnitManager.placeObj == 22){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(22);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                if(UnitManager.placeObj == 24){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(24);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                
                
                if(UnitManager.placeObj == 25){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(25);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }

                if(UnitManager.placeObj == 29){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(29);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }

                if(UnitManager.placeObj == 30){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(30);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }

                if(UnitManager.placeObj == 31){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(31);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }

                if(UnitManager.placeObj == 32){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(32);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }

                if(UnitManager.placeObj == 33){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(33);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }

                if(UnitManager.placeObj == 34){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(34);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }

                if(UnitManager.placeObj == 35){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(35);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                
                
                if(UnitManager.placeObj == 37){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(37);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                
                if(UnitManager.placeObj == 38){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(38);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                
                if(UnitManager.placeObj == 39){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(39);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                
                if(UnitManager.placeObj == 45){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(45);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                
                if(UnitManager.placeObj == 42){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(42);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                
                if(UnitManager.placeObj == 43){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(43);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }
                
                if(UnitManager.placeObj == 44){
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTask(44);
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetTargetPositionNext(new Vector3(hit.point.x, 0, hit.point.z));
                    ((AstronautMove) levelGen.levelUnits[UnitManager.CurrentUnit].GetComponent(typeof(AstronautMove))).SetB(new Vector3(hit.point.x, 0, hit.point.z));
                }


                // Writes 10 into levelArr over the footprint, but only for a lander, using the
                // half sizes FixedUpdate left (already exchanged on quarter turns). With hit.x 50
                // and scalex 4, i runs 46 to 53. The strict bounds skip index 0 and anything at
                // 100 or beyond.
                for (var i = hit.point.x - scalex; i < hit.point.x + scalex; i++)
                {
                    for (var j = hit.point.z - scalez; j < hit.point.z + scalez; j++)
                        if (i > 0 && i < 100 && j > 0 && j < 100 && UnitManager.placeObj == 10)
                            levelGen.levelArr[(int)i][(int)j] = 10;
                }

                // This reset runs after any accepted click and ends the placement, whatever was
                // built.
                UnitManager.placeObj = 0;
                grid.transform.localScale = new Vector3(1, 1, .1F);
                grid.transform.position = new Vector3(-33, 1, 1);
                groundCollider.transform.position = new Vector3(-500, 0, -100);
                GUIHandlerMars.cursor = 0;


                // Clears bit 17 of this camera's culling mask, so objects on layer 17 stop being
                // drawn.
                GetComponent<Camera>().cullingMask &= ~(1 << 17);


                // All 100 markers drop to y = -200, out of view, until the next mask rebuild.
                for (var i2 = 0; i2 < 10; i2++)
                    for (var j2 = 0; j2 < 10; j2++)
                    {
                        groundColArrPl[i2, j2].transform.position = new Vector3(50, -200, 50);
                    }
            }
        }
    }

    /// <summary>
    /// Re-judges the footprint each physics step while a blueprint is selected. It sets the half
    /// sizes, snaps the cursor and rebuilds the terrain mask if the cursor moved. It then narrows
    /// clear with occupancy and neighbour tests, and sets terrainClear last.
    /// </summary>
    public virtual void FixedUpdate()
    {
        //Check to see if any of the special blueprints are selected
        if (UnitManager.placeObj > 0)
        {
            // Half sizes and arrow height per blueprint. A code missing from this chain keeps
            // whatever half sizes the previous step left, which may already be exchanged.
            if (UnitManager.placeObj == 1)
            {
                // Code 1 covers 4 by 6 cells before rotation.
                scalex = 2;
                scalez = 3;
                arrow.transform.position = new Vector3(arrow.transform.position.x, 0.25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 2)
            {
                scalex = 2;
                scalez = 2;
                arrow.transform.position = new Vector3(arrow.transform.position.x, -100, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 3)
            {
                // The largest footprint, 8 by 8 cells, is shared by codes 3, 10, 17, 35 and 42.
                scalex = 4;
                scalez = 4;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 12)
            {
                scalex = 1;
                scalez = 1;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 15)
            {
                scalex = 1;
                scalez = 1;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 16)
            {
                scalex = 1;
                scalez = 1;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 13)
            {
                scalex = 2;
                scalez = 2;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 8)
            {
                scalex = 1;
                scalez = 1;
                arrow.transform.position = new Vector3(arrow.transform.position.x, -100, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 10)
            {
                scalex = 4;
                scalez = 4;
                arrow.transform.position = new Vector3(arrow.transform.position.x, -100, arrow.transform.position.z);

            }
            else if (UnitManager.placeObj == 14)
            {
                // Codes 14 and 33 are 4 by 2 cells before rotation. Along with code 1, they are
                // the only footprints that are not square.
                scalex = 2;
                scalez = 1;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 17)
            {
                scalex = 4;
                scalez = 4;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 22)
            {
                scalex = 2;
                scalez = 2;
                arrow.transform.position = new Vector3(arrow.transform.position.x, -100, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 24)
            {
                scalex = 1;
                scalez = 1;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 25)
            {
                scalex = 2;
                scalez = 2;
                arrow.transform.position = new Vector3(arrow.transform.position.x, -100, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 29)
            {
                scalex = 1;
                scalez = 1;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 30)
            {
                scalex = 1;
                scalez = 1;
                arrow.transform.position = new Vector3(arrow.transform.position.x, -100, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 31)
            {
                scalex = 2;
                scalez = 2;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 32)
            {
                scalex = 2;
                scalez = 2;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 33)
            {
                scalex = 2;
                scalez = 1;
                arrow.transform.position = new Vector3(arrow.transform.position.x, -100, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 34)
            {
                scalex = 2;
                scalez = 2;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 35)
            {
                scalex = 4;
                scalez = 4;
                arrow.transform.position = new Vector3(arrow.transform.position.x, -100, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 37)
            {
                scalex = 1;
                scalez = 1;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 38)
            {
                scalex = 1;
                scalez = 1;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 39)
            {
                scalex = 2;
                scalez = 2;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 45)
            {
                scalex = 1;
                scalez = 1;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 42)
            {
                scalex = 4;
                scalez = 4;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 43)
            {
                scalex = 2;
                scalez = 2;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }
            else if (UnitManager.placeObj == 44)
            {
                scalex = 2;
                scalez = 2;
                arrow.transform.position = new Vector3(arrow.transform.position.x, .25F, arrow.transform.position.z);
            }


            // 256 is bit 8, so the ray only hits colliders on layer 8, and it has no distance
            // limit.
            int layerMask = 256;

            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, System.Single.PositiveInfinity, layerMask))
            {
                // Snaps to whole cells, then shifts back by the half size halved with integer
                // division. Example: x 37.6 rounds to 38. That gives 37 with scalex 2, stays 38
                // with scalex 1 (1 / 2 is 0), and gives 36 with scalex 4. The half sizes used here
                // are not yet exchanged for rotation.
                hit.point = (new Vector3((int)Mathf.Round(hit.point.x) - (scalex / 2), hit.point.y, hit.point.z));
                hit.point = (new Vector3(hit.point.x, hit.point.y, (int)Mathf.Round(hit.point.z) - (scalez / 2)));
                // The grid is scaled to 2*scalex by 2*scalez. Its own Tab rotation then turns that
                // shape to match a quarter turn.
                grid.transform.localScale = new Vector3(scalex * 2, 1, scalez * 2);
                grid.transform.position = hit.point;
                grid.transform.position = new Vector3(grid.transform.position.x, 0.2F, grid.transform.position.z);

                // The mask and markers are rebuilt only when the snapped cursor moves. Each
                // rebuild makes 900 pathfinding queries: 100 cells with 9 samples each.
                if (lMousePosX != hit.point.x || lMousePosZ != hit.point.z)
                {
                    lMousePosX = hit.point.x;
                    lMousePosZ = hit.point.z;

                    // Window cell [x, z] stands for map cell (hit.x + x - 5, hit.z + z - 5). For
                    // example, with hit.x 20, x = 0 is map column 15, and its marker is centred at
                    // 15.5.
                    for (var x = 0; x < 10; x++)
                    {
                        for (var z = 0; z < 10; z++)
                        {
                            bool isOk = true;
                            groundColArr[x, z] = 1;
                            // Takes 3 by 3 samples per cell from the A* graph via
                            // AstarPath.active.GetNearest. If any sample's nearest node is
                            // unwalkable, the cell is marked 0.
                            for(var a=1;a<4;a++)
                            {
                                for(var b=1;b<4;b++)
                                {
                                    var posCen = AstarPath.active.GetNearest(new Vector3(hit.point.x + x - v3 + (v1 * a - v2), 0, hit.point.z + z - v3 + (v1 * b - v2))).node;

                                    if (!posCen.walkable)
                                    {
                                        isOk = false;
                                        groundColArr[x, z] = 0;
                                    }

                                    // This map test does not depend on a or b, so it gives the
                                    // same result for all nine samples. A cell outside 0 to 99, or
                                    // one with a nonzero levelArr code, is marked 0.
                                    if (hit.point.x + x - 5 < 0 || hit.point.x + x - 5 > 99 || hit.point.z + z - 5 < 0 || hit.point.z + z - 5 > 99)
                                    {
                                        isOk = false;
                                        groundColArr[x, z] = 0;
                                    }
                                    else if (levelGen.levelArr[(int)(hit.point.x + x - 5)][(int)(hit.point.z + z - 5)] != 0)
                                    {
                                        isOk = false;
                                        groundColArr[x, z] = 0;
                                    }
                                }
                            }


                            // A blocked cell shows its red marker at height 0.2 over the cell
                            // centre. A passing cell's marker drops to -200.
                            if (!isOk)
                                groundColArrPl[x, z].transform.position = new Vector3(hit.point.x + x - 4.50F, .2F, hit.point.z + z - 4.50F);
                            else
                                groundColArrPl[x, z].transform.position = new Vector3(hit.point.x + x - 4.50F, -200, hit.point.z + z - 4.50F);
                        }
                    }
                }

                // Runs every step the ray hits, whether or not the mask was rebuilt.
                groundCollider.transform.position = new Vector3(hit.point.x, 0, hit.point.z);


                //swap is set via the tab key
                if (swap == 1 || swap == 3)
                {
                    // On a quarter turn the x and z extents trade places. The tests below,
                    // checkTerrain and Update's lander marking all use the exchanged values; the
                    // snapping above did not.
                    tmp = scalex;
                    scalex = scalez;
                    scalez = tmp;
                }

                // Occupancy test: if any footprint cell is outside 1 to 99 or holds a levelArr
                // code above 0, the spot is not clear. Example: hit (30, 40) with scalex 2 and
                // scalez 1 covers x 28 to 31 and z 39 to 40. Here index 0 counts as off the map.
                clear = 1;

                for (var i = UnityBuiltins.parseInt(hit.point.x - scalex); i < UnityBuiltins.parseInt(hit.point.x + scalex); i++)
                    for (var j = UnityBuiltins.parseInt(hit.point.z - scalez); j < UnityBuiltins.parseInt(hit.point.z + scalez); j++)
                        if (i > 0 && i < 100 && j > 0 && j < 100)
                        {
                            if (levelGen.levelArr[i][j] > 0)
                            {
                                clear = 0;
                            }
                        }
                        else
                            clear = 0;

                // For code 37 the verdict is replaced. A cell may be free (0) or already coded 22;
                // any other code blocks, as does a cell off the map, where Cell returns -1.
                if (UnitManager.placeObj == 37)
                {
                    clear = 1;
                    for (var i = hit.point.x - scalex; i < hit.point.x + scalex; i++)
                        for (var j = hit.point.z - scalez; j < hit.point.z + scalez; j++)
                            if (Cell((int) i, (int) j) != 0 &&
                                Cell((int) i, (int) j) != 22)
                                clear = 0;
                }

                // Material.color is the _Color property. After SetColor, the colour read back is
                // already the new one, and only its alpha is changed to 0.8.
                if (clear == 0)
                {
                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                    Color squareColor = square.GetComponent<Renderer>().material.color;
                    squareColor.a = .8F;
                    square.GetComponent<Renderer>().material.color = squareColor;
                }


                else
                {
                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
                    Color squareColor = square.GetComponent<Renderer>().material.color;
                    squareColor.a = .8F;
                    square.GetComponent<Renderer>().material.color = squareColor;
                }
            }

            // On level 11 the lander spot is fixed: only the snapped point (64, 49) turns green.
            // With the lander's half size 4, snapping gives that point when the cursor rounds to
            // (66, 51). The green branch leaves clear as the earlier tests set it.
            if (UnitManager.placeObj == 10 && UnitManager.Lev == 11)
            {
                if (hit.point.x != 64 || hit.point.z != 49)
                {
                    clear = 0;
                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                    Color squareColor = square.GetComponent<Renderer>().material.color;
                    squareColor.a = .8F;
                    square.GetComponent<Renderer>().material.color = squareColor;
                }
                else
                {
                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
                    Color squareColor = square.GetComponent<Renderer>().material.color;
                    squareColor.a = .8F;
                    square.GetComponent<Renderer>().material.color = squareColor;
                }
            }
            // The neighbour tests below can only turn the preview red and set clear to 0; they
            // never restore green. Each one receives swap as its rotation.
            if (UnitManager.placeObj == 12)
            {
                specialClear = 0;
            }
            else if(UnitManager.placeObj == 17)
            {
                // An 8 by 8 blueprint needs two cells on one side holding code 15, 16, 41 or 45.
                // Any one of the four codes is enough.
                int byHall = checkSpace4x4((int)hit.point.x, (int)hit.point.z, 15, swap);
                int byJunction = checkSpace4x4((int)hit.point.x, (int)hit.point.z, 16, swap);
                int byOldJunction = checkSpace4x4((int)hit.point.x, (int)hit.point.z, 41, swap);
                int byAirlock = checkSpace4x4((int)hit.point.x, (int)hit.point.z, 45, swap);

                if ((byHall == 0 && byJunction == 0 && byOldJunction == 0 && byAirlock == 0))
                {
                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                    Color squareColor = square.GetComponent<Renderer>().material.color;
                    squareColor.a = .8F;
                    square.GetComponent<Renderer>().material.color = squareColor;
                    clear = 0;
                }
            }
            else if (UnitManager.placeObj == 29)
            {
                // Code 29 needs code 12 cells beside its footprint; code 24, below, needs code 15
                // cells.
                int check = checkSpace((int)hit.point.x, (int)hit.point.z, 12, swap);
                if(check == 0)
                {
                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                    Color squareColor = square.GetComponent<Renderer>().material.color;
                    squareColor.a = .8F;
                    square.GetComponent<Renderer>().material.color = squareColor;
                    clear = 0;
                }
            }

            else if (UnitManager.placeObj == 24)
            {
                int check = checkSpace((int)hit.point.x, (int)hit.point.z, 15, swap);
                if(check == 0)
                {
                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                    Color squareColor = square.GetComponent<Renderer>().material.color;
                    squareColor.a = .8F;
                    square.GetComponent<Renderer>().material.color = squareColor;
                    clear = 0;
                }
            }
            else if (UnitManager.placeObj == 14)
            {
                int byHall = checkSpace1x2((int)hit.point.x, (int)hit.point.z, 15, swap);
                int byJunction = checkSpace1x2((int)hit.point.x, (int)hit.point.z, 16, swap);
                int byOldJunction = checkSpace1x2((int)hit.point.x, (int)hit.point.z, 41, swap);
                int byAirlock = checkSpace1x2((int)hit.point.x, (int)hit.point.z, 45, swap);

                if ((byHall == 0 && byJunction == 0 && byOldJunction == 0 && byAirlock == 0))
                {
                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                    Color squareColor = square.GetComponent<Renderer>().material.color;
                    squareColor.a = .8F;
                    square.GetComponent<Renderer>().material.color = squareColor;
                    clear = 0;
                }
            }
            else if (UnitManager.placeObj == 15 || UnitManager.placeObj == 16 || UnitManager.placeObj == 45)
            {
                // Codes 15, 16 and 45 are only tested once numHall is above 0, so the first one
                // can go on any clear spot.
                if (UnitManager.numHall > 0)
                {
                    int byHall = checkSpace((int)hit.point.x, (int)hit.point.z, 15, swap);
                    int byJunction = checkSpace((int)hit.point.x, (int)hit.point.z, 16, swap);
                    int byOldJunction = checkSpace((int)hit.point.x, (int)hit.point.z, 41, swap);
                    int byAirlock = checkSpace((int)hit.point.x, (int)hit.point.z, 45, swap);
                    
                    if ((byHall == 0 && byJunction == 0 && byOldJunction == 0 && byAirlock == 0))
                    {
                        square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                        Color squareColor = square.GetComponent<Renderer>().material.color;
                        squareColor.a = .8F;
                        square.GetComponent<Renderer>().material.color = squareColor;
                        clear = 0;
                    }
                }
            }
            else if (UnitManager.placeObj == 2 || UnitManager.placeObj == 13 || UnitManager.placeObj == 31 || UnitManager.placeObj == 32 || UnitManager.placeObj == 43 || UnitManager.placeObj == 44)
            {
                // These six blueprints all have a 4 by 4 footprint and share the same neighbour
                // test.
                int byHall = checkSpace2x2((int)hit.point.x, (int)hit.point.z, 15, swap);
                int byJunction = checkSpace2x2((int)hit.point.x, (int)hit.point.z, 16, swap);
                int byOldJunction = checkSpace2x2((int)hit.point.x, (int)hit.point.z, 41, swap);
                int byAirlock = checkSpace2x2((int)hit.point.x, (int)hit.point.z, 45, swap);

                if ((byHall == 0 && byJunction == 0 && byOldJunction == 0 && byAirlock == 0))
                {
                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                    Color squareColor = square.GetComponent<Renderer>().material.color;
                    squareColor.a = .8F;
                    square.GetComponent<Renderer>().material.color = squareColor;
                    clear = 0;
                }
            }
            else if (UnitManager.placeObj == 37)
            {
                // Code 37 uses checkSpaceRecycle with code 22 and needs no rotation probe.
                int check = checkSpaceRecycle((int)hit.point.x, (int)hit.point.z, 22, swap);
                if (check == 0)
                {
                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                    Color squareColor = square.GetComponent<Renderer>().material.color;
                    squareColor.a = .8F;
                    square.GetComponent<Renderer>().material.color = squareColor;
                    clear = 0;
                }
            }
            // Runs last, so its red tint at alpha 0.4 overrides the earlier colour whenever the
            // terrain mask blocks the footprint.
            terrainClear = checkTerrain();


        }
    }

    // The code of a cell of levelArr; off the map, -1: neither free ground (0) nor any building.
    int Cell(int x, int z)
    {
        return x < 0 || x > 99 || z < 0 || z > 99 ? -1 : levelGen.levelArr[x][z];
    }

    /// <summary>
    /// For a 2 by 2 footprint at snapped corner (pX, pZ), covering pX-1 to pX and pZ-1 to pZ.
    /// Returns 1 when both cells just past the side chosen by rotation pS hold code pT and
    /// CheckRotation accepts what sits there. Example: pX 20, pZ 30, pS 0 needs (21, 30) and (21,
    /// 29) to hold pT, then probes (21.25, 29.5). A pS outside 0 to 3 returns 0.
    /// </summary>
    public virtual int checkSpace(int pX, int pZ, int pT, int pS)
    {
        int ret = 0;
        float checkTileX = 0;
        float checkTileZ = 0;

        if (pS == 0)
        {
            checkTileX = (pX + 1.25f);
            checkTileZ = (pZ - 0.5f);
            if (Cell(pX + 1, pZ) == pT && Cell(pX + 1, pZ - 1) == pT)
                ret = 1;

        }
        else if (pS == 1)
        {
            checkTileX = (pX - 0.5f);
            checkTileZ = (pZ - 2);
            if (Cell(pX, pZ - 2) == pT && Cell(pX - 1, pZ - 2) == pT)
                ret = 1;


        }
        else if (pS == 2)
        {
            checkTileX = (pX - 2);
            checkTileZ = (pZ - 0.5f);
            if (Cell(pX - 2, pZ) == pT && Cell(pX - 2, pZ - 1) == pT)
                ret = 1;


        }
        else if (pS == 3)
        {
            checkTileX = (pX);
            checkTileZ = (pZ + 1.5f);
            if (Cell(pX, pZ + 1) == pT && Cell(pX - 1, pZ + 1) == pT)
                ret = 1;


        }

        if (ret == 1)
        {
            // Only reached after the cell test passed, so a failed cell test never runs the
            // physics query.
            ret = CheckRotation(checkTileX, checkTileZ, pT);
        }

        return ret;

    }

    /// <summary>
    /// Tests a 4 by 4 footprint that must sit beside a straight run of four pT cells, with two free
    /// cells next to that run. Returns 1 or 0 with no rotation probe.
    /// </summary>
    public virtual int checkSpaceRecycle(int pX, int pZ, int pT, int pS)
    {
        int ret = 0;
        if (pS == 0)
        {
            // pS 0 needs (pX-1, pZ) and (pX-1, pZ-1) free, and code pT in column pX from pZ-2 to
            // pZ+1.
            if (Cell(pX - 1, pZ) == 0 && Cell(pX - 1, pZ - 1) == 0 && Cell(pX, pZ) == pT && Cell(pX, pZ - 1) == pT && Cell(pX, pZ + 1) == pT && Cell(pX, pZ - 2) == pT)
                ret = 1;

        }
        else if (pS == 1)
        {
            // pS 1 needs (pX, pZ) and (pX-1, pZ) free, and code pT in row pZ-1 from pX-2 to pX+1.
            if (Cell(pX, pZ) == 0 && Cell(pX - 1, pZ) == 0 && Cell(pX, pZ - 1) == pT && Cell(pX - 1, pZ - 1) == pT && Cell(pX + 1, pZ - 1) == pT && Cell(pX - 2, pZ - 1) == pT)
                ret = 1;


        }
        else if (pS == 2)
        {
            // pS 2 needs (pX, pZ) and (pX, pZ-1) free, and code pT in column pX-1 from pZ-2 to
            // pZ+1.
            if (Cell(pX, pZ) == 0 && Cell(pX, pZ - 1) == 0 && Cell(pX - 1, pZ) == pT && Cell(pX - 1, pZ - 1) == pT && Cell(pX - 1, pZ + 1) == pT && Cell(pX - 1, pZ - 2) == pT)
                ret = 1;


        }
        else if (pS == 3)
        {
            // pS 3 needs (pX, pZ-1) and (pX-1, pZ-1) free, and code pT in row pZ from pX-2 to
            // pX+1.
            if (Cell(pX, pZ - 1) == 0 && Cell(pX - 1, pZ - 1) == 0 && Cell(pX, pZ) == pT && Cell(pX - 1, pZ) == pT && Cell(pX - 2, pZ) == pT && Cell(pX + 1, pZ) == pT)
                ret = 1;


        }

        return ret;

    }

    /// <summary>
    /// Same scheme as checkSpace for half size 2. The footprint spans pX-2 to pX+1, so the
    /// neighbour column is pX+2 on the +x side and pX-3 on the -x side; pZ+2 and pZ-3 likewise. The
    /// pair tested is pZ and pZ-1, or pX and pX-1: the middle of that side.
    /// </summary>
    public virtual int checkSpace2x2(int pX, int pZ, int pT, int pS)
    {
        int ret = 0;
        float checkTileX = 0;
        float checkTileZ = 0;

        if (pS == 0)
        {
            checkTileX = (pX + 2);
            checkTileZ = (pZ - 0.5f);
            if (Cell(pX + 2, pZ) == pT &&
                Cell(pX + 2, pZ - 1) == pT)
                ret = 1;
        }
        else if (pS == 1)
        {
            checkTileX = (pX - 0.5f);
            checkTileZ = (pZ - 3);
            if (Cell(pX, pZ - 3) == pT && Cell(pX - 1, pZ - 3) == pT)
                ret = 1;
        }
        else if (pS == 2)
        {
            checkTileX = (pX - 3);
            checkTileZ = (pZ - 0.5f);
            if (Cell(pX - 3, pZ) == pT &&
                Cell(pX - 3, pZ - 1) == pT)
                ret = 1;
        }
        else if (pS == 3)
        {
            checkTileX = (pX - 0.5f);
            checkTileZ = (pZ + 2);
            if (Cell(pX, pZ + 2) == pT &&
                Cell(pX - 1, pZ + 2) == pT)
                ret = 1;
        }
        if (ret == 1)
        {
            ret = CheckRotation(checkTileX, checkTileZ, pT);
        }
        return ret;
    }

    /// <summary>
    /// Same scheme for half size 4. The footprint spans pX-4 to pX+3, so the neighbours are at pX+4
    /// and pX-5, and at pZ+4 and pZ-5. The middle pair of the 8 cell side is tested.
    /// </summary>
    public virtual int checkSpace4x4(int pX, int pZ, int pT, int pS)
    {
        int ret = 0;
        float checkTileX = 0;
        float checkTileZ = 0;

        if (pS == 0)
        {
            checkTileX = (pX + 4);
            checkTileZ = (pZ - 0.5f);
            if (Cell(pX + 4, pZ) == pT &&
                Cell(pX + 4, pZ - 1) == pT)
                ret = 1;
        }
        else if (pS == 1)
        {
            checkTileX = (pX - 0.5f);
            checkTileZ = (pZ - 5);
            if (Cell(pX, pZ - 5) == pT && Cell(pX - 1, pZ - 5) == pT)
                ret = 1;
        }
        else if (pS == 2)
        {
            checkTileX = (pX - 5);
            checkTileZ = (pZ - 0.5f);
            if (Cell(pX - 5, pZ) == pT &&
                Cell(pX - 5, pZ - 1) == pT)
                ret = 1;
        }
        else if (pS == 3)
        {
            checkTileX = (pX - 0.5f);
            checkTileZ = (pZ + 4);
            if (Cell(pX, pZ + 4) == pT &&
                Cell(pX - 1, pZ + 4) == pT)
                ret = 1;
        }
        if (ret == 1)
        {
            ret = CheckRotation(checkTileX, checkTileZ, pT);
        }
        return ret;
    }

    /// <summary>
    /// Tests the same cells and probe points as checkSpace2x2. Code 14 has half sizes 2 and 1,
    /// which are exchanged on quarter turns, so in every rotation the tested pair lies along one of
    /// the footprint's 2 cell ends.
    /// </summary>
    public virtual int checkSpace1x2(int pX, int pZ, int pT, int pS)
    {
        int ret = 0;
        float checkTileX = 0;
        float checkTileZ = 0;

        if (pS == 0)
        {
            checkTileX = (pX + 2);
            checkTileZ = (pZ - 0.5f);

            if (Cell(pX + 2, pZ) == pT && Cell(pX + 2, pZ - 1) == pT)
                ret = 1;
        }
        else if (pS == 1)
        {
            checkTileX = (pX - 0.5f);
            checkTileZ = (pZ - 3);
            if (Cell(pX, pZ - 3) == pT && Cell(pX - 1, pZ - 3) == pT)
                ret = 1;
        }
        else if (pS == 2)
        {
            checkTileX = (pX - 3);
            checkTileZ = (pZ - 0.5f);
            if (Cell(pX - 3, pZ) == pT &&
                Cell(pX - 3, pZ - 1) == pT)
                ret = 1;
        }
        else if (pS == 3)
        {
            checkTileX = (pX - 0.5f);
            checkTileZ = (pZ + 2);
            if (Cell(pX, pZ + 2) == pT &&
                Cell(pX - 1, pZ + 2) == pT)
                ret = 1;
        }

        if (ret == 1)
        {
            ret = CheckRotation(checkTileX, checkTileZ, pT);
        }

        return ret;
    }

    /// <summary>
    /// Scans the footprint's part of the terrain mask, indices 5 - scalex to 4 + scalex (3 to 6 for
    /// half size 2). Returns 1 if a blocked cell fails the spot and tints the square red at alpha
    /// 0.4. Reads hit, scalex and scalez as FixedUpdate left them, already exchanged for quarter
    /// turns.
    /// </summary>
    public virtual int checkTerrain()
    {
        int ret = 0;
        for (int i = 5 - scalex; i < 5 + scalex; i++)
        {
            for (int j = 5 - scalez; j < 5 + scalez; j++)
            {
                if (groundColArr[i, j] == 0)
                {
                    // cellX and cellZ only decide whether a blocked cell counts as on the map. A
                    // blocked cell off the map always fails.
                    float cellX = hit.point.x - i + 5;
                    float cellZ = hit.point.z - j + 5;
                    int centerX = 5;
                    int centerZ = 5;

                    if (cellX > 0 && cellX < 100 && cellZ > 0 && cellZ < 100) //x and z are greater than 0 and less than 100
                    {
                        // For code 37 a blocked mask cell does not fail the spot by itself. Only
                        // the two window cells that checkSpaceRecycle needs free, picked by swap,
                        // must be 1, and a failure sets clear to 0 instead of the return value.
                        // With swap 0 these are [4, 5] and [4, 4], map cells (pX-1, pZ) and (pX-1,
                        // pZ-1).
                        if (UnitManager.placeObj == 37)
                        {
                            if (swap == 0)
                            {
                                if (groundColArr[centerX - 1, centerZ] != 1 || groundColArr[centerX - 1, centerZ - 1] != 1)
                                {
                                    clear = 0;
                                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                                    Color squareColor = square.GetComponent<Renderer>().material.color;
                                    squareColor.a = .4F;
                                    square.GetComponent<Renderer>().material.color = squareColor;
                                }
                            }
                            else if (swap == 1)
                            {
                                if (groundColArr[centerX, centerZ] != 1 || groundColArr[centerX - 1, centerZ] != 1)
                                {
                                    clear = 0;
                                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                                    Color squareColor = square.GetComponent<Renderer>().material.color;
                                    squareColor.a = .4F;
                                    square.GetComponent<Renderer>().material.color = squareColor;
                                }
                            }
                            else if (swap == 2)
                            {
                                if (groundColArr[centerX, centerZ] != 1 || groundColArr[centerX, centerZ - 1] != 1)
                                {
                                    clear = 0;
                                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                                    Color squareColor = square.GetComponent<Renderer>().material.color;
                                    squareColor.a = .4F;
                                    square.GetComponent<Renderer>().material.color = squareColor;
                                }
                            }
                            else if (swap == 3)
                            {
                                if (groundColArr[centerX, centerZ - 1] != 1 || groundColArr[centerX - 1, centerZ - 1] != 1)
                                {
                                    clear = 0;
                                    square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                                    Color squareColor = square.GetComponent<Renderer>().material.color;
                                    squareColor.a = .4F;
                                    square.GetComponent<Renderer>().material.color = squareColor;
                                }
                            }
                        }
                        else
                        {
                            // Any other blueprint fails as soon as one footprint cell is blocked
                            // on the map.
                            ret = 1;
                            square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                            Color squareColor = square.GetComponent<Renderer>().material.color;
                            squareColor.a = .4F;
                            square.GetComponent<Renderer>().material.color = squareColor;
                        }
                    }
                    else
                    {
                        ret = 1;
                        square.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                        Color squareColor = square.GetComponent<Renderer>().material.color;
                        squareColor.a = .4F;
                        square.GetComponent<Renderer>().material.color = squareColor;
                    }
                }
            }
        }
        // For code 37 the return value stays 0 even when the spot fails; that verdict travels
        // through clear.
        return ret;

    }

    /// <summary>
    /// Looks for colliders within 0.4 of (pX, 0.6, pY). When pT is 15 or 45, it returns 1 only if a
    /// unit of type 15 or 45 there faces the way the current swap needs; for any other pT it always
    /// returns 1. The root of each collider found must carry genericUnit, unless that root is named
    /// gridsize.
    /// </summary>
    public virtual int CheckRotation(float pX, float pY, int pT)
    {
        Collider[] hitColliders = Physics.OverlapSphere(new Vector3(pX, 0.6F, pY), 0.4F);

        int i = 0;
        int ret = 0;

        // Check if the Walls are rotated...
        while (i < hitColliders.Length)
        {
            if (hitColliders[i].transform.root.name != "gridsize")
            {
                if (((genericUnit)(hitColliders[i].transform.root.GetComponent(typeof(genericUnit)))).getType() == 15 || ((genericUnit)(hitColliders[i].transform.root.GetComponent(typeof(genericUnit)))).getType() == 45)
                {
                    // On a quarter turn, a neighbour at 0 or 180 degrees fits; otherwise one at 90
                    // or 270. Code 24 reverses this, and because each else binds to the inner if,
                    // every matching neighbour overwrites ret for code 24, so the last one checked
                    // decides. For other codes, a single fit is enough.
                    if (swap == 1 || swap == 3)
                    {
                        // eulerAngles.y lies in 0 to 360, and only values that parse to exactly 0,
                        // 90, 180 or 270 match.
                        if (UnityBuiltins.parseInt(hitColliders[i].transform.root.rotation.eulerAngles.y) == 0 || UnityBuiltins.parseInt(hitColliders[i].transform.root.rotation.eulerAngles.y) == 180)
                            ret = 1;
                        if (UnitManager.placeObj == 24)
                            if (UnityBuiltins.parseInt(hitColliders[i].transform.root.rotation.eulerAngles.y) == 90 || UnityBuiltins.parseInt(hitColliders[i].transform.root.rotation.eulerAngles.y) == 270)
                                ret = 1;
                            else
                                ret = 0;

                    }
                    else
                    {
                        if (UnityBuiltins.parseInt(hitColliders[i].transform.root.rotation.eulerAngles.y) == 90 || UnityBuiltins.parseInt(hitColliders[i].transform.root.rotation.eulerAngles.y) == 270)
                            ret = 1;
                        if (UnitManager.placeObj == 24)
                            if (UnityBuiltins.parseInt(hitColliders[i].transform.root.rotation.eulerAngles.y) == 0 || UnityBuiltins.parseInt(hitColliders[i].transform.root.rotation.eulerAngles.y) == 180)
                                ret = 1;
                            else
                                ret = 0;
                    }
                }
            }
            i++;
        }

        // The rotation result only counts when the wanted code is 15 or 45. For other codes, the
        // cell test in the caller decides alone.
        switch (pT)
        {
            case 15:
            case 45:
                break;
            default:
                ret = 1;
                break;
        }
        return ret;
    }

    /// <summary>
    /// Cancels placement and hides the preview. It puts the grid at (-33, 1, 1) with its idle
    /// scale, sets placeObj to 0, moves the ground collider to (-500, 0, -100), drops every marker
    /// to y = -200 and hides layer 17 from this camera. Unlike the reset after a click, it leaves
    /// GUIHandlerMars.cursor unchanged.
    /// </summary>
    public virtual void SetGrid()
    {

        grid.transform.localScale = new Vector3(1, 1, .1F);
        grid.transform.position = new Vector3(-33, 1, 1);
        UnitManager.placeObj = 0;
        groundCollider.transform.position = new Vector3(-500, 0, -100);
        for (var j = 0; j < 10; j++)
                    for (var k = 0; k < 10; k++)
                    {
                            groundColArrPl[j, k].transform.position = new Vector3(50, -200, 50);
                    }

        GetComponent<Camera>().cullingMask &= ~(1 << 17);
    }
}
