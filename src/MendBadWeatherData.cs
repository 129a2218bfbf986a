/*
 * Lets the user correct weather and air quality readings kept in TreeCreate's static fields. Each
 * Fix method adds a step to a value or to a min/max pair, clamps the result to a range, recomputes
 * the growth factor, refreshes the matching icon and rewrites the weather button's label. After
 * the clamp, every method uses the same order: UpdateGrowthFactorWithNewWeatherData, then the
 * Set…IconIndex method, then the copy of the curr… index into the displayed index, then
 * Set…IconToDisplay(false). FixAQIData also spreads the new mean AQI over the six pollutant
 * buttons, and OnPressButton opens or closes that pollutant panel through the data animator.
 * Because the weather values are statics, every instance of this component reads and writes the
 * same values.
 */
using UnityEngine;
using UnityEngine.UI;

public class MendBadWeatherData : MonoBehaviour {
	/// <summary>
	/// Set in the Inspector. "AirQuality" opens the pollutant panel, "AirQualityIndex" closes it,
	/// and any other value makes OnPressButton do nothing; the comparison is ordinal and
	/// case-sensitive, and a null value throws on Equals.
	/// </summary>
	public string iconToChange;
	private Animator dataContentPanel;

	// Use this for initialization
	void Start () {
		// Fetched once here, so OnPressButton used before Start runs would dereference null.
		dataContentPanel = MyGameObjectManagement.GetDataAnimator ();
	}

	public void OnPressButton(){
		if(iconToChange.Equals("AirQuality")){
			OpenAQIComponentPanel();
		} else if(iconToChange.Equals("AirQualityIndex")){
			CloseAQIComponentPanel();
		}
	}

	private void OpenAQIComponentPanel(){
		// Sets isHiddenData to true on the same animator flag that LiveData.ToggleLiveData flips;
		// CloseAQIComponentPanel sets it back to false.
		dataContentPanel.SetBool ("isHiddenData", true);

		//buttons to hide if the value is <0
		if (TreeCreate.PM10 < 0) {
			MyUIUtils.HideButton("PM10");
		}
		if (TreeCreate.PM25 < 0) {
			MyUIUtils.HideButton("PM25");
		}
		if (TreeCreate.O3 < 0) {
			MyUIUtils.HideButton("O3");
		}
		if (TreeCreate.SO2 < 0) {
			MyUIUtils.HideButton("SO2");
		}
		if (TreeCreate.NO2 < 0) {
			MyUIUtils.HideButton("NO2");
		}
		if (TreeCreate.CO < 0) {
			MyUIUtils.HideButton("CO");
		}


	}

	private void CloseAQIComponentPanel(){

		dataContentPanel.SetBool ("isHiddenData", false);
	}

	public void FixSunshineData(float sunshineIncrement){

		// The step can be negative, so sunshine is clamped to 0 through GrowthUtils.maxSunshine;
		// for example, 5.5 hours plus a step of -7 gives -1.5, which is stored as 0.
		TreeCreate.sunshine += sunshineIncrement;
		if (TreeCreate.sunshine < 0f) {
			TreeCreate.sunshine = 0f;
		} else if (TreeCreate.sunshine > GrowthUtils.maxSunshine) {
			TreeCreate.sunshine = GrowthUtils.maxSunshine;
		}

		// The growth factor is recomputed from the already clamped value, and the icon index is
		// chosen only after that.
		TreeCreate.UpdateGrowthFactorWithNewWeatherData();
		TreeCreate.SetSunshineIconIndex ();
		// The copy takes whatever SetSunshineIconIndex left in currSunshineIconIndex, so it has to
		// stay after that call.
		TreeCreate.sunshineIconIndex = TreeCreate.currSunshineIconIndex;
		TreeCreate.SetSunshineIconToDisplay (false);

		//Set weather button text
		Button sunshineButton = MyGameObjectManagement.GetSunshineButton();
		Text sunshineText = sunshineButton.GetComponentInChildren<Text> ();
		// The cast truncates toward zero, so 7.9 hours shows as "7 hrs".
		sunshineText.text = (int)TreeCreate.sunshine +" hrs";
	}

