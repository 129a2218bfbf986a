/*
 * Drives the tree scene's survey and score through its UI and checks what reaches a local SMTP
 * server, whose received messages the tests read as numbered .eml files in its mail folder. Each
 * test opens a tree with chosen email and survey settings, points the scene's OpenSurvey component
 * at that server's port, then answers and submits through toggles and clicks. The tests check the
 * mail folder, the message box, the saved flags, the seed count and the journal. The server starts
 * once per process and is shared by all tests, so the constructor clears it before each one.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Facebook.Unity;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The survey and the score, from the tree scene's menu to the SMTP stand-in.</summary>
public class SurveyTests : GameTest
{
    /// <summary>
    /// Created on first use by the Smtp property and, being static, kept for every later test in
    /// the process.
    /// </summary>
    static SmtpStandIn smtp;

    /// <summary>One SMTP stand-in for the run, with the certificate that stubs/test.sh makes trusted.</summary>
    static SmtpStandIn Smtp
    {
        get
        {
            if (smtp != null) return smtp;
            // Takes the directory of SSL_CERT_FILE and expects localhost.crt and localhost.key
            // beside it; when the variable is unset the throw expression stops the run before any
            // server starts.
            string cert = Path.GetDirectoryName(Environment.GetEnvironmentVariable("SSL_CERT_FILE") ?? throw new InvalidOperationException("run through stubs/test.sh, which sets SSL_CERT_FILE"));
            // The mail folder sits under the temp path and is named by process id, so two runs at
            // once keep their mail apart; tests take the port from Smtp.Port, not from the 0
            // passed here.
            smtp = SmtpStandIn.Start(Path.Combine(Path.GetTempPath(), "game-tests-mail", Environment.ProcessId.ToString()), Path.Combine(cert, "localhost.crt"), Path.Combine(cert, "localhost.key"), 0);
            return smtp;
        }
    }

    /// <summary>
    /// The recipient every mail is checked against; BusyOnce and Refuse are keyed on it too.
    /// </summary>
    const string To = "survey@survey.example";

    /// <summary>
    /// xUnit builds a new instance for each test, so this resets the shared server every time: a
    /// refusal left by one test would fail the next test's sends, and leftover files would break
    /// Mail().Single().
    /// </summary>
    public SurveyTests()
    {
        Smtp.ClearRefusals();
        foreach (string f in Directory.GetFiles(Smtp.MailFolder)) File.Delete(f);
    }

    /// <summary>Fern, used today; the survey and email settings as given, and Ash in slot 1 with its seeds.
    /// Opened from the tree list, the survey pointed at the stand-in.</summary>
    void Open(int whichEmail = 0, string email = "", bool surveyComplete = false, int otherSeeds = 0)
    {
        // The lambda sets the saved tree data before the scene loads; the tree in slot 1 supplies
        // the extra seeds the score adds in.
        OpenTree(r =>
        {
            r.SetTreeListEntry(1, "Ash", "cherry", 0.2f);
            r.SetDataSource(1, "Sydney");
            r.SetSeeds(otherSeeds, 1);
            r.SetWhichEmail(whichEmail);
            r.SetEmail(email);
            r.SetSurveyComplete(surveyComplete);
        });
        // Looked up after OpenTree so the placeholder exists in the loaded scene; without it the
        // send would go to whatever port the scene holds.
        Find("SurveyPlaceHolder").GetComponent<OpenSurvey>().port = Smtp.Port;
    }

    static void Menu(string button)
    {
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/" + button);
    }

    /// <summary>Turns on, in each question's row, the toggle of the given index, as a player taps it.</summary>
    static void Answer(params int[] answers)
    {
        // Rows carry a 1-based #n suffix, so Answer(0, 2) turns on Answer0 in row 1 and Answer2 in
        // row 2; rows past the given answers stay untouched, which is how a test leaves a question
        // unanswered.
        for (int i = 0; i < answers.Length; i++)
            Host.Toggle("SurveyCanvas/Scroll/Content/SurveyEntry(Clone)#" + (i + 1) + "/Answer" + answers[i], true);
    }

    static string[] Mail()
    {
        // Sorts by the numeric file name so 10.eml follows 2.eml, where a string sort would put it
        // first; a non-numeric .eml name makes int.Parse throw.
        return Directory.GetFiles(Smtp.MailFolder, "*.eml").OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))).Select(File.ReadAllText).ToArray();
    }

    static void AssertMail(string mail, string from, string subject, string body)
    {
        // Headers end in CRLF; the From display name is fixed while the address depends on the
        // email setting.
        Assert.Contains("From: \"Tree Survey\" <" + from + ">\r\nTo: " + To + "\r\n", mail);
        Assert.Contains("\r\nSubject: " + subject + "\r\n", mail);
        // The body must follow the blank line ending the headers and be the message's last line,
        // so the answers form the whole body.
        Assert.EndsWith("\r\n\r\n" + body + "\r\n", mail);
    }

    static string Box { get { return TextOf("Canvas/MessageBox/Text"); } }
    /// <summary>
    /// Counts every Exception log line since the test began, so the count only grows: the
    /// unreachable-server test expects 1, then 2.
    /// </summary>
    int Exceptions { get { return log.Count(l => l.Contains("Exception")); } }

    [Fact]
    public void SurveyFromTheSettingsAddressIsMailedRewardedAndJournalled()
    {
        // Open() gives no address, so one is typed into the settings page before the survey opens.
        Open();
        Menu("SettingsButton");
        Host.Toggle("SettingsPage/UserDefined", true);
        Host.Type("SettingsPage/EmailAddress", "fern@example.com");
        Host.Click("SettingsPage/CloseSettings");
        Menu("Survey");
        SurveyEntry[] rows = Find("SurveyCanvas/Scroll/Content").GetComponentsInChildren<SurveyEntry>();
        Assert.Equal(5, rows.Length);
        Assert.Equal(new[] { "How easy was it to plant your tree?", "Hard", "Easy" }, new[] { rows[0].question.text, rows[0].minimum.text, rows[0].maximum.text });
        // One answer per row; the mailed body joins the chosen indices with semicolons in row
        // order.
        Answer(0, 2, 1, 4, 3);
        Host.Click("SurveyCanvas/SurveySave");
        AssertMail(Mail().Single(), "fern@example.com", "Survey", "0;2;1;4;3");
        Assert.Equal("Survey Sent", Box);
        Assert.Null(Find("SurveyCanvas"));
        Assert.True(GlobalControl.Instance.surveyComplete);
        // Seeds start at 100 and the survey adds 200, matching the journal's 300(+200).
        Assert.Equal(300, SeedUtils.GetSeedCount());
        string journal = File.ReadAllLines(DataFile("Trees/Journal0.txt")).Last();
        // Substring(20) skips the line's first 20 characters so the check starts at the entry
        // text; health is read live rather than fixed.
        Assert.Equal("Completed Survey;Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+0%);300(+200);17;1", journal.Substring(20));
        // Once the survey is done, the canvas built for the next open is the score page.
        Assert.Equal("Score", MyGameObjectManagement.GetSurveyCanvas().transform.Find("SurveyTitle").GetComponent<Text>().text);
        NoExceptions();
    }

    [Fact]
    public void ScoreIsBothTreesSeedsSentOnceAndTheFlagsAreSavedOnLeave()
    {
        // Survey already done and 40 seeds on the slot-1 tree, so the score is 100 on the open
        // tree plus 40, which is 140.
        Open(GlobalStrings.EmailSetting.USER_DEFINED, "fern@example.com", surveyComplete: true, otherSeeds: 40);
        Menu("Survey");
        Assert.Equal("Your current score is 140\n\nYou can only submit your score once.\n\nPress tick for yes, cross for no.",
            TextOf("SurveyCanvas/Scroll/Content/ScoreEntry(Clone)/Score"));
        Host.Click("SurveyCanvas/SurveySave");
        AssertMail(Mail().Single(), "fern@example.com", "Score", "140");
        Assert.Equal("Score Sent", Box);
        Host.Click("Canvas/Menu");
        // With both sent, the menu entry changes text, and clicking it opens nothing and leaves
        // the menu shown.
        Assert.Equal("Survey and Score sent", TextOf("Canvas/MenuPanelContent/Survey/SurveyText"));
        Host.Click("Canvas/MenuPanelContent/Survey");
        Assert.Null(Find("SurveyCanvas"));
        Assert.False(Find("Canvas/MenuPanelContent").GetComponent<Animator>().GetBool("isHiddenMenu"));
        Host.Click("Canvas/Menu");
        // Leaving the scene saves the tree list; a fresh ReadTree loads it from disk to prove both
        // flags were written.
        Host.Click("Canvas/BackButton");
        ReadTree saved = new ReadTree();
        saved.LoadTreeList();
        Assert.True(saved.GetSurveyComplete() && saved.GetScoreSent());
        Assert.Single(Mail());
        NoExceptions();
    }

    [Fact]
    public void WithNoEmailTheMenuHidesAndTheMessageGoesAfterFourSeconds()
    {
        Open();
        Menu("Survey");
        // With no address the survey never opens: the menu hides and only the error shows.
        Assert.True(Find("Canvas/MenuPanelContent").GetComponent<Animator>().GetBool("isHiddenMenu"));
        Assert.Null(Find("Canvas/MenuPanelMask"));
        Assert.Null(Find("SurveyCanvas"));
        Assert.Equal("ERROR: Your email address is invalid\nPlease login to Facebook or set your email address in Settings ", Box);
        // The box is still up after 235 frames and gone by 245, so it closes in that window.
        Engine.Frames(235);
        Assert.NotNull(Find("Canvas/MessageBox"));
        Engine.Frames(10);
        Assert.Null(Find("Canvas/MessageBox"));
        NoExceptions();
    }

    [Fact]
    public void AnUnansweredQuestionShowsTheErrorClosesAndSendsNothing()
    {
        Open(GlobalStrings.EmailSetting.USER_DEFINED, "fern@example.com");
        Menu("Survey");
        // Only four answers, so row 5 stays empty.
        Answer(0, 1, 2, 3);
        Host.Click("SurveyCanvas/SurveySave");
        Assert.Equal("ERROR:\nAnswer all questions in survey.", Box);
        Assert.Null(Find("SurveyCanvas"));
        Assert.Empty(Mail());
        Assert.False(GlobalControl.Instance.surveyComplete);
        Menu("Survey");
        Assert.Equal(5, Find("SurveyCanvas/Scroll/Content").GetComponentsInChildren<SurveyEntry>().Length);
        // Reopening builds fresh rows, five again with no toggle on, so earlier answers are not
        // kept.
        Assert.DoesNotContain(Find("SurveyCanvas/Scroll/Content").GetComponentsInChildren<Toggle>(), t => t.isOn);
        NoExceptions();
    }

    [Fact]
    public void ABusyRecipientIsSentToOnceMoreFromTheFacebookAddress()
    {
        // SetAccount fixes the Facebook account, and the share panel's login makes its address the
        // sender under the Facebook setting.
        FB.SetAccount("Fern", "fern@fb.example");
        Open(GlobalStrings.EmailSetting.FACEBOOK_DEFINED);
        Host.Click("Canvas/Share");
        Host.Click("Canvas/SharePanelContent/FBLogin");
        // The recipient answers busy one time; a single mail still arrives and the survey counts
        // as sent, so the save tried once more after that reply.
        Smtp.BusyOnce(To);
        Menu("Survey");
        Answer(4, 3, 2, 1, 0);
        Host.Click("SurveyCanvas/SurveySave");
        AssertMail(Mail().Single(), "fern@fb.example", "Survey", "4;3;2;1;0");
        Assert.Equal("Survey Sent", Box);
        Assert.True(GlobalControl.Instance.surveyComplete);
        NoExceptions();
    }

    [Fact]
    public void UnreachableOrRefusedLeavesTheSurveyToBeAnsweredAgain()
    {
        Open(GlobalStrings.EmailSetting.USER_DEFINED, "fern@example.com");
        // Port 0 gets a free loopback port from the OS; stopping the listener leaves nothing
        // behind that port, so the send cannot connect.
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        OpenSurvey survey = Find("SurveyPlaceHolder").GetComponent<OpenSurvey>();
        survey.port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        Menu("Survey");
        Answer(1, 1, 1, 1, 1);
        Host.Click("SurveyCanvas/SurveySave");
        // The failed connection logs one SmtpException and leaves the survey open, so Save is
        // clicked again without reopening.
        Assert.Equal(1, Exceptions);
        Assert.Contains(log, l => l.StartsWith("System.Net.Mail.SmtpException"));
        survey.port = Smtp.Port;
        // Now the server is reachable but rejects the recipient, which logs
        // SmtpFailedRecipientException.
        Smtp.Refuse(To);
        Host.Click("SurveyCanvas/SurveySave");
        Assert.Equal(2, Exceptions);
        Assert.Contains(log, l => l.StartsWith("System.Net.Mail.SmtpFailedRecipientException"));
        Assert.Empty(Mail());
        Assert.False(GlobalControl.Instance.surveyComplete);
        // Neither failure mails anything, sets the flag or pays the 200 seeds, so the count stays
        // at its starting 100.
        Assert.Equal(100, SeedUtils.GetSeedCount());
        Smtp.ClearRefusals();
        Host.Click("SurveyCanvas/SurveySave");
        AssertMail(Mail().Single(), "fern@example.com", "Survey", "1;1;1;1;1");
        Assert.True(GlobalControl.Instance.surveyComplete);
    }
}
