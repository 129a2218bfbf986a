/*
 * Finishes tree setup once a location is chosen. It saves the skip-video and hide-icons toggles
 * and the chosen location to the tree list, logs a "Planted seed" journal entry, and sets the seed
 * count to its start value. It then loads the tutorial, or goes straight to GetInternetData when
 * skip video is on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using HtmlAgilityPack;

public class StartTutorial : MonoBehaviour
{
    public StartTutorial()
    {
    }

    public void OnStartTutorial()
    {
        // Nothing is saved and no scene changes until a location has been chosen.
        if (GlobalControl.Instance.currentLocation.Equals(string.Empty))
            return;

        GlobalControl.Instance.currentSkipVideo = GameObject.Find("SkipVideo").GetComponent<Toggle>().isOn;
        GlobalControl.Instance.currentHideIcons = GameObject.Find("HideIcons").GetComponent<Toggle>().isOn;
        ReadTree r = new ReadTree();
        r.LoadTreeList();
        r.SetSkipVideo(GlobalControl.Instance.currentSkipVideo);
        r.SetHideIcons(GlobalControl.Instance.currentHideIcons);
        r.SetDataSource(GlobalControl.Instance.currentIndex, GlobalControl.Instance.currentLocation);
        // The tree list is saved before any scene load, so the toggles and location persist.
        r.ComposeAndSaveTreeListUpdate();

        MyDataFile df = new MyDataFile();
        bool status = df.SetAndTestPathAndFilename(MyFileUtils.GetFilePath(), GlobalControl.Instance.currentJournal);

        JournalStringEntry inputData = new JournalStringEntry();
        inputData.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
        inputData.description = "Planted seed";
        inputData.health = "Health: 100%";
        // The start value is shown both as the count and as the change, so 3 prints "3(+3)".
        inputData.seed = SeedUtils.startValueForPlantingSeed + "(+" + SeedUtils.startValueForPlantingSeed + ")";
        inputData.icon = JournalFile.plantSeedIcon.ToString();
        inputData.seedIcon = JournalFile.seedIcon.ToString();

        JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, inputData);

        GlobalControl.Instance.seeds = SeedUtils.startValueForPlantingSeed;

        // Uses the toggle value read above, not one loaded from file.
        if (GlobalControl.Instance.currentSkipVideo)
            SceneManager.LoadScene("GetInternetData", LoadSceneMode.Single);
        else
            SceneManager.LoadScene("Tutorial", LoadSceneMode.Single);
    }
}
