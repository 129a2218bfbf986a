/*
 * Lets the player spread fertilizer by tapping the fertilizer object while the fertilizer tool is
 * selected: one tap starts a run and the next tap ends it. Each frame of a run raises the run
 * amount and shows the resulting air quality figure. The run stops once the session total passes
 * what the stock allows. Run and session amounts are static, so FertilizerMode reads the session
 * total when the tool closes, and it calls updateFertilizerData first to fold in any open run.
 */
using UnityEngine;
using UnityEngine.UI;
using TouchScript.Gestures;
using HtmlAgilityPack;

/*****************************************************************
 * FertilizerEffect class
 ****************************************************************/
public class FertilizerEffect : MonoBehaviour
{
    public static GameObject fertilizer;
    public static GameObject spreadingFertilizer;
    public static GameObject fertilizerModel;
    /// <summary>
    /// Static, so a run started on one instance is seen by every instance and by
    /// updateFertilizerData.
    /// </summary>
    private static bool fertilizing = false;
    /// <summary>
    /// AQI reduction of the run in progress, capped at maximumAmountOfAQI and folded into
    /// totalAmountOfFertilizer when the run ends.
    /// </summary>
    public static float amountOfFertilizer;
    /// <summary>
    /// AQI reduction of all runs since FertilizerMode opened the tool, which sets it back to zero
    /// on opening.
    /// </summary>
    public static float totalAmountOfFertilizer;
    /// <summary>
    /// Cap in AQI units, set when a run starts as stock level times fertilizerToAQIScalar; for
    /// example, level 4 gives 40.
    /// </summary>
    private float amountOfFertilizerAvailable;
    private float amountOfFertilizerInc = 0.033f;
    private float maximumAmountOfAQI = 100f;
    /// <summary>
    /// AQI units per stock level, used here to build the cap and in FertilizerMode to turn the used
    /// AQI back into stock.
    /// </summary>
    public static int fertilizerToAQIScalar = 10;
    private Transform fertilizerTransform;
    private static ParticleSystem ps;
    private Text currentToolData;
    private float rInc = 0.001f;


    void Start()
    {
        fertilizer = MyGameObjectManagement.GetFertilizer();
        spreadingFertilizer = MyGameObjectManagement.GetFertilizerOn();
        fertilizerModel = MyGameObjectManagement.GetFertilizerModel();
        fertilizer.SetActive(true);
        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
    }

    void OnMouseDown()
    {
        if (TreeCreate.currentTool == TreeCreate.Tools.FertilizerTool)
        {
            // Only the object registered as the fertilizer reacts; taps on any other instance do
            // nothing.
            if (fertilizer == gameObject)
            {
                if (fertilizing)
                {
                    fertilizing = false;
                    // A tap during a run ends it and banks the run, so the next run starts from
                    // zero on top of the total.
                    totalAmountOfFertilizer += amountOfFertilizer;
                    amountOfFertilizer = 0;
                    fertilizerModel.SetActive(true);
                    spreadingFertilizer.SetActive(false);
                }
                else
                {
                    fertilizing = true;
                    amountOfFertilizer = 0;
                    // Back to the full rate, which reaching zero AQI in an earlier run set to zero.
                    amountOfFertilizerInc = 0.033f;
                    fertilizerModel.SetActive(false);
                    spreadingFertilizer.SetActive(true);
                    amountOfFertilizerAvailable = fertilizerToAQIScalar * ToolUtils.fertilizer.GetLevel(); // just to be on the safe side
                }
            }
        }
        else
        {
            // Tapping with another tool selected ends the run without adding the run amount to the
            // total.
            fertilizing = false;
        }
    }

    void Update()
    {
        if (TreeCreate.currentTool == TreeCreate.Tools.FertilizerTool)
        {
            if (fertilizing)
            {
                // At 0.033 per frame, 10 AQI units take about 303 frames.
                amountOfFertilizer += amountOfFertilizerInc;
                if (amountOfFertilizer > maximumAmountOfAQI)
                    amountOfFertilizer = maximumAmountOfAQI;
                // The shown AQI is the midpoint of the tree's AQI range less everything spread so
                // far; with a min of 20 and a max of 60 the midpoint is 40, and a total of 10 plus
                // a run of 5 shows 25.
                float tmpDesiredAQI = (TreeCreate.minAQI + TreeCreate.maxAQI) * 0.5f - (totalAmountOfFertilizer + amountOfFertilizer);
                if (tmpDesiredAQI < 0)
                {
                    tmpDesiredAQI = 0;
                    // Once AQI would drop below zero the increment is set to zero and stays zero
                    // until spreading starts again.
                    amountOfFertilizerInc = 0;
                }

                // Equality still counts as within stock; only exceeding the cap ends the run.
                if (totalAmountOfFertilizer + amountOfFertilizer <= amountOfFertilizerAvailable)
                    currentToolData.text = tmpDesiredAQI.ToString("0") + " AQI (0 to " + GrowthUtils.unhealthySensitiveGroupsAQI[GrowthUtils.AQIIndex] + ")";
                else
                {
                    currentToolData.text = tmpDesiredAQI.ToString("0") + " AQI (0 to " + GrowthUtils.unhealthySensitiveGroupsAQI[GrowthUtils.AQIIndex] + ")" + "\nYou have used up all the fertilizer";
                    // This folds the run and clears fertilizing, so the branch runs once per run.
                    updateFertilizerData();
                }
            }
        }
    }

    public static void updateFertilizerData()
    {
        // Adds the run in progress when the stock runs out or before FertilizerMode closes, so it
        // is not lost.
        totalAmountOfFertilizer += amountOfFertilizer;
        amountOfFertilizer = 0;
        fertilizing = false;
    }
}
