/*
 * Drives the tarp shield on the tree. A click on the tarp object while the tarp tool is current
 * toggles shading. While shading, Update grows a running shade and temperature reduction each
 * frame and shows the resulting sunshine and temperature. It stops when the shade used passes the
 * bought level. Stopping, by click or by updateTarpData, adds the running amounts to static
 * totals, which TarpMode applies and clears when the tool closes. Only the instance on the tarp
 * object reacts to clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class TarpEffect : MonoBehaviour
{
    public static GameObject tarp = null;
    public static GameObject tarpOn;
    public static GameObject tarpModel;
    private static bool shading = false;
    public static float amountOfShade = 0f;
    /// <summary>
    /// A per-frame step not scaled by frame time, so the shade gained per second depends on frame
    /// rate.
    /// </summary>
    private float amountOfShadeInc = 0.0008f;
    public static float totalAmountOfShade = 0f;
    private float minimumAmountOfSunshine;
    private float amountOfShadeAvailable;
    public static float amountOfTemperature = 0f;
    private float amountOfTemperatureInc = 0.0021f;
    public static float totalAmountOfTemperature = 0f;
    private float minimumAmountOfTemperature;
    private GameObject backgroundLight;
    private Text currentToolData;

    // Use this for initialization
    void Start()
    {
        tarp = MyGameObjectManagement.GetTarp();
        tarpOn = MyGameObjectManagement.GetTarpOn();
        tarpModel = MyGameObjectManagement.GetTarpModel();
        // The static tarp set here is what OnMouseDown compares against.
        tarp.SetActive(true);

        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
        backgroundLight = GameObject.Find("BackgroundLight");
    }

    void OnMouseDown()
    {
        if (TreeCreate.currentTool == TreeCreate.Tools.TarpTool)
        {
            if (tarp == gameObject)
            {
                if (shading == true)
                {
                    shading = false;

                    // Stopping banks the run into the totals and clears it, so a later
                    // updateTarpData cannot count it again.
                    totalAmountOfShade += amountOfShade;
                    totalAmountOfTemperature += amountOfTemperature;
                    amountOfShade = 0;
                    amountOfTemperature = 0;

                    tarpModel.SetActive(true);
                    tarpOn.SetActive(false);
                    backgroundLight.SetActive(false);
                }
                else
                {
                    shading = true;

                    // Floors are fixed when shading starts: half the average temperature and half
                    // the sunshine. With min 10 and max 20 the average is 15 and the floor 7.5;
                    // with 8 hours of sunshine the floor is 4.
                    minimumAmountOfTemperature = (TreeCreate.minTemp + TreeCreate.maxTemp) * 0.25f;
                    minimumAmountOfSunshine = TreeCreate.sunshine * 0.5f;
                    amountOfShadeAvailable = ToolUtils.tarp.GetLevel();
                    amountOfShade = 0;
                    amountOfTemperature = 0;

                    tarpModel.SetActive(false);
                    tarpOn.SetActive(true);
                    backgroundLight.SetActive(true);
                }
            }
        }
        else
        {
            // A click while another tool is current only clears shading; the running amounts are
            // not banked here.
            shading = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (TreeCreate.currentTool == TreeCreate.Tools.TarpTool && shading == true)
        {
            // With 8 hours of sunshine and a floor of 4, the shade grows by 0.0008 per frame until
            // it reaches 4 hours, about 5000 frames.
            if ((TreeCreate.sunshine - (totalAmountOfShade + amountOfShade)) > minimumAmountOfSunshine)
            {
                amountOfShade += amountOfShadeInc;
            }

            float avgSunshine = TreeCreate.sunshine - (totalAmountOfShade + amountOfShade);

            // The same rule applies to temperature: with an average of 15 and a floor of 7.5, the
            // reduction grows by 0.0021 per frame for about 3572 frames.
            if ( (((TreeCreate.minTemp + TreeCreate.maxTemp) * 0.5f) - (totalAmountOfTemperature + amountOfTemperature) ) > minimumAmountOfTemperature)
            {
                amountOfTemperature += amountOfTemperatureInc;
            }

            float avgTemperature = ((TreeCreate.minTemp + TreeCreate.maxTemp) * 0.5f) - (totalAmountOfTemperature + amountOfTemperature);

            // Compared against the level read at start. Once it is exceeded, the amounts are
            // banked, shading stops and the background light goes off; the shown models are left
            // as they are.
            if ((totalAmountOfShade + amountOfShade) <= amountOfShadeAvailable)
            {
                currentToolData.text = avgSunshine.ToString("0.0") + "hrs sunshine (" + GrowthUtils.minIdealSunshine + " to " + GrowthUtils.maxIdealSunshine + ")\nAvg "
                + avgTemperature.ToString("0.0") + "C (" + GrowthUtils.minIdealTemp + " to " + GrowthUtils.maxIdealTemp + ")";
            }
            else
            {
                currentToolData.text = avgSunshine.ToString("0.0") + "hrs sunshine (" + GrowthUtils.minIdealSunshine + " to " + GrowthUtils.maxIdealSunshine
                + ")\nAvg " + avgTemperature.ToString("0.0") + "C (" + GrowthUtils.minIdealTemp + " to " + GrowthUtils.maxIdealTemp + ") You have used up the shield";
                updateTarpData();
                backgroundLight.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Folds the running amounts into the totals and stops shading. Used whenever the shield runs
    /// out or is closed, by its own button or by another tool.
    /// </summary>
    public static void updateTarpData()
    {
        totalAmountOfShade += amountOfShade;
        totalAmountOfTemperature += amountOfTemperature;
        amountOfShade = 0;
        amountOfTemperature = 0;
        shading = false;
    }
}
