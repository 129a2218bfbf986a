/*
 * Sets the SkipVideo toggle from the stored global setting when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitSkipVideo : MonoBehaviour
{

    void Start()
    {
        Toggle toggle = GameObject.Find("SkipVideo").GetComponent<Toggle>();
        toggle.isOn = GlobalControl.Instance.currentSkipVideo;
    }
}
