/*
 * Animates pouring from the watering can and tallies the water and humidity poured. A click on the
 * can while the watering tool is current toggles pouring. Update then tips the can forward and
 * back, drives particle emission from the tilt, and adds per-frame amounts to the current pour.
 * When pouring stops, that pour is folded into static totals, which WateringCanMode reads and
 * clears when the tool closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class WateringCanEffect : MonoBehaviour {
	
	public static GameObject wateringCan;
	public static GameObject pouringWater;
	public static GameObject wateringCanModel;
    Text currentToolData;
	[SerializeField]
    static float tippingMax = 50f;
    [SerializeField]
    static float tipping = 20f;
    /// <summary>
    /// tippingScale starts at tipping and turns negative to tip the can back toward upright.
    /// </summary>
    private float tippingScale = tipping;
    [SerializeField]
    static float pastZero = 300f;

    /// <summary>
    /// Static so the static updateWateringCanData can stop pouring from the mode script.
    /// </summary>
    private static bool watering = false;
	
	public static float amountOfWater;
	public static float totalAmountOfWater;
	/// <summary>
	/// Per-frame increments: 250 frames of pouring add 1 mm of water; humidity grows 0.005 per
	/// frame up to a cap of 10.
	/// </summary>
	private float amountOfWaterInc = 0.004f;
	private float amountOfWaterAvailable = 0;
	
	public static float amountOfHumidity;
	public static float totalAmountOfHumidity;
	private float amountOfHumidityInc = 0.005f;
	private float maximumAmountOfHumidity;
	
	private float rInc = 0.001f;

	private Transform wateringCanTransform;
	private static ParticleSystem ps;

	// Use this for initialization
	void Start () {
		wateringCan = MyGameObjectManagement.GetWateringCan();
		pouringWater = MyGameObjectManagement.GetWateringCanPouring();
		wateringCanModel = MyGameObjectManagement.GetWateringCanModel();
		wateringCan.SetActive(true);
        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
	}
	
	void OnMouseDown()
	{
		if(TreeCreate.currentTool == TreeCreate.Tools.WateringCanTool)
		{
			ps = pouringWater.GetComponent<ParticleSystem>();
			// Only a click on the can object itself toggles pouring; stopping folds the current
			// pour into the totals.
			if ( wateringCan == this.gameObject)
			{
				if (watering)
				{
					watering = false;
					totalAmountOfWater += amountOfWater;
					totalAmountOfHumidity += amountOfHumidity;
					amountOfWater = 0;
					amountOfHumidity = 0;
				}
				else
				{
					watering = true;
					amountOfWater = 0;
					amountOfHumidity = 0;
					maximumAmountOfHumidity = 10;
					amountOfWaterAvailable = ToolUtils.water.GetLevel();
				}
			}	
		}
		else
		{
			watering = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		int emissionRate = 0;
		if(TreeCreate.currentTool == TreeCreate.Tools.WateringCanTool)
		{
			if(watering)
			{
				// Tipping can and control rotation value
				wateringCan.transform.Rotate(Vector3.forward * Time.deltaTime * tippingScale);
				Vector3 rotationValue = wateringCan.transform.localRotation.eulerAngles;
				// Euler z wraps to near 360 once the can swings back past upright, so a value
				// above 300 means the return is done: rotation resets and pouring stops. Above 50
				// the direction reverses.
				if (rotationValue.z > pastZero)
				{
					wateringCan.transform.rotation = Quaternion.identity;
					tippingScale = tipping;
					watering = false;
				}
				else if (rotationValue.z > tippingMax)
				{
					tippingScale = -tipping;
				}

				// Emission follows the tilt, e.g. 20 degrees gives a rate of 2000.
				emissionRate = (int)(rotationValue.z * 100);
				var pse = ps.emission;
				pse.rateOverTime = emissionRate;
				
				amountOfWater += amountOfWaterInc;
				amountOfHumidity += amountOfHumidityInc;
				if (amountOfHumidity > maximumAmountOfHumidity)
				{
					amountOfHumidity = maximumAmountOfHumidity;
				}
				// Displayed rain adds TreeCreate.rainfall to the poured total, and humidity adds
				// the midpoint of min and max humidity, e.g. 40 and 60 give 50 plus the poured
				// amount.
				float sumWater = totalAmountOfWater + amountOfWater + TreeCreate.rainfall;
				float sumHumidity = totalAmountOfHumidity + amountOfHumidity + ((TreeCreate.minHumidity + TreeCreate.maxHumidity)*0.5f);
				// Pouring stops once the poured total exceeds the water level read when this pour
				// began.
				if((totalAmountOfWater + amountOfWater) <= amountOfWaterAvailable)
				{
					currentToolData.text = sumWater.ToString("0.0") + "mm rain (" + GrowthUtils.minIdealRain + " to " + GrowthUtils.maxIdealRain + ")\nAvg " + sumHumidity.ToString("0") + "% humidity (" + GrowthUtils.minIdealHumidity + " to " + GrowthUtils.maxIdealHumidity + ")"; 
				}
				else 
				{
					currentToolData.text = sumWater.ToString("0.0") + "mm rain (" + GrowthUtils.minIdealRain + " to " + GrowthUtils.maxIdealRain + ")\nAvg " + sumHumidity.ToString("0") + "% humidity (" + GrowthUtils.minIdealHumidity + " to " + GrowthUtils.maxIdealHumidity + ")\nAll water has been used";
					watering = false;
				}
			}
			else if(wateringCan != null && ps != null){
				// Turn off and reset the rotation and value
				var pse = ps.emission;
				pse.rateOverTime = emissionRate;
				wateringCan.transform.rotation = Quaternion.identity;
				tippingScale = tipping;
				totalAmountOfWater += amountOfWater;
				totalAmountOfHumidity += amountOfHumidity;
				amountOfWater = 0;
				amountOfHumidity = 0;
			}
		}
	}
	
	/// <summary>
	/// Folds the current pour into the totals and stops pouring; WateringCanMode calls it before
	/// reading the totals.
	/// </summary>
	public static void updateWateringCanData()
	{
		totalAmountOfWater += amountOfWater;
		totalAmountOfHumidity += amountOfHumidity;
		amountOfWater = 0;
		amountOfHumidity = 0;
		watering = false;
	}
	
}
