/*
 * Fetches a text file of location rows over HTTP and places one "LocationPin" prefab per valid row
 * under the "Scene" object. Awake drives the path: GetLocationDataSettings stores the request in
 * the static www and loops until it is done, then GetLocationData splits the reply into lines and
 * parses each one. Rows that do not split into exactly ten ';'-separated fields are dropped.
 * FindLocationData looks up a parsed row by name; when none matches it sets the global error
 * message and next scene, adds a failure entry to the journal and loads "ErrorScene".
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

// Load the location pins on the ARImageTemplate
public class LoadLocationPins : MonoBehaviour
{
    private List<LocationPosition> locations;
    private static string debugPath;
    private static string debugFilename;
    /// <summary>
    /// Shared by fetch and parse, so GetLocationData must run after GetLocationDataSettings.
    /// </summary>
    static WWW www = null;

    // this class holds the data parsed from the location file
    private class LocationPosition
    {
        public string location;
        public float x;
        public float y;
        public float z;
        public float yaw;
        public float pitch;
        public float roll;
        public float xscale;
        public float yscale;
        public float zscale;

        public static LocationPosition parseLocationData(string line, int elements)
        {
            string[] words = line.Split(new char[] { ';' });
            // "Amazon;1;2;3;0;90;0;1;1;1" gives ten words and a pin, while a blank line gives one
            // word and null; float.Parse uses the current culture and throws on a non-numeric
            // field.
            if (words.Length == elements)
            {
                return new LocationPosition()
                {
                    location = string.Copy(words[0]),
                    x = float.Parse(words[1]),
                    y = float.Parse(words[2]),
                    z = float.Parse(words[3]),
                    yaw = float.Parse(words[4]),
                    pitch = float.Parse(words[5]),
                    roll = float.Parse(words[6]),
                    xscale = float.Parse(words[7]),
                    yscale = float.Parse(words[8]),
                    zscale = float.Parse(words[9])
                };
            }
            return null;
        }
    }

    // load the Hotspot objects in their locations in the augmented image
    private void Awake()
    {
        Debug.Log("LoadLocationPins.Awake");
        GetLocationDataSettings();
        locations = GetLocationData();
        Debug.Log("LoadLocationPins for each");
        foreach (LocationPosition location in locations)
        {
            Debug.Log("LoadLocationPins New Pin");
            GameObject pinObject = Instantiate(Resources.Load("LocationPin")) as GameObject;
            // Set while the pin has no parent, so these are world values; assigning parent later
            // keeps the world pose.
            pinObject.transform.localPosition = new Vector3(location.x, location.y, location.z);
            pinObject.transform.localEulerAngles = new Vector3(location.yaw, location.pitch, location.roll);
            pinObject.transform.localScale = new Vector3(location.xscale, location.yscale, location.zscale);
            // The pin takes its location's name, and the tap handlers store a hit object's name as
            // the current location.
            pinObject.transform.name = location.location;

            pinObject.transform.parent = GameObject.Find("Scene").transform;
            Debug.Log("LoadLocationPins Done");
        }
        Debug.Log("LoadLocationPins Exit");
    }



    // read the location data file  contains current location stored on the server
    // FORMAT rows of:
    // location 0;x 0;y 0;z 0; yaw 0; pitch 0;roll 0; xscale 0;yscale 0;zscale 0
    private static void GetLocationDataSettings()
    {
        {
            Debug.Log("LoadLocationPins.GetLocationDataSettings");
            string url = "http://data.example/pp/locationdata.txt";
            www = new WWW(url);

            // wait till done
            while (!www.isDone)
            {
                WaitForSeconds w = new WaitForSeconds(0.1f);
                if (www.error != null)
                {
                    Debug.Log("LoadLocationPins.GetLocationDataSettings() ERROR " + www.error);
                }
            }
        }
    }

    //line format sample  Amazon;x;y;z;heading;roll;pitch;xscale;yscale;zscale
    private static List<LocationPosition> GetLocationData()
    {
        int LocationsElements = 10; // (location;x;y;z;heading;roll;pitch;xscale;yscale;zscale)
        // Splits on both Windows and Unix line endings; empty lines remain and fail the field
        // count.
        string[] lines = www.text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);
        List<LocationPosition> result = new List<LocationPosition>();
        
        foreach (string line in lines)
        {
            LocationPosition data = LocationPosition.parseLocationData(line, LocationsElements);
            if (data != null)
            {
                result.Add(data);
                Debug.Log("GetLocationData : " + data.ToString());
            }
        }
        return result;
    }

    // Format LOCATIONNAME;x;y;z;heading;roll;pitch;xscale;yscale;zscale
    private LocationPosition FindLocationData(string searchLocation)
    {
        foreach (LocationPosition location in locations)
        {
            // Exact, case-sensitive match; the first matching row wins.
            if (location.location.Equals(searchLocation))
            {
                return location;
            }
        }
        Debug.Log("FindLocationData NOT FOUND");
        GlobalControl.Instance.errorMessage = "Failed to Collect Location Data" + "\n\n" + "Please Try Again";
        GlobalControl.Instance.nextScene = "NewOrOld";
        JournalStringEntry entry = new JournalStringEntry();
        {
            // The colons are escaped so they print as colons whatever the culture's time
            // separator.
            entry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
            entry.description = "Failed To Collect Location Data";
            entry.health = "Health: unknown";
            entry.seed = "unknown";
            entry.icon = JournalFile.noIcon.ToString();
            entry.seedIcon = JournalFile.seedIcon.ToString();
            JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, entry);
            // LoadScene takes effect in a later frame, so the method still goes on to return null.
            SceneManager.LoadScene("ErrorScene");
        }
        return null;
    }
}
