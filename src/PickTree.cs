using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using HtmlAgilityPack;

/*****************************************************************
 * PickTree Class moves between this scene and the GetInternetData scene
 ****************************************************************/
public class PickTree : MonoBehaviour
{
    /// <summary>
    /// These statics outlive the scene, so NextScene can use what SelectTree read even after a
    /// reload.
    /// </summary>
    static string nameOfTree = string.Empty;
    static string prune = string.Empty;
    static string journal = string.Empty;
    static string survey = string.Empty;
    static string screenshots = string.Empty;
    /// <summary>
    /// -1 means no tree has been picked yet; NextScene does nothing until SelectTree sets it.
    /// </summary>
    static int lastIndex = -1;

    //color functions
    private ColorBlock lastColor;
    private ColorBlock tempColor;

    public int selectedTreeIndex;
    /// <summary>
    /// Border images and the loop in SelectTree assume exactly this many slots, numbered 0 to
    /// maxTrees-1.
    /// </summary>
    private int maxTrees = 3;    //set trees to 3 for now
    static private string filename;
    private bool showSelected;

    private int count = 0;

    static private float randomFloat = 0;

    // Read the data into memory for the stored tree
    public void SelectTree()
    {
        int tmpHealth, tmpSeedCount;

        // The tree list is reloaded on every call so a delete or create made elsewhere is seen.
        ReadTree r = new ReadTree();
        r.LoadTreeList();

        // If tree entry is availabe open it, else do nothing
        if (r.GetCreated(selectedTreeIndex))
        {
            // Change "backdrop" to highlight this selected tree
            MyUIUtils.ShowImage("Tree" + selectedTreeIndex + "Border");

            // Turn off backdrops for other selections
            for (int i = 0; i < maxTrees; i++)
            {
                if (selectedTreeIndex != i)
                {
                    MyUIUtils.HideImage("Tree" + i + "Border");
                }
            }

            // Read all data from the tree info store and put into memory
            filename = r.GetTreeListEntry(selectedTreeIndex, out nameOfTree, out randomFloat, out prune, out journal, out screenshots, out tmpHealth, out tmpSeedCount);
            // Only set when the slot holds a tree, so an empty slot never becomes the index
            // NextScene opens.
            lastIndex = selectedTreeIndex;  //last index that has been selected
        }
    }

    // Remove tree data from persistant data path
    // The user has a total of 3 trees that can be renamed/deleted
    public void DeleteSelectedTree(int index)
    {
        // Loads, removes and saves the list in one go; the slot's UI is cleared below to match.
        ReadTree r = new ReadTree();
        r.LoadTreeList();
        r.DeleteTreeListEntry(index);
        r.ComposeAndSaveTreeListUpdate();

        // ******** trying to delete labels too
        Button thisButton = GameObject.Find("Tree" + index).GetComponent<Button>();
        Text thisText;
        thisText = GameObject.Find("Tree" + index + "/TextName").GetComponent<Text>();
        thisText.text = string.Empty;
        thisText = GameObject.Find("Tree" + index + "/TextLocation").GetComponent<Text>();
        thisText.text = string.Empty;
        RawImage image = GameObject.Find("Tree" + index + "/Health").GetComponent<RawImage>();
        // The Health image may be absent, so only its texture is reset when it is found.
        if (image)
        {
            image.GetComponent<RawImage>().texture = Resources.Load("images/healthempty") as Texture2D;
        }
        // Disabling the button stops the emptied slot from being picked again.
        thisButton.enabled = false;
        thisButton.GetComponent<Image>().sprite = Resources.Load("images/empty_button", typeof(Sprite)) as Sprite;

        // hide the ui widgets
        MyUIUtils.HideButton("DeleteTree" + index);
        MyUIUtils.HideImage("Tree" + index + "Border");
        MyUIUtils.HideButton("ToManyTrees");
    }

    // This is the link to the tree buttons on the PlantingTrees scene
    public void PickSelectedTree(int index)
    {
        selectedTreeIndex = index;
        SelectTree();
    }

    // The tree is selected, but not open, go to GetInternetData Scene
    // before going to the digital tree.  
    public void NextScene()
    {
        // Setup the tree path for loading
        ReadTree r = new ReadTree();
        r.LoadTreeList();

        // Nothing has been picked yet, so there is no tree to open.
        if (lastIndex == -1)
            return;
        // If tree entry is availabe open it, else do nothing
        if (r.GetCreated(lastIndex))
        {
            // Copies the picked tree into GlobalControl before the scene change, since the next
            // scene reads it from there.
            GlobalControl.Instance.currentFile = filename;
            GlobalControl.Instance.currentPrune = prune;
            GlobalControl.Instance.currentJournal = journal;
            GlobalControl.Instance.currentScreenshots = screenshots;
            GlobalControl.Instance.currentName = nameOfTree;
            GlobalControl.Instance.currentIndex = lastIndex;
            GlobalControl.Instance.currentRandomFloat = randomFloat;
            GlobalControl.Instance.currentTree = r.GetTreeType(lastIndex);
            GlobalControl.Instance.currentSkipVideo = r.GetSkipVideo();
            GlobalControl.Instance.currentBarTransparency = r.GetBarTransparency();
            GlobalControl.Instance.currentHideIcons = r.GetHideIcons();
            GlobalControl.Instance.currentLocation = r.GetDataSource(lastIndex);
            GlobalControl.Instance.lastAppUseDate = r.GetLastAppUseDate(lastIndex);
            GlobalControl.Instance.health = r.GetHealth(lastIndex);
            GlobalControl.Instance.otherSeeds = r.GetOtherSeeds(lastIndex);
            GlobalControl.Instance.seeds = r.GetSeeds(lastIndex);
            GlobalControl.Instance.water = r.GetWater(lastIndex);
            GlobalControl.Instance.lightbulb = r.GetLight(lastIndex);
            GlobalControl.Instance.fertilizer = r.GetFertilizer(lastIndex);
            GlobalControl.Instance.time = r.GetTime(lastIndex);
            GlobalControl.Instance.tarp = r.GetTarp(lastIndex);
            GlobalControl.Instance.greenhouse = r.GetGreenhouse(lastIndex);
            GlobalControl.Instance.whichEmail = r.GetWhichEmail();
            GlobalControl.Instance.userDefinedEmail = r.GetEmail();
            GlobalControl.Instance.surveyComplete = r.GetSurveyComplete();
            GlobalControl.Instance.scoreSent = r.GetScoreSent();
            SceneManager.LoadScene("GetInternetData", LoadSceneMode.Single);
        }
    }
}
