using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public partial class recycleGhost : MonoBehaviour
{
}
