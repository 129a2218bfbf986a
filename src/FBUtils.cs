/*
 * Connects the app to Facebook and shares screenshots. Login fills the username text and profile
 * picture found in the scene. Posting reads the displayed screenshot file, rescales it and uploads
 * it as PNG in a form post to the upload server; after that it shares the uploaded image's URL in
 * a feed post. The share result is written to the journal, and the post id is stored through
 * ShowScreenshots. The static GetLikesAndComments fetches like and comment totals for a post id.
 * Message boxes shown along the way are hidden by Update three seconds after startTime.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Facebook.Unity;

public class FBUtils : MonoBehaviour
{
    // FB
    public GameObject DialogUsername;
    public GameObject DialogProfilePic;

    private string originalFilename;
    private string postFilename;
    private byte[] bytesToPost;
    /// <summary>
    /// Static so the static Graph callbacks can report counts against it; it holds the id from the
    /// latest GetLikesAndComments call or successful share.
    /// </summary>
    private static string lastPostId;

    /// <summary>
    /// Holds the value returned by MyUIUtils.ShowMessageBox, which Update compares with Time.time;
    /// 0 means no box is waiting to be hidden.
    /// </summary>
    private float startTime;

    private int frame = 0;
    private bool retryFlag = false;
    public bool isLoggedInToFB;

    private string serverURL = "http://uploads.example/upload/";
    private int frameMax = 10;
    private string lastResponse = string.Empty;
    private string ApiQuery = string.Empty;

    private static string debugPath;
    private static string debugFilename;


    /// <summary>
    /// Finds the dialog objects by name before anything can write to them. The SDK is initialised
    /// once with SetInit as its callback; if it is already initialised, the dialogs are refreshed
    /// straight away.
    /// </summary>
    void Awake()
    {
        startTime = 0f;

        DialogUsername = GameObject.Find("FBUsername");
        DialogProfilePic = GameObject.Find("FBProfilePic");

        if (!FB.IsInitialized)
            FB.Init(this.SetInit, this.OnHideUnity);
        else
            DealWithFBMenus(FB.IsLoggedIn);

        postFilename = Application.persistentDataPath + "/Debug/postScreenshot.png";
        isLoggedInToFB = FB.IsLoggedIn;
    }
    
    private void SetInit()
    {
        DealWithFBMenus(FB.IsLoggedIn);
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Login finishes later in AuthCallback, so the flag read right after FBlogin may still be
    /// false; AuthCallback sets it again.
    /// </summary>
    public void LoginButtonPressed()
    {
        Debug.Log("FBUtils : LoginButtonPressed()");
        if (FB.IsLoggedIn)
        {
            return;
        }

        FBlogin();
        isLoggedInToFB = FB.IsLoggedIn;
    }

    public void LogoutButtonPressed()
    {
        if (FB.IsLoggedIn)
        {
            FBlogout();
        }
        isLoggedInToFB = FB.IsLoggedIn;
    }

    public void EnsureLoggedInAndPublish()
    {
        FBLoginToPublish();
        isLoggedInToFB = FB.IsLoggedIn;
    }

    /// <summary>
    /// Resets the dialog to a fixed text and to the default sprite loaded from Resources at
    /// images/profile.
    /// </summary>
    public void FBlogout()
    {
        FB.LogOut();

        Text username = DialogUsername.GetComponent<Text>();
        username.text = "Loggedout";

        Image UserImage = DialogProfilePic.GetComponent<Image>();
        UserImage.sprite = Resources.Load<Sprite>("images/profile");
        isLoggedInToFB = FB.IsLoggedIn;
    }

    public void FBlogin()
    {
        List<string> permissions = new List<string>();           
        permissions.Add("public_profile");
        
        // Only the public_profile read permission is requested; AuthCallback then refreshes the
        // dialogs.
        FB.LogInWithReadPermissions(permissions, AuthCallback);
    }

    void AuthCallback(ILoginResult result) 
    {
        if (FB.IsLoggedIn) 
        {
            string permissionList = string.Empty;
            AccessToken token = AccessToken.CurrentAccessToken;
            foreach (string perm in token.Permissions) 
            {
                permissionList += perm;
                permissionList += " ";
            }
        }

        DealWithFBMenus(FB.IsLoggedIn);
        isLoggedInToFB = FB.IsLoggedIn;
    }

    /// <summary>
    /// Goes straight to the screenshot post; no login step is made here.
    /// </summary>
    public void FBLoginToPublish()
    {
        PostImageToFB();
        isLoggedInToFB = FB.IsLoggedIn;
    }

    private void DealWithFBMenus(bool isLoggedIn)
    {
        if (isLoggedIn)
        {
            // The two Graph requests run independently, so the name and the picture may arrive in
            // either order.
            FB.API("/me?fields=first_name,email", HttpMethod.GET, this.DisplayUserData);
            FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, this.DisplayProfilePic);
        }
            
        isLoggedInToFB = isLoggedIn;
    }

    private void DisplayUserData(IResult result)
    {
        Text username = DialogUsername.GetComponent<Text>();
        if (result.Error == null)
        {
            // The email is also handed to MyEmailUtils for later use.
            username.text = result.ResultDictionary["first_name"].ToString() + "\n" + result.ResultDictionary["email"].ToString();
            MyEmailUtils.SetFacebookEmailAddress(result.ResultDictionary["email"].ToString());
        }
        else
        {
            Debug.Log(result.Error);
        }
    }

    private void DisplayProfilePic(IGraphResult result)
    {
        if (result.Texture != null)
        {
            Image UserImage = DialogProfilePic.GetComponent<Image>();
            // The 128 by 128 rect matches the size asked for in the picture request.
            UserImage.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
        }
    }

    /// <summary>
    /// Reads the file named by ShowScreenshots.currentlyDisplayedScreenshot. The 100 by 100 texture
    /// is only a holder, since LoadImage resizes it to the file's size. The image is then scaled to
    /// 476 by 714 and encoded back to PNG into bytesToPost.
    /// </summary>
    private void PostImageToFB()
    {
        GameObject ImageToPostGo = GameObject.Find("ScreenshotImage");
        originalFilename = ShowScreenshots.currentlyDisplayedScreenshot;

        Texture2D texture = new Texture2D(100, 100);

        bytesToPost = File.ReadAllBytes(originalFilename);
        texture.LoadImage(bytesToPost);

        TextureScale.Bilinear(texture, 476, 714);

        bytesToPost = texture.EncodeToPNG();
        UnityEngine.Object.Destroy(texture);

        string fileName = string.Empty;
        // Keeps the text after the last slash, so ".../shots/a.png" gives "a.png"; with no slash,
        // LastIndexOf returns -1 and the whole path is kept.
        int lastSlash = originalFilename.LastIndexOf('/');
        fileName = string.Copy(originalFilename.Substring(lastSlash + 1));

        StartCoroutine(PostImageToServerAndFB(fileName));
    }

    /// <summary>
    /// Posts a multipart form with a frameCount field and the PNG under the "file" field. On error,
    /// a failure box is shown. On success, it waits one second and then shares serverURL +
    /// "upload/" + filename, so "a.png" is shared from the upload folder under that name.
    /// </summary>
    IEnumerator PostImageToServerAndFB(string filename)
    {
        WWWForm form = new WWWForm();
        form.AddField("frameCount", Time.frameCount.ToString());
        form.AddBinaryData("file", bytesToPost, filename, "image/png");

        startTime = MyUIUtils.ShowMessageBox("Screenshot uploading ", "images/tick");

        WWW w = new WWW(serverURL + "imageupload.php", form);
        yield return w;

        Debug.Log("after yield w");

        if (w.error != null)
        {
            Debug.Log("FBUtils.PostImageToServerAndFB : " + w.error);
            // Hides any box still on screen before showing the new one, which restarts the
            // three-second timer in Update.
            if(startTime > 0f)
            {
                MyUIUtils.HideMessageBox();
            }
            startTime = MyUIUtils.ShowMessageBox("Screenshot uploading FAILED", "images/cross");
        }
        else if (w.uploadProgress == 1 || w.isDone)
        {
            yield return new WaitForSeconds(1f);
            string imageUrl = serverURL + "upload/" + filename;
            FB.FeedShare(string.Empty, null, "PocketPenjing", "PocketPenjing", "PocketPenjing", new Uri(imageUrl), "http://www.bonsai-app.example", this.ScreenshotCallback);
        }
        w.Dispose();
    }

    IEnumerator ShowMessage(string message, float delay)
    {
        yield return new WaitForSeconds(delay);
    }

    /// <summary>
    /// Builds one journal entry for every share result, success or failure. On success, the post id
    /// is recorded against the original screenshot through ShowScreenshots.UpdatePostId.
    /// </summary>
    void ScreenshotCallback(IShareResult result)
    {
        JournalStringEntry journalEntry = new JournalStringEntry();

        if (result.Error != null)
        {
            lastResponse = "Facebook Error Response:\n" + result.Error;
            journalEntry.description = "Unsuccessfully post to Facebook";

            if(startTime > 0)
            {
                MyUIUtils.HideMessageBox();
            }            
            startTime = MyUIUtils.ShowMessageBox("Screenshot posting to Facebook FAILED", "images/cross");
        }
        else if (!ApiQuery.Contains("/picture"))
        {
            lastResponse = "Facebook Success Response:1\n" + result.ToString();
            journalEntry.description = "Successfully posted to Facebook";
            lastPostId = result.PostId;
            ShowScreenshots.UpdatePostId(lastPostId, originalFilename);
            if(startTime > 0f)
            {
                MyUIUtils.HideMessageBox();
            }
            startTime = MyUIUtils.ShowMessageBox("Screenshot posted to Facebook", "images/tick");
        }
        else
        {
            lastResponse = "Facebook Success Response:2\n";
            journalEntry.description = "Successfully posted to Facebook";
            lastPostId = result.PostId;
            ShowScreenshots.UpdatePostId(lastPostId, originalFilename);
            if (startTime > 0f)
            {
                MyUIUtils.HideMessageBox();
            }
            startTime = MyUIUtils.ShowMessageBox("Screenshot posted to Facebook", "images/tick");
        }
           

        // Escaped colons give year-month-day-hour:minute:second. The health text reads like
        // "Health: 85% (+0%)" and the seed text like "12(+3)".
        journalEntry.dateAndTime = DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
        journalEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+0%)";
        journalEntry.seed = "" + SeedUtils.GetSeedCount() + "(+" + SeedUtils.GetLastSeedIncrement() + ")";
        journalEntry.icon = JournalFile.fbPostIcon.ToString();
        journalEntry.seedIcon = JournalFile.seedIcon.ToString();
        // Appends to the journal file named by GlobalControl.Instance.currentJournal, so the
        // GlobalControl instance must already exist.
        JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, journalEntry);
    }

    /// <summary>
    /// With summary=true, the Graph API returns a summary object whose total_count holds the count.
    /// The likes and comments requests are answered separately.
    /// </summary>
    public static void GetLikesAndComments(string id)
    {
        Dictionary<string, string> query = new Dictionary<string, string>();
        query.Add("summary", "true");
        lastPostId = id;

        FB.API("/" + id + "/likes", HttpMethod.GET, LikesCallback, query);
        FB.API("/" + id + "/comments", HttpMethod.GET, CommentsCallback, query);
    }

    private static void LikesCallback(IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("FBUtils : LikesCallback() result.Error " + result.Error);
            return;
        }

        foreach (string s in result.ResultDictionary.Keys)
        {
            Debug.Log(s + " : " + result.ResultDictionary[s].ToString());
        }

        try
        {
            // A missing summary or total_count, or a non-numeric value, throws here. The exception
            // is logged and the stored counts are left unchanged.
            IDictionary summary = (IDictionary)result.ResultDictionary["summary"];
            int val = Convert.ToInt32(summary["total_count"].ToString());
            ShowScreenshots.UpdateLikes(val, lastPostId);
        }
        catch (Exception e)
        {
            Console.WriteLine("{0}\n", e.Message);
            Debug.Log("FBUtils.LikesCallback(): EXCEPTION " + e.Message);
        }
    }


    private static void CommentsCallback(IGraphResult result)
    {
        if(result.Error != null)
        {
            Debug.Log("FBUtils : CommentsCallback() result.Error " + result.Error);
            return;
        }

        try
        {
            IDictionary summary = (IDictionary)result.ResultDictionary["summary"];
            int val = Convert.ToInt32(summary["total_count"].ToString());
            ShowScreenshots.UpdateComments(val, lastPostId);
        }
        catch (Exception e)
        {
            Console.WriteLine("{0}\n", e.Message);
            Debug.Log("FBUtils.CommentsCallback():: EXCEPTION " + e.Message);
        }
    }

    /// <summary>
    /// Time.time does not advance while OnHideUnity has set timeScale to 0, so a box stays up until
    /// the game is shown again.
    /// </summary>
    void Update()
    {
        if(startTime > 0f && Time.time - startTime > 3f)
        {
            MyUIUtils.HideMessageBox();
            startTime = 0f;
        }
    }
}
