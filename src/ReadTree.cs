/*
 * Keeps up to maxTrees tree slots as parallel arrays, where one index stands for one tree, along
 * with app-wide settings, and persists them as space-separated key-value lines in Trees/list.txt
 * under Application.persistentDataPath. LoadTreeList must run first: it sets the file path,
 * allocates the arrays every other member reads, and seeds the file from the bundled Trees/list
 * resource when none exists. Callers change slots through the accessors, and
 * ComposeAndSaveTreeListUpdate rewrites the whole file in the key order the loader expects.
 * SetCurrentEntry picks a slot, SaveTree copies it into GlobalControl.Instance, and the static
 * LoadTree reads those shared values back.
 */
using UnityEngine;
using System.IO;
using System;       // "Exception"
using System.Globalization;

public class ReadTree
{
    /// <summary>
    /// Each per-tree array has maxTrees elements and stays null until LoadTreeList allocates it;
    /// index i in every array describes the same tree.
    /// </summary>
    public string[] treeName;
    public string[] treeFile;
    public string[] created;
    public string[] treeType;
    public string[] pruneFile;
    public float[] random;
    public string[] dataSource;
    public string[] journalFile;
    public string[] screenshotsFile;
    public DateTime[] appLastUse;
    public int[] health;
    public int[] seeds;
    public int[] water;
    public int[] light;
    public int[] fertilizer;
    public int[] time;
    public int[] tarp;
    public int[] greenhouse;
    public bool skipVideo;          // Not per tree, but
    public bool hideIcons;          //  saved/loaded with treeList
    public bool surveyComplete;
    public bool scoreSent;
    public float barTransparency;
    public int whichEmail;          // one of MyEmailUtils.notSet, useFacebook, useUserDefined or useDefaultDevice
    public string email;

    /// <summary>
    /// Count of created slots: read from the ntrees key and capped at maxTrees, raised by
    /// SetTreeListEntry and lowered by DeleteTreeListEntry.
    /// </summary>
    public int nTrees;
    /// <summary>
    /// Fixes the slot count: LoadTreeList sizes every per-tree array from it, and
    /// ComposeAndSaveTreeListUpdate writes this many tree blocks.
    /// </summary>
    public int maxTrees = 3;

    /// <summary>
    /// Set only by LoadTreeList; UpdateTreeListFile and DeleteTreeListEntry build their paths from
    /// these, so both need LoadTreeList to have run.
    /// </summary>
    string path;
    string filename;
    string totalFilePath;

    /// <summary>
    /// File keys, which members refer to by index, so this order must not change. Keys 2 to 19 make
    /// up one tree's block and end with greenhouse; loading compares keys ignoring case.
    /// </summary>
    string[] listComponents = {
        "Rev","ntrees", "treename", "treefile", "created", "type", "random", "prune", "source", 
        "journal", "applastuse", "health", "seeds", "screenshots", "water", "light", "fertilizer", 
        "time", "tarp", "greenhouse", "skip", "bartransparency", "hideicons", "whichemail", "email", "surveycomplete", 
        "scoresent", "complete" };

    /// <summary>
    /// -1 means no slot has been chosen; SaveTree does nothing until SetCurrentEntry stores a valid
    /// index.
    /// </summary>
    int currentEntry = -1;
    /// <summary>
    /// Replaced by the Rev value when the file has one, and written back as the first line on save.
    /// </summary>
    float rev = 0.1f;       // Revision number to insure backwards compatible


    public ReadTree()
    {
    }

