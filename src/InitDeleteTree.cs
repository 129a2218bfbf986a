/*
 * Sets up the tree buttons when the scene starts. It loads the saved list and, for each slot below
 * maxTrees, enables and shows "Tree<i>" if that entry is "true", otherwise disables it. In the
 * "NewOrOld" scene it also enables the "NewTree" button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// set up the tree display and name tree dialog
public class InitDeleteTree : MonoBehaviour
{

    Button button;
    int maxTrees;

    // Use this for initialization
    void Start()
    {
        int i;
        ReadTree readTree = new ReadTree();
        readTree.LoadTreeList();
        maxTrees = readTree.maxTrees;
        for (i = 0; i < maxTrees; ++i)
        {
            if (readTree.created[i].Equals("true"))
            {
                // Tree buttons
                button = GameObject.Find("Tree" + i).GetComponent<Button>();
                button.enabled = true;
                button.GetComponentInChildren<CanvasRenderer>().SetAlpha(1.0f);
            }
            else
            {   // not used...turn off the button
                button = GameObject.Find("Tree" + i).GetComponent<Button>();
                button.enabled = false;
                // Alpha 0 hides the button but leaves its object active, so GameObject.Find can
                // still reach it.
                button.GetComponentInChildren<CanvasRenderer>().SetAlpha(0.0f);
            }
        }
        string currentSceneName = SceneManager.GetActiveScene().name;
        if (currentSceneName.Equals("NewOrOld"))
        {
            button = GameObject.Find("NewTree").GetComponent<Button>();
            button.enabled = true;
        }
    }
}
