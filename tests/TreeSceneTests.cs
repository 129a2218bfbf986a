/*
 * Opens the tree scene (LSystemTree) from a prepared list, tree history and weather through
 * OpenTree, then drives frames, clicks, toggles, sliders and keys to check growth, seed bonuses,
 * live-data panels, the menu, settings, journal, purchases and leaving. Leaving by Back, Exit or
 * Escape writes the tree's state to Tree0.txt and the list file, and ReopenTree loads that state
 * again. Open windows are tracked in shared flags such as MyWindowManagement.settingsOpen and
 * journalOpen, and the tests check that opening one window closes the others.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tree scene: growth, leaving, the menu, settings, journal, purchases, live data and its windows.</summary>
public class TreeSceneTests : GameTest
{
    /// <summary>Fern with the given seeds, last used the given days ago, with a data line for each of the last
    /// days, opened from the tree list as OK does.</summary>
    void Open(int days = 1, string weather = FineWeather, int seeds = 100, int lastUsed = 1, string pruned = "")
    {
        // Only the seed count of slot 0 is set before the list is saved; the other arguments go
        // straight to OpenTree.
        OpenTree(r => r.SetSeeds(seeds, 0), weather, days, lastUsed, pruned);
    }

    /// <summary>
    /// Panels are shown and hidden through Animator bools, where true means hidden.
    /// </summary>
    static bool Hidden(string path, string flag) { return Find(path).GetComponent<Animator>().GetBool(flag); }

    [Fact]
    public void TreeGrowsFromItsHistoryWithTheDaysBonusesAndTodaysWeather()
    {
        GrowthUtils.SetCurrentHealthValue(0);   // leaves take their colour when health changes
        OpenTree(r => r.SetSeeds(100, 0), days: 20, lastUsed: 1, idleDays: 2);   // it grows from its third day on
        Transform tree = Find("Tree").transform;
        float start = tree.Find("Base(Clone)0").localScale.x;
        Engine.Frames(200);
        Assert.True(tree.Find("Base(Clone)0").localScale.x > start * 10);
        // Every child must be a Base, Trunk1 to Trunk4, Branch1 to Branch6 or Twig clone with a
        // numeric suffix, or the leaf clone, which has none.
        Assert.All(tree.Cast<Transform>(), t => Assert.Matches(@"^((Base|Trunk[1-4]|Branch[1-6]|Twig)\(Clone\)\d+|Leaf\(Clone\))$", t.name));
        Assert.Contains(tree.Cast<Transform>(), t => t.name.StartsWith("Trunk"));
        Assert.Equal(200, SeedUtils.GetSeedCount());
        Assert.Contains(Journal(), l => l.Contains("Seed bonus for logging in every day;") && l.Contains("120 (+20)"));
        Assert.Contains(Journal(), l => l.Contains("Seed bonus for excellent health;") && l.Contains("200 (+80)"));
        Assert.Equal("health" + GrowthUtils.GetCurrentHealthValue() * 7 / 100, SpriteOf("Canvas/HealthBar"));
        Assert.Equal("6 hrs", TextOf("Canvas/DataPanelContent/Sunshine/Text"));
        Assert.Equal("50% / 70%", TextOf("Canvas/DataPanelContent/Humidity/Text"));
        Assert.Equal("10C / 20C", TextOf("Canvas/DataPanelContent/Temperature/Text"));
        Assert.Equal("MAXrainfall", SpriteOf("Canvas/DataPanelContent/Rain"));
        Assert.Equal("12", TextOf("Canvas/AQIPanelContent/PM10/Text"));
        Renderer leaf = tree.Find("Leaf(Clone)").GetComponent<Renderer>();
        Assert.Equal(TreeCreate.leafBaseColour, leaf.material.color);
        Assert.NotEqual(Color.white, leaf.material.color);
        NoExceptions();
    }

    [Fact]
    public void BadReadingsShowRedAndFlashOnlyWhileLiveDataIsOpen()
    {
        Open(weather: "0 3 50 70 20 40 0 6 -1 -1 20 3 15 0.4");
        Assert.Equal("NORedrainfall", SpriteOf("Canvas/DataPanelContent/Rain"));
        Assert.Equal(0f, AlphaOf("Canvas/AQIPanelContent/PM10"));
        Assert.Equal(0f, AlphaOf("Canvas/AQIPanelContent/PM25Label"));
        Assert.Equal(1f, AlphaOf("Canvas/AQIPanelContent/O3"));
        Engine.Frames(70);
        Assert.Equal("NORedrainfall", SpriteOf("Canvas/DataPanelContent/Rain"));
        Host.Click("Canvas/Data");
        var seen = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 70; i++, Engine.Frames(1)) seen.Add(SpriteOf("Canvas/DataPanelContent/Rain") + " " + SpriteOf("Canvas/DataPanelContent/Temperature"));
        // Only these two combinations appear, so rain and temperature switch between red and plain
        // on the same frames.
        Assert.Equal(new[] { "NORedrainfall NORedtemperature", "NOrainfall NOtemperature" }, seen);   // too cold flashes as too cold
        NoExceptions();
    }

    [Fact]
    public void PrunedPartsStayHidden()
    {
        Open(days: 20, pruned: "4 ");
        Engine.Frames(200);
        Assert.Null(Find("Tree/Branch1(Clone)4"));
        Assert.NotNull(Find("Tree/Base(Clone)0"));
        Host.Click("Canvas/BackButton");
        Assert.Equal("4 ", File.ReadAllLines(DataFile("Trees/Prune0.txt")).Last());
        NoExceptions();
    }

    [Fact]
    public void LeavingSavesTheTreeAndReopeningStartsFromIt()
    {
        Open();
        ToolUtils.water.SetLevel(3);
        ToolUtils.greenhouse.SetLevel(7);
        GlobalControl.Instance.surveyComplete = true;
        int health = GrowthUtils.GetCurrentHealthValue();
        Host.Click("Canvas/BackButton");
        Assert.Equal("NewOrOld", Scene);
        string[] last = File.ReadAllLines(DataFile("Trees/Tree0.txt")).Last().Split(' ');
        Assert.Equal(43, last.Length);
        Assert.Equal(health.ToString("0.00"), last[37]);
        Assert.Equal("90.00", last[16]);
        ReadTree saved = new ReadTree();
        saved.LoadTreeList();
        Assert.Equal(new[] { health, 200, 3, 7 }, new[] { saved.GetHealth(0), saved.GetSeeds(0), saved.GetWater(0), saved.GetGreenhouse(0) });
        Assert.Equal(DateTime.Now.Date, saved.GetLastAppUseDate(0).Date);
        Assert.True(saved.GetSurveyComplete());
        ReopenTree();
        Assert.Equal(200, SeedUtils.GetSeedCount());
        Assert.Equal(3, ToolUtils.water.GetLevel());
        Assert.Equal("health" + health * 7 / 100, SpriteOf("Canvas/HealthBar"));
        NoExceptions();
    }

    [Fact]
    public void AnEmptyTreeFileOpensAndLeavingStillSavesTheList()
    {
        Open();
        File.WriteAllText(DataFile("Trees/Tree0.txt"), "");
        Host.Click("Canvas/BackButton");
        Assert.Equal(200, Saved().GetSeeds(0));
        ReopenTree();
        Engine.Frames(30);
        Host.Click("Canvas/BackButton");
        Assert.Equal("NewOrOld", Scene);
        NoExceptions();
    }

    [Fact]
    public void BackWithTheMenuOpenOnlyClosesTheMenu()
    {
        Open();
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/BackButton");
        Assert.Equal("LSystemTree", Scene);
        Assert.True(Hidden("Canvas/MenuPanelContent", "isHiddenMenu"));
        Host.Click("Canvas/BackButton");
        Assert.Equal("NewOrOld", Scene);
        NoExceptions();
    }

    [Fact]
    public void BackClosesOpenSettingsAndSavesThem()
    {
        Open();
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/SettingsButton");
        Host.Toggle("SettingsPage/VideoOnOff", true);
        Host.Click("Canvas/BackButton");
        Assert.Equal("NewOrOld", Scene);
        ReadTree saved = new ReadTree();
        saved.LoadTreeList();
        Assert.True(saved.GetSkipVideo());
        Assert.False(MyWindowManagement.settingsOpen);
        NoExceptions();
    }

    [Fact]
    public void ExitAndEscapeSaveAndQuit()
    {
        Open();
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/ExitButton");
        Assert.True(Engine.HasQuit);
        Assert.Equal(200, Saved().GetSeeds(0));
        Engine.Reset(data);
        Open(seeds: 50, lastUsed: 0);
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/JournalButton");
        Host.Key("Escape");
        Assert.True(Engine.HasQuit);
        Assert.Equal(50, Saved().GetSeeds(0));
        NoExceptions();
    }

    /// <summary>
    /// Loads the list from disk again, as written by the last save.
    /// </summary>
    ReadTree Saved()
    {
        ReadTree saved = new ReadTree();
        saved.LoadTreeList();
        return saved;
    }

    [Fact]
    public void MenuShowsTheTreeAndClosesOtherWindows()
    {
        Open();
        Host.Click("Canvas/Data");
        Host.Click("Canvas/Menu");
        Assert.False(Hidden("Canvas/MenuPanelContent", "isHiddenMenu"));
        Assert.True(Hidden("Canvas/DataPanelContent", "isHiddenData"));
        Assert.Equal("Oak_button", Find("Canvas/MenuPanelContent/TreeType").GetComponent<RawImage>().texture.name);
        Assert.Equal("Fern", TextOf("Canvas/MenuPanelContent/TreeName"));
        Assert.Equal("Dublin", TextOf("Canvas/MenuPanelContent/TreeLocation"));
        Assert.Equal("200 Seeds", TextOf("Canvas/MenuPanelContent/Seeds/SeedsTotal"));
        Assert.Equal("Survey", TextOf("Canvas/MenuPanelContent/Survey/SurveyText"));
        Host.Click("Canvas/Menu");
        Assert.True(Hidden("Canvas/MenuPanelContent", "isHiddenMenu"));
        GlobalControl.Instance.surveyComplete = true;
        Host.Click("Canvas/Menu");
        Assert.Equal("Score", TextOf("Canvas/MenuPanelContent/Survey/SurveyText"));
        NoExceptions();
    }

    [Fact]
    public void SettingsShowTheStoredChoicesAndSaveThemOnClose()
    {
        ReadTree r = new ReadTree();
        r.LoadTreeList();
        r.SetHideIcons(true);
        r.SetBarTransparency(0.3f);
        r.SetWhichEmail(GlobalStrings.EmailSetting.USER_DEFINED);
        r.SetEmail("me@example.com");
        r.ComposeAndSaveTreeListUpdate();
        Open();
        Assert.Equal(0.3f, AlphaOf("Canvas/TopBar"));
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/SettingsButton");
        Assert.True(Find("SettingsPage/IconsOffForScreenshot").GetComponent<Toggle>().isOn);
        Assert.True(Find("SettingsPage/UserDefined").GetComponent<Toggle>().isOn);
        Assert.Equal("me@example.com", Find("SettingsPage/EmailAddress").GetComponent<InputField>().text);
        Assert.Equal(0.3f, Find("SettingsPage/BarTransparency").GetComponent<Slider>().value);
        Host.Slide("SettingsPage/BarTransparency", 0.8f);
        Assert.Equal(0.8f, AlphaOf("Canvas/BottomBar"));
        Host.Toggle("SettingsPage/IconsOffForScreenshot", false);
        Host.Click("Canvas/MenuPanelContent/SettingsButton");
        Assert.Null(Find("SettingsPage"));
        ReadTree saved = Saved();
        Assert.False(saved.GetHideIcons());
        Assert.Equal(0.8f, saved.GetBarTransparency());
        Assert.Equal("me@example.com", saved.GetEmail());
        NoExceptions();
    }

    [Fact]
    public void SettingsClosedUnchangedKeepTheDeviceEmail()
    {
        OpenTree(r => r.SetWhichEmail(GlobalStrings.EmailSetting.DEVICE_DEFINED));
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/SettingsButton");
        Host.Click("SettingsPage/CloseSettings");
        Assert.Equal(GlobalStrings.EmailSetting.DEVICE_DEFINED, Saved().GetWhichEmail());
        NoExceptions();
    }

    [Fact]
    public void JournalListsTheLinesNewestFirstAndCloseDestroysTheRows()
    {
        Open();
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/JournalButton");
        Transform rows = Find("JournalCanvas/Scroll/Content").transform;
        string[] lines = Journal();
        Assert.Equal(lines.Length, rows.childCount);
        JournalEntry first = rows.GetChild(0).GetComponent<JournalEntry>(), last = rows.GetChild(lines.Length - 1).GetComponent<JournalEntry>();
        Assert.Equal(lines.Last().Split(';')[1], first.description.text);
        Assert.Equal("seeds", first.icon.sprite.name);
        Assert.Equal(new[] { "Planted", "2024-01-01-10:00:00", "Health: 100% (+0%)", "100(+0)", "plantseed", "seeds" },
            new[] { last.description.text, last.dateAndTime.text, last.health.text, last.seed.text, last.icon.sprite.name, last.seedIcon.sprite.name });
        Host.Click("JournalCanvas/JournalClose");
        Assert.Equal(0, rows.childCount);
        Assert.Null(Find("JournalCanvas"));
        // DSTPanelMask is removed while the journal is open and returns when it closes.
        Assert.NotNull(Find("Canvas/DSTPanelMask"));
        NoExceptions();
    }

    [Fact]
    public void BuyingTakesTheSeedsRaisesTheStockAndEmptiesTheBasket()
    {
        Open();
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/PurchaseButton");
        Assert.Equal("Purchase Tools : You have an empty basket", TextOf("PurchasePage/PurchaseMessage"));
        Assert.Equal("5mm of water", TextOf("PurchasePage/WaterQuantity"));
        Assert.Equal("10 seeds", TextOf("PurchasePage/GreenhouseCost"));
        Host.Click("PurchasePage/BuyWater");
        Host.Click("PurchasePage/BuyGreenhouse");
        Host.Click("PurchasePage/BuyLight");
        Host.Click("PurchasePage/BuyLight");
        Assert.Equal("180 Remaining Seeds", TextOf("PurchasePage/RemainingSeeds"));
        Host.Click("PurchasePage/BuyPurchase");
        Assert.Equal(new[] { 180, 15, 34, 10 }, new[] { SeedUtils.GetSeedCount(), ToolUtils.water.GetLevel(), ToolUtils.greenhouse.GetLevel(), ToolUtils.lightbulb.GetLevel() });
        Assert.Equal(" TOTAL 0 Seeds", TextOf("PurchasePage/TotalSpend"));
        Assert.Equal(" 0 Seeds", TextOf("PurchasePage/WaterSpend"));
        // The journal line holds the description, the health with its change and the seed total
        // with its change, each separated by ';'.
        Assert.EndsWith(";You bought : water: greenhouse: at a cost of 20 seeds;Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+0%);180(-20);16;1", Journal().Last());
        Host.Click("PurchasePage/ClosePurchase");
        Assert.Null(Find("PurchasePage"));
        NoExceptions();
    }

    [Fact]
    public void BuyingWithTooFewSeedsChangesNothing()
    {
        Open(seeds: 15, lastUsed: 0);
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/PurchaseButton");
        Host.Click("PurchasePage/BuyWater");
        Host.Click("PurchasePage/BuyTarp");
        Assert.Equal("-5 Remaining Seeds", TextOf("PurchasePage/RemainingSeeds"));
        int lines = Journal().Length;
        Host.Click("PurchasePage/BuyPurchase");
        Assert.Equal("Purchase Tools : You do not have enough seeds to purchase items", TextOf("PurchasePage/PurchaseMessage"));
        Assert.Equal(new[] { 15, 10, 10 }, new[] { SeedUtils.GetSeedCount(), ToolUtils.water.GetLevel(), ToolUtils.tarp.GetLevel() });
        Assert.Equal(lines, Journal().Length);
        NoExceptions();
    }

    [Fact]
    public void LiveDataOpensRangesAndThePollutantPanel()
    {
        Open(weather: "10 20 50 70 20 40 8 6 10 -1 20 3 15 0.4");
        Host.Click("Canvas/ToolBox");
        Host.Click("Canvas/Data");
        Assert.False(Hidden("Canvas/DataPanelContent", "isHiddenData"));
        Assert.True(Hidden("Canvas/ToolBoxPanelContent", "isHidden"));
        Assert.Equal(1f, AlphaOf("Canvas/DataHighlight"));
        Host.Click("Canvas/DataPanelContent/Temperature");
        Assert.True(Hidden("Canvas/DataPanelContent", "isHiddenData"));
        Assert.False(Hidden("Canvas/RangePanelContent", "isHiddenRange"));
        Assert.Equal("Temperature", TextOf("Canvas/RangePanelContent/RangeLabel"));
        Assert.Equal("10C / 20C", TextOf("Canvas/RangePanelContent/RangeButton/Text"));
        Assert.Equal((float)GrowthUtils.temperatureRange, Find("Canvas/RangePanelContent/RangeSlider").GetComponent<Slider>().value);
        Assert.Equal(new[] { 0f, 1f, 0f, 1f, 0f, 1f, 0f }, Enumerable.Range(0, 7).Select(i => AlphaOf("Canvas/RangePanelContent/RangeText" + i)));
        Host.Click("Canvas/RangePanelContent/RangeButton");
        Assert.False(Hidden("Canvas/DataPanelContent", "isHiddenData"));
        Assert.True(Hidden("Canvas/RangePanelContent", "isHiddenRange"));
        Host.Click("Canvas/DataPanelContent/AirQuality");
        Assert.True(Hidden("Canvas/DataPanelContent", "isHiddenData"));
        Assert.False(Find("Canvas/AQIPanelContent/PM10").GetComponent<Button>().enabled);
        Assert.True(Find("Canvas/AQIPanelContent/O3").GetComponent<Button>().enabled);
        Host.Click("Canvas/AQIPanelContent/AirQualityIndex");
        Assert.False(Hidden("Canvas/DataPanelContent", "isHiddenData"));
        // FixAQIData is called directly on the scene's mend object, and the AQI text must change
        // to match.
        Find("MendBadWeatherPlaceHolder").GetComponent<MendBadWeatherData>().FixAQIData(1);
        Assert.Equal("41 AQI", TextOf("Canvas/DataPanelContent/AirQuality/Text"));
        Host.Click("Canvas/Data");
        Assert.True(Hidden("Canvas/DataPanelContent", "isHiddenData"));
        Assert.Equal(0f, AlphaOf("Canvas/DataHighlight"));
        NoExceptions();
    }

    [Fact]
    public void OneWindowAtATimeAndTheMessagesHide()
    {
        Open();
        Assert.NotNull(Find("Canvas/MarkerHelp"));
        Host.Click("Canvas/Share");
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/SettingsButton");
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/JournalButton");
        Assert.True(Hidden("Canvas/SharePanelContent", "isHiddenShare"));
        Assert.Null(Find("SettingsPage"));
        Assert.Null(Find("Canvas/DSTPanelMask"));
        Host.Click("Canvas/Menu");
        Host.Click("Canvas/MenuPanelContent/PurchaseButton");
        Assert.Null(Find("JournalCanvas"));
        Assert.False(MyWindowManagement.journalOpen);
        MyUIUtils.ShowMessageBox("Hello", "images/tick");
        Assert.Equal("Hello", TextOf("Canvas/MessageBox/Text"));
        Assert.Equal("tick", SpriteOf("Canvas/MessageBox/Icon"));
        MyUIUtils.HideMessageBox();
        Assert.Null(Find("Canvas/MessageBox"));
        Engine.Frames(180);
        Assert.Null(Find("Canvas/MarkerHelp"));
        NoExceptions();
    }
}
