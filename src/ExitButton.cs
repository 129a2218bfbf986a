/*
 * Button handler that asks the "Tree" object's TreeCreate component to exit the app.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour
{
    public void OnExitButton()
    {
        GameObject go = GameObject.Find("Tree");
        TreeCreate tc = go.GetComponent<TreeCreate>();
        tc.ExitTheApp();
    }
}
