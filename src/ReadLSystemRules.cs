/*
 * Loads plant settings for an L-system from a text resource under Resources/Rules, one "key value"
 * pair per line with a single space between them. Load matches each key case-insensitively against
 * ruleComponents and parses the value into the matching field; keys that never appear keep their
 * initial values. Parsing stops at a "complete" line. Any exception, including one from a missing
 * resource, is caught and turned into a false result.
 */
using System;
using System.Globalization;
using UnityEngine;

public class ReadLSystemRules
  {
  public int iterations;
  public float length;
  public float width;
  public float yaw;
  public float pitch;
  public float roll;
  public string axiom;
  /// <summary>
  /// Starts empty and is never cleared by Load, so loading twice into the same instance
  /// concatenates both texts' rules, and numberOfRules likewise keeps counting.
  /// </summary>
  public string arule = string.Empty;
  public string[] rule;
  public int numberOfRules;

  /// <summary>
  /// Each branch in Load refers to this array by index, so reordering or inserting names changes
  /// which field a key sets.
  /// </summary>
  string[] ruleComponents = { "Rev", "iterations", "length", "width", "yaw", "pitch", "roll", "axiom", "rule", "growth", "compression", "dormancyTemp", "minIdealTemp", "maxIdealTemp", "wiltTemp", "maxSunshine", "maxIdealSunshine", "minIdealSunshine", "humidity100Percent", "minIdealHumidity", "maxIdealHumidity", "minIdealRain", "maxIdealRain", "waterLogged", "complete" };

  /// <summary>
  /// Set true only by a "growth 1" line; any other value leaves it as it was.
  /// </summary>
  public bool growth;
  public float compression = 1;
  public float rev;
  public float dormancyTemp = 5;
  public float minIdealTemp = 10;
  public float maxIdealTemp = 28;
  public float wiltTemp = 32;
  public float maxSunshine = 10;
  public float maxIdealSunshine = 8;
  public float minIdealSunshine = 4;
  public float humidity100Percent = 100;
  public float minIdealHumidity = 40;
  public float maxIdealHumidity = 70;
  public float minIdealRain = 2;
  public float maxIdealRain = 25;
  public float waterLogged = 50;

  public bool Save(string fileName)
    {
    return true;
    }

  public bool Load(string fileName)
    {
    try
      {
      TextAsset textFile = Resources.Load("Rules/" + fileName) as TextAsset;
      // Splitting on both "\r\n" and "\n" accepts text saved with either line ending; a trailing
      // newline leaves one empty last line.
      string[] lines = textFile.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

      foreach (var line in lines)
        {
        // Only the first two space-separated tokens are used, so a value containing a space is cut
        // off at that space. Two spaces between key and value leave an empty value, which fails to
        // parse for a numeric key.
        string[] parts = line.Split(' ');
        // only works if inputs are all correct, probably shoddy practice but hey.
        if (parts.Length > 0)
          {
          // Floats are parsed with the invariant culture so that "1.5" reads the same on devices
          // whose locale uses a comma as the decimal separator.
          if (parts[0].Equals(ruleComponents[0], StringComparison.OrdinalIgnoreCase))
              rev = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
          else if (parts[0].Equals(ruleComponents[1], StringComparison.OrdinalIgnoreCase))
            iterations = Convert.ToInt32(parts[1]);
          else if (parts[0].Equals(ruleComponents[2], StringComparison.OrdinalIgnoreCase))
            length = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
          else if (parts[0].Equals(ruleComponents[3], StringComparison.OrdinalIgnoreCase))
            width = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
          else if (parts[0].Equals(ruleComponents[4], StringComparison.OrdinalIgnoreCase))
            yaw = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
          else if (parts[0].Equals(ruleComponents[5], StringComparison.OrdinalIgnoreCase))
            pitch = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
          else if (parts[0].Equals(ruleComponents[6], StringComparison.OrdinalIgnoreCase))
            roll = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
          else if (parts[0].Equals(ruleComponents[7], StringComparison.OrdinalIgnoreCase))
            axiom = string.Copy(parts[1]);
          else if (parts[0].Equals(ruleComponents[8], StringComparison.OrdinalIgnoreCase))
            {
            // Example: the lines "rule F=FF" and "rule X=F[+X]" give arule "F=FF X=F[+X] " with
            // numberOfRules 2.
            arule = arule + string.Copy(parts[1]) + " ";
            numberOfRules++;
            }
          else if (parts[0].Equals(ruleComponents[9], StringComparison.OrdinalIgnoreCase))
            {
            // A value that is not an integer throws, which ends Load with false.
            if (Convert.ToInt32(parts[1]) == 1)
              growth = true;
            }
          else if (parts[0].Equals(ruleComponents[10], StringComparison.OrdinalIgnoreCase))
            {
            compression = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[11], StringComparison.OrdinalIgnoreCase))
            {
            dormancyTemp = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[12], StringComparison.OrdinalIgnoreCase))
            {
            minIdealTemp = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[13], StringComparison.OrdinalIgnoreCase))
            {
            maxIdealTemp = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[14], StringComparison.OrdinalIgnoreCase))
            {
            wiltTemp = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[15], StringComparison.OrdinalIgnoreCase))
            {
            maxSunshine = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[16], StringComparison.OrdinalIgnoreCase))
            {
            maxIdealSunshine = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[17], StringComparison.OrdinalIgnoreCase))
            {
            minIdealSunshine = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[18], StringComparison.OrdinalIgnoreCase))
            {
            humidity100Percent = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[19], StringComparison.OrdinalIgnoreCase))
            {
            minIdealHumidity = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[20], StringComparison.OrdinalIgnoreCase))
            {
            maxIdealHumidity = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[21], StringComparison.OrdinalIgnoreCase))
            {
            minIdealRain = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[22], StringComparison.OrdinalIgnoreCase))
            {
            maxIdealRain = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[23], StringComparison.OrdinalIgnoreCase))
            {
            waterLogged = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            }
          else if (parts[0].Equals(ruleComponents[24], StringComparison.OrdinalIgnoreCase))
            {
            // Returns at once, so lines after "complete" are ignored, blank ones included.
            return (true);
            }
          else
            {
            // A blank line also lands here as a single empty token, and parts[1] then throws. Load
            // therefore returns false unless "complete" comes before any blank line, including the
            // one a trailing newline leaves at the end.
            Debug.Log("DID NOT FIND " + parts[0] + " " + parts[1] + " ***************************************************************************");
            }
          }
        }
      // Reached only when the text has no "complete" line and no line threw.
      return true;
      }
    catch (Exception e)
      {
      Console.WriteLine("{0}\n", e.Message);
      // Callers see only the false result; the message goes to the console and to the Unity log.
      Debug.Log("ReadLSystem Rules.Load : return  false " + e.Message);
      return false;
      }
    }
  }
