/*
 * Draws a full-screen loading image until the pathfinding graph is applied. KillMe cuts the
 * countdown, which starts at 100 seconds, to one second from the next Update. When it expires,
 * Update applies the graph update, marks loading done and starts a coroutine that signals the
 * screen to close and then destroys this object, one second apart.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
    public Texture2D loading;
    public Texture2D traj;

    public int timer = 0;
    public float killTime;

    public void Start()
    {
        timer = 0;
        killTime = Time.time + 100;
    }

    public void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loading);
        GUI.DrawTexture(new Rect(Screen.width/2 - 567, Screen.height/2 - 250, 1137, 500), traj);
    }

    public void KillMe()
    {
        timer = 1;
    }

    public void Update()
    {

        if (timer == 1)
        {
            timer = 0;
            killTime = Time.time + 1;
        }

        if (killTime < Time.time && timer != 2)
        {

            GameObject.Find("AStar").GetComponent<GraphUpdateScene>().Apply();
            // Setting the timer to 2 keeps this branch from running again.
            timer = 2;

            UnitManager.hasLoaded = 1;

            Debug.Log("LOADING");
            StartCoroutine(FinalKill());

        }

    }

    public IEnumerator FinalKill()
    {
        yield return new WaitForSeconds(1);
        UnitManager.killLoadingScreen = 1;
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }

}
