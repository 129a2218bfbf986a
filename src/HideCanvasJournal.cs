using UnityEngine;

public class HideCanvasJournal: MonoBehaviour
{
 

    // Use this for initialization
    void Start()
    {
        // Hides this canvas as soon as it starts. Update runs only while the object is active
        // again.
        gameObject.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        // Exit when "esc" key is hit
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Same exit path as ExitButton. It needs an active object named "Tree" with a
            // TreeCreate component.
            GameObject go = GameObject.Find("Tree");
            TreeCreate tc = go.GetComponent<TreeCreate>();
            tc.ExitTheApp();
        }

    }
}
