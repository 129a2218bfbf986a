/*
 * Captures the screen when the screenshot button is pressed, optionally hiding the interface
 * first. It records the new file in the link file with a post id of "0" and zero counts.
 * ScreenCapture writes the file later, so a coroutine waits until frame reaches frameMax and then
 * checks that the file opens exclusively; if it does not, the coroutine sets retryFlag and Update
 * starts a fresh check. Once the file opens, the button gets a thumbnail, a message box appears
 * and the hidden interface is restored, and Update hides the message after three seconds.
 */
using System;
using System.Collections;
using System.IO; 
using UnityEngine;
using UnityEngine.UI;

public class TakeScreenshot : MonoBehaviour {

    private Button button;
    
    /// <summary>
    /// Folder name that ShowScreenshots also uses to delete images, and it must match the
    /// "screenshots/" prefix passed to CaptureScreenshot.
    /// </summary>
    public static string screenshotLocalDir = "screenshots";
    private static string debugPath;
    private static string debugFilename;
    
    private string screenshotsDirectory;

    private string screenshotFilename;
    private string screenshotLinkFilename;

    private float startTime;

    /// <summary>
    /// Update raises this up to frameMax and only a retry resets it to 0, so after the first
    /// capture a check can run at once.
    /// </summary>
    private int frame = 0;
    private int frameMax = 10;
    
    private bool retryFlag = false;
    
    private bool hideIcons = false;

    private bool toolboxWasOpen = false;
    private bool shareWasOpen = false;
    private bool dataWasOpen = false;
    private bool menuWasOpen = false;
    
    private Animator shareContentPanel;
    private Animator toolboxContentPanel;
    private Animator dataContentPanel;
    private Animator menuContentPanel;

    private GameObject openPanel;
    private Sprite thumbnail;

    void Start()
    {
        toolboxContentPanel = MyGameObjectManagement.GetToolboxAnimator();
        shareContentPanel = MyGameObjectManagement.GetShareAnimator();
        dataContentPanel = MyGameObjectManagement.GetDataAnimator();
        menuContentPanel = MyGameObjectManagement.GetMenuAnimator();
        button = MyGameObjectManagement.GetScreenshotImageButton();
        MyUIUtils.ShowButton(button, Color.white);
        screenshotsDirectory = Application.persistentDataPath + "/" + screenshotLocalDir;
        Directory.CreateDirectory(screenshotsDirectory);
        // Read once here, so this component does not see a later change to GlobalControl's
        // currentScreenshots.
        screenshotLinkFilename = GlobalControl.Instance.currentScreenshots;
    }

    public void onPressScreenshot() {
        
        string fileName = GetFileName();
		
		ReadTree readTree = new ReadTree();
		readTree.LoadTreeList();
		
		hideIcons = readTree.GetHideIcons();
		
		if (hideIcons)
		{
			HideIcons();
		}
        
        // The readiness check and the thumbnail read this absolute path while the capture gets a
        // relative one, so both must name the same file for the check to pass.
        screenshotFilename = screenshotsDirectory + "/" + String.Copy(fileName);
        
        ScreenCapture.CaptureScreenshot("screenshots/" +fileName);

        StartCoroutine(TestScreenshotFileReady());

        // The link line is added at once, before the image exists on disk.
        AddScreenshotToLinkFile(fileName);
        
        Camera.main.GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip> ("Audio/camera-shutter"), 0.7f);
        
        JournalStringEntry journalEntry = new JournalStringEntry();
            
