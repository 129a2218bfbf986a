/*
 * Loads the scene named in sceneToCall as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Dummy : MonoBehaviour
{

    public string sceneToCall;

    // Use this for initialization
    void Start()
    {
        SceneManager.LoadScene(sceneToCall);
    }
}
