using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine and data folder for each test, the game's log kept, and the game's static state
/// that the tests rely on set back to its start.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected readonly List<string> log = new List<string>();

    static WebHostStandIn web;

    /// <summary>The web host stand-in, one for the whole run, that every web request reaches through the proxy setting.</summary>
    protected static WebHostStandIn Web
    {
        get
        {
            if (web != null) return web;
            web = WebHostStandIn.Start(Path.Combine(Engine.Root, "stubs", "Servers", "web"), Path.Combine(Path.GetTempPath(), "game-tests-uploads"), 0);
            HttpClient.DefaultProxy = WebRequest.DefaultWebProxy = new WebProxy(web.ProxyAddress);
            return web;
        }
    }

    protected GameTest()
    {
        typeof(GlobalControl).Assembly.GetTypes();
        _ = Web;
        Engine.Log = log.Add;
        Engine.Reset(data);
        GlobalControl.Instance = null;
        DataActions.DeleteAllDataToFix();
        // What the scenes keep in statics outlives a scene and a test: no tree picked, no page open.
        SetStatic(typeof(PickTree), "lastIndex", -1);
        SetStatic(typeof(DeleteTree), "lastIndex", -1);
        foreach (var page in new[] { (typeof(OpenPurchase), "purchaseIsOpen"), (typeof(OpenSettings), "settingsAreOpen"),
            (typeof(OpenJournal), "journalOpen"), (typeof(OpenSurvey), "surveyOpen"), (typeof(ShowScreenshots), "albumIsOpen") })
            SetStatic(page.Item1, page.Item2, false);
        MyWindowManagement.liveDataOpen = false;
    }

    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).SetValue(null, value);
    }

    public void Dispose()
    {
        Engine.Reset(Path.Combine(data, "after"));
        try { Directory.Delete(data, true); } catch (IOException) { }
    }

    /// <summary>Starts a scene as the Player does, ready for input.</summary>
    protected void Start(string scene)
    {
        Engine.Start(scene);
        Engine.Settle();
    }

    protected static GameObject Find(string path) { return GameObject.Find(path); }
    protected static string TextOf(string path) { return Find(path).GetComponent<Text>().text; }
    protected static float AlphaOf(string path) { return Find(path).GetComponent<CanvasRenderer>().GetAlpha(); }
    protected string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
    protected string DataFile(string name) { return Path.Combine(data, name); }

    /// <summary>A fine day's readings: minTemp maxTemp minHumidity maxHumidity minAQI maxAQI rain sunshine PM25 PM10 O3 SO2 NO2 CO.</summary>
    protected const string FineWeather = "10 20 50 70 20 40 8 6 10 12 20 3 15 0.4";

    /// <summary>Plants Fern the oak in slot 0 at Dublin with 100 seeds, last used the given days ago, with a
    /// data line for each of the last days (today's last, as GetInternetData leaves it), the given pruned parts
    /// and the planting in its journal; setup changes the list before it is saved; the first idleDays lines have
    /// growth factor 0. Then opens it as ReopenTree does. Today's data is on file, so GetInternetData would only
    /// pass through.</summary>
    protected void OpenTree(Action<ReadTree> setup = null, string weather = FineWeather, int days = 1, int lastUsed = 0, string pruned = "", int idleDays = 0)
    {
        ReadTree r = new ReadTree();
        r.LoadTreeList();
        r.SetTreeListEntry(0, "Fern", "oak", 0.5f);
        r.SetDataSource(0, "Dublin");
        r.SetSeeds(100, 0);
        r.SetLastAppUseDate(DateTime.Now.AddDays(-lastUsed), 0);
        setup?.Invoke(r);
        r.ComposeAndSaveTreeListUpdate();
        string line = " 0.3 " + weather + " 90.00 18 18 18 18 18";
        File.WriteAllLines(DataFile("Trees/Tree0.txt"), Enumerable.Range(0, days).Reverse()
            .Select(d => DateTime.Now.AddDays(-d).ToString("yyyy-MM-dd") + string.Concat(Enumerable.Repeat(days - d <= idleDays ? line.Replace(" 0.3 ", " 0 ") : line, 2))));
        File.WriteAllText(DataFile("Trees/Prune0.txt"), pruned + "\n");
        File.WriteAllText(DataFile("Trees/Journal0.txt"), "2024-01-01-10:00:00;Planted;Health: 100% (+0%);100(+0);0;1\n");
        ReopenTree();
    }

    /// <summary>Opens tree 0 from the tree list as OK does, starting Main unless the list is showing, and
    /// loads the tree scene straight after.</summary>
    protected void ReopenTree()
    {
        if (Scene != "NewOrOld") Start("Main");
        PickTree pick = Find("Canvas/Tree0").GetComponent<PickTree>();
        pick.PickSelectedTree(0);
        pick.NextScene();
        SetStatic(typeof(PickTree), "lastIndex", -1);   // the tests that follow start with no tree picked
        UnityEngine.SceneManagement.SceneManager.LoadScene("LSystemTree");
        Engine.Settle();
    }

    /// <summary>Tree 0's journal lines.</summary>
    protected string[] Journal() { return File.ReadAllLines(DataFile("Trees/Journal0.txt")); }
    protected static string SpriteOf(string path) { return Find(path).GetComponent<Image>().sprite.name; }
    /// <summary>Fails on the first logged line that tells of an exception.</summary>
    protected void NoExceptions() { foreach (string l in log) if (l.Contains("Exception")) Assert.Fail(l); }
}
