/*
 * Shows a "Loading" label that gains a dot every fourth frame while a scene loads asynchronously;
 * LoadNewSceneWithName sets the label and starts the load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadNextScene : MonoBehaviour {

    bool loadScene = false;
    string sceneToLoad = string.Empty;
    Text loadingText;

    int tickTock = 0;

    // Update is called once per frame
    void Update () {
        if (loadScene == true) {
            // Counts 0 to 3: three frames increment, and the fourth adds a dot and resets.
            if (tickTock >= 3) {
                loadingText.text = loadingText.text + ".";
                tickTock = 0;
            } else {
                tickTock++;
            }
        }
    }

    public void LoadNewSceneWithName (string sceneName)
    {
        sceneToLoad = sceneName;
        loadScene = true;
        // Needs an active object named Loading with a Text component, or this throws.
        loadingText = GameObject.Find("Loading").GetComponent<Text>();
        loadingText.text = "Loading";
        StartCoroutine(LoadNewScene());
    }

    System.Collections.IEnumerator LoadNewScene()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneToLoad);
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
