using System.IO;
using UnityEngine;


/// <summary>
/// File helpers for debug logs; the path and filename are joined with a forward slash.
/// </summary>
public static class DebugOutput
{
    /// <summary>
    /// Creates the directory and file as needed and appends one line; always returns true, so IO
    /// failures surface only as exceptions.
    /// </summary>
    public static bool UpdateDebugFile(string dataToWrite, string path, string filename)
    {
        if (!Directory.Exists(path))
        {
            // If the path doesn't already exist, we first need to create it.
            Directory.CreateDirectory(path);
        }
        string pathFile = path + "/" + filename;
        if (!File.Exists(pathFile))
        {
            // Also don't assume the file exists, if not, need to create the /filename file
            using (StreamWriter sw = File.CreateText(pathFile))
            {
                sw.WriteLine(dataToWrite);
            }
        }
        else
        {
            // If everything exists, lets add a new line to the file containing the data
            using (StreamWriter sw = File.AppendText(pathFile))
            {
                sw.WriteLine(dataToWrite);
            }
        }

        return true;
    }


    /// <summary>
    /// Deletion is treated as successful whenever the file is absent afterwards, including when the
    /// directory never existed.
    /// </summary>
    public static bool DeleteDebugFile(string path, string filename)
    {
        if (!Directory.Exists(path))
        {
            // Assume that it doesn't exist so the file has already been deleted!
            return true;
        }
        else
        {
            // If path exists, try to delete the file!
            string pathFile = path + "/" + filename;
            if (!File.Exists(pathFile))
            {
                // The path exists, but the file doesn't, so nothing to delete
                return true;
            }
            File.Delete(pathFile);
        }

        return true;
    }
}
