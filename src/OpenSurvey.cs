/*
 * Runs the in-game survey and the one-time score submission, both sent by email through
 * MailSender. OnButtonPress opens the survey canvas and fills it with question rows, or, once the
 * survey is done, with a single score row. OnButtonSave reads the answers or score from those
 * rows, posts them, updates the shared GlobalControl flags and always ends by calling
 * OnButtonClose, which destroys the rows. Every status message box records its start time in
 * startTime, and Update hides the box once four seconds have passed.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using System.Linq;
using UnityEngine.UI;
using System;

public class OpenSurvey : MonoBehaviour {

	/// <summary>
	/// SMTP settings passed unchanged to each MailSender built for a survey or score post; being
	/// public, Unity serializes them so they can be set in the Inspector.
	/// </summary>
	public string smtpServer;
	public string fromName;
	public string mailto;
	public string username;
	public string password;
	public int port;

	private GameObject surveyEntry;
	public Transform survey;
	public List<SEntry> entryList;

	/// <summary>
	/// Static, so every instance shares it; it is kept in step with MyWindowManagement.surveyOpen,
	/// set by OnButtonPress and cleared by OnButtonClose.
	/// </summary>
	private static bool surveyOpen = false;

	private Animator menuContentPanel;
	private GameObject menuPanelMask;
	private GameObject DSTMask;
	private int mediumTextSize;
	/// <summary>
	/// Filled by PopulateScore when the score view opens and read by OnButtonSave, so a score can
	/// only be sent after that view has been shown.
	/// </summary>
	private int totalSeeds;
	/// <summary>
	/// Time.time at which the current message box appeared; zero means no box is waiting for Update
	/// to hide it.
	/// </summary>
	private float startTime;

	void Start () {
		startTime = 0.0f;
		menuContentPanel = MyGameObjectManagement.GetMenuAnimator();
		menuPanelMask = MyGameObjectManagement.GetMenuPanelMask();
		mediumTextSize = MyUIUtils.CalculateTextSize(MyUIUtils.mediumText);
		DSTMask = MyGameObjectManagement.GetDSTPanelMask();
	}

	public bool IsSurveyOpen()
	{
		return surveyOpen;
	}

	//If an email address is set then show the survey form, or the score once the survey is complete
	//If not then show message
	public void OnButtonPress()
	{
		// Once the score has been sent the button does nothing at all.
		if (GlobalControl.Instance.scoreSent)
			return;

		//Check if email address entered
		string email = MyEmailUtils.GetEmailAddress();

		// The menu is hidden before the email check, so it closes even when the error path below
		// is taken.
		menuContentPanel.SetBool("isHiddenMenu", true);
		menuPanelMask.SetActive(false);

		if (String.IsNullOrEmpty(email))
		{
			// The survey stays closed here; only the error box opens, and Update removes it after
			// four seconds.
			startTime = MyUIUtils.ShowMessageBox("ERROR: Your email address is invalid\nPlease login to Facebook or set your email address in Settings ","images/No");
			return;
		}
		
		// Clearing the timer stops Update from hiding a message box shown earlier, so that box is
		// hidden now.
		if (startTime > 0.0f)
		{
			MyUIUtils.HideMessageBox();
		}
		startTime = 0.0f;

		surveyOpen = true;
		MyWindowManagement.surveyOpen = true;

		MyWindowManagement.CloseAllOpenWindows(MyWindowManagement.myWindow.survey);
		MyGameObjectManagement.GetSurveyCanvas().SetActive(true);

		MyWindowManagement.CloseAllOpenWindows(MyWindowManagement.myWindow.survey);

		// A completed survey switches this view to the score; a sent score never reaches here
		// because of the early return above.
		if (!GlobalControl.Instance.surveyComplete)
		{
			PopulateSurvey();
		}
		else if (!GlobalControl.Instance.scoreSent)
		{
			PopulateScore();
		}
	}

	//If got answers then send them by email and close window
	//Otherwise send the score if not yet sent
	public void OnButtonSave()
	{
		string email = MyEmailUtils.GetEmailAddress();

		if (!GlobalControl.Instance.surveyComplete)
		{
			// An empty result means a question was unanswered or there were no rows; nothing is
			// posted, yet OnButtonClose below still runs and destroys the rows, so the survey
			// reopens blank.
			string message = GetSurveyResults();

			if (!string.IsNullOrEmpty(message))
			{
				// A queued retry counts as completion as well as a confirmed send.
				GlobalControl.Instance.surveyComplete = PostSurveyResults(message, email);

				if (GlobalControl.Instance.surveyComplete)
				{
					// Retitles the canvas so its next opening reads as the score view; Find only
					// locates active objects, and the survey canvas is still active here.
					GameObject go = GameObject.Find("SurveyTitle");
					Text text = go.GetComponent<Text>();
					text.text = "Score";

					// The reward is added before the journal entry is built, so the seed count
					// read below already includes it.
					SeedUtils.IncrementSeedCount(SeedUtils.incrementForCompletingSurvey);

					//Create journal entry
					JournalStringEntry jse = new JournalStringEntry();
					// Year-month-day-hour:minute:second on a 24-hour clock; the escaped colons
					// stay literal rather than becoming the culture's time separator.
					jse.dateAndTime = 	DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
					jse.description = 	"Completed Survey";
					// The survey does not change health, hence the fixed +0%.
					jse.health = 		"Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+0%)";
					jse.seed = 			SeedUtils.GetSeedCount() + "(+" + SeedUtils.incrementForCompletingSurvey + ")";
					jse.icon = 			JournalFile.surveyIcon.ToString();
					jse.seedIcon = 		JournalFile.seedIcon.ToString();
					JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, jse);
				}
			}
		}
		else if (!GlobalControl.Instance.scoreSent)
		{
			GlobalControl.Instance.scoreSent = PostScoreResults(totalSeeds.ToString(), email);
		}


		OnButtonClose();
	}

	//Close window
	public void OnButtonClose()
	{
		//destroy survey
		surveyOpen = false;
		MyWindowManagement.surveyOpen = false;

		// Removes the question or score rows so the next opening builds them again from scratch.
		foreach (Transform child in survey.transform) {
			Destroy(child.gameObject);
		}
		MyGameObjectManagement.GetSurveyCanvas().SetActive(false);
		
		// Turns the DST panel mask back on once the survey canvas is hidden.
		DSTMask.SetActive(true);
	}

	//Populate UI with survey questions
	private void PopulateSurvey()
	{
		List<SurveyStringEntry> questions = SurveyFile.GetFileData();
		// With no question data the canvas opens empty, and saving then posts nothing.
		if (questions == null)
			return;
		
		foreach (SurveyStringEntry sse in questions)
		{
			
			GameObject go;
			go = GameObject.Instantiate(Resources.Load("SurveyEntry")) as GameObject;
			
			SurveyEntry se = go.GetComponent<SurveyEntry>();
			
			se.question.text = sse.question;
			se.question.fontSize = mediumTextSize;
			se.minimum.text = sse.minimum;
			se.minimum.fontSize = mediumTextSize;
			se.maximum.text = sse.maximum;
			se.maximum.fontSize = mediumTextSize;
			
			RectTransform rt = go.GetComponent<RectTransform>();
			
			// Stretches each row to the full screen width while keeping the prefab's height.
			go.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, rt.sizeDelta.y);
			
			// Parenting under survey is what lets GetSurveyResults find the row and OnButtonClose
			// destroy it.
			go.transform.SetParent(survey);
		}
	}

	//Get message that contains answers for survey
	//If a question is unanswered then show message and return empty string
	private string GetSurveyResults()
	{
		// Built as the zero-based index of the first ticked toggle in each row, joined by
		// semicolons; three rows ticked at positions 3, 1 and 5 give "2;0;4".
		string message = string.Empty;
		
		SurveyEntry[] entries;
		entries = survey.GetComponentsInChildren<SurveyEntry>();

		bool gotAnswer = false;
		int count = 0;

		//For every question
		foreach (SurveyEntry se in entries)
		{
			// Puts a separator before every row except the first.
			if (count > 0) 
			{
				message += ";";
			}

			Toggle[] ts;
			ts = se.GetComponentsInChildren<Toggle>();
			int answerIndex = 0;

			bool gotInnerAnswer = false;

			//For every answer
			foreach(Toggle t in ts)
			{
				if (t.isOn)
				{
					gotAnswer = true;
					gotInnerAnswer = true;
					message += "" + answerIndex;
					// Only the first ticked toggle of a row is recorded.
					break;
				}

				answerIndex++;
			}

			if (gotInnerAnswer == false)
			{
				// One unanswered row discards the whole result; the timestamp lets Update hide the
				// error box.
				startTime = MyUIUtils.ShowMessageBox("ERROR:\nAnswer all questions in survey.","images/No");
				return string.Empty;
			}

			count++;
		}

		return message;
	}

	//Send survey by email
	//If email gets sent or queued then show message email sent
	//If not then show message email unsent
	private bool PostSurveyResults(string message, string from)
	{
		int success;
		// The constructor does the sending and reports its outcome through success.
		MailSender sendingMail = new MailSender(smtpServer, 
		                                        port, 
		                                        from, 
		                                        fromName, 
		                                        password, 
		                                        username, 
		                                        mailto, 
		                                        "Survey", 
		                                        message,
		                                        out success);

		// Both a confirmed send and a queued retry return true; any other status returns false.
		if(success == MailSender.mailSent)
		{
			startTime = MyUIUtils.ShowMessageBox("Survey Sent", "images/tick");
			return true;
		}
		else if (success == MailSender.mailRetry)
		{
			startTime = MyUIUtils.ShowMessageBox("Attempting to Send Survey", "images/tick");
			return true;
		}

		startTime = MyUIUtils.ShowMessageBox("Survey NOT Sent", "images/No");
		return false;
	}

	//Populate UI with score
	private void PopulateScore()
	{
		// The score is the player's own seed count plus GlobalControl.otherSeeds.
		totalSeeds = SeedUtils.GetSeedCount() + GlobalControl.Instance.otherSeeds;

		GameObject go;
		go = GameObject.Instantiate(Resources.Load("ScoreEntry")) as GameObject;
		
		ScoreEntry se = go.GetComponent<ScoreEntry>();

		se.score.text = "Your current score is " + totalSeeds +
								"\n\nYou can only submit your score once." +
								"\n\nPress tick for yes, cross for no.";

		se.score.fontSize = mediumTextSize;
		
		RectTransform rt = go.GetComponent<RectTransform>();
		
		go.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, rt.sizeDelta.y);
		
		go.transform.SetParent(survey);
	}

	private bool PostScoreResults(string message, string from)
	{
		int success;
		// Same flow as PostSurveyResults but with subject "Score"; the message is just the seed
		// total as text.
		MailSender sendingMail = new MailSender(smtpServer, 
		                                        port, 
		                                        from, 
		                                        fromName, 
		                                        password, 
		                                        username, 
		                                        mailto, 
		                                        "Score", 
		                                        message,
		                                        out success);
		
		if(success == MailSender.mailSent)
		{
			startTime = MyUIUtils.ShowMessageBox("Score Sent", "images/tick");
			return true;
		}
		else if (success == MailSender.mailRetry)
		{
			startTime = MyUIUtils.ShowMessageBox("Attempting to Send Score", "images/tick");
			return true;
		}
		
		startTime = MyUIUtils.ShowMessageBox("Score NOT Sent", "images/No");
		return false;
	}



	private void Update()
	{
		// Hides the box once more than four seconds have passed since it appeared; a zero
		// startTime skips the check entirely.
		if ((startTime > 0.0f) && (Time.time - startTime > 4.0f))
		{
			MyUIUtils.HideMessageBox();
			startTime = 0.0f;
		}
	}
}
