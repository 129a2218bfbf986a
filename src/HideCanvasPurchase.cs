/*
 * On Start, gives every label of the Purchases screen the same font size, hides its buttons and
 * some of its texts through MyUIUtils, and then deactivates the object this component sits on.
 * Every lookup goes through GameObject.Find, which only finds active objects, so the lookups have
 * to run before the SetActive(false) at the end. A missing or inactive name makes Find return
 * null, and the following GetComponent or fontSize line then throws. Update, which Unity only
 * calls while the object is active, exits the app through the TreeCreate component on the "Tree"
 * object when Escape is released.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideCanvasPurchase : MonoBehaviour {

	void Start(){
		// largeText is passed here, while Settings, Slide and the journal use mediumText, so
		// Purchases text gets a different size from the other panels.
		int textSize = MyUIUtils.CalculateTextSize (MyUIUtils.largeText);

		//Set all Purchases screen text & buttons to correct size & hide
		Text availSeeds = GameObject.Find("AvailableSeeds").GetComponent<Text>();
		availSeeds.fontSize = textSize;

		Text remainSeeds = GameObject.Find("RemainingSeeds").GetComponent<Text>();
		remainSeeds.fontSize = textSize;

		Text totalSpend = GameObject.Find("TotalSpend").GetComponent<Text>();
		totalSpend.fontSize = textSize;

		Text purchMessage = GameObject.Find("PurchaseMessage").GetComponent<Text>();
		purchMessage.fontSize = textSize;

		Text waterQty = GameObject.Find("WaterQuantity").GetComponent<Text>();
		waterQty.fontSize = textSize;

		Text waterCost = GameObject.Find("WaterCost").GetComponent<Text>();
		waterCost.fontSize = textSize;

		Text waterSpend = GameObject.Find("WaterSpend").GetComponent<Text>();
		waterSpend.fontSize = textSize;

		Text lightQty = GameObject.Find("LightQuantity").GetComponent<Text>();
		lightQty.fontSize = textSize;

		Text lightCost = GameObject.Find("LightCost").GetComponent<Text>();
		lightCost.fontSize = textSize;

		Text lightSpend = GameObject.Find("LightSpend").GetComponent<Text>();
		lightSpend.fontSize = textSize;

		Text fertQty = GameObject.Find("FertilizerQuantity").GetComponent<Text>();
		fertQty.fontSize = textSize;

		Text fertCost = GameObject.Find("FertilizerCost").GetComponent<Text>();
		fertCost.fontSize = textSize;

		Text fertSpend = GameObject.Find("FertilizerSpend").GetComponent<Text>();
		fertSpend.fontSize = textSize;

		// Quantity, cost and spend labels come in threes for each item, so a new purchasable item
		// needs its three names added here to get the same size.
		Text tarpQty = GameObject.Find("TarpQuantity").GetComponent<Text>();
		tarpQty.fontSize = textSize;
		Text tarpCost = GameObject.Find("TarpCost").GetComponent<Text>();
		tarpCost.fontSize = textSize;
		Text tarpSpend = GameObject.Find("TarpSpend").GetComponent<Text>();
		tarpSpend.fontSize = textSize;

		Text greenhouseQty = GameObject.Find("GreenhouseQuantity").GetComponent<Text>();
		greenhouseQty.fontSize = textSize;
		Text greenhouseCost = GameObject.Find("GreenhouseCost").GetComponent<Text>();
		greenhouseCost.fontSize = textSize;
		Text greenhouseSpend = GameObject.Find("GreenhouseSpend").GetComponent<Text>();
		greenhouseSpend.fontSize = textSize;

		// Only the AvailableSeeds and PurchaseMessage texts are hidden; RemainingSeeds, TotalSpend
		// and the per-item quantity, cost and spend labels are resized above but not passed to a
		// hide call.
		MyUIUtils.HideButton ("ClosePurchase");
		MyUIUtils.HideButton ("BuyPurchase");
		MyUIUtils.HideText ("AvailableSeeds");
		MyUIUtils.HideText ("PurchaseMessage");
		MyUIUtils.HideButton("BuyWater");
		MyUIUtils.HideButton("BuyLight");
		MyUIUtils.HideButton("BuyFertilizer");
		MyUIUtils.HideButton("BuyTarp");
		MyUIUtils.HideButton("BuyGreenhouse");

		//Hide all canvas
		this.gameObject.SetActive(false);
	}


	void Update(){

		// GetKeyUp is true only in the frame the key is released, so holding Escape triggers the
		// exit once.
		if (Input.GetKeyUp(KeyCode.Escape)) {

			GameObject go = GameObject.Find ("Tree");
			TreeCreate treeCreator = go.GetComponent<TreeCreate> ();
			treeCreator.ExitTheApp ();


		}
	}
}
