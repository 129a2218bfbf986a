/*
 * Holds one static, app-wide list of problem kinds queued for fixing. Entries are added one at a
 * time through AddDataToFix and removed all at once by DeleteAllDataToFix. Each Fix method only
 * logs its own name and neither reads nor changes the list.
 */
using UnityEngine;
using System.Collections.Generic;

public static class DataActions
{
    public enum DataActionToFix
    {
        NotEnoughRain,              // 0
        ToMuchRain,                 // 1
        ColdTemp,                   // 2
        HotTemp,                    // 3
        DryHumidity,                // 4
        WetHumidity,                // 5
        Polluted,                   // 6
        NotEnoughSunshine,          // 7
        ToMuchSunshine              // 8
    }
    

    /// <summary>
    /// Every caller shares this list, and duplicates are kept because Add does no lookup.
    /// </summary>
    public static List<DataActionToFix> listOfFixes = new List<DataActionToFix>();


    public static void AddDataToFix(DataActionToFix fix)
    {
        listOfFixes.Add(fix);
    }

    public static void FixTemperature()
    {
        Debug.Log("DataActions.FixTemperature");

    }

    public static void FixHumidity()
    {
        Debug.Log("DataActions.FixHumidity");


    }

    public static void FixPollution()
    {
        Debug.Log("DataActions.FixPollution");

    }

    public static void FixSunshine()
    {
        Debug.Log("DataActions.FixSunshine");

    }


    // Delete all Data To Fix
    public static bool DeleteAllDataToFix()
    {
        Debug.Log("DataActions.DeleteAllDataToFix : Clear()");

        listOfFixes.Clear();

        // Always reports true once the list is empty.
        return true;
    }

}
