/*
 * Posts to Facebook from the screenshot gallery and closes it. onButtonPress asks FBUtils to log
 * in if needed and publish when the player is already logged in, then closes the gallery through
 * ShowScreenshots; otherwise it shows the ScreenshotData text. OnCloseButtonPress hides the
 * gallery buttons, clears the share input, deactivates the gallery and resets the static posting
 * flag.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class ShareScreenshot : MonoBehaviour {

	private int frame;
	private int frameMax = 10;
	public static bool posting = false;
	
	private bool retryFlag;
	private string originalFilename;
	
	private InputField input;
	
	private GameObject DSTMask;

	void Start () {

		input = MyGameObjectManagement.GetShareInputfield();
		DSTMask = MyGameObjectManagement.GetDSTPanelMask();
	}

	//If user is logged in then post and close the gallery
	//If not then display message to log in
	public void onButtonPress () 
	{
		GameObject FBHolder = GameObject.Find("FBHolder");
		FBUtils fbh = FBHolder.GetComponent<FBUtils>();
		
		if (fbh.isLoggedInToFB == true)
		{
			onPostPress();
			// The gallery is closed right after publishing has been requested.
			GameObject.Find("ScreenshotPlaceholder").GetComponent<ShowScreenshots>().OnCloseButtonPress();
		}
		else
		{
			MyUIUtils.ShowText("ScreenshotData", Color.white);
		}
	}

	//Hides the gallery buttons and closes the gallery
	public void OnCloseButtonPress()
	{
		DSTMask.SetActive(true);
		
		MyWindowManagement.albumOpen = false;
		MyUIUtils.HideButton("CloseScreenshotGallery");
		MyUIUtils.HideButton("DeleteScreenshot");
		MyUIUtils.HideButton("ShareScreenshotGallery");
		MyUIUtils.HideText("ScreenshotData");

		input.text = string.Empty;
		
		GameObject screenshotGallery = MyGameObjectManagement.GetScreenshotGallery();
		if (screenshotGallery != null)
		{
			screenshotGallery.SetActive (false);
		}
		
		posting = false;
	}

	public void onPostPress()
	{
		GameObject FBHolder = GameObject.Find("FBHolder");
		FBUtils fbh = FBHolder.GetComponent<FBUtils>();
		fbh.EnsureLoggedInAndPublish();
	}
	
	private void ShowMessage(string message, float delay)
	{
	}

	private bool IsFileLocked(string filename)
	{	
		try
		{
			FileInfo file = new FileInfo(filename);
			// Opening for read-write with no sharing fails while another handle holds the file;
			// any exception, including a missing file, is reported as locked.
			using(FileStream fileStream = file.Open(FileMode.Open,FileAccess.ReadWrite,FileShare.None))
			{
			}
		}
		catch(Exception)
		{
			return true;
		}
		
		return false;
	}
}
