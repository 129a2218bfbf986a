/*
 * Logs the clicked object to the console while the microscope tool is current.
 */
using UnityEngine;

public class MicroscopeEffect : MonoBehaviour
{
    void OnMouseDown()
    {
        if (TreeCreate.currentTool == TreeCreate.Tools.MicroscopeTool)
        {
            Debug.Log("MicroscopeEffect : " + gameObject);
        }
    }
}