	public void FixAQIData(float aqiIncrementF){
		// Rounds the step to the nearest whole number, halves away from zero. For example, 1.0
		// gives 1, 2.6 gives 3 and -2.6 gives -3.
		int aqiIncrement = (int)(aqiIncrementF < 0f ? aqiIncrementF - 0.5f : aqiIncrementF + 0.5f);
		// Both ends move by the same step, so the gap between them is kept unless a clamp cuts one
		// end.
		TreeCreate.minAQI += aqiIncrement;
		TreeCreate.maxAQI += aqiIncrement;
		// Each end is clamped on its own to 0 through the AQI column of maxAQIValue; for example,
		// min 40 and max 60 with a step of -50 become -10 and 10, then 0 and 10.
		if (TreeCreate.minAQI < 0) {
			TreeCreate.minAQI = 0;
		} else if (TreeCreate.minAQI > (int)GrowthUtils.maxAQIValue [GrowthUtils.AQIIndex]) {
			TreeCreate.minAQI = (int)GrowthUtils.maxAQIValue [GrowthUtils.AQIIndex];
		}
		if (TreeCreate.maxAQI < 0) {
			TreeCreate.maxAQI = 0;
		} else if (TreeCreate.maxAQI > (int)GrowthUtils.maxAQIValue [GrowthUtils.AQIIndex]) {
			TreeCreate.maxAQI = (int)GrowthUtils.maxAQIValue [GrowthUtils.AQIIndex];
		}

		// Dividing by 2f keeps the half, so 0 and 7 give 3.5. The clamp above keeps this mean at
		// or below the AQI column of maxAQIValue, which the last band of UpdateAQIComponentValues
		// relies on.
		float newAQI = (TreeCreate.minAQI + TreeCreate.maxAQI) / 2f;
		UpdateAQIComponentValues(newAQI);

		TreeCreate.UpdateGrowthFactorWithNewWeatherData();
		TreeCreate.SetAQIIconIndex ();
		TreeCreate.airIconIndex = TreeCreate.currAirIconIndex;
		TreeCreate.SetAQIIconToDisplay (false);

		//Set weather button text
		Button aqiButton = MyGameObjectManagement.GetAQIButton();
		Text aqiText = aqiButton.GetComponentInChildren<Text> ();
		// The label shows maxAQI, not the mean passed to the pollutant update.
		aqiText.text = TreeCreate.maxAQI +" AQI";
	}

	public void FixHumidityData(float humidityIncrementF){
		// Adding 0.5 and casting rounds positive steps to the nearest whole number: 2.6 gives 3
		// and 2.4 gives 2.
		int humidityIncrement = (int)(humidityIncrementF + 0.5f);
		TreeCreate.minHumidity += humidityIncrement;
		TreeCreate.maxHumidity += humidityIncrement;
		// Each end is clamped on its own to 0 through GrowthUtils.humidity100Percent cast to int.
		if (TreeCreate.minHumidity < 0) {
			TreeCreate.minHumidity =0;
		} else if (TreeCreate.minHumidity > (int)GrowthUtils.humidity100Percent) {
			TreeCreate.minHumidity = (int)GrowthUtils.humidity100Percent;
		}
		if (TreeCreate.maxHumidity < 0) {
			TreeCreate.maxHumidity =0;
		} else if (TreeCreate.maxHumidity > (int)GrowthUtils.humidity100Percent) {
			TreeCreate.maxHumidity = (int)GrowthUtils.humidity100Percent;
		}

		TreeCreate.UpdateGrowthFactorWithNewWeatherData();
		TreeCreate.SetHumidityIconIndex ();
		TreeCreate.humidityIconIndex = TreeCreate.currHumidityIconIndex;
		TreeCreate.SetHumidityIconToDisplay (false);

		//Set weather button text
		Button humidityButton = MyGameObjectManagement.GetHumidityButton();
		Text humidityText = humidityButton.GetComponentInChildren<Text> ();
		// Shows the pair as, for example, "40% 60%".
		humidityText.text = TreeCreate.minHumidity +"% "+ TreeCreate.maxHumidity +"%";
	}

	public void FixRainData(float rainIncrement){

		TreeCreate.rainfall += rainIncrement;
		// Rainfall has only a lower bound here; any positive total is kept.
		if (TreeCreate.rainfall < 0f) {
			TreeCreate.rainfall = 0f;
		}

		TreeCreate.UpdateGrowthFactorWithNewWeatherData();
		TreeCreate.SetRainfallIconIndex ();
		TreeCreate.rainIconIndex = TreeCreate.currRainIconIndex;
		TreeCreate.SetRainfallIconToDisplay (false);

		//Set weather button text
		Button rainfallButton = MyGameObjectManagement.GetRainfallButton();
		Text rainfallText = rainfallButton.GetComponentInChildren<Text> ();
		// Truncated to whole millimetres, so 12.8 shows as "12 mm".
		rainfallText.text = (int)TreeCreate.rainfall+" mm";
	}


