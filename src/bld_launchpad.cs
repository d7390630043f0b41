/*
 * Sets up a launchpad building: on start it hides the rocket 150 units below its position and, for
 * a pad at positive x, registers the pad with UnitManager and saves the colonist permission; the
 * Launch coroutine later raises the rocket and plays the landing sequence.
 */
using System;
using System.Collections;

[Serializable]
public class bld_launchpad : UnityEngine.MonoBehaviour
{
    private object uNumber;
    public UnityEngine.GameObject rocket;
    public UnityEngine.GameObject rocketRocket;
    public UnityEngine.GameObject elevator;
    public UnityEngine.GameObject Door;
    public virtual void Start()
    {
        uNumber = 1;
        // Sinks the rocket 150 units so Launch can restore it by adding the same amount; e.g. y 20
        // becomes -130 here and 20 again in Launch.
        float rocketY = rocket.transform.position.y - 150;
        UnityEngine.Vector3 rocketPos = rocket.transform.position;
        rocketPos.y = rocketY;
        rocket.transform.position = rocketPos;
        // Only a pad with x above zero registers; at x 0 or below, the counter, coordinates and
        // saved flag are left untouched.
        if (!(transform.position.x <= 0))
        {
            UnitManager.resPowerSub++;
            UnityEngine.Camera.main.GetComponent<soundManager>().playSound(1002);
            UnitManager.LaunchpadX = (int)transform.position.x;
            // LaunchpadY receives the z coordinate, matching the x/z pair stored for the colonist
            // origin.
            UnitManager.LaunchpadY = (int)transform.position.z;
            UnitManager.ColonistOriginX = (int)transform.position.x;
            UnitManager.ColonistOriginZ = (int)transform.position.z;
            // The allowColonists flag is written both to PlayerPrefs and to the ES2 level file,
            // each keyed by LevStr.
            UnityEngine.PlayerPrefs.SetInt("allowColonists" + UnitManager.LevStr, 1);
            ES2.Save(1, "level" + UnitManager.LevStr + ".txt?tag=allowColonists");
        }
        if (UnitManager.Lev < 10)
        {
            UnityEngine.Object.Destroy(Door.gameObject);
        }
    }

    public virtual IEnumerator Launch()
    {
        // Polls every half second until killLoadingScreen becomes nonzero, so the rocket rises
        // only after loading ends.
        while (UnitManager.killLoadingScreen == 0)
        {
            yield return new UnityEngine.WaitForSeconds(0.5f);
        }

        float y = rocket.transform.position.y + 150;
        UnityEngine.Vector3 rocketPos = rocket.transform.position;
        rocketPos.y = y;
        rocket.transform.position = rocketPos;
        rocketRocket.GetComponent<UnityEngine.Animation>().Play("rocketland");
        elevator.GetComponent<UnityEngine.Animation>().Play("launchelevator");
        GetComponent<UnityEngine.AudioSource>().volume = GUIHandlerMars.hSliderValue;
        GetComponent<UnityEngine.AudioSource>().Play();
    }

    public virtual void Main()
    { }
}
