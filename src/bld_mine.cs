/*
 * Runs a mining building that turns stored methane into ore once per sol, at a rate the player can
 * change. Start counts the mine, levels its tilt, and gives its hole and cover materials a tint
 * and texture that depend on the level. Update watches UnitManager.sols; when the sol has changed
 * and enough methane is stored, it adds mineRate ore and takes off the matching methane.
 * currentSol links the two methods by recording the last sol that was paid for. GetSave and
 * SetSave store only the rate.
 */
using System;

[Serializable]
public class bld_mine : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Ore made per sol, which also sets the methane cost: rate 1 costs 4, 2 costs 8, 3 costs 12,
    /// and any other rate costs 20. DecreaseRate does not lower it below 1, and IncreaseRate sets
    /// no upper limit.
    /// </summary>
    public int mineRate;
    public int currentSol;
    public UnityEngine.GameObject matHoleObj;
    public UnityEngine.GameObject matCoverObj;
    public UnityEngine.Material matCover;
    public UnityEngine.Material matHole;
    public UnityEngine.Texture2D tex1;
    public UnityEngine.Texture2D tex2;
    public UnityEngine.Texture2D tex3;
    public UnityEngine.Texture2D tex1c;
    public UnityEngine.Texture2D tex2c;
    public UnityEngine.Texture2D tex3c;
    public virtual void Awake()
    {
        currentSol = 1;
    }

    public virtual void Start()
    {
        currentSol = UnitManager.sols;
        // Only mines whose root is above zero on x add to the mine count; Update uses the same x
        // test on this object's own position before it produces anything.
        if (!(transform.root.position.x <= 0))
        {
            UnitManager.numMine++;
        }
        int angle = 0;
        UnityEngine.Quaternion rotation = transform.rotation;
        UnityEngine.Vector3 euler = rotation.eulerAngles;
        // Sets the x rotation to zero and keeps y and z, so the mine sits level whatever x
        // rotation it was spawned with.
        euler.x = angle;
        rotation.eulerAngles = euler;
        transform.rotation = rotation;
        // Renderer.material gives this renderer its own material instance, so the tints below
        // change only this mine.
        matHole = matHoleObj.GetComponent<UnityEngine.Renderer>().material;
        matCover = matCoverObj.GetComponent<UnityEngine.Renderer>().material;
        matHole.color = new UnityEngine.Color(0.6705f, 0.2823f, 0.2156f);
        matCover.color = new UnityEngine.Color(0.6705f, 0.2823f, 0.2156f);
        // The level picks the tint and texture pair: 1, 4, 7 and 99 use set 1; 2, 6 and 10 use set
        // 2; 3 and 5 use set 3; above 100 uses the custom colour with set 2. Any other level keeps
        // the default tint set above and the textures the materials already have.
        if (UnitManager.Lev == 1 || UnitManager.Lev == 4 || UnitManager.Lev == 7 || UnitManager.Lev == 99)
        {
            matHole.color = new UnityEngine.Color(0.58039f, 0.32549f, 0.21176f);
            matCover.color = new UnityEngine.Color(0.58039f, 0.32549f, 0.21176f);
            matHole.mainTexture = tex1;
            matCover.mainTexture = tex1c;
        }
        if (UnitManager.Lev == 2 || UnitManager.Lev == 6 || UnitManager.Lev == 10)
        {
            matHole.color = new UnityEngine.Color(0.7686f, 0.5137f, 0.23529f);
            matCover.color = new UnityEngine.Color(0.7686f, 0.5137f, 0.23529f);
            matHole.mainTexture = tex2;
            matCover.mainTexture = tex2c;
        }
        if (UnitManager.Lev == 5 || UnitManager.Lev == 3)
        {
            matHole.color = new UnityEngine.Color(0.3529f, 0.3843f, 0.4588f);
            matCover.color = new UnityEngine.Color(0.3529f, 0.3843f, 0.4588f);
            matHole.mainTexture = tex3;
            matCover.mainTexture = tex3c;
        }
        if (UnitManager.Lev > 100)
        {
            matHole.color = UnitManager.customColor;
            matCover.color = UnitManager.customColor;
            matHole.mainTexture = tex2;
            matCover.mainTexture = tex2c;
        }
    }

    public virtual void Update()
    {
        if (!(transform.position.x <= 0))
        {
            // currentSol moves on only after a payment, so when methane runs short the check
            // repeats every frame until there is enough, and several missed sols still give a
            // single payout.
            if (UnitManager.sols != currentSol)
            {
                // The stock needed is mineRate times 4 up to rate 3, and 20 above that; for
                // example, rate 2 needs 8 methane and rate 6 needs 20.
                if (UnityScript.Lang.UnityBuiltins.parseInt(UnitManager.resMeth) >= (mineRate < 4 ? mineRate * 4 : 20))
                {
                    UnitManager.resOre += mineRate;
                    if (mineRate == 1)
                    {
                        UnitManager.resMeth -= 4;
                    }
                    else
                    {
                        if (mineRate == 2)
                        {
                            UnitManager.resMeth -= 8;
                        }
                        else
                        {
                            if (mineRate == 3)
                            {
                                UnitManager.resMeth -= 12;
                            }
                            else
                            {
                                UnitManager.resMeth -= 20;
                            }
                        }
                    }
                    currentSol = UnitManager.sols;
                }
            }
        }
    }

    public virtual string GetSave()
    {
        return mineRate.ToString();
    }

    public virtual void SetSave(string pI)
    {
        mineRate = UnityScript.Lang.UnityBuiltins.parseInt(pI);
    }

    public virtual int GetRate()
    {
        return mineRate;
    }

    public virtual void IncreaseRate()
    {
        mineRate++;
    }

    public virtual void DecreaseRate()
    {
        if (mineRate > 1)
            mineRate--;
    }

    public virtual void Main()
    { }
}
