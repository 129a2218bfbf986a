/*
 * Opens the "NewTree" scene when the saved list has room, otherwise shows the "ToManyTrees"
 * notice, which the close handler hides again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NewTree : MonoBehaviour
{
    Button toManyTrees;

    // Use this for initialization
    void Start()
    {
        // Keeps the button HideButton returns so the full-list branch can enable it again.
        toManyTrees = MyUIUtils.HideButton("ToManyTrees");
    }

    public void OnButtonPressedToClose()
    {
        MyUIUtils.HideButton("ToManyTrees");
    }

    public void OnButtonPressedNewTree()
    {
        ReadTree readTree = new ReadTree();
        readTree.LoadTreeList();
        if (readTree.nTrees < readTree.maxTrees)
            SceneManager.LoadScene("NewTree");
        else
        {
            toManyTrees.enabled = true;
            MyUIUtils.ShowButton("ToManyTrees", Color.white);
        }
    }
}
