/*
 * Resets the static gameVersion to 0 in Awake. Start then downloads a version text and parses it
 * as a number, leaving 0 when the request reports an error.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class version : MonoBehaviour
{
    [NonSerialized]
    public static double gameVersion;

    public void Awake()
    {
        gameVersion = 0;
    }

    public IEnumerator Start()
    {
        WWW getVersion = new WWW("http://www.game-updates.example/version.html");
        yield return getVersion;
        UnityEngine.Debug.Log(getVersion.text);
        if (getVersion.error == null) gameVersion = UnityBuiltins.parseFloat(getVersion.text);
    }
}
