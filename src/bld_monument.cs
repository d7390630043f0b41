/*
 * Places a monument building that counts itself when placed and, while the colony is independent,
 * copies a random colonist at set intervals. Start registers the monument with UnitManager and
 * PatchManager and sets the first attempt 25 sols ahead; after that, Update sets each next attempt
 * 50 sols ahead. Each attempt clones a colonist template object on top of a randomly chosen
 * colonist standing inside the 10 to 90 area on x and z, copies its heading and save data, and
 * stores the clone in levelGen.levelUnits under a newly incremented numRovers ID.
 */
using System;

[Serializable]
public class bld_monument : UnityEngine.MonoBehaviour
{
    public int timer;
    public UnityEngine.GameObject tmpObj;
    public virtual void Start()
    {
        if (!(transform.position.x <= 0))
        {
            UnitManager.numMonument++;
            UnityEngine.GameObject.Find("PatchManager").GetComponent<PatchManager>().CheckMonument();
        }
        timer = UnitManager.sols + 25;
    }

    public virtual void Update()
    {
        if (UnitManager.isIndependent == 1)
        {
            if (UnitManager.sols > timer)
            {
                // The timer moves on before the position and colonist checks, so a failed attempt
                // still waits the full 50 sols.
                timer = UnitManager.sols + 50;
                if (!(transform.position.x <= 0))
                {
                    UnityEngine.GameObject[] Col = null;
                    Col = UnityEngine.GameObject.FindGameObjectsWithTag("Colonist");
                    // Integer Random.Range leaves out the upper bound, so i is a valid index
                    // whenever any colonist exists; with no colonists it is 0, and the length
                    // check below keeps it from being used.
                    int i = UnityScript.Lang.UnityBuiltins.parseInt(UnityEngine.Random.Range(0, Col.Length));
                    if (Col != null && Col.Length > 0)
                    {
                        // The colonist must be strictly inside 10 to 90 on both x and z; otherwise
                        // no copy is made this round.
                        if (!(Col[i].transform.position.x <= 10))
                        {
                            if (!(Col[i].transform.position.x >= 90))
                            {
                                if (!(Col[i].transform.position.z <= 10))
                                {
                                    if (!(Col[i].transform.position.z >= 90))
                                    {
                                        // The counter goes up first, so the new ID is unused and
                                        // also serves as the index into levelUnits.
                                        UnitManager.numRovers++;
                                        int rnd = UnityScript.Lang.UnityBuiltins.parseInt(UnityEngine.Random.Range(0, 10));
                                        // This reads as (rnd above 4 and the first template
                                        // present) or the second template missing; for example,
                                        // rnd 2 with both templates present picks the second
                                        // template, and rnd 7 picks the first.
                                        if (rnd > 4 && UnityEngine.GameObject.Find("colonistParent(Clone)") != null || UnityEngine.GameObject.Find("colonistParent2(Clone)") == null)
                                        {
                                            tmpObj = UnityEngine.Object.Instantiate(UnityEngine.GameObject.Find("colonistParent(Clone)"), new UnityEngine.Vector3(Col[i].transform.position.x, Col[i].transform.position.y, Col[i].transform.position.z), UnityEngine.Quaternion.identity);
                                            // Instantiate adds "(Clone)" to the name, so setting
                                            // the name back keeps the clone findable by the same
                                            // name lookups used above.
                                            tmpObj.name = "colonistParent(Clone)";
                                            float colonistY = Col[i].transform.eulerAngles.y;
                                            UnityEngine.Vector3 euler = tmpObj.transform.eulerAngles;
                                            euler.y = colonistY;
                                            tmpObj.transform.eulerAngles = euler;
                                            tmpObj.GetComponentInChildren<Colonist>().SetID(UnitManager.numRovers);
                                            // The clone takes on the source colonist's saved state
                                            // through that colonist's save string.
                                            tmpObj.GetComponentInChildren<Colonist>().SetSave(Col[i].GetComponentInChildren<Colonist>().GetSave());
                                            levelGen.levelUnits[UnitManager.numRovers] = tmpObj;
                                            tmpObj.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                                        }
                                        else
                                        {
                                            tmpObj = UnityEngine.Object.Instantiate(UnityEngine.GameObject.Find("colonistParent2(Clone)"), new UnityEngine.Vector3(Col[i].transform.position.x, Col[i].transform.position.y, Col[i].transform.position.z), UnityEngine.Quaternion.identity);
                                            tmpObj.name = "colonistParent2(Clone)";
                                            float colonistY = Col[i].transform.eulerAngles.y;
                                            UnityEngine.Vector3 euler = tmpObj.transform.eulerAngles;
                                            euler.y = colonistY;
                                            tmpObj.transform.eulerAngles = euler;
                                            tmpObj.GetComponentInChildren<Colonist>().SetID(UnitManager.numRovers);
                                            tmpObj.GetComponentInChildren<Colonist>().SetSave(Col[i].GetComponentInChildren<Colonist>().GetSave());
                                            levelGen.levelUnits[UnitManager.numRovers] = tmpObj;
                                            tmpObj.GetComponent<genericUnit>().SetID(UnitManager.numRovers);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public virtual void Main()
    { }
}
