using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using HtmlAgilityPack;

public class StartPickLocation : MonoBehaviour
{
    // The user has entered a name for their tree and it will be saved first
    public void OnStartPickLocation()
    {
        InputField inputfield = GameObject.Find("InputField").GetComponent<InputField>();
        // A tree with no name is not created.
        if (inputfield.text.Equals(string.Empty))
            return;
        // Get the data to set the new tree listing
        ReadTree r = new ReadTree();
        r.LoadTreeList();
        // The new tree goes into the first free slot that ReadTree reports.
        int index = r.FindEmptyTree();

        // Set up a randomFloat for the health meter and other uses as the tree listing is created
        UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
        // Range with int arguments returns -50 to 49, so the value is -25.0 to 24.5 in steps of
        // 0.5; e.g. 17 gives 8.5.
        float randomFloat = UnityEngine.Random.Range(-50, 50) / 2f;

        r.SetTreeListEntry(index, inputfield.text, GlobalControl.Instance.currentTree, randomFloat); //empty location for now 

        // load the new tree listing into the memory
        string dummy;
        string prune = string.Empty;
        string journal = string.Empty;
        string survey = string.Empty;
        string screenshots = string.Empty;
        int health, seedCount;
        // Reading the entry back takes the file names that SetTreeListEntry produced; the returned
        // name goes into dummy because the typed name is used.
        GlobalControl.Instance.currentFile = r.GetTreeListEntry(index, out dummy, out randomFloat, out prune, out journal, out screenshots, out health, out seedCount);

        GlobalControl.Instance.currentPrune = prune;
        GlobalControl.Instance.currentJournal = journal;
        GlobalControl.Instance.currentScreenshots = screenshots;
        GlobalControl.Instance.currentName = inputfield.text;

        GlobalControl.Instance.currentIndex = index;
        GlobalControl.Instance.currentRandomFloat = randomFloat;
        GlobalControl.Instance.currentSkipVideo = r.GetSkipVideo();

        // A new tree counts as used now, both in memory and in the saved list.
        GlobalControl.Instance.lastAppUseDate = System.DateTime.Now;
        r.SetLastAppUseDate(GlobalControl.Instance.lastAppUseDate, index);

        GlobalControl.Instance.health = health;

        GlobalControl.Instance.seeds = r.GetSeeds(index);
        GlobalControl.Instance.otherSeeds = r.GetOtherSeeds(index);
        GlobalControl.Instance.water = r.GetWater(index);
        GlobalControl.Instance.lightbulb = r.GetLight(index);
        GlobalControl.Instance.fertilizer = r.GetFertilizer(index);
        GlobalControl.Instance.time = r.GetTime(index);
        GlobalControl.Instance.tarp = r.GetTarp(index);
        GlobalControl.Instance.greenhouse = r.GetGreenhouse(index);

        GlobalControl.Instance.currentBarTransparency = r.GetBarTransparency();
        GlobalControl.Instance.currentHideIcons = r.GetHideIcons();
        GlobalControl.Instance.currentLocation = r.GetDataSource(index);
        // Saving comes last so every Set call above is included.
        r.ComposeAndSaveTreeListUpdate();
        SceneManager.LoadScene("PickLocation", LoadSceneMode.Single);
    }

}
