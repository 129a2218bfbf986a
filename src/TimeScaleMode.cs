/*
 * Toggles the timescale tool from its toolbar button. Switching on swaps the button sprite, flips
 * the toolbox panel's hidden flag, makes the timescale tool current, shows the effect object and
 * closes each other tool mode it finds. Switching off, or a forced close from another tool, clears
 * the status text and hides the effect. If TimeScaleEffect.timeCount shows that time was sped up,
 * it also appends a journal entry and resets that counter.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TimeScaleMode : MonoBehaviour {
	
	/// <summary>
	/// Instance flag flipped on each click; CloseTimeScaleAndSetFalse clears it so the next click
	/// turns the tool on again.
	/// </summary>
	private bool timescaleMode;
	private Button scaleBtn;
	private GameObject timescaleEffect;
    Text currentToolData;
	
	// Use this for initialization
	void Start () {
		timescaleEffect = MyGameObjectManagement.GetTimescale();
		scaleBtn = MyGameObjectManagement.GetTimescaleButton();
        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
	}
	
	public void OnTimescaleButton()
	{
		timescaleMode = !timescaleMode;
		Button tmpToolboxButton = GameObject.Find("ToolBox").GetComponent<Button>();

		if (timescaleMode)
		{
			scaleBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/TimeController");

			Animator toolBoxPanelContent = GameObject.Find("ToolBoxPanelContent").GetComponent<Animator>();
			bool isHidden = toolBoxPanelContent.GetBool("isHidden");
			// The flag is flipped, not set, so the panel ends up in the opposite of whatever state
			// it was in before.
			toolBoxPanelContent.SetBool("isHidden", !isHidden);
			
			TreeCreate.currentTool = TreeCreate.Tools.TimescaleTool;

			timescaleEffect.SetActive(true);
			
			WateringCanMode wateringCanModeScript = MyGameObjectManagement.GetWateringCanButton().GetComponent<WateringCanMode>();
			if (wateringCanModeScript != null)
			{
				wateringCanModeScript.CloseWateringCanAndSetFalse();
			}

			PruneMode pruneModeScript = MyGameObjectManagement.GetPruneButton().GetComponent<PruneMode>();
			if (pruneModeScript != null)
			{
				pruneModeScript.ClosePruneAndSetFalse();
			}
			
			FertilizerMode fertilizerModeScript = MyGameObjectManagement.GetFertilizerButton().GetComponent<FertilizerMode>();
			if (fertilizerModeScript != null)
			{
				fertilizerModeScript.CloseFertilizerAndSetFalse();
			}
			
			GreenhouseMode greenhouseModeScript = MyGameObjectManagement.GetGreenhouseButton().GetComponent<GreenhouseMode>();
			if (greenhouseModeScript != null)
			{
				greenhouseModeScript.CloseGreenhouseAndSetFalse();
			}
			
			LightBulbMode lightBulbModeScript = MyGameObjectManagement.GetLightBulbButton().GetComponent<LightBulbMode>();
			if (lightBulbModeScript != null)
			{
				lightBulbModeScript.CloseLightBulbAndSetFalse();
			}
			
			TarpMode tarpModeScript = MyGameObjectManagement.GetTarpButton().GetComponent<TarpMode>();
			if (tarpModeScript != null)
			{
				tarpModeScript.CloseTarpAndSetFalse();
			}

			MicroscopeMode microscopeModeScript = MyGameObjectManagement.GetMicroscopeButton().GetComponent<MicroscopeMode>();
			if (microscopeModeScript != null)
			{
				microscopeModeScript.CloseMicroscopeAndSetFalse();
			}
		}
		else
		{
			CloseTimeScale();
			TreeCreate.currentTool = TreeCreate.Tools.NoTool;
		}
	}
	
	private void CloseTimeScale()
	{
        currentToolData.text = String.Empty;
		MyGameObjectManagement.GetTimescaleButton().GetComponent<Image>().sprite = Resources.Load<Sprite>("images/TimeController");
		GameObject timescaleEffect = MyGameObjectManagement.GetTimescale();
		timescaleEffect.SetActive(false);
		// timeCount becomes 1 on any frame the effect runs with a nonzero multiplier, so an entry
		// is written only if time was sped up while the tool was open; resetting it keeps a later
		// close from logging again.
		if (TimeScaleEffect.timeCount > 0)
		{
			JournalStringEntry journalEntry = new JournalStringEntry();
			journalEntry.dateAndTime = DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
			journalEntry.description = "Used Timescale";
			// Timescale use changes neither health nor seeds here, so both deltas are written as
			// zero.
			journalEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+0%)";
			journalEntry.seed = (SeedUtils.GetSeedCount()).ToString() + "(+0)";
			journalEntry.icon = JournalFile.timescaleToolIcon.ToString();
			journalEntry.seedIcon = JournalFile.seedIcon.ToString();
			JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, journalEntry);
			TimeScaleEffect.timeCount = 0;
		}
	}
	
	/// <summary>
	/// Lets other tool buttons and ToolBox.CloseAnyOpenTools shut this tool without toggling,
	/// keeping the flag in step with what is shown.
	/// </summary>
	public void CloseTimeScaleAndSetFalse()
	{
	    timescaleMode = false;
		CloseTimeScale();
	}
	
	public GameObject GetTimescale()
	{
		return this.gameObject;
	}
}
