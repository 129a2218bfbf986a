/*
 * On Start, hides the screenshot gallery's image, buttons and data text by name through MyUIUtils,
 * then deactivates this object. Update exits the app through the "Tree" object's TreeCreate when
 * Escape is released.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideCanvasScreenshots : MonoBehaviour {

	void Start(){
		//Hide the screenshot panel and all it's children
		MyUIUtils.HideRawImage("ScreenshotGalleryImage");
		MyUIUtils.HideButton("CloseScreenshotGallery");
		MyUIUtils.HideButton("DeleteScreenshot");
		MyUIUtils.HideButton("ShareScreenshotGallery");
		MyUIUtils.HideButton("ScreenshotImageLeft");
		MyUIUtils.HideButton("ScreenshotImageRight");
		Text comments = MyGameObjectManagement.GetFbCommentsText();

		Text likes = MyGameObjectManagement.GetFbLikesText();

		MyUIUtils.HideText("ScreenshotData");

		//Hide all canvas
		this.gameObject.SetActive(false);
	}

	void Update(){

		if (Input.GetKeyUp(KeyCode.Escape)) {

			// "Tree" is looked up on every release rather than cached, so it has to exist and be
			// active when Escape is pressed.
			GameObject go = GameObject.Find ("Tree");
			TreeCreate treeCreator = go.GetComponent<TreeCreate> ();
			treeCreator.ExitTheApp ();


		}
	}
}
