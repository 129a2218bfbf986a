/*
 * Runs the greenhouse tool's button. Opening makes greenhouse the current tool, shows its objects,
 * zeroes GreenhouseEffect's temperature and humidity totals and closes every other tool. Closing
 * can come from this button or from another tool calling CloseGreenhouseAndSetFalse; it calls
 * GreenhouseEffect.updateGreenhouseData and then CloseGreenhouse. CloseGreenhouse applies any
 * gathered totals to the weather data, writes a journal entry and charges the stored greenhouse
 * level. Update hides a no-level notice after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class GreenhouseMode : MonoBehaviour
{
    private Button temperatureIcon;
    private Button humidityIcon;

    private bool greenhouseMode = false;
    private Button greenhouseBtn;
    private GameObject greenhouseEffect;
    public static GameObject greenhouseOn;
    public static GameObject greenhouseModel;

    private Text currentToolData;
    private float amountOfGreenhouseAvailable;
    /// <summary>
    /// Holds the time returned by MyUIUtils.ShowMessageBox when the no-level notice is shown; 0
    /// means no notice is pending, so every path that hides the notice sets it back to 0.
    /// </summary>
    private float startTime = 0f;

    void Start()
    {
        temperatureIcon = MyGameObjectManagement.GetTemperatureButton();
        greenhouseEffect = MyGameObjectManagement.GetGreenhouse();
        greenhouseOn = MyGameObjectManagement.GetGreenhouseOn();
        greenhouseModel = MyGameObjectManagement.GetGreenhouseModel();
        greenhouseBtn = MyGameObjectManagement.GetGreenhouseButton();
        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
    }

    public void OnGreenhouseButton()
    {
        greenhouseMode = !greenhouseMode;

        Button toolboxbtn = GameObject.Find("ToolBox").GetComponent<Button>();

        if (greenhouseMode)
        {
            greenhouseBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/greenhouseOn");

            Animator toolBoxPanelContent = GameObject.Find("ToolBoxPanelContent").GetComponent<Animator>();
            bool isHidden = toolBoxPanelContent.GetBool("isHidden");
            // Flips the animator's isHidden flag instead of setting it, so the panel goes to
            // whichever state it was not in.
            toolBoxPanelContent.SetBool("isHidden", !isHidden);

            // Set before the other tools are closed; their close methods leave
            // TreeCreate.currentTool alone, so it stays on the greenhouse tool.
            TreeCreate.currentTool = TreeCreate.Tools.GreenhouseTool;

            greenhouseEffect.SetActive(true);
            greenhouseModel.SetActive(true);
            greenhouseOn.SetActive(false);
            // Each opening starts from zero so CloseGreenhouse charges only what this session
            // gathered.
            GreenhouseEffect.totalAmountOfTemperature = 0;
            GreenhouseEffect.totalAmountOfHumidity = 0;

            //--new menu
            WateringCanMode wc = MyGameObjectManagement.GetWateringCanButton().GetComponent<WateringCanMode>();
            if(wc != null)
            {
                wc.CloseWateringCanAndSetFalse();
            }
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
            FertilizerMode fm = MyGameObjectManagement.GetFertilizerButton().GetComponent<FertilizerMode>();
            if(fm != null)
            {
                fm.CloseFertilizerAndSetFalse();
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

            // With a level of 0 or below the tool still opens, but a notice is shown and its time
            // kept for Update.
            amountOfGreenhouseAvailable = ToolUtils.greenhouse.GetLevel();
            if (amountOfGreenhouseAvailable <= 0)
            {
                startTime = MyUIUtils.ShowMessageBox("Greenhouse not available.\nBuy more greenhouse time", "images/No");
            }
            else
            {
                startTime = 0;
            }
        }
        else
        {
            // updateGreenhouseData runs before CloseGreenhouse reads GreenhouseEffect's totals,
            // the same order CloseGreenhouseAndSetFalse uses.
            GreenhouseEffect.updateGreenhouseData();
            CloseGreenhouse();
            // Only this toggle-off path clears the current tool; a close forced by another tool
            // keeps the tool that caller just set.
            TreeCreate.currentTool = TreeCreate.Tools.NoTool;
        }
    }

    /// <summary>
    /// Can be called when already closed: the journal and charge block runs only while a total is
    /// nonzero, and the totals are zeroed at its end.
    /// </summary>
    private void CloseGreenhouse()
    {
        currentToolData.text = string.Empty;
        // A stock message still showing goes with the tool, since Update times it out only while open.
        if (startTime != 0)
        {
            MyUIUtils.HideMessageBox();
            startTime = 0;
        }
        MyGameObjectManagement.GetGreenhouseButton().GetComponent<Image>().sprite = Resources.Load<Sprite>("images/greenhouse");
        greenhouseOn.SetActive(false);
        greenhouseModel.SetActive(false);
        greenhouseEffect.SetActive(false);

        if (GreenhouseEffect.totalAmountOfTemperature != 0 || GreenhouseEffect.totalAmountOfHumidity != 0)
        {
            MendBadWeatherData mendbadweatherdata = GameObject.Find("MendBadWeatherPlaceHolder").GetComponent<MendBadWeatherData>();

            // Temperature is raised by its total and humidity lowered by its total, and the health
            // change read after each fix is summed, e.g. -2 then +5 gives +3.
            mendbadweatherdata.FixTemperatureData(GreenhouseEffect.totalAmountOfTemperature);
            int healthChange = GrowthUtils.GetChangeInHealthValue();
            mendbadweatherdata.FixHumidityData(-GreenhouseEffect.totalAmountOfHumidity);
            healthChange += GrowthUtils.GetChangeInHealthValue();

            //--journallogentry
            JournalStringEntry tempJournalStringEntry = new JournalStringEntry();
            // The colons are escaped so they stay literal instead of becoming the culture's time
            // separator.
            tempJournalStringEntry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
            tempJournalStringEntry.description = "Used Greenhouse and Increased temperature by " + GreenhouseEffect.totalAmountOfTemperature.ToString("0.0") + "C  Reduced humidity by " + GreenhouseEffect.totalAmountOfHumidity.ToString("0.0") + "% ";
            // A negative change already carries its minus sign, so only zero or positive values
            // get a "+", giving (+0%) or (-4%).
            if(healthChange < 0)
            {
                tempJournalStringEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (" + healthChange + "%)";
            }
            else
            {
                tempJournalStringEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+" + healthChange + "%)";
            }
            
            tempJournalStringEntry.seed = SeedUtils.GetSeedCount() + "(+0)";
            tempJournalStringEntry.icon = JournalFile.greenhouseToolIcon.ToString();
            tempJournalStringEntry.seedIcon = JournalFile.seedIcon.ToString();
            JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, tempJournalStringEntry);

            // Time is truncated before being taken off, then clamped at 0: level 5 with 2.7 used
            // gives 5 - 2 = 3, and level 1 with 3.4 used gives -2, stored as 0.
            int levelOfGreenhouse = ToolUtils.greenhouse.GetLevel() - (int)GreenhouseEffect.totalAmountOfTime;
            if(levelOfGreenhouse < 0)
            {
                levelOfGreenhouse = 0;
            }
            ToolUtils.greenhouse.SetLevel(levelOfGreenhouse);

            // Cleared after charging so a repeated close neither logs nor charges again.
            GreenhouseEffect.totalAmountOfTemperature = 0;
            GreenhouseEffect.totalAmountOfHumidity = 0;
            GreenhouseEffect.totalAmountOfTime = 0;
        }
    }

    /// <summary>
    /// Other tools call this when they open; it runs the same update and close as the button but
    /// does not reset TreeCreate.currentTool.
    /// </summary>
    public void CloseGreenhouseAndSetFalse()
    {
        GreenhouseEffect.updateGreenhouseData();
        greenhouseMode = false;
        CloseGreenhouse();
    }

    void Update()
    {
        // The notice is timed out only while this tool is open and current.
        if (TreeCreate.currentTool == TreeCreate.Tools.GreenhouseTool && greenhouseMode)
        {
            if (startTime != 0 && Time.time - startTime > 3)
            {
                MyUIUtils.HideMessageBox();
                startTime = 0;
            }
        }
    }
}
