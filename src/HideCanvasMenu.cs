using UnityEngine;

public class HideCanvasMenu : MonoBehaviour
{
    Animator menuContentPanel;          // Need this to get at the "opening" object
    GameObject menuPanelMask;
    // Use this for initialization
    void Start()
    {
        // Hides the menu and its mask at start. The animator's GameObject is the panel that opens
        // later.
        menuContentPanel = MyGameObjectManagement.GetMenuAnimator();        // Animation controlles
        menuContentPanel.gameObject.SetActive(false);

        menuPanelMask = MyGameObjectManagement.GetMenuPanelMask();
        menuPanelMask.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        // Exit when "esc" key is hit
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GameObject go = GameObject.Find("Tree");
            TreeCreate tc = go.GetComponent<TreeCreate>();
            tc.ExitTheApp();
        }

    }


}
