/*
 * Drives a dust devil that drifts over the ground plane, destroys or may destroy units it touches,
 * and removes itself after thirty seconds. Start seeds speed and random per-axis phase steps.
 * Update moves the object with the current velocities, then derives the next ones from sines of
 * advancing counters. OnTriggerEnter handles each newly touched unit by its type and writes a news
 * item to the shared GUIHandlerMars fields only when UnitManager.sols is more than one past
 * UnitManager.lastWeather.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class tornado : MonoBehaviour
{
    /// <summary>
    /// Per-axis velocity factors, which stay between -1 and 1 after the first frame and are scaled
    /// by speed and frame time in Update.
    /// </summary>
    public float velX = default(float);
    public float velZ = default(float);
    /// <summary>
    /// Sine phases advanced by cX and cZ once per frame rather than per second, so the shape of the
    /// path depends on frame rate.
    /// </summary>
    public float counterX = default(float);
    public float counterZ = default(float);
    /// <summary>
    /// Per-frame phase steps from 0 to 0.0999. A step of 0 keeps that axis at sin(0) = 0 after the
    /// first frame, so the object stops moving along it.
    /// </summary>
    public float cX = default(float);
    public float cZ = default(float);
    public int speed = default(int);
    /// <summary>
    /// ID of the last unit handled, so repeated contact with the same unit is ignored. It starts at
    /// 0, so a unit with ID 0 is skipped until another unit has been hit.
    /// </summary>
    public int curID = default(int);
    public GameObject DestroyEffect;

    public void Start()
    {
        UnityEngine.Object.Destroy(gameObject, 30);
        velX = 1f;
        velZ = 1f;
        speed = 2;
        counterX = 0;
        counterZ = 0;
        cX = UnityEngine.Random.Range(0, 1000) / 10000f;
        cZ = UnityEngine.Random.Range(0, 1000) / 10000f;
        curID = 0;
    }

    public void Update()
    {
        // Moves with the velocities left by the previous frame. The first frame uses the value 1
        // set in Start.
        float newX = transform.position.x + UnityEngine.Time.deltaTime * speed * velX;
        var posX = transform.position;
        posX.x = newX;
        transform.position = posX;
        float newZ = transform.position.z + UnityEngine.Time.deltaTime * speed * velZ;
        var posZ = transform.position;
        posZ.z = newZ;
        transform.position = posZ;
        velX = UnityEngine.Mathf.Sin(counterX);
        velZ = UnityEngine.Mathf.Sin(counterZ);
        counterX += cX;
        counterZ += cZ;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.GetComponent<genericUnit>() != null && other.transform.root.GetComponent<genericUnit>()
          .GetID() != curID)
        {
            curID = other.transform.root.GetComponent<genericUnit>()
              .GetID();
            UnityEngine.Debug.Log("Desting: " + curID);
            int unitType = other.transform.root.GetComponent<genericUnit>()
                .getType();
            switch (unitType)
            {
              case 15:
              case 16:
              case 41:
              case 13:
              case 43:
              case 45:
              {
                  // rng runs from 0 to 399 and the unit dies only if rng exceeds armCh. With
                  // techArmor 0 it dies unless rng is 0 (399 in 400), and with techArmor 1 it dies
                  // on 371 to 399 (29 in 400). Above 7 or below 0, armCh is 399, so it never dies.
                  int rng = UnityEngine.Random.Range(0, 400);
                  int armCh = 0;
                  if (UnitManager.techArmor == 0)
                    armCh = 0;
                  else if (UnitManager.techArmor == 1)
                    armCh = 370;
                  else if (UnitManager.techArmor == 2)
                    armCh = 385;
                  else if (UnitManager.techArmor == 3)
                    armCh = 395;
                  else if (UnitManager.techArmor == 4)
                    armCh = 395;
                  else if (UnitManager.techArmor == 5)
                    armCh = 396;
                  else if (UnitManager.techArmor == 6)
                    armCh = 397;
                  else if (UnitManager.techArmor == 7)
                    armCh = 398;
                  else
                    armCh = 399;
                  if (rng > armCh)
                  {
                      // For example, lastWeather 3 and sols 5 give 4 < 5, so news is posted and
                      // lastWeather becomes 5. That blocks further news until sols reaches 7.
                      if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan",
                          RuntimeServices.InvokeBinaryOperator("op_Addition", UnitManager.lastWeather, 1), UnitManager.sols)))
                      {
                          UnitManager.lastWeather = UnitManager.sols;
                          GUIHandlerMars.numNews = 1;
                          GUIHandlerMars.newsPos = 0;
                          GUIHandlerMars.newsText = "A dust devil wreaks havoc in the colony!";
                          GUIHandlerMars.newsX = ((int)other.transform.root.position.x);
                          GUIHandlerMars.newsZ = ((int)other.transform.root.position.z);
                          GUIHandlerMars.newsCode = 25;
                      }
                      other.transform.root.GetComponent<genericUnit>()
            .Kill(0);
                  }
                  break;
              }

              case 1:
              case 3:
              case 4:
              {
                  if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan",
                      RuntimeServices.InvokeBinaryOperator("op_Addition", UnitManager.lastWeather, 1), UnitManager.sols)))
                  {
                      UnitManager.lastWeather = UnitManager.sols;
                      GUIHandlerMars.numNews = 1;
                      GUIHandlerMars.newsPos = 0;
                      GUIHandlerMars.newsText = "A dust devil wreaks havoc in the colony!";
                      GUIHandlerMars.newsX = ((int)other.transform.root.position.x);
                      GUIHandlerMars.newsZ = ((int)other.transform.root.position.z);
                      GUIHandlerMars.newsCode = 25;
                  }
                  // Passes 500 plus the type code, for example 503 for type 3, where the other
                  // branches pass 0.
                  other.transform.root.GetComponent<genericUnit>()
                  .Kill(500 + unitType);
                  break;
              }

              default:
              {
                  if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan",
                      RuntimeServices.InvokeBinaryOperator("op_Addition", UnitManager.lastWeather, 1), UnitManager.sols)))
                  {
                      UnitManager.lastWeather = UnitManager.sols;
                      GUIHandlerMars.numNews = 1;
                      GUIHandlerMars.newsPos = 0;
                      GUIHandlerMars.newsText = "A dust devil wreaks havoc in the colony!";
                      GUIHandlerMars.newsX = ((int)other.transform.root.position.x);
                      GUIHandlerMars.newsZ = ((int)other.transform.root.position.z);
                      GUIHandlerMars.newsCode = 25;
                  }
                  other.transform.root.GetComponent<genericUnit>()
              .Kill(0);
                  break;
              }
            }
        }
    }
}
