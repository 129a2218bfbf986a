/*
 * Plays the tree scene's toolbox as a player would and checks each tool's effect on the weather
 * readouts, journal, stock levels and saved files. A tool is opened and closed through its toolbox
 * button and run by clicking its object while frames pass. A run is applied and charged when it
 * stops, when its tool closes, or when another tool or the data panel takes over. Tools keep
 * flags, amounts and counts in static fields, so the constructor zeroes them by reflection before
 * each test and clears the list of played sounds.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The toolbox and its eight tools in the tree scene, used as a player would: open a tool
/// from the toolbox, click its object over frames, close it.</summary>
public class ToolTests : GameTest
{
    const string Panel = "Canvas/ToolBoxPanelContent/";

    /// <summary>
    /// Zeroes the matching statics, public or not, on the eight tool types: bools, names containing
    /// mountOf, names ending Count, and growMultiplier; Convert.ChangeType turns 0 into the field's
    /// own type, so bools become false and floats 0f.
    /// </summary>
    public ToolTests()
    {
        // The tools keep their running flags, amounts and counts in statics, which outlive a scene and a test.
        foreach (Type t in new[] { typeof(WateringCanMode), typeof(WateringCanEffect), typeof(LightBulbEffect), typeof(FertilizerEffect),
            typeof(GreenhouseEffect), typeof(TarpEffect), typeof(TimeScaleEffect), typeof(PruneEffect) })
            foreach (FieldInfo f in t.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static))
                if (f.FieldType == typeof(bool) || f.Name.Contains("mountOf") || f.Name.EndsWith("Count") || f.Name == "growMultiplier")
                    f.SetValue(null, Convert.ChangeType(0, f.FieldType));
        // Clearing the recorded sounds lets the prune tests expect exactly one clip, or none.
        AudioSource.played.Clear();
    }

    /// <summary>Opens the toolbox and presses a tool's button, which opens or closes that tool.</summary>
    static void Tool(string name) { Host.Click("Canvas/ToolBox"); Host.Click(Panel + name + "Button"); }
    /// <summary>A click on a tool's object, the given number of frames of use, and a click that stops it.</summary>
    static void Use(string obj, int frames) { Host.Mouse(obj); Engine.Frames(frames - 1); Host.Mouse(obj); }
    /// <summary>
    /// Counts only direct children of Tree that are themselves active; an empty prefix counts them
    /// all, which measures how many parts a prune removed.
    /// </summary>
    static int Active(string name) { return Find("Tree").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.name.StartsWith(name)); }
    /// <summary>
    /// Drops everything up to the first semicolon of the last journal line, so results start at the
    /// Used text.
    /// </summary>
    string Last() { string l = Journal().Last(); return l.Substring(l.IndexOf(';') + 1); }

    [Fact]
    public void ToolboxShowsTheStockAndClosesTheOtherPanelsAndTools()
    {
        OpenTree();
        // Levels set here show as the remaining labels with each tool's unit; the tarp's 10hrs is
        // its untouched stock.
        ToolUtils.water.SetLevel(7);
        ToolUtils.lightbulb.SetLevel(3);
        ToolUtils.fertilizer.SetLevel(2);
        ToolUtils.greenhouse.SetLevel(9);
        Host.Click("Canvas/Data");
        Host.Click("Canvas/ToolBox");
        // Opening the toolbox hides the data panel opened just before it and lights the toolbox
        // highlight.
        Assert.False(Find("Canvas/ToolBoxPanelContent").GetComponent<Animator>().GetBool("isHidden"));
        Assert.True(Find("Canvas/DataPanelContent").GetComponent<Animator>().GetBool("isHiddenData"));
        Assert.Equal(1f, AlphaOf("Canvas/ToolBoxHighlight"));
        Assert.Equal(new[] { "7mm", "3hrs", "2g", "9hrs", "10hrs" }, new[] { "WateringCan", "LightBulb", "Fertilizer", "Greenhouse", "Tarp" }
            .Select(t => TextOf(Panel + "Remaining" + t)));
        Host.Click("Canvas/ToolBox");
        Assert.True(Find("Canvas/ToolBoxPanelContent").GetComponent<Animator>().GetBool("isHidden"));
        Assert.Equal(0f, AlphaOf("Canvas/ToolBoxHighlight"));
        // The data button closes whichever tool is open, counting its running pour.
        Tool("WateringCan");
        Host.Mouse("WateringCan");
        // A click plus 99 frames pours 0.40mm, the same rate as 0.48mm after 119 frames and 1.10mm
        // in a 275-frame Use: 0.004mm a frame.
        Engine.Frames(99);
        Host.Click("Canvas/Data");
        Assert.Equal(TreeCreate.Tools.NoTool, TreeCreate.currentTool);
        Assert.Null(Find("WateringCan"));
        Assert.StartsWith("Used Watering Can and poured 0.40mm of water", Last());
        NoExceptions();
    }

    [Fact]
    public void WateringCanPoursUntilClickedAndClosingAppliesAndChargesIt()
    {
        OpenTree(weather: "10 20 50 70 20 40 0 6 10 12 20 3 15 0.4");
        Assert.Equal("NORedrainfall", SpriteOf("Canvas/DataPanelContent/Rain"));
        Tool("WateringCan");
        // While the can is open its button shows the pouring sprite.
        Assert.Equal("WateringCanPouring", SpriteOf(Panel + "WateringCanButton"));
        Use("WateringCan", 275);
        Assert.Equal("1.1mm rain (2 to 25)\nAvg 61% humidity (45 to 80)", TextOf("Canvas/CurrentToolData"));
        Tool("WateringCan");
        Assert.Null(Find("WateringCan"));
        Assert.Equal("", TextOf("Canvas/CurrentToolData"));
        // Closing applies the pour, moving the rain icon from the NORed to the MED sprite, and
        // charges one whole unit of stock, leaving 9 of 10.
        Assert.Equal("MEDrainfall", SpriteOf("Canvas/DataPanelContent/Rain"));
        Assert.Equal("1 mm", TextOf("Canvas/DataPanelContent/Rain/Text"));
        Assert.Equal("51% 71%", TextOf("Canvas/DataPanelContent/Humidity/Text"));
        Assert.Equal("Used Watering Can and poured 1.10mm of water and raised humidity by 1%;Health: 88% (+5%);100(+0);7;1", Last());
        Assert.Equal(9, ToolUtils.water.GetLevel());
        NoExceptions();
    }

    [Fact]
    public void LightBulbRaisesSunshineAndTakesWholeHours()
    {
        OpenTree(weather: "10 20 50 70 20 40 8 0 10 12 20 3 15 0.4");
        Assert.Equal("NORedsunshine", SpriteOf("Canvas/DataPanelContent/Sunshine"));
        Tool("LightBulb");
        Host.Mouse("LightBulb");
        Assert.NotNull(Find("LightBulb/LightBulbOn"));
        Engine.Frames(598);
        Host.Mouse("LightBulb");
        // Click, 598 frames and a second click produce 1.2 hours, yet the stock drops by one whole
        // hour, from 10 to 9.
        Assert.Equal("1.2hrs sunshine (4 to 10)", TextOf("Canvas/CurrentToolData"));
        Tool("LightBulb");
        Assert.Equal("MEDsunshine", SpriteOf("Canvas/DataPanelContent/Sunshine"));
        Assert.Equal("1 hrs", TextOf("Canvas/DataPanelContent/Sunshine/Text"));
        Assert.Equal("Used Light bulb and produced 1.20hrs of light;Health: 86% (+3%);100(+0);10;1", Last());
        Assert.Equal(9, ToolUtils.lightbulb.GetLevel());
        NoExceptions();
    }

    [Fact]
    public void FertilizerLowersTheAqiAndThePollutantsToTheirBand()
    {
        OpenTree(weather: "10 20 50 70 133 145 8 6 50 300 160 150 300 12");
        Tool("Fertilizer");
        // 400 frames lower the AQI by 13, and one unit of stock is charged.
        Use("Fertilizer", 400);
        Assert.Equal("126 AQI (0 to 101)", TextOf("Canvas/CurrentToolData"));
        Tool("Fertilizer");
        Assert.Equal("132 AQI", TextOf("Canvas/DataPanelContent/AirQuality/Text"));
        Assert.Equal(new[] { "205 PM10", "45.5 PM25", "145 O3", "131 SO2", "231 NO2", "11 CO" },
            new[] { "PM10", "PM25", "O3", "SO2", "NO2", "CO" }.Select(p => TextOf("Canvas/AQIPanelContent/" + p + "/Text")));
        Assert.Equal("Used Fertilizer and reduced AQI effect by 13;Health: 90% (+0%);100(+0);9;1", Last());
        Assert.Equal(9, ToolUtils.fertilizer.GetLevel());
        NoExceptions();
    }

    [Fact]
    public void GreenhouseWarmsAndDriesTheAirAndTakesItsTime()
    {
        OpenTree(weather: "3 6 80 90 20 40 8 6 10 12 20 3 15 0.4");
        Assert.Equal("NORedtemperature", SpriteOf("Canvas/DataPanelContent/Temperature"));
        Tool("Greenhouse");
        // 620 frames use 6 units of greenhouse stock, 10 to 4; the 310-frame run in a later test
        // uses 3, so the charge follows the run's length.
        Use("Greenhouse", 620);
        Assert.Equal("Avg 79% humidity (45 to 80)\nAvg 5.8C (12 to 26)", TextOf("Canvas/CurrentToolData"));
        Tool("Greenhouse");
        Assert.Equal("MEDtemperature", SpriteOf("Canvas/DataPanelContent/Temperature"));
        Assert.Equal("4C 7C", TextOf("Canvas/DataPanelContent/Temperature/Text"));
        Assert.Equal("75% 85%", TextOf("Canvas/DataPanelContent/Humidity/Text"));
        Assert.Equal("Used Greenhouse and Increased temperature by 1.3C  Reduced humidity by 6.2% ;Health: 84% (+4%);100(+0);6;1", Last());
        Assert.Equal(4, ToolUtils.greenhouse.GetLevel());
        NoExceptions();
    }

    [Fact]
    public void ShieldShadesWithTheBackgroundLightOnAndCoolsTheTree()
    {
        OpenTree();
        Tool("Tarp");
        Host.Mouse("Tarp");
        // The background light and the tarp's on-object stay while it shades; the light goes when
        // the second click stops it.
        Engine.Frames(1298);
        Assert.NotNull(Find("BackgroundLight"));
        Assert.NotNull(Find("Tarp/TarpOn"));
        Host.Mouse("Tarp");
        Assert.Null(Find("BackgroundLight"));
        Tool("Tarp");
        Assert.Equal("4 hrs", TextOf("Canvas/DataPanelContent/Sunshine/Text"));
        Assert.Equal("7C 17C", TextOf("Canvas/DataPanelContent/Temperature/Text"));
        // A 1.04-hour shade costs one unit, from 10 to 9.
        Assert.Equal("Used Shield and reduced sunshine by 1.04hrs - Reduced temperature by 2.7C;Health: 92% (-1%);100(+0);8;1", Last());
        Assert.Equal(9, ToolUtils.tarp.GetLevel());
        NoExceptions();
    }

    [Fact]
    public void TimescaleDialSpeedsGrowthAndIsJournalled()
    {
        OpenTree();
        Engine.Frames(20);
        Tool("Timescale");
        for (int i = 0; i < 4; i++)
        {
            // Each click raises the dial a step; over 12 frames the day advances by 12 times 1, 2,
            // 4 and then 16, so the third click moves it 48 while the readout shows x3.
            Host.Mouse("TimeScale");
            int day = TreeCreate.currentDay;
            Engine.Frames(12);
            Assert.Equal(day + 12 * new[] { 1, 2, 4, 16 }[i], TreeCreate.currentDay);
            // The readout divides currentDay by 12 and shows the click count, not the day
            // multiplier.
            Assert.Equal("Day : " + TreeCreate.currentDay / 12 + "    Timescale x" + (i + 1), TextOf("Canvas/CurrentToolData"));
        }
        Tool("Timescale");
        Assert.Null(Find("TimeScale"));
        Assert.Equal("Used Timescale;Health: 93% (+0%);100(+0);13;1", Last());
        NoExceptions();
    }

    [Fact]
    public void ShearsPruneABranchWithAllThatGrowsFromItAndTheCutIsSaved()
    {
        OpenTree(days: 20);
        Engine.Frames(200);
        int parts = Active("");
        Tool("Prune");
        Assert.Equal("Shears", SpriteOf(Panel + "PruneButton"));
        Host.Mouse("Tree/Branch1(Clone)4");
        Assert.Null(Find("Tree/Branch1(Clone)4"));
        Assert.NotNull(Find("Tree/Base(Clone)0"));
        // More than one part goes, so what grew from the cut branch is removed with it, while the
        // base stays.
        Assert.True(Active("") < parts - 1);
        Assert.Equal(new[] { "PruneClipSound" }, AudioSource.played);
        Tool("Prune");
        Assert.Equal("ShearsClosed", SpriteOf(Panel + "PruneButton"));
        Assert.Equal("Used Shears to prune;Health: 93% (+0%);100(+0);11;1", Last());
        Host.Click("Canvas/BackButton");
        // Leaving the scene writes the cut: the last line of Prune0.txt holds 4 and a space, the
        // number in the branch's name.
        Assert.Equal("4 ", File.ReadAllLines(DataFile("Trees/Prune0.txt")).Last());
        NoExceptions();
    }

    [Fact]
    public void MicroscopeOpensASlideForALeafOrTheTrunkAndIsJournalledOnce()
    {
        GrowthUtils.SetCurrentHealthValue(0);   // leaves take their colour when health changes
        OpenTree();
        Engine.Frames(100);
        Tool("Microscope");
        Host.Mouse("Tree/Leaf(Clone)");
        Assert.Equal("Leaf shows no signs of extreme ill health. The overall health of the plant is very good, but you could probably check some of the weather values. The AQI is excellent. ",
            TextOf("SlidePage/SlideData"));
        Image pic = Find("SlidePage/SlideImage").GetComponent<Image>();
        Assert.Equal("Leaves0", pic.sprite.name);
        // Compared to 4 decimal places; the leaf's red tint comes from the health change.
        Assert.Equal(0.9825f, pic.color.r, 4);
        Host.Click("SlidePage/SlideClose");
        Assert.Null(Find("SlidePage"));
        Host.Mouse("Tree/Base(Clone)0");
        Assert.Equal("Please click on a leaf or blossom to analyse the health of the tree", TextOf("SlidePage/SlideData"));
        Assert.Equal("trunk01", SpriteOf("SlidePage/SlideImage"));
        Host.Click("SlidePage/SlideClose");
        // Looking at slides adds no lines; closing the microscope adds exactly one.
        int lines = Journal().Length;
        Tool("Microscope");
        Assert.Equal(lines + 1, Journal().Length);
        Assert.Equal("Used Microscope;Health: 93% (+0%);100(+0);12;1", Last());
        NoExceptions();
    }

    [Fact]
    public void ToolsOpenedAndClosedUnusedWriteNothingAndTakeNoStock()
    {
        OpenTree();
        int lines = Journal().Length;
        // Each button is pressed twice, opening and closing the tool with no click on its object.
        foreach (string tool in new[] { "WateringCan", "LightBulb", "Fertilizer", "Greenhouse", "Tarp", "Prune", "Timescale", "Microscope" })
        {
            Tool(tool);
            Tool(tool);
        }
        Assert.Equal(TreeCreate.Tools.NoTool, TreeCreate.currentTool);
        Assert.Equal(lines, Journal().Length);
        // Stock starts at 10 for each and stays there when nothing ran.
        Assert.All(new[] { ToolUtils.water, ToolUtils.lightbulb, ToolUtils.fertilizer, ToolUtils.greenhouse, ToolUtils.tarp }, t => Assert.Equal(10, t.GetLevel()));
        NoExceptions();
    }

    [Fact]
    public void WithNoWaterTheCanSaysSoForThreeSeconds()
    {
        OpenTree();
        ToolUtils.water.SetLevel(0);
        Tool("WateringCan");
        Assert.Equal("Watering Can not available. Buy more water", TextOf("Canvas/MessageBox/Text"));
        Assert.Equal("No", SpriteOf("Canvas/MessageBox/Icon"));
        // The message is still up at 170 frames and gone by 190, so it closes in that window.
        Engine.Frames(170);
        Assert.NotNull(Find("Canvas/MessageBox"));
        Engine.Frames(20);
        Assert.Null(Find("Canvas/MessageBox"));
        NoExceptions();
    }

    [Fact]
    public void APourStillRunningWhenAnotherToolOpensIsCounted()
    {
        OpenTree();
        Tool("WateringCan");
        Host.Mouse("WateringCan");
        // Opening the light bulb mid-pour closes the can and journals its 0.48mm run first.
        Engine.Frames(119);
        Tool("LightBulb");
        Assert.Equal(TreeCreate.Tools.LightBulbTool, TreeCreate.currentTool);
        Assert.Null(Find("WateringCan"));
        Assert.StartsWith("Used Watering Can and poured 0.48mm of water and raised humidity by 1%;", Last());
        NoExceptions();
    }

    [Fact]
    public void AStoppedRunIsAppliedOnceNotAgainWhenAnotherToolOpens()
    {
        OpenTree();
        Tool("Greenhouse");
        // The second Use click stops the run and closing applies it; opening the light bulb
        // afterwards must not apply it again, so one journal line and a charge of 3, from 10 to 7.
        Use("Greenhouse", 310);
        Tool("Greenhouse");
        Tool("LightBulb");
        Assert.Single(Journal(), l => l.Contains("Used Greenhouse"));
        Assert.Equal(10.651, TreeCreate.minTemp, 3);
        Assert.Equal(20.651, TreeCreate.maxTemp, 3);
        Assert.Equal(7, ToolUtils.greenhouse.GetLevel());
        NoExceptions();
    }

    [Fact]
    public void ClosingAToolWhileItRunsAppliesTheRunAndStopsIt()
    {
        OpenTree();
        Tool("WateringCan");
        Host.Mouse("WateringCan");
        Engine.Frames(119);
        // Closing mid-pour applies the run; the next open with 60 idle frames leaves the readout
        // empty, and the close after it writes nothing.
        Tool("WateringCan");
        Assert.StartsWith("Used Watering Can and poured 0.48mm of water", Last());
        int lines = Journal().Length;
        Tool("WateringCan");
        Engine.Frames(60);
        Assert.Equal("", TextOf("Canvas/CurrentToolData"));
        Tool("WateringCan");
        Assert.Equal(lines, Journal().Length);
        NoExceptions();
    }

    [Fact]
    public void FertilizerStopsAtItsStockInAqiPointsAndTheRunIsStillCharged()
    {
        OpenTree();
        // One unit of stock is worth 10 AQI points; the run stops there with no second click and
        // closing still charges it, leaving 0.
        ToolUtils.fertilizer.SetLevel(1);
        Tool("Fertilizer");
        Host.Mouse("Fertilizer");
        Engine.Frames(400);
        Assert.EndsWith("\nYou have used up all the fertilizer", TextOf("Canvas/CurrentToolData"));
        Tool("Fertilizer");
        Assert.StartsWith("Used Fertilizer and reduced AQI effect by 10;", Last());
        Assert.Equal(new[] { 10, 30 }, new[] { TreeCreate.minAQI, TreeCreate.maxAQI });
        Assert.Equal(0, ToolUtils.fertilizer.GetLevel());
        NoExceptions();
    }

    /// <summary>A run that stops at the stock is banked, so clicking the tool again neither loses it nor leaves it uncharged.</summary>
    [Theory]
    [InlineData("Fertilizer", 310)]
    [InlineData("LightBulb", 510)]
    [InlineData("Greenhouse", 110)]
    [InlineData("Tarp", 1260)]
    public void ARunThatUsesUpTheStockIsChargedWhenTheToolIsClickedAgain(string tool, int frames)
    {
        OpenTree();
        // Reads the public static stock field named by the lowercased tool, such as fertilizer or
        // lightbulb, as a ToolUtils.Tool.
        ToolUtils.Tool stock = (ToolUtils.Tool)typeof(ToolUtils).GetField(tool.ToLower()).GetValue(null);
        stock.SetLevel(1);
        Tool(tool);
        Host.Mouse(tool);
        // The frame counts run past one unit of stock, so the run has already stopped itself by
        // now.
        Engine.Frames(frames);
        Assert.Contains("You have used up", TextOf("Canvas/CurrentToolData"));
        // The tarp's background light goes out when its stock runs out, not only on a click.
        if (tool == "Tarp") Assert.Null(Find("BackgroundLight"));
        // This click comes after the run ended itself; closing the tool must still charge the
        // banked run, leaving 0.
        Host.Mouse(tool);
        Engine.Frames(5);
        Tool(tool);
        Assert.Equal(0, stock.GetLevel());
        NoExceptions();
    }

    [Fact]
    public void FertilizerSpreadsAgainInALaterSessionAfterTheAqiReachedZero()
    {
        OpenTree(weather: "10 20 50 70 0 4 8 6 10 12 20 3 15 0.4");
        Tool("Fertilizer");
        // The first session drives the AQI to 0; closing and reopening starts a new session whose
        // 20 frames still journal a reduction of 1.
        Use("Fertilizer", 120);
        Assert.StartsWith("0 AQI", TextOf("Canvas/CurrentToolData"));
        Tool("Fertilizer");
        Tool("Fertilizer");
        Use("Fertilizer", 20);
        Tool("Fertilizer");
        Assert.StartsWith("Used Fertilizer and reduced AQI effect by 1;", Last());
        NoExceptions();
    }

    [Fact]
    public void LeavesCannotBePruned()
    {
        OpenTree(days: 20);
        Engine.Frames(200);
        int leaves = Active("Leaf");
        Tool("Prune");
        // With the shears open, a click on a leaf cuts nothing and plays no clip.
        Host.Mouse("Tree/Leaf(Clone)");
        Assert.Equal(leaves, Active("Leaf"));
        Assert.Empty(AudioSource.played);
        Tool("Prune");
        Host.Click("Canvas/BackButton");
        // With no cut, the last line of the prune file is empty.
        Assert.Equal("", File.ReadAllLines(DataFile("Trees/Prune0.txt")).Last());
        NoExceptions();
    }

    [Fact]
    public void TheFifthClickOnTheDialStopsGrowthAndTheSixthStartsAgainAtOne()
    {
        OpenTree();
        Engine.Frames(20);
        Tool("Timescale");
        // The fifth click stops growth, so 60 frames leave the day unchanged; the sixth returns to
        // x1, and that click itself moves the day on by one.
        for (int i = 0; i < 5; i++) Host.Mouse("TimeScale");
        int day = TreeCreate.currentDay;
        Engine.Frames(60);
        Assert.Equal(day, TreeCreate.currentDay);
        Host.Mouse("TimeScale");
        Assert.Equal(day + 1, TreeCreate.currentDay);
        Assert.EndsWith("Timescale x1", TextOf("Canvas/CurrentToolData"));
        NoExceptions();
    }
}
