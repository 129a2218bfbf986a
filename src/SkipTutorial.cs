/*
 * Loads the GetInternetData scene, replacing the current one, when the skip control is used.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using HtmlAgilityPack;

public class SkipTutorial : MonoBehaviour {
    private bool skipTutorialVideo = false;

    public void OnSkipTutorial() {
        SceneManager.LoadScene("GetInternetData", LoadSceneMode.Single);
    }
}
