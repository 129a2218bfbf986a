/*
 * Runs the screenshot album: it reads the screenshot link file into four parallel lists (file
 * name, post id, likes, comments) and shows one image at a time with arrow buttons. For each entry
 * it also shows the Facebook like and comment counts, or a share button when the entry has no
 * post. Start must run first, because it sets the screenshot directory and the text and input
 * references that every later call uses without null checks. OnButtonPress loads the list through
 * FindFileNames and opens on the last entry, and the arrows move currentFileIndex and call
 * DisplayScreenshot. The static Update methods change one entry, award seeds for gains and rewrite
 * the whole link file from the lists, while a delete removes the image, rewrites the file and
 * reloads the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShowScreenshots : MonoBehaviour
{

    private static string debugPath;
    private static string debugFilename;


    /// <summary>
    /// Parallel to files, so entry i of each list belongs to files[i]. All of them are rebuilt
    /// together in FindFileNames and written together in UpdateScreenshotToLinkFile. A post id of
    /// "0" marks a screenshot that has not been posted.
    /// </summary>
    private static List<string> postId = new List<string>();
    private static List<int> likes  = new List<int>();
    private static List<int> comments = new List<int>();
    
    private GameObject DSTMask;
    private static string[] files;
    private static string screenshotsDirectory;
    /// <summary>
    /// Index of the shown entry in files and the three lists, where -1 means no entry is loaded and
    /// the Update methods do nothing. It is static so the static display and update methods share
    /// it.
    /// </summary>
    private static int currentFileIndex;
    private int fileCount;
    /// <summary>
    /// Full path of the shown image, or "empty" for the images/empty resource. UpdatePostId
    /// compares against it and OnDeleteButton deletes by it.
    /// </summary>
    public static string currentlyDisplayedScreenshot;
    
    private UnityEngine.UI.InputField input;
    
    private float barTransparency;
    
    private static bool albumIsOpen = false;
    
    
    private static FBUtils fbUtils;
    private static Text fbComments;
    private static Text fbLikes;
    private static Texture2D shownTexture;



    // Start is called before the first frame update
    public void Start()
    {
        // GameObject.Find returns null when FBHolder is absent, and GetComponent below would then
        // throw.
        DSTMask = MyGameObjectManagement.GetDSTPanelMask();
        screenshotsDirectory = Application.persistentDataPath + "/screenshots";
        Directory.CreateDirectory(screenshotsDirectory);
        input = MyGameObjectManagement.GetShareInputfield();
        fbComments = MyGameObjectManagement.GetFbCommentsText();
        fbLikes = MyGameObjectManagement.GetFbLikesText();
        
        GameObject fbHolderObj = GameObject.Find("FBHolder");
        fbUtils = fbHolderObj.GetComponent<FBUtils>();
    }

    public void OnButtonPress()
    {
        // FindFileNames resets the index and leaves it on the last entry, so the album opens on
        // the last line of the link file. With no lines nothing is opened.
        currentFileIndex = -1;
        fileCount = FindFileNames();
        if (fileCount < 1)
        {
            return;
        }

        albumIsOpen = true;
        MyWindowManagement.albumOpen = true;
        
        Animator anim = MyGameObjectManagement.GetMenuAnimator();
        GameObject panelBackground = MyGameObjectManagement.GetMenuPanelMask();

        // While the menu panel is shown and not hidden, this press only starts hiding the menu and
        // returns before the gallery appears, with the album flags already set. The gallery is
        // shown on a later press.
        if (panelBackground.activeSelf)
        {
            bool isHidden = anim.GetBool("isHiddenMenu");

            if (isHidden == false)
            {
                anim.SetBool("isHiddenMenu", !isHidden);
                return;
            }

        }
        
        MyGameObjectManagement.GetScreenshotGallery().SetActive(true);
        MyUIUtils.ShowRawImage("ScreenshotGalleryImage");
        MyUIUtils.ShowButton("CloseScreenshotGallery", Color.black);

        MyUIUtils.ShowButton("ShareScreenshotGallery", Color.black);

        DisplayScreenshot();

        MyUIUtils.ShowButton("CloseScreenshotGallery", Color.black);
        MyUIUtils.ShowButton("DeleteScreenshot", Color.black);

        // The album opens on the last entry, so only the left arrow can lead anywhere: it is shown
        // when there are at least two entries, and the right arrow is hidden.
        if (fileCount > 1)
        {
            MyUIUtils.ShowButton("ScreenshotImageLeft", Color.clear);
        }
        else
        {
            MyUIUtils.HideButton("ScreenshotImageLeft");
        }

        MyUIUtils.HideButton("ScreenshotImageRight");

        ReadTree readTree = new ReadTree();
        readTree.LoadTreeList();
        
        // Also stored in GlobalControl so TakeScreenshot.ShowIcons restores the bars with the same
        // alpha.
        barTransparency = GlobalControl.Instance.currentBarTransparency = readTree.GetBarTransparency();
        MyGameObjectManagement.GetScreenshotGallery().GetComponentInChildren<CanvasRenderer>().SetAlpha(barTransparency);

        MyWindowManagement.CloseAllOpenWindows(MyWindowManagement.myWindow.album);
    }

    public void OnCloseButtonPress()
    {
        DSTMask.SetActive(true);

        albumIsOpen = false;
        MyWindowManagement.albumOpen = false;
        
        MyUIUtils.HideRawImage("ScreenshotGalleryImage");
        MyUIUtils.HideButton("CloseScreenshotGallery");
        MyUIUtils.HideButton("DeleteScreenshot");
        MyUIUtils.HideButton("ShareScreenshotGallery");
        MyUIUtils.HideButton("ScreenshotImageLeft");
        MyUIUtils.HideButton("ScreenshotImageRight");

        fbComments.enabled = false;
        fbComments.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);
        fbComments.gameObject.SetActive(false);
        
        fbLikes.enabled = false;
        fbLikes.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);
        fbLikes.gameObject.SetActive(false);
        
        MyUIUtils.HideText("ScreenshotData");

        input.text = string.Empty;

        GameObject gallery = MyGameObjectManagement.GetScreenshotGallery();

        if (gallery != null)
        {
            gallery.SetActive(false);
        }

        // Sets ShareScreenshot.posting to false whenever the album closes, whatever state a share
        // left it in.
        ShareScreenshot.posting = false;

    }



    public void OnLeftButtonPress()
    {
        // Left moves toward the first line of the link file, reaching 0 hides the left arrow, and
        // any move left makes the right arrow usable again. Example: with 3 entries, one press
        // from index 2 shows index 1 with both arrows visible.
        if (currentFileIndex > 0)
        {
            currentFileIndex--;
            DisplayScreenshot();
            if (currentFileIndex == 0)
            {
                MyUIUtils.HideButton("ScreenshotImageLeft");
            }

            MyUIUtils.ShowButton("ScreenshotImageRight", Color.clear);
        }
    }

    public void OnRightButtonPress()
    {
        // Mirrors OnLeftButtonPress, so the index stays within 0 to fileCount - 1 and reaching the
        // last index hides the right arrow.
        if (currentFileIndex < fileCount - 1)
        {
            currentFileIndex++;
            DisplayScreenshot();
            MyUIUtils.ShowButton("ScreenshotImageLeft", Color.clear);
            Debug.Log("ShowScreenshot.OnRightButton " + currentFileIndex + " >= " + (fileCount - 1) + " (fileCount : " + fileCount +" -1)");
            if (currentFileIndex >= fileCount - 1)
            {
                MyUIUtils.HideButton("ScreenshotImageRight");
            }
        }
    }

    public static void DisplayScreenshot()
    {

        // GameObject.Find only finds active objects, so this needs the gallery image to be shown
        // already.
        RawImage rawImage = GameObject.Find("ScreenshotGalleryImage").GetComponent<RawImage>();

        // Each display makes its own texture, so the one made for the display before is released.
        if (shownTexture != null)
        {
            Destroy(shownTexture);
        }

        // LoadImage below replaces this size with the PNG's own. In the -1 branch this texture is
        // not shown, but it is still destroyed on the next call.
        Texture2D myTexture = new Texture2D(Screen.width, Screen.height);
        shownTexture = myTexture;
        

        if (currentFileIndex == -1)
        {
            myTexture = Resources.Load("images/empty", typeof(Texture2D)) as Texture2D;
            myTexture.name = "empty";
            currentlyDisplayedScreenshot = "empty";
            MyUIUtils.HideButton("ScreenshotImageLeft");
            MyUIUtils.HideButton("ScreenshotImageRight");
            
            fbComments.gameObject.SetActive(false);
            fbComments.enabled = false;
            fbComments.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);
            
            fbLikes.gameObject.SetActive(true);
            fbLikes.enabled = false;
            fbLikes.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);
        }
        else
        {
            byte[] myBackgroundBytes = File.ReadAllBytes(screenshotsDirectory + "/" + files[currentFileIndex]);
            myTexture.LoadImage(myBackgroundBytes);
            myTexture.name = files[currentFileIndex];
            currentlyDisplayedScreenshot = screenshotsDirectory + "/" + files[currentFileIndex];
            
            // "0" is the post id written for a new capture, so this entry was never posted: its
            // counts are hidden and sharing is offered.
            if (postId[currentFileIndex].Equals("0"))
            {
                fbComments.gameObject.SetActive(false);
                fbComments.enabled = false;
                fbComments.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);
            
                fbLikes.gameObject.SetActive(false);
                fbLikes.enabled = false;
                fbLikes.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);
                
                MyUIUtils.ShowButton("ShareScreenshotGallery", Color.black);
            }
            else
            {
                // The texts below show the counts stored in the link file, and a fresh request is
                // made only while logged in to Facebook.
                if (fbUtils.isLoggedInToFB)
                {
                    FBUtils.GetLikesAndComments(postId[currentFileIndex]);
                }

                fbLikes.gameObject.SetActive(true);
                fbLikes.enabled = true;
                fbLikes.GetComponentInChildren<CanvasRenderer>().SetAlpha(1f);
                fbLikes.text = "Likes : " +  likes[currentFileIndex] ;
                fbLikes.GetComponentInChildren<Text>().color = Color.white;
            
                fbComments.gameObject.SetActive(true);
                fbComments.enabled = true;
                fbComments.GetComponentInChildren<CanvasRenderer>().SetAlpha(1f);
                fbComments.text = "Comments : " + comments[currentFileIndex];
                fbComments.GetComponentInChildren<Text>().color = Color.white;

                MyUIUtils.HideButton("ShareScreenshotGallery");
            }
            
        }

        rawImage.texture = myTexture;

    }

    public static int FindFileNames()
    {
        MyDataFile myDataFile = new MyDataFile();
        string path = " ";
        int i = 0;
        
        // New lists, so nothing from an earlier load remains. With null data the old files array
        // stays, but the index is -1.
        postId = new List<string>();
        likes  = new List<int>();
        comments = new List<int>();

        String[] data = myDataFile.LoadData(MyFileUtils.GetFilePath(), GlobalControl.Instance.currentScreenshots);
        currentFileIndex = -1;

        if (data == null)
        {
            return 0;
        }
        
        files = new string[data.Length];
        
        // Each line is split on spaces into name, post id, likes and comments, and a line with
        // fewer than four fields or non-numeric counts throws. Example: three lines end the loop
        // with currentFileIndex 2, return 3, and make the third file's path the displayed one.
        foreach (string line in data)
        {
            Debug.Log("ShowScreenshot.FindFileNames : FOUND : " + line);
            string [] lineSplit = line.Split(' ');
            files[i] = String.Copy(lineSplit[0]);
            postId.Add(lineSplit[1]);
            likes.Add(Convert.ToInt32(lineSplit[2]));
            comments.Add(Convert.ToInt32(lineSplit[3]));
            path = String.Copy(screenshotsDirectory + "/" + files[i]);
            currentFileIndex = i;
            i++;

        }

        currentlyDisplayedScreenshot = String.Copy(path);

        return i;
    }

    public static void UpdateLikes(int like, string post)
    {
        // Seeds are awarded only for a rise: an old count of 2 and a new one of 5 give 3 times
        // incrementForFBLikes, while a fall just stores the lower count. The shown entry also gets
        // its text refreshed. Any other entry is found by the first matching post id, and if none
        // matches no count changes.
        if (currentFileIndex > -1)
        {
            // Both branches go on to the save below.
            if (post.Equals(postId[currentFileIndex])) // If the post is currently displayed
            {
                if (like > likes[currentFileIndex])
                {
                    SeedUtils.IncrementSeedCount(SeedUtils.incrementForFBLikes * (like - likes[currentFileIndex]));
                    JournalFile.AddJournalEntryForFBPostLikesSeedInc(SeedUtils.incrementForFBLikes * (like - likes[currentFileIndex]));
                }
                likes[currentFileIndex] = like;
                fbLikes.enabled = true;
                fbLikes.gameObject.SetActive(true);
                fbLikes.text = "Likes : " + likes[currentFileIndex];
                fbLikes.GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                int i = 0;
                foreach (string s in postId)
                {
                    if (s.Equals(post))
                    {
                        if (like > likes[i])
                        {
                            SeedUtils.IncrementSeedCount(SeedUtils.incrementForFBLikes * (like - likes[i]));
                            JournalFile.AddJournalEntryForFBPostLikesSeedInc(SeedUtils.incrementForFBLikes * (like - likes[i]));
                        }
                        likes[i] = like;
                        break;
                    }

                    i++;
                }
            }
            UpdateScreenshotToLinkFile();
        }
    }
    
    public static void UpdateComments(int comment, string post)
    {
        // Same rules as UpdateLikes, using incrementForFBComments and the comment counts and text.
        if (currentFileIndex > -1)
        {
            if (post.Equals(postId[currentFileIndex])) // If the post is currently displayed
            {
                if (comment > comments[currentFileIndex])
                {
                    SeedUtils.IncrementSeedCount(SeedUtils.incrementForFBComments * (comment - comments[currentFileIndex]));
                    JournalFile.AddJournalEntryForFBPostCommentsSeedInc(SeedUtils.incrementForFBComments * (comment - comments[currentFileIndex]));
                }
                comments[currentFileIndex] = comment;
                fbComments.gameObject.SetActive(true);
                fbComments.enabled = true;
                fbComments.text = "Comments : " + comments[currentFileIndex];
                fbComments.GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                int i = 0;
                foreach (string s in postId)
                {
                    if (s.Equals(post))
                    {
                        if (comment > comments[i])
                        {
                            SeedUtils.IncrementSeedCount(SeedUtils.incrementForFBComments * (comment - comments[i]));
                            JournalFile.AddJournalEntryForFBPostCommentsSeedInc(SeedUtils.incrementForFBComments * (comment - comments[i]));
                        }
                        comments[i] = comment;
                        break;
                    }

                    i++;
                }
            }
            UpdateScreenshotToLinkFile();
        }
    }

    public static void UpdatePostId(string post, string postedFile)
    {
        // Records the post id of a newly posted file and shows its counts. The post reward and its
        // journal entry are added on every call made while a list is loaded, whether or not
        // postedFile matched an entry.
        if (currentFileIndex > -1)
        {
            // The displayed name is a full path, while files holds bare names, so the loop below
            // compares postedFile against each name's full path.
            if (currentlyDisplayedScreenshot.Equals(postedFile))
            {
                postId[currentFileIndex] = post;
                fbComments.gameObject.SetActive(true);
                fbComments.enabled = true;
                fbComments.text = "Comments : " + comments[currentFileIndex];
                fbComments.GetComponentInChildren<Text>().color = Color.white;
                fbLikes.gameObject.SetActive(true);
                fbLikes.enabled = true;
                fbLikes.text = "Likes : " + likes[currentFileIndex];
                fbLikes.GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                int i = 0;
                foreach (string s in files)
                {
                    if ((screenshotsDirectory + "/" + s).Equals(postedFile))
                    {
                        postId[i] = post;
                        break;
                    }
                    i++;
                }
            }
            UpdateScreenshotToLinkFile();
            SeedUtils.IncrementSeedCount(SeedUtils.incrementForFBPost);
            JournalFile.AddJournalEntryForFBPostSeedInc(SeedUtils.incrementForFBPost);
        }
        return;
    }

    private static void UpdateScreenshotToLinkFile()
    {
        // Deletes the link file and appends one line per entry in files order, so the lists must
        // match files in length and order. The four trailing zeros keep the layout that
        // TakeScreenshot writes.
        MyFileUtils.DeleteFile(GlobalControl.Instance.currentScreenshots, "Trees");
        
        int i = 0;
        
        foreach (string s in files)
        {

            string newLine = s + " " +
                             postId[i]+ " " +
                             likes[i] + " " +
                             comments[i] + " 0 0 0 0";
            
            MyFileUtils.UpdateDataFileAppend(newLine,
                GlobalControl.Instance.currentScreenshots,
                "Trees");

            i++;
        }
    }

    public bool IsAlbumOpen()
    {
        return albumIsOpen;
    }
    
    public void OnDeleteButton()
    {
        // Delete data from link file
        DeleteScreenshotFromLinkFile(currentlyDisplayedScreenshot);
    }

    bool DeleteScreenshotFromLinkFile(string filename)
    {
        bool success = false;

        // Keeps only what follows the last '/' and then the last '\\', which matches the bare
        // names stored in the link file. Example: "a/b\\shot.png" gives "b\\shot.png" and then
        // "shot.png".
        string[] slashParts = filename.Split('/');
        
        string lastPart = slashParts.Last();

        string[] backslashParts = lastPart.Split('\\');

        string targetString = backslashParts.Last();
        
        MyDataFile myDataFile = new MyDataFile();
        
        String[] data = myDataFile.LoadData(MyFileUtils.GetFilePath(), GlobalControl.Instance.currentScreenshots);

        if (data == null)
        {
            return false;
        }

        List<string> keptLines = new List<string>();
        int size = 0;

        string[] lineSplit;
        string screenshotName;
        string linePostId;
        int lineLikes;
        int lineComments;
        int firstPadding;

        foreach (string line in data)
        {
            // Each line must have at least five fields with fields 2 to 4 numeric (field 1 is the
            // post id), or Convert throws and aborts the delete; link files written by this code
            // always have eight.
            lineSplit      = line.Split(' ');
            screenshotName = lineSplit[0];
            linePostId     = lineSplit[1];
            lineLikes      = Convert.ToInt32(lineSplit[2]);
            lineComments   = Convert.ToInt32(lineSplit[3]);
            firstPadding   = Convert.ToInt32(lineSplit[4]);
        
            // A matching line is dropped and its image deleted. If the image cannot be deleted,
            // the method returns at once and leaves the link file as it was. If no line matches,
            // success stays false and nothing is written.
            if (targetString.Equals(screenshotName))
            {
                success = MyFileUtils.DeleteFile(targetString, TakeScreenshot.screenshotLocalDir);

                if (!success)
                {
                    return success;
                }
            }
            else
            {
                keptLines.Add(line);
                size++;
            }
        }

        if (success)
        {
            if (size > 0)
            {
                string[] newLines = new string[keptLines.Count];
                
                int i = 0;

                foreach (string keptLine in keptLines)
                {
                    newLines[i] = keptLine;
                    i++;
                }

                myDataFile.UpdateDataFile(newLines, false);
                
            } else
            {
                MyFileUtils.DeleteFile(GlobalControl.Instance.currentScreenshots, "Trees");

            }

            // FindFileNames puts the index on the last entry, so after a delete the album shows
            // the last screenshot, or the empty image when none remain. Example: deleting one of
            // three leaves fileCount 2 and index 1, so the right arrow is hidden and the left one
            // shown.
            fileCount = FindFileNames();
            DisplayScreenshot();
            if (fileCount <= 0)
            {
                MyUIUtils.HideButton("ScreenshotImageLeft");
                MyUIUtils.HideButton("ScreenshotImageRight");
            } else
            {
                Debug.Log("ShowScreenshot.DeleteScreenshotFromList " + currentFileIndex + " >= " + (fileCount - 1) + " (fileCount : " + fileCount +" -1)");
                if (currentFileIndex >= (fileCount - 1) )
                {
                    MyUIUtils.HideButton("ScreenshotImageRight");
                    currentFileIndex = fileCount - 1;
                }else
                {
                    MyUIUtils.ShowButton("ScreenshotImageRight", Color.clear);
                }
                Debug.Log("ShowScreenshot.DeleteScreenshotFromList " + currentFileIndex + " <= 0");
                if (currentFileIndex <=  0)
                {
                    MyUIUtils.HideButton("ScreenshotImageLeft");
                    currentFileIndex = 0;
                }else
                {
                    MyUIUtils.ShowButton("ScreenshotImageLeft", Color.clear);
                }      
                
            }
        }

        return success;
    }
}
