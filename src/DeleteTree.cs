/*
 * Drives a screen where saved trees are shown, picked and deleted. Start loads the list through
 * ReadTree, shows each "Tree<i>" button whose entry is marked created with its name, data source
 * and a health image, and hides the rest. SelectTree records the chosen index in the static
 * lastIndex, and DeleteSelectedTree then removes that entry, saves the list and blanks its button.
 * Each method loads its own ReadTree, so only lastIndex and the saved list carry state between
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DeleteTree : MonoBehaviour
{
    /// <summary>
    /// SelectTree copies this index into lastIndex.
    /// </summary>
    public int selectedTreeIndex = 0;
    string nameOfTree = string.Empty;

    // not used here in view's only
    string prune = string.Empty;
    string journal = string.Empty;
    string survey = string.Empty;
    string screenshots = string.Empty;

    bool showSelected = false;
    int count;
    /// <summary>
    /// Static so a choice made through one instance is seen by another instance's
    /// DeleteSelectedTree; -1 means nothing is chosen.
    /// </summary>
    static int lastIndex = -1;
    float randomFloat;

    // Use this for initialization
    void Start()
    {

        Button button;
        int nTrees;
        ReadTree readTree = new ReadTree();
        readTree.LoadTreeList();
        nTrees = readTree.maxTrees;
        for (int i = 0; i < nTrees; ++i)
        {
            // Only the exact string "true" counts as a live entry.
            if (readTree.created[i].Equals("true"))
            {
                // Delete and Tree buttons
                button = GameObject.Find("Tree" + i).GetComponent<Button>();
                if (button != null)
                {
                    button.enabled = true;
                    button.GetComponentInChildren<CanvasRenderer>().SetAlpha(1.0f);
                    // The sprite path is "images/" plus the tree type plus "_button".
                    button.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/" + readTree.treeType[i] + "_button");
                }
                // set the tree name 
                Text label = GameObject.Find("Tree" + i + "/TextName").GetComponent<Text>();
                label.text = readTree.treeName[i];
                // set up the link to the data source to be read
                label = GameObject.Find("Tree" + i + "/TextLocation").GetComponent<Text>();
                RawImage healthMeter = GameObject.Find("Tree" + i + "/Health").GetComponent<RawImage>();
                if (healthMeter)
                {
                    // Always shows the health7 image here, whatever the stored health.
                    healthMeter.GetComponent<RawImage>().texture = Resources.Load<Texture2D>("images/health7");
                }
                label.text = readTree.dataSource[i];
            }
            else
            {   // not used...turn off the button
                button = GameObject.Find("Tree" + i).GetComponent<Button>();
                button.enabled = false;
                button.GetComponentInChildren<CanvasRenderer>().SetAlpha(0.0f);
            }
        }
    }


    public void SelectTree()
    {
        string filename;
        int health;
        int seedCount;
        ReadTree readTree = new ReadTree();
        readTree.LoadTreeList();
        filename = readTree.GetTreeListEntry(selectedTreeIndex, out nameOfTree,
                            out randomFloat, out prune, out journal, out screenshots, out health, out seedCount);
        lastIndex = selectedTreeIndex;
    }


    public void DeleteSelectedTree()
    {
        ReadTree readTree = new ReadTree();
        readTree.LoadTreeList();
        // Without a prior SelectTree, lastIndex is -1 and nothing is deleted.
        if (lastIndex != -1)
        {
            readTree.DeleteTreeListEntry(lastIndex);
            // The list is saved right after removal so the deletion persists.
            readTree.ComposeAndSaveTreeListUpdate();
            Button button = GameObject.Find("Tree" + lastIndex).GetComponent<Button>();
            button.enabled = false;
            button.GetComponentInChildren<CanvasRenderer>().SetAlpha(0.0f);
            Text label = GameObject.Find("Tree" + lastIndex + "/TextName").GetComponent<Text>();
            label.text = string.Empty;
            label = GameObject.Find("Tree" + lastIndex + "/TextLocation").GetComponent<Text>();
            label.text = string.Empty;
            RawImage healthMeter = GameObject.Find("Tree" + lastIndex + "/Health").GetComponent<RawImage>();
            if (healthMeter)
            {
                healthMeter.GetComponent<RawImage>().texture = Resources.Load<Texture2D>("images/healthempty");
            }
        }
        // Reset after each call, so the next delete needs a new SelectTree.
        lastIndex = -1;
    }
}
