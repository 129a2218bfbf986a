/*
 * Holds the button, icons and text that show one journal entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class JournalEntry : MonoBehaviour
{
	public Button button;
	public Image icon;
	public Text description;
	public Text dateAndTime;
	public Text health;
	public Image seedIcon;
	public Text seed;
}
