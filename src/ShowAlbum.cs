/*
 * Hides the menu and passes the press on to ShowScreenshots, which it finds once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowAlbum : MonoBehaviour {
	
	private Animator menuContentPanel;
	private GameObject menuPanelMask;
	private ShowScreenshots showScreenshots;

	void Start () {
		menuContentPanel = MyGameObjectManagement.GetMenuAnimator();
		menuPanelMask = MyGameObjectManagement.GetMenuPanelMask();
		showScreenshots = GameObject.Find("ScreenshotPlaceholder").GetComponent<ShowScreenshots>();
	}
	
	public void OnButtonPress()
	{
		menuContentPanel.SetBool("isHiddenMenu", true);
		menuPanelMask.SetActive(false);
		
		showScreenshots.OnButtonPress();
	}
}
