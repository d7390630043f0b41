/*
 * Scrolls the material's _Illum texture sideways by 0.03 per second of game time.
 */
using System;
using UnityEngine;

[Serializable]
public class twinkle : MonoBehaviour
{
    public void Update()
    {
        float offset = UnityEngine.Time.time * 0.03f;
        GetComponent<Renderer>().material.SetTextureOffset("_Illum",
          new Vector2(offset, 0));
    }
}
