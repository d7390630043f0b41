using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public partial class rockpile : MonoBehaviour
{
    public GameObject sp;
    public Bounds thB;
    /// <summary>
    /// Exists only while the "Rockpile" preference is nonzero and "SetLevel" is 5. A unit with type
    /// code 27 entering it clears the preference, spawns a copy of DestroyParticle_Sound, and
    /// refreshes pathfinding over the sp renderer bounds cached in Start.
    /// </summary>
    public virtual void Start()
    {

        if (PlayerPrefs.GetInt("Rockpile", 0) == 0 || PlayerPrefs.GetInt("SetLevel") != 5)
        {
            Destroy(this.gameObject);
        }
        thB = ((Renderer)sp.GetComponent(typeof(Renderer))).bounds;

    }
    public virtual void OnTriggerEnter(Collider other)
    {

        if (((genericUnit)other.transform.root.GetComponent(typeof(genericUnit))).getType() == 27)
        {
            PlayerPrefs.SetInt("Rockpile", 0);
            UnityEngine.Object.Instantiate(GameObject.Find("DestroyParticle_Sound"), new Vector3(transform.position.x, 1.5f, transform.position.z), Quaternion.identity);
            var tempV = this.transform.position;
            // The rock is moved to y -100 before the graph refresh.
            tempV.y = -100;
            this.transform.position = tempV;
            AstarPath.active.UpdateGraphs(thB);
            Destroy(this.gameObject);
        }


    }
}
