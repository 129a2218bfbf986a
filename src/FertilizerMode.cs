/*
 * Toggles the fertilizer tool from its toolbar button. Opening makes it the current tool, shows
 * the idle model, and zeroes FertilizerEffect's session total. It also closes every other tool and
 * shows a timed message box when the stock is empty. Closing folds any open run into that total,
 * applies the total as a negative AQI change, writes a journal entry and takes the used stock off
 * the fertilizer level. startTime doubles as the flag for a showing message, with zero meaning
 * none.
 */
using UnityEngine;
using UnityEngine.UI;
using TouchScript.Gestures;
using HtmlAgilityPack;
using System;
using UnityEngine.SceneManagement;

public class FertilizerMode : MonoBehaviour
{
    /// <summary>
    /// Button toggle state, flipped on each press; CloseFertilizerAndSetFalse also clears it.
    /// </summary>
    private bool fertilizerMode = false;
    private Button fertilizerBtn;
    private Button aqiIcon;
    public static GameObject fertilizerModel = null;
    public static GameObject fertilizerOn = null;
    public GameObject fertilizerEffect = null;
    private Text currentToolData;
    private float amountOfFertilizerAvailable;
    /// <summary>
    /// Time.time when the empty-stock message was shown, or zero when no message is up.
    /// </summary>
    private float startTime;

    void Start()
    {
        fertilizerEffect = MyGameObjectManagement.GetFertilizer();
        fertilizerBtn = MyGameObjectManagement.GetFertilizerButton();
        fertilizerOn = MyGameObjectManagement.GetFertilizerOn();
        aqiIcon = MyGameObjectManagement.GetAQIButton();
        fertilizerModel = MyGameObjectManagement.GetFertilizerModel();
        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
    }

    public void OnFertilizerButton()
    {
        
        fertilizerMode = !fertilizerMode;

        Button btnToolTray = GameObject.Find("ToolBox").GetComponent<Button>();
        if (fertilizerMode == true)
        {
            fertilizerBtn.GetComponent<Image>().sprite = Resources.Load("images/fertilizerOn", typeof(Sprite)) as Sprite;
            // Flips the toolbox panel's isHidden each time the tool opens, whatever its current
            // value.
            Animator animator = GameObject.Find("ToolBoxPanelContent").GetComponent<Animator>();
            bool isHidden = animator.GetBool("isHidden");
            animator.SetBool("isHidden", !isHidden);
            
            TreeCreate.currentTool = TreeCreate.Tools.FertilizerTool;
            fertilizerEffect.SetActive(true);
            fertilizerModel.SetActive(true);
            fertilizerOn.SetActive(false);                           
            // Starting the session at zero means the close deducts only what was spread during
            // this opening.
            FertilizerEffect.totalAmountOfFertilizer = 0;

            // Make sure no other tool button is activated across the toolbox
            WateringCanMode w = MyGameObjectManagement.GetWateringCanButton().GetComponent<WateringCanMode>();
            // Each other tool is closed only if its button carries the matching component.
            if (w != null)
                w.CloseWateringCanAndSetFalse();
            PruneMode pm = MyGameObjectManagement.GetPruneButton().GetComponent<PruneMode>();
            if (pm != null)
                pm.ClosePruneAndSetFalse();
            TimeScaleMode tm = MyGameObjectManagement.GetTimescaleButton().GetComponent<TimeScaleMode>();
            if (tm != null)
                tm.CloseTimeScaleAndSetFalse();
            GreenhouseMode gm = MyGameObjectManagement.GetGreenhouseButton().GetComponent<GreenhouseMode>();
            if (gm != null)
                gm.CloseGreenhouseAndSetFalse();
            LightBulbMode lm = MyGameObjectManagement.GetLightBulbButton().GetComponent<LightBulbMode>();
            if (lm != null)
                lm.CloseLightBulbAndSetFalse();
            TarpMode tpm = MyGameObjectManagement.GetTarpButton().GetComponent<TarpMode>();
            if (tpm != null)
                tpm.CloseTarpAndSetFalse();
            MicroscopeMode mm = MyGameObjectManagement.GetMicroscopeButton().GetComponent<MicroscopeMode>();
            if (mm != null)
                mm.CloseMicroscopeAndSetFalse();

            // This is the raw stock level; FertilizerEffect scales it by fertilizerToAQIScalar on
            // its own.
            amountOfFertilizerAvailable = ToolUtils.fertilizer.GetLevel();
            // With no stock the tool still opens, but the message tells the player to buy more.
            if (amountOfFertilizerAvailable <= 0)
            {
                startTime = MyUIUtils.ShowMessageBox("Fertilizer not available.\nBuy more fertilizer", "images/No");
            }
            else
            {
                startTime = 0.0f;
            }

            
        }
        else
        {
            // The open run is folded in before CloseFertilizer reads the total, so the run is
            // charged too.
            FertilizerEffect.updateFertilizerData();
            CloseFertilizer();
            TreeCreate.currentTool = TreeCreate.Tools.NoTool;
        }
    }

