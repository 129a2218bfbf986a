/*
 * Runs the microscope tool's button. Opening makes the microscope the current tool and closes the
 * prune, time scale, watering can and light bulb tools. Closing can come from the button or from
 * another tool, and it restores the sprite. It writes one journal entry if PruneEffect recorded a
 * slide being opened. The click on the tree itself is handled in PruneEffect, which opens the
 * slide and sets PruneEffect.microscopeCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class MicroscopeMode : MonoBehaviour
{
    private bool microscopeMode = false;
    private Button microscope;

    // Use this for initialization
    void Start()
    {
        microscope = MyGameObjectManagement.GetMicroscopeButton();
    }

    public void OnMicroscopeButton()
    {
        microscopeMode = !microscopeMode;

        Button toolboxbtn = GameObject.Find("ToolBox").GetComponent<Button>();

        if (microscopeMode)
        {
            microscope.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/microscopeOn");

            Animator toolBoxPanelContent = GameObject.Find("ToolBoxPanelContent").GetComponent<Animator>();
            bool isHidden = toolBoxPanelContent.GetBool("isHidden");
            toolBoxPanelContent.SetBool("isHidden", !isHidden);

            // Set before the other tools are closed; their close methods do not change
            // TreeCreate.currentTool.
            TreeCreate.currentTool = TreeCreate.Tools.MicroscopeTool;

            //--new menu
            PruneMode pr = MyGameObjectManagement.GetPruneButton().GetComponent<PruneMode>();
            if(pr != null)
            {
                pr.ClosePruneAndSetFalse();
            }
            TimeScaleMode ts = MyGameObjectManagement.GetTimescaleButton().GetComponent<TimeScaleMode>();
            if(ts != null)
            {
                ts.CloseTimeScaleAndSetFalse();
            }
            WateringCanMode wc = MyGameObjectManagement.GetWateringCanButton().GetComponent<WateringCanMode>();
            if(wc != null)
            {
                wc.CloseWateringCanAndSetFalse();
            }
            LightBulbMode lb = MyGameObjectManagement.GetLightBulbButton().GetComponent<LightBulbMode>();
            if(lb != null)
            {
                lb.CloseLightBulbAndSetFalse();
            }
        }
        else
        {
            CloseMicroscope();
            // Only the toggle-off path clears the current tool; CloseMicroscopeAndSetFalse leaves
            // the caller's tool in place.
            TreeCreate.currentTool = TreeCreate.Tools.NoTool;
        }
    }

    private void CloseMicroscope()
    {
        MyGameObjectManagement.GetMicroscopeButton().GetComponent<Image>().sprite = Resources.Load<Sprite>("images/microscope");

        // PruneEffect sets the count to 1 for each slide opened rather than adding, so any number
        // of looks gives a single entry.
        if (PruneEffect.microscopeCount > 0)
        {
            JournalStringEntry tempJournalStringEntry = new JournalStringEntry();
            tempJournalStringEntry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
            tempJournalStringEntry.description = "Used Microscope";
            tempJournalStringEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+0%)";
            tempJournalStringEntry.seed = SeedUtils.GetSeedCount() + "(+0)";
            tempJournalStringEntry.icon = JournalFile.microscopeToolIcon.ToString();
            tempJournalStringEntry.seedIcon = JournalFile.seedIcon.ToString();
            JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, tempJournalStringEntry);

            // Reset so a repeated close does not log again.
            PruneEffect.microscopeCount = 0;
        }

    }

    public void CloseMicroscopeAndSetFalse()
    {
        microscopeMode = false;
        CloseMicroscope();
    }
}
