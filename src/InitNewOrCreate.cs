using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// set up the tree display and name tree dialog
public class InitNewOrCreate : MonoBehaviour
{

    Button button;
    string[] treeFileNames;
    int maxTrees;

    // Use this for initialization
    void Start()
    {
        treeFileNames = new string[3];
        int i;
        ReadTree readTree = new ReadTree();
        readTree.LoadTreeList();
        maxTrees = readTree.maxTrees;
        // Each slot is either shown or hidden. Slots with an unusable source, a failed display or
        // an empty created value are also deleted from the saved list.
        for (i = 0; i < maxTrees; ++i)
        {
            if (readTree.created[i].Equals("true"))
            {
                // do we have a useable entry
                if (readTree.dataSource[i].Equals("XXXX") || string.IsNullOrEmpty(readTree.dataSource[i]))
                { // no useable source, get rid of it altogether
                    HideButton(i);
                    // get rid of the erroneous entry
                    readTree.DeleteTreeListEntry(i);
                    // The list is saved after each deletion, so one pass can write it several
                    // times.
                    readTree.ComposeAndSaveTreeListUpdate();
                }
                else
                {
                    // Becomes true only when the button, both texts and the health meter exist. If
                    // any is missing, the entry is deleted.
                    bool goodSource = false; // track if this instance is good
                    // Tree buttons
                    button = GameObject.Find("Tree" + i).GetComponent<Button>();
                    if (button != null)
                    {
                        button.enabled = true;
                        button.GetComponentInChildren<CanvasRenderer>().SetAlpha(1.0f);
                        button.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/" + readTree.treeType[i] + "_button");

                        // set the tree name and data source 
                        Text label = GameObject.Find("Tree" + i + "/TextName").GetComponent<Text>();
                        if (label != null)
                        {
                            label.text = readTree.treeName[i];
                            // set up the link to the data source to be read
                            label = GameObject.Find("Tree" + i + "/TextLocation").GetComponent<Text>();
                            if (label != null)
                            {
                                label.text = readTree.dataSource[i];
                                RawImage healthMeter = GameObject.Find("Tree" + i + "/Health").GetComponent<RawImage>();
                                if (healthMeter)
                                {
                                    // Integer math maps health to images health0 to health7: 50
                                    // gives 350/100 = 3, 99 gives 6 and 100 gives 7. The clamp
                                    // covers values outside 0 to 100.
                                    int h = (readTree.health[i] * 7) / 100;
                                    if (h > 7)
                                        h = 7;
                                    else if (h < 0)
                                        h = 0;
                                    healthMeter.GetComponent<RawImage>().texture = Resources.Load<Texture2D>("images/health" + h);
                                    goodSource = true;
                                }
                            }
                        }
                    }
                    if (!goodSource)
                    { // a valid source was not found so remove this entry after hiding it
                        HideButton(i);
                        // get rid of the erroneous entry
                        readTree.DeleteTreeListEntry(i);
                        readTree.ComposeAndSaveTreeListUpdate();
                    }
                }
            }
            else if (string.IsNullOrEmpty(readTree.created[i]))  // no tree at that location
            {   // remove this empty entry if any
                HideButton(i);
                readTree.DeleteTreeListEntry(i);
                readTree.ComposeAndSaveTreeListUpdate();
            }
            else
            {   // not used...turn off the button
                // A created value that is neither "true" nor empty hides the slot but keeps it
                // saved.
                HideButton(i);
            }
            // turn off delete buttons and boarders
            MyUIUtils.HideImage("Tree" + i + "Border");
            button = GameObject.Find("DeleteTree" + i).GetComponent<Button>();
            if (button != null)
            {
                button.enabled = false;
                button.GetComponentInChildren<CanvasRenderer>().SetAlpha(0.0f);
            }
        }

        // new tree button
        string currentSceneName = SceneManager.GetActiveScene().name;
        // set pretty fonts
        button = GameObject.Find("NewTree").GetComponent<Button>();
        Text t = button.GetComponentInChildren<Text>();
        int textSize = MyUIUtils.CalculateTextSize(MyUIUtils.mediumText);
        t.fontSize = textSize;
        // set up new tree and ok buttons also
        if (currentSceneName.Equals("NewOrOld"))
        {
            button.enabled = true;
            button.GetComponentInChildren<CanvasRenderer>().SetAlpha(1.0f);
        }
        button = GameObject.Find("OKButton").GetComponent<Button>();
        t = button.GetComponentInChildren<Text>();
        t.fontSize = textSize;
    }

    public void AddDeleteButton(int index)
    {
        // Negative indexes are ignored, so -1 can mean no tree.
        if (index < 0)
            return;
        // turn on delete buttons for existing trees and boarders
        MyUIUtils.ShowButton("DeleteTree"+index, Color.clear);
    }

    /// <summary>
    /// Hiding swaps in the empty button sprite, disables clicks and empties the texts and health
    /// meter, rather than fading the button out.
    /// </summary>
    private void HideButton(int index)
    {
        Button button = GameObject.Find("Tree" + index).GetComponent<Button>();
        if (button != null)
        {
            button.enabled = false;
            button.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/empty_button");
        }
        GameObject.Find("Tree" + index + "/TextName").GetComponent<Text>().text = string.Empty;
        GameObject.Find("Tree" + index + "/TextLocation").GetComponent<Text>().text = string.Empty;
        GameObject.Find("Tree" + index + "/Health").GetComponent<RawImage>().texture = Resources.Load<Texture2D>("images/healthempty");
    }
}
