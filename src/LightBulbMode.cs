/*
 * Runs the light bulb tool's button in the same way as the other tool modes. Opening makes the
 * light bulb the current tool, shows its objects, zeroes LightBulbEffect.totalAmountOfLight and
 * closes every other tool. Closing first banks any running light with
 * LightBulbEffect.updateLightBulbData, then calls CloseLightBulb. CloseLightBulb adds the total to
 * the sunshine data, journals the health change and takes the whole hours used off the stored
 * light bulb level. Update hides a no-level notice after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightBulbMode : MonoBehaviour
{
    private Button sunshineIcon;

    private bool lightBulbMode = false;
    private Button lightBulbBtn;
    private GameObject lightBulbEffect;
    public static GameObject lightBulbOn;
    public static GameObject lightBulbModel;

    private Text currentToolData;
    private float amountOfLightAvailable;
    /// <summary>
    /// 0 means no notice is pending; otherwise it is the time ShowMessageBox returned.
    /// </summary>
    private float startTime = 0f;

    void Start()
    {
        sunshineIcon = MyGameObjectManagement.GetSunshineButton();
        lightBulbBtn = MyGameObjectManagement.GetLightBulbButton();
        lightBulbEffect = MyGameObjectManagement.GetLightBulb();
        lightBulbOn = MyGameObjectManagement.GetLightBulbOn();
        lightBulbModel = MyGameObjectManagement.GetLightBulbModel();
        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
    }

    public void OnLightBulbButton()
    {
        lightBulbMode = !lightBulbMode;

        Button toolboxbtn = GameObject.Find("ToolBox").GetComponent<Button>();

        if (lightBulbMode)
        {
            lightBulbBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/lightBulbOn");

            Animator toolBoxPanelContent = GameObject.Find("ToolBoxPanelContent").GetComponent<Animator>();
            bool isHidden = toolBoxPanelContent.GetBool("isHidden");
            // Flips isHidden rather than setting it, so the panel toggles to its other state.
            toolBoxPanelContent.SetBool("isHidden", !isHidden);

            // Set before the other tools close; their close methods leave TreeCreate.currentTool
            // as set here.
            TreeCreate.currentTool = TreeCreate.Tools.LightBulbTool;

            lightBulbEffect.SetActive(true);
            lightBulbModel.SetActive(true);
            lightBulbOn.SetActive(false);
            // Zeroed per opening so only this session's light is charged; LightBulbEffect adds
            // each stopped run into it.
            LightBulbEffect.totalAmountOfLight = 0;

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

            // At 0 or below the tool still opens; LightBulbEffect reads the same level when
            // lighting starts and stops lighting once the use exceeds it.
            amountOfLightAvailable = ToolUtils.lightbulb.GetLevel();
            if (amountOfLightAvailable <= 0)
            {
                startTime = MyUIUtils.ShowMessageBox("Light bulb not available.\nBuy more light bulb time", "images/No");
            }
            else
            {
                startTime = 0;
            }

        }
        else
        {
            // Adds any running amount to the total and stops lighting, so CloseLightBulb also sees
            // a bulb that was left on.
            LightBulbEffect.updateLightBulbData();
            CloseLightBulb();
            // Only this toggle-off path clears the current tool.
            TreeCreate.currentTool = TreeCreate.Tools.NoTool;
        }
    }

    private void CloseLightBulb()
    {
        currentToolData.text = string.Empty;
        // A stock message still showing goes with the tool, since Update times it out only while open.
        if (startTime != 0)
        {
            MyUIUtils.HideMessageBox();
            startTime = 0;
        }
        MyGameObjectManagement.GetLightBulbButton().GetComponent<Image>().sprite = Resources.Load<Sprite>("images/lightBulb");
        lightBulbOn.SetActive(false);
        lightBulbModel.SetActive(false);
        lightBulbEffect.SetActive(false);

        // Nothing is journaled or charged when no light was produced in this session.
        if (LightBulbEffect.totalAmountOfLight != 0)
        {
            MendBadWeatherData mendbadweatherdata = GameObject.Find("MendBadWeatherPlaceHolder").GetComponent<MendBadWeatherData>();

            mendbadweatherdata.FixSunshineData(LightBulbEffect.totalAmountOfLight);
            // Read right after the sunshine fix, so the logged change reflects that fix.
            int healthChange = GrowthUtils.GetChangeInHealthValue();

            //--journallogentry
            JournalStringEntry tempJournalStringEntry = new JournalStringEntry();
            tempJournalStringEntry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
            tempJournalStringEntry.description = "Used Light bulb and produced " + LightBulbEffect.totalAmountOfLight.ToString("0.00") + "hrs of light";
            // A negative change already carries its minus sign; zero or positive values get a "+".
            if(healthChange < 0)
            {
                tempJournalStringEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (" + healthChange + "%)";
            }
            else
            {
                tempJournalStringEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+" + healthChange + "%)";
            }
            
            tempJournalStringEntry.seed = SeedUtils.GetSeedCount() + "(+0)";
            tempJournalStringEntry.icon = JournalFile.lightBulbToolIcon.ToString();
            tempJournalStringEntry.seedIcon = JournalFile.seedIcon.ToString();
            JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, tempJournalStringEntry);
            
            // Charged by whole hours: level 4 with 2.5 hours used becomes 4 - 2 = 2, and a result
            // below 0 is stored as 0.
            int levelOfLightBulb = ToolUtils.lightbulb.GetLevel() - (int)LightBulbEffect.totalAmountOfLight;
            if (levelOfLightBulb < 0)
            {
                levelOfLightBulb = 0;
            }
            ToolUtils.lightbulb.SetLevel(levelOfLightBulb);

            // Cleared so a second close in a row neither logs nor charges again.
            LightBulbEffect.totalAmountOfLight = 0;
        }
    }

    /// <summary>
    /// Other tools call this when they open; it banks and closes like the button path but leaves
    /// TreeCreate.currentTool as the caller set it.
    /// </summary>
    public void CloseLightBulbAndSetFalse()
    {
        LightBulbEffect.updateLightBulbData();
        lightBulbMode = false;
        CloseLightBulb();
    }

    void Update()
    {
        if (TreeCreate.currentTool == TreeCreate.Tools.LightBulbTool && lightBulbMode)
        {
            // Hides the notice once more than three seconds have passed since it was shown, only
            // while this tool is open and current.
            if (startTime != 0 && Time.time - startTime > 3)
            {
                MyUIUtils.HideMessageBox();
                startTime = 0;
            }
        }
    }
}
