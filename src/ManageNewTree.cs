/*
 * Puts the new-tree screen in its starting state. The OK button and name field are disabled and
 * made transparent. The Oak, Cherry and Eucalyptus buttons are enabled with their borders hidden.
 * NameTree reverses this once a tree type is picked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ManageNewTree : MonoBehaviour
{

    InputField inputField;
    Button okButton;

    // Use this for initialization
    void Start()
    {
        okButton = GameObject.Find("OKButton").GetComponent<Button>();
        // start turned off
        okButton.enabled = false;
        okButton.GetComponentInChildren<CanvasRenderer>().SetAlpha(0.0f);
        inputField = GameObject.Find("InputField").GetComponent<InputField>();
        inputField.enabled = false;
        inputField.GetComponentInChildren<CanvasRenderer>().SetAlpha(0.0f);
        Button b = GameObject.Find("Oak").GetComponent<Button>();
        b.enabled = true;
        MyUIUtils.HideImage("oakBoarder");
        b = GameObject.Find("Cherry").GetComponent<Button>();
        b.enabled = true;                                        
        MyUIUtils.HideImage("cherryBoarder");
        b = GameObject.Find("Eucalyptus").GetComponent<Button>();
        b.enabled = true;
        MyUIUtils.HideImage("eucalyptusBoarder");
    }

    public void DisplayNewTreeDialog()
    {

    }
}
