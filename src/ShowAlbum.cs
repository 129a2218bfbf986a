using UnityEngine;
using UnityEngine.UI;

public class ShowAlbum : MonoBehaviour {
	
	private Animator menuContentPanel;
	private GameObject go;
	private ShowScreenshots ss;

	void Start () {
		menuContentPanel = MyGameObjectManagement.GetMenuAnimator();
		go = MyGameObjectManagement.GetMenuPanelMask();
		ss = GameObject.Find("ScreenshotPlaceholder").GetComponent<ShowScreenshots>();
	}
	
	/// <summary>
	/// The menu is hidden before ShowScreenshots takes over.
	/// </summary>
	public void OnButtonPress()
	{
		menuContentPanel.SetBool("isHiddenMenu", true);
		go.SetActive(false);
		
		ss.OnButtonPress();
	}
}
