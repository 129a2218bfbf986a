/*
 * Deactivates the survey canvas on Start and, while it is active, exits the app through the "Tree"
 * object's TreeCreate when Escape is released.
 */
using UnityEngine;

public class HideCanvasSurvey : MonoBehaviour {

	void Start(){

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
