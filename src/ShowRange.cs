/*
 * Drives the range panel shared by the weather data buttons. The name of the GameObject carrying
 * this component picks one of five measures: Sunshine, Temperature, AirQuality, Humidity, and any
 * other name for rainfall. OnPressOpen loads that measure's icon and a background range image,
 * writes the label and current value, sets the slider between 0 and 1 from GrowthUtils, and shows
 * only the marker texts that fit that image. It then hides the data panel and shows the range
 * panel; OnPressClose swaps them back.
 */
using System;
using System.Xml.XPath;
using UnityEngine;
using UnityEngine.UI;

public class ShowRange : MonoBehaviour {

	private Animator rangeContentPanel;
	private Animator dataContentPanel;
	
	private Button button;
	private Image image;
	private Text text;
	
	private Text label;

	void Start () {
		dataContentPanel = MyGameObjectManagement.GetDataAnimator();
		rangeContentPanel = MyGameObjectManagement.GetRangeAnimator();
		// These objects are found by name once, so they must be active when Start runs.
		button = GameObject.Find("RangeButton").GetComponent<Button>();
		image = GameObject.Find("RangeImage").GetComponent<Image>();
		text = button.GetComponentInChildren<Text>();
		
		label = GameObject.Find("RangeLabel").GetComponent<Text>();
		
		// Medium text is used for the button and label, and small text for the RangeText markers.
		int size = MyUIUtils.CalculateTextSize(MyUIUtils.mediumText);
		
		text.fontSize = size;
		label.fontSize = size;
		
		size = MyUIUtils.CalculateTextSize(MyUIUtils.smallText);
		
		// Each of the seven markers is shown once here so it can be given the small font size;
		// OnPressOpen later decides which of them stay visible.
		Text l = MyUIUtils.ShowText("RangeText0", UnityEngine.Color.black);
		l.fontSize = size;
		
		l = MyUIUtils.ShowText("RangeText1", UnityEngine.Color.black);
		l.fontSize = size;
		
		l = MyUIUtils.ShowText("RangeText2", UnityEngine.Color.black);
		l.fontSize = size;
		
		l = MyUIUtils.ShowText("RangeText3", UnityEngine.Color.black);
		l.fontSize = size;
		
		l = MyUIUtils.ShowText("RangeText4", UnityEngine.Color.black);
		l.fontSize = size;
		
		l = MyUIUtils.ShowText("RangeText5", UnityEngine.Color.black);
		l.fontSize = size;
		
		l = MyUIUtils.ShowText("RangeText6", UnityEngine.Color.black);
		l.fontSize = size;
		
	}

