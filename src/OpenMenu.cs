// --- Note: OpenMenu.cs - handles the show and hide of the left hand menu

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slides the side menu in or out by flipping the animator's isHiddenMenu flag, and fills the menu
/// with current tree data when it opens. Start caches the animator and the two click-blocking
/// masks, so ToggleMenu must not run before Start. On opening (the flag was true), it marks the
/// menu open and closes other windows. It then picks the tree button image for cherry, eucalyptus
/// or oak; any other tree leaves the image unchanged. It writes name, location, seed count and
/// survey status into objects found by scene name. Closing clears menuOpen and turns DSTMask back
/// on.
/// </summary>
public class OpenMenu : MonoBehaviour
{
    private Animator menuContentPanel;
    private GameObject menuPanelMask;
    private GameObject DSTMask;

    void Start()
    {
        //Get the animator component for the side menu
        menuContentPanel = MyGameObjectManagement.GetMenuAnimator();

        //The mask prevents clicking events in 3d space
        menuPanelMask = MyGameObjectManagement.GetMenuPanelMask();

        //DSTMask prevents clicks on the text, back buttons etc
        DSTMask = MyGameObjectManagement.GetDSTPanelMask();
    }

    public void ToggleMenu()
    {
        //Slides the menu in or out when clicked
        menuPanelMask.SetActive(true);
        menuContentPanel.gameObject.SetActive(true);
        bool wasHidden = menuContentPanel.GetBool("isHiddenMenu");
        menuContentPanel.SetBool("isHiddenMenu", !wasHidden);

        if (wasHidden == true)
        {
            MyWindowManagement.menuOpen = true;
            MyWindowManagement.CloseAllOpenWindows(MyWindowManagement.myWindow.menu);

            RawImage treeImage = GameObject.Find("TreeType").GetComponent<RawImage>();
            if (GlobalControl.Instance.currentTree.Equals("cherry"))
            {
                treeImage.GetComponent<RawImage>().texture = Resources.Load<Texture2D>("images/256x256/Cherry_button");
            }
            else if (GlobalControl.Instance.currentTree.Equals("eucalyptus"))
            {
                treeImage.GetComponent<RawImage>().texture = Resources.Load<Texture2D>("images/256x256/Eucalyptus_button");
            }
            else if (GlobalControl.Instance.currentTree.Equals("oak"))
            {
                treeImage.GetComponent<RawImage>().texture = Resources.Load<Texture2D>("images/256x256/Oak_button");
            }

            Text treeName = GameObject.Find("TreeName").GetComponent<Text>();
            treeName.text = GlobalControl.Instance.currentName;

            Text Location = GameObject.Find("TreeLocation").GetComponent<Text>();
            Location.text = GlobalControl.Instance.currentLocation;

            Text seedCount = GameObject.Find("Seeds/SeedsTotal").GetComponent<Text>();
            seedCount.text = SeedUtils.GetSeedCount() + " Seeds";

            MyUIUtils.HideImage("ToolBoxHighlight");
            MyUIUtils.HideImage("ShareHighlight");
            MyUIUtils.HideImage("DataHighlight");

            Text surveyText = GameObject.Find("Survey/SurveyText").GetComponent<Text>();
            if (GlobalControl.Instance.scoreSent)
            {
                surveyText.text = "Survey and Score sent";
            }
            else if (GlobalControl.Instance.surveyComplete)
            {
                surveyText.text = "Score";
            }
        }
        else
        {
            MyWindowManagement.menuOpen = false;
            DSTMask.SetActive(true);
        }
    }
}
