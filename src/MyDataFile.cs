/*
 * Loads a text data file as lines, preferring a copy under Application.persistentDataPath and
 * otherwise reading a bundled Resources asset and writing it out as that copy. LoadData and
 * SetAndTestPathAndFilename set the shared path fields that UpdateDataFile then writes to, so one
 * of them must run first.
 */
using UnityEngine;
using System;
using System.IO;

public class MyDataFile
{
    string path = string.Empty;
    string filename = string.Empty;
    string[] lines;
    string totalFilePath;

    string debugPath = string.Empty;
    string debugFilename = string.Empty;

    public string[] LoadData(string _path, string _filename)
    {
        try
        {
            path = _path;
            string fileExtension = ".txt";
            // For example, path "Data" and "points.txt" give totalFilePath "Data/points": the
            // persistent file is Data/points.txt and the resource key is Data/points, since
            // Resources.Load takes no extension.
            filename = _filename.Replace(fileExtension, string.Empty);

            totalFilePath = path + "/" + filename;

            if (File.Exists(Application.persistentDataPath + "/" + totalFilePath + fileExtension) == true)
            {
                lines = File.ReadAllLines(Application.persistentDataPath + "/" + totalFilePath + fileExtension);
            } else {
                TextAsset dataPoints = (TextAsset)Resources.Load(totalFilePath);
                lines = dataPoints.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                UpdateDataFile(lines);
            }
            
            return lines;

        } catch (Exception ex)
        {
            // Any failure, including a missing resource whose null asset throws on .text, returns
            // null instead of lines.
            Console.WriteLine("{0}\n", ex.Message);
            return null;
        }
    }

    public bool UpdateDataFile(string[] dataToWrite, bool append = false)
    {
        //Need to make sure the directory path is built
        if (Directory.Exists(Application.persistentDataPath + "/" + path) == false)
        {
            // With no directory there can be no earlier file, so the data is written whole even
            // when append is set.
            Directory.CreateDirectory(Application.persistentDataPath + "/" + path);
            File.WriteAllLines(Application.persistentDataPath + "/" + totalFilePath + ".txt", dataToWrite);
            return true;
        }

        if (append == true)
        {
            foreach (string line in dataToWrite)
            {
                // Each line is appended with its line break, as WriteAllLines writes them.
                File.AppendAllText(Application.persistentDataPath + "/" + totalFilePath + ".txt", line + Environment.NewLine);
            }
            return true;
        }

        File.WriteAllLines(Application.persistentDataPath + "/" + totalFilePath + ".txt", dataToWrite);

        return true;
    }

    public bool SetAndTestPathAndFilename(string _path, string _filename)
    {
        path = _path;
        filename = _filename.Replace(".txt", string.Empty);

        totalFilePath = path + "/" + filename;
        if (File.Exists(Application.persistentDataPath + "/" + totalFilePath + ".txt") == true)
        {
            return true;
        }

        return false;
    }
}
