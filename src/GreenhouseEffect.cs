/*
 * Runs the greenhouse tool: tapping the greenhouse object while the greenhouse tool is selected
 * starts a run, and the next tap ends it. Each frame of a run warms the shown average temperature
 * toward a ceiling and dries the shown humidity toward a floor. It also spends greenhouse time and
 * stops the run once the session's time passes the stock level. Run and session amounts are
 * static, so they can be read elsewhere, and updateGreenhouseData folds a run in.
 */
using UnityEngine;
using UnityEngine.UI;
using TouchScript.Gestures;
using HtmlAgilityPack;

/*****************************************************************
 * GreenhouseEffect Class
 ****************************************************************/
public class GreenhouseEffect : MonoBehaviour
{
    private Button greenhouseBtn;
    /// <summary>
    /// Static, so the run state is shared by every instance and by updateGreenhouseData.
    /// </summary>
    static bool greenhouseMode = false;
    private GameObject greenhouseEffect;
    public static GameObject greenhouseOn;    
    public static GameObject greenhouseModel;
    public static GameObject greenhouse;
    public static float amountOfTime;
    public static float totalAmountOfTime;
    private float amountOfTimeAvailable;
    /// <summary>
    /// Time spent per frame; with a stock level of 5 a session lasts 500 frames.
    /// </summary>
    private float amountOfTimeInc = 0.01f;
    public static float amountOfTemperature;
    public static float totalAmountOfTemperature;
    /// <summary>
    /// Temperature added per frame while below the ceiling.
    /// </summary>
    private float amountOfTemperatureInc = 0.0021f;
    /// <summary>
    /// Ceiling on the shown temperature, taken from GrowthUtils.crazyHighTemp when a run starts.
    /// </summary>
    private float maximumAmountOfTemperature;
    public static float amountOfHumidity;
    public static float totalAmountOfHumidity;
    /// <summary>
    /// Humidity removed per frame while above the floor.
    /// </summary>
    private float amountOfHumidityInc = 0.01f;
    /// <summary>
    /// Floor on the shown humidity, a quarter of min plus max, which is half the midpoint.
    /// </summary>
    private float minimumAmountOfHumidity;
    private Text currentToolData;

    // Use this for initialization
    void Start()
    {
        greenhouse = MyGameObjectManagement.GetGreenhouse(); 
        greenhouseOn = MyGameObjectManagement.GetGreenhouseOn();
        greenhouseModel = MyGameObjectManagement.GetGreenhouseModel();
        greenhouse.SetActive(true);
        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
    }

    void OnMouseDown()
    {
        if (TreeCreate.currentTool == TreeCreate.Tools.GreenhouseTool)
        {
            // Only the object registered as the greenhouse reacts; taps on any other instance do
            // nothing.
            if (greenhouse == gameObject)
            {
                if (greenhouseMode)
                {
                    greenhouseMode = false;
                    // Ending a run banks all three amounts, so the next run builds on the session
                    // totals.
                    totalAmountOfTime += amountOfTime;
                    totalAmountOfTemperature += amountOfTemperature;
                    totalAmountOfHumidity += amountOfHumidity;
                    amountOfTime = 0;
                    amountOfTemperature = 0;
                    amountOfHumidity = 0;
                    greenhouseModel.SetActive(true);
                    greenhouseOn.SetActive(false);
                }
                else
                {
                    greenhouseMode = true;
                    // The raw stock level serves as the time cap, with no scalar as in the
                    // fertilizer tool.
                    amountOfTimeAvailable = ToolUtils.greenhouse.GetLevel();
                    amountOfTime = 0;
                    amountOfTemperature = 0.0f;
                    amountOfHumidity = 0.0f;                    
                    greenhouseModel.SetActive(false);
                    greenhouseOn.SetActive(true);
                    maximumAmountOfTemperature = GrowthUtils.crazyHighTemp;
                    // For example, a humidity range of 40 to 80 gives a midpoint of 60 and a floor
                    // of 30, so humidity keeps dropping until the run and session amounts reach
                    // about 30, or 3000 frames.
                    minimumAmountOfHumidity = (TreeCreate.minHumidity + TreeCreate.maxHumidity) * 0.25f;
                }
            }
        }
        else
        {
            // Tapping with another tool selected ends the run without banking it.
            greenhouseMode = false;
        }
    }


    // Update is called once per frame
    void Update()
    {
        int tmpScale = 1; //default seem to work best

        if (TreeCreate.currentTool == TreeCreate.Tools.GreenhouseTool)
        {
            if (greenhouseMode)
            {                
                // The check comes before the increment, so the temperature can pass the ceiling by
                // at most one step.
                if (totalAmountOfTemperature + amountOfTemperature + (TreeCreate.minTemp + TreeCreate.maxTemp) * 0.5f < maximumAmountOfTemperature)
                    amountOfTemperature += amountOfTemperatureInc;
                float desiredTemp = totalAmountOfTemperature + amountOfTemperature + (TreeCreate.minTemp + TreeCreate.maxTemp) * 0.5f;

                // Likewise, the humidity can fall below the floor by at most one step.
                if ((TreeCreate.minHumidity + TreeCreate.maxHumidity) * 0.5f - (totalAmountOfHumidity + amountOfHumidity) > minimumAmountOfHumidity)
                    amountOfHumidity += amountOfHumidityInc;
                float desiredHumidity = (TreeCreate.minHumidity + TreeCreate.maxHumidity) * 0.5f - (totalAmountOfHumidity + amountOfHumidity);

                // Time is spent every frame of a run, even after temperature and humidity have
                // stopped changing.
                amountOfTime += amountOfTimeInc;

                // Equality still counts as within stock; only exceeding it ends the run.
                if (totalAmountOfTime + amountOfTime <= amountOfTimeAvailable)
                    currentToolData.text = "Avg " + desiredHumidity.ToString("0") + "% humidity" +  " (" + GrowthUtils.minIdealHumidity + " to " 
                                                              + GrowthUtils.maxIdealHumidity + ")" +
                                                              "\nAvg " + desiredTemp.ToString("0.0") + "C" + " (" + GrowthUtils.minIdealTemp + " to " 
                                                              + GrowthUtils.maxIdealTemp + ")";
                else
                {
                    currentToolData.text = "Avg " + desiredHumidity.ToString("0") + "% humidity" + " (" + GrowthUtils.minIdealHumidity + " to "
                                                              + GrowthUtils.maxIdealHumidity + ")" +
                                                              "\nAvg " + desiredTemp.ToString("0.0") + "C" + " (" + GrowthUtils.minIdealTemp + " to "
                                                              + GrowthUtils.maxIdealTemp + ")" +
                                                              "\nYou have used up all of your greenhouse time";
                    updateGreenhouseData();
                }
            }
        }
    }

    /// <summary>
    /// Adds the run in progress to the totals and ends the mode, so running out of time or a close
    /// elsewhere keeps it.
    /// </summary>
    public static void updateGreenhouseData()
    {
        totalAmountOfTemperature += amountOfTemperature;
        totalAmountOfHumidity += amountOfHumidity;
        totalAmountOfTime += amountOfTime;
        amountOfTemperature = 0;
        amountOfHumidity = 0;
        amountOfTime = 0;
        // Clearing the flag stops Update's run branch, so the fold happens once.
        greenhouseMode = false;
    }
}
