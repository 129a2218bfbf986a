using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Toggles the shade tarp tool; on close it applies the gathered shade and cooling to the weather
/// data, logs a journal entry and deducts tarp stock.
/// </summary>
public class TarpMode : MonoBehaviour {
	
	private bool tarpMode;
	private Button tarpIcon;
	private Button temperatureBtn;
	
    private Text currentToolData;
	
	public static GameObject tarp;
	public static GameObject tarpOn;
	public static GameObject tarpModel;
	private float amountOfTarpAvailable = 0;
	
	float startTime = 0f;

	// Use this for initialization
	void Start () {
		tarpIcon = MyGameObjectManagement.GetTarpButton();
        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
		tarp = MyGameObjectManagement.GetTarp();
		tarpOn = MyGameObjectManagement.GetTarpOn();
		tarpModel = MyGameObjectManagement.GetTarpModel();
		temperatureBtn = MyGameObjectManagement.GetTemperatureButton();
	}
	
	public void OnTarpButton()
	{
		// Each press flips the mode, so the same button both opens and closes the tarp.
		tarpMode = !tarpMode;
		Button tmpToolboxButton = GameObject.Find("ToolBox").GetComponent<Button>();

		if (tarpMode)
		{
			tarpIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/tarpOn");
			Animator repeatingImageContentPanel = GameObject.Find("ToolBoxPanelContent").GetComponent<Animator>();
			bool isHidden = repeatingImageContentPanel.GetBool("isHidden");
			// Flipping the toolbox panel's isHidden collapses the toolbox once a tool is picked.
			repeatingImageContentPanel.SetBool("isHidden", !isHidden);
			
			TreeCreate.currentTool = TreeCreate.Tools.TarpTool;

			tarp.SetActive(true);
			tarpModel.SetActive(true);
			tarpOn.SetActive(false);
			// Totals start at zero on every open so only this session's shade is applied and
			// charged at close.
			TarpEffect.totalAmountOfTemperature = 0;
			TarpEffect.totalAmountOfShade = 0;
			
			// Closing every other tool keeps only one tool open; each close also commits that
			// tool's pending effect.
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

			MicroscopeMode microscopeModeScript = MyGameObjectManagement.GetMicroscopeButton().GetComponent<MicroscopeMode>();
			if (microscopeModeScript != null)
			{
				microscopeModeScript.CloseMicroscopeAndSetFalse();
			}

			amountOfTarpAvailable = ToolUtils.tarp.GetLevel();
			if (amountOfTarpAvailable <= 0)
			{
				// The returned time lets Update hide the box after three seconds; zero means no
				// box is showing.
				startTime = MyUIUtils.ShowMessageBox("Shield not available.\nBuy more shield time", "images/No");
			}
			else {
				startTime = 0f;
			}
		}
		else
		{
			CloseTarp();
			TreeCreate.currentTool = TreeCreate.Tools.NoTool;
		}
	}
	
	/// <summary>
	/// Applies and charges only when the tarp changed something, so opening and closing without use
	/// writes no journal entry.
	/// </summary>
	private void CloseTarp()
	{
		MyGameObjectManagement.GetTarpButton().GetComponent<Image>().sprite = Resources.Load<Sprite>("images/tarp");
		tarpOn.SetActive(false);
		tarpModel.SetActive(false);
		tarp.SetActive(false);
		currentToolData.text = String.Empty;
		if (TarpEffect.totalAmountOfTemperature != 0 || TarpEffect.totalAmountOfShade != 0)
		{
			MendBadWeatherData MendDataScript = GameObject.Find("MendBadWeatherPlaceHolder").GetComponent<MendBadWeatherData>();
			// Shade and temperature are negated because the tarp lowers sunshine and heat.
			MendDataScript.FixSunshineData(-TarpEffect.totalAmountOfShade);
			
			// Health change is read after each fix and summed, so the journal shows the combined
			// effect of both corrections.
			int healthScore = GrowthUtils.GetChangeInHealthValue();
			MendDataScript.FixTemperatureData(-TarpEffect.totalAmountOfTemperature);
			
			healthScore = healthScore + GrowthUtils.GetChangeInHealthValue();
		
			JournalStringEntry journalEntry = new JournalStringEntry();
			journalEntry.dateAndTime = DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
			journalEntry.description = "Used Tarp and reduced temperature by " + TarpEffect.totalAmountOfTemperature.ToString("0.0") + "C " +
											" Reduced sunshine by " + TarpEffect.totalAmountOfShade.ToString("0.0") + "hrs";
			// Negative scores already carry a minus sign; only non-negative ones get an explicit
			// plus.
			if (healthScore < 0) 
			{
				journalEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (" + healthScore + "%)";
			}
			else {
				journalEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+" + healthScore + "%)";
			}
			journalEntry.seed = (SeedUtils.GetSeedCount()).ToString() + "(+0)";
			journalEntry.icon = JournalFile.tarpToolIcon.ToString();
			journalEntry.seedIcon = JournalFile.seedIcon.ToString();
			JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, journalEntry);

			
			// Stock drops by whole shade hours, both truncated: level 5.9 with 2.7 shade gives 5 -
			// 2 = 3. It is clamped at zero.
			int levelRemaining = (int)ToolUtils.tarp.GetLevel() - ((int)TarpEffect.totalAmountOfShade);
			if (levelRemaining < 0)
			{
				levelRemaining = 0;
			}
			ToolUtils.tarp.SetLevel(levelRemaining);
			
			// Cleared after charging so a second close cannot apply or charge the same shade
			// twice.
			TarpEffect.totalAmountOfShade = 0;
			TarpEffect.totalAmountOfTemperature = 0;
		}
	}

	public void CloseTarpAndSetFalse()
	{
        tarpMode = false;
		// Flushes the effect's in-progress amounts into the totals before CloseTarp reads them.
		TarpEffect.updateTarpData();
        CloseTarp();
	}
	
	void Update () {
		// Only times out the stock message while the tarp is still the open tool.
		if (TreeCreate.currentTool == TreeCreate.Tools.TarpTool && tarpMode && startTime != 0f) {
            if (Time.time - startTime > 3f)
            {
				MyUIUtils.HideMessageBox();
				startTime = 0f;
            }
        }
	}
}
