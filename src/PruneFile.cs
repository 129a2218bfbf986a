/*
 * Reads which of count numbered items are marked, using only the last line of a file of
 * space-separated indices; a missing or empty file marks none.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using System;

public static class PruneFile
  {
  public static bool[] GetFileData(string path, string filename, int count)
    {
    bool[] allEntries = new bool[count];
    for (int i = 0; i < count; i++)
      {
      allEntries[i] = false;
      }

    string fullPathName = path + "/" + filename;

    if (!File.Exists(fullPathName))
      {
      return allEntries;
      }

    FileInfo fInfo = new FileInfo(fullPathName);
    if (fInfo.Length == 0)
      {
      return allEntries;
      }

    string[] lines = System.IO.File.ReadAllLines(@fullPathName);
    string[] entries = lines.Last().Split(' ');
    for (int i = 0; i < entries.Length; i++)
      {
      if (entries[i].Length == 0)
        continue;
       // Example: a last line of "0 3 7" with count 10 sets indices 0, 3 and 7; an index of count
       // or more throws.
       allEntries[Convert.ToInt32(entries[i])] = true;
      }

    return allEntries;
    }
  }
