/*
 * Holds state that must outlive scene changes in one persistent object: the current journal,
 * screenshot and tree files, health, seed and item counts, and email settings. Other code reaches
 * it through the static Instance.
 */
using System;
using UnityEngine;

public class GlobalControl : MonoBehaviour
{
    public static GlobalControl Instance;
    public string currentFile;
    public string currentPrune;
    public string currentName;
    public int currentIndex;
    public string currentLocation;
    public string currentTree;
    public float currentRandomFloat;
    public bool currentSkipVideo;
    public string currentDataSource;
    public string currentJournal;
    public string currentScreenshots;
    public float currentBarTransparency;
    public bool currentHideIcons;
    public DateTime lastAppUseDate;
    public int health;
    public int seeds;
    public int water;
    public int lightbulb;
    public int fertilizer;
    public int time;
    public int tarp;
    public int greenhouse;
    public int whichEmail;
    public string userDefinedEmail;
    public bool surveyComplete;
    public bool scoreSent;
    public int otherSeeds;
    public string errorMessage;
    public string nextScene;
	void Awake()
    {
        // The first instance survives scene loads. Any later copy, such as one placed in a
        // reloaded scene, destroys its own object, so Instance keeps pointing at the first.
        if(Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }
}
