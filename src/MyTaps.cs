using UnityEngine;
using TouchScript.Gestures;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MyTaps : MonoBehaviour {

    LongPressGesture longPressGesture;
    PickTree pickTree;
    InitNewOrCreate newOrOld;
    NewTree newTree;

    GraphicRaycaster m_Raycaster;
    PointerEventData m_PointerEventData;
    EventSystem m_EventSystem;

    /// <summary>
    /// Codes returned by GetTreeIndex; they must stay distinct from each other and from
    /// nothingFound, and out of the range of real tree indices.
    /// </summary>
    int newTreeButton = 999;
    int deleteTreeButton = 888;
    int selectedTreeButton = 777;
    int nothingFound = -1;

    /// <summary>
    /// Throws at startup if the objects named "Tree0" or "NewTree" are absent from the scene, since
    /// GameObject.Find returns null.
    /// </summary>
    void Start() {
        m_Raycaster  = GetComponent<GraphicRaycaster>();
        m_EventSystem = GetComponent<EventSystem>();

        pickTree = GameObject.Find("Tree0").GetComponent<PickTree>();
        newOrOld = GetComponent<InitNewOrCreate>();
        newTree = GameObject.Find("NewTree").GetComponent<NewTree>();
    }

    void OnEnable() {
        // The handler is subscribed here and removed in OnDisable, so it is not registered twice
        // when the object is re-enabled.
        longPressGesture = GetComponent<LongPressGesture>();
        longPressGesture.StateChanged += longPressedHandler;
    }

    void OnDisable() {
        longPressGesture.StateChanged -= longPressedHandler;
    }

    void pressedHandler(object sender, System.EventArgs e) {
        Debug.Log("SHORT TAP**************************************");
    }

    void longPressedHandler(object sender, GestureStateChangeEventArgs e) {
        int result = -1;
        int treeIndex = -1;       // index in the treeArray just zero based
        LongPressGesture gesture = sender as LongPressGesture;

        // Ended and Failed are handled apart: on a tree, an ended long press adds a delete button,
        // while a failed one (a short tap) picks the tree.
        if (e.State == Gesture.GestureState.Ended) {
            // get a handle on what object was hit by the raycaster
            result = GetTreeIndex (gesture, out treeIndex);
            if (result == nothingFound) {
                return;
            }

            if (result == newTreeButton) {
                newTree.OnButtonPressedNewTree ();
            } else if (result == deleteTreeButton) {
                pickTree.DeleteSelectedTree (treeIndex);
                // Only the local variable is reset here; it is not passed on after this.
                treeIndex = -1;             // tell PickTree nothing is selected
            } else if (result == selectedTreeButton) {
                // clicked on a tree
                newOrOld.AddDeleteButton (treeIndex);
            } else {
                Debug.Log("LONG PRESS DON'T KNOW WHAT WE HAVE FOUND " + result + " Selected " + treeIndex);
            }
        } else if (e.State == Gesture.GestureState.Failed) {
            // get a handle on what object was hit by the raycaster
            result = GetTreeIndex (gesture, out treeIndex);
            if (result == nothingFound) {
                return;
            }

            if (result == newTreeButton) {
                newTree.OnButtonPressedNewTree ();
            } else if (result == deleteTreeButton) {
                pickTree.DeleteSelectedTree (treeIndex);
                treeIndex = -1;             // tell PickTree nothing is selected
            } else if (result == selectedTreeButton) {
                pickTree.PickSelectedTree (treeIndex);
            } else {
                Debug.Log("TAP DON'T KNOW WHAT WE HAVE FOUND " + result + " Selected " + treeIndex);
            }
        }
    }

    /// <summary>
    /// Returns the first matching code among the raycast hits, in the order the raycaster reports
    /// them, and sets treeIndex for tree and delete hits.
    /// </summary>
    int GetTreeIndex(LongPressGesture gesture, out int treeIndex) {

        treeIndex = -1;

        m_PointerEventData = new PointerEventData(m_EventSystem);
        //Set the Pointer Event Position to that of the gesture's screen position
        m_PointerEventData.position = gesture.ScreenPosition;
        
        //Create a list of Raycast Results
        List<RaycastResult> results = new List<RaycastResult>();
        
        //Raycast using the Graphics Raycaster and the press position
        m_Raycaster.Raycast(m_PointerEventData, results);
        
        //For every result returned, check the name of the GameObject on the Canvas hit by the Ray
        foreach (RaycastResult thisResult in results) {
        
            // Checked before "Tree" because "NewTree" also contains "Tree" and would otherwise be
            // parsed as an index.
            if (thisResult.gameObject.name.Contains ("NewTree")) {
                return newTreeButton;

            } else if (thisResult.gameObject.name.Contains ("DeleteTree")) {
                string resultName = thisResult.gameObject.name.Replace ("DeleteTree", string.Empty);
                // Expects the name to be "DeleteTree" followed by digits, e.g. "DeleteTree3" gives
                // 3; any other remainder makes Convert.ToInt32 throw.
                treeIndex = System.Convert.ToInt32 (resultName);
                return deleteTreeButton;

            } else if (thisResult.gameObject.name.Contains ("TreeName")) {
                // A hit on a tree's name label stops the search at once and yields nothing, even
                // if a tree lies beneath it.
                return nothingFound;

            } else if (thisResult.gameObject.name.Contains ("Tree")) {
                // raw Tree is in here cause we're using the displayname Treeone - but we only want the number, the loop
                // may try to use the name with the first one
                string resultName = thisResult.gameObject.name.Replace ("Tree", string.Empty);

                // Strips every "Tree" in the name, so "Tree12" gives 12; a name with leftover
                // non-digit text throws.
                treeIndex = System.Convert.ToInt32 (resultName);
                return selectedTreeButton;
            }
        }

        // Returned when no hit matches any name.
        return nothingFound;
    }

}