    // Load the tree entry list and return true if entire list has been defined
    //
    //     If the file does not exist at the persistent data path, copy the 
    //       default file to the persistent data path
    //
    //     NOTE:  Copying the default file allows for changes to be made to the 
    //            the treee list with each new release.
    //     
    public bool LoadTreeList()
    {
        int treeCount;
        int i;
        

        // Everything below is inside this try, including loading and writing the default list, so
        // any failure ends with false.
        try
        {
            path = Application.persistentDataPath + "/Trees";
            filename = "list.txt";
            totalFilePath = path + "/" + filename;
            TextAsset listTextFile;
            string[] dataRead;

            // A saved list in the persistent folder always takes precedence over the bundled
            // default.
            if (File.Exists(totalFilePath))
            {
                dataRead = System.IO.File.ReadAllLines(totalFilePath);
            }                    
            else                                        // Load default list
            {
                // A missing resource makes the cast yield null, and reading its text then throws,
                // which the outer catch turns into false.
                listTextFile = Resources.Load("Trees/list") as TextAsset;
                // Splitting on both line endings reads Windows and Unix files alike;
                // StringSplitOptions.None keeps blank lines, which match no key.
                dataRead = listTextFile.text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);
                // Writes the default out at once, creating the Trees folder if needed, so the next
                // launch reads the saved copy.
                UpdateTreeListFile(dataRead);
            }

            // treeCount is the slot that the current per-tree keys fill.
            treeCount = 0;

            // The arrays are reallocated on every call, so a reload drops unsaved changes, and
            // slots the file does not fill keep null strings, zero numbers and default dates.
            treeName = new string[maxTrees];
            treeFile = new string[maxTrees];
            pruneFile = new string[maxTrees];
            created = new string[maxTrees];
            treeType = new string[maxTrees];
            random = new float[maxTrees];
            dataSource = new string[maxTrees];
            journalFile = new string[maxTrees];
            screenshotsFile = new string[maxTrees];
            appLastUse = new DateTime[maxTrees];
            health = new int[maxTrees];
            seeds = new int[maxTrees];
            water = new int[maxTrees];
            light = new int[maxTrees];
            fertilizer = new int[maxTrees];
            time = new int[maxTrees];
            tarp = new int[maxTrees];
            greenhouse = new int[maxTrees];

            int lineInFileCount = 0;
            // Keys may appear in any order, but within a tree block greenhouse must come last
            // because it moves treeCount to the next slot; unknown keys match no branch and are
            // ignored.
            foreach (string line in dataRead)
            {
                // Splits on single spaces. Only subStrings[1] is used as the value, so a value
                // containing spaces keeps only its first word, except for treename and
                // applastuse. A key line with no value throws, and the method returns false.
                string[] subStrings = line.Split(' ');
                if (subStrings.Length > 0)          
                {
                    lineInFileCount++;
                    // This is tested on its own, outside the else-if chain below, so a Rev line
                    // then passes through that chain without matching anything.
                    if (subStrings[0].Equals(listComponents[0], StringComparison.OrdinalIgnoreCase))
                    {
                        rev = Convert.ToSingle(subStrings[1], CultureInfo.InvariantCulture);
                    }

                    if (subStrings[0].Equals(listComponents[1], StringComparison.OrdinalIgnoreCase))
                    {
                        // Example: "ntrees 5" gives 3 when maxTrees is 3. A non-number throws, and
                        // the method returns false.
                        nTrees = Convert.ToInt32(subStrings[1]);
                        if (nTrees > maxTrees)                          // Extra sanity check
                            nTrees = maxTrees;

                    }
                    else if (subStrings[0].Equals(listComponents[2], StringComparison.OrdinalIgnoreCase))
                    {
                        // These treeCount checks drop every key of a fourth or later tree block.
                        if (treeCount < maxTrees)                        // Extra sanity check
                        {
                            // The name is the rest of the line, so a name of several words
                            // comes back whole.
                            treeName[treeCount] = line.Substring(subStrings[0].Length + 1);

                        }
                    }
                    else if (subStrings[0].Equals(listComponents[3], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            treeFile[treeCount] = string.Copy(subStrings[1]);

                        }
                    }
                    else if (subStrings[0].Equals(listComponents[4], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            created[treeCount] = string.Copy(subStrings[1]);

                        }
                    }
                    else if (subStrings[0].Equals(listComponents[5], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            treeType[treeCount] = string.Copy(subStrings[1]);

                        }
                    }
                    else if (subStrings[0].Equals(listComponents[6], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            // Invariant culture matches how ComposeAndSaveTreeListUpdate writes
                            // floats, so a decimal point reads the same under any device locale.
                            random[treeCount] = Convert.ToSingle(subStrings[1], CultureInfo.InvariantCulture);

                        }
                    }
                    else if (subStrings[0].Equals(listComponents[7], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            pruneFile[treeCount] = string.Copy(subStrings[1]);


                        }
                    }
                    else if (subStrings[0].Equals(listComponents[8], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            dataSource[treeCount] = string.Copy(subStrings[1]);


                        }
                    }

                    else if (subStrings[0].Equals(listComponents[9], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            journalFile[treeCount] = string.Copy(subStrings[1]);
                        }
                    }

                    else if (subStrings[0].Equals(listComponents[10], StringComparison.OrdinalIgnoreCase))       // Date time is written over multiple spaces
                    {
                        if (treeCount < maxTrees)
                        {
                            // The date was written with DateTime.ToString() across several words,
                            // so the tokens after the key are joined back with single spaces, plus
                            // one trailing space, and parsed in the current culture.
                            string attempt = string.Empty;
                            for (i = 1; i < subStrings.Length; i++)                                                                               // Create string from "subStrings"
                            {
                                attempt += subStrings[i];
                                attempt += " ";         // Put back the spaces we removed earlier.
                            }

                            // A bad date is caught here, so only this field is lost: the slot
                            // keeps a default DateTime and parsing goes on with the next line.
                            try
                            {
                                appLastUse[treeCount] = DateTime.Parse(attempt);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("{0}\n", ex.Message);

                            }


                        }
                    }

                    else if (subStrings[0].Equals(listComponents[11], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            // Convert.ToInt32 throws on a value that is not an integer, which ends
                            // the whole load with false.
                            health[treeCount] = Convert.ToInt32(subStrings[1]);
                        }
                    }

                    else if (subStrings[0].Equals(listComponents[12], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            seeds[treeCount] = Convert.ToInt32(subStrings[1]);
                        }
                    }

                    else if (subStrings[0].Equals(listComponents[13], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            screenshotsFile[treeCount] = string.Copy(subStrings[1]);

                        }
                    }

                    else if (subStrings[0].Equals(listComponents[14], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            water[treeCount] = Convert.ToInt32(subStrings[1]);
                        }
                    }

                    else if (subStrings[0].Equals(listComponents[15], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            light[treeCount] = Convert.ToInt32(subStrings[1]);
                        }
                    }

                    else if (subStrings[0].Equals(listComponents[16], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            fertilizer[treeCount] = Convert.ToInt32(subStrings[1]);
                        }
                    }

                    else if (subStrings[0].Equals(listComponents[17], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            time[treeCount] = Convert.ToInt32(subStrings[1]);
                        }
                    }

                    else if (subStrings[0].Equals(listComponents[18], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            tarp[treeCount] = Convert.ToInt32(subStrings[1]);
                        }
                    }

                    else if (subStrings[0].Equals(listComponents[19], StringComparison.OrdinalIgnoreCase))
                    {
                        if (treeCount < maxTrees)
                        {
                            greenhouse[treeCount] = Convert.ToInt32(subStrings[1]);
                            // Greenhouse closes a tree block, and this increment sends the
                            // following per-tree keys to the next slot. If a block has no
                            // greenhouse line, the next block overwrites its values.
                            treeCount++;
                        }
                    }

                    else if (subStrings[0].Equals(listComponents[20], StringComparison.OrdinalIgnoreCase))
                    {
                        // Only the word true, in any case, sets the flag; any other value clears
                        // it.
                        if (subStrings[1].Equals("true", StringComparison.OrdinalIgnoreCase))
                            skipVideo = true;
                        else
                            skipVideo = false;
                     }
                    else if (subStrings[0].Equals(listComponents[21], StringComparison.OrdinalIgnoreCase))
                    {
                       // Parsed in invariant culture, as it is written.
                       barTransparency = Convert.ToSingle(subStrings[1], CultureInfo.InvariantCulture);
                    }
                    else if (subStrings[0].Equals(listComponents[22], StringComparison.OrdinalIgnoreCase))
                     {
                         if (subStrings[1].Equals("true", StringComparison.OrdinalIgnoreCase))
                             hideIcons = true;
                         else
                             hideIcons = false;
                    }
                    else if (subStrings[0].Equals(listComponents[23], StringComparison.OrdinalIgnoreCase))
                    {
                        // Read before the email line so the check below can use it.
                        whichEmail = Convert.ToInt32(subStrings[1]);
                    }
                    else if (subStrings[0].Equals(listComponents[24], StringComparison.OrdinalIgnoreCase))
                    {
                        // This uses whichEmail as already read, so the whichemail line must come
                        // before the email line, which is the order the writer uses. When the
                        // value is NONE, the address is cleared.
                        if (whichEmail != GlobalStrings.EmailSetting.NONE)        // Will be 0 if treeList file updated after loop above
                            email = string.Copy(subStrings[1]); 
                        else
                            email = string.Empty;   // Delete any email address, user has not been asked
                                                //  Wasn't in list file
                    }
                    else if (subStrings[0].Equals(listComponents[25], StringComparison.OrdinalIgnoreCase))
                    {
                        if (subStrings[1].Equals("true", StringComparison.OrdinalIgnoreCase))
                            surveyComplete = true;
                        else
                            surveyComplete = false;
                    }                    
                    else if (subStrings[0].Equals(listComponents[26], StringComparison.OrdinalIgnoreCase))
                    {  
                        if (subStrings[1].Equals("true", StringComparison.OrdinalIgnoreCase))
                            scoreSent = true;
                        else
                            scoreSent = false;
                    }
                    else if (subStrings[0].Equals(listComponents[27], StringComparison.OrdinalIgnoreCase))     // COMPLETE?
                    {                                                                                                                                       
                        // The complete key stops parsing at once, and any lines after it are
                        // ignored.
                        return true;
                    }                        
                }
            }
            // Reached when the file ends without a complete key, and it still reports success.
            return true;

               
        }
        catch (Exception ex)
        {
            // Any conversion, file or resource failure lands here; fields parsed before the
            // failure keep their values.
            Console.WriteLine("{0}\n", ex.Message);
            Debug.Log(" ReadTree SYSTEM.EXCEPTION returning false " + ex.Message);
            return false;
        }

    }

    /////////////// GetTreeList /////////////////
    public bool GetTreeList()
    {

        return true;
    }

    ////////// SetTreeListEntry ///////////
    // Set the specified entry to created
    public bool SetTreeListEntry(int index, string name, string tType, float randomFloat)
    {
        // Out-of-range indexes are refused before any array is touched.
        if (index < 0 || index >= maxTrees)
            return false;

        // A slot is filled only when its flag is exactly "false"; a slot already marked "true"
        // returns false and is left unchanged.
        if (created[index].Equals("false"))
        {
            // File names are not set here, so the slot keeps the ones it already had, such as
            // those DeleteTreeListEntry assigns.
            treeName[index] = name;                                 // Used to label the button
            created[index] = "true";
            treeType[index] = tType;
            random[index] = randomFloat;                    // Random effects for variants
            dataSource[index] = string.Empty;               // No location until one is picked

            // Matches the decrement in DeleteTreeListEntry.
            nTrees++;
            return true;
        }

        return false;
    }

    ////// GetTreeListEntry /////////
    // If specified entry is created, return the TreeFile
    public string GetTreeListEntry(int index, out string  name, out float randomFloat, out string prune, out string journal, out string screenshots, out int hlth, out int seed)
    {
        // On success the tree's file name is returned and every out value comes from the slot.
        // Otherwise the return is null, name holds a readable reason, health is 100 and the rest
        // are null or zero.
        if (index < maxTrees && index >= 0)
        {
            if (created[index].Equals("true"))
            {
                name = treeName[index];
                randomFloat = random[index];
                prune = pruneFile[index];
                journal = journalFile[index];
                screenshots = screenshotsFile[index];
                hlth = health[index];
                seed = seeds[index];
                // This is a bare file name; DeleteTreeListEntry shows it being joined to the Trees
                // folder path.
                return treeFile[index];
            }

           
            name = "Entry " + index + " was empty";
            prune = null;
            journal = null;
            screenshots = null;
            hlth = 100;
            randomFloat = 0.0f;
            seed = 0;
            return null;
        }

        // Example: index 5 with maxTrees 3 gives "Index 5 is out of range (0 to 3)", where the
        // upper bound is exclusive.
        name = "Index " + index + " is out of range (0 to " + maxTrees + ")";
        randomFloat = 0.0f;
        prune = null;
        journal = null;
        screenshots = null;
        hlth = 100;
        seed = 0;
        return null;
    }

    ////// GetTreeType /////////
    // If specified entry is created, return the TreeType
    public string GetTreeType(int index)
    {
        // Returns null both for an out-of-range index and for a slot not marked "true".
        if (index < maxTrees && index >= 0)
            if (created[index].Equals("true"))
                return treeType[index];
        
        return null;
    }

    ////// GetDataSource /////////
    // If specified entry is created, return the path to the location of the tree
    public string GetDataSource(int index)
    {
        // Unlike GetTreeType, this does not check the created flag, and a bad index returns an
        // error text instead of null.
        if (index < 0 || index >= maxTrees)
            return "ERROR : failed to find data source"; 

        return dataSource[index];
    }

    ////// SetDataSource /////////
    // If specified entry is created, set the path to the location of the tree
    public void SetDataSource(int index, string source)
    {
        // An out-of-range index is ignored without any signal.
        if (index < 0 || index >= maxTrees)
            return;

        dataSource[index] = source;
    }

    /////// GetSkipVideo ////////
    public bool GetSkipVideo()
    {
        return skipVideo;
    }
    /////// SetSkipVideo ////////
    public void SetSkipVideo(bool skip)
    {
        skipVideo = skip;

    }

    ////// GetLastAppUseDate /////////
    public DateTime GetLastAppUseDate(int index)
    {

        // This and the plain get/set accessors below do no range check, so an index outside 0 to
        // maxTrees - 1 throws IndexOutOfRangeException.
        return appLastUse[index];

    }

    ////// SetLastAppUseDate /////////
    public void SetLastAppUseDate(DateTime useDate, int index)
    {
        appLastUse[index] = useDate;
    }

    ////// GetHealth /////////
    public int GetHealth(int index)
    {
        return health[index];
    }

    ////// SetHealth /////////
    public void SetHealth(int hlth, int index)
    {
        health[index] = hlth;
    }

    ////// GetOtherSeeds /////////
    public int GetOtherSeeds(int index)
    {
        int i;
        int seedSum = 0;

        // Sums seeds over every slot except index, whether created or not. Example: seeds {4, 0,
        // 7} with index 0 gives 7; an out-of-range index sums all three.
        for (i = 0; i < maxTrees; i++)
            if (i != index)
                seedSum += seeds[i];

        return seedSum;
    }

    ////// GetSeeds /////////
    public int GetSeeds(int index)
    {
        return seeds[index];
    }

    ////// SetSeeds /////////
    public void SetSeeds(int seed, int index)
    {
        seeds[index] = seed;
    }

    ////// GetWater /////////
    public int GetWater(int index)
    {
        return water[index];
    }

    ////// SetWater /////////
    public void SetWater(int h2o, int index)
    {
        water[index] = h2o;
    }

    ////// GetLight /////////
    public int GetLight(int index)
    {
        return light[index];
    }

    ////// SetLight /////////
    public void SetLight(int lght, int index)
    {
        light[index] = lght;
    }

    ////// GetFertilizer /////////
    public int GetFertilizer(int index)
    {
        return fertilizer[index];
    }

    ////// SetFertilizer /////////
    public void SetFertilizer(int frtlzr, int index)
    {
        fertilizer[index] = frtlzr;
    }

    ////// GetTime /////////
    public int GetTime(int index)
    {
        return time[index];
    }

    ////// SetTime /////////
    public void SetTime(int tm, int index)
    {
        time[index] = tm;
    }

    ////// GetTarp /////////
    public int GetTarp(int index)
    {
        return tarp[index];
    }

    ////// SetTarp /////////
    public void SetTarp(int trp, int index)
    {
        tarp[index] = trp;
    }

    ////// GetGreenhouse /////////
    public int GetGreenhouse(int index)
    {
        return greenhouse[index];
    }

    ////// SetGreenhouse /////////
    public void SetGreenhouse(int grnhs, int index)
    {
        greenhouse[index] = grnhs;
    }

    /////// SetBarTransparency ////////
    public void SetBarTransparency(float transp)
    {
        // Stored here only; GlobalControl receives it through SaveTree and the file through
        // ComposeAndSaveTreeListUpdate.
        barTransparency = transp;
    }

    /////// GetBarTransparency ////////
    public float GetBarTransparency()
    {
        return barTransparency;
    }

    ////////// GetHideIcons ///////////
    public bool GetHideIcons()
    {
        return hideIcons;
    }

    ////////// SetHideIcons ///////////
    public void SetHideIcons(bool hide)
    {
        hideIcons = hide;
    }

    ////////GetWhichEmail ///////////
    public int GetWhichEmail()
    {
        return whichEmail;
    }

    ////////// SetWhichEmail ///////////
    public void SetWhichEmail(int wEmail)
    {
        // When this is NONE at load time, LoadTreeList empties the stored email.
        whichEmail = wEmail;
    }

    ////////// GetEmail ///////////
    public string GetEmail()
    {
        return email;
    }

    ////////// SetEmail ///////////
    public void SetEmail(string em)
    {
        // Stored as given; ComposeAndSaveTreeListUpdate writes an empty value when it is null or
        // empty.
        email = em;
    }

    ////////// GetSurveyComplete ///////////
    public bool GetSurveyComplete()
    {
        return surveyComplete;
    }

    ////////// SetSurveyComplete ///////////
    public void SetSurveyComplete(bool complete)
    {
        surveyComplete = complete;
    }

    ////////// GetScoreSent ///////////
    public bool GetScoreSent()
    {
        return scoreSent;
    }

    ////////// SetScoreSent ///////////
    public void SetScoreSent(bool sent)
    {
        scoreSent = sent;
    }

    ////// GetCreated /////////
    // If specified entry is created, return true
    public bool GetCreated(int index)
    {
        // The comparison is exact and case-sensitive, and the loader stores the created value as
        // read, so a file value such as True counts as not created.
        if (created[index].Equals("true"))
            return true;

        return false;
    }

    ////// DeleteTreeListEntry /////////
    // Delete the tree at the index, including files
    public bool DeleteTreeListEntry(int index)
    {
        // Resets the slot to fixed defaults and marks it free for FindEmptyTree and
        // SetTreeListEntry.
        if (index < maxTrees && index >= 0)
        {
            // Captured before the flag is overwritten, because the nTrees update below depends on
            // the old state.
            bool wasCreated = created[index] == "true";
            created[index] = "false";
            treeName[index] = "@@@";                            // Name for future error detection
            treeType[index] = "XXXX";
            random[index] = 0.0f;
            dataSource[index] = "XXXX";
            health[index] = 100;
            seeds[index] = 0;
            water[index] = 10;
            light[index] = 10;
            fertilizer[index] = 10;
            time[index] = 100;
            tarp[index] = 10;
            greenhouse[index] = 10;


            // File names are rebuilt from the index, so index 2 gets Tree2.txt, Prune2.txt,
            // Journal2.txt and Screenshots2.txt. The deletes below remove those names under path,
            // whatever names the slot held before.
            treeFile[index] = "Tree" + index + ".txt";              // File names for this index
            pruneFile[index] = "Prune" + index + ".txt";
            journalFile[index] = "Journal" + index + ".txt";
            screenshotsFile[index] = "Screenshots" + index + ".txt";

            string trFile = path + "/" + treeFile[index];           // Actual paths to files
            string prFile = path + "/" + pruneFile[index];
            string joFile = path + "/" + journalFile[index];
            string scFile = path + "/" + screenshotsFile[index];

            appLastUse[index] = DateTime.Now;

            // File.Delete does not fail on a missing file, and the Trees folder exists once
            // LoadTreeList has read or written list.txt.
            File.Delete(trFile);
            File.Delete(prFile);
            File.Delete(joFile);
            File.Delete(scFile);


            // Decremented only when the slot held a created tree.
            if (wasCreated)
                nTrees--;
            // Nothing is written to list.txt here; the reset slot persists only when
            // ComposeAndSaveTreeListUpdate runs.
            return true;
        }

        return false;
    }
    
    ////// SaveTree //////////////
    public bool SaveTree()
    {
        // SetCurrentEntry must be called first; with no slot chosen, nothing is published.
        if (currentEntry == -1)
            return false;

        // Copies the chosen slot and the app-wide settings into GlobalControl.Instance; no file is
        // written, and LoadTree reads part of these back.
        GlobalControl.Instance.currentFile = treeFile[currentEntry];                     // Set currentFile to be last selected tree
        GlobalControl.Instance.currentPrune = pruneFile[currentEntry];
        GlobalControl.Instance.currentName = treeName[currentEntry];
        GlobalControl.Instance.currentTree = treeType[currentEntry];
        GlobalControl.Instance.currentRandomFloat = random[currentEntry];
        GlobalControl.Instance.currentIndex = currentEntry;                   // Entry selected
        GlobalControl.Instance.currentLocation = dataSource[currentEntry];
        GlobalControl.Instance.currentJournal = journalFile[currentEntry];
        GlobalControl.Instance.currentScreenshots = screenshotsFile[currentEntry];
        GlobalControl.Instance.currentSkipVideo = skipVideo;
        GlobalControl.Instance.currentBarTransparency = barTransparency;
        GlobalControl.Instance.currentHideIcons = hideIcons;
        // appLastUse  Do this in TreeCreate to be updated everytime
        GlobalControl.Instance.lastAppUseDate = appLastUse[currentEntry];
        GlobalControl.Instance.health = health[currentEntry];
        GlobalControl.Instance.seeds = seeds[currentEntry];
        GlobalControl.Instance.water = water[currentEntry];
        GlobalControl.Instance.lightbulb = light[currentEntry];
        GlobalControl.Instance.fertilizer = fertilizer[currentEntry];
        GlobalControl.Instance.time = time[currentEntry];
        GlobalControl.Instance.tarp = tarp[currentEntry];     
        GlobalControl.Instance.greenhouse = greenhouse[currentEntry];
        GlobalControl.Instance.whichEmail = whichEmail;
        GlobalControl.Instance.userDefinedEmail = email;
        GlobalControl.Instance.surveyComplete = surveyComplete;
        GlobalControl.Instance.scoreSent = scoreSent;

        return true;
    }

    ////// LoadTree //////////////
    public static bool LoadTree(out string treeFile, out string treeName, out string treeType, out float randomFloat, 
                                out string pruneFile, out string journalFile, out string screenshotsFile, out bool skip,
                                out float transp, out bool hide, out DateTime lastUse, out int hlth, out int seed)
    {
        // Static, and reads only GlobalControl.Instance, so it returns what was last stored there
        // rather than this object's arrays. Water, light, fertilizer, time, tarp and greenhouse
        // are not returned.
        treeFile = GlobalControl.Instance.currentFile;              // Name of file with tree date
        treeName = GlobalControl.Instance.currentName;
        treeType = GlobalControl.Instance.currentTree;
        randomFloat = GlobalControl.Instance.currentRandomFloat;          // Random float for variants
        pruneFile = GlobalControl.Instance.currentPrune;            // Name of file with pruning data
        journalFile = GlobalControl.Instance.currentJournal;        // Name of file with journal data
        screenshotsFile = GlobalControl.Instance.currentScreenshots;        // Name of file with screenshots
        skip = GlobalControl.Instance.currentSkipVideo;             // Skip opening video sequence
        transp = GlobalControl.Instance.currentBarTransparency;     // Transparency value on bars        
        hide = GlobalControl.Instance.currentHideIcons;             // Hide icons on bottom bar?
        lastUse = GlobalControl.Instance.lastAppUseDate;
        hlth = GlobalControl.Instance.health;
        seed = GlobalControl.Instance.seeds;


        return true;
    }

    ////// ComposeAndSaveTreeListUpdate //////////////
    public bool ComposeAndSaveTreeListUpdate()
    {
        // 18 lines per tree (keys 2 to 19) plus 10 fixed lines: Rev, ntrees and the eight closing
        // keys. With maxTrees 3 that makes 64 lines, and the writes below fill indexes 0 to 63
        // exactly, so adding a key means raising these numbers.
        int fileLength = (maxTrees * 18) + 10;
        string[] dataToWrite = new string[fileLength];

        // Save a string
        int i;
        int stringsToWrite = 0;

        // Floats use invariant culture here and in LoadTreeList, so the file reads back under any
        // device locale.
        dataToWrite[stringsToWrite] = listComponents[0] + " " + rev.ToString(CultureInfo.InvariantCulture);
        stringsToWrite++;
        dataToWrite[stringsToWrite] = listComponents[1] + " " + nTrees;
        stringsToWrite++;

        // Every slot is written, created or not, in the key order the loader expects, with
        // greenhouse last so the loader advances to the next slot.
        for (i = 0; i < maxTrees; i++)
        {
            dataToWrite[stringsToWrite] = listComponents[2] + " " + treeName[i];
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[3] + " " + treeFile[i];
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[4] + " " + created[i];
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[5] + " " + treeType[i];
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[6] + " " + random[i].ToString(CultureInfo.InvariantCulture);
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[7] + " " + pruneFile[i];
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[8] + " " + dataSource[i];
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[9] + " " + journalFile[i];
            stringsToWrite++;
            // Written in the current culture's default format; LoadTreeList parses it back with
            // DateTime.Parse in the current culture.
            dataToWrite[stringsToWrite] = listComponents[10] + " " + appLastUse[i].ToString();
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[11] + " " + health[i].ToString();
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[12] + " " + seeds[i].ToString();
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[13] + " " + screenshotsFile[i];
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[14] + " " + water[i];
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[15] + " " + light[i];
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[16] + " " + fertilizer[i];
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[17] + " " + time[i];
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[18] + " " + tarp[i];
            stringsToWrite++;
            dataToWrite[stringsToWrite] = listComponents[19] + " " + greenhouse[i];
            stringsToWrite++;

        }

        string writeIt = string.Empty;

        // Booleans are spelled true or false, and the loader treats anything except true as false.
        if (skipVideo)
            writeIt = listComponents[20] + " " + "true";
        else
            writeIt = listComponents[20] + " " + "false";

        dataToWrite[stringsToWrite] = writeIt;
        
        stringsToWrite++;

        dataToWrite[stringsToWrite] = listComponents[21] + " " + barTransparency.ToString(CultureInfo.InvariantCulture);
        stringsToWrite++;

        if (hideIcons)
            writeIt = listComponents[22] + " " + "true";
        else
            writeIt = listComponents[22] + " " + "false";

        dataToWrite[stringsToWrite] = writeIt;
        stringsToWrite++;

        dataToWrite[stringsToWrite] = listComponents[23] + " " + whichEmail;
        stringsToWrite++;


        if (string.IsNullOrEmpty(email))
        {
            // With no address, the key is written with an empty value, as LoadTreeList reads it.
            dataToWrite[stringsToWrite] = listComponents[24] + " ";           // "email " will show up          
        }
        else
        {
            dataToWrite[stringsToWrite] = listComponents[24] + " " + email;

        }
        stringsToWrite++;
        if (surveyComplete)
            writeIt = listComponents[25] + " " + "true";
        else
            writeIt = listComponents[25] + " " + "false";

        dataToWrite[stringsToWrite] = writeIt;

        stringsToWrite++;

        if (scoreSent)
            writeIt = listComponents[26] + " " + "true";
        else
            writeIt = listComponents[26] + " " + "false";

        dataToWrite[stringsToWrite] = writeIt;
        stringsToWrite++;


        // The closing key; its value is ignored, and it makes LoadTreeList stop reading at this
        // line.
        dataToWrite[stringsToWrite] = listComponents[27] + " " + "0";

        // Replaces the whole file with these lines.
        return UpdateTreeListFile(dataToWrite);
    }
    ////////// UpdateTreeList /////////
    // Once we have the new tree, create/update the TreeList
    // dataToWrite includes ALL entries   
    private bool UpdateTreeListFile(string[] dataToWrite)
    {
        // Needs path and totalFilePath from LoadTreeList. The folder is created on the first
        // write, and WriteAllLines then replaces any earlier file; IO exceptions are not caught
        // here.
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }
        System.IO.File.WriteAllLines(totalFilePath, dataToWrite);

        return true;
    }

    public void SetCurrentEntry(int index)
    {
        // An out-of-range index leaves the previous choice in place.
        if (index >= 0 && index < maxTrees)
            currentEntry = index;
    }

    public int GetCurrentEntry()
    {
        // Returns -1 until a valid index has been set.
        return currentEntry;
    }

    public int FindEmptyTree()                          // Find the index of the next unused empty tree
    {

        // Returns the lowest slot whose flag is exactly "false", or -1 when no slot has that flag.
        for (int i = 0; i < maxTrees; i++)
            if (created[i].Equals("false"))
            {
                return i;
            }

        return -1;
    }
}
