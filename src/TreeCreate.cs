/*
 * Grows and renders a 3D tree in a Unity scene by expanding an L-system string and drawing it as a
 * turtle path of prefab instances. It first replays the tree's stored daily growth history, then
 * grows live from a growth factor worked out from the current weather. Start restores per-tree
 * state from GlobalControl, builds totalTree and a parallel string of iteration digits, and reads
 * the tree's data file for weather, previous health and per-day growth values. It also loads the
 * prune flags and sets up icons and materials. Each Update advances the per-iteration scales and
 * calls DrawTree, which creates or moves at most one GameObject per symbol position and hides
 * pruned subtrees. OnDisable saves the prune indices, rewrites the trailing fields of the last
 * weather line and updates the tree list.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

public class TreeCreate : MonoBehaviour {
	// debug
	private string debugPath;
	private string debugFilename;

	/// <summary>
	/// Frame counters for the debug cycles in Update: the textures flip once tickTockTexture passes
	/// 240, and the colour step runs once tickTockColour passes 60. indexTexture alternates between
	/// 0 and 1 and is passed to the texture requests.
	/// </summary>
	private int tickTockTexture;
	private int tickTockColour;
	private int indexTexture;

	private float debugHealth = 0f;
	private float debugHealthInc = 0.02f;
	private float debugAQI = 0f;
	private float debugAQIInc = 0.012f;

	// the tree
	private static bool debugTexture = false;
	/// <summary>
	/// Set together with debugTexture by SetDebugFlags. While true, Update steps debugHealth and
	/// debugAQI, and the colour calculations use them instead of the GrowthUtils values.
	/// </summary>
	private static bool debugBaseColour = false;
	
	/// <summary>
	/// Seeded from GlobalControl in Start and used for the first health bar draw; every later frame
	/// reads the health from GrowthUtils.
	/// </summary>
	private int currentHealth = 100;

	private string treePath;

	public float width = 50f;
	public float height = 50f;

	/// <summary>
	/// Running totals of created objects by kind. Start resets only trunkCount, so the other static
	/// counters keep adding up while the program runs.
	/// </summary>
	private static int twigCount = 0;
	private static int branchCount = 0;
	private static int trunkCount = 0;
	private static int blossomCount = 0;
	private static int leafCount = 0;

	// tree parts
	private static int maxBranches = 6;
	/// <summary>
	/// Trunk prefabs are numbered Trunk1..Trunk4, so trunkMaterials holds the Base material at slot
	/// 0 and one trunk material at each of slots 1..4.
	/// </summary>
	private static int maxTrunks = 4;
	/// <summary>
	/// Sets the number of shoot stages. As the trunk grows, Create3DBranch moves through
	/// Materials/&lt;tree&gt;/Leaves1 up to Leaves11 and then switches to the trunk materials.
	/// </summary>
	private static int maxShootMaterials = 12;   // there should be the same number of shoot materials as trunk materials
	private static int maxBlossomMaterials = 2;  // we have two blossom materials plus two blossom multiple materials
	private static int maxLeafMaterials = 2; // there should be the same number of shoot leaf materials as shoot materials
	/// <summary>
	/// With 365 days and 10 years, the buffer size below is ((365*10)+100)*2 = 7500 entries. That
	/// is the length of historicalGrowthData, so a replayed history must expand to at most that
	/// many days.
	/// </summary>
	private static int treeLifeExpectancy = 10;
	private static int daysInAYear = 365;
	private static int sizeOfLifeExpectancyData = ((daysInAYear * treeLifeExpectancy)+100)*2;

	// range for same icon must be less than noGrowthMax or it will be in the Medium value section
	public static double noGrowthValue = 0.01;
	public static double mediumGrowthValue = 0.5;

	/// <summary>
	/// Health read from field 16 of the tree file's last line. It feeds the seed bonus test and the
	/// growth factor calculation. It stays at its static value when the file is missing or empty.
	/// </summary>
	private static int previousHealth = 1;
	/// <summary>
	/// Health bar sprite index last loaded. -1 matches no index, so the next SetHealthBar call
	/// always loads a sprite.
	/// </summary>
	private static int previousHealthIndex = -1;

	/// <summary>
	/// Raw lines of the tree data file, the growth value for each replayed day, and the number of
	/// those days. Update replays one day every framesPerIterationInc frames until currentDay
	/// reaches the count.
	/// </summary>
	private string[] historicalWeatherData;
	private float[] historicalGrowthData;
	private int historicalGrowthCount = 0;

	// debug
	public static bool changeLeafBaseColour = false;
	public static bool changeBlossomBaseColour = false;
	public static bool changeLeafTexture = false;
	public static bool changeBlossomTexture = false;

	// tree data
	// current tree data
	public static float minTemp;
	public static float maxTemp;
	public static float rainfall = 0;
	public static float sunshine = 0;
	public static float groundWater = 0;
	public static int minHumidity = 0;
	public static int maxHumidity = 0;
	public static int minAQI;
	public static int maxAQI;
	public static float PM10 = 0f;
	public static float PM25 = 0f;
	public static float O3 = 0f;
	public static float SO2 = 0f;
	public static float NO2 = 0f;
	public static float CO = 0f;

	/// <summary>
	/// Snapshot of the loaded weather taken by SetResetValues, after the data file is read in
	/// Start. getDefaultIntWeatherValue and getDefaultFloatWeatherValue return these for the
	/// ResetMin and ResetMax ranges.
	/// </summary>
	public static float resetMinTemp = 0;
	public static float resetMaxTemp = 0;
	public static float resetRainfall = 0;
	public static float resetSunshine = 0;
	public static int resetMinHumidity = 0;
	public static int resetMaxHumidity = 0;
	public static int resetMinAQI = 0;
	public static int resetMaxAQI = 0;

	/// <summary>
	/// Result of GrowthUtils.CalculateGrowthFactor with growthMultiplier already applied. It
	/// supplies the live growth factor, the per-factor Calc values used to choose icons, and the
	/// health values saved in OnDisable.
	/// </summary>
	private static GrowthValues gValues;
	/// <summary>
	/// Growth rate used in Update for this frame. During replay it is the day's historical value;
	/// afterwards it is gValues.growthFactor.
	/// </summary>
	private double growthFactor;

	private int healthBonus = 0;

	/// <summary>
	/// flashCount rises by 50 per second of frame time. With flashOff 50 and flashOn 35, a bad icon
	/// turns red at 0.7 s and back at 1.0 s, when the count resets. The result is a one-second
	/// cycle with 0.3 s of red.
	/// </summary>
	public static bool flashTempIcon = false;
	public static bool flashSunshineIcon = false;
	public static bool flashRainIcon = false;
	public static bool flashHumidityIcon = false;
	public static bool flashAirIcon = false;
	public static bool flashIcons = false;
	public static float flashCount = 0f;
	public static float flashOff = 50f; 
	public static float flashOn = flashOff * 0.7f;

	// tree internal data
	// material colours
	public static Color leafBaseColour;
	public static Color blossomBaseColour;

	// seeds
	private int seedBonus = 0;
	private int currentSeedCount = 0;

	/// <summary>
	/// Set by startToGrowTree. After replay, Update grows the tree live only while this is true.
	/// </summary>
	private static bool startTree = false;

	/// <summary>
	/// FindBranchToPrune sets needToPrune when it marks an object. When pruneMode is on, Update
	/// then runs one drawing pass so the pruned part is hidden, and clears the flag.
	/// </summary>
	private static bool pruneMode = false;
	private static bool needToPrune = false;

	public enum Tools
	{
		NoTool,
		PruneTool,
		WateringCanTool,
		TimescaleTool,
		GreenhouseTool,
		TarpTool,
		LightBulbTool,
		MicroscopeTool,
		FertilizerTool
	};
	public static Tools currentTool = Tools.NoTool;


	/// <summary>
	/// totalTree is the expanded L-system string. totalTreeIteration has the same length and holds,
	/// for each symbol, the digit of the rewrite pass that produced it. The two arrays are indexed
	/// by the same string position.
	/// </summary>
	private string totalTree;
	private string totalTreeIteration;
	private static GameObject[] totalTreeGameObject;
	private static bool[] totalTreePrune;
	private static int totalTreeLength;

	private List<JournalStringEntry> journalStringEntries;
	private List<SurveyStringEntry> surveyStringEntries;

	/// <summary>
	/// Iteration numbers are stored as single characters in totalTreeIteration. Start caps the
	/// loaded pass count at maxIterations - 1, so each tag is one digit and a valid index into the
	/// arrays below.
	/// </summary>
	private static int maxIterations = 10;

	/// <summary>
	/// Growth state for each rewrite pass. An active pass's scale grows by iterationScaleInc *
	/// growthFactor * growthTimeScale per drawing frame while it is below 1.2. The next pass
	/// activates once the previous scale reaches iterationActivation. At growth 1 and time scale 1,
	/// that takes about 1000 drawing frames.
	/// </summary>
	private bool[] iterationActive = new bool[maxIterations];
	private float[] iterationScale = new float[maxIterations];
	private float iterationScaleInc = 0.001f;
	private float iterationActivation = 0.9999999f;
	/// <summary>
	/// Base material at slot 0 and Trunk1..Trunk4 materials at slots 1..4. They are read once in
	/// SetupShootValues and reused for grown trunk segments.
	/// </summary>
	private Material[] trunkMaterials = new Material[maxTrunks+1];
	/// <summary>
	/// Slots 0..1 hold Bloom0 and Bloom1, and slots 2..3 hold Bloom_multiple0 and Bloom_multiple1,
	/// so a multiple variant sits at its plain index plus maxBlossomMaterials.
	/// </summary>
	private Material[] blossomMaterials = new Material[maxBlossomMaterials * 2];
	private Material[] leafMaterials = new Material[maxLeafMaterials];
	/// <summary>
	/// Thresholds on iterationScale[0], one per shoot stage, filled by SetupShootValues from 75% of
	/// iterationActivation upward in equal steps.
	/// </summary>
	private float[] shootSwitchValues = new float[maxShootMaterials];

	/// <summary>
	/// Multipliers on lineThickness that size new leaves and blossoms. With lineThickness 1, a leaf
	/// scales to 4 * 30 = 120 and a blossom to 4 * 20 = 80.
	/// </summary>
	private float blossomFactor = 4f;
	private float leafFactor = 4f;
	private bool drawLeaf = true;

	/// <summary>
	/// During replay each stored day lasts this many frames. The live growth limit in Update is 365
	/// * 10 * 12 = 43800 on the currentDay counter.
	/// </summary>
	private static int framesPerIterationInc = 12;
	private static float framesFrequencyPerDay = (1f / framesPerIterationInc);
	/// <summary>
	/// Indices into leafMaterials and blossomMaterials, set by UpdateLeafTexture and
	/// UpdateBlossomTexture.
	/// </summary>
	public static int currentLeafMaterialIndex = 0;
	public static int currentBlossomMaterialIndex = 0;
	
	/// <summary>
	/// Set by startToGrowTree to 1, 2, 4 or 16. It is added to currentDay on each live frame and
	/// multiplies every scale and thickness increment.
	/// </summary>
	private static int growthTimeScale = 1;
	private static double tempGrowthFactor = 1;
	/// <summary>
	/// Lets Update run the end-of-replay step once: stop the time-scale effect and switch to the
	/// live growth factor.
	/// </summary>
	private bool justFinishedWithHistoricalData = true;

	private string todaysDate = System.DateTime.Now.ToString("yyyy-MM-dd");

	/// <summary>
	/// Object that carries the TimeScaleEffect stopped by StopGrowing.
	/// </summary>
	public GameObject timescale;

	/// <summary>
	/// During replay this indexes historicalGrowthData as a day number. Afterwards it keeps
	/// counting live frames, weighted by growthTimeScale, from where the replay ended.
	/// </summary>
	public static int currentDay = 0;
	public AudioClip pruneAudio;

	/// <summary>
	/// The curr* indices are worked out by the Set*IconIndex methods. The plain indices choose the
	/// sprites in the Set*IconToDisplay methods, and Start copies the curr* values into them.
	/// </summary>
	public static int tempIconIndex;
	public static int sunshineIconIndex;
	public static int rainIconIndex;
	public static int humidityIconIndex;
	public static int airIconIndex;
	public static int currTempIconIndex;
	public static int currSunshineIconIndex;
	public static int currRainIconIndex;
	public static int currHumidityIconIndex;
	public static int currAirIconIndex;
	

	public enum GrowthIconIndex
		{
		NoGrowth,
		MediumGrowth,
		MaximumGrowth,
		XGrowth
		}
	/// <summary>
	/// Icon categories used in place of the GrowthIconIndex enum. XGrowth marks an excess, such as
	/// waterlogging or heat above the wilt temperature.
	/// </summary>
	private static int noGrowth = 0;
	private static int maxGrowth = 2;
	private static int medGrowth = 1;
	private static int XGrowth = 3;

	// line renderer
	private LineRenderer line;
	private float lineLength;
	private float lineThickness; // render related
	/// <summary>
	/// Turtle start point for every DrawTree pass.
	/// </summary>
	private Vector3 currLocation = new Vector3(0, 0, 0);

	/// <summary>
	/// Multiplies lineThickness for the whole tree. It starts at 0.05 and creeps up toward 1.2 on
	/// drawing frames, so young trees are thin.
	/// </summary>
	private float lineThicknessFactor;
	private float lineThicknessFactorIncrement;

	/// <summary>
	/// The first top-level segment created becomes the Base prefab. drawIndex then cycles the
	/// prefab and material numbers, and Update resets it to 1 before each pass.
	/// </summary>
	private bool drawBase = true;
	private int drawIndex = 1;
	/// <summary>
	/// Cycles 1..5 to rotate blossom prefabs as new blossoms are created.
	/// </summary>
	private int blossomIndex = 1;

	/// <summary>
	/// Turtle angles in degrees: x for the turns about the up axis, y for the turns about the depth
	/// axis, z for the turns about the last step. Start replaces these defaults.
	/// </summary>
	private Vector3 rotAngles = new Vector3(30, 20, 12);
	private Quaternion quatRot = Quaternion.identity;
	private Quaternion quatUp;

	private int len;
	private int iterations;
	private int framesPerDayCount = 0;
	/// <summary>
	/// Stage of the shoot material on trunk segments, from 0 up to maxShootMaterials - 1.
	/// </summary>
	private int currentShootIndex;
	private bool updateShoots = false;
	private bool updateGrowthTime = false;
	/// <summary>
	/// Stays false until a second pass activates; until then the o and O symbols create nothing.
	/// </summary>
	private bool drawBlossom = false;

	private bool firstTimeThrough = true;

	/// <summary>
	/// Folder prefix for every Resources.Load of prefabs and materials.
	/// </summary>
	private string treeType;


	/// <summary>
	/// Saves the tree by running OnDisable directly, then asks the application to quit.
	/// </summary>
	public void ExitTheApp()
	{
		OnDisable();
		
		Application.Quit();
	}	

	void OnApplicationQuit() 
	{
	}

	public static void DeleteTree()
	{
		// Destroys each object created for the current string. The array keeps its slots, and
		// Unity's overloaded null test reports them as null once destruction completes.
		int childCount = 0;

		for (int i = 0; i < totalTreeLength; i++) 
		{
			if (totalTreeGameObject[i] != null) 
			{
				Destroy(totalTreeGameObject[i]);
				childCount++;
			}
		}
	}

	/// <summary>
	/// Saves everything for the current tree. The steps are: write the prune indices, rebuild the
	/// last weather line with the current growth, weather and health values, then store health,
	/// seeds and tool levels in the tree list and in GlobalControl.
	/// </summary>
	void OnDisable() 
	{
		// update and save prune file
		int i;
		string prunedIndices = string.Empty;

		// totalTreePrune was loaded with totalTree.Length entries, so the indices line up. Pruned
		// indices 5 and 12 are written as "5 12 ".
		for (i = 0; i < totalTree.Length; i++) 
		{
			// if branch then add index to file
			if (totalTreePrune[i]) 
			{
				prunedIndices +=  i + " ";
			}
		}

		string pruneFileName = string.Empty;
		pruneFileName = GlobalControl.Instance.currentPrune;

		// UpdateDataFile replaces the prune file with this single line.
		UpdateDataFile (prunedIndices, treePath, pruneFileName);

		// get weather data for updating with new growth factor and health
		MyDataFile mData = new MyDataFile();
		string[] weatherData = mData.LoadData(MyFileUtils.GetFilePath(),
												GlobalControl.Instance.currentFile);
		// A tree with no data line yet has no weather line to update.
		if (weatherData != null && weatherData.Length > 0)
		{
			int weatherDataCount = weatherData.Length;
			string finalWeatherDataLine = weatherData.Last();

			// The first 22 space-separated fields are kept as stored, so the last line must have
			// at least 22 fields. Fields 22 onward are rebuilt below.
			string[] fields = finalWeatherDataLine.Split (' ');
			string updatedFinalWeatherLine = string.Empty;
			for (int i2 = 0; i2 < 22; i2++) 
			{
				updatedFinalWeatherLine += fields [i2] + " ";
			}
		
			string tempOut =updatedFinalWeatherLine;

			// Appended order: growth factor (22), min and max temperature (23-24), humidity
			// (25-26), AQI (27-28), rainfall (29), sunshine (30), PM25, PM10, O3, SO2, NO2, CO
			// (31-36), health with two decimals (37), then the humidity, temperature, air quality,
			// sunshine and rainfall health values. GetLastLineOfTreeFile reads fields 22..36 back
			// by the same positions.
			tempOut += gValues.growthFactor.ToString() + " " + minTemp.ToString() + " " + maxTemp.ToString() + " " + minHumidity.ToString() + " " + maxHumidity.ToString() + " " 
				+ minAQI.ToString() + " " + maxAQI.ToString() + " " + rainfall.ToString() + " " + sunshine.ToString() + " "
				+ PM25.ToString() + " " + PM10.ToString() + " " + O3.ToString() + " "
				+ SO2.ToString() + " " + NO2.ToString() + " " + CO.ToString() + " "
				+ GrowthUtils.GetCurrentHealthValue().ToString("0.00") + " " + gValues.humidityHealth.ToString() + " " + gValues.temperatureHealth.ToString() + " "
				+ gValues.airQualityHealth.ToString() + " " + gValues.sunshineHealth.ToString() + " " + gValues.rainfallHealth.ToString();

			weatherData[weatherDataCount-1] = string.Copy(tempOut);
			mData.UpdateDataFile(weatherData, false);
		}


		// The tree list is loaded before the setters so that ComposeAndSaveTreeListUpdate writes
		// the whole list with this tree's entry changed.
		ReadTree r = new ReadTree();
		r.LoadTreeList();
		// update all data including current tree id
		r.SetLastAppUseDate(GlobalControl.Instance.lastAppUseDate, GlobalControl.Instance.currentIndex);
		r.SetHealth(GrowthUtils.GetCurrentHealthValue(), GlobalControl.Instance.currentIndex);
		r.SetSeeds(SeedUtils.GetSeedCount(), GlobalControl.Instance.currentIndex);

		r.SetWater(ToolUtils.water.GetLevel(), GlobalControl.Instance.currentIndex);
		r.SetLight(ToolUtils.lightbulb.GetLevel(), GlobalControl.Instance.currentIndex);
		r.SetFertilizer(ToolUtils.fertilizer.GetLevel(), GlobalControl.Instance.currentIndex);
		r.SetTime(ToolUtils.time.GetLevel(), GlobalControl.Instance.currentIndex);
		r.SetTarp(ToolUtils.tarp.GetLevel(), GlobalControl.Instance.currentIndex);
		r.SetGreenhouse(ToolUtils.greenhouse.GetLevel(), GlobalControl.Instance.currentIndex);
		// GlobalControl keeps the same health and seed values in memory for the next scene.
		GlobalControl.Instance.health = GrowthUtils.GetCurrentHealthValue();
		GlobalControl.Instance.seeds = SeedUtils.GetSeedCount();


		r.SetSurveyComplete(GlobalControl.Instance.surveyComplete);
		r.SetScoreSent(GlobalControl.Instance.scoreSent);
		r.ComposeAndSaveTreeListUpdate();
	}

	void Start () 
	{
		// Folder that holds this tree's data file and prune file.
		treePath = Application.persistentDataPath + "/Trees";

		string tempLocation = GlobalControl.Instance.currentLocation;
		string tempCurrentFile = GlobalControl.Instance.currentFile;
		string tempCurrentPrune = GlobalControl.Instance.currentPrune;
		string tempGrowthJournal = GlobalControl.Instance.currentJournal;
		
		// Restores health, seeds, email and tool levels from GlobalControl before any growth or
		// seed bonus is applied.
		currentHealth = GlobalControl.Instance.health;
		SeedUtils.SetSeedCount(GlobalControl.Instance.seeds);
		
		MyEmailUtils.SetUserDefinedEmailAddress(GlobalControl.Instance.userDefinedEmail);

		ToolUtils.water.SetLevel(GlobalControl.Instance.water);
		ToolUtils.lightbulb.SetLevel(GlobalControl.Instance.lightbulb);
		ToolUtils.fertilizer.SetLevel(GlobalControl.Instance.fertilizer);
		ToolUtils.time.SetLevel(GlobalControl.Instance.time);
		ToolUtils.tarp.SetLevel(GlobalControl.Instance.tarp);
		ToolUtils.greenhouse.SetLevel(GlobalControl.Instance.greenhouse);

		GameObject DSTPanel = MyGameObjectManagement.GetDSTPanelMask();
		DSTPanel.SetActive(true);

		
		DateTime lastDate = GlobalControl.Instance.lastAppUseDate;
		DateTime currDate = System.DateTime.Now;

		currentDay = 0;
		framesPerDayCount = 0;
		
		// this value is number of calendar days off from last use, 1 is yesterday, 2 is day before, etc
		// so we add to seed count if we are only one day behind.
		// we won't add any bonus if the date is not sequential
		int daysOff = (currDate.Date - lastDate.Date).Days; 
		
		// Only calendar dates count. A last use at 23:59 and a start at 00:01 the next day give
		// daysOff 1 and earn the bonus, while two or more days give none.
		if (daysOff == 1) 
		{
			healthBonus = 1;
			// add bonus seed
			SeedUtils.IncrementSeedCount (SeedUtils.incrementForUseInConsecutiveDays);
			
			JournalFile.AddJournalEntryForConsecutiveDaysSeedInc (SeedUtils.incrementForUseInConsecutiveDays);
		}

		// The new date is stored now, so OnDisable saves today as the last use.
		GlobalControl.Instance.lastAppUseDate = currDate;

		pruneMode = false;
		

		treeType = GlobalControl.Instance.currentTree;

		currentTool = Tools.NoTool;
		// Fallback rule and axiom for when no rule file loads. A rule has the form
		// <symbol>=<replacement>, and Substring(2) takes the replacement.
		string rulev0 = "X=FFFF-[[}>XO]+<XO]+F[+FXO]-{XO";
		string[] rule = new string[] { rulev0 };

		string axiomv0 = "X";
		string treeVar;

		trunkCount = 0;
		lineLength = 1.0f;
		lineThickness = 1.0f;
		lineThicknessFactor = 0.05f;
		lineThicknessFactorIncrement = 0.0004f;
		
		// default rotangles
		rotAngles = new Vector3(32.5f, 37.5f, 35.5f);
		
		
		// setup initial stuff
		StringBuilder current = new StringBuilder();
		StringBuilder currentIteration = new StringBuilder();
		StringBuilder next;
		StringBuilder nextIteration;        
		
		// set the max iterations
		iterations = 3;
		
		// setup rules
		int j, k, ii;
		bool ruleApplied;
		
		// After expansion, the turtle's orientations are turned 90 degrees about z so that the
		// first step, along local x, points up.
		float rot = 90f;
		Vector3 vrot = new Vector3(0.0f, 0.0f, 1.0f);
		
		// setup branch scale states
		// first one is visible and grows 
		iterationScale[0] = iterationScaleInc;
		// Only the first pass starts visible, with one increment of scale. The later passes stay
		// at 0 until the pass before them is grown.
		iterationActive[0] = true;
		// others are in a holding state until they can grow a little
		for (j = 1; j < maxIterations; ++j) 
		{
			iterationScale[j] = 0.0f;
			iterationActive[j] = false;
		}
		
		quatUp = Quaternion.AngleAxis(45, vrot);
		
		ReadLSystemRules lsRules = new ReadLSystemRules();
		// When loading fails, the defaults above stay in place, including 3 passes.
		bool rulesLoaded = lsRules.Load(treeType);

		if (rulesLoaded) 
		{
			
			iterations = lsRules.iterations;
			// Keeps pass numbers within the single-digit tags and the per-pass arrays.
			if (iterations >= maxIterations)
				iterations = maxIterations - 1;
			
			lineLength = lsRules.length;
			lineThickness = lsRules.width;
			
			// try different angles each time based on variation values
			float tempRandValue = GlobalControl.Instance.currentRandomFloat;
			// GlobalControl's random float shifts each angle. With yaw 30, pitch 20, roll 12 and a
			// value of 2.5, the angles become (27.5, 22.5, 9.5).
			rotAngles = new Vector3(lsRules.yaw - tempRandValue, lsRules.pitch + tempRandValue, lsRules.roll - tempRandValue);
			
			axiomv0 = lsRules.axiom;
			rulev0 = lsRules.arule;
			
			// Rules are separated by spaces, each as <symbol>=<replacement>.
			rule = rulev0.Split(' ');
			GrowthUtils.SetTreeGrowthLimits(lsRules);
		} 
		
		
		
		/// END OF LOADING IN NEW RULES
		
		current.Append(axiomv0);
		// One tag, iteration 0, is added for the axiom, which matches a one-symbol axiom such as
		// the default X. The shadow string must stay as long as current.
		currentIteration.Append("0");
		
		
		// Each pass rewrites every symbol with the first rule whose first character matches it;
		// symbols with no rule are copied with their tags. In a new replacement, the first
		// character keeps the old tag when it equals the replaced symbol, and every other
		// character is tagged with the pass number. For example, rule F=FF applied in pass 2 to an
		// F tagged 0 gives FF tagged 02, so the old segment keeps its growth stage.
		for (j = 0; j < iterations; ++j) 
		{
			next = new StringBuilder();
			nextIteration = new StringBuilder();
			
			len = current.Length;
			
			for (k = 0; k < len; ++k) 
			{
				ruleApplied = false;
				
				for (ii = 0; ii < rule.Length; ++ii) 
				{
					
					treeVar = rule[ii].Trim();
					
					if (treeVar.Length > 0 && current[k] == rule[ii][0]) 
					{
						next.Append(rule[ii].Substring(2));
						ruleApplied = true;
						
						
						//insert the appropriate number of iteration indecies in the 'shadow' string
						//this is so we can work out the resulting iteration when
						//using the f x command in a lsystems rule
						for (int ik = 0; ik < (rule[ii].Substring(2)).Length; ik++) 
						{
							if (ik == 0 && current[k] == rule[ii][2]) 
							{
								nextIteration.Append(currentIteration[k]);
							}
							else 
							{
								nextIteration.Append(Convert.ToString(j));
							}
						}
						
						break;
					}
				}
				
				if (!ruleApplied) 
				{
					next.Append(current[k]);
					nextIteration.Append(currentIteration[k]);
				}
			}
			
			current = next;
			currentIteration = nextIteration;
		}
		
		// Every per-symbol array is sized from this final string, so the string must not change
		// after Start.
		totalTree = (current).ToString();
		totalTreeIteration = (currentIteration).ToString();
		totalTreeGameObject = new GameObject[totalTree.Length];
		totalTreeLength = totalTree.Length;
		
		Quaternion rotate = new Quaternion();
		rotate = Quaternion.AngleAxis(rot, vrot);
		quatRot *= rotate;
		quatUp *= rotate;
		
		// loads in the weather data from the last iteration of the tree, which holds the last set of weather data
		GetLastLineOfTreeFile(treePath, tempCurrentFile);

		if ((daysOff > 0) && (previousHealth > SeedUtils.healthMinimumForSeedBonus)) {

			int healthSeedBonus;
			if (previousHealth > SeedUtils.healthMaximumForSeedBonus) {
				healthSeedBonus = SeedUtils.incrementForExcellentHealth;
			} else {
				healthSeedBonus = SeedUtils.incrementForGoodHealth;
			}
			SeedUtils.IncrementSeedCount(healthSeedBonus);
			JournalFile.AddJournalEntryForGoodHealthSeedInc(healthSeedBonus);
		}
		
		// Uses the weather and previous health loaded from the last data line. With no file, the
		// static values are left as they were.
		gValues = GrowthUtils.CalculateGrowthFactor(minTemp, maxTemp, minHumidity, maxHumidity, minAQI, maxAQI, rainfall, sunshine, previousHealth);
		
		gValues.growthFactor *= GrowthUtils.growthMultiplier;
		
		growthFactor = gValues.growthFactor;
		
		// Loads one prune flag per symbol position of the expanded string.
		totalTreePrune = PruneFile.GetFileData(treePath, tempCurrentPrune, totalTree.Length);
		
		// The snapshot is taken after the data file is read, so a reset returns the stored
		// weather.
		SetResetValues();
		// A tree with no data line yet has no history to replay.
		if (GetAllLinesOfTreeFile(treePath, tempCurrentFile, out historicalWeatherData) > 0)
			historicalGrowthCount = ProcessTreeFileIntoGrowthData(historicalWeatherData, out historicalGrowthData);
		
		// The icon indices read gValues, so this must run after the growth factor is computed.
		SetWeatherIconIndex();			
		sunshineIconIndex = currSunshineIconIndex;
		rainIconIndex = currRainIconIndex;
		humidityIconIndex = currHumidityIconIndex;
		airIconIndex = currAirIconIndex;
		tempIconIndex = currTempIconIndex;
		
		// true selects the red no-growth sprites on the first display.
		SetWeatherIconsToDisplay(true);
		
		SetTopAndBottomBarTransparency();
		// -1 forces SetHealthBar to load a sprite on this visit even if the index is unchanged.
		previousHealthIndex = -1;
		SetHealthBar(currentHealth);
		SetToolData();
		SetMessageBox();
		
		// These need treeType, set earlier in Start, to build their Resources paths.
		SetupShootValues();
		SetupLeafValues();
		SetupBlossomValues();
	}
	
	// Update is called once per frame
	void Update () {

		// Debug cycle: every 241 frames, both textures are switched between material 0 and 1.
		if (debugTexture) 
		{
			// debug
			tickTockTexture++;
			if (tickTockTexture > 240)
			{				
				if (indexTexture == 0)
					indexTexture = 1;
				else
					indexTexture = 0;

				UpdateBlossomTexture(indexTexture);
				UpdateLeafTexture(indexTexture);

				tickTockTexture = 0;
			}
		}

		if (debugBaseColour) {
			tickTockColour++;
			if (tickTockColour > 60) 
			{
				UpdateBlossomBaseColour();
				UpdateLeafBaseColour();
				tickTockColour = 0;

				debugHealth += debugHealthInc;
				debugAQI += debugAQIInc;

				if (debugHealth > 1)
					debugHealth = 0;

				if (debugAQI > 1)
					debugAQI = 0;
			}
		}
		// The colours are recomputed on every frame a change is pending. They are applied only
		// when DrawTree runs that frame.
		if (changeLeafBaseColour || changeBlossomBaseColour) {
			leafBaseColour = CalculateLeafBaseColourFromHealth(debugBaseColour, debugAQI, debugHealth);
			blossomBaseColour = CalculateBlossomBaseColourFromHealth(debugBaseColour, debugAQI, debugHealth);
		}

		// Restarts the prefab and material counter so trunk segments see the same sequence on
		// every pass.
		drawIndex = 1;
		// flashCount is scaled by frame time, so the flash rate does not depend on frame rate; the
		// timing is worked out at flashOff.
		flashCount += Time.deltaTime * 50;
		
		if (flashCount >= flashOn && !flashIcons)
		{
			SwitchBadIcon(true);
			flashIcons = true;
		}
		else if (flashCount >= flashOff && flashIcons)
		{
			flashCount = 0;
			SwitchBadIcon(false);
			flashIcons = false;
		}
		
		// With 30 stored days, replay lasts 360 frames, which is 6 seconds at 60 frames a second.
		// The growth factor changes once per day.
		if (currentDay < historicalGrowthCount) 
		{
			framesPerDayCount++;
			// During replay, currentDay advances once every framesPerIterationInc (12) frames. The
			// growth value is taken from historicalGrowthData[currentDay], one entry a day.
			growthFactor = historicalGrowthData[currentDay];
			
			if (framesPerDayCount >= framesPerIterationInc) {
				currentDay++;
				framesPerDayCount = 0;
			}
			
			updateGrowthTime = true;
			
			growthTimeScale = 1;
		} else 
		{
			// Runs once when replay ends, whether or not any history existed.
			if (justFinishedWithHistoricalData) {
				justFinishedWithHistoricalData = false;
				StopGrowing();
				growthFactor = gValues.growthFactor;
			}
			if (startTree) {
				growthFactor = gValues.growthFactor;
				
				// Live growth stops at 43800 on the currentDay counter. At time scale 16, the
				// counter gains 16 per frame.
				if (currentDay < (daysInAYear * treeLifeExpectancy * framesPerIterationInc)) {
					updateGrowthTime = true;
					currentDay += growthTimeScale;
				} else {
					updateGrowthTime = false;
					StopGrowing();
				}
			} else if (pruneMode && needToPrune) {
				updateGrowthTime = true;
				needToPrune = false;
			} else {
				updateGrowthTime = false;
			}
		}
		
		if (updateGrowthTime) 
		{
			// Only passes 0..iterations-1 exist in the string. An inactive pass starts growing
			// once the pass before it reaches iterationActivation, and that event also turns on
			// blossoms.
			for (int i = 0; i < iterations; ++i) {
				
				if (iterationActive[i]) {
					//change back to ">" if the tree seems to be rapidly growing
					if (iterationScale[i] < 1.2) {
						iterationScale[i] += ((float)(iterationScaleInc * growthFactor) )  * growthTimeScale;
					}
				} else 
				{
					if (i > 0) 
					{
						// change back to ">=" if the tree seems to be rapidly growing
						if (iterationScale[i-1] >= iterationActivation) {
							drawBlossom = true;
							iterationActive[i] = true;
							iterationScale[i] = ((float)(iterationScaleInc * growthFactor))  * growthTimeScale;
						}
					}
				}
			}
			
			// Redraws the whole string from the origin. The thickness is scaled by the growing
			// lineThicknessFactor, starting at 0.05 of lineThickness.
			DrawTree(0, totalTree.Length, totalTree, currLocation, lineLength, lineThickness * lineThicknessFactor, 
			         rotAngles, quatRot, quatUp, false);
			
			// every frame, increase the thickness factor towards 1.2 so that
			// the model appears to swell at first and then grow out after
			// a few seconds
			
			if (lineThicknessFactor < 1.2) {
				lineThicknessFactor += (lineThicknessFactorIncrement * growthTimeScale * (float)gValues.growthFactor);
			}
			
			// The stage is advanced after the pass, not inside Create3DBranch. That way every
			// trunk segment drawn in this frame gets the same shoot material.
			if (updateShoots) {
				currentShootIndex++;
				updateShoots = false;
			}
		}

		// Called every frame, but the sprite is loaded only when the health index changes.
		SetHealthBar(GrowthUtils.GetCurrentHealthValue());

		// Texture and colour change requests are kept until DrawTree has applied them, and are
		// cleared after it.
		if (updateGrowthTime)
			BlossomLeafUpdateFlagsFalse();

	}
	/// <summary>
	/// Builds the shoot thresholds and stores the Base and trunk materials. The first threshold is
	/// 0.9999999 * 0.75 ≈ 0.75, with a step of about 0.0208, so the values run 0.75, 0.7708, 0.7917
	/// up to about 0.979.
	/// </summary>
	private void SetupShootValues() {
		
		currentShootIndex = 0;
		float switchV = iterationActivation * 0.75f;
		float switchVInc = (iterationActivation - switchV) / maxShootMaterials;
		
		for (int i = 0; i < maxShootMaterials; i++) {
			shootSwitchValues[i] = switchV;
			switchV = switchV + switchVInc;
		}
		
		// Each prefab is instantiated only to read a renderer's material and is destroyed at once.
		// With several renderers, the last one's material is kept.
		GameObject tempGameObj = (GameObject)GameObject.Instantiate(Resources.Load(treeType + "/Base"));

		foreach (Renderer r in tempGameObj.GetComponentsInChildren<Renderer> ()) {
			trunkMaterials[0] = r.material;
		}


		Destroy(tempGameObj);

		// Cycle through the trunks and store away each one's Material
		for (int i = 1;i <= maxTrunks; ++i) {
				
			tempGameObj = (GameObject)GameObject.Instantiate(Resources.Load (treeType + "/Trunk" + i));
				
			foreach (Renderer r in tempGameObj.GetComponentsInChildren<Renderer> ()) {
				trunkMaterials [i] = r.material;
			}  
						
			Destroy(tempGameObj);
		}		
	}

	private void SetupLeafValues()
	{
		for (int i = 0; i < maxLeafMaterials; i++) {
			// Loads Materials/<tree>/Leaves0 and Leaves1 as the leaf texture choices.
			leafMaterials[i] = (Material)Resources.Load ("Materials/" + treeType + "/Leaves" + i, typeof(Material));
		}

		leafBaseColour = CalculateLeafBaseColourFromHealth(debugBaseColour, debugAQI, debugHealth);
	}

	private void SetupBlossomValues()
	{
		for (int i = 0; i < maxBlossomMaterials; i++) {
			// Plain bloom materials fill the lower half of the array and the multiple variants the
			// upper half.
			blossomMaterials[i] = (Material)Resources.Load ("Materials/" + treeType + "/Bloom" + i, typeof(Material));
			blossomMaterials[i + maxBlossomMaterials] = (Material)Resources.Load ("Materials/" + treeType + "/Bloom_multiple" + i, typeof(Material));

		}
		blossomBaseColour = CalculateBlossomBaseColourFromHealth(debugBaseColour, debugAQI, debugHealth);
	}


	
	// return a vector based on the given rotation, delta and previous vector
	Vector3 QuatToVect(Quaternion q, float dd, Vector3 f) 
	{
		
		// Rotates f by q and scales the result by dd. A 90-degree rotation about z applied to
		// (1,0,0) with dd 2 gives (0,2,0).
		Matrix4x4 m = Matrix4x4.identity;
		m.SetTRS(new Vector3(0, 0, 0), q, new Vector3(1, 1, 1));
		// get local position of f from 
		f = m.MultiplyPoint(f);
		// increase by given delta
		f *= dd;
		return f;
	}

	// draw a single branch
	GameObject Create3DBranch(Vector3 p1, Vector3 p2, Quaternion qRot, float width, float length,  int index, int id, int iteration) 
	{

		// id is the symbol's position in totalTree, so each position has at most one object. A
		// missing object is created from a prefab. An existing one is moved and rescaled, and if
		// it is a trunk segment its shoot material may advance.
		GameObject branchObj = totalTreeGameObject[id];
		
		string name = string.Empty;
		float fl = width;
		
		// if the target tree doesn't exist then create accordingly
		if (branchObj == null) {
			// index is the start position of the DrawTree call, and only the outermost call starts
			// at 0. A segment outside all brackets is therefore treated as trunk.
			if (index == 0) {
				
				// base
				if (drawBase) {					
					// The first top-level segment this component creates is the Base prefab. Later
					// ones are trunks.
					branchObj = (GameObject)GameObject.Instantiate(Resources.Load(treeType + "/Base"));
					drawBase = false;
					drawIndex = 1;
					currentShootIndex = 0;	// we want the very first shoot to switch instantly
					foreach (Renderer r in branchObj.GetComponentsInChildren<Renderer> ()) {
						r.material = (Material)Resources.Load("Materials/" + treeType + "/Leaves0");
					}
					
				} else {
					
					// trunk
					if (drawIndex > 0 && drawIndex < maxTrunks) {
						branchObj = (GameObject)GameObject.Instantiate(Resources.Load(treeType + "/Trunk" + drawIndex));
						drawIndex++;
					} else {
						branchObj = (GameObject)GameObject.Instantiate(Resources.Load(treeType + "/Trunk" + maxTrunks));
						drawIndex = 1;
					}
					
					trunkCount++;
					
					foreach (Renderer r in branchObj.GetComponentsInChildren<Renderer> ()) {
						r.material = (Material)Resources.Load("Materials/" + treeType + "/Leaves0");
					}
					
				}
				
			} else {
				
				// Segments tagged with the last pass become twigs. Earlier non-trunk passes become
				// branches.
				if (iteration == iterations - 1) {
					
					// twig
					branchObj = (GameObject)GameObject.Instantiate(Resources.Load(treeType + "/Twig"));
					twigCount++;
					if (drawIndex < maxBranches) {
						drawIndex++;
					} else {
						drawIndex = 1;
					}
				} else {
					// branch
					if (drawIndex > 0 && drawIndex < maxBranches) {
						branchObj = (GameObject)GameObject.Instantiate(Resources.Load(treeType + "/Branch" + drawIndex));
						drawIndex++;
						branchCount++;
					} else {
						branchObj = (GameObject)GameObject.Instantiate(Resources.Load(treeType + "/Branch" + maxBranches));
						drawIndex = 1;
						branchCount++;
					}
					
				}
				
			}
			
			// Branches and Twigs
			branchObj.transform.parent = transform;
			
			branchObj.transform.Translate(p1);
			branchObj.transform.rotation = qRot;
			
			// Length maps to x and width to y and z. A length of 0.5 and a width of 0.01 give a
			// scale of (5.5, 0.8, 0.8).
			branchObj.transform.localScale = new Vector3(length * 11, fl * 80, fl * 80);

			// Instantiate names the object, for example, "Trunk1(Clone)". Appending the index
			// gives "Trunk1(Clone)57", which FindBranchToPrune splits to recover 57.
			name = branchObj.name + id.ToString(); /// to make unique
			branchObj.name = name;
			
			totalTreeGameObject[id] = branchObj;
		} else {
			
			// Shoot stages change only on trunk segments that already exist, and only while stages
			// remain.
			if (currentShootIndex < maxShootMaterials) {
				if (index == 0) {
					
					int tempNewMaterialIndex = currentShootIndex + 1;

					// When the first pass's scale passes the current threshold, any later
					// thresholds it has also passed are skipped. The segment then takes the next
					// Leaves material. For example, at scale 0.76 from stage 0, it takes Leaves1.
					if (iterationScale[0] > shootSwitchValues[currentShootIndex] && tempNewMaterialIndex < maxShootMaterials) {

						currentShootIndex += CheckMultiShootIndexIncrement();
						tempNewMaterialIndex = currentShootIndex + 1;

						if (tempNewMaterialIndex < maxShootMaterials) {
							
							foreach (Renderer r in totalTreeGameObject[id].GetComponentsInChildren<Renderer> ()) {
								r.material = (Material)Resources.Load("Materials/" + treeType + "/Leaves" + tempNewMaterialIndex);
							}
							
							updateShoots = true;		
						}						
						
						
					} else if (tempNewMaterialIndex == maxShootMaterials) {
						
						foreach (Renderer r in totalTreeGameObject[id].GetComponentsInChildren<Renderer> ()) {

							int tempTrunkIndex = drawIndex - 1;
							if (tempTrunkIndex < 0) {
								tempTrunkIndex = 0;
							} else if (tempTrunkIndex > maxTrunks) {
								tempTrunkIndex = maxTrunks;
							}

							r.material = trunkMaterials[tempTrunkIndex];
						}						
					}
					// Counts top-level segments so the trunk material pick follows their order in
					// the string.
					drawIndex++;
					
				}
			}
			
			// building
			totalTreeGameObject[id].transform.position = p1;
			totalTreeGameObject[id].transform.rotation = qRot;
			totalTreeGameObject[id].transform.localScale = new Vector3(length * 11, fl * 80, fl * 80);
		}
		
		return branchObj;
		
	}

	/// <summary>
	/// Counts how many thresholds past the next one iterationScale[0] already exceeds. From stage 0
	/// at scale 0.80, thresholds 1 (0.7708) and 2 (0.7917) are passed but threshold 3 (0.8125) is
	/// not, so it returns 2 and Leaves3 is applied.
	/// </summary>
	int CheckMultiShootIndexIncrement() {
		
		int incrementValue = 0;
		int tempNewMaterialIndex = currentShootIndex + 1;

		if (tempNewMaterialIndex >= maxShootMaterials) {
			return incrementValue;
		}

		while (iterationScale[0] > shootSwitchValues[tempNewMaterialIndex]) {
			incrementValue++;
			tempNewMaterialIndex++;

			if (tempNewMaterialIndex >= maxShootMaterials) {
				return incrementValue;
			}
		}

		return incrementValue;
	}

	GameObject Create3DLeaf(Vector3 p1, Vector3 p2, float w, Quaternion qRot, int id) 
	{
		// The size comes from the caller's width only, so leaves do not shrink with growth stage
		// or bracket depth.
		float fl = w * 30;
		GameObject cube = totalTreeGameObject[id];
		
		if (cube == null) 
		{
			cube = (GameObject) GameObject.Instantiate(Resources.Load(treeType + "/Leaf"));
			cube.transform.parent = transform;
			cube.transform.Translate(p1);
			cube.transform.rotation = qRot;
			cube.transform.localScale = new Vector3(fl, fl, fl);
			totalTreeGameObject[id] = cube;
			leafCount++;
		}
		else
		{
			totalTreeGameObject[id].transform.position = p1;	
			totalTreeGameObject[id].transform.rotation = qRot;	
			totalTreeGameObject[id].transform.localScale = new Vector3(fl, fl, fl);	
		}


		// While a change is pending, every leaf drawn, new or existing, takes the chosen material,
		// and then the tint on its renderer's material.
		if (changeLeafBaseColour || changeLeafTexture) {
		 foreach (Renderer r in totalTreeGameObject[id].GetComponentsInChildren<Renderer> ()) {
			if (changeLeafTexture)
				r.material = leafMaterials[currentLeafMaterialIndex];
			
			if (changeLeafBaseColour)
				r.material.color = leafBaseColour;
			}
		}
		
		return cube;
	}
	
	GameObject Create3DBlossom(Vector3 p1, Vector3 p2, float w, Quaternion qRot, int id)
	{
		// New blossoms cycle their prefab: 1 Blossom, 2 BlossomSimple, 3 BlossomMultiple, 4
		// BlossomLow, and then the default case, which gives BlossomLow again and resets to 1.
		GameObject cube = totalTreeGameObject[id];
		float fl = w * 20;
		
		if (cube == null)
		{
			switch (blossomIndex) 
			{
			case 1:
				cube = (GameObject) GameObject.Instantiate(Resources.Load(treeType + "/Blossom"));
				blossomIndex++;
				// Blossom names carry no "(Clone)" suffix or index, so FindBranchToPrune does not
				// match them.
				cube.name = "Blossom";
				break;
			case 2:
				cube = (GameObject) GameObject.Instantiate(Resources.Load(treeType + "/BlossomSimple"));
				cube.name = "BlossomSimple";
				blossomIndex++;
				break;
			case 3:
				cube = (GameObject) GameObject.Instantiate(Resources.Load(treeType + "/BlossomMultiple"));
				cube.name = "BlossomMultiple";
				blossomIndex++;
				break;
			case 4:
				cube = (GameObject) GameObject.Instantiate(Resources.Load(treeType + "/BlossomLow"));
				cube.name = "BlossomLow";
				blossomIndex++;
				break;
			default:
				cube = (GameObject) GameObject.Instantiate(Resources.Load(treeType + "/BlossomLow"));
				cube.name = "BlossomLow";
				blossomIndex = 1;
				break;
			}
			
			
			cube.transform.parent = transform;
			cube.transform.Translate(p1);
			cube.transform.rotation = qRot;
			
			cube.transform.localScale = new Vector3(fl, fl, fl);
			
			totalTreeGameObject[id] = cube;
			blossomCount++;
		}
		else 
		{
			totalTreeGameObject[id].transform.position = p1;	
			totalTreeGameObject[id].transform.rotation = qRot;	
			totalTreeGameObject[id].transform.localScale = new Vector3(fl, fl, fl);	

			// Pending changes are applied only to existing blossoms. Objects named Blossom take
			// the plain material, and the other prefabs take the multiple variant at the index
			// plus maxBlossomMaterials.
			if (changeBlossomBaseColour || changeBlossomTexture) {
				
				foreach (Renderer r in totalTreeGameObject [id].GetComponentsInChildren<Renderer> ()) {
					if (totalTreeGameObject[id].name.Equals ("Blossom", StringComparison.OrdinalIgnoreCase))
					{
						if (changeBlossomTexture)
							r.material = blossomMaterials [currentBlossomMaterialIndex];
						
						if (changeBlossomBaseColour)
							r.material.color = blossomBaseColour;
					} else {
						
						if (changeBlossomTexture)
							r.material = blossomMaterials [currentBlossomMaterialIndex + maxBlossomMaterials];
						
						if (changeBlossomBaseColour)
							r.material.color = blossomBaseColour;
						
					}
				}
				
			}
			
		}
		
		return cube;
	}
	
	private int DrawTree(int index, int max, string str, 
	                     Vector3 currLoc, float lineLen, float lineThick, 
	                     Vector3 rotAng, Quaternion qRot, Quaternion qUp, bool donotDrawFlag) 
	{

		// Walks str from index to max, moving a turtle whose position and rotations are passed by
		// value. A nested call therefore throws away its branch state on return, which acts as the
		// push and pop of '[' and ']'. At ']' it returns the position just after that bracket; at
		// the end of the string it returns max + 1.
		int i;
		int pruneIndex = 0;
		
		Vector3 n = new Vector3(1, 0, 0);
		Vector3 nf = new Vector3(1, 0, 0);
		Vector3 f = new Vector3(0, 1, 0);
		Vector3 d = new Vector3(0, 0, 1);
		Vector3 p1 = new Vector3();
		Vector3 p2 = new Vector3();
		
		Quaternion rotate = new Quaternion();
		
		// scalefactor adjustment for random scaling effect
		float lineThicknessScaleFactor = 0.5f;
		i = index;
		
		while (i < max) 
		{
			
			rotate = Quaternion.identity;
			// The symbol's pass tag picks its growth scale, halved. A scale of 0.6 draws a segment
			// at 0.3 of lineLen.
			int iterationTemp = System.Convert.ToInt32(totalTreeIteration[i].ToString());
			float iterationScaleFactorSize = iterationScale[iterationTemp] * lineThicknessScaleFactor;

			// From the first pruned position onward, this call hides objects instead of drawing
			// them, and the flag passes by value into nested brackets. Pruning a top-level segment
			// therefore hides everything after it in the string.
			if (totalTreePrune[i] && !donotDrawFlag) {
				donotDrawFlag = true;
				pruneIndex = 1;
			}

			char temp = str[i];
			
			switch (temp) {
				
			// A segment is drawn and the turtle moves only when its pass is active, so later
			// branches start from the grown length, not the final one.
			case 'F':
				
				if (!donotDrawFlag) 
				{
					if (iterationActive[iterationTemp]) {
						nf = QuatToVect(qRot, (lineLen *iterationScaleFactorSize), n);
						
						p2 = currLoc + nf;
						
						// create
						Create3DBranch(currLoc, p2, qRot, iterationScaleFactorSize * lineThick, iterationScaleFactorSize * lineLen, index, i, iterationTemp);
						
						currLoc = p2;
						
					}
				} else {
					// make invisble
					if (iterationActive[iterationTemp] && totalTreeGameObject[i] != null) {
						totalTreeGameObject[i].SetActive(false);
					}
				}
				
				break;
				
			// Moves a full, unscaled lineLen without drawing.
			case 'f':
				nf = QuatToVect(qRot, lineLen, n);
				currLoc += nf;
				break;
				
			// Draws a segment backwards from the current point. Unlike F, it is not gated by
			// whether its pass is active.
			case 'B':
				
				if (!donotDrawFlag) 
				{
					
					nf = QuatToVect(qRot, (lineLen*iterationScaleFactorSize), n);
					p2 = currLoc - nf;
					
					// create
					Create3DBranch(currLoc, p2, qRot, 
					               iterationScaleFactorSize * lineThick, 
					               iterationScaleFactorSize * lineLen, 
					               index, i, iterationTemp);
					currLoc = p2;
					
				} else {
					// make invisble
					if (iterationActive[iterationTemp] && totalTreeGameObject[i] != null) {
						totalTreeGameObject[i].SetActive(false);
					}
				}
				
				
				break;
				
			case 'b':
				
				nf = QuatToVect(qRot, lineLen, n);
				currLoc -= nf;
				break;
				
			// Small turns about the depth axis by 30% of the y angle. With y at 35, that is 10.5
			// degrees.
			case '?':
				
				rotate = Quaternion.AngleAxis(rotAng.y*0.3f, d);
				qRot *= rotate;
				qUp *= rotate;
				
				break;
				
			case '!':
				
				rotate = Quaternion.AngleAxis(-rotAng.y*0.3f, d);
				qRot *= rotate;
				qUp *= rotate;
				
				break;
				
			// Full turns about the depth axis by the y angle.
			case '+':
				
				rotate = Quaternion.AngleAxis(rotAng.y, d);
				qRot *= rotate;
				qUp *= rotate;
				
				break;
				
			case '-':
				
				rotate = Quaternion.AngleAxis(-rotAng.y, d);
				qRot *= rotate;
				qUp *= rotate;
				
				break;
				
			// The heading turns about the up axis by x, and the second orientation turns about the
			// last step vector by z. nf is (1,0,0) until a step has been taken.
			case '}': 
				
				rotate = Quaternion.AngleAxis(rotAng.x, f);
				qRot *= rotate;
				rotate = Quaternion.AngleAxis(rotAng.z, nf);
				qUp *= rotate;
				
				break;
				
			case '{':
				
				rotate = Quaternion.AngleAxis(-rotAng.x, f);
				qRot *= rotate;
				rotate = Quaternion.AngleAxis(-rotAng.z, nf);
				qUp *= rotate;
				
				break;
				
			// The heading turns about the last step vector by z, and the second orientation turns
			// about the up axis by x.
			case '>':
				
				rotate = Quaternion.AngleAxis(rotAng.z, nf);
				qRot *= rotate;
				rotate = Quaternion.AngleAxis(rotAng.x, f);
				qUp *= rotate;
				
				break;
				
			case '<':
				
				rotate = Quaternion.AngleAxis(-rotAng.z, nf);
				qRot *= rotate;
				rotate = Quaternion.AngleAxis(-rotAng.x, f);
				qUp *= rotate;
				
				break;
				
			// Draws the bracketed branch with length times 0.667 and thickness times 0.55, so two
			// levels down a length of 1 becomes about 0.445. The i-- cancels the loop's i++, so
			// scanning resumes just after the matching ']'.
			case '[':
				i = DrawTree(i+1, max, str, currLoc, lineLen*0.667f, lineThick *0.55f, rotAng, qRot, qUp, donotDrawFlag);
				i--;
				
				if (donotDrawFlag)
					pruneIndex++;
				
				break;
				
			// Ends this nested call and hands back the next position to scan.
			case ']':

				if (donotDrawFlag) {
					pruneIndex--;

					if (pruneIndex == 0)
						donotDrawFlag = false;
				}

				return i+1;
				
			// Leaves are created only when the pass is active. They are sized from the field
			// lineThickness rather than the shrinking lineThick.
			case 'l':
				
				if (!donotDrawFlag) {
					if (iterationActive[iterationTemp]) {
						nf = QuatToVect(qRot, (lineLen * iterationScaleFactorSize), n);
						p2 = currLoc + nf;
						
						if (drawLeaf) {	
							Create3DLeaf(currLoc, p2, lineThickness * leafFactor, qRot, i);
						}
					}
				} else if (iterationActive[iterationTemp] && totalTreeGameObject[i] != null) {
					totalTreeGameObject[i].SetActive(false);
				}
				
				break;
				
			case 'L':
				if (!donotDrawFlag) {					
					if (iterationActive[iterationTemp]) {
						nf = QuatToVect(qRot, (lineLen * iterationScaleFactorSize), n);
						p2 = currLoc + nf;
						
						if (drawLeaf) {
							Create3DLeaf(currLoc, p2, lineThickness * leafFactor, qRot, i);
						}
					}
				} else if (iterationActive[iterationTemp] && totalTreeGameObject[i] != null) {
					totalTreeGameObject[i].SetActive(false);
				}
				
				break;
				
			// Blossoms appear only after drawBlossom is set, which happens when a second pass
			// starts growing.
			case 'o':
				
				if (!donotDrawFlag) {					
					if (iterationActive[iterationTemp]) {
						nf = QuatToVect(qRot, (lineLen * iterationScaleFactorSize), n);
						p2 = currLoc + nf;
						
						if (drawBlossom) {
							Create3DBlossom(currLoc, p2, lineThickness * blossomFactor, qRot, i);
						}
					}
				} else if (iterationActive[iterationTemp] && totalTreeGameObject[i] != null) {
					totalTreeGameObject[i].SetActive(false);
				}
				
				break;
				
			case 'O':
				
				if (!donotDrawFlag) {					
					if (iterationActive[iterationTemp]) {
						nf = QuatToVect(qRot, (lineLen * iterationScaleFactorSize), n);
						p2 = currLoc + nf;
						
						if (drawBlossom) {
							Create3DBlossom(currLoc, p2, lineThickness * blossomFactor, qRot, i);
						}
					}
				} else if (iterationActive[iterationTemp] && totalTreeGameObject[i] != null) {
					totalTreeGameObject[i].SetActive(false);
				}
				
				break;
				
				
			default:
				break;
			}
			
			i++;
		}
		
		return i+1;
	}
	
	
	/// start / stop
		
	public static bool startToGrowTree(int timeMultiplier)
	{
		// 0 stops live growth. 1, 2, 3 and 4 start it with time scales 1, 2, 4 and 16. Any other
		// non-zero value starts growth and keeps the previous scale.
		if (timeMultiplier == 0) {
			startTree = false;			
			
		} else {
			startTree = true;
			
			if (timeMultiplier == 1) {
				growthTimeScale = 1;
				
			} else if (timeMultiplier == 2) {
				growthTimeScale = 2;
				
			} else if (timeMultiplier == 3) {
				growthTimeScale = 4;
			} else if (timeMultiplier == 4) {
				growthTimeScale = 16;
			}
		}
		
		return startTree;
	}
	
	
	
	
	// update the tree files
	
	private bool UpdateTreeDataFile(string dataToWrite, string path, string filename) 
	{
		// Adds dataToWrite as one new line at the end of the file, creating the folder and the
		// file first if needed.
		if (!Directory.Exists(path)) 
			Directory.CreateDirectory(path);
		
		string fp = path + "/" + filename;
		
		
		if (!File.Exists(fp)) 
		{
			using (StreamWriter sw = File.CreateText(fp)) 
			{
				sw.WriteLine(dataToWrite);
			}
		} 
		else 
		{
			using (StreamWriter sw = File.AppendText(fp)) 
			{
				sw.WriteLine(dataToWrite);
			}
		}
		
		return true;
	}
	
	// update the tree lists etc
	private bool UpdateDataFile(string dataToWrite, string path, string filename) 
	{
		// Replaces the whole file with dataToWrite followed by a line break, creating the folder
		// if needed.
		if (!Directory.Exists(path)) 
			Directory.CreateDirectory(path);
		
		string fp = path + "/" + filename;
		
		using (StreamWriter sw = File.CreateText(fp)) 
		{
			sw.WriteLine(dataToWrite);
		}
		
		return true;
	}

	// DATA LOADING
	
	// used to get the last set of weather data in the tree file
	// it determines what the growth factor is at the present time and what the previous health was
	private bool GetLastLineOfTreeFile(string path, string filename)
	{
		// Reads weather from fields 23..36 of the file's last line and previous health from field
		// 16. For example, a field value of "72.50" gives 72 after truncation. Field 22 is read
		// into tempGrowthFactor.
		string fp = path + "/" + filename;
		
		FileInfo fileInfo = new FileInfo(fp);

		int fileSize = 0;

		if (fileInfo.Exists) 
			fileSize = System.Convert.ToInt32(fileInfo.Length);

		// A missing or empty file leaves the static weather values as they were and returns false.
		if (fileSize == 0)
		{
			return false;
		}
		else
		{
			string lastLine = File.ReadAllLines(fp).Last();

			string[] fields = lastLine.Split (' ');

			tempGrowthFactor = System.Convert.ToSingle(fields[22]);
			
			minTemp = Convert.ToSingle(fields[23]);
			maxTemp = Convert.ToSingle(fields[24]);
			minHumidity = Convert.ToInt32(fields[25]);
			maxHumidity = Convert.ToInt32(fields[26]);
			minAQI = Convert.ToInt32(fields[27]);
			maxAQI = Convert.ToInt32(fields[28]);
			rainfall = System.Convert.ToSingle(fields[29]); 
			sunshine = System.Convert.ToSingle(fields[30]);
			PM25 = Convert.ToSingle(fields[31]);
			PM10 = Convert.ToSingle(fields[32]);
			O3 = Convert.ToSingle(fields[33]);
			SO2 = Convert.ToSingle(fields[34]);
			NO2 = Convert.ToSingle(fields[35]);
			CO = Convert.ToSingle(fields[36]);

			previousHealth = (int)Convert.ToSingle(fields[16]);
		}
		
		return true;
		
	}

	private int GetAllLinesOfTreeFile(string tPath, string tFile, out string[] weatherData) 
	{
		// This allocation is replaced by ReadAllLines, or by no lines for a missing file; the
		// returned length is the file's line count.
		weatherData = new string[sizeOfLifeExpectancyData];

		// The returned count is the number of lines, so 0 means the file is missing or empty.
		string fp = tPath + "/" + tFile;
		weatherData = File.Exists(fp) ? File.ReadAllLines(fp) : new string[0];
		
		return weatherData.Count();
	}
	
	private int ProcessTreeFileIntoGrowthData(string[] weatherData, out float[] growthData)
	{
		// Expands the file into one growth value per day. The first line gives day 0 from field
		// 22. Each later line fills one entry for each calendar day since the previous line, using
		// its field 1. For example, a first line, a line one day later, and a line three days
		// after that give 5 entries. Lines with the same date, or an earlier date, add none.
		growthData = new float[sizeOfLifeExpectancyData];
		int d = 0;
		int g = 0;
		
		int weatherDataCount = weatherData.Count();
		
		string[] fields = weatherData [d].Split (' ');
		
		growthData[g] = System.Convert.ToSingle(fields[1]);
		
		// Dates are parsed exactly as yyyy-MM-dd in the invariant culture, so the first field must
		// have that form on every line.
		DateTime previousDate = DateTime.ParseExact (fields [0], "yyyy-MM-dd", CultureInfo.InvariantCulture);
		growthData [g] = System.Convert.ToSingle (fields [22]);
		
		d++;
		g++;
		
		for (; d < weatherDataCount; ++d) 
		{
			fields = weatherData [d].Split (' ');
			DateTime lineDate = DateTime.ParseExact (fields [0], "yyyy-MM-dd", CultureInfo.InvariantCulture);
			
			float lineGrowthFactor = System.Convert.ToSingle (fields [1]);
			
			int numOfDays = (int)(lineDate.Date - previousDate.Date).TotalDays;
			
			for (int i = 0; i < numOfDays; i++) {
				growthData [g] = lineGrowthFactor;
				g++;
			}
			
			previousDate = lineDate;
		}
		
		return g;

	}

	/// <summary>
	/// Examples: 0.005 gives no growth, 0.3 gives medium, and 0.7 gives maximum. Exactly 0.01 or
	/// 0.5 stays medium.
	/// </summary>
	private static int SetIconIndex(double value)
	{
		if (value > mediumGrowthValue) // sunshine/ air quality / humidity / temperature 
		{
			return maxGrowth;
		}
		
		if (value < noGrowthValue)
		{
			return noGrowth;
		}

		return medGrowth;
	}
	
	private void SetWeatherIconIndex()
	{
		// Each setter reads gValues, so CalculateGrowthFactor must run first.
		SetHumidityIconIndex();
		SetTemperatureIconIndex();
		SetAQIIconIndex();
		SetRainfallIconIndex();
		SetSunshineIconIndex();
	}

	public static void SetHumidityIconIndex() 
	{
		// The average is below 0.5 only when min + max is 0, for example 0% and 0%. Above the 100%
		// humidity level it shows excess; otherwise the growth calculation decides.
		double averageHumidity = ((minHumidity + maxHumidity) * 0.5);
		if (averageHumidity < 0.5) 
		{
			currHumidityIconIndex = noGrowth;
		}
		else
		{
			if (averageHumidity > GrowthUtils.humidity100Percent)
			{
				currHumidityIconIndex = XGrowth;
			}
			else
			{
				currHumidityIconIndex = SetIconIndex(gValues.humidityCalc);
			}
		}
	}

	public static void SetTemperatureIconIndex() 
	{
		// Based on the maximum temperature only: below dormancy gives no growth, above the wilt
		// temperature gives excess, and anything else follows the temperature calculation.
		if (maxTemp < GrowthUtils.dormancyTemp) 
		{
			currTempIconIndex = noGrowth;
		}
		else
		{
			if (maxTemp > GrowthUtils.wiltTemp)
			{
				currTempIconIndex = XGrowth;
			}
			else
			{
				currTempIconIndex = SetIconIndex(gValues.temperatureCalc);
			}
		}

	}

	public static void SetAQIIconIndex() 
	{
		// Air quality is classed only by its calculated value, so this setter gives no excess
		// category.
		currAirIconIndex = SetIconIndex(gValues.airQualityCalc);
	}

	public static void SetSunshineIconIndex() 
	{
		// Sunshine above the ideal maximum, or a calculated value above 1, counts as maximum
		// growth. This setter never gives the excess category.
		if (sunshine > GrowthUtils.maxIdealSunshine)
		{
			currSunshineIconIndex = maxGrowth;
		}
		else
		{
			if (gValues.sunshineCalc > 1)
			{
				currSunshineIconIndex = maxGrowth;
			}
			else
			{
				currSunshineIconIndex = SetIconIndex(gValues.sunshineCalc);
			}
		}
	}
	
	public static void SetRainfallIconIndex() 
	{
		// Rain above the waterlogged level gives excess. Less than 0.5 gives no growth. Anything
		// else follows the rainfall calculation.
		if (rainfall > GrowthUtils.waterLogged)
		{
			currRainIconIndex = XGrowth;
		}
		else if (rainfall < 0.5)
		{
			currRainIconIndex = noGrowth;
		}
		else {
			currRainIconIndex = SetIconIndex(gValues.rainfallCalc);
		}
	}

	private void SetTopAndBottomBarTransparency()
	{
		Slider b = MyGameObjectManagement.GetBarTransparency ();
		b.GetComponent<BarTransparency> ().SetUITransparency ();
	}

	private void SetHealthBar(int health)
	{
		// Maps health 0..100 onto sprites health0..health7. For example, 85 * 7 / 100 = 5 and 100
		// gives 7. Values above 114 or below 0 are clamped.
		int index = health * 7 / 100;

		if (index > 7)
			index = 7;
		else if (index < 0) {
			index = 0;
		}

		// previousHealthIndex is static, so the sprite is only reloaded when the index changes.
		// Start sets it back to -1, so each visit to the scene loads the sprite once.
		if (previousHealthIndex == index)
			return;
		else {
			previousHealthIndex = index;
		}

		// The bar is looked up by its object name on each change.
		GameObject healthBarObject = GameObject.Find ("HealthBar");
		UnityEngine.UI.Image healthBar = healthBarObject.GetComponent<UnityEngine.UI.Image>();

		if (healthBar) {
			healthBar.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/health" + index);
		}
	}

	public static UnityEngine.UI.Text SetSunshineIconToDisplay(bool firstTime) {
		
		// Shows whole hours. Maximum and no-growth have their own sprites, with the red no-growth
		// sprite on the first display. Any other index shows the medium sprite.
		UnityEngine.UI.Button b = GameObject.Find("Sunshine").GetComponent<UnityEngine.UI.Button>();
		UnityEngine.UI.Text t = b.GetComponentInChildren<UnityEngine.UI.Text>();
		t.text = ((int) sunshine) + " hrs";
		
		if (sunshineIconIndex == maxGrowth)
		{
			b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/MAXsunshine");
		}
		else
		{
			if (sunshineIconIndex == noGrowth)
			{
				if (firstTime) 
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/NORedsunshine");
				}
				else
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/NOsunshine");
				}
			}
			else
			{
				b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/MEDsunshine");
			}
		}
		return t;
	}

	public static UnityEngine.UI.Text SetRainfallIconToDisplay(bool firstTime) {
		
		// Shows whole millimetres. Unlike sunshine, an index outside max, no and medium shows the
		// red excess sprite.
		UnityEngine.UI.Button b = GameObject.Find("Rain").GetComponent<UnityEngine.UI.Button>();
		UnityEngine.UI.Text t = b.GetComponentInChildren<UnityEngine.UI.Text>();
		t.text = ((int) rainfall) + " mm";
		
		if (rainIconIndex == maxGrowth)
		{
			b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/MAXrainfall");
		}
		else
		{
			if (rainIconIndex == noGrowth)
			{
				if (firstTime) 
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/NORedrainfall");
				}
				else
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/NOrainfall");
				}
			}
			else
			{
				if (rainIconIndex == medGrowth)
				{
				b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/MEDrainfall");
				}
				else
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/XRedrainfall");
				}
			}
		}
		
		return t;
	}

	public static UnityEngine.UI.Text SetHumidityIconToDisplay(bool firstTime) {
		
		// Shows the humidity range, with the same sprite choice as rainfall.
		UnityEngine.UI.Button b = GameObject.Find("Humidity").GetComponent<UnityEngine.UI.Button>();
		UnityEngine.UI.Text t = b.GetComponentInChildren<UnityEngine.UI.Text>();
		t.text = minHumidity + "% / " + maxHumidity + "%";
		
		if (humidityIconIndex == maxGrowth) {
			b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/MAXhumidity");
		} else {
			
			if (humidityIconIndex == noGrowth) {
				
				if (firstTime) {
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/NORedhumidity");
				} else {
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/NOhumidity");
				}
			} else {
				if (humidityIconIndex == medGrowth)
				{
				b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/MEDhumidity");
				}
				else
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/XRedhumidity");
				}
			}
		}
		
		return t;
	}

	public static UnityEngine.UI.Text SetTemperatureIconToDisplay(bool firstTime) {
		
		// Shows whole degrees. The excess sprite is red on the first display and plain after that.
		UnityEngine.UI.Button b = GameObject.Find("Temperature").GetComponent<UnityEngine.UI.Button>();
		UnityEngine.UI.Text t = b.GetComponentInChildren<UnityEngine.UI.Text>();
		t.text = ((int) minTemp) + "C / " + ((int) maxTemp) + "C";
		
		if (tempIconIndex == maxGrowth) {
			b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/MAXtemperature");
		} else {
			
			if (tempIconIndex == noGrowth) {
				
				if (firstTime) {
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/NORedtemperature");
				} else {
					Debug.Log("SetTemperatureIconToDisplay : NOtemperature");
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/NOtemperature");
				}
			} else {
				if (tempIconIndex == medGrowth)
				{
				b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/MEDtemperature");
				}
				else
				if (firstTime) {
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/XRedtemperature");
				}
				else
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/Xtemperature");
				}
			}
		}
		
		return t;
	}

	public static UnityEngine.UI.Text SetAQIIconToDisplay(bool firstTime) {
		
		// Shows only the maximum AQI.
		UnityEngine.UI.Button b = GameObject.Find("AirQuality").GetComponent<UnityEngine.UI.Button>();
		UnityEngine.UI.Text t = b.GetComponentInChildren<UnityEngine.UI.Text>();
		t.text = maxAQI.ToString();
		
		
		if (airIconIndex == maxGrowth) {
			
			b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/MAXairquality");
		} else {
			
			if (airIconIndex == noGrowth) {
				
				if (firstTime) {
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/NORedairquality");
				} else {
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/NOairquality");
				}
			} else {
				if (airIconIndex == medGrowth) {
			b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/MEDairquality");
				} else {
			b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/XRedairquality");
				}
			}
		}
		return t;
	}

	private void SetMessageBox()
	{
		MyUIUtils.HideMessageBox ();
	}

	private void SetToolData()
	{
		// Only the font size is set, scaled from the medium text size.
		UnityEngine.UI.Text toolData = GameObject.Find ("CurrentToolData").GetComponent<UnityEngine.UI.Text>();

		int fontSize = MyUIUtils.CalculateTextSize (MyUIUtils.mediumText);
		toolData.fontSize = fontSize;
	}

	// sets the weather icons to the current growth index
	private void SetWeatherIconsToDisplay(bool firstTime)
	{
		// Applies the icons and a common font size to each value and label. The five display
		// setters return their value Text so the size can be set here.
		int fontSize = MyUIUtils.CalculateTextSize (MyUIUtils.mediumText);
		
		UnityEngine.UI.Text t = SetSunshineIconToDisplay (firstTime);
		t.fontSize = fontSize;
		t = GameObject.Find ("SunshineLabel").GetComponent<UnityEngine.UI.Text> ();
		t.fontSize = fontSize;
		
		t = SetRainfallIconToDisplay (firstTime);
		t.fontSize = fontSize;

		t = GameObject.Find ("RainLabel").GetComponent<UnityEngine.UI.Text> ();
		t.fontSize = fontSize;

		t = SetHumidityIconToDisplay (firstTime);
		t.fontSize = fontSize;
		t = GameObject.Find ("HumidityLabel").GetComponent<UnityEngine.UI.Text> ();
		t.fontSize = fontSize;

		t = SetTemperatureIconToDisplay (firstTime);
		t.fontSize = fontSize;
		t = GameObject.Find ("TemperatureLabel").GetComponent<UnityEngine.UI.Text> ();
		t.fontSize = fontSize;


		t = SetAQIIconToDisplay (firstTime);
		t.fontSize = fontSize;
		t = GameObject.Find ("AQILabel").GetComponent<UnityEngine.UI.Text> ();
		t.fontSize = fontSize;

		Button b = GameObject.Find("AirQuality").GetComponent<UnityEngine.UI.Button>();
		b.enabled = true;

		// hide or show air quality buttons
		if (PM10 < 0) 
		{
			MyUIUtils.HideButton("PM10");
			MyUIUtils.HideText("PM10Label");

		} else 
		{
			b = GameObject.Find("PM10").GetComponent<UnityEngine.UI.Button>();
			t = b.GetComponentInChildren<UnityEngine.UI.Text>();
			t.text = PM10.ToString();
			t.fontSize = fontSize;

			t = GameObject.Find("PM10Label").GetComponent<UnityEngine.UI.Text>();
			t.fontSize = fontSize;
		}
	
		if (PM25 < 0) 
		{
			MyUIUtils.HideButton("PM25");
			MyUIUtils.HideText("PM25Label");

		}
		else
		{
			b = GameObject.Find("PM25").GetComponent<UnityEngine.UI.Button>();
			
			t = b.GetComponentInChildren<UnityEngine.UI.Text>();
			t.text = PM25.ToString();
			t.fontSize = fontSize;

			t = GameObject.Find("PM25Label").GetComponent<UnityEngine.UI.Text>();
			t.fontSize = fontSize;
		}
		if (O3 < 0) 
		{
			MyUIUtils.HideButton("O3");
			MyUIUtils.HideText("O3Label");
		}
		else
		{
			
			b = GameObject.Find("O3").GetComponent<UnityEngine.UI.Button>();
			
			t = b.GetComponentInChildren<UnityEngine.UI.Text>();
			t.text = O3.ToString();
			t.fontSize = fontSize;

			t = GameObject.Find("O3Label").GetComponent<UnityEngine.UI.Text>();
			t.fontSize = fontSize;
		}
		
		if (SO2 < 0) 
		{
			MyUIUtils.HideButton("SO2");
			MyUIUtils.HideText("SO2Label");
		}
		else
		{
			b = GameObject.Find("SO2").GetComponent<UnityEngine.UI.Button>();
			
			t = b.GetComponentInChildren<UnityEngine.UI.Text>();
			t.text = SO2.ToString();
			t.fontSize = fontSize;

			t = GameObject.Find("SO2Label").GetComponent<UnityEngine.UI.Text>();
			t.fontSize = fontSize;
		}
		
		if (NO2 < 0) 
		{
			MyUIUtils.HideButton("NO2");
			MyUIUtils.HideText("NO2Label");

		}
		else
		{
			b = GameObject.Find("NO2").GetComponent<UnityEngine.UI.Button>();
			
			t = b.GetComponentInChildren<UnityEngine.UI.Text>();
			t.text = NO2.ToString();
			t.fontSize = fontSize;

			t = GameObject.Find("NO2Label").GetComponent<UnityEngine.UI.Text>();
			t.fontSize = fontSize;
		}
		
		if (CO < 0) 
		{
			MyUIUtils.HideButton("CO");
			MyUIUtils.HideText("COLabel");

		}
		else
		{
			b = GameObject.Find("CO").GetComponent<UnityEngine.UI.Button>();
			
			t = b.GetComponentInChildren<UnityEngine.UI.Text>();
			t.text = CO.ToString();
			t.fontSize = fontSize;
			
			t = GameObject.Find("COLabel").GetComponent<UnityEngine.UI.Text>();
			t.fontSize = fontSize;
		}
	}
	
	// set the reset values prior to updating them
	private void SetResetValues()
	{
		// Sunshine and rainfall each keep a single reset value, returned for both ResetMin and
		// ResetMax.
		resetMinTemp = minTemp;
		resetMaxTemp = maxTemp;
		
		resetRainfall = rainfall;
		resetSunshine = sunshine;
		
		resetMinHumidity = minHumidity;
		resetMaxHumidity = maxHumidity;
		resetMinAQI = minAQI;
		resetMaxAQI = maxAQI;	
	}
	
	private void printWeatherData()
	{
	}
	
	public static int getDefaultIntWeatherValue(string weatherType, string range)
	{
		// AQI thresholds are read from the GrowthUtils tables at AQIIndex and truncated to int.
		// Humidity Low, Medium and High give the ideal minimum, the ideal maximum and the 100%
		// level. An unknown humidity range or weather type returns 0.
		int returnValue = 0;
		
		int iMinIdealHumidity = (int)GrowthUtils.minIdealHumidity;
		int iMaxIdealHumidity = (int)GrowthUtils.maxIdealHumidity;
		int iHumidity100Perent = (int)GrowthUtils.humidity100Percent;
		
		int iMinIdealAQI = (int)GrowthUtils.goodAQI[GrowthUtils.AQIIndex];
		int iModerateIdealAQI = (int)GrowthUtils.moderateAQI[GrowthUtils.AQIIndex];
		int iUnhealthyAQI = (int)GrowthUtils.unhealthySensitiveGroupsAQI[GrowthUtils.AQIIndex];
		int iHazardousAQI = (int)GrowthUtils.hazardousAQI[GrowthUtils.AQIIndex];
		
		if (weatherType.Equals("Humidity"))
		{
			if (range.Equals("Low"))
			{
				return iMinIdealHumidity;
			}
			else if (range.Equals("High"))
			{
				return iHumidity100Perent;
			}
			else if (range.Equals("Medium"))
			{
				return iMaxIdealHumidity;
			}
			else if (range.Equals("ResetMin"))
			{
				return resetMinHumidity;
			}
			else if (range.Equals("ResetMax"))
			{
				return resetMaxHumidity;
			} 
		}
		else if (weatherType.Equals("AirQuality"))
		{
			// AQI Low, Medium and High give the moderate, unhealthy-for-sensitive-groups and
			// hazardous thresholds. Any other range gives the good threshold.
			if (range.Equals("Low"))
			{
				return iModerateIdealAQI;
			}
			else if (range.Equals("High"))
			{
				return iHazardousAQI;
			}
			else if (range.Equals("Medium"))
			{
				return iUnhealthyAQI;
			}
			else if (range.Equals("ResetMin"))
			{
				return resetMinAQI;
			}
			else if (range.Equals("ResetMax"))
			{
				return resetMaxAQI;
			} 
			else
			{ // assume we want the current air quality
				return iMinIdealAQI;
			}
		}
		
		return returnValue;
	}

	public static float getDefaultFloatWeatherValue(string weatherType, string range)
	{
		// Temperature Low, Medium and High give dormancy, ideal minimum and wilt. Sunshine Medium
		// is the midpoint of the ideal range, so ideal hours of 4 and 8 give 6. Unknown sunshine
		// and rain ranges return 0 and 1; an unknown temperature range or weather type returns 0.
		float returnValue = 0.0f;
		
		float dormancyTemp = GrowthUtils.dormancyTemp;
		float minIdealTemp = GrowthUtils.minIdealTemp;
		float wiltTemp = GrowthUtils.wiltTemp;
		
		float dormancySunshine = 0.0f;
		float minIdealSunshine = GrowthUtils.minIdealSunshine;
		float medIdealSunshine = (GrowthUtils.maxIdealSunshine + GrowthUtils.minIdealSunshine) * 0.5f;
		float maxIdealSunshine = GrowthUtils.maxIdealSunshine;
		
		float dormancyRain = 1.0f;
		float minIdealRain = GrowthUtils.minIdealRain;
		float maxIdealRain = GrowthUtils.maxIdealRain;
		float waterLogged = GrowthUtils.waterLogged;
		
		if (weatherType.Equals("Temperature"))
		{
			if (range.Equals("Low"))
			{
				return dormancyTemp;
			}
			else if (range.Equals("High"))
			{
				return wiltTemp;
			}
			else if (range.Equals("Medium"))
			{
				return minIdealTemp;
			}
			else if (range.Equals("ResetMin"))
			{
				return resetMinTemp;
			}
			else if (range.Equals("ResetMax"))
			{
				return resetMaxTemp;
			} 
		}
		else if (weatherType.Equals("Sunshine"))
		{
			if (range.Equals("Low"))
			{
				return minIdealSunshine;
			}
			else if (range.Equals("High"))
			{
				return maxIdealSunshine;
			}
			else if (range.Equals("Medium"))
			{
				return medIdealSunshine;
			}
			else if (range.Equals("ResetMin"))
			{
				return resetSunshine;
			}
			else if (range.Equals("ResetMax"))
			{
				return resetSunshine;
			} 
			else 
			{
				return dormancySunshine;
			}
		}
		else if (weatherType.Equals("Rainfall"))   	// rainfall getter
		{
			if (range.Equals("Low"))
			{
				return minIdealRain;
			}
			else if (range.Equals("High"))
			{
				return waterLogged;
			}
			else if (range.Equals("Medium"))
			{
				return maxIdealRain;
			}
			else if (range.Equals("ResetMin"))
			{
				return resetRainfall;
			}
			else if (range.Equals("ResetMax"))
			{
				return resetRainfall;
			} 
			else
			{
				return dormancyRain;
			}
		}
		
		return returnValue;
	}

	public static int FindBranchToPrune(string foundName)
	{
		int i;
		
		// get clean name
		string[] removeClone = new string[] {"(Clone)"};
		// Splitting "Branch3(Clone)57" on "(Clone)" gives "Branch3" and "57". A leaf's
		// "Leaf(Clone)" also splits in two, with an empty index that cannot convert, so leaf and
		// blossom names are skipped before the conversion.
		string[] cleanName = foundName.Split(removeClone, StringSplitOptions.None);
		
		if (cleanName.Length > 1) 
		{
			if ((!cleanName [0].Equals ("Leaf")) &&
			    (!cleanName [0].Equals ("Blossom")) &&
			    (!cleanName [0].Equals ("BlossomLow")) &&
			    (!cleanName [0].Equals ("BlossomSimple")) &&
			    (!cleanName [0].Equals ("BlossomMultiple"))) 
			{
				
				int iterator = Convert.ToInt32 (cleanName [1]);
				
				// Objects are named after their own index, so the search starting at that index
				// finds them at once. Exact name equality guards the match.
				for (i = iterator; i < totalTreePrune.Length; ++i) 
				{
					if (totalTreeGameObject [i] != null) 
					{ 
						if (foundName.Equals (totalTreeGameObject [i].name)) 
						{
							// Marks the position for hiding, asks Update for a prune pass, and
							// plays the prune sound through the main camera's AudioSource at
							// volume 0.7.
							totalTreePrune [i] = true;
							needToPrune = true;
							Camera.main.GetComponent<AudioSource> ().PlayOneShot (
								(AudioClip)Resources.Load ("Audio/PruneClipSound"), 0.7F);
							
							return i;
						} 
					}
				}
			}
		}
		
		
		
		return -1;
	}
	
	public static void SetPruneMode(bool pMode)
	{
		pruneMode = pMode;
	}
	
	public static bool GetPruneMode()
	{
		return pruneMode;
	}
	
	public static void UpdateGrowthFactorWithNewWeatherData()
	{
		// Repeats Start's two steps for weather that has been changed. The live branch of Update
		// picks up the new factor on its next frame.
		gValues = GrowthUtils.CalculateGrowthFactor(minTemp, maxTemp, minHumidity, maxHumidity, 
		                                         minAQI, maxAQI, rainfall, sunshine, previousHealth);
		
		gValues.growthFactor *= GrowthUtils.growthMultiplier;
	}
	
	
	private void SwitchBadIcon(bool badIcon)
	{
		// this swaps icons after a certain timeout within the livedata and settings frame, to indicate current weather that will affect the tree
		// negatively; a no-growth reading flashes its NO icons and an excessive one its X icons
		
		if (MyWindowManagement.liveDataOpen)
		{
			// The ternary keeps the red and plain sprites in the same family, NO or X, so a flash
			// alternates only the colour.
			if ((currTempIconIndex == noGrowth) || (currTempIconIndex == XGrowth))
			{
				UnityEngine.UI.Button b = GameObject.Find("Temperature").GetComponent<UnityEngine.UI.Button>();
				
				if (badIcon)
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/" + (currTempIconIndex == noGrowth ? "NO" : "X") + "Redtemperature");
				}
				else
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("images/256x256/" + (currTempIconIndex == noGrowth ? "NO" : "X") + "temperature");
				}
			}
			
			if ((currHumidityIconIndex == noGrowth)  || (currHumidityIconIndex == XGrowth))
			{
				UnityEngine.UI.Button b = GameObject.Find("Humidity").GetComponent<UnityEngine.UI.Button>();
				
				if (badIcon)
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/" + (currHumidityIconIndex == noGrowth ? "NO" : "X") + "Redhumidity");
				}
				else
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/" + (currHumidityIconIndex == noGrowth ? "NO" : "X") + "humidity");
				}
			}
			
			if ((currSunshineIconIndex == noGrowth) || (currSunshineIconIndex == XGrowth))
			{
				UnityEngine.UI.Button b = GameObject.Find("Sunshine").GetComponent<UnityEngine.UI.Button>();
				
				if (badIcon)
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/" + (currSunshineIconIndex == noGrowth ? "NO" : "X") + "Redsunshine");
				}
				else
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/" + (currSunshineIconIndex == noGrowth ? "NO" : "X") + "sunshine");
				}
			}
			
			// Rain has separate sprite pairs for excess and for no growth.
			if (currRainIconIndex == XGrowth)
			{
				UnityEngine.UI.Button b = GameObject.Find("Rain").GetComponent<UnityEngine.UI.Button>();
				
				if (badIcon)
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/XRedrainfall");
				}
				else
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/Xrainfall");
				}
			}
			else if (currRainIconIndex == noGrowth)
			{
				UnityEngine.UI.Button b = GameObject.Find("Rain").GetComponent<UnityEngine.UI.Button>();
				
				if (badIcon)
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/NORedrainfall");
				}
				else
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/NOrainfall");
				}
			}
			
			if ((currAirIconIndex == noGrowth) || (currAirIconIndex == XGrowth))
			{
				UnityEngine.UI.Button b = GameObject.Find("AirQuality").GetComponent<UnityEngine.UI.Button>();
				
				if (badIcon)
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/NORedairquality");
				}
				else
				{
					b.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("images/256x256/NOairquality");
				}
			}
		}
	}
	
	private void StopGrowing()
	{
		timescale.GetComponent<TimeScaleEffect>().StopTimeScale();
	}

	private Color CalculateLeafBaseColourFromHealth(bool debugMode, float debugAQI, float debugHealth) {

		// Health and AQI run 0..100 and are scaled to 0..1. A grey from health is averaged with a
		// yellowish colour from AQI. Health 100 and AQI 0 give (0.75, 0.75, 0.5), and health 50
		// and AQI 50 give (0.75, 0.75, 0.625).
		float healthValue;
		float aqiValue;

		if (debugMode) {
			healthValue = debugHealth;
			aqiValue = debugAQI;
		} else {
			healthValue = GrowthUtils.GetCurrentHealthValue() * 0.01f;
			aqiValue = GrowthUtils.GetCurrentAQIValue() * 0.01f;
		}

		float tempValue = (healthValue * 0.5f) + 0.5f;

		float r = tempValue;
		float g = tempValue;
		float b = tempValue;

		tempValue = (aqiValue * 0.5f) + 0.5f;
		
		float rr = tempValue;
		float gg = tempValue;
		float bb = aqiValue;
		
		float ra = (r + rr) * 0.5f;
		float ga = (g + gg) * 0.5f;
		float ba = (b + bb) * 0.5f;
		
		return new Color (ra, ga, ba);
	}
	
	private Color CalculateBlossomBaseColourFromHealth(bool debugMode, float debugAQI, float debugHealth) {

		// Like the leaf colour, but green starts lower for poor air. Health 100 and AQI 0 give
		// (0.75, 0.625, 0.5).
		float healthValue;
		float aqiValue;
		
		if (debugMode) {
			healthValue = debugHealth;
			aqiValue = debugAQI;
		} else {
			healthValue = GrowthUtils.GetCurrentHealthValue () * 0.01f;
			aqiValue = GrowthUtils.GetCurrentAQIValue () * 0.01f;
		}
		
		float tempValue = (healthValue * 0.5f) + 0.5f;

		float r = tempValue;
		float g = tempValue;
		float b = tempValue;

		tempValue = (aqiValue * 0.5f) + 0.5f;

		float rr = tempValue;
		float gg = (aqiValue * 0.75f) + 0.25f;
		float bb = aqiValue;
		
		float ra = (r + rr) * 0.5f;
		float ga = (g + gg) * 0.5f;
		float ba = (b + bb) * 0.5f;

		return new Color (ra, ga, ba);
	}

	// debug
	public static void UpdateBlossomTexture(int index) {

		// Requests are applied in the next frame that draws the tree and cleared after it.
		changeBlossomTexture = true;
		currentBlossomMaterialIndex = index;
	}

	public static void UpdateLeafTexture(int index) {

		changeLeafTexture = true;
		currentLeafMaterialIndex = index;
	}

	public static void UpdateBlossomBaseColour() {
		
		changeBlossomBaseColour = true;
	}
	
	public static void UpdateLeafBaseColour() {
		
		changeLeafBaseColour = true;
	}

	private void BlossomLeafUpdateFlagsFalse()
	{
		// Called only after a drawing pass, so no request is dropped before it has been applied.
		changeBlossomTexture = false;
		changeLeafTexture = false;
		changeBlossomBaseColour = false;
		changeLeafBaseColour = false;
	}

	// debug
	public static void SetDebugFlags(bool dTexture, bool dColour) {

		// Both flags are static, so they carry over to the next tree.
		debugTexture = dTexture;
		debugBaseColour = dColour;
	}

	// SEND EMAIL
	
	private static string emailAddress = string.Empty;
	private static string facebookEmailAddress = string.Empty;
	private static string deviceDefaultEmailAddress = string.Empty;
	private static string userDefinedEmailAddress = string.Empty;
	private static int whichEmailAddress = 0;
	
	public static void SetEmailAddress(string email) {
		facebookEmailAddress = email;
	}

	public static string GetEmailAddress() {
		return emailAddress;
	}
}
