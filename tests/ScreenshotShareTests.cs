/*
 * Exercises the tree scene's capture and album features and the FB flow. It covers taking a
 * screenshot, browsing and deleting captures, logging in and out, sharing a capture as an uploaded
 * picture, and turning new likes and comments into seeds. Each capture is a line in
 * Trees/Screenshots0.txt: file name, post id (0 until posted), likes, comments and four more zero
 * fields. FB keeps the account and a Posts list that the tests fill and read directly, and
 * WaitForPost sleeps between frames because the upload runs in real time.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Screenshots, the album, Facebook login, sharing and the likes and comments on a post.</summary>
public class ScreenshotShareTests : GameTest
{
    /// <summary>
    /// Capture names hold the Unix second of the capture, so New is the later one, and the album
    /// opens on it.
    /// </summary>
    const string Old = "screenshot1700000001.png", New = "screenshot1700000002.png";

    public ScreenshotShareTests()
    {
        // The account, the played sounds and the last seed increment are static and would carry
        // over between tests, so each is set afresh.
        FB.SetAccount("Sam", "sam@example.org");
        AudioSource.played.Clear();
        SeedUtils.lastSeedIncrement = 0;
    }

    /// <summary>Fern, used today, with today's data on file and the given captures ("name postId likes comments")
    /// on disk and in its screenshots file; opened from the list.</summary>
    void Open(bool hideIcons = false, params string[] captures)
    {
        OpenTree(r =>
        {
            r.SetHideIcons(hideIcons);
            Directory.CreateDirectory(DataFile("screenshots"));
            foreach (string c in captures)
            {
                // Each capture gets a small real PNG on disk and a screenshots-file line padded
                // with four zero fields.
                File.WriteAllBytes(DataFile("screenshots/" + c.Split(' ')[0]), new Texture2D(108, 192).EncodeToPNG());
                File.AppendAllText(DataFile("Trees/Screenshots0.txt"), c + " 0 0 0 0\n");
            }
        });
    }

    string[] Shots() { return File.ReadAllLines(DataFile("Trees/Screenshots0.txt")); }
    /// <summary>The journal's lines without their time.</summary>
    string[] Entries() { return Journal().Select(l => l.Substring(l.IndexOf(';') + 1)).ToArray(); }
    /// <summary>
    /// The shown texture's name is the capture's file name, or "empty" once none remain.
    /// </summary>
    static string Shown() { return Find("ScreenshotGallery/ScreenshotGalleryImage").GetComponent<RawImage>().texture.name; }
    static bool On(string path) { return Find(path).GetComponent<Button>().enabled; }

    void LogIn()
    {
        Host.Click("Canvas/Share");
        Host.Click("Canvas/SharePanelContent/FBLogin");
    }

    /// <summary>Frames, with the upload's real time between them, until the post is shared.</summary>
    static void WaitForPost()
    {
        // Runs up to 5000 rounds of a 2 ms sleep plus one frame and stops once a post exists, so a
        // post that never comes fails the asserts instead of hanging.
        for (int i = 0; i < 5000 && FB.Posts.Count == 0; i++)
        {
            Thread.Sleep(2);
            Engine.Frames(1);
        }
    }

    [Fact]
    public void ScreenshotIsSavedLoggedAndShownOnItsButton()
    {
        Open();
        long before = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Host.Click("Canvas/Screenshot");
        long after = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Engine.Frames(10);
        string name = Path.GetFileName(Directory.GetFiles(DataFile("screenshots")).Single());
        Assert.Matches(@"^screenshot\d+\.png$", name);
        // "screenshot" is 10 characters and ".png" is 4, so the digits between them, length minus
        // 14, must lie between the seconds read on either side of the click.
        Assert.InRange(long.Parse(name.Substring(10, name.Length - 14)), before, after);
        // A fresh capture's line is its name followed by seven zeros.
        Assert.Equal(new[] { name + " 0 0 0 0 0 0 0" }, Shots());
        // The capture is journalled with current health, no seed change and icon 14.
        Assert.Equal("Take screenshot;Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+0%);100(+0);14;1", Entries().Last());
        Assert.Equal(new[] { "camera-shutter" }, AudioSource.played);
        Sprite thumb = Find("Canvas/ScreenshotImage").GetComponent<Image>().sprite;
        // The button's thumbnail is the full 1080 by 1920 capture.
        Assert.Equal((1080, 1920), (thumb.texture.width, thumb.texture.height));
        Assert.Equal("Image saved to your album.", TextOf("Canvas/MessageBox/Text"));
        Assert.Equal("tick", Find("Canvas/MessageBox/Icon").GetComponent<Image>().sprite.name);
        // The message box is gone within 180 frames.
        Engine.Frames(180);
        Assert.Null(Find("Canvas/MessageBox"));
        NoExceptions();
    }

    [Fact]
    public void HiddenIconsAreHiddenForTheCaptureAndTheOpenPanelReopens()
    {
        Open(hideIcons: true);
        Host.Click("Canvas/Share");
        // Pressed without the frame that follows, to see the HUD as the capture does.
        Find("Canvas/Screenshot").GetComponent<Button>().onClick.Invoke();
        // At the click the top bar, button and health bar are transparent and the share panel is
        // gone, so the capture shows none of them. Ten frames later they are back, with the top
        // bar at half alpha and the share panel reopened.
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { AlphaOf("Canvas/TopBar"), AlphaOf("Canvas/Screenshot"), AlphaOf("Canvas/HealthBar") });
        Assert.Null(Find("Canvas/SharePanelContent"));
        Engine.Frames(10);
        Assert.Equal(new[] { 0.5f, 1f, 1f }, new[] { AlphaOf("Canvas/TopBar"), AlphaOf("Canvas/Screenshot"), AlphaOf("Canvas/HealthBar") });
        Assert.Equal(0.5f, AlphaOf("Canvas/SharePanelContent"));
        NoExceptions();
    }

    [Fact]
    public void AlbumOpensOnTheNewestBrowsesDeletesAndCloses()
    {
        Open(false, Old + " 0 0 0", New + " 0 0 0");
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/Album");
        // Opening the album hides the menu panel and removes its mask.
        Assert.True(Find("Canvas/MenuPanelContent").GetComponent<Animator>().GetBool("isHiddenMenu"));
        Assert.Null(Find("Canvas/MenuPanelMask"));
        Assert.Equal(New, Shown());
        Assert.Equal(1f, AlphaOf("ScreenshotGallery/ScreenshotGalleryImage"));
        // On the newest capture only the left arrow is enabled.
        Assert.Equal((true, false), (On("ScreenshotGallery/ScreenshotImageLeft"), On("ScreenshotGallery/ScreenshotImageRight")));
        Texture newest = Find("ScreenshotGallery/ScreenshotGalleryImage").GetComponent<RawImage>().texture;
        Host.Click("ScreenshotGallery/ScreenshotImageLeft");
        Assert.Equal(Old, Shown());
        Assert.True(newest == null);   // the picture shown before is released
        Assert.Equal((false, true), (On("ScreenshotGallery/ScreenshotImageLeft"), On("ScreenshotGallery/ScreenshotImageRight")));
        // Deleting removes both the file and its line and shows the remaining capture. With one
        // capture left, neither arrow is enabled.
        Host.Click("ScreenshotGallery/DeleteScreenshot");
        Assert.False(File.Exists(DataFile("screenshots/" + Old)));
        Assert.Equal(new[] { New + " 0 0 0 0 0 0 0" }, Shots());
        Assert.Equal(New, Shown());
        Assert.Equal((false, false), (On("ScreenshotGallery/ScreenshotImageLeft"), On("ScreenshotGallery/ScreenshotImageRight")));
        Host.Click("ScreenshotGallery/CloseScreenshotGallery");
        Assert.Null(Find("ScreenshotGallery"));
        Assert.False(MyWindowManagement.albumOpen);
        NoExceptions();
    }

    [Fact]
    public void DeletingTheLastCaptureLeavesTheEmptyPictureWithNoArrows()
    {
        Open(false, Old + " 0 0 0", New + " 0 0 0");
        // Tapping the thumbnail opens the album just as the menu entry does.
        Host.Click("Canvas/ScreenshotImage");
        Host.Click("ScreenshotGallery/ScreenshotImageLeft");
        Host.Click("ScreenshotGallery/DeleteScreenshot");
        Host.Click("ScreenshotGallery/DeleteScreenshot");
        // With no capture left, the screenshots file itself is deleted, the picture named "empty"
        // is shown, and the left arrow is faded to alpha 0.
        Assert.Empty(Directory.GetFiles(DataFile("screenshots")));
        Assert.False(File.Exists(DataFile("Trees/Screenshots0.txt")));
        Assert.Equal("empty", Shown());
        Assert.Equal((false, false), (On("ScreenshotGallery/ScreenshotImageLeft"), On("ScreenshotGallery/ScreenshotImageRight")));
        Assert.Equal(0f, AlphaOf("ScreenshotGallery/ScreenshotImageLeft"));
        NoExceptions();
    }

    [Fact]
    public void WithNoCaptureTheAlbumDoesNotOpen()
    {
        Open();
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/Album");
        // With no capture, no album object is made and its open flag stays false.
        Assert.Null(Find("ScreenshotGallery"));
        Assert.False(Find("ScreenshotPlaceholder").GetComponent<ShowScreenshots>().IsAlbumOpen());
        NoExceptions();
    }

    [Fact]
    public void LoginShowsTheAccountAndGivesTheSurveyItsEmail()
    {
        Open();
        LogIn();
        // Login shows the name and email on two lines and a 128-pixel profile picture. With the FB
        // choice, the email address comes from that account.
        Assert.Equal("Sam\nsam@example.org", TextOf("Canvas/SharePanelContent/FBUsername"));
        Texture2D picture = Find("Canvas/SharePanelContent/FBProfilePic").GetComponent<Image>().sprite.texture;
        Assert.Equal((128, 128), (picture.width, picture.height));
        GlobalControl.Instance.whichEmail = MyEmailUtils.useFacebook;
        Assert.Equal("sam@example.org", MyEmailUtils.GetEmailAddress());
        // Logout puts back the Loggedout text and the profile sprite.
        Host.Click("Canvas/SharePanelContent/FBLogout");
        Assert.Equal("Loggedout", TextOf("Canvas/SharePanelContent/FBUsername"));
        Assert.Equal("profile", Find("Canvas/SharePanelContent/FBProfilePic").GetComponent<Image>().sprite.name);
        Assert.False(FB.IsLoggedIn);
        NoExceptions();
    }

    [Fact]
    public void ShareTogglesItsPanelAndHighlightClosingTheOthers()
    {
        Open();
        // Data and then Sunshine open the data and range panels. Share must hide those and the
        // toolbox and move the highlight, and a second Share hides its own panel again.
        Host.Click("Canvas/Data");
        Host.Click("Canvas/DataPanelContent/Sunshine");
        Host.Click("Canvas/Share");
        Func<string, string, bool> hidden = (path, flag) => Find(path).GetComponent<Animator>().GetBool(flag);
        Assert.False(hidden("Canvas/SharePanelContent", "isHiddenShare"));
        Assert.True(hidden("Canvas/DataPanelContent", "isHiddenData") && hidden("Canvas/RangePanelContent", "isHiddenRange") && hidden("Canvas/ToolBoxPanelContent", "isHidden"));
        Assert.Equal((1f, 0f), (AlphaOf("Canvas/ShareHighlight"), AlphaOf("Canvas/DataHighlight")));
        Host.Click("Canvas/Share");
        Assert.True(hidden("Canvas/SharePanelContent", "isHiddenShare"));
        Assert.Equal(0f, AlphaOf("Canvas/ShareHighlight"));
        NoExceptions();
    }

    /// <summary>Shared straight after the capture, so the screenshot's message timer and FBUtils' overlap;
    /// the menu opened afterwards finds the album closed.</summary>
    [Fact]
    public async Task ShareUploadsTheScaledCapturePostsItAndRecordsThePost()
    {
        Open();
        LogIn();
        Host.Click("Canvas/Screenshot");
        string name = Path.GetFileName(Directory.GetFiles(DataFile("screenshots")).Single());
        Host.Click("Canvas/ScreenshotImage");
        // Sharing from the album closes the album at once, while the upload carries on over
        // frames.
        Host.Click("ScreenshotGallery/ShareScreenshotGallery");
        Assert.Null(Find("ScreenshotGallery"));
        WaitForPost();
        // The post's picture is the uploaded file's address, and fetching it through the proxy
        // returns the image.
        string url = "http://uploads.example/upload/upload/" + name;
        Assert.Equal(url, FB.Posts.Single().Picture);
        Texture2D uploaded = new Texture2D(1, 1);
        Assert.True(uploaded.LoadImage(await new HttpClient().GetByteArrayAsync(url)));
        // The uploaded picture is 476 by 714, smaller than the 1080 by 1920 capture.
        Assert.Equal((476, 714), (uploaded.width, uploaded.height));
        // The post id 1_1 is written into the shared capture's line.
        Assert.Equal(new[] { name + " 1_1 0 0 0 0 0 0" }, Shots());
        // The post adds 50 seeds, taking 100 to 150, and the journal gains the bonus entry and the
        // posting entry in that order.
        Assert.Equal(150, SeedUtils.GetSeedCount());
        string health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+0%);";
        Assert.Equal(new[] { "Seed bonus for FB post;Health: 100% (+0%);150 (+50);1;1", "Successfully posted to Facebook;" + health + "150(+50);5;1" }, Entries().TakeLast(2));
        Assert.Equal("Screenshot posted to Facebook", TextOf("Canvas/MessageBox/Text"));
        // The message is gone after 300 frames, and the menu's seed total then reads 150.
        Engine.Frames(300);
        Assert.Null(Find("Canvas/MessageBox"));
        Host.Click("Canvas/Menu");
        Assert.Equal("150 Seeds", TextOf("Canvas/MenuPanelContent/Seeds/SeedsTotal"));
        NoExceptions();
    }

    /// <summary>The album is opened again, on the newest capture, before the older one's post is made.</summary>
    [Fact]
    public void APostMadeWhileAnotherCaptureShowsIsSavedWithItsCapture()
    {
        // Old is shared and the album reopens on New before the upload ends, yet the post id must
        // land on Old's line and not on the capture that is showing.
        Open(false, Old + " 0 0 0", New + " 0 0 0");
        LogIn();
        Host.Click("Canvas/ScreenshotImage");
        Host.Click("ScreenshotGallery/ScreenshotImageLeft");
        Host.Click("ScreenshotGallery/ShareScreenshotGallery");
        Host.Click("Canvas/ScreenshotImage");
        WaitForPost();
        Assert.Equal(New, Shown());
        Assert.Equal(new[] { Old + " 1_1 0 0 0 0 0 0", New + " 0 0 0 0 0 0 0" }, Shots());
        Assert.Equal(150, SeedUtils.GetSeedCount());
        NoExceptions();
    }

    [Fact]
    public void ShareWhileLoggedOutAsksToLogInAndPostsNothing()
    {
        // Logged out, Share only shows the prompt in the data label; posts, the screenshots file
        // and seeds stay unchanged.
        Open(false, New + " 0 0 0");
        Host.Click("Canvas/ScreenshotImage");
        Host.Click("ScreenshotGallery/ShareScreenshotGallery");
        Engine.Frames(120);
        Assert.Equal(1f, AlphaOf("ScreenshotGallery/ScreenshotData"));
        Assert.Equal("Log in to Facebook to share your tree", TextOf("ScreenshotGallery/ScreenshotData"));
        Assert.Empty(FB.Posts);
        Assert.Equal(new[] { New + " 0 0 0 0 0 0 0" }, Shots());
        Assert.Equal(100, SeedUtils.GetSeedCount());
        NoExceptions();
    }

    /// <summary>The album opens on an unposted capture, which hides the counts, then browses to the post.</summary>
    [Fact]
    public void NewLikesAndCommentsOnAnOpenedPostGiveSeedsAndAreSaved()
    {
        // The stored 1 like and 0 comments against the post's live 3 and 2 bring one likes bonus
        // and one comments bonus, taking seeds from 100 to 500, and the live counts are written
        // back.
        FB.Posts.Add(new FB.Post { Id = "1_7", Likes = 3, Comments = 2 });
        Open(false, Old + " 1_7 1 0", New + " 0 0 0");
        LogIn();
        Host.Click("Canvas/ScreenshotImage");
        Host.Click("ScreenshotGallery/ScreenshotImageLeft");
        Assert.Equal(("Likes : 3", "Comments : 2"), (TextOf("ScreenshotGallery/FBLikes"), TextOf("ScreenshotGallery/FBComments")));
        Assert.Equal((1f, 1f), (AlphaOf("ScreenshotGallery/FBLikes"), AlphaOf("ScreenshotGallery/FBComments")));
        Assert.Equal(500, SeedUtils.GetSeedCount());
        Assert.Equal(new[] { "Seed bonus for FB likes 200;Health: 100% (+0%);300 (+100);1;1", "Seed bonus for FB comments 200;Health: 100% (+0%);500 (+100);1;1" }, Entries().TakeLast(2));
        Assert.Equal(new[] { Old + " 1_7 3 2 0 0 0 0", New + " 0 0 0 0 0 0 0" }, Shots());
        NoExceptions();
    }

    [Fact]
    public void FewerLikesThanBeforeGiveNothingAndAreSavedAsTheyAre()
    {
        FB.Posts.Add(new FB.Post { Id = "1_7", Likes = 3, Comments = 2 });
        // The stored 5 likes exceed the live 3, so no bonus and no journal entry follow the
        // planting, but the live 3 is still saved.
        Open(false, New + " 1_7 5 2");
        LogIn();
        Host.Click("Canvas/ScreenshotImage");
        Assert.Equal("Likes : 3", TextOf("ScreenshotGallery/FBLikes"));
        Assert.Equal(100, SeedUtils.GetSeedCount());
        Assert.Equal("Planted;Health: 100% (+0%);100(+0);0;1", Entries().Last());
        Assert.Equal(new[] { New + " 1_7 3 2 0 0 0 0" }, Shots());
        NoExceptions();
    }

    [Fact]
    public void LoggedOutAPostShowsItsStoredCountsAndFetchesNothing()
    {
        FB.Posts.Add(new FB.Post { Id = "1_7", Likes = 3, Comments = 2 });
        // Logged out, the stored counts are shown and share is disabled. Deleting the only capture
        // removes the screenshots file.
        Open(false, New + " 1_7 1 0");
        Host.Click("Canvas/ScreenshotImage");
        Assert.Equal(("Likes : 1", "Comments : 0"), (TextOf("ScreenshotGallery/FBLikes"), TextOf("ScreenshotGallery/FBComments")));
        Assert.False(On("ScreenshotGallery/ShareScreenshotGallery"));
        Assert.Equal(100, SeedUtils.GetSeedCount());
        Assert.Equal(new[] { New + " 1_7 1 0 0 0 0 0" }, Shots());
        Host.Click("ScreenshotGallery/DeleteScreenshot");
        Assert.False(File.Exists(DataFile("Trees/Screenshots0.txt")));
        NoExceptions();
    }
}
