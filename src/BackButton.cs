/*
 * Handles the back button. In the NOAR and LSystemTree scenes, a press first hides an open menu.
 * Otherwise it deletes the current tree, closes the settings panel if checkSettings is set and the
 * panel is open, and loads backScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class BackButton : MonoBehaviour
{
    public bool checkSettings = false;

    public string backScene = "NewOrOld";

    public void OnBackButton()
    {
        string sceneName = SceneManager.GetActiveScene().name;

        if (sceneName.Equals("NOAR") || sceneName.Equals("LSystemTree"))
        {
            Animator anim = MyGameObjectManagement.GetMenuAnimator();
            GameObject goMenuMask = MyGameObjectManagement.GetMenuPanelMask();
            // The press only hides the menu and returns when the mask is active and the animator
            // reports the menu as shown. A second press then leaves the scene.
            if (goMenuMask.activeSelf == true)
            {
                bool isHiddenMenu = anim.GetBool("isHiddenMenu");
                if (!isHiddenMenu)
                {
                    anim.SetBool("isHiddenMenu", !isHiddenMenu);
                    return;
                }
            }
        }

        // Need to delete the tree otherwise it corrupts the saved journal
        TreeCreate.DeleteTree();
        if (checkSettings == true)
        {
            OpenSettings settings = MyGameObjectManagement.GetCloseSettingsButton().GetComponentInChildren<OpenSettings>();
            if (settings.AreSettingsOpen())
            {
                settings.OnCloseSettings();
            }
        }
        SceneManager.LoadScene(backScene);
    }
}
