/*
 * Runs a deployed methane building: it plays its deploy animation on start and, when clicked,
 * selects itself in UnitManager and moves a selection box onto it.
 */
using System;

[Serializable]
public class bld_meth : UnityEngine.MonoBehaviour
{
    private int landing = 1;
    public UnityEngine.GameObject selectbox;
    public int uNumber;
    public virtual void Start()
    {
        // Clears the pending newUnit coordinates when they match this building's parent; both must
        // match exactly, with newUnitY compared against the parent's y.
        if (levelGen.newUnitX == transform.parent.position.x)
        {
            if (levelGen.newUnitY == transform.parent.position.y)
            {
                levelGen.newUnitX = 0;
                levelGen.newUnitY = 0;
            }
        }
        GetComponent<UnityEngine.Animation>().Play("methanedeploy");
    }

    public virtual void Update()
    { }
    public virtual void OnMouseDown()
    {
        UnitManager.CurrentUnit = uNumber;
        UnitManager.uType = 11;
        // The selection box is moved to this building's x and z; its own y is kept.
        float posX = transform.position.x;
        UnityEngine.Vector3 boxPos = selectbox.transform.position;
        boxPos.x = posX;
        selectbox.transform.position = boxPos;
        float posZ = transform.position.z;
        boxPos = selectbox.transform.position;
        boxPos.z = posZ;
        selectbox.transform.position = boxPos;
        // The box is shrunk to 0.3 on x and z, leaving its y scale as it was.
        UnityEngine.Vector3 boxScale = selectbox.transform.localScale;
        boxScale.x = 0.3f;
        selectbox.transform.localScale = boxScale;
        boxScale = selectbox.transform.localScale;
        boxScale.z = 0.3f;
        selectbox.transform.localScale = boxScale;
    }

    public virtual void SetID(int id)
    {
        // The id stored here is what OnMouseDown writes to CurrentUnit.
        uNumber = id;
    }

    public virtual void Main()
    { }
}
