using System;
using UnityEngine;
using UnityEngine.UI;

public class ClickOnDataSource : MonoBehaviour
{
    private bool showSelected = false;
    private string selectedObject;
    private int count = 0;

    /// <summary>
    /// OnMouseDown needs a collider on this object. The object's name becomes the current location
    /// and the Location label.
    /// </summary>
    private void OnMouseDown()
    {
        Debug.Log(this.gameObject);
        selectedObject = this.gameObject.name;  // the whole name, without the " (UnityEngine.GameObject)" of ToString
        showSelected = true;
        // set the global variable for later use
        GlobalControl.Instance.currentLocation = selectedObject;
        // Set  the UI Text 
        Text toptext = GameObject.Find("Location").GetComponent<Text>();
        toptext.text = selectedObject;
    }
}
