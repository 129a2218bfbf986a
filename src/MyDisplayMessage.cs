using UnityEngine;
using UnityEngine.UI;

public class MyDisplayMessage : MonoBehaviour {

    bool closeErrorMessage = false;
    float startTime = 0.0f;

    // Use this for initialization
    void Start () {
        
        startTime = Time.time;

        Button markerHelp = MyGameObjectManagement.GetMarkerHelp();
        // Applies the shared transparency setting to the help marker when it appears.
        markerHelp.GetComponentInChildren<CanvasRenderer>().SetAlpha(GlobalControl.Instance.currentBarTransparency);
    }

    // Update is called once per frame
    void Update()
    {
        // A negative time marks the hint as already hidden, so it is hidden only once; a start at
        // time zero still counts.
        if (startTime >= 0)
        {
            float checkTime = Time.time - startTime;
            // Hides the marker help button three seconds after this object starts.
            if (checkTime > 3.0f)
            {
                Button markerHelp = MyGameObjectManagement.GetMarkerHelp();
                markerHelp.gameObject.SetActive(false);

                startTime = -1.0f;
            }
        }
    }
}
