/*
 * Shows GlobalControl's error message, then after ten seconds or an OnOKButton call clears it and
 * loads GlobalControl's nextScene. Update sets the flag that the coroutine started in Start waits
 * on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class MyError : MonoBehaviour {

    bool closeErrorMessage = false;
    float startTime = 0.0f;

    // Use this for initialization
    void Start () {
        // Needs an object named ErrorMessage with a Text component in the scene.
        Text errorMessageComponent = GameObject.Find("ErrorMessage").GetComponent<Text>();
        errorMessageComponent.text = GlobalControl.Instance.errorMessage;
        startTime = Time.time;
        StartCoroutine(DisplayErrorMessage());
    }
	
	// Update is called once per frame
	void Update () {
        float checkTime = Time.time - startTime;

        if (checkTime > 10.0f)
        {
            closeErrorMessage = true;
        } 

    }

    System.Collections.IEnumerator DisplayErrorMessage()
    {
        yield return new WaitUntil(() => closeErrorMessage == true);

        OnOKButton();
    }

    public void OnOKButton()
    {
        GlobalControl.Instance.errorMessage = string.Empty;
        // Single mode replaces the current scene.
        SceneManager.LoadScene(GlobalControl.Instance.nextScene, LoadSceneMode.Single);
    }
}
