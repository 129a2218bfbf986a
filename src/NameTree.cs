using UnityEngine;
using UnityEngine.UI;

public class NameTree : MonoBehaviour
{

    public string treeType;

    public void OnButtonNameTree()
    {
        // turn on the ok button and name text field
        Button okButton = GameObject.Find("OKButton").GetComponent<Button>();
        okButton.enabled = true;
        okButton.GetComponentInChildren<CanvasRenderer>().SetAlpha(1.0f);
        InputField inputField = GameObject.Find("InputField").GetComponent<InputField>();
        inputField.enabled = true;
        inputField.GetComponentInChildren<CanvasRenderer>().SetAlpha(1.0f);

        // turn off the tree buttons since a tree is selected
        Button b = GameObject.Find("Oak").GetComponent<Button>();
        b.enabled = false;
        b = GameObject.Find("Cherry").GetComponent<Button>();
        b.enabled = false;
        b = GameObject.Find("Eucalyptus").GetComponent<Button>();
        b.enabled = false;
        // treeType must match a border name here, so "oak" shows "oakBoarder".
        MyUIUtils.ShowImage(treeType + "Boarder");
        // The chosen type is kept in GlobalControl for later use.
        GlobalControl.Instance.currentTree = treeType;
    }
}
