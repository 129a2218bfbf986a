/*
 * Builds the on-screen journal from the saved journal file. OnButtonPress marks the journal open,
 * closes the other windows and the menu, shows the journal canvas and fills it. OnButtonClose
 * destroys the filled rows, hides the canvas and reactivates the DST panel mask. PopulateJournal
 * turns each saved entry into a JournalEntry prefab, maps its icon numbers to sprite paths through
 * the table built in Start, and sizes its texts. Start has to run before the journal is opened,
 * because the table, the text size and the cached panels are all set there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Entry is marked Serializable so that a List&lt;Entry&gt; such as entryList can be edited in the
/// Inspector; PopulateJournal reads JournalStringEntry records instead.
/// </summary>
[System.Serializable]
public class Entry
{
	public Sprite icon;
	public string description;
	public string dateAndTime;
	public string health;
	public Sprite seedIcon;
	public string seed;
}

public class OpenJournal : MonoBehaviour {
	/// <summary>
	/// Static, so every OpenJournal instance reports the same state through IsJournalOpen.
	/// </summary>
	private static bool journalOpen = false;
	private GameObject journalEntry;
	public Transform journal;
	public List<Entry> entryList;
	private Animator menuContentPanel;
	private GameObject menuPanelMask;
	private GameObject DSTMask;
	private string[] journalIcons;
	private int mediumTextSize;


	void Start () {
		menuContentPanel = MyGameObjectManagement.GetMenuAnimator ();
		menuPanelMask = MyGameObjectManagement.GetMenuPanelMask ();

		// set up array to save icon names
		journalIcons = new string[JournalFile.numberOfIcons];
		journalIcons[JournalFile.plantSeedIcon] = "images/plantseed";
		journalIcons[JournalFile.seedIcon] = "images/seeds";
		journalIcons[JournalFile.weatherIcon] = "images/weatherIcon";
		journalIcons[JournalFile.aqiIcon] = "images/airquality";
		journalIcons[JournalFile.reuseInternetIcon] = "images/internet";
		journalIcons[JournalFile.fbPostIcon] = "images/facebookIcon";
		journalIcons[JournalFile.greenhouseToolIcon] = "images/greenhouseOn";
		journalIcons[JournalFile.wateringCanToolIcon] = "images/wateringCanPouring";
		journalIcons[JournalFile.tarpToolIcon] = "images/tarp";
		journalIcons[JournalFile.fertilizerToolIcon] = "images/fertilizerOn";
		journalIcons[JournalFile.lightBulbToolIcon] = "images/lightBulbOn";
		journalIcons[JournalFile.pruneToolIcon] = "images/Shears";
		journalIcons[JournalFile.microscopeToolIcon] = "images/microscope";
		journalIcons[JournalFile.timescaleToolIcon] = "images/TimeController";
		journalIcons[JournalFile.screenshotIcon] = "images/screenshot";
		journalIcons[JournalFile.purchaseIcon] = "images/dollar";
		journalIcons[JournalFile.surveyIcon] = "images/surveyIcon";
		journalIcons[JournalFile.noIcon] = "images/No";

		mediumTextSize = MyUIUtils.CalculateTextSize(MyUIUtils.mediumText);

		DSTMask = MyGameObjectManagement.GetDSTPanelMask();
	}




	public bool IsJournalOpen(){
		return journalOpen;
	}


	public void OnButtonPress()
	{
		journalOpen = true;
		MyWindowManagement.journalOpen = true;
		MyWindowManagement.CloseAllOpenWindows (MyWindowManagement.myWindow.journal);
		menuContentPanel.SetBool ("isHiddenMenu", true);
		menuPanelMask.SetActive (false);
		MyGameObjectManagement.GetJournalCanvas ().SetActive (true);
		MyWindowManagement.CloseAllOpenWindows (MyWindowManagement.myWindow.journal);
		PopulateJournal ();
	}

	public void OnButtonClose()
	{
		journalOpen = false;
		MyWindowManagement.journalOpen = false;
		// Destroy takes effect at the end of the frame, so this loop can run over the children
		// while they are being removed. Clearing them keeps the next open from showing each entry
		// twice.
		foreach (Transform child in journal.transform) {
			Destroy (child.gameObject);
		}
		MyGameObjectManagement.GetJournalCanvas ().SetActive (false);

		DSTMask.SetActive (true);
	}


	private void PopulateJournal () {
		List<JournalStringEntry> jl = JournalFile.GetFileData(GlobalControl.Instance.currentJournal);

		// Walks the file from last to first. SetParent appends each row as the last child, so the
		// file's last entry becomes the first child.
		for (int i = jl.Count - 1; i >= 0; i--) {
			JournalStringEntry entry = jl [i];
			GameObject je = Instantiate (Resources.Load ("JournalEntry")) as GameObject;
			JournalEntry journalEntry = je.GetComponent<JournalEntry> ();

			Debug.Log ("Entry "+entry);
			Debug.Log ("icon "+entry.icon+" "+entry.description+" "+entry.dateAndTime+" "+entry.health+" "+entry.seedIcon+" "+entry.seed);

			// The stored icon value goes through Convert.ToInt32 and indexes journalIcons, so a
			// value outside 0 to numberOfIcons - 1 throws.
			journalEntry.icon.sprite = Resources.Load<Sprite> (journalIcons[Convert.ToInt32(entry.icon)]);

			journalEntry.description.text = entry.description;
			journalEntry.description.fontSize = mediumTextSize;

			journalEntry.dateAndTime.text = entry.dateAndTime;
			journalEntry.dateAndTime.fontSize = mediumTextSize;

			journalEntry.health.text = entry.health;
			journalEntry.health.fontSize = mediumTextSize;

			journalEntry.seedIcon.sprite = Resources.Load<Sprite>(journalIcons[Convert.ToInt32(entry.seedIcon)]);

			journalEntry.seed.text = entry.seed;
			journalEntry.seed.fontSize = mediumTextSize;

			//set width
			RectTransform rt = je.GetComponent<RectTransform> ();
			// The width is set to the screen width in pixels, while the height stays at the
			// prefab's height.
			je.GetComponent<RectTransform> ().sizeDelta = new Vector2 (Screen.width, rt.sizeDelta.y);
			je.transform.SetParent (journal);
		}
	}
}
