/*
 * Handles clicks on the ground: every click clears two GUI menu flags, and when no command button
 * is active it deselects the current unit by parking both selector objects at x -100, shrinking
 * the unit selector, clearing the unit fields and helper text, and playing sound 0; otherwise it
 * only resets the cursor.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{

    public GameObject selectbox;
    public GameObject selectbox2;

    private Vector3 targetPosition;
    public float hitdist;

    public void Start()
    {

        // Both objects are found once by name here, and OnMouseDown reads their transforms, so
        // they must exist in the scene.
        selectbox = GameObject.Find("Selector");
        selectbox2 = GameObject.Find("SelectorTerrain");

    }

    public void OnMouseDown()
    {

        GUIHandlerMars.exitmenu = 0;
        GUIHandlerMars.bacWindow = 0;

        if (UnitManager.currentButton == 0)
        {

            Vector3 selectPosition = selectbox.transform.position;
            selectPosition.x = -100;
            selectPosition.z = 0;
            selectbox.transform.position = selectPosition;
            Vector3 selectScale = selectbox.transform.localScale;
            selectScale.x = 0.3f;
            selectScale.z = 0.3f;
            selectbox.transform.localScale = selectScale;
            UnitManager.uType = 0;
            UnitManager.CurrentUnit = -1;
            Camera.main.GetComponent<soundManager>().playSound(0);

            Vector3 terrainPosition = selectbox2.transform.position;
            terrainPosition.x = -100;
            terrainPosition.z = 0;
            selectbox2.transform.position = terrainPosition;

            GUIHandlerMars.submenu = 0;
            GUIHandlerMars.selectedText = "";
            GUIHandlerMars.helperGUI = 0;

        }
        else GUIHandlerMars.cursor = 0;

    }

}
