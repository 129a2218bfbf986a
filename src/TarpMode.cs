/*
 * Runs the shield button. Opening makes the tarp the current tool, shows its objects, zeroes
 * TarpEffect's shade and temperature totals and closes every other tool. Closing can come from
 * this button or from another tool; it banks the running amounts with TarpEffect.updateTarpData
 * and then calls CloseTarp. CloseTarp lowers sunshine and temperature by the totals, journals the
 * summed health change and takes the whole hours of shade off the stored tarp level. Update hides
 * a no-level notice after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TarpMode : MonoBehaviour
{
    private Button sunshineIcon;
    private Button temperatureIcon;
    private bool tarpMode = false;
    private Button tarpBtn;
    private GameObject tarpEffect;
    public static GameObject tarpOn;
    public static GameObject tarpModel;

    private Text currentToolData;
    private float amountOfShadeAvailable;
    /// <summary>
    /// 0 means no notice is pending; otherwise it is the time ShowMessageBox returned.
    /// </summary>
    private float startTime = 0f;

    void Start()
    {
        sunshineIcon = MyGameObjectManagement.GetSunshineButton();
        temperatureIcon = MyGameObjectManagement.GetTemperatureButton();
        tarpBtn = MyGameObjectManagement.GetTarpButton();
        tarpEffect = MyGameObjectManagement.GetTarp();
        tarpOn = MyGameObjectManagement.GetTarpOn();
        tarpModel = MyGameObjectManagement.GetTarpModel();
        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
    }

    public void OnTarpButton()
    {
        tarpMode = !tarpMode;

        Button toolboxbtn = GameObject.Find("ToolBox").GetComponent<Button>();

        if (tarpMode)
        {
            tarpBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/shieldOn");

            Animator toolBoxPanelContent = GameObject.Find("ToolBoxPanelContent").GetComponent<Animator>();
            bool isHidden = toolBoxPanelContent.GetBool("isHidden");
            // Flips isHidden, so the panel toggles to its other state.
            toolBoxPanelContent.SetBool("isHidden", !isHidden);

            // Set before the other tools close; their close methods leave TreeCreate.currentTool
            // as set here.
            TreeCreate.currentTool = TreeCreate.Tools.TarpTool;

            tarpEffect.SetActive(true);
            tarpModel.SetActive(true);
            tarpOn.SetActive(false);
            // Both totals start at zero for each opening so only this session is applied and
            // charged.
            TarpEffect.totalAmountOfShade = 0;
            TarpEffect.totalAmountOfTemperature = 0;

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
            MicroscopeMode mm = MyGameObjectManagement.GetMicroscopeButton().GetComponent<MicroscopeMode>();
            if(mm != null)
            {
                mm.CloseMicroscopeAndSetFalse();
            }

            // At 0 or below the tool still opens; TarpEffect reads the same level when shading
            // starts and stops once the shade exceeds it.
            amountOfShadeAvailable = ToolUtils.tarp.GetLevel();
            if (amountOfShadeAvailable <= 0)
            {
                startTime = MyUIUtils.ShowMessageBox("Shield is not available.\nBuy more shield time", "images/No");
            }
            else
            {
                startTime = 0;
            }
        }
        else
        {
            // Banks a shade still running and stops shading, so CloseTarp sees the full totals.
            TarpEffect.updateTarpData();
            CloseTarp();
            // Only this toggle-off path clears the current tool.
            TreeCreate.currentTool = TreeCreate.Tools.NoTool;
        }
    }

    private void CloseTarp()
    {
        currentToolData.text = string.Empty;
        // A stock message still showing goes with the tool, since Update times it out only while open.
        if (startTime != 0)
        {
            MyUIUtils.HideMessageBox();
            startTime = 0;
        }
        MyGameObjectManagement.GetTarpButton().GetComponent<Image>().sprite = Resources.Load<Sprite>("images/shield");
        tarpOn.SetActive(false);
        tarpModel.SetActive(false);
        tarpEffect.SetActive(false);

        // An opening with no shade or cooling logs nothing and costs no level.
        if (TarpEffect.totalAmountOfShade != 0 || TarpEffect.totalAmountOfTemperature != 0)
        {
            MendBadWeatherData mendbadweatherdata = GameObject.Find("MendBadWeatherPlaceHolder").GetComponent<MendBadWeatherData>();

            // Both fixes are negative, lowering sunshine and temperature; the health change after
            // each is summed, e.g. +3 and -1 give +2, shown as (+2%).
            mendbadweatherdata.FixSunshineData(-TarpEffect.totalAmountOfShade);
            int healthChange = GrowthUtils.GetChangeInHealthValue();
            mendbadweatherdata.FixTemperatureData(-TarpEffect.totalAmountOfTemperature);
            healthChange += GrowthUtils.GetChangeInHealthValue();

            //--journallogentry
            JournalStringEntry tempJournalStringEntry = new JournalStringEntry();
            // The colons are escaped so they stay literal in any culture.
            tempJournalStringEntry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
            tempJournalStringEntry.description = "Used Shield and reduced sunshine by " + TarpEffect.totalAmountOfShade.ToString("0.00") + "hrs - Reduced temperature by " + TarpEffect.totalAmountOfTemperature.ToString("0.0") + "C";
            if(healthChange < 0)
            {
                tempJournalStringEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (" + healthChange + "%)";
            }
            else
            {
                tempJournalStringEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+" + healthChange + "%)";
            }
            tempJournalStringEntry.seed = SeedUtils.GetSeedCount() + "(+0)";
            tempJournalStringEntry.icon = JournalFile.tarpToolIcon.ToString();
            tempJournalStringEntry.seedIcon = JournalFile.seedIcon.ToString();
            JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, tempJournalStringEntry);

            // Charged by whole hours of shade only: level 10 with 3.9 hours gives 10 - 3 = 7, and
            // a result below 0 is stored as 0.
            int levelOfShade = ToolUtils.tarp.GetLevel() - (int)TarpEffect.totalAmountOfShade;
            if(levelOfShade < 0)
            {
                levelOfShade = 0;
            }
            ToolUtils.tarp.SetLevel(levelOfShade);

            // Cleared so a repeated close neither logs nor charges again.
            TarpEffect.totalAmountOfShade = 0;
            TarpEffect.totalAmountOfTemperature = 0;
        }
    }

    /// <summary>
    /// Other tools call this when they open; it banks and closes like the button path but leaves
    /// the caller's current tool alone.
    /// </summary>
    public void CloseTarpAndSetFalse()
    {
        TarpEffect.updateTarpData();
        tarpMode = false;
        CloseTarp();
    }

    void Update()
    {
        // The notice is timed out only while this tool is open and current.
        if (TreeCreate.currentTool == TreeCreate.Tools.TarpTool && tarpMode)
        {
            if (startTime != 0 && Time.time - startTime > 3)
            {
                MyUIUtils.HideMessageBox();
                startTime = 0;
            }
        }
    }
}
