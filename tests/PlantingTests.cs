/*
 * Runs the planting flow through its scenes: naming a new tree, choosing a pin on PickLocation,
 * the tutorial, and GetInternetData fetching today's weather and air quality over HTTP through the
 * proxy set up in GameTest. Each location name gets its own reply from the local web host. Sydney
 * and Singapore succeed, while Lima, Reykjavik, Nairobi, Oslo, Quito and Cairo bring out each
 * error message. The tests then read the tree's data file, journal and saved tree list.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Location pins, planting, the tutorial and today's weather through the web host stand-in.</summary>
public class PlantingTests : GameTest
{
    /// <summary>A new oak named Fred, through the NewTree screen, on to PickLocation.</summary>
    void NewTreeToPickLocation()
    {
        Start("Main");
        Host.Click("Canvas/NewTree");
        Host.Click("Canvas/Oak");
        Host.Type("Canvas/InputField", "Fred");
        Host.Click("Canvas/OKButton");
    }

    /// <summary>
    /// The file name comes from GlobalControl, so it is valid only after the NewTree screen has set
    /// it.
    /// </summary>
    string TreeFile() { return DataFile("Trees/" + GlobalControl.Instance.currentFile); }

    /// <summary>Plants at a location with the tutorial skipped, so the next scene fetches today's data.</summary>
    void PlantAt(string location)
    {
        NewTreeToPickLocation();
        // With the video skipped, StartButton leads to GetInternetData. The loop allows up to 300
        // frames for the download, and one more frame lets the next scene start.
        Host.Toggle("Canvas/SkipVideo", true);
        GlobalControl.Instance.currentLocation = location;
        Host.Click("Canvas/StartButton");
        for (int i = 0; i < 300 && Scene == "GetInternetData"; i++) Engine.Frame();
        Engine.Frame();
    }

    [Fact]
    public void PinsArePlacedFromTheDownloadedList()
    {
        NewTreeToPickLocation();
        Assert.Equal("PickLocation", Scene);
        Transform pins = Find("Scene").transform;
        // Pins are made in the downloaded list's order, so child order is checked as well as
        // names.
        Assert.Equal(new[] { "Dublin", "Singapore", "Sydney", "Lima", "Reykjavik" }, Enumerable.Range(0, pins.childCount).Select(i => pins.GetChild(i).name));
        Assert.Equal(new Vector3(3, -1, 28), Find("Scene/Singapore").transform.position);
    }

    [Fact]
    public void TapOrClickOnAPinChoosesItsLocation()
    {
        NewTreeToPickLocation();
        Host.Tap(Host.ScreenPoint("Scene/Sydney"));
        Assert.Equal("Sydney", GlobalControl.Instance.currentLocation);
        Assert.Equal("Sydney", TextOf("Canvas/Location"));
        // A tap on a UI element over the map leaves the chosen location as it was.
        Host.Tap(Host.ScreenPoint("Canvas/Title"));
        Assert.Equal("Sydney", TextOf("Canvas/Location"));
        Assert.Equal(1, Host.Tap(new Vector2(1060, 1900)));   // on nothing: only the camera rig's gesture takes it
        Assert.Equal("Sydney", TextOf("Canvas/Location"));
        Host.Mouse("Scene/Dublin");
        Assert.Equal("Dublin", GlobalControl.Instance.currentLocation);
        // A horizontal drag of 540 pixels leaves the pivot's yaw at 100 degrees, and a 1.1 pinch
        // leaves the camera at z 1.5.
        Host.Drag(540, 0);
        Assert.Equal(100f, Find("CameraRig/Pivot").transform.localEulerAngles.y, 3);
        Host.Pinch(1.1f);
        Assert.Equal(1.5f, Find("CameraRig/Pivot/Camera").transform.localPosition.z, 3);
        NoExceptions();
    }

    [Fact]
    public void PickLocationShowsTheStoredOptions()
    {
        Start("Main");
        GlobalControl.Instance.currentSkipVideo = true;
        // The scene is loaded directly, so the toggles can only show GlobalControl's stored
        // options: skip on, hide icons off.
        Engine.Start("PickLocation");
        Engine.Settle();
        Assert.True(Find("Canvas/SkipVideo").GetComponent<Toggle>().isOn);
        Assert.False(Find("Canvas/HideIcons").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void PlantingSavesTheLocationAndStartsTheTutorial()
    {
        NewTreeToPickLocation();
        // Without a chosen location StartButton does not leave the scene.
        Host.Click("Canvas/StartButton");
        Assert.Equal("PickLocation", Scene);
        Host.Tap(Host.ScreenPoint("Scene/Dublin"));
        Host.Toggle("Canvas/HideIcons", true);
        Host.Click("Canvas/StartButton");
        // With skip left off, planting starts the tutorial movie, which Handheld.moviesPlayed
        // lists.
        Assert.Contains("tutorial.mp4", Handheld.moviesPlayed);
        Assert.Equal(100, GlobalControl.Instance.seeds);
        // The first journal line records the 100 starting seeds as a +100 change.
        Assert.Contains(";Planted seed;Health: 100%;100(+100);0;1", Journal()[0]);
        ReadTree saved = new ReadTree();
        saved.LoadTreeList();
        Assert.Equal("Dublin", saved.dataSource[0]);
        Assert.True(saved.GetHideIcons());
        Assert.False(saved.GetSkipVideo());
    }

    [Fact]
    public void SkipLeavesTheTutorialAtOnce()
    {
        Start("Main");
        Engine.Start("Tutorial");
        // With playMovie off the movie never starts, so only Skip can move the scene on.
        Find("Movie").GetComponent<PlayMovie>().playMovie = false;
        Host.Click("Canvas/Skip");
        Assert.Equal("GetInternetData", Scene);
    }

    [Fact]
    public void LoadingLabelCountsFramesUntilTheSceneLoads()
    {
        NewTreeToPickLocation();
        Host.Click("Canvas/Back");
        // The label gains dots while the scene loads: three by frame 11, and NewOrOld is reached
        // by frame 30.
        Assert.Equal("Loading", TextOf("Canvas/Loading"));
        Engine.Frames(11);
        Assert.Equal("Loading...", TextOf("Canvas/Loading"));
        Assert.Equal("PickLocation", Scene);
        Engine.Frames(19);
        Assert.Equal("NewOrOld", Scene);
    }

    [Fact]
    public void TodaysWeatherIsFetchedOnceAndWritten()
    {
        PlantAt("Sydney");
        // Today's line is space-separated, 43 fields with the date first. Fields 2 to 8 are min
        // and max temperature, min and max humidity, AQI twice, and rain. Field 10 is PM25, and
        // all of them match the journal lines below.
        string[] day = File.ReadAllText(TreeFile()).Split(' ');
        Assert.Equal(43, day.Length);
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), day[0]);
        Assert.Equal(new[] { "19.5", "33", "35", "62", "168", "168", "0" }, day.Skip(2).Take(7));
        Assert.Equal("72.35", day[10]);
        Assert.True(File.Exists(DataFile("Trees/" + GlobalControl.Instance.currentPrune)));
        string[] journal = Journal();
        Assert.Contains("Weather   Temperature 19.5C / 33C   Humidity 35% / 62%   Rainfall 0mm   Sunshine 12.93hrs", journal[1]);
        Assert.Contains(";AQI 168   PM25 72.35   PM10 111   O3 47.5   SO2 4   NO2 26   CO 650;", journal[2]);
        Assert.Equal("LSystemTree", Scene);
        ReadTree saved = new ReadTree();
        saved.LoadTreeList();
        Assert.True(saved.GetSkipVideo());

        Start("Main");
        Engine.Start("GetInternetData");
        Engine.Frames(10);
        // A second GetInternetData run on the same day only logs that the data is already there
        // and adds no line.
        Assert.Contains(";Weather and AQI data have already been downloaded;", Journal().Last());
        Assert.Single(File.ReadAllLines(TreeFile()));
    }

    [Fact]
    public void TodaysWeatherReadsTheSameUnderACommaDecimalLocale()
    {
        System.Globalization.CultureInfo before = System.Globalization.CultureInfo.CurrentCulture;
        // The line is written in the current culture, so 19.5 appears as 19,5. The culture is
        // restored in finally because later tests share it.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            PlantAt("Sydney");
            Assert.Equal(new[] { "19,5", "33", "35", "62" }, File.ReadAllText(TreeFile()).Split(' ').Skip(2).Take(4));
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = before; }
    }

    [Fact]
    public void MissingPollutantsAreLeftOutAndAGoodHistoryBringsSeeds()
    {
        NewTreeToPickLocation();
        Directory.CreateDirectory(DataFile("Trees"));
        // Two earlier days, each with 95 in field 37 and 1 in the other 41 fields, bring the
        // excellent-health seed bonus, whose increment is 80.
        string earlier = string.Concat(Enumerable.Repeat(" 1", 36)) + " 95" + string.Concat(Enumerable.Repeat(" 1", 5)) + "\n";
        File.WriteAllText(TreeFile(), "2026-01-01" + earlier + "2026-01-02" + earlier);
        Host.Toggle("Canvas/SkipVideo", true);
        GlobalControl.Instance.currentLocation = "Singapore";
        Host.Click("Canvas/StartButton");
        Engine.Frames(60);
        string[] journal = Journal();
        Assert.Contains(";Seed bonus for excellent health;", journal[1]);
        Assert.Equal(80, SeedUtils.GetLastSeedIncrement());
        // Singapore's reply leaves out the pollutants, so the entry holds only AQI 58, and today's
        // line joins the two earlier ones.
        Assert.Contains(";AQI 58;", journal.Last());
        Assert.Equal(3, File.ReadAllLines(TreeFile()).Length);
    }

    [Fact]
    public void WithoutAConnectionTheTreeOpensWithItsOldData()
    {
        NewTreeToPickLocation();
        Host.Toggle("Canvas/SkipVideo", true);
        GlobalControl.Instance.currentLocation = "Dublin";
        // Nothing answers on loopback port 9, so every request fails as it would offline. The
        // proxy is process-wide, so finally sets it back.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
        try
        {
            Host.Click("Canvas/StartButton");
            Engine.Frames(3);
            Assert.True(Find("Canvas/NoInternetDialog").GetComponent<Text>().enabled);
            Engine.Frames(40);
        }
        finally { WebRequest.DefaultWebProxy = new WebProxy(Web.ProxyAddress); }
        // Without a download no data file is written, and the tree scene still opens on what it
        // had.
        Assert.False(File.Exists(TreeFile()));
        Assert.Equal("LSystemTree", Scene);
        Engine.Frames(30);
        Host.Click("Canvas/BackButton");
        Assert.Equal("NewOrOld", Scene);
        NoExceptions();
    }

    [Fact]
    public void UnknownLocationOrUnreachableAirQualityShowTheError()
    {
        // Lima fails only on AQI, Reykjavik on both, and Nairobi, which is not in the pin list,
        // also fails on AQI.
        PlantAt("Lima");
        Assert.Equal("ErrorScene", Scene);
        Assert.Equal("Failed to Collect AQI Data\n\nPlease Try Again", TextOf("Canvas/ErrorMessage"));
        PlantAt("Reykjavik");
        Assert.Equal("ErrorScene", Scene);
        Assert.Equal("Failed to Collect AQI and Weather Data\n\nPlease Try Again", TextOf("Canvas/ErrorMessage"));
        // Each PlantAt makes a new tree, so Reykjavik's journal is the second one, which records
        // the double failure with health unknown.
        Assert.Contains(";Failed To Collect AQI and Weather Data;Health: unknown;unknown;15;1", File.ReadAllLines(DataFile("Trees/Journal1.txt")).Last());
        PlantAt("Nairobi");
        Assert.Equal("ErrorScene", Scene);
        Assert.Equal("Failed to Collect AQI Data\n\nPlease Try Again", TextOf("Canvas/ErrorMessage"));
        NoExceptions();
    }

    [Fact]
    public void MissingOrIncompleteWeatherPagesShowTheError()
    {
        // Each of these names gets a missing or incomplete weather reply, while air quality
        // succeeds.
        foreach (string location in new[] { "Oslo", "Quito", "Cairo" })
        {
            PlantAt(location);
            Assert.Equal("ErrorScene", Scene);
            Assert.Equal("Failed to Collect Weather Data\n\nPlease Try Again", TextOf("Canvas/ErrorMessage"));
        }
        NoExceptions();
    }

    [Fact]
    public void ConnectingFadesWhileWorking()
    {
        Start("Main");
        Engine.Start("GetInternetData");
        Engine.Frames(3);
        // By the third frame the Connecting label has faded to alpha 0.8.
        Assert.Equal(0.8f, Find("Canvas/Connecting").GetComponent<Text>().color.a, 3);
    }
}
