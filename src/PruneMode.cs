/*
 * Runs the shears button. Opening sets prune as the current tool, turns TreeCreate's prune mode on
 * and closes every other tool. Closing can come from the button or from another tool; it turns
 * prune mode off and writes one journal entry if PruneEffect counted any cuts. Cuts are made in
 * PruneEffect, and only while TreeCreate's prune mode is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class PruneMode : MonoBehaviour
{
    private bool pruneMode = false;
    private Button prune;
    private int pruneCount = 0;

    // Use this for initialization
    void Start()
    {
        prune = MyGameObjectManagement.GetPruneButton();
    }

    public void OnPruneButton()
    {
        pruneMode = !pruneMode;

        Button toolboxbtn = GameObject.Find("ToolBox").GetComponent<Button>();

        if (pruneMode)
        {
            prune.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/Shears");

            Animator toolBoxPanelContent = GameObject.Find("ToolBoxPanelContent").GetComponent<Animator>();
            bool isHidden = toolBoxPanelContent.GetBool("isHidden");
            // Flips the isHidden flag, so the panel toggles to its other state.
            toolBoxPanelContent.SetBool("isHidden", !isHidden);

            TreeCreate.currentTool = TreeCreate.Tools.PruneTool;
            // Passes true here, which is what lets PruneEffect's clicks cut branches.
            TreeCreate.SetPruneMode(pruneMode);

            pruneCount = 0;

            //--new menu
            WateringCanMode wc = MyGameObjectManagement.GetWateringCanButton().GetComponent<WateringCanMode>();
            if(wc != null)
            {
                wc.CloseWateringCanAndSetFalse();
            }
            TimeScaleMode ts = MyGameObjectManagement.GetTimescaleButton().GetComponent<TimeScaleMode>();
            if(ts != null)
            {
                ts.CloseTimeScaleAndSetFalse();
            }
            FertilizerMode fm = MyGameObjectManagement.GetFertilizerButton().GetComponent<FertilizerMode>();
            if(fm != null)
            {
                fm.CloseFertilizerAndSetFalse();
            }
            GreenhouseMode gh = MyGameObjectManagement.GetGreenhouseButton().GetComponent<GreenhouseMode>();
            if(gh != null)
            {
                gh.CloseGreenhouseAndSetFalse();
            }
            LightBulbMode lb = MyGameObjectManagement.GetLightBulbButton().GetComponent<LightBulbMode>();
            if(lb != null)
            {
                lb.CloseLightBulbAndSetFalse();
            }
            TarpMode tp = MyGameObjectManagement.GetTarpButton().GetComponent<TarpMode>();
            if(tp != null)
            {
                tp.CloseTarpAndSetFalse();
            }
            MicroscopeMode mm = MyGameObjectManagement.GetMicroscopeButton().GetComponent<MicroscopeMode>();
            if(mm != null)
            {
                mm.CloseMicroscopeAndSetFalse();
            }
        }
        else
        {
            ClosePrune();
            // Only the button's close path clears the current tool; ClosePruneAndSetFalse leaves
            // the caller's tool in place.
            TreeCreate.currentTool = TreeCreate.Tools.NoTool;
        }
    }

    private void ClosePrune()
    {
        MyGameObjectManagement.GetPruneButton().GetComponent<Image>().sprite = Resources.Load<Sprite>("images/ShearsClosed");
        // pruneMode is already false on both close paths, so this always turns TreeCreate's prune
        // mode off.
        TreeCreate.SetPruneMode(pruneMode);

        // Reads PruneEffect's static count. Many cuts still give one entry, and zeroing the count
        // afterwards keeps a repeated close from logging again.
        if (PruneEffect.pruneCount > 0)
        {
            JournalStringEntry tempJournalStringEntry = new JournalStringEntry();
            tempJournalStringEntry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
            tempJournalStringEntry.description = "Used Shears to prune";
            tempJournalStringEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+0%)";
            tempJournalStringEntry.seed = SeedUtils.GetSeedCount() + "(+0)";
            tempJournalStringEntry.icon = JournalFile.pruneToolIcon.ToString();
            tempJournalStringEntry.seedIcon = JournalFile.seedIcon.ToString();
            JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, tempJournalStringEntry);

            PruneEffect.pruneCount = 0;
        }
    }

    public void ClosePruneAndSetFalse()
    {
        pruneMode = false;
        ClosePrune();
    }
}
