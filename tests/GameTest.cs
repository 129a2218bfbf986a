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
}
