/*
 * Drives the toolbox panel. Start caches the animators of the menu, toolbox, share, data and range
 * panels, and hides five tool effect objects and the toolbox highlight. ToggleToolBox closes the
 * menu and flips the toolbox panel while hiding the share, data and range panels. It also syncs
 * the highlight and MyWindowManagement.toolboxOpen, and refreshes the remaining-stock labels of
 * five tools. CloseAnyOpenTools shuts whichever tool TreeCreate.currentTool names and then clears
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolBox : MonoBehaviour {
	
	/// <summary>
	/// Animators cached in Start; ToggleToolBox reads and writes their bool parameters, so Start
	/// must have run before it is called.
	/// </summary>
	private Animator toolboxContentPanel;
	private Animator shareContentPanel;
	private Animator dataContentPanel;
	private Animator menuContentPanel;
	private Animator rangeContentPanel;
	private GameObject menuGO;
	
	// Use this for initialization
	void Start () {
		menuContentPanel = MyGameObjectManagement.GetMenuAnimator();
		menuGO = MyGameObjectManagement.GetMenuPanelMask();
		toolboxContentPanel = MyGameObjectManagement.GetToolboxAnimator();
		shareContentPanel = MyGameObjectManagement.GetShareAnimator();
		dataContentPanel = MyGameObjectManagement.GetDataAnimator();
		rangeContentPanel = MyGameObjectManagement.GetRangeAnimator();
		
		GameObject tmpWateringCanGO = MyGameObjectManagement.GetWateringCan();
		tmpWateringCanGO.SetActive(false);
		
		GameObject tmpLightBulbGO = MyGameObjectManagement.GetLightBulb();
		tmpLightBulbGO.SetActive(false);
		
		GameObject tmpGreenhouseGO = MyGameObjectManagement.GetGreenhouse();
		tmpGreenhouseGO.SetActive(false);
		
		GameObject tmpFertilizerGO = MyGameObjectManagement.GetFertilizer();
		tmpFertilizerGO.SetActive(false);
		
		GameObject tmpTarpGO = MyGameObjectManagement.GetTarp();
		tmpTarpGO.SetActive(false);
		
        Image tmpHighlight = MyGameObjectManagement.GetToolboxHighlightImage();
        // Zero alpha hides the highlight at startup while its object stays active.
        tmpHighlight.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);
	}
	
	public void ToggleToolBox()
	{
		// The menu animator is told to hide only when the menu mask is active; the mask is then
		// deactivated either way.
		if (menuGO.activeSelf)
		{
			menuContentPanel.SetBool("isHiddenMenu", true);
		}
		menuGO.SetActive(false);
		
		// isHidden is read before it is flipped below, so true here means the panel is about to
		// open: the highlight shows and toolboxOpen becomes true.
		bool isHidden = toolboxContentPanel.GetBool("isHidden");
		if (isHidden)
		{
			MyUIUtils.ShowImage("ToolBoxHighlight");
			MyWindowManagement.toolboxOpen = true;
		}
		else
		{
			MyUIUtils.HideImage("ToolBoxHighlight");
			MyWindowManagement.toolboxOpen = false;
		}

		toolboxContentPanel.SetBool("isHidden", !isHidden);
		// The other panels are forced hidden rather than toggled, so opening the toolbox never
		// leaves share, data or range showing.
		shareContentPanel.SetBool("isHiddenShare", true);
		dataContentPanel.SetBool("isHiddenData", true);
		rangeContentPanel.SetBool("isHiddenRange", true);
		
		// Labels are refreshed on both open and close, each from the tool's current level in
		// ToolUtils with its unit appended.
		int fontSize = MyUIUtils.CalculateTextSize(MyUIUtils.smallText);
		
		
		Text textValue = GameObject.Find("RemainingGreenhouse").GetComponent<Text>();
		textValue.text = ToolUtils.greenhouse.GetLevel() + "hrs";
		textValue.fontSize = fontSize;
		textValue = GameObject.Find("RemainingWateringCan").GetComponent<Text>();
		textValue.text =ToolUtils.water.GetLevel() + "mm";
		textValue.fontSize = fontSize;
		textValue = GameObject.Find("RemainingLightBulb").GetComponent<Text>();
		textValue.text = ToolUtils.lightbulb.GetLevel() + "hrs";
		textValue.fontSize = fontSize;
		textValue = GameObject.Find("RemainingFertilizer").GetComponent<Text>();
		textValue.text = ToolUtils.fertilizer.GetLevel() + "g";
		textValue.fontSize = fontSize;
		textValue = GameObject.Find("RemainingTarp").GetComponent<Text>();
		textValue.text = ToolUtils.tarp.GetLevel() + "hrs";
		textValue.fontSize = fontSize;

		MyUIUtils.HideImage("DataHighlight");
		MyUIUtils.HideImage("ShareHighlight");
	}
	
	public void CloseAnyOpenTools()
	{
		// Only the tool named by currentTool is closed; a mode still open while currentTool names
		// another tool or NoTool is left untouched.
		switch (TreeCreate.currentTool)
		{
			case TreeCreate.Tools.FertilizerTool:
				FertilizerMode fertilizerModeScript = MyGameObjectManagement.GetFertilizerButton().GetComponent<FertilizerMode>();
				if (fertilizerModeScript != null)
				{
					fertilizerModeScript.CloseFertilizerAndSetFalse();
				}
				break;
			case TreeCreate.Tools.GreenhouseTool:
				GreenhouseMode greenhouseModeScript = MyGameObjectManagement.GetGreenhouseButton().GetComponent<GreenhouseMode>();
				if (greenhouseModeScript != null)
				{
					greenhouseModeScript.CloseGreenhouseAndSetFalse();
				}
				break;
			case TreeCreate.Tools.LightBulbTool:
				LightBulbMode lightBulbModeScript = MyGameObjectManagement.GetLightBulbButton().GetComponent<LightBulbMode>();
				if (lightBulbModeScript != null)
				{
					lightBulbModeScript.CloseLightBulbAndSetFalse();
				}
				break;
			case TreeCreate.Tools.MicroscopeTool:
				MicroscopeMode microscopeModeScript = MyGameObjectManagement.GetMicroscopeButton().GetComponent<MicroscopeMode>();
				if (microscopeModeScript != null)
				{
					microscopeModeScript.CloseMicroscopeAndSetFalse();
				}
				break;
			case TreeCreate.Tools.PruneTool:
				PruneMode pruneModeScript = MyGameObjectManagement.GetPruneButton().GetComponent<PruneMode>();
				if (pruneModeScript != null)
				{
					pruneModeScript.ClosePruneAndSetFalse();
				}
				break;
			case TreeCreate.Tools.TarpTool:
				TarpMode tarpModeScript = MyGameObjectManagement.GetTarpButton().GetComponent<TarpMode>();
				if (tarpModeScript != null)
				{
					tarpModeScript.CloseTarpAndSetFalse();
				}
				break;
			case TreeCreate.Tools.TimescaleTool:
				TimeScaleMode timescaleModeScript = MyGameObjectManagement.GetTimescaleButton().GetComponent<TimeScaleMode>();
				if (timescaleModeScript != null)
				{
					timescaleModeScript.CloseTimeScaleAndSetFalse();
				}
				break;
			case TreeCreate.Tools.WateringCanTool:
				WateringCanMode wateringCanModeScript = MyGameObjectManagement.GetWateringCanButton().GetComponent<WateringCanMode>();
				if (wateringCanModeScript != null)
				{
					wateringCanModeScript.CloseWateringCanAndSetFalse();
				}
				break;
			default:
				break;
		}
	    // Cleared after the switch in every case, including default, since
	    // CloseTimeScaleAndSetFalse and CloseWateringCanAndSetFalse leave currentTool unchanged.
	    TreeCreate.currentTool = TreeCreate.Tools.NoTool;
	}
}
