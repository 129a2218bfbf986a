/*
 * Sets the HideIcons toggle from the stored global setting when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitHideIcons : MonoBehaviour
{

    void Start()
    {
        Toggle toggle = GameObject.Find("HideIcons").GetComponent<Toggle>();
        toggle.isOn = GlobalControl.Instance.currentHideIcons;
    }
}