	public void FixTemperatureData(float temperatureIncrement){

		TreeCreate.minTemp += temperatureIncrement;
		TreeCreate.maxTemp += temperatureIncrement;
		// Each end is clamped on its own to crazyLowTemp through crazyHighTemp, so a large step
		// can push both ends to the same limit.
		if (TreeCreate.minTemp < GrowthUtils.crazyLowTemp) {
			TreeCreate.minTemp = GrowthUtils.crazyLowTemp;
		} else if (TreeCreate.minTemp > GrowthUtils.crazyHighTemp) {
			TreeCreate.minTemp = GrowthUtils.crazyHighTemp;
		}
		if (TreeCreate.maxTemp < GrowthUtils.crazyLowTemp) {
			TreeCreate.maxTemp = GrowthUtils.crazyLowTemp;
		} else if (TreeCreate.maxTemp > GrowthUtils.crazyHighTemp) {
			TreeCreate.maxTemp = GrowthUtils.crazyHighTemp;
		}

		TreeCreate.UpdateGrowthFactorWithNewWeatherData();
		TreeCreate.SetTemperatureIconIndex ();
		TreeCreate.tempIconIndex = TreeCreate.currTempIconIndex;
		TreeCreate.SetTemperatureIconToDisplay (false);

		//Set weather button text
		Button temperatureButton = MyGameObjectManagement.GetTemperatureButton();
		Text temperatureText = temperatureButton.GetComponentInChildren<Text> ();
		// Each end is truncated toward zero, so -3.7 and 21.9 show as "-3C 21C".
		temperatureText.text = (int)TreeCreate.minTemp+"C "+ (int)TreeCreate.maxTemp+"C";
	}

