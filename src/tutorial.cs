/*
 * Runs a scripted training level as a single step counter, tutItem, which goes from 0 to 21.
 * Update turns each even step into the next odd one by setting the instruction text, moving the
 * marker arrow and sometimes playing a sound. The odd step then waits until a scene condition
 * advances it to the next even value, such as a named clone existing, a box count or an oxygen
 * reading. OnGUI reads the same counter to draw the checklist, the draggable instruction window
 * after a load delay, and the finish panel at step 21. Start removes the component unless the
 * stored level is 11.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class tutorial : MonoBehaviour
{
    /// <summary>
    /// Step counter. Even values are instruction steps that Update consumes in the same frame or
    /// the next one; odd values wait for player progress; 21 means finished.
    /// </summary>
    public int tutItem;
    public GUIStyle butStyle;
    public GameObject arrow;
    public Texture2D guiExitmenu;
    public Texture2D tutBox;
    public Texture2D tutCheck;
    public Texture2D tutDot;
    public GUIStyle whiteButton;
    /// <summary>
    /// Becomes 1 the first time the finish panel is drawn, so the coroutine is started only once.
    /// </summary>
    public int waity;
    public string tutText;
    /// <summary>
    /// Kept between frames because GUI.Window returns the rectangle after any drag, so the player's
    /// moved position persists.
    /// </summary>
    public Rect tutorialWindowRect;
    public GUIStyle tutorialWindowStyle;
    /// <summary>
    /// Time after which the instruction window may appear. The 1000 seconds set in Start keep the
    /// window hidden until Update sees the level has loaded.
    /// </summary>
    public float startTime;
    /// <summary>
    /// Set to 1 once startTime has been derived from the load, so the two-second delay is computed
    /// only once.
    /// </summary>
    public int ld;

    public void Start()
    {
        // Places a 400 by 207 window 20 px from the left, with its top 100 px above mid-screen; on
        // a 1080 px high screen that is y = 440.
        tutorialWindowRect = new Rect(20, (Screen.height / 2 - 100), (400), (207));
        tutItem = 0;
        // Destroy takes effect at the end of the frame, so enabled is also cleared to keep Update
        // and OnGUI from running meanwhile. The remaining lines of Start still execute.
        if (PlayerPrefs.GetInt("SetLevel") != 11)
          { UnityEngine.Object.Destroy(gameObject); enabled = false; }
        tutText = string.Empty;
        startTime = 1000;
        ld = 0;
    }

    public void Update()
    {
        // When UnitManager.hasLoaded is first seen nonzero, the window is scheduled to appear two
        // seconds later.
        if (UnitManager.hasLoaded != 0 && ld == 0)
        {
            startTime = UnityEngine.Time.time + 2.0f;
            ld = 1;
        }
        // Only one branch of this chain runs per frame. Each branch moves an even step to its odd
        // waiting step, so each instruction text is assigned once. Step 0 runs on the first
        // Update, even before loading finishes.
        if (tutItem == 0)
        {
            // Sound 1005 marks the start of a new checklist section and is not played on follow-up
            // steps within a section.
            UnityEngine.Camera.main.GetComponent<soundManager>()
            .playSound(1005);
            tutItem = 1;
            tutText =
            "Land a rocket in the area designated by the blue arrow. If the landing zone is red, an obstacle is in the way. If the zone is green, the landing may be performed.";
            // The arrow is positioned in its parent's local space to point at the spot where the
            // player should act.
            arrow.transform.localPosition = new Vector3(16f, -56f, 11f);
        } else if (tutItem == 2)
        {
            tutText = "Select the lander and deploy an astronaut.";
            tutItem = 3;
            arrow.transform.localPosition = new Vector3(16f, -56f, 11f);
        } else if (tutItem == 4)
        {
            UnityEngine.Camera.main.GetComponent<soundManager>()
            .playSound(1005);
            tutText =
            "Select the astronaut click the \'build\' button. Build a pallet in the area designated by the blue arrow. The astronaut will pick up a box from the lander to complete the construction.";
            tutItem = 5;
            arrow.transform.localPosition = new Vector3(9.4f, -57f, 9.2f);
        } else if (tutItem == 6)
        {
            tutText =
            "Continue unloading supplies until the pallet is full using either the astronaut or the forklift. The forklift has basic AI and can complete construction initiated by an astronaut by pressing \'Automate\'.";
            tutItem = 7;
            arrow.transform.localPosition = new Vector3(9.4f, -57f, 9.2f);
        } else if (tutItem == 8)
        {
            UnityEngine.Camera.main.GetComponent<soundManager>()
            .playSound(1005);
            tutText =
            "Using the astronaut, press the \'build\' button and build a solar panel in the area designated by the blue arrow. The solar panel requires two supplies to construct. Once the construction has been started, the astronaut will wait for commands if it is selected, otherwise it will automatically finish the construction.";
            tutItem = 9;
            arrow.transform.localPosition = new Vector3(9.4f, -57f, 13.2f);
        } else if (tutItem == 10)
        {
            tutText =
            "Build a straight hallway in the area indicated by the blue arrow. Press TAB to rotate the hallway so that the black arrow faces right. Then build a greenhouse to the right of the hallway. Press TAB to align the greenhouse entrance with the hallway door.";
            tutItem = 11;
            arrow.transform.localPosition = new Vector3(11.4f, -57f, 5.81f);
        } else if (tutItem == 12)
        {
            tutText =
            "The greenhouse needs oxygen to function. Build an oxygen generator below the hallway by pressing TAB until the black arrow points up. Then click on the hallway and open the right door so that oxygen can flow to the greenhouse.";
            tutItem = 13;
            arrow.transform.localPosition = new Vector3(11.4f, -57f, 3.96f);
        } else if (tutItem == 14)
        {
            UnityEngine.Camera.main.GetComponent<soundManager>()
            .playSound(1005);
            tutText = "Press the button on the corner of the minimap to turn on resource mode.";
            tutItem = 15;
            arrow.transform.localPosition = new Vector3(18.3f, -57f, 4.8f);
        } else if (tutItem == 16)
        {
            UnityEngine.Camera.main.GetComponent<soundManager>()
            .playSound(1005);
            tutText =
            "Now deploy the rover. Press the EXPLORE button and navigate the rover to the blue arrow.  Once the rover discovers water, build a water cryotank over the resource.";
            tutItem = 17;
            arrow.transform.localPosition = new Vector3(18.3f, -57f, 4.8f);
        } else if (tutItem == 18)
        {
            tutText =
            "The colony is using more power than it is generating. Build another solar panel next to the first, then build a habitat on the other side of the hallway to provide beds for future colonists. Open the hallway door to fill the habitat with oxygen.";
            arrow.transform.localPosition = new Vector3(8.9f, -57f, 5.81f);
            tutItem = 19;
        } else if (tutItem == 20)
        {
            tutText = string.Empty;
            // Moving the arrow far off to (100, -100, 100) takes it out of view once training
            // ends.
            arrow.transform.localPosition = new Vector3(100, -100, 100);
            tutItem = 21;
        }
        // These checks run after the chain above, so an advance to an even step shows its new text
        // on the next frame's Update. Each check needs one specific odd step and sets a different
        // even one, so at most one advance happens per frame. Once the lander exists, the blocking
        // object is destroyed as well.
        if (GameObject.Find("landerParent(Clone)") != null && tutItem == 1)
        {
            UnityEngine.Object.Destroy(GameObject.Find("TutorialBlocker"));
            tutItem = 2;
        }
        if (GameObject.Find("astronaut(Clone)") != null && tutItem == 3)
          tutItem = 4;
        if (GameObject.Find("pallete(Clone)") != null && tutItem == 5)
          tutItem = 6;
        // The first Find guards against a missing pallet before the second Find reads its box
        // count; the step completes only when that count is exactly 6.
        if (GameObject.Find("pallete(Clone)") != null && tutItem == 7 && GameObject.Find(
            "pallete(Clone)").GetComponent<bld_pallete>()
          .GetBoxes() == 6)
          tutItem = 8;
        if (GameObject.Find("solarpanelfarm(Clone)") != null && tutItem == 9)
          tutItem = 10;
        if (GameObject.Find("hall1(Clone)") != null &&
        GameObject.Find("greenhouse_small(Clone)") != null && tutItem == 11)
          tutItem = 12;
        // The step advances only when the greenhouse reports more than 39 oxygen, not merely when
        // it exists.
        if (GameObject.Find("greenhouse_small(Clone)") != null && tutItem == 13 && GameObject.Find(
          "greenhouse_small(Clone)").GetComponentInChildren<bld_greenhouse1>()
          .GetOxygen() > 39)
          tutItem = 14;
        // Relies on the GUI handler's minerals flag equalling 1, which the resource-mode button is
        // expected to set.
        if (GUIHandlerMars.minerals == 1 && tutItem == 15)
          tutItem = 16;
        if (GameObject.Find("cryotank(Clone)") != null && tutItem == 17)
          tutItem = 18;
        if (GameObject.Find("habitat2(Clone)") != null && tutItem == 19 && GameObject
          .Find("habitat2(Clone)").GetComponentInChildren<bld_habitatHabitat>()
          .GetOxygen() > 39)
          tutItem = 20;
        // Caps UnitManager.sols at 100 on every frame this component runs.
        if (UnitManager.sols > 100)
          UnitManager.sols = 100;
    }

    public void OnGUI()
    {
        // Styles are rebuilt on every OnGUI call. textStyle's colour is changed row by row, so
        // each row sets it before drawing its label.
        GUIStyle centerStyle = new GUIStyle();
        centerStyle.normal.textColor = Color.black;
        centerStyle.fontSize = 14;
        centerStyle.alignment = TextAnchor.MiddleCenter;
        GUIStyle textStyle = new GUIStyle();
        textStyle.normal.textColor = Color.white;
        textStyle.fontStyle = FontStyle.Normal;
        textStyle.fontSize = 14;
        textStyle.alignment = TextAnchor.UpperLeft;
        textStyle.wordWrap = true;
        GUIStyle shadowStyle = new GUIStyle();
        shadowStyle.normal.textColor = Color.black;
        shadowStyle.fontStyle = FontStyle.Normal;
        shadowStyle.fontSize = 14;
        shadowStyle.alignment = TextAnchor.UpperLeft;
        shadowStyle.wordWrap = true;
        // The checklist is anchored 184 px from the right edge. On a 1920 px wide screen listX is
        // 1736 and the backing box starts at 1689, 140 px down minus 19.
        int listX = Screen.width - 184;
        int listY = 140;
        int offset = 1;
        int rowHeight = 28;
        int row = 0;
        GUI.DrawTexture(new Rect(listX - 47, listY - 19, 216, 255), tutBox);
        // Each label is drawn twice: black first, then white offset by 1 px, which gives a drop
        // shadow.
        GUI.Label(new Rect(listX - 26, listY - 2, 200, (40)), "Astronaut training checklist", shadowStyle);
        GUI.Label(new Rect(listX - 26 + offset, listY + offset - 2, 200, (40)), "Astronaut training checklist", textStyle);
        row++;
        // Each row shows a dot while its section is in progress, a check when done, and gray text
        // when not yet reached. This first row shows a dot at step 1 and a check for any other
        // non-negative step.
        if (tutItem == 1)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 20, listY + row * rowHeight + 4, (12), (14)), tutDot);
        } else if (tutItem > -1)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 17, listY + row * rowHeight + 3, (18), (19)), tutCheck);
        } else
          textStyle.normal.textColor = Color.gray;
        GUI.Label(new Rect(listX, listY + row * rowHeight, 200, (40)), "Complete landing", shadowStyle);
        GUI.Label(new Rect(listX + offset, listY + offset + row * rowHeight, 200, (40)), "Complete landing", textStyle);
        row++;
        // Unload row: dot for steps 3 to 7, check from step 8, gray below 3. Its y is 140 + 2 × 28
        // = 196.
        if (tutItem > 2 && tutItem < 8)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 20, listY + row * rowHeight + 4, (12), (14)), tutDot);
        } else if (tutItem > 2)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 17, listY + row * rowHeight + 3, (18), (19)), tutCheck);
        } else
          textStyle.normal.textColor = Color.gray;
        GUI.Label(new Rect(listX, listY + row * rowHeight, 200, (40)), "Unload supplies", shadowStyle);
        GUI.Label(new Rect(listX + offset, listY + offset + row * rowHeight, 200, (40)), "Unload supplies", textStyle);
        row++;
        // Power row: dot at step 9, check at 8 and from 10, gray below 8.
        if (tutItem == 9)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 20, listY + row * rowHeight + 4, (12), (14)), tutDot);
        } else if (tutItem > 7)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 17, listY + row * rowHeight + 3, (18), (19)), tutCheck);
        } else
          textStyle.normal.textColor = Color.gray;
        GUI.Label(new Rect(listX, listY + row * rowHeight, 200, (40)), "Basics: power", shadowStyle);
        GUI.Label(new Rect(listX + offset, listY + offset + row * rowHeight, 200, (40)), "Basics: power", textStyle);
        row++;
        // Food row: dot for steps 11 to 13, check at 10 and from 14, gray below 10.
        if (tutItem > 10 && tutItem < 14)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 20, listY + row * rowHeight + 4, (12), (14)), tutDot);
        } else if (tutItem > 9)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 17, listY + row * rowHeight + 3, (18), (19)), tutCheck);
        } else
          textStyle.normal.textColor = Color.gray;
        GUI.Label(new Rect(listX, listY + row * rowHeight, 200, (40)), "Basics: food", shadowStyle);
        GUI.Label(new Rect(listX + offset, listY + offset + row * rowHeight, 200, (40)), "Basics: food", textStyle);
        row++;
        // Water row: dot for steps 15 to 18, check from 19, gray at 14 and below.
        if (tutItem > 14 && tutItem < 19)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 20, listY + row * rowHeight + 4, (12), (14)), tutDot);
        } else if (tutItem > 15)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 17, listY + row * rowHeight + 3, (18), (19)), tutCheck);
        } else
          textStyle.normal.textColor = Color.gray;
        GUI.Label(new Rect(listX, listY + row * rowHeight, 200, (40)), "Basics: water", shadowStyle);
        GUI.Label(new Rect(listX + offset, listY + offset + row * rowHeight, 200, (40)), "Basics: water", textStyle);
        row++;
        // Shelter row: dot at step 19, check at 18 and from 20, gray at 17 and below.
        if (tutItem == 19)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 20, listY + row * rowHeight + 4, (12), (14)), tutDot);
        } else if (tutItem > 17)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 17, listY + row * rowHeight + 3, (18), (19)), tutCheck);
        } else
          textStyle.normal.textColor = Color.gray;
        GUI.Label(new Rect(listX, listY + row * rowHeight, 200, (40)), "Basics: shelter", shadowStyle);
        GUI.Label(new Rect(listX + offset, listY + offset + row * rowHeight, 200, (40)), "Basics: shelter", textStyle);
        row++;
        // The final row gets a check at step 20 or 21 and stays gray before that.
        if (tutItem == 21)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 17, listY + row * rowHeight + 3, (18), (19)), tutCheck);
        } else if (tutItem > 19)
        {
            textStyle.normal.textColor = Color.white;
            GUI.DrawTexture(new Rect(listX - 47 + 17, listY + row * rowHeight + 3, (18), (19)), tutCheck);
        } else
          textStyle.normal.textColor = Color.gray;
        GUI.Label(new Rect(listX, listY + row * rowHeight, 200, (40)), "Training complete!", shadowStyle);
        GUI.Label(new Rect(listX + offset, listY + offset + row * rowHeight, 200, (40)), "Training complete!", textStyle);
        GUI.depth = 1;
        // The instruction window, id 3, is shown only after the delay set in Update has passed and
        // until training is complete.
        if (!(UnityEngine.Time.time <= startTime) && tutItem != 21)
          tutorialWindowRect = GUI.Window(3, tutorialWindowRect, MakeTutorialWindow, string.Empty, tutorialWindowStyle);
        if (tutItem == 21)
        {
            // StartCoroutine_Auto is called only the first time step 21 is drawn; after that,
            // waity stays 1.
            if (waity == 0)
            {
                waity = 1;
                StartCoroutine_Auto(waitywait());
            }
            // Finish panel, 386 by 199, centred horizontally, with its top 100 px above
            // mid-screen.
            GUI.DrawTexture(new Rect(Screen.width / 2 - 193, Screen.height / 2 - 100, 386, (199)), guiExitmenu);
            GUI.Label(new Rect(Screen.width / 2 - 193, Screen.height / 2 - 60, 386, (40)), "Astronaut training complete!", centerStyle);
            GUI.Label(new Rect(Screen.width / 2 - 193, Screen.height / 2 - 34, 386, (40)),
              "Click FINISH to return to the main menu", centerStyle);
            GUI.Label(new Rect(Screen.width / 2 - 193, Screen.height / 2 - 20, 386, (40)),
              "and launch a Mars mission.", centerStyle);
            if (GUI.Button(new Rect(Screen.width / 2 - 80, Screen.height / 2 + 30, (160), (32)), "Finish", whiteButton))
            {
                UnityEngine.Camera.main.GetComponent<soundManager>()
                .playSound(1001);
                // Time scale is set back to 1 before loading the main menu.
                UnityEngine.Time.timeScale = 1.0f;
                Application.LoadLevel("MainMenu");
            }
        }
    }

    /// <summary>
    /// Waits three seconds once, then ends.
    /// </summary>
    public IEnumerator waitywait()
    {
        yield return new WaitForSeconds(3);
    }

    /// <summary>
    /// Window callback for GUI.Window. All coordinates here are relative to the 400 by 207 window.
    /// </summary>
    public void MakeTutorialWindow(int windowID)
    {
        GUI.depth = 1;
        GUIStyle bodyStyle = new GUIStyle();
        bodyStyle.normal.textColor = Color.white;
        bodyStyle.fontSize = 14;
        bodyStyle.wordWrap = true;
        bodyStyle.alignment = TextAnchor.UpperLeft;
        GUIStyle titleStyle = new GUIStyle();
        titleStyle.normal.textColor = Color.white;
        titleStyle.fontSize = 12;
        titleStyle.fontStyle = FontStyle.Bold;
        titleStyle.alignment = TextAnchor.LowerCenter;
        string title = "Astronaut Training";
        GUI.Label(new Rect(6, 0, 400, (25)), title, titleStyle);
        // The current instruction text wraps inside a 360 by 140 area below the title.
        GUI.Label(new Rect(20, 42, 360, (140)), tutText, bodyStyle);
        // Only the top 32 px strip acts as a drag handle; the 600 px width is limited by the
        // window's own 400 px width.
        GUI.DragWindow(new Rect(0, 0, 600, (32)));
    }
}