    private void CloseFertilizer()
    {
        this.currentToolData.text = string.Empty;
        // A stock message still showing goes with the tool, since Update times it out only while open.
        if (startTime != 0)
        {
            MyUIUtils.HideMessageBox();
            startTime = 0.0f;
        }
        MyGameObjectManagement.GetFertilizerButton().GetComponent<Image>().sprite = Resources.Load("images/fertilizer", typeof(Sprite)) as Sprite;
        fertilizerOn.SetActive(false);
        fertilizerModel.SetActive(false);
        fertilizerEffect.SetActive(false);
        // A zero total skips the AQI change, journal entry and stock deduction, for example when
        // the tool is opened and closed without spreading.
        if (FertilizerEffect.totalAmountOfFertilizer != 0)
        {
            MendBadWeatherData mbwd = GameObject.Find("MendBadWeatherPlaceHolder").GetComponent<MendBadWeatherData>();
            // Negated because the fertilizer lowers AQI by the amount spread.
            mbwd.FixAQIData(-FertilizerEffect.totalAmountOfFertilizer);
            JournalStringEntry inputData = new JournalStringEntry();
            inputData.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
            inputData.description = "Used Fertilizer and reduced AQI effect by " + FertilizerEffect.totalAmountOfFertilizer.ToString("0");
            // A negative change already carries its minus sign, while others get a "+", so 5
            // prints "(+5%)" and -3 prints "(-3%)".
            if (GrowthUtils.GetChangeInHealthValue() < 0)
                inputData.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "%" + " (" + GrowthUtils.GetChangeInHealthValue() + "%)";
            else
                inputData.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "%" + " (+" + GrowthUtils.GetChangeInHealthValue() + "%)";

            // Fertilizing leaves the seed count unchanged, hence the fixed "(+0)".
            inputData.seed = SeedUtils.GetSeedCount() + "(+0)";
            inputData.icon = JournalFile.fertilizerToolIcon.ToString();
            inputData.seedIcon = JournalFile.seedIcon.ToString();
            JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, inputData);

            // The int cast truncates, so a total of 37 with a scalar of 10 deducts 3, and a level
            // of 5 becomes 2.
            int currLevel = ToolUtils.fertilizer.GetLevel() - (int)(FertilizerEffect.totalAmountOfFertilizer / FertilizerEffect.fertilizerToAQIScalar);
            // Clamped so the stored level never goes below zero.
            if (currLevel < 0)
                currLevel = 0;
            ToolUtils.fertilizer.SetLevel(currLevel);
            // Reset so that a later close with no new spreading skips the deduction and journal
            // block.
            FertilizerEffect.totalAmountOfFertilizer = 0;
        }
    }

    /// <summary>
    /// Closes this tool from elsewhere; unlike the button's close path it leaves
    /// TreeCreate.currentTool unchanged.
    /// </summary>
    public void CloseFertilizerAndSetFalse()
    {
        FertilizerEffect.updateFertilizerData();
        fertilizerMode = false;
        CloseFertilizer();
    }

    void Update()
    {
        if (TreeCreate.currentTool == TreeCreate.Tools.FertilizerTool && fertilizerMode)
        {
            // Hides the empty-stock message three seconds after it appeared, and only while the
            // tool stays open.
            if (startTime != 0 && Time.time - startTime > 3)
            {
                MyUIUtils.HideMessageBox();
                startTime = 0.0f;
            }
        }
    }
}
