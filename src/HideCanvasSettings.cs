/*
 * On Start, sets the Settings canvas labels to the medium text size, hides its toggles, slider,
 * texts and close button, and then deactivates this object. Update exits the app through the
 * "Tree" object's TreeCreate when Escape is released.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideCanvasSettings : MonoBehaviour {

	void Start(){

		//Use the standard text size
		int textSize = MyUIUtils.CalculateTextSize(MyUIUtils.mediumText);

		//Set all text and button sizes on the Settings canvas
		Toggle hideIconsToggle = MyUIUtils.HideToggle("IconsOffForScreenshot");
		// HideToggle hands back the Toggle, and its label is the first Text that
		// GetComponentInChildren finds under it.
		hideIconsToggle.GetComponentInChildren<Text>().fontSize = textSize;

		Toggle videoToggle = MyUIUtils.HideToggle("VideoOnOff");
		videoToggle.GetComponentInChildren<Text>().fontSize = textSize;

		// The slider gets no size change; only its three labels below do.
		MyUIUtils.HideSlider("BarTransparency");
		Text barTrans = MyUIUtils.HideText("BarTransparencyText");
		barTrans.fontSize = textSize;
		Text barTrans0 = MyUIUtils.HideText("BarTransparencyText0");
		barTrans0.fontSize = textSize;

		Text barTrans1 = MyUIUtils.HideText("BarTransparencyText1");
		barTrans1.fontSize = textSize;

		MyUIUtils.HideButton("CloseSettings");

		//Hide all canvas
		this.gameObject.SetActive(false);
	}

	void Update(){
		if (Input.GetKeyUp(KeyCode.Escape)) {

			GameObject go = GameObject.Find ("Tree");
			TreeCreate treeCreator = go.GetComponent<TreeCreate> ();
			treeCreator.ExitTheApp ();


		}
	}

}
