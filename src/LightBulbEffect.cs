using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the bulb object. A click toggles lighting, and each frame adds light while lighting
/// stays on within the cap and the bought amount.
/// </summary>
public class LightBulbEffect : MonoBehaviour
{
    public static GameObject lightBulbOn;
    public static GameObject lightBulbModel;
    public static GameObject lightBulb = null;
    /// <summary>
    /// Static, so updateLightBulbData and every instance share one lighting state.
    /// </summary>
    private static bool lighting = false;
    public static float amountOfLight = 0f;
    private float amountOfLightInc = 0.002f;
    private float amountOfLightAvailable;
    /// <summary>
    /// Field initializer, read once when the component is created.
    /// </summary>
    private float maximumAmountOfLight = GrowthUtils.maxSunshine;
    public static float totalAmountOfLight = 0f;
    private Text currentToolData;


    // Use this for initialization
    void Start()
    {
        lightBulb = MyGameObjectManagement.GetLightBulb();
        lightBulbOn = MyGameObjectManagement.GetLightBulbOn();
        lightBulbModel = MyGameObjectManagement.GetLightBulbModel();
        lightBulb.SetActive(true);

        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
    }

    void OnMouseDown()
    {
        if (TreeCreate.currentTool == TreeCreate.Tools.LightBulbTool)
        {
            // Only clicks on the registered bulb object toggle lighting.
            if (lightBulb == gameObject)
            {
                if (lighting == true)
                {
                    lighting = false;
                    // Stopping banks the current run into the session total and clears it, so a
                    // later fold-in by updateLightBulbData cannot count it again.
                    totalAmountOfLight += amountOfLight;
                    amountOfLight = 0;

                    lightBulbModel.SetActive(true);
                    lightBulbOn.SetActive(false);
                }
                else
                {
                    lighting = true;
                    amountOfLight = 0;

                    lightBulbModel.SetActive(false);
                    lightBulbOn.SetActive(true);

                    // The bought level is read on every start so the check in Update uses current
                    // stock.
                    amountOfLightAvailable = ToolUtils.lightbulb.GetLevel();
                }
            }
        }
        else
        {
            // A click while another tool is active stops any lighting left on.
            lighting = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (TreeCreate.currentTool == TreeCreate.Tools.LightBulbTool && lighting == true)
        {
            // Growth stops once bulb light plus natural sunshine reaches maxSunshine, but the
            // readout keeps updating.
            if ((totalAmountOfLight + amountOfLight + TreeCreate.sunshine) < maximumAmountOfLight)
            {
                // Grows per frame, not per second, so the rate follows the frame rate: 0.002 at 60
                // fps gives 0.12 per second.
                amountOfLight += amountOfLightInc;
            }

            float avgSunshine = totalAmountOfLight + amountOfLight + TreeCreate.sunshine;
            // When the used amount goes over the bought level, lighting stops and a notice is
            // shown. The run, with its overshoot of one increment, is banked into the total.
            if ((totalAmountOfLight + amountOfLight) <= amountOfLightAvailable)
            {
                currentToolData.text = avgSunshine.ToString("0.0") + "hrs sunshine (" + GrowthUtils.minIdealSunshine + " to " + GrowthUtils.maxIdealSunshine + ")";
            }
            else
            {
                currentToolData.text = avgSunshine.ToString("0.0") + "hrs sunshine (" + GrowthUtils.minIdealSunshine + " to " + GrowthUtils.maxIdealSunshine + ") You have used up the light";
                updateLightBulbData();
            }
        }
    }

    /// <summary>
    /// Folds the running amount into the total and stops lighting, so running out or a forced close
    /// counts the run that is still going.
    /// </summary>
    public static void updateLightBulbData()
    {
        totalAmountOfLight += amountOfLight;
        amountOfLight = 0;
        lighting = false;
    }
}
