/*
 * Appends lines to, or deletes, files in a folder under Application.persistentDataPath, "Trees" by
 * default. Both methods store the folder in the shared static treePath for the call and reset it
 * to defaultPath on failure; UpdateDataFileAppend resets it on success too. Filenames are used as
 * given, extension included.
 */
using System.IO;
using UnityEngine;
using System;
using System.Threading;


public static class MyFileUtils {

    static string defaultPath = "Trees";   //Relative to Application.persistentDataPath
    static string treePath;

    public static string GetFilePath()
    {
        return defaultPath;
    }

    public static bool UpdateDataFileAppend(string dataToWrite, string filename, string updatePath = "Trees")
    {
        treePath = updatePath;
        string path = Application.persistentDataPath + "/" + treePath;

        //Need to make sure the directory path is built
        try
        {
            if ((Directory.Exists(path) == false))
            {
                Directory.CreateDirectory(path);
            }
            string totalPath = path + "/" + filename;
            // The first write creates the file, and later calls append to it, each adding one line
            // with its terminator.
            if (File.Exists(totalPath) == false)
            {
                using (StreamWriter sw = File.CreateText(totalPath))
                {
                    sw.WriteLine(dataToWrite);
                }
            }
            else
            {
                using (StreamWriter sw = File.AppendText(totalPath))
                {
                    sw.WriteLine(dataToWrite);
                }
            }

        } catch(Exception e)
        {
            // Any exception is reported and turned into a false result.
            Console.WriteLine("{0}\n", e.Message);
            Debug.Log("MyFileUtils.UpdateFileAppend:  return false " + e.Message);
            treePath = defaultPath;
            return false;
        }

        treePath = defaultPath;
        return true;
    }

    public static bool DeleteFile(string filename, string updatePath = "Trees")
    {
        treePath = updatePath;

        string totalPath = Application.persistentDataPath + "/" + treePath;

        if (Directory.Exists(totalPath) == false)
        {
            treePath = defaultPath;
            return false;
        }

        string filePath = totalPath + "/" + filename;
        try
        {
            FileInfo fileInfo = new FileInfo(filePath);

            if (fileInfo.Exists == true)
            {
                fileInfo.Delete();
                fileInfo.Refresh();

                // Polls every 100 ms until the file system no longer reports the file, so callers
                // can rely on it being gone once true is returned.
                while (fileInfo.Exists == true)
                {
                    // It must exist!
                    Thread.Sleep(100);
                    fileInfo.Refresh();
                }
            }

            // Also true when the file did not exist. Only IOException is caught, so other
            // exceptions propagate.
            return true;
        }
        catch (System.IO.IOException e)
        {
            Debug.Log("MyFileUtils.DeleteFile : Exception " + e.Message);
            treePath = defaultPath;
            return false;
        }
    }
}
