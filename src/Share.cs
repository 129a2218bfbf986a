/*
 * Toggles the share panel open or shut and forces the other side panels closed. The share
 * animator's isHiddenShare flag is read, then flipped; the highlight image and
 * MyWindowManagement.shareOpen follow the new state. The menu, data, toolbox and range panels are
 * all set hidden and any open tool is closed, so only one panel shows at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;


public class Share : MonoBehaviour {
	private Animator shareContentPanel;
	private Animator toolboxContentPanel;
	private Animator dataContentPanel;
	private Animator menuContentPanel;
	private Animator rangeContentPanel;
	
	private GameObject menuGO;
	
	void Start () {
		menuContentPanel = MyGameObjectManagement.GetMenuAnimator();
		menuGO = MyGameObjectManagement.GetMenuPanelMask();
		toolboxContentPanel = MyGameObjectManagement.GetToolboxAnimator();
		shareContentPanel = MyGameObjectManagement.GetShareAnimator();
		dataContentPanel = MyGameObjectManagement.GetDataAnimator();
		rangeContentPanel = MyGameObjectManagement.GetRangeAnimator();

		Image canvasImage = MyGameObjectManagement.GetShareHighlightImage();
		// The highlight starts fully transparent until the share panel is first opened.
		canvasImage.GetComponentInChildren<CanvasRenderer>().SetAlpha(0);
	}
	
	public void ToggleShare()
	{
		//If menu is open then close
		if (menuGO.activeSelf)
		{
			menuContentPanel.SetBool("isHiddenMenu", true);
		}
		
		menuGO.SetActive(false);

		// The current state is read first and inverted at the end; the highlight and flag follow
		// the panel's new state.
		bool isHidden = shareContentPanel.GetBool("isHiddenShare");

		if (isHidden)
		{
			MyUIUtils.ShowImage("ShareHighlight");
			MyWindowManagement. shareOpen = true;
		}
		else
		{
			MyUIUtils.HideImage("ShareHighlight");
			MyWindowManagement.shareOpen = false;
		}

		shareContentPanel.SetBool("isHiddenShare", !isHidden);
		
		//Close data panel if open
		dataContentPanel.SetBool("isHiddenData", true);
		
		// Looked up by name on every press, so the placeholder must be active then.
		ToolBox toolBox = GameObject.Find("ToolBoxPlaceHolder").GetComponent<ToolBox>();
		toolBox.CloseAnyOpenTools();
		
		//Close toolbox panel if open
		toolboxContentPanel.SetBool("isHidden", true);
		
		//Ensure data panels closed
		rangeContentPanel.SetBool("isHiddenRange", true);
		
		MyUIUtils.HideImage("DataHighlight");
		MyUIUtils.HideImage("ToolBoxHighlight");
	}
}