	/// <summary>
	/// Turns an overall AQI into a level for each of six pollutants by piecewise linear
	/// interpolation. Every GrowthUtils band array holds one breakpoint per column: the AQIIndex
	/// column for the AQI itself and one column for each pollutant. The method finds the band
	/// newAQI falls in, takes its position within that band as a ratio, and places each pollutant
	/// at the same position between its own two breakpoints. For example, if a band runs from an
	/// AQI of 50 to 100, an AQI of 75 gives a ratio of 0.5 and puts each pollutant halfway between
	/// its breakpoints.
	/// </summary>
	private void UpdateAQIComponentValues(float newAQI){

		float pm10;
		float pm25;
		float o3;
		float co;
		float no2;
		float so2;

		int i = GrowthUtils.AQIIndex;
		int p =  GrowthUtils.PM10Index;
		int p2 = GrowthUtils.PM25Index;
		int o =  GrowthUtils.O3Index;
		int c =  GrowthUtils.COIndex;
		int n =  GrowthUtils.NO2Index;
		int s =  GrowthUtils.SO2Index;
		// Bands are tested from lowest to highest, so the first breakpoint that newAQI is below
		// picks the band. This lowest band starts at zero, so its ratio is simply newAQI divided
		// by the band's upper breakpoint.
		if (newAQI < GrowthUtils.moderateAQI [i]) {
			// split the new value between zero and moderate
			float ratio = newAQI / GrowthUtils.moderateAQI[i];
			// Only this band truncates its results to whole numbers, so a level of 37.5 is stored
			// as 37; the higher bands keep fractions.
			pm10 = (int)(GrowthUtils.moderateAQI[p] * ratio);
			pm25 = (int)(GrowthUtils.moderateAQI[p2] * ratio);
			o3 = (int)(GrowthUtils.moderateAQI[o] * ratio);
			co = (int)(GrowthUtils.moderateAQI[c] * ratio);
			no2 = (int)(GrowthUtils.moderateAQI[n] * ratio);
			so2 = (int)(GrowthUtils.moderateAQI[s] * ratio);
		} else if (newAQI < GrowthUtils.unhealthySensitiveGroupsAQI [i]) {
			// split the new value between moderate and unhealthySensitiveGroups AQI
			float ratio = (newAQI - GrowthUtils.moderateAQI [i]) / (GrowthUtils.unhealthySensitiveGroupsAQI [i] - GrowthUtils.moderateAQI [i]);
			pm10 = GrowthUtils.moderateAQI [p] +
			(GrowthUtils.unhealthySensitiveGroupsAQI [p] - GrowthUtils.moderateAQI [p]) * ratio;
			pm25 = GrowthUtils.moderateAQI [p2] +
			(GrowthUtils.unhealthySensitiveGroupsAQI [p2] - GrowthUtils.moderateAQI [p2]) * ratio;
			o3 = GrowthUtils.moderateAQI [o] +
			(GrowthUtils.unhealthySensitiveGroupsAQI [o] - GrowthUtils.moderateAQI [o]) * ratio;
			co = GrowthUtils.moderateAQI [c] +
			(GrowthUtils.unhealthySensitiveGroupsAQI [c] - GrowthUtils.moderateAQI [c]) * ratio;
			no2 = GrowthUtils.moderateAQI [n] +
			(GrowthUtils.unhealthySensitiveGroupsAQI [n] - GrowthUtils.moderateAQI [n]) * ratio;
			so2 = GrowthUtils.moderateAQI [s] +
			(GrowthUtils.unhealthySensitiveGroupsAQI [s] - GrowthUtils.moderateAQI [s]) * ratio;
		} else if (newAQI < GrowthUtils.unhealthyAQI [i]) {
			// split the new value between unhealthySensitiveGroups and unhealthy AQI
			float ratio = (newAQI - GrowthUtils.unhealthySensitiveGroupsAQI [i]) / (GrowthUtils.unhealthyAQI [i] - GrowthUtils.unhealthySensitiveGroupsAQI [i]);
			pm10 = GrowthUtils.unhealthySensitiveGroupsAQI [p] +
			(GrowthUtils.unhealthyAQI [p] - GrowthUtils.unhealthySensitiveGroupsAQI [p]) * ratio;
			pm25 = GrowthUtils.unhealthySensitiveGroupsAQI [p2] +
			(GrowthUtils.unhealthyAQI [p2] - GrowthUtils.unhealthySensitiveGroupsAQI [p2]) * ratio;
			o3 = GrowthUtils.unhealthySensitiveGroupsAQI [o] +
			(GrowthUtils.unhealthyAQI [o] - GrowthUtils.unhealthySensitiveGroupsAQI [o]) * ratio;
			co = GrowthUtils.unhealthySensitiveGroupsAQI [c] +
			(GrowthUtils.unhealthyAQI [c] - GrowthUtils.unhealthySensitiveGroupsAQI [c]) * ratio;
			no2 = GrowthUtils.unhealthySensitiveGroupsAQI [n] +
			(GrowthUtils.unhealthyAQI [n] - GrowthUtils.unhealthySensitiveGroupsAQI [n]) * ratio;
			so2 = GrowthUtils.unhealthySensitiveGroupsAQI [s] +
			(GrowthUtils.unhealthyAQI [s] - GrowthUtils.unhealthySensitiveGroupsAQI [s]) * ratio;
		} else if (newAQI < GrowthUtils.veryUnhealthyAQI [i]) {
			// split the new value between unhealthy and very unhealthy AQI
			float ratio = (newAQI - GrowthUtils.unhealthyAQI [i]) / (GrowthUtils.veryUnhealthyAQI [i] - GrowthUtils.unhealthyAQI [i]);
			pm10 = GrowthUtils.unhealthyAQI [p] +
			(GrowthUtils.veryUnhealthyAQI [p] - GrowthUtils.unhealthyAQI [p]) * ratio;
			pm25 = GrowthUtils.unhealthyAQI [p2] +
			(GrowthUtils.veryUnhealthyAQI [p2] - GrowthUtils.unhealthyAQI [p2]) * ratio;
			o3 = GrowthUtils.unhealthyAQI [o] +
			(GrowthUtils.veryUnhealthyAQI [o] - GrowthUtils.unhealthyAQI [o]) * ratio;
			co = GrowthUtils.unhealthyAQI [c] +
			(GrowthUtils.veryUnhealthyAQI [c] - GrowthUtils.unhealthyAQI [c]) * ratio;
			no2 = GrowthUtils.unhealthyAQI [n] +
			(GrowthUtils.veryUnhealthyAQI [n] - GrowthUtils.unhealthyAQI [n]) * ratio;
			so2 = GrowthUtils.unhealthyAQI [s] +
			(GrowthUtils.veryUnhealthyAQI [s] - GrowthUtils.unhealthyAQI [s]) * ratio;
		} else if (newAQI < GrowthUtils.hazardousAQI [i]) {
			// split the new value between very unhealthy and hazardous AQI
			float ratio = (newAQI - GrowthUtils.veryUnhealthyAQI [i]) / (GrowthUtils.hazardousAQI [i] - GrowthUtils.veryUnhealthyAQI [i]);
			pm10 = GrowthUtils.veryUnhealthyAQI [p] +
			(GrowthUtils.hazardousAQI [p] - GrowthUtils.veryUnhealthyAQI [p]) * ratio;
			pm25 = GrowthUtils.veryUnhealthyAQI [p2] +
			(GrowthUtils.hazardousAQI [p2] - GrowthUtils.veryUnhealthyAQI [p2]) * ratio;
			o3 = GrowthUtils.veryUnhealthyAQI [o] +
			(GrowthUtils.hazardousAQI [o] - GrowthUtils.veryUnhealthyAQI [o]) * ratio;
			co = GrowthUtils.veryUnhealthyAQI [c] +
			(GrowthUtils.hazardousAQI [c] - GrowthUtils.veryUnhealthyAQI [c]) * ratio;
			no2 = GrowthUtils.veryUnhealthyAQI [n] +
			(GrowthUtils.hazardousAQI [n] - GrowthUtils.veryUnhealthyAQI [n]) * ratio;
			so2 = GrowthUtils.veryUnhealthyAQI [s] +
			(GrowthUtils.hazardousAQI [s] - GrowthUtils.veryUnhealthyAQI [s]) * ratio;
		} else {
			// Reached when newAQI is at or above the hazardous breakpoint. The top of this band is
			// maxAQIValue, so with the clamp in FixAQIData the ratio does not exceed 1.
			float ratio = (newAQI - GrowthUtils.hazardousAQI [i]) / (GrowthUtils.maxAQIValue [i] - GrowthUtils.hazardousAQI [i]);
			pm10 = GrowthUtils.hazardousAQI [p] +
			(GrowthUtils.maxAQIValue [p] - GrowthUtils.hazardousAQI [p]) * ratio;
			pm25 = GrowthUtils.hazardousAQI [p2] +
			(GrowthUtils.maxAQIValue [p2] - GrowthUtils.hazardousAQI [p2]) * ratio;
			o3 = GrowthUtils.hazardousAQI [o] +
			(GrowthUtils.maxAQIValue [o] - GrowthUtils.hazardousAQI [o]) * ratio;
			co = GrowthUtils.hazardousAQI [c] +
			(GrowthUtils.maxAQIValue [c] - GrowthUtils.hazardousAQI [c]) * ratio;
			no2 = GrowthUtils.hazardousAQI [n] +
			(GrowthUtils.maxAQIValue [n] - GrowthUtils.hazardousAQI [n]) * ratio;
			so2 = GrowthUtils.hazardousAQI [s] +
			(GrowthUtils.maxAQIValue [s] - GrowthUtils.hazardousAQI [s]) * ratio;
		}

		// A computed level replaces the stored one only when it is lower, so raising the AQI never
		// raises a pollutant; a stored value below the computed one, including a negative one, is
		// kept.
		if (TreeCreate.PM10 > pm10) {
			TreeCreate.PM10 = pm10;
		}
		if (TreeCreate.PM25 > pm25) {
			TreeCreate.PM25 = pm25;
		}
		if (TreeCreate.O3 > o3) {
			TreeCreate.O3 = o3;
		}
		if (TreeCreate.CO > co) {
			TreeCreate.CO = co;
		}
		if (TreeCreate.NO2 > no2) {
			TreeCreate.NO2 = no2;
		}
		if (TreeCreate.SO2 > so2) {
			TreeCreate.SO2 = so2;
		}


		// Labels are written from the stored values, not the computed ones, and use the float's
		// default formatting, for example "12.5 PM10".
		Button button = GameObject.Find ("PM10").GetComponent<Button> ();
		Text text = button.GetComponentInChildren<Text>();
		text.text = TreeCreate.PM10 + " PM10";

		button = GameObject.Find ("PM25").GetComponent<Button> ();
		text = button.GetComponentInChildren<Text>();
		text.text = TreeCreate.PM25 + " PM25";

		button = GameObject.Find ("O3").GetComponent<Button> ();
		text = button.GetComponentInChildren<Text>();
		text.text = TreeCreate.O3 + " O3";

		button = GameObject.Find ("SO2").GetComponent<Button> ();
		text = button.GetComponentInChildren<Text>();
		text.text = TreeCreate.SO2 + " SO2";

		button = GameObject.Find ("NO2").GetComponent<Button> ();
		text = button.GetComponentInChildren<Text>();
		text.text = TreeCreate.NO2 + " NO2";

		button = GameObject.Find ("CO").GetComponent<Button> ();
		text = button.GetComponentInChildren<Text>();
		text.text = TreeCreate.CO + " CO";


	}
}
