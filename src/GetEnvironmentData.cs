/*
 * Fetches one day's weather and air-quality figures for a named location by scraping web pages,
 * and returns them as min/max pairs. EnvironmentClass.FindEnvironment calls
 * GetEnvironmentalData.GetScrapedWeatherAndAQI, which first downloads a settings text file of
 * semicolon-separated lines. From that file it reads the page URLs and the XPath keys that pick
 * values out of each page. The weather page yields six floats and the AQI page thirteen, and
 * together they make the 19-entry list that FindEnvironment unpacks by position. The scraper keeps
 * the settings download, URLs, keys and daylight slot indexes in static fields, so the settings
 * must be loaded before any scrape runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using HtmlAgilityPack;

/// <summary>
/// Holds one location's results once FindEnvironment succeeds. After a false return, every getter
/// still gives whatever the fields held before, which is zero for a new instance.
/// </summary>
public class EnvironmentClass
{
	float minTemp;
	float maxTemp;
	int minHumidity;
	int maxHumidity;
	int minAQI;
	int maxAQI;
	float sunshine;
	float rainfall;

	float minPM25;
	float maxPM25;
	float minPM10;
	float maxPM10;
	float minO3;
	float maxO3;
	float minNO2;
	float maxNO2;
	float minSO2;
	float maxSO2;
	float minCO;
	float maxCO;

	string location;

	public EnvironmentClass()
	{
		
	}

	/// <summary>
	/// Returns false when the connectivity check fails or the scraper returns null, and then
	/// changes only location. Values are taken by position: 0–1 temperatures, 2 rain, 3 sunshine
	/// hours, 4–5 humidity, 6 AQI, then six min/max pollutant pairs in 7–18.
	/// </summary>
	public bool FindEnvironment(string	loc)
	{
		location = loc;

		if (!HaveConnection())
			return false;

		List<float> data = GetEnvironmentalData.GetScrapedWeatherAndAQI(loc);
		if (data == null)
			return false;

		minTemp = data[0];
		maxTemp = data[1];
		rainfall = data[2];
		sunshine = data[3];
		// Humidity and AQI arrive as floats and are truncated toward zero, so 64.9 becomes 64.
		minHumidity = (int)data[4];
		maxHumidity = (int)data[5];
		minAQI = (int)data[6];
		// The AQI page gives a single value, so both ends of the range hold it.
		maxAQI = minAQI;
		if (data.Count == 19)
		{
			minPM25 = data[7];
			maxPM25 = data[8];
			minPM10 = data[9];
			maxPM10 = data[10];
			minO3 = data[11];
			maxO3 = data[12];
			minNO2 = data[13];
			maxNO2 = data[14];
			minSO2 = data[15];
			maxSO2 = data[16];
			minCO = data[17];
			maxCO = data[18];
		}
		else
		{
			// -1 marks the pollutants as unknown. GetInternetData averages each pair, which keeps
			// -1, and leaves negative values out of the journal.
			minPM25 = maxPM25 = minPM10 = maxPM10 = minO3 = maxO3 = minNO2 = maxNO2 = minSO2 = maxSO2 = minCO = maxCO = -1f;
		}
		return true;
	}

	public KeyValuePair<float, float> GetEnvironmentTemperatures()
	{
		return new KeyValuePair<float, float> (minTemp, maxTemp);
	}

	public KeyValuePair<int, int> GetEnvironmentHumidity()
	{
		return new KeyValuePair<int, int> (minHumidity, maxHumidity);
	}

	public KeyValuePair<int, int> GetEnvironmentAQI()
	{
		return new KeyValuePair<int, int> (minAQI, maxAQI);
	}
	public KeyValuePair<float, float> GetEnvironmentPM10()
	{
		return new KeyValuePair<float, float> (minPM10, maxPM10);
	}
	public KeyValuePair<float, float> GetEnvironmentPM25()
	{
		return new KeyValuePair<float, float> (minPM25, maxPM25);
	}
	public KeyValuePair<float, float> GetEnvironmentO3()
	{
		return new KeyValuePair<float, float> (minO3, maxO3);
	}
	public KeyValuePair<float, float> GetEnvironmentSO2()
	{
		return new KeyValuePair<float, float> (minSO2, maxSO2);
	}
	public KeyValuePair<float, float> GetEnvironmentNO2()
	{
		return new KeyValuePair<float, float> (minNO2, maxNO2);
	}
	public KeyValuePair<float, float> GetEnvironmentCO()
	{
		return new KeyValuePair<float, float> (minCO, maxCO);
	}
	public float GetEnvironmentRainfall()
	{
		return rainfall;
	}
	public float GetEnvironmentSunshine()
	{
		return sunshine;
	}

	/// <summary>
	/// Any failure to open the test page, whatever its cause, is reported as no connection; the
	/// opened stream is closed at once without being read.
	/// </summary>
	public static bool HaveConnection()
	{
		try
		{
			using (var client = new WebClient())
			using (var stream = client.OpenRead("http://www.google.com"))
			{
				return true;
			}
		}
		catch
		{
			return false;
		}
	}
}

/// <summary>
/// All scraping state is static, so every call shares the last loaded settings, URLs and keys.
/// </summary>
internal static class GetEnvironmentalData
{
	/// <summary>
	/// These are sentinels placed first in a result list: -1 for unusable AQI data, -2 when the AQI
	/// page cannot be opened, and 100 as the first weather value when the weather page failed.
	/// Callers compare only the first element.
	/// </summary>
	public static float defaultBadAQIData = -1;
	public static float defaultNoAQIConnection = -2;
	public static float defaultBadWeather = 100;
	static string locationWeatherURL;
	static string weatherURL;
	static string locationAQIURL;
	static string AQIURL;
	static float maxAQI = 500;

	static string maxTempKey;
	static string minTempKey;
	static string rainKey;
	static string cloudKey;
	static string humidityKey;
	static string AQIValueKey;
	static string AQILevelKey;
	static string maxPM25Key;
	static string minPM25Key;
	static string maxPM10Key;
	static string minPM10Key;
	static string maxO3Key;
	static string minO3Key;
	static string maxNO2Key;
	static string minNO2Key;
	static string maxSO2Key;
	static string minSO2Key;
	static string maxCOKey;
	static string minCOKey;

	/// <summary>
	/// The daylight slot range is set while the rain line is read and used for the cloud average;
	/// the slots are eight 3-hour blocks of the day.
	/// </summary>
	static int startIndex, finishIndex;
	static float hours, rain;

	/// <summary>
	/// Holds the last download, which is either the settings file read by GetScrapeElement or a
	/// historical file. GetHistoricalData overwrites it, so settings lookups must finish first, as
	/// GetScrapedWeatherAndAQI arranges.
	/// </summary>
	static WWW www;

	/// <summary>
	/// Returns six floats: min temperature, max temperature, rain, sunshine hours, min humidity and
	/// max humidity. If the page cannot be fetched or lacks a temperature or rain node, it returns
	/// a fallback row whose first value is defaultBadWeather, and the caller treats that as a
	/// failure.
	/// </summary>
	public static List<float> WeatherData(string url)
	{
		List<float> result = new List<float>();

		HtmlDocument doc = new HtmlDocument();
		try
		{
			var cookedHtml = GetText(url);
			doc.LoadHtml(cookedHtml);
			// A page without its temperatures or rain line is taken as a failed load too.
			if (GetScrapedData (doc, maxTempKey) == null || GetScrapedData (doc, minTempKey) == null || GetScrapedData (doc, rainKey) == null)
				doc = null;
		}
		catch (Exception)
		{
			doc = null;
		}

		if (doc == null)
		{
			// In this fallback row the caller checks only the first entry, the sentinel.
			result.Add (defaultBadWeather);
			result.Add (0);
			result.Add (0);
			result.Add (1);
			result.Add (90);
			result.Add (defaultBadWeather);
		}
		else
		{
			// temperature
			string maxTempString = GetScrapedData (doc, maxTempKey);
			string minTempString = GetScrapedData (doc, minTempKey);

			//Rain, Min temperature, Max temperature, Sunrise, Sunset
			string rainString = GetScrapedData (doc, rainKey); 
			if (rainString != null)
			{
				// The rain text must hold "Rain:", then spaces, then the number, then a space;
				// "... Rain: 2.5 mm ..." gives 2.5.
				rain = FindFloatValue (rainString, "Rain:", ' ');

				// Each time is the text after its label up to the next space, so it must be in a
				// form TimeSpan.Parse accepts, such as 06:15.
				string sunriseString = FindTimeValue (rainString, "Sunrise:", "AM");
				string sunsetString = FindTimeValue (rainString, "Sunset:", "PM");

				TimeSpan sunrise = TimeSpan.Parse(sunriseString);
				TimeSpan sunset = TimeSpan.Parse(sunsetString);
				// The 12 hours added turn the PM sunset, read as a clock time without AM/PM, into
				// the afternoon. For example, 06:00 and 08:00 give 2 + 12 = 14 hours.
				hours = Convert.ToSingle ((sunset - sunrise + TimeSpan.FromHours (12)).TotalHours);

				// hours is the total time for sun up and sun down
				float halfHours = hours * 0.5f;
				float fromHours = 12.0f - halfHours;
				float toHours = 12.0f + halfHours;
				float div = 24.0f / 8.0f;

				// Traced with 14 hours: half is 7 and the window is 05:00 to 19:00. With div at 3,
				// startIndex = (int)(5/3) = 1 and finishIndex = (int)(19/3) + 1 = 7, which covers
				// slots 1 to 6.
				startIndex = (int)((fromHours) / div);
				finishIndex = (int)((toHours) / div) + 1;
			}

			// cload
			float minSun, amountOfSun;
			string cloudString = GetScrapedData (doc, cloudKey); 

			if (cloudString != null && cloudString.Length > 0)
			{
				// Each cloud figure ends with '%'. Splitting "Cloud\n20%35%" gives "Cloud\n20",
				// "35" and a trailing empty piece; after the label and newlines are removed these
				// read as 20 and 35, and the empty piece is skipped.
				string[] cloudPercent = cloudString.Split ('%');

				float maxSun = 1000;
				float minCloud = 0, avgCloud = 0;
				for (int i = 0; i < cloudPercent.Length; i++)
				{
					string cloud = cloudPercent[i]
						.Replace ("Cloud", string.Empty)
						.Replace ("\r\n", string.Empty)
						.Replace ("\n", string.Empty);

					if (cloud != null && cloud.Length > 0)
					{
						float cloudOpacity = float.Parse (cloud, CultureInfo.InvariantCulture);
						// Only slots inside the daylight window add to the sum. avgCloud is a sum
						// at this point and becomes a mean when it is divided by the slot count
						// below.
						if (i >= startIndex && i < finishIndex)
							avgCloud += cloudOpacity;
						if (cloudOpacity > minCloud)
							minCloud = cloudOpacity;
						else if (cloudOpacity < maxSun)
							maxSun = cloudOpacity;
					}
				}

				// If slots 1–6 sum to 300, the mean cloud is 50%, minSun is 0.5, and 14 hours give
				// 7 sunshine hours.
				minSun = (100.0f - avgCloud / (finishIndex - startIndex)) / 100.0f;
				amountOfSun = hours * minSun;
			}
			else
			{
				Debug.Log ("WARNING : GetEnvironmentData : Setting amountOfSun to default 2hrs");
				// With no cloud node, two sunshine hours are assumed.
				amountOfSun = 2f;
			}

			// humidity
			float minHum = 100;
			float maxHum = 0;
			string humidityString = GetScrapedData (doc, humidityKey); 
			if (humidityString != null && humidityString.Length > 0)
			{
				string[] humidityPercent = humidityString.Split ('%');
				for (int i = 0; i < humidityPercent.Length; i++)
				{
					string hum = humidityPercent[i]
						.Replace ("Humidity", string.Empty)
						.Replace ("\r\n", string.Empty)
						.Replace ("\n", string.Empty);

					if (hum != null && hum.Length > 0)
					{
						float humidity = float.Parse (hum, CultureInfo.InvariantCulture);
						if (humidity > maxHum)
							maxHum = humidity;
						if (humidity < minHum)
							minHum = humidity;
					}
				}
			}
			else
			{
				Debug.Log ("WARNING : GetEnvironmentData : Setting min/max humidity to default 10%/50%");
				minHum = 10;
				maxHum = 50;
			}

			// Temperatures are read between "Min"/"Max" plus ':' and the next '&'.
			float minTemp = FindFloatValue (minTempString, "Min", ':', '&');
			float maxTemp = FindFloatValue (maxTempString, "Max", ':', '&');
			// This order must match the indexes FindEnvironment reads and the row
			// GetHistoricalData returns.
			result.Add (minTemp);
			result.Add (maxTemp);
			result.Add (rain);
			result.Add (amountOfSun);
			result.Add (minHum);
			result.Add (maxHum);
		}
		return result;
	}

	/// <summary>
	/// Returns a single sentinel when the page cannot be opened (-2) or has no level text (-1).
	/// Otherwise it returns thirteen values: the AQI, then min and max of PM2.5, PM10, O3, NO2, SO2
	/// and CO, with -1 for any pollutant whose node is missing.
	/// </summary>
	public static List<float> AQIData(string url)
	{
		string noValueFound = " no data";
		string value;
		string level;

		List<float> resultList = new List<float>();
		// The page is opened once as a probe and then fetched again through GetText.
		if (!HaveConnection (url))
		{
			resultList.Add (defaultNoAQIConnection);
			return resultList;
		}

		HtmlDocument doc = new HtmlDocument();
		try
		{
			var cookedHtml = GetText(url);
			doc.LoadHtml(cookedHtml);
		}
		catch (Exception)
		{
			doc = null;
		}

		if (doc == null)
		{
			level = noValueFound;
			value = noValueFound;
		}
		else
		{
			value = GetScrapedData (doc, AQIValueKey);
			level = GetScrapedData (doc, AQILevelKey);
		}


		// A missing level node, or a level text of " no data" exactly, with the leading space,
		// counts as missing.
		if (level == null || level.Equals (noValueFound))
		{
			resultList.Add (defaultBadAQIData);
			return resultList;
		}
		float valueFloat;
		// A "-" AQI value becomes -1. Because it lands first in the list, the caller treats the
		// whole result as bad data.
		if (value.Equals ("-"))
		{
			valueFloat = defaultBadAQIData;
		}
		else
		{
			valueFloat = float.Parse (value, CultureInfo.InvariantCulture);
		}
		resultList.Add (valueFloat);

		// PM2.5
		resultList.Add(ScrapeAndConvertData (doc, minPM25Key));
		resultList.Add(ScrapeAndConvertData (doc, maxPM25Key));

		// PM10
		resultList.Add(ScrapeAndConvertData (doc, minPM10Key));
		resultList.Add(ScrapeAndConvertData (doc, maxPM10Key));

		// O3
		resultList.Add(ScrapeAndConvertData (doc, minO3Key));
		resultList.Add(ScrapeAndConvertData (doc, maxO3Key));

		// NO2
		resultList.Add(ScrapeAndConvertData (doc, minNO2Key));
		resultList.Add(ScrapeAndConvertData (doc, maxNO2Key));

		// SO2
		resultList.Add(ScrapeAndConvertData (doc, minSO2Key));
		resultList.Add(ScrapeAndConvertData (doc, maxSO2Key));

		// CO
		resultList.Add(ScrapeAndConvertData (doc, minCOKey));
		resultList.Add(ScrapeAndConvertData (doc, maxCOKey));

		return resultList;
	}

	/// <summary>
	/// A missing node gives -1. float.Parse throws on non-numeric text, and that exception reaches
	/// the caller.
	/// </summary>
	static float ScrapeAndConvertData (HtmlDocument doc, string searchKey)
	{
		var scraped = GetScrapedData (doc, searchKey);
		if (scraped != null)
			return float.Parse (scraped, CultureInfo.InvariantCulture);
		else
			return defaultBadAQIData;
	}

	/// <summary>
	/// Keys are XPath expressions from the settings file. The inner text of the first matching node
	/// is returned, or null if nothing matches.
	/// </summary>
	static string GetScrapedData (HtmlDocument doc, string searchKey)
	{
		var item = doc.DocumentNode.SelectSingleNode (searchKey);
		if (item != null)
		{ 
			// read from <a href="different page" class="that can change">value</a>
			return item.InnerText;
		}
		return null;
	}

	/// <summary>
	/// Skips the label, trims trimStart characters, then cuts at the first trimFinish. For
	/// "Max:31&amp;..." with "Max", ':' and '&amp;', the text after the label is ":31&amp;...",
	/// trimming gives "31&amp;...", and the value is 31.
	/// </summary>
	static float FindFloatValue (string text, string searchString, char trimStart = ' ', char trimFinish = ' ')
	{
		int index = text.IndexOf (searchString) + searchString.Length;
		string afterLabel = text.Substring (index);
		string trimmed = afterLabel.TrimStart (trimStart);
		int end = trimmed.IndexOf (trimFinish);
		string value = trimmed.Substring (0, end);
		return float.Parse (value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// amOrPm is not used; the value ends at the first space after the label.
	/// </summary>
	static string FindTimeValue (string text, string searchString, string amOrPm)
	{
		int index = text.IndexOf (searchString) + searchString.Length;
		string afterLabel = text.Substring (index);
		string trimmed = afterLabel.TrimStart (' ');
		// For "... Sunrise: 06:15 AM ..." this yields "06:15".
		int end = trimmed.IndexOf (' ');
		return trimmed.Substring (0, end);
	}

	static void GetScrapeDataSettings()
	{
		string storageLocation = "http://data-host.example/pp/scrapedata.txt";

		www = new WWW (storageLocation);
		while(!www.isDone)
		{
			var t = new WaitForSeconds (0.1f);
		}
	}

	/// <summary>
	/// Finds the first line whose first ';' field equals elementKey, ignoring case, and returns the
	/// remaining fields, so "rain;X;Y" gives ["X","Y"]. A line with no ';' never matches. When
	/// nothing matches, it records an error message and a journal entry, switches to ErrorScene and
	/// returns null.
	/// </summary>
	static string[] GetScrapeElement(string elementKey)
	{
		var dataSplit = www.text.Split(new[] {"\r\n", "\n"}, StringSplitOptions.None);
		foreach (var line in dataSplit)
		{
			var element = line.Split (';');
			if (element.Length > 1 && element[0].Equals(elementKey, StringComparison.OrdinalIgnoreCase))
			{
				var result = new string[element.Length - 1];
				for (int i = 0; i < element.Length - 1; i++)
				{
					result [i] = element [i + 1];
				}
				return result;
			}
		}
		GlobalControl.Instance.errorMessage = "Failed to Collect AQI and Weather Data\n\nPlease Try Again";
		GlobalControl.Instance.nextScene = "NewOrOld";
		JournalStringEntry stringEntry = new JournalStringEntry();
		stringEntry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
		stringEntry.description = "Failed To Collect AQI and Weather Data";
		stringEntry.health = "Health: unknown";
		stringEntry.seed = "unknown";
		stringEntry.icon = JournalFile.noIcon.ToString ();
		stringEntry.seedIcon = JournalFile.seedIcon.ToString ();
		JournalFile.AddEntryToJournalFile (GlobalControl.Instance.currentJournal, stringEntry);
		SceneManager.LoadScene("ErrorScene");
		return null;
	}

	/// <summary>
	/// The location line holds the weather and AQI URL fragments. They are appended to the base
	/// URLs from the "weather" and "AQI" lines. False when the location has no line.
	/// </summary>
	static bool SetupScrapeDataVariables(string location)
	{
		var delimiter = ';';

		var locationString = GetScrapeElement(location);
		if (locationString == null)
			return false;
		
		// The location line needs at least two fields: the weather fragment first and the AQI
		// fragment second.
		locationWeatherURL = String.Copy(locationString[0]);
		locationAQIURL = String.Copy(locationString[1]);

		locationString = GetScrapeElement("weather");
		weatherURL = locationString[0];
		locationString = GetScrapeElement("AQI");
		AQIURL = locationString[0];

		var keyString = GetScrapeElement("maxTemp");
		maxTempKey = keyString[0];
		keyString = GetScrapeElement("minTemp");
		minTempKey = keyString[0];

		keyString = GetScrapeElement("rain");
		rainKey = keyString[0];

		keyString = GetScrapeElement("cloud");
		cloudKey = keyString[0];

		keyString = GetScrapeElement("humidity");
		humidityKey = keyString[0];

		keyString = GetScrapeElement("AQIValue");
		AQIValueKey = keyString[0];
		keyString = GetScrapeElement("AQILevel");
		AQILevelKey = keyString[0];

		keyString = GetScrapeElement("maxPM25");
		maxPM25Key = keyString[0];
		keyString = GetScrapeElement("minPM25");
		minPM25Key = keyString[0];
		keyString = GetScrapeElement("maxPM10");
		maxPM10Key = keyString[0];
		keyString = GetScrapeElement("minPM10");
		minPM10Key = keyString[0];
		keyString = GetScrapeElement("maxO3");
		maxO3Key = keyString[0];
		keyString = GetScrapeElement("minO3");
		minO3Key = keyString[0];
		keyString = GetScrapeElement("maxNO2");
		maxNO2Key = keyString[0];
		keyString = GetScrapeElement("minNO2");
		minNO2Key = keyString[0];
		keyString = GetScrapeElement("maxSO2");
		maxSO2Key = keyString[0];
		keyString = GetScrapeElement("minSO2");
		minSO2Key = keyString[0];
		keyString = GetScrapeElement("maxCO");
		maxCOKey = keyString[0];
		keyString = GetScrapeElement("minCO");
		minCOKey = keyString[0];
		return true;
	}

	/// <summary>
	/// Runs the whole fetch: settings, certificate handler, then URLs and keys. Weather gets one
	/// retry and then falls back to the month's historical row; AQI gets one retry. Returns six
	/// weather values followed by thirteen AQI values, or null if the location has no settings line
	/// or if either part still fails, in which case the app is first sent to ErrorScene.
	/// </summary>
	public static List<float> GetScrapedWeatherAndAQI(string location)
	{
		// This method automatically scrapes the webpage instead													
		// of using the API, has better information and no key required				
		// Accomodates a SSL/HTTPS issue that is ignored								
		// Results are stored in a List<float> each float refers to information			

		GetScrapeDataSettings ();
		// The handler accepts a certificate whose only chain problems are unknown revocation
		// status. Any other chain status, or any other policy error, rejects it.
		ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => {
			if (sslPolicyErrors == SslPolicyErrors.RemoteCertificateChainErrors)
			{
				foreach (X509ChainStatus status in chain.ChainStatus)
				{
					if (status.Status != X509ChainStatusFlags.RevocationStatusUnknown && status.Status != X509ChainStatusFlags.NoError)
						return false;
				}
				return true; //don't care about errors in revocation chain non-availability.
			}
			return sslPolicyErrors == SslPolicyErrors.None;
		};

		if (!SetupScrapeDataVariables (location))
			return null;

		List<float> enviroData;

		List<float> result = WeatherData(weatherURL + locationWeatherURL);

		// Checking the first value against the sentinel works because both a failed WeatherData
		// row and a missing historical month start with defaultBadWeather.
		if (result.First() == GetEnvironmentalData.defaultBadWeather)
		{
			Debug.Log ("RETRY TO GET WEATHER CONNECTION AND DATA!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
			result = WeatherData(weatherURL + locationWeatherURL);
			if (result.First() == GetEnvironmentalData.defaultBadWeather)
			{
				result = GetHistoricalData(location);

				if (result.First() == GetEnvironmentalData.defaultBadWeather)
				{
					GlobalControl.Instance.errorMessage = "Failed to Collect Weather Data\n\nPlease Try Again";
					GlobalControl.Instance.nextScene = "NewOrOld";
					SceneManager.LoadScene("ErrorScene");
					return null;
				}
			}
		}

		enviroData = AQIData(AQIURL + locationAQIURL);
		if (enviroData.First() == GetEnvironmentalData.defaultNoAQIConnection || enviroData.First() == GetEnvironmentalData.defaultBadAQIData)
		{
			Debug.Log ("RETRY TO GET AQI CONNECTION AND DATA!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
			enviroData = AQIData(AQIURL + locationAQIURL);
			Debug.Log ("COULD ASK USERS TO RETRY OR USE HISTORICAL DATA");
			if (enviroData.First() == GetEnvironmentalData.defaultNoAQIConnection || enviroData.First() == GetEnvironmentalData.defaultBadAQIData)
			{
				GlobalControl.Instance.errorMessage = "Failed to Collect AQI Data\n\nPlease Try Again";
				GlobalControl.Instance.nextScene = "NewOrOld";
				SceneManager.LoadScene("ErrorScene");
				return null;
			}
		}

		// Appending gives 6 + 13 = 19 entries, the count FindEnvironment checks before it reads
		// pollutants.
		result.AddRange(enviroData);
		return result;
	}

	/// <summary>
	/// This is the probe used before the AQI fetch; any exception while opening counts as
	/// unreachable.
	/// </summary>
	public static bool HaveConnection(string url)
	{
		try
		{
			using (var client = new WebClient())
			using (var stream = client.OpenRead(url))
			{
				return true;
			}
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Fetches "&lt;location&gt;.txt" from the same host and takes the line whose 1-based position
	/// equals the current month, so March uses the third line. Fields 1 to 6 are parsed into the
	/// six slots WeatherData fills; field 0 is skipped.
	/// </summary>
	static List<float> GetHistoricalData(string location)
	{
		// historical data for the location, one line per month
		// intended for use when current weather data cannot be reached through the normal methods	

		List<float> result = new List<float> ();

		var storageLocation = "http://data-host.example/pp/" + location + ".txt"; 
		Debug.Log ("GetHistoricalData : " + storageLocation);

		www = new WWW (storageLocation);

		while (!www.isDone)
		{
			var t = new WaitForSeconds (0.1f);
			if (www.error != null)
			{
				Debug.Log ("Loading location historical data " + www.error);
			}
		}

		// A failed download reads as no lines.
		var dataSplit = www.error != null ? new string[0] : www.text.Split(new[] {"\r\n", "\n"}, StringSplitOptions.None);

		// A missing month line gives the bad-weather sentinel, so the caller shows the error.
		int findMonth = Convert.ToInt32 (DateTime.Now.ToString ("MM"));
		int index = 1;
		Debug.Log ("MONTH : " + findMonth);
		foreach (var line in dataSplit)
		{
			Debug.Log ("Line : " + line);
			if (index == findMonth)
			{
				Debug.Log ("Found Line : " + line);
				var element = line.Split(';');
				// Fields 1–6 must all be present and numeric, or parsing throws.
				result.Add (float.Parse(element[1], CultureInfo.InvariantCulture));
				result.Add (float.Parse(element[2], CultureInfo.InvariantCulture));
				result.Add (float.Parse(element[3], CultureInfo.InvariantCulture));
				result.Add (float.Parse(element[4], CultureInfo.InvariantCulture));
				result.Add (float.Parse(element[5], CultureInfo.InvariantCulture));
				result.Add (float.Parse(element[6], CultureInfo.InvariantCulture));
				return result;
			}
			else
				index++;
		}
		result.Add (defaultBadWeather);
		return result;
	}

	/// <summary>
	/// Throws on a network or HTTP error, so the caller takes it as a failed load.
	/// </summary>
	static string GetText(string url)
	{
		// The request is polled in place, so the calling thread waits for the whole response.
		using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
		{
			webRequest.Send();
			while (!webRequest.isDone)
			{
				var t = new WaitForSeconds (0.1f);
			}

			if (webRequest.isNetworkError || webRequest.isHttpError)
			{
				Debug.Log("HTML ERROR : " + webRequest.error);
				throw new WebException(webRequest.error);
			}
			else
			{
				Debug.Log("HTML SUCCESS : " + webRequest.downloadHandler.text);
				return webRequest.downloadHandler.text;
			}
		}
	}
}
