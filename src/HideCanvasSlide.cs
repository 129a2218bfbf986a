using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sizes and hides the slide image, text and close button, then deactivates the canvas.
/// </summary>
public class HideCanvasSlide : MonoBehaviour {

	void Start(){
		int textSize = MyUIUtils.CalculateTextSize(MyUIUtils.mediumText);

		//Set all Slide panel text & buttons to correct size & hide
		MyUIUtils.HideImage("SlideImage");
		Text slideData = MyUIUtils.HideText("SlideData");
		slideData.fontSize = textSize;

		MyUIUtils.HideButton("SlideClose");


		//Hide all canvas
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Escape exits the app while this canvas is active.
	/// </summary>
	void Update(){
		if (Input.GetKeyUp(KeyCode.Escape)) {

			GameObject go = GameObject.Find ("Tree");
			TreeCreate treeCreator = go.GetComponent<TreeCreate> ();
			treeCreator.ExitTheApp ();

		}
	}

}
