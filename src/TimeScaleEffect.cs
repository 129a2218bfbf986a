/*
 * Each click on this object raises a shared speed multiplier, starting its animation at 1 and
 * resetting at 5, and passes it to TreeCreate.startToGrowTree. While the multiplier is above zero,
 * Update spins the object, shows day and speed, and sets timeCount so TimeScaleMode journals the
 * use on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeScaleEffect : MonoBehaviour {

	static int growMultiplier = 0;

    Text currentToolData;
	
	public static int timeCount = 0;
	
	// Use this for initialization
	void Start () {
		GameObject timescaleEffect = MyGameObjectManagement.GetTimescale();
		timescaleEffect.SetActive(false);
        currentToolData = GameObject.Find("CurrentToolData").GetComponent<Text>();
	}

	void OnMouseDown()
	{
		growMultiplier++;
		if (growMultiplier == 1)
		{
			GetComponent<Animation>().Play();
		}
		else if (growMultiplier == 5) {
			// StopTimeScale zeroes the multiplier, so the call below passes 0 on the fifth click
			// and the sixth click starts again at 1.
			StopTimeScale ();
		}
		TreeCreate.startToGrowTree(growMultiplier);
	}
	
	// Update is called once per frame
	void Update () {
		if (growMultiplier > 0)
		{
			transform.Rotate(Vector3.forward * Time.deltaTime * growMultiplier * 150);
			currentToolData.text = "Day : " + TreeCreate.currentDay/12 + "    Timescale x" +  growMultiplier;
			timeCount = 1;
		}
	}
	
	public void StopTimeScale()
	{
		Animation ItemAnimation = GetComponent<Animation>();
		ItemAnimation.Stop();
        ItemAnimation.Rewind();
		growMultiplier = 0;
		TreeCreate.startToGrowTree(growMultiplier);
	}
}
