/*
 * Toggles the watering-can tool from its button. Switching on shows the can objects, zeroes the
 * poured totals, makes the tool current and closes each other tool mode it finds. It warns with a
 * timed message box when no water is left. Switching off, or a forced close, first folds any pour
 * in progress into the totals and hides the can. If anything was poured, it applies rain and
 * humidity to the weather data, journals the health change and deducts the water from stock.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WateringCanMode : MonoBehaviour {
	
	/// <summary>
	/// Static, so the mode flag is shared by every instance, unlike TimeScaleMode's instance flag.
	/// </summary>
	private static bool wateringCanMode;
	private Button canBtn;
	private Button rainfallIcon;
    Text currentToolData;
	
	public static GameObject wateringCanModel;
	public static GameObject wateringCanEffect = null;
	public static GameObject wateringCanOn;

	private float amountOfWaterAvailable = 0;
	
	float startTime = 0f;

	// Use this for initialization
	void Start () {
		wateringCanEffect = MyGameObjectManagement.GetWateringCan();
		wateringCanOn = MyGameObjectManagement.GetWateringCanPouring();
		wateringCanModel = MyGameObjectManagement.GetWateringCanModel();
		canBtn = MyGameObjectManagement.GetWateringCanButton();
		rainfallIcon = MyGameObjectManagement.GetRainfallButton();
        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
	}
	
	public void OnWateringCanButton()
	{
		wateringCanMode = !wateringCanMode;
		Button tmpToolboxButton = GameObject.Find("ToolBox").GetComponent<Button>();

		if (wateringCanMode)
		{
			canBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/WateringCanPouring");

			Animator toolBoxPanelContent = GameObject.Find("ToolBoxPanelContent").GetComponent<Animator>();
			bool isHidden = toolBoxPanelContent.GetBool("isHidden");
			toolBoxPanelContent.SetBool("isHidden", !isHidden);
			
			TreeCreate.currentTool = TreeCreate.Tools.WateringCanTool;
			wateringCanEffect.SetActive(true);
			wateringCanOn.SetActive(true);
			wateringCanModel.SetActive(true);
			// Totals are zeroed on each open so a close accounts only for water poured during this
			// session.
			WateringCanEffect.totalAmountOfWater = 0;
			WateringCanEffect.totalAmountOfHumidity = 0;
			
			PruneMode pruneModeScript = MyGameObjectManagement.GetPruneButton().GetComponent<PruneMode>();
			if (pruneModeScript != null)
			{
				pruneModeScript.ClosePruneAndSetFalse();
			}

			TimeScaleMode timescaleModeScript = MyGameObjectManagement.GetTimescaleButton().GetComponent<TimeScaleMode>();
			if (timescaleModeScript != null)
			{
				timescaleModeScript.CloseTimeScaleAndSetFalse();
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
			
			// Opening still goes ahead with no water; WateringCanEffect then stops the first pour
			// after one frame, since its available level is 0. The message start time lets Update
			// hide the warning.
			amountOfWaterAvailable = ToolUtils.water.GetLevel();
			if (amountOfWaterAvailable <= 0)
			{
				startTime = MyUIUtils.ShowMessageBox("Watering Can not available. Buy more water", "images/No");
			}
			else {
				startTime = 0f;
			}
		}
		else
		{
			// Folding the pour first makes the totals read by CloseWateringCan include water still
			// being poured.
			WateringCanEffect.updateWateringCanData();
			CloseWateringCan();
			TreeCreate.currentTool = TreeCreate.Tools.NoTool;
		}
	}
	
	private void CloseWateringCan()
	{
        currentToolData.text = String.Empty;
		// A stock message still showing goes with the tool, since Update times it out only while open.
		if (startTime != 0f)
		{
			MyUIUtils.HideMessageBox();
			startTime = 0f;
		}
		MyGameObjectManagement.GetWateringCanButton().GetComponent<Image>().sprite = Resources.Load<Sprite>("images/WateringCanUpright");
		wateringCanEffect.SetActive(false);
		wateringCanOn.SetActive(false);
		wateringCanModel.SetActive(false);
		// The weather fix and journal entry happen only if something was poured; opening and
		// closing without pouring leaves stock and journal unchanged.
		if (WateringCanEffect.totalAmountOfWater != 0 || WateringCanEffect.totalAmountOfHumidity != 0)
		{
			MendBadWeatherData MendDataScript = GameObject.Find("MendBadWeatherPlaceHolder").GetComponent<MendBadWeatherData>();
			MendDataScript.FixRainData(WateringCanEffect.totalAmountOfWater);
			
			// The health change is read after each fix and summed, e.g. -2 after rain and +3 after
			// humidity logs +1.
			int healthChange = GrowthUtils.GetChangeInHealthValue();
			MendDataScript.FixHumidityData(WateringCanEffect.totalAmountOfHumidity);
			
			healthChange = healthChange + GrowthUtils.GetChangeInHealthValue();
			JournalStringEntry journalEntry = new JournalStringEntry();
			journalEntry.dateAndTime = DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
			journalEntry.description = "Used Watering Can and poured " + WateringCanEffect.totalAmountOfWater.ToString("0.00") + "mm of water and " +
										"raised humidity by " + WateringCanEffect.totalAmountOfHumidity.ToString("0") + "%";
			// Negative values carry their own minus sign; the rest get an explicit plus, so zero
			// prints as +0.
			if (healthChange < 0) 
			{
				journalEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (" + healthChange + "%)";
			}
			else {
				journalEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+" + healthChange + "%)";
			}
			journalEntry.seed = (SeedUtils.GetSeedCount()).ToString() + "(+0)";
			journalEntry.icon = JournalFile.wateringCanToolIcon.ToString();
			journalEntry.seedIcon = JournalFile.seedIcon.ToString();
			JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, journalEntry);
			
			
			// Poured water is truncated to whole units before subtraction, e.g. level 10 with 3.9
			// poured leaves 7; results below zero clamp to 0.
			int levelRemaining = ToolUtils.water.GetLevel() - ((int)WateringCanEffect.totalAmountOfWater);
			if (levelRemaining < 0)
			{
				levelRemaining = 0;
			}
			ToolUtils.water.SetLevel(levelRemaining);
			
			// Cleared so a later close without pouring skips this block.
			WateringCanEffect.totalAmountOfWater = 0;
			WateringCanEffect.totalAmountOfHumidity = 0;
		}
	}

	/// <summary>
	/// Forced close used by other tools; like the toggle-off path, it folds the current pour before
	/// closing.
	/// </summary>
	public void CloseWateringCanAndSetFalse()
	{
		WateringCanEffect.updateWateringCanData();
        wateringCanMode = false;
        CloseWateringCan();
	}

	void Update () {
		// A nonzero startTime marks a pending warning; once more than 3 seconds have passed it is
		// hidden and the marker cleared.
		if (TreeCreate.currentTool == TreeCreate.Tools.WateringCanTool && wateringCanMode && startTime != 0f) {
            if (Time.time - startTime > 3f)
            {
				MyUIUtils.HideMessageBox();
				startTime = 0f;
            }
        }
	}
}
