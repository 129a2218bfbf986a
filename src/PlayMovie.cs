/*
 * Plays the movie named in movieClip full screen once playMovie is set, and then loads the scene
 * named in nextScene.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using HtmlAgilityPack;

/*****************************************************************
 * PlayMovie Class
 ****************************************************************/

public class PlayMovie : MonoBehaviour
{
    // Data fields
    public RawImage imageSource;
    public string movieClip;
    public string nextScene;
    public bool playMovie = false;
    private bool sceneLoaded = false;
    private GUIStyle style;
    private bool movieHasPlayed = false;

    // Use this for initialization
    void Start()
    {
        style = new GUIStyle();
        style.normal.textColor = Color.red;
    }

    private IEnumerator PlayVideoCoroutine()
    {
        // This coroutine is never started; Update plays the movie instead.
        Handheld.PlayFullScreenMovie(movieClip, Color.black, FullScreenMovieControlMode.CancelOnInput);

        // let movie play
        yield return new WaitForEndOfFrame();

        // go to next scene?
        yield return new WaitForEndOfFrame();
    }

    void Update()
    {
        // movieHasPlayed keeps the movie from starting again on later frames.
        if (playMovie == true && movieHasPlayed == false)
        {
            // The CancelOnInput mode lets a touch end the movie early.
            Handheld.PlayFullScreenMovie(movieClip, Color.black, FullScreenMovieControlMode.CancelOnInput);
            movieHasPlayed = true;
        }

        // This branch runs in the same frame the movie was started, and again on any frame until
        // the new scene replaces this one.
        if (movieHasPlayed == true)
        {
            // Its result is ignored; the scene loads either way.
            UpdateDebugFile("Loading Next Scene : " + nextScene, Application.persistentDataPath + "/Debug", "playmovie.txt");
            SceneManager.LoadScene(nextScene, LoadSceneMode.Single);
        }
    }
    
    private bool UpdateDebugFile(string dataToWrite, string path, string filename)
    {
        return true;
    }
}
