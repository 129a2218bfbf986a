using System.Collections.Generic;

using UnityEngine;       // For text 
using UnityEngine.Networking;
using System;

/// <summary>
/// Loads survey questions from a text file on a web server.
/// </summary>
public static class SurveyFile
{
    /// <summary>
    /// Kept in a static field so the request object outlives the call.
    /// </summary>
    static WWW www;                             // This is convenient because the web page takes a while to instantiate

    /// <summary>
    /// Blocks the caller until the download finishes. Each line is "question;minimum;maximum".
    /// A failed download gives null, not a list.
    /// </summary>
    public static List<SurveyStringEntry> GetFileData()
    {
        List<SurveyStringEntry> dataList = new List<SurveyStringEntry>();

        string url = "http://survey.example/pp/Survey.txt"; 

        www = new WWW(url);

        while (!www.isDone)
        {
            WaitForSeconds waitTime = new WaitForSeconds(0.1f);

            if (www.error != null)
            {
                Debug.Log("SurveyFile.GetFileData() ERROR " + www.error);
            }
        }

        if (www.error != null)
        {
            return null;
        }

        string[] dataBlock = www.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);    // result is string array

        foreach (string line in dataBlock)
        {                
            string[] subStrings = line.Split(seperatingCharacter);

            // Lines with fewer than three fields, including blank lines, are skipped. Fields after
            // the third are ignored.
            if (subStrings.Length < 3)
                continue;

            SurveyStringEntry entry = new SurveyStringEntry();

            entry.question = subStrings[0];
            entry.minimum = subStrings[1];
            entry.maximum = subStrings[2];

            dataList.Add(entry);
        }        

        return dataList;
    }

    static string seperatingCharacters = ";";
    static char seperatingCharacter = ';';
}

public class SurveyStringEntry
{
    public string question;
    public string minimum;
    public string maximum;
}
