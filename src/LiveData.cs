using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggles the live data panel, and closes the menu, share, toolbox and range panels when it does.
/// </summary>
public class LiveData : MonoBehaviour {

	private Animator dataContentPanel;
	private Animator toolboxContentPanel;
	private Animator shareContentPanel;
	private Animator menuContentPanel;
	private Animator rangeContentPanel;
	private GameObject menuGO;

	// Use this for initialization
	void Start () {
		menuContentPanel = MyGameObjectManagement.GetMenuAnimator ();
		menuGO = MyGameObjectManagement.GetMenuPanelMask ();
		toolboxContentPanel = MyGameObjectManagement.GetToolboxAnimator ();
		shareContentPanel = MyGameObjectManagement.GetShareAnimator ();
		dataContentPanel = MyGameObjectManagement.GetDataAnimator ();
		rangeContentPanel = MyGameObjectManagement.GetRangeAnimator ();
		// The highlight starts fully transparent rather than inactive, so it can still be found by
		// name later.
		Image imageToHide = MyGameObjectManagement.GetDataHighlightImage ();
		imageToHide.GetComponentInChildren<CanvasRenderer> ().SetAlpha (0.0f);
	}

	/// <summary>
	/// Each animator bool is true when its panel is hidden, so opening data means setting
	/// isHiddenData to false.
	/// </summary>
	public void ToggleLiveData() {
		//close the menu if it is open
		GameObject mask = MyGameObjectManagement.GetMenuPanelMask();
		if (mask.activeSelf) {
			menuContentPanel.SetBool("isHiddenMenu", true);
		}
		// The menu mask is deactivated even if it was already hidden, so this call never leaves
		// the menu open.
		menuGO.SetActive(false);
		//if data is open, close it
		bool isHiddenData = dataContentPanel.GetBool ("isHiddenData");
		// A hidden panel is about to open, so the highlight and the window flag follow the new
		// state, not the old one.
		if(isHiddenData) {
			MyUIUtils.ShowImage("DataHighlight");
			MyWindowManagement.liveDataOpen = true;
		} else {
			MyUIUtils.HideImage("DataHighlight");
			MyWindowManagement.liveDataOpen = false;
		}
		dataContentPanel.SetBool ("isHiddenData", !isHiddenData);

		//close all windows except the 'data' window
		//close share window if it is open
		shareContentPanel.SetBool ("isHiddenShare", true);

		//if toolbox is open, close it
		ToolBox toolBox = GameObject.Find ("ToolBoxPlaceHolder").GetComponent<ToolBox>();
		// Open tools are closed before the toolbox panel is hidden, so no tool is left showing
		// once its panel has gone.
		toolBox.CloseAnyOpenTools ();
		toolboxContentPanel.SetBool ("isHidden", true);

		//close range window if it is open
		rangeContentPanel.SetBool ("isHiddenRange", true);

		MyUIUtils.HideImage("ShareHighlight");
		MyUIUtils.HideImage("ToolBoxHighlight");

	}
}