	//Open range graph depending on what button is displaying
	public void OnPressOpen()
	{
		string imageText;
		string imageNameText;
		
		// The slider is fixed to 0 to 1, so the GrowthUtils range values are placed as fractions
		// of the bar; the Slider clamps anything outside that span.
		Slider slider = MyUIUtils.ShowSlider("RangeSlider");
		
		slider.maxValue = 1.0f;
		slider.minValue = 0.0f;
		
		// The name of the object this component sits on, not the pressed button's label, selects
		// the measure.
		string buttonName = transform.name;
		
		if (buttonName.Equals("Sunshine"))
		{
			imageText = "images/256x256/MAXsunshine";
			imageNameText = "images/badGoodRange";
			
			label.text = "Sunshine";
			// The int cast drops the fraction, so 7.9 hours shows as "7 hrs".
			text.text = (int)TreeCreate.sunshine + " hrs";
			
			slider.value = (float)GrowthUtils.sunshineRange;
			
			// The bad-to-good image uses markers 4 and 6 only.
			MyUIUtils.HideText("RangeText0");
			MyUIUtils.HideText("RangeText1");
			MyUIUtils.HideText("RangeText2");
			MyUIUtils.HideText("RangeText3");
			MyUIUtils.ShowText("RangeText4"	, UnityEngine.Color.black);
			MyUIUtils.HideText("RangeText5");
			MyUIUtils.ShowText("RangeText6"	, UnityEngine.Color.black);
		}
		else if (buttonName.Equals("Temperature"))
		{
			imageText = "images/256x256/MAXtemperature";
			imageNameText = "images/badGoodBadRange";
			
			label.text = "Temperature";
			
			text.text = (int)TreeCreate.minTemp	+ "C / " + (int)TreeCreate.maxTemp + "C";
			
			slider.value = (float)GrowthUtils.temperatureRange;
			
			// The bad-good-bad images use markers 1, 3 and 5, the same set as for Humidity and
			// rainfall.
			MyUIUtils.HideText("RangeText0");
			MyUIUtils.ShowText("RangeText1"	, UnityEngine.Color.black);
			MyUIUtils.HideText("RangeText2");
			MyUIUtils.ShowText("RangeText3"	, UnityEngine.Color.black);
			MyUIUtils.HideText("RangeText4");
			MyUIUtils.ShowText("RangeText5"	, UnityEngine.Color.black);
			MyUIUtils.HideText("RangeText6");
		}
		else if (buttonName.Equals("AirQuality"))
		{
			imageText = "images/256x256/MAXairquality";
			label.text = "AQI";
			
			imageNameText = "images/goodBadRange";
			
			// Concatenated as it is, with no int cast, unlike the other measures.
			text.text = TreeCreate.maxAQI +"";
			
			slider.value = (float)GrowthUtils.aqiRange;
			
			// The good-to-bad image uses markers 0 and 2 only.
			MyUIUtils.ShowText("RangeText0"	, UnityEngine.Color.black);
			MyUIUtils.HideText("RangeText1");
			MyUIUtils.ShowText("RangeText2"	, UnityEngine.Color.black);
			MyUIUtils.HideText("RangeText3");
			MyUIUtils.HideText("RangeText4");
			MyUIUtils.HideText("RangeText5");
			MyUIUtils.HideText("RangeText6");

		}
		else if (buttonName.Equals("Humidity"))
		{
			imageText = "images/256x256/MAXhumidity";
			imageNameText = "images/badGoodBadRange";
			label.text = "Humidity";

			
			text.text = TreeCreate.minHumidity + "% / " + TreeCreate.maxHumidity + "%";
			
			slider.value = (float)GrowthUtils.humidityRange;
			
			MyUIUtils.HideText("RangeText0");
			MyUIUtils.ShowText("RangeText1"	, UnityEngine.Color.black);
			MyUIUtils.HideText("RangeText2");
			MyUIUtils.ShowText("RangeText3"	, UnityEngine.Color.black);
			MyUIUtils.HideText("RangeText4");
			MyUIUtils.ShowText("RangeText5"	, UnityEngine.Color.black);
			MyUIUtils.HideText("RangeText6");
		}
		else
		{
			// Any name not matched above ends here and shows rainfall.
			imageText = "images/256x256/MAXrainfall";
			imageNameText = "images/badGoodBadRange";
			label.text = "Rain";
			
			text.text = (int)TreeCreate.rainfall + " mm";

			slider.value = (float)GrowthUtils.rainfallRange;
			
			MyUIUtils.HideText("RangeText0");
			MyUIUtils.ShowText("RangeText1"	, UnityEngine.Color.black);
			MyUIUtils.HideText("RangeText2");
			MyUIUtils.ShowText("RangeText3"	, UnityEngine.Color.black);
			MyUIUtils.HideText("RangeText4");
			MyUIUtils.ShowText("RangeText5"	, UnityEngine.Color.black);
			MyUIUtils.HideText("RangeText6");
		}
		
		button.GetComponent<Image>().sprite = Resources.Load<Sprite>(imageText);
		image.sprite = Resources.Load<Sprite>(imageNameText);
		
		// The data panel hides as the range panel opens; OnPressClose reverses both flags.
		dataContentPanel.SetBool("isHiddenData", true);
		rangeContentPanel.SetBool("isHiddenRange", false);
	}

	//Close range graph
	public void OnPressClose()
	{
		dataContentPanel.SetBool("isHiddenData", false);
		rangeContentPanel.SetBool("isHiddenRange", true);
	}
}
