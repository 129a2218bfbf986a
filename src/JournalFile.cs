/*
 * Keeps a journal as a text file with one line per entry and six semicolon-separated fields per
 * line. GetFileData reads a file back into JournalStringEntry objects. AddEntryToJournalFile joins
 * one entry's fields and hands the line to MyFileUtils to append. The seed-bonus methods build
 * entries from GlobalControl and SeedUtils and append them to
 * GlobalControl.Instance.currentJournal. The writer's string separator and the reader's char
 * separator must name the same character, or written lines will not split back into six fields.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Fields are written in declaration order, and a field containing a semicolon would shift every
/// later field when read back.
/// </summary>
public class JournalStringEntry
{
  public string dateAndTime;
  public string description;
  public string health;
  public string seed;
  public string icon;
  public string seedIcon;
}

public static class JournalFile
  {
  public static int plantSeedIcon;

  /// <summary>
  /// Returns null, not an empty list, when the file is missing or has zero bytes, so callers must
  /// check for null before iterating.
  /// </summary>
  public static List<JournalStringEntry> GetFileData(string filename)
    {
    List<JournalStringEntry> result = new List<JournalStringEntry>();

    string pathString = Application.persistentDataPath + "/" + MyFileUtils.GetFilePath();

    string fullPathName = pathString + "/" + filename;

    if (!File.Exists(fullPathName))
      {
      return null;
      }

    FileInfo fInfo = new FileInfo(fullPathName);
    if (fInfo.Length == 0)
      {
      return null;
      }

    string[] lines = System.IO.File.ReadAllLines(@fullPathName);
    foreach (string line in lines)
      {
      // Fields are taken by position 0 to 5, and any extra fields are dropped; a line with fewer
      // than six fields, such as a blank line, throws IndexOutOfRangeException to the caller.
      string[] entries = line.Split(seperatingCharacter);

      JournalStringEntry entry = new JournalStringEntry();
      entry.dateAndTime = entries[0];
      entry.description = entries[1];
      entry.health = entries[2];
      entry.seed = entries[3];
      entry.icon = entries[4];
      entry.seedIcon = entries[5];
      result.Add(entry);
      }

    return result;
    }

  public static int seedIcon = 1;
  public static int weatherIcon = 2;
  public static int aqiIcon = 3;
  public static int reuseInternetIcon = 4;
  public static int fbPostIcon = 5;
  public static int greenhouseToolIcon = 6;
  public static int wateringCanToolIcon = 7;
  public static int tarpToolIcon = 8;
  public static int fertilizerToolIcon = 9;
  public static int lightBulbToolIcon = 10;
  public static int pruneToolIcon = 11;
  public static int microscopeToolIcon = 12;
  public static int timescaleToolIcon = 13;
  public static int screenshotIcon = 14;
  public static int noIcon = 15;
  public static int purchaseIcon = 16;
  public static int surveyIcon = 17;

  /// <summary>
  /// One above the largest id, 17, so it can size a table indexed directly by icon id.
  /// </summary>
  public static int numberOfIcons = 18;

  static string seperatingCharacters = ";";
  static char seperatingCharacter = ';';

  public static bool AddEntryToJournalFile(string filename, JournalStringEntry entry)
    {
      // Example: fields a, b, c, d, e and 1 become "a;b;c;d;e;1", the layout GetFileData splits
      // apart.
      string currentEntry = entry.dateAndTime + seperatingCharacters
                    + entry.description + seperatingCharacters
                    + entry.health + seperatingCharacters
                    + entry.seed + seperatingCharacters
                    + entry.icon + seperatingCharacters
                    + entry.seedIcon;

       return MyFileUtils.UpdateDataFileAppend(currentEntry, filename, "Trees");
    }

  public static void AddJournalEntryForGoodHealthSeedInc(int inc)
    {
      JournalStringEntry entry = new JournalStringEntry();
      // The escaped colons are written literally instead of the culture's time separator, giving
      // year, month and day joined by hyphens, then a 24-hour time.
      entry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
      // Only an increment equal to incrementForExcellentHealth gets the excellent label; any other
      // value, zero included, gets the good one.
      if (inc == SeedUtils.incrementForExcellentHealth)
        {
        entry.description = "Seed bonus for excellent health";
        }
      else
        {
        entry.description = "Seed bonus for good health";

        }
      // With health 85 this reads "Health: 85% (+0%)"; the change shown is fixed at +0% for every
      // seed bonus.
      entry.health = "Health: " + GlobalControl.Instance.health + "%" + " (+0%)";
      // With 12 seeds and inc 3 this reads "12 (+3)", the count being whatever GetSeedCount
      // returns at call time.
      entry.seed = SeedUtils.GetSeedCount() + " (+" + inc + ")";
      entry.icon = JournalFile.seedIcon.ToString();
      entry.seedIcon = JournalFile.seedIcon.ToString();
      AddEntryToJournalFile(GlobalControl.Instance.currentJournal, entry);
    }

  public static void AddJournalEntryForConsecutiveDaysSeedInc(int inc)
    {
    JournalStringEntry entry = new JournalStringEntry();
    entry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
    entry.description = "Seed bonus for logging in every day";
    entry.health = "Health: " + GlobalControl.Instance.health + "%" + " (+0%)";
    entry.seed = SeedUtils.GetSeedCount() + " (+" + inc + ")";
    entry.icon = JournalFile.seedIcon.ToString();
    entry.seedIcon = JournalFile.seedIcon.ToString();
    AddEntryToJournalFile(GlobalControl.Instance.currentJournal, entry);
    }

  public static void AddJournalEntryForFBPostSeedInc(int inc)
    {
    JournalStringEntry entry = new JournalStringEntry();
    entry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
    entry.description = "Seed bonus for FB post";
    entry.health = "Health: " + GlobalControl.Instance.health + "%" + " (+0%)";
    entry.seed = SeedUtils.GetSeedCount() + " (+" + inc + ")";
    entry.icon = JournalFile.seedIcon.ToString();
    entry.seedIcon = JournalFile.seedIcon.ToString();
    AddEntryToJournalFile(GlobalControl.Instance.currentJournal, entry);
    }

  public static void AddJournalEntryForFBPostLikesSeedInc(int likes)
    {
    JournalStringEntry entry = new JournalStringEntry();
    entry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
    entry.description = "Seed bonus for FB likes " + likes;
    entry.health = "Health: " + GlobalControl.Instance.health + "%" + " (+0%)";
    // The increment shown is SeedUtils.incrementForFBLikes, not the likes argument, which only
    // appears in the description.
    entry.seed = SeedUtils.GetSeedCount() + " (+" + SeedUtils.incrementForFBLikes + ")";
    entry.icon = JournalFile.seedIcon.ToString();
    entry.seedIcon = JournalFile.seedIcon.ToString();
    AddEntryToJournalFile(GlobalControl.Instance.currentJournal, entry);
    }

  public static void AddJournalEntryForFBPostCommentsSeedInc(int comments)
    {
    JournalStringEntry entry = new JournalStringEntry();
    entry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
    entry.description = "Seed bonus for FB comments " + comments;
    entry.health = "Health: " + GlobalControl.Instance.health + "%" + " (+0%)";
    // Likewise, the increment is incrementForFBComments, and the comments argument only labels the
    // description.
    entry.seed = SeedUtils.GetSeedCount() + " (+" + SeedUtils.incrementForFBComments + ")";
    entry.icon = JournalFile.seedIcon.ToString();
    entry.seedIcon = JournalFile.seedIcon.ToString();
    AddEntryToJournalFile(GlobalControl.Instance.currentJournal, entry);
    }
  }
