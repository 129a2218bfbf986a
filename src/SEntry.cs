/*
 * Serializable record holding a question, string minimum and maximum, and an integer answer.
 */
using UnityEngine;

[System.Serializable]
public class SEntry {
    public string question;
    public string minimum;
    public string maximum;
    public int answer;
}
