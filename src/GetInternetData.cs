/*
 * Runs once when its scene opens and checks whether today's weather and air data are already
 * stored for the current tree. If not, it fetches them, computes a growth result, appends a line
 * to the tree's data file and writes journal entries; in either case it then loads the LSystemTree
 * scene. Start is a coroutine that yields between steps and reads file names, tree type and
 * location from GlobalControl. Each stored line has 43 space-separated fields, with the date in
 * field 0 and health in field 37, and AlreadyHaveData and the next day's run read these back.
 * Update pulses the Connecting text meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GetInternetData : MonoBehaviour
{
	string treePath;
	string treeType;
	string debugPath;
	string debugFilename;
	int previousHealth;
	bool first = true;

	static double growthFactor = 1.0f;
	string todaysDate = DateTime.Now.ToString ("yyyy-MM-dd");

	float transp = 1.0f;
	float step = 0.2f;

	/// <summary>
	/// Whether data was fetched, reused or the fetch failed, the method ends by loading
	/// LSystemTree; on failure it first shows the no-internet text.
	/// </summary>
	IEnumerator Start()
	{
		// initially set in the device
		treePath = MyFileUtils.GetFilePath();

		// initial arguments from GlobalControl
		string treeFile = GlobalControl.Instance.currentFile;
		string pruneFile = GlobalControl.Instance.currentPrune;
		string journalFile = GlobalControl.Instance.currentJournal;
		treeType = GlobalControl.Instance.currentTree;
		string location = GlobalControl.Instance.currentLocation;

		yield return 0;

		// Find the UI dialog that is shown when there is no internet connection,
		// disable it unless unsuccessful connection happens
		Text whenNoInternet = GameObject.Find ("NoInternetDialog").GetComponent<Text> ();
		whenNoInternet.enabled = false;

		// A non-null result is the split last line, already dated today, so nothing is fetched.
		var lastLineInFile = AlreadyHaveData(todaysDate, treePath, treeFile);
		if (lastLineInFile == null)
		{
			//  Do Not Have Data for today, so we need to get it from the internet
			yield return 0;

			// get environment ...............	
			EnvironmentClass env = new EnvironmentClass ();
			yield return 0;
			if (!env.FindEnvironment (location))
			{
				whenNoInternet.enabled = true;
			}
			else
			{
				yield return 0;
				var temperatures = env.GetEnvironmentTemperatures ();
				float minTemp = temperatures.Key;
				float maxTemp = temperatures.Value;
			
				yield return 0;
				var humidity = env.GetEnvironmentHumidity ();
				int minHumidity = humidity.Key;
				int maxHumidity = humidity.Value;

				yield return 0;
				var AQI = env.GetEnvironmentAQI ();
				int minAQI = AQI.Key;
				int maxAQI = AQI.Value;

				yield return 0;
				float rainfall = env.GetEnvironmentRainfall ();
				float sunshine = env.GetEnvironmentSunshine ();

				yield return 0;
				var tempKVPair = env.GetEnvironmentPM10();
				// Each pollutant is the mean of its min and max. When both are -1 the mean stays
				// -1, which keeps that pollutant out of the journal below.
				float PM10 = (tempKVPair.Value + tempKVPair.Key) * 0.5f;

				tempKVPair = env.GetEnvironmentPM25();
				float PM25 = (tempKVPair.Value + tempKVPair.Key) * 0.5f;

				tempKVPair = env.GetEnvironmentO3();
				float O3 = (tempKVPair.Value + tempKVPair.Key) * 0.5f;

				tempKVPair = env.GetEnvironmentSO2();
				float SO2 = (tempKVPair.Value + tempKVPair.Key) * 0.5f;

				tempKVPair = env.GetEnvironmentNO2();
				float NO2 = (tempKVPair.Value + tempKVPair.Key) * 0.5f;

				tempKVPair = env.GetEnvironmentCO();
				float CO = (tempKVPair.Value + tempKVPair.Key) * 0.5f;

				yield return 0;

				MyDataFile dataFile = new MyDataFile ();
				yield return 0;
				string[] allData = dataFile.LoadData (treePath, treeFile);
				if (allData != null)
				{
					if (allData.Length > 1) // don't check to see if the previousHealth is good if this is the first data entry
					{ 
						string lastEntry = allData [allData.Length - 1];
						string[] dataStrings = lastEntry.Split (' ');
						// Field 37 of the last line is the health written by the previous run, so
						// it becomes today's starting health.
						previousHealth = (int)Convert.ToSingle (dataStrings [37]); // previousHealth
						Debug.Log ("GetInternetData.Start : 37 from last line of file" + previousHealth);
						// in this method growthValues would just be a fixed bonus for getting good health
						if (previousHealth > SeedUtils.healthMinimumForSeedBonus)
						{
							int seedInc;
							// Above the minimum threshold, health beyond the maximum earns the
							// larger seed increment and anything else earns the smaller one.
							if (previousHealth > SeedUtils.healthMaximumForSeedBonus)
								seedInc = SeedUtils.incrementForExcellentHealth;
							else
								seedInc = SeedUtils.incrementForGoodHealth;
							SeedUtils.IncrementSeedCount (seedInc);
							JournalFile.AddJournalEntryForGoodHealthSeedInc (seedInc);
						}
					}
					else
					{
						// With only one line in the file, the tree starts at a health of 100.
						previousHealth = 100;
					}
				}
				else
				{
					previousHealth = 100;
				}
				yield return 0;
				// rule files can now have growth limits set as first line of rule file
				ReadLSystemRules lsRules = new ReadLSystemRules ();
				// Limits are set only when the rule file loads; otherwise GrowthUtils keeps
				// whatever limits it already held.
				bool readRules = lsRules.Load (treeType);
				if (readRules)
				{
					GrowthUtils.SetTreeGrowthLimits (lsRules);
				}

				GrowthValues gValues = GrowthUtils.CalculateGrowthFactor (minTemp, maxTemp, minHumidity, maxHumidity, minAQI, maxAQI, rainfall, sunshine, previousHealth);

				yield return 0;
				// The multiplier is applied before saving, so fields 1 and 22 both store the
				// scaled factor.
				gValues.growthFactor *= GrowthUtils.growthMultiplier;
				// Fields 1–21 and 22–42 repeat the same values, except field 16, which is health
				// before today, and field 37, which is the current health from GrowthUtils.
				string[] totalData =
				{
					DateTime.Now.ToString ("yyyy-MM-dd") //today date +// 0
					+ " " + gValues.growthFactor.ToString ()
					+ " " + minTemp.ToString ()
					+ " " + maxTemp.ToString ()
					+ " " + minHumidity.ToString ()
					+ " " + maxHumidity.ToString ()
					+ " " + minAQI.ToString ()
					+ " " + maxAQI.ToString ()
					+ " " + rainfall.ToString ()
					+ " " + sunshine.ToString ()
					+ " " + PM25.ToString ()
					+ " " + PM10.ToString ()
					+ " " + O3.ToString ()
					+ " " + SO2.ToString ()
					+ " " + NO2.ToString ()
					+ " " + CO.ToString ()
					+ " " + ((float)previousHealth).ToString("0.00")
					+ " " + gValues.humidityHealth.ToString ()
					+ " " + gValues.temperatureHealth.ToString ()
					+ " " + gValues.airQualityHealth.ToString ()
					+ " " + gValues.sunshineHealth.ToString ()
					+ " " + gValues.rainfallHealth.ToString ()
					+ " " + gValues.growthFactor.ToString ()			// 22
					+ " " + minTemp.ToString ()							// 23
					+ " " + maxTemp.ToString () 						// 24
					+ " " + minHumidity.ToString () 					// 25
					+ " " + maxHumidity.ToString () 					// 26
					+ " " + minAQI.ToString () 							// 27
					+ " " + maxAQI.ToString () 							// 28
					+ " " + rainfall.ToString () 						// 29
					+ " " + sunshine.ToString () 						// 30
					+ " " + PM25.ToString () 							// 31
					+ " " + PM10.ToString () 							// 32
					+ " " + O3.ToString () 								// 33
					+ " " + SO2.ToString () 							// 34
					+ " " + NO2.ToString () 							// 35
					+ " " + CO.ToString () 								// 36
					+ " " + GrowthUtils.GetCurrentHealthValue().ToString("0.00") 		// 37
					+ " " + gValues.humidityHealth.ToString () 			// 38
					+ " " + gValues.temperatureHealth.ToString () 		// 39
					+ " " + gValues.airQualityHealth.ToString () 		// 40
					+ " " + gValues.sunshineHealth.ToString () 			// 41
					+ " " + gValues.rainfallHealth.ToString ()			// 42
				};

				yield return 0;
				foreach (string str in totalData)
				{
					Debug.Log ("Str : " + str);
				}
				dataFile.UpdateDataFile (totalData, true);

				yield return 0;
				pruneFile = GlobalControl.Instance.currentPrune;

				// initialise the prune file for next week........ ready for growth next frame...
				journalFile = GlobalControl.Instance.currentJournal;
				MyDataFile pruneDataFile = new MyDataFile ();
				yield return 0;
				// When the prune file cannot be set up or found, a one-entry array is written
				// through it.
				if (!pruneDataFile.SetAndTestPathAndFilename (treePath, pruneFile))
				{
					string[] dataLines = new string[1]; 
					pruneDataFile.UpdateDataFile (dataLines, false);
				}

				// Add the journal entry
				JournalStringEntry entry = new JournalStringEntry ();

				entry.dateAndTime = DateTime.Now.ToString ("yyyy-MM-dd-HH\\:mm\\:ss");
				
				entry.description = "Weather   " +
									"Temperature " + minTemp + "C / " + maxTemp + "C   " +
									"Humidity " + minHumidity + "% / " + maxHumidity + "%   " +
									"Rainfall " + rainfall + "mm   " +
									"Sunshine " + sunshine.ToString("0.00") + "hrs";

				entry.health = "Health: " + GrowthUtils.GetCurrentHealthValue () + "% (+0%)";
				entry.seed = GlobalControl.Instance.seeds + "(+0)";
				entry.icon = JournalFile.weatherIcon.ToString ();
				entry.seedIcon = JournalFile.seedIcon.ToString ();

				JournalFile.AddEntryToJournalFile (journalFile, entry);

				// The same entry object is reused for the air-quality row, so health, seed and
				// seedIcon carry over from the weather row.
				entry.description = "AQI " + maxAQI;
				if (PM25 >= 0)
					entry.description += "   PM25 " + PM25;
				if (PM10 >= 0)
					entry.description += "   PM10 " + PM10;
				if (O3 >= 0)
					entry.description += "   O3 " + O3;
				if (SO2 >= 0)
					entry.description += "   SO2 " + SO2;
				if (NO2 >= 0)
					entry.description += "   NO2 " + NO2;
				if (CO >= 0)
					entry.description += "   CO " + CO;
				entry.icon = JournalFile.aqiIcon.ToString ();
				JournalFile.AddEntryToJournalFile (journalFile, entry);
			}
		}
		else // create a journal entry saying that we found today's data
		{
			JournalStringEntry entry = new JournalStringEntry();
			entry.dateAndTime = DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
			entry.description = "Weather and AQI data have already been downloaded";
			// Health here comes from field 37 of today's stored line, truncated to an integer.
			entry.health = "Health: " + ((int)Convert.ToSingle(lastLineInFile [37])).ToString() + "% (+0%)";
			entry.seed = GlobalControl.Instance.seeds + "(+0)";
			entry.icon = JournalFile.reuseInternetIcon.ToString();
			entry.seedIcon = JournalFile.seedIcon.ToString ();
			JournalFile.AddEntryToJournalFile (journalFile, entry);
		}

		yield return 0;
		// The coroutine yields every frame until the scene load completes.
		AsyncOperation async = SceneManager.LoadSceneAsync ("LSystemTree");
		while (!async.isDone) 
		{ 
			yield return 0;
		}
	}

	/// <summary>
	/// Alpha moves by step each frame and bounces between 0 and 1. From 1 it clamps back and step
	/// becomes -0.2; it then falls by 0.2 per frame until it passes 0, and rises again.
	/// </summary>
	void Update()
	{
		// Update the Connecting icon
		Text connecting = GameObject.Find("Connecting").GetComponent<Text>();
		connecting.color = new Color (connecting.color.r, connecting.color.g, connecting.color.b, transp);
		transp += step;
		if (transp > 1.0f)
		{
			transp = 1;
			step = step * -1.0f;
		}
		if (transp < 0.0f)
		{
			transp = 0;
			step = step * -1.0f;
		}
	}

	/// <summary>
	/// Returns the split last line of persistentDataPath/path/filename when its first field equals
	/// todaysDate in yyyy-MM-dd form. A missing folder, a missing file or an older date returns
	/// null.
	/// </summary>
	string[] AlreadyHaveData(string todaysDate, string path, string filename)
	{
		// need to check if the data has already been collected, 
		// then return and continue to the tree scene with the previously collected data

		// check if data directory exists
		bool pathExists = System.IO.Directory.Exists (Application.persistentDataPath + "/" + path);
		if (!pathExists)
			return null;

		// check if data file exists,
		string finalFile = Application.persistentDataPath + "/" + path + "/" + filename;
		bool fileExists = System.IO.File.Exists (finalFile);
		if (!fileExists)
			return null;

		// read the last entry in the file
		string lastEntry = System.IO.File.ReadAllLines(finalFile).Last();

		// check if last entry's date is todays date
		string[] dataStrings = lastEntry.Split (' ');

		if (dataStrings [0].Equals (todaysDate))
			return dataStrings;

		return null;
	}
}
