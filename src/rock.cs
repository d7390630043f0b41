using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public partial class rock : MonoBehaviour
{
    public int oldPosX;
    public int oldPosZ;
    //unit or building number, tagged during saving or building process, always needed for save operation.
    public int uNumber;

    public virtual void SetID(int newID)
    {
        uNumber = newID;

    }
    //Save string, needed for save function
    public virtual string GetSave()
    {

        // A rock keeps no state of its own in saves, and SetSave likewise ignores its input.
        return string.Empty;
    }

    //Set save string, needed for load function
    public virtual void SetSave(string pI)
    {


    }
}
