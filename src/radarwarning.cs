/*
 * Shows a radar pulse that spins, widens and fades, then restarts, while displaying a countdown to
 * incoming weather. The countdown and the object's lifetime both come from UnitManager.numRadar
 * times ten seconds, read once in Start. Update animates the pulse each frame, and OnGUI draws the
 * number either at the top of the screen or over the object, depending on its x position.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public partial class radarwarning : MonoBehaviour
{
    public int count;
    public int timer;
    public GameObject p1;
    public GameObject p2;
    public int speed;
    public float speedScale;
    public int speedFade;
    public virtual void Start()
    {
        // With Time.time 12.7 and numRadar 3, count is 12 and timer is 42, so the label counts
        // down from 30 and the parent is destroyed 30 seconds after Start.
        count = (int)Time.time;
        timer = count + (UnitManager.numRadar * 10);
        speed = 300;
        speedFade = 3;
        speedScale = 0.5f;
        Destroy(this.transform.parent.gameObject, UnitManager.numRadar * 10);
    }


    public virtual void Update()
    {
        // Spins at 300 degrees per second and widens x and z by 0.5 per second.
        this.transform.Rotate(0, speed * Time.deltaTime, 0);
        float d;
        Vector3 e;
        d = this.transform.localScale.x + (Time.deltaTime * speedScale);
        e = this.transform.localScale;
        e.x = d;
        this.transform.localScale = e;
        d = this.transform.localScale.z + (Time.deltaTime * speedScale);
        e = this.transform.localScale;
        e.z = d;
        this.transform.localScale = e;

        // Past a width of 0.8 the alpha falls by 1.2 per second (speedFade 3 times 0.4).
        if (this.transform.localScale.x > 0.8f)
        {
            d = ((this.GetComponent<Renderer>().material.color.a) - (Time.deltaTime * speedFade * 0.4f));
            Color i;
            i = this.GetComponent<Renderer>().material.color;
            i.a = d;
            this.GetComponent<Renderer>().material.color = i;
        }
        // When nearly transparent, the pulse resets to full alpha and a width of 0.01, so the
        // sweep repeats until the parent is destroyed.
        if (((this.GetComponent<Renderer>().material.color.a) < 0.01f))
        {
            UnityEngine.Color a;
            Vector3 c;
            a = this.GetComponent<Renderer>().material.color;
            a.a = 1;
            this.GetComponent<Renderer>().material.color = a;
            c = this.transform.localScale;
            c.x = (
                d = 0.01f);
            this.transform.localScale = c;
            c = this.transform.localScale;
            c.z = (
                d = 0.01f);
            this.transform.localScale = c;
        }
        // At exactly x 99 the alpha is forced back to 1 every frame.
        if (transform.position.x == 99)
        {
            UnityEngine.Color f;

            f = this.GetComponent<Renderer>().material.color;
            f.a = 1;
            this.GetComponent<Renderer>().material.color = f;
        }
    }

    public virtual void OnGUI()
    {
        var screenLocation = Camera.main.WorldToScreenPoint(transform.position);
        var style1 = new GUIStyle();
        style1.normal.textColor = Color.red;
        style1.fontStyle = FontStyle.Bold;
        style1.fontSize = 24;
        // Above x 98 the countdown sits near the top centre with a label. Otherwise the bare
        // number follows the object, with y flipped because GUI coordinates start at the top of
        // the screen.
        if (!(transform.position.x <= 98))
        {
            GUI.Label(new Rect((Screen.width / 2) - 100, 80, 40, 40), "Weather incoming: " + (timer - UnityBuiltins.parseInt(Time.time)), style1);
        }
        else
        {
            GUI.Label(new Rect(screenLocation.x - 12, Screen.height - screenLocation.y - 12, 40, 40), (timer - UnityBuiltins.parseInt(Time.time)).ToString(), style1);
        }
    }
}