        journalEntry.dateAndTime = DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");
        journalEntry.description = "Take screenshot";
        journalEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+0%)";
        journalEntry.seed = SeedUtils.GetSeedCount() + "(+" + SeedUtils.GetLastSeedIncrement() + ")";
        journalEntry.icon = JournalFile.screenshotIcon.ToString();
        journalEntry.seedIcon = JournalFile.seedIcon.ToString();
        
        JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, journalEntry);
        
    }

    void ShowScreenshot()
    {
    
    	string[] Files = Directory.GetFiles(screenshotsDirectory, "*.png");
    	
    	int FilesLength = Files.Length;
    	
    	int i = -1;
    	
    	foreach (string File in Files)
    	{
    		i++;
    	}
    	
        button.enabled = true;
        button.GetComponentInChildren<CanvasRenderer>().SetAlpha(1f);
        
        // Each capture makes its own thumbnail, so the one made for the capture before is released.
        if (thumbnail != null)
        {
            Destroy(thumbnail.texture);
            Destroy(thumbnail);
        }

        // LoadImage resizes the texture to the PNG's size, and the sprite covers the whole image
        // with its pivot at the bottom-left corner.
        Texture2D myTexture = new Texture2D(100, 100);
        byte[] myBackgroundBytes = File.ReadAllBytes(screenshotFilename);
        myTexture.LoadImage(myBackgroundBytes);
        thumbnail = button.image.sprite = Sprite.Create(myTexture, new Rect(0.0f, 0.0f, myTexture.width, myTexture.height), new Vector2(0, 0), 100.0f);
        MyUIUtils.ShowButton(button, Color.clear);
    }
    
    string GetFileName()
    {
        string[] Files = Directory.GetFiles(screenshotsDirectory, "*.png");

        int FilesLength = Files.Length;

        // The name holds the whole Unix seconds count, so two captures in the same second share a
        // name. Example: 100 seconds after the epoch gives screenshot100.png.
        var epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        int unixSeconds =  (int) (DateTime.UtcNow - epoch).TotalSeconds;

        return "screenshot" + unixSeconds + ".png";
    }

    bool IsFileLocked(string filename)
    {
        FileInfo file = null;
        FileStream stream = null;
     
        try
        {
            file = new FileInfo(filename);
            // FileShare.None fails while another handle is open. A missing file or any other error
            // also counts as locked, which is what makes a capture that is not yet written retry.
            stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
        }
        catch (Exception)
        {
            return true;
        }
        finally
        {
            if (stream != null)
                stream.Close();
        }
        
        return false;
    }

    IEnumerator TestScreenshotFileReady()
    {
        // A locked file resets frame and sets retryFlag, and Update starts a new run of this
        // coroutine on the next frame rather than looping here.
        yield return new WaitUntil(() => frame >= frameMax);
        
        if (IsFileLocked(screenshotFilename))
        {
            retryFlag = true;
            frame = 0;
        }else{
        
            ShowScreenshot();
        
            startTime = MyUIUtils.ShowMessageBox("Image saved to your album.", "images/tick");
            
            if (hideIcons)
            {
                ShowIcons();
            }
        }
        
    }
    
    void Update()
    {
    	if (frame < frameMax)
    	{
    		frame++;
    	}
    	
        if (retryFlag)
        {
            retryFlag = false;
            StartCoroutine(TestScreenshotFileReady());
        }

        // startTime holds what ShowMessageBox returned, with 0 meaning no box is up, and the box
        // is hidden once Time.time is more than 3 past it.
        if ((startTime > 0) && ((Time.time - startTime) > 3))
        {
            MyUIUtils.HideMessageBox();
            startTime = 0;            
        }
        
    }

    void HideIcons()
    {
    	
    	MyUIUtils.HideImage("HealthBar");

        MyUIUtils.HideRawImage("TopBar");
        
        MyUIUtils.HideRawImage("BottomBar");

        MyUIUtils.HideButton("BackButton");
        
        MyUIUtils.HideButton("Screenshot");

        MyUIUtils.HideButton("Menu");

        MyUIUtils.HideButton("ToolBox");
        
        MyUIUtils.HideButton("Share");
        
        MyUIUtils.HideButton("Data");
        
        MyUIUtils.HideButton("Data");

        MyUIUtils.HideText("CurrentToolData");
        
        MyUIUtils.HideImage("BottomBar");
        
        Image icon = MyGameObjectManagement.GetShareHighlightImage();

        MyUIUtils.HideImage(icon);
        
        icon = MyGameObjectManagement.GetDataHighlightImage();
        
        MyUIUtils.HideImage(icon);
        
        icon = MyGameObjectManagement.GetToolboxHighlightImage();
        
        MyUIUtils.HideImage(icon);

        // A false hidden flag means the panel is open. Only the first open one in this order is
        // deactivated and kept in openPanel.
        shareWasOpen = !shareContentPanel.GetBool("isHiddenShare");
        dataWasOpen = !dataContentPanel.GetBool("isHiddenData");
        toolboxWasOpen = !toolboxContentPanel.GetBool("isHidden");
        menuWasOpen = !menuContentPanel.GetBool("isHiddenMenu");

        if (shareWasOpen)
        {
            openPanel = MyUIUtils.FindGameObject("SharePanelContent");
            openPanel.SetActive(false);
        } else if (dataWasOpen)
        {
            openPanel = MyUIUtils.FindGameObject("DataPanelContent");
            openPanel.SetActive(false);
        } else if (toolboxWasOpen)
        {
            openPanel = MyUIUtils.FindGameObject("ToolBoxPanelContent");
            openPanel.SetActive(false);
        } else if (menuWasOpen)
        {
            openPanel = MyGameObjectManagement.GetMenuAnimator().gameObject;
            openPanel.SetActive(false);
        }
    }
    
    void ShowIcons()
    {
    	
    	MyUIUtils.ShowImage("HealthBar");

        RawImage bar = MyUIUtils.ShowRawImage("TopBar");
        // Uses GlobalControl's currentBarTransparency, which the album also sets from the tree
        // data.
        bar.GetComponentInChildren<CanvasRenderer>().SetAlpha(GlobalControl.Instance.currentBarTransparency);
        
        bar = MyUIUtils.ShowRawImage("BottomBar");
        bar.GetComponentInChildren<CanvasRenderer>().SetAlpha(GlobalControl.Instance.currentBarTransparency);

        MyUIUtils.ShowButton("BackButton", Color.clear);
        
        MyUIUtils.ShowButton("Screenshot", Color.clear);

        MyUIUtils.ShowButton("Menu", Color.clear);

        MyUIUtils.ShowButton("ToolBox", Color.white);
        
        MyUIUtils.ShowButton("Share", Color.white);
        
        MyUIUtils.ShowButton("Data", Color.white);

        MyUIUtils.ShowText("CurrentToolData", Color.white);

        // openPanel is set only when one of the flags was true, so the same priority order is used
        // here to reopen it with its highlight.
        if (shareWasOpen)
        {
            openPanel.SetActive(true);
            openPanel.GetComponentInChildren<CanvasRenderer>().SetAlpha(GlobalControl.Instance.currentBarTransparency);
            MyUIUtils.ShowImage("ShareHighlight");
        } else if (dataWasOpen)
        {
            openPanel.SetActive(true);
            openPanel.GetComponentInChildren<CanvasRenderer>().SetAlpha(GlobalControl.Instance.currentBarTransparency);
            MyUIUtils.ShowImage("DataHighlight");
        } else if (toolboxWasOpen)
        {
            openPanel.SetActive(true);
            openPanel.GetComponentInChildren<CanvasRenderer>().SetAlpha(GlobalControl.Instance.currentBarTransparency);
            MyUIUtils.ShowImage("ToolBoxHighlight");
        } else if (menuWasOpen)
        {
            openPanel.SetActive(true);
        }
    }


    void AddScreenshotToLinkFile(string filename)
    {
        // Field 1 is the post id, where "0" means not posted, and fields 2 and 3 are likes and
        // comments, giving the eight fields that the album's delete code parses.
        string newLine = filename + " 0 0 0 0 0 0 0";

        MyFileUtils.UpdateDataFileAppend(newLine, screenshotLinkFilename, "Trees");
    }
}
