/*
 * Checks ReadTree against the list file on disk: the first load copies the default list from
 * src/Resources, setters change the in-memory slot arrays, ComposeAndSaveTreeListUpdate writes
 * them, and a fresh ReadTree reads them back after LoadTreeList. Slots are 0 to 2, and each slot's
 * tree, prune, journal and screenshot file names carry its index. Other cases cover refused
 * indexes, corrupt files, too many trees, a comma-decimal locale and handing the selected tree to
 * GlobalControl through SaveTree and the static LoadTree.
 */
using System.Globalization;
using System.IO;
using Xunit;

public class TreeListTests : GameTest
{
    /// <summary>
    /// The saved list under the test's data folder, as opposed to the default copy under
    /// src/Resources.
    /// </summary>
    string ListFile { get { return DataFile("Trees/list.txt"); } }

    /// <summary>
    /// Every test starts from here, so a load that returns false fails the test at once.
    /// </summary>
    ReadTree Loaded()
    {
        ReadTree r = new ReadTree();
        Assert.True(r.LoadTreeList());
        return r;
    }

    [Fact]
    public void FirstLoadWritesDefaultListThenReadsSavedFile()
    {
        ReadTree r = Loaded();
        Assert.Equal(File.ReadAllText(Path.Combine(UnityEngine.Engine.Root, "src/Resources/Trees/list.txt")).TrimEnd(), File.ReadAllText(ListFile).TrimEnd());
        Assert.Equal(new[] { "false", "false", "false" }, r.created);
        Assert.Equal(new[] { "Tree0.txt", "Tree1.txt", "Tree2.txt" }, r.treeFile);
        Assert.Equal(0.5f, r.GetBarTransparency());
        File.WriteAllText(ListFile, File.ReadAllText(ListFile).Replace("skip false", "skip true"));
        Assert.True(Loaded().GetSkipVideo());
    }

    [Fact]
    public void EntriesAndSettingsRoundTripThroughFile()
    {
        ReadTree r = Loaded();
        Assert.True(r.SetTreeListEntry(1, "Fred the Oak", "oak", 0.25f));
        r.SetHealth(70, 1);
        r.SetSeeds(4, 1);
        r.SetDataSource(1, "Paris");
        r.SetHideIcons(true);
        r.SetWhichEmail(3);
        r.SetEmail("a@b.c");
        r.SetSurveyComplete(true);
        Assert.True(r.ComposeAndSaveTreeListUpdate());

        ReadTree back = Loaded();
        string name, prune, journal, shots;
        float rnd;
        int health, seeds;
        // GetTreeListEntry returns the tree file name and fills the other fields through its out
        // parameters.
        Assert.Equal("Tree1.txt", back.GetTreeListEntry(1, out name, out rnd, out prune, out journal, out shots, out health, out seeds));
        Assert.Equal(("Fred the Oak", 0.25f, "Prune1.txt", "Journal1.txt", "Screenshots1.txt", 70, 4), (name, rnd, prune, journal, shots, health, seeds));
        Assert.Equal(("oak", "Paris", 1), (back.GetTreeType(1), back.GetDataSource(1), back.nTrees));
        Assert.Equal((true, 3, "a@b.c", true, false), (back.GetHideIcons(), back.GetWhichEmail(), back.GetEmail(), back.GetSurveyComplete(), back.GetSkipVideo()));
    }

    [Fact]
    public void DecimalsReadAndRoundTripUnderACommaDecimalLocale()
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            ReadTree r = Loaded();
            Assert.Equal(0.5f, r.GetBarTransparency());
            r.SetTreeListEntry(0, "Ash", "oak", -12.5f);
            r.ComposeAndSaveTreeListUpdate();
            Assert.Equal(-12.5f, Loaded().random[0]);
        }
        finally { CultureInfo.CurrentCulture = before; }
    }

    [Fact]
    public void DeleteResetsSlotAndRemovesItsFiles()
    {
        ReadTree r = Loaded();
        r.SetTreeListEntry(2, "Ash", "cherry", 0.5f);
        r.SetSeeds(9, 2);
        string[] files = { "Tree2.txt", "Prune2.txt", "Journal2.txt", "Screenshots2.txt", "Tree1.txt" };
        foreach (string f in files) File.WriteAllText(DataFile("Trees/" + f), "x");

        Assert.True(r.DeleteTreeListEntry(2));
        foreach (string f in files) Assert.Equal(f == "Tree1.txt", File.Exists(DataFile("Trees/" + f)));
        Assert.Equal(("@@@", "XXXX", 0, 100, 0), (r.treeName[2], r.dataSource[2], r.nTrees, r.GetHealth(2), r.GetSeeds(2)));
        r.ComposeAndSaveTreeListUpdate();
        Assert.False(Loaded().GetCreated(2));
    }

    [Fact]
    public void FindEmptyTreeAndOtherSeeds()
    {
        ReadTree r = Loaded();
        r.SetTreeListEntry(0, "A", "oak", 0f);
        Assert.Equal(1, r.FindEmptyTree());
        r.SetTreeListEntry(1, "B", "oak", 0f);
        r.SetTreeListEntry(2, "C", "oak", 0f);
        Assert.Equal(-1, r.FindEmptyTree());
        r.SetSeeds(2, 0); r.SetSeeds(3, 1); r.SetSeeds(4, 2);
        Assert.Equal(6, r.GetOtherSeeds(1));
    }

    [Fact]
    public void SaveTreeCopiesSelectedTreeIntoGlobalControlAndLoadTreeReadsIt()
    {
        new UnityEngine.GameObject("GlobalControl").AddComponent<GlobalControl>();
        ReadTree r = Loaded();
        r.SetTreeListEntry(2, "Ash", "cherry", 0.5f);
        r.SetHealth(70, 2);
        r.SetSeeds(4, 2);
        r.SetWater(3, 2);
        r.SetEmail("a@b.c");
        r.SetCurrentEntry(2);
        Assert.True(r.SaveTree());
        GlobalControl g = GlobalControl.Instance;
        Assert.Equal((2, 3, "a@b.c"), (g.currentIndex, g.water, g.userDefinedEmail));

        string file, name, type, prune, journal, shots;
        float rnd, transp;
        bool skip, hide;
        System.DateTime last;
        int health, seeds;
        Assert.True(ReadTree.LoadTree(out file, out name, out type, out rnd, out prune, out journal, out shots, out skip, out transp, out hide, out last, out health, out seeds));
        Assert.Equal(("Tree2.txt", "Ash", "cherry", 0.5f, "Prune2.txt", "Journal2.txt", "Screenshots2.txt"), (file, name, type, rnd, prune, journal, shots));
        Assert.Equal((false, 0.5f, false, r.GetLastAppUseDate(2), 70, 4), (skip, transp, hide, last, health, seeds));
    }

    [Fact]
    public void RefusesTakenSlotsBadIndexesAndUnselectedSave()
    {
        ReadTree r = Loaded();
        r.SetTreeListEntry(0, "A", "oak", 0f);
        Assert.False(r.SetTreeListEntry(0, "B", "elm", 0f));
        Assert.False(r.SetTreeListEntry(3, "B", "elm", 0f));
        Assert.Equal(("A", 1), (r.treeName[0], r.nTrees));

        string name, prune, journal, shots;
        float rnd;
        int health, seeds;
        Assert.Null(r.GetTreeListEntry(1, out name, out rnd, out prune, out journal, out shots, out health, out seeds));
        Assert.Equal(("Entry 1 was empty", null, 100, 0), (name, prune, health, seeds));
        Assert.Null(r.GetTreeListEntry(3, out name, out rnd, out prune, out journal, out shots, out health, out seeds));
        Assert.Equal("Index 3 is out of range (0 to 3)", name);
        Assert.Null(r.GetTreeType(1));
        Assert.Equal("ERROR : failed to find data source", r.GetDataSource(-1));
        Assert.False(r.DeleteTreeListEntry(3));
        Assert.False(r.SaveTree());
    }

    [Theory]
    [InlineData("health 100", "health lots")]
    [InlineData("treename @@@", "treename")]
    public void CorruptListFailsToLoad(string good, string bad)
    {
        Loaded();
        File.WriteAllText(ListFile, File.ReadAllText(ListFile).Replace(good, bad));
        Assert.False(new ReadTree().LoadTreeList());
        // log holds the lines written during the test.
        Assert.Contains(log, l => l.StartsWith(" ReadTree SYSTEM.EXCEPTION returning false"));
    }

    [Fact]
    public void ExtraTreesInListAreCapped()
    {
        Loaded();
        File.WriteAllText(ListFile, File.ReadAllText(ListFile).Replace("ntrees 0", "ntrees 7"));
        Assert.Equal(3, Loaded().nTrees);
    }

    [Fact]
    public void EmailIsDroppedUntilTheUserHasChosen()
    {
        ReadTree r = Loaded();
        r.SetEmail("a@b.c");
        r.ComposeAndSaveTreeListUpdate();
        Assert.Equal("", Loaded().GetEmail());
    }

    [Fact]
    public void EmailChoiceWithoutAddressReloads()
    {
        ReadTree r = Loaded();
        r.SetWhichEmail(MyEmailUtils.useFacebook);
        r.SetSurveyComplete(true);
        r.ComposeAndSaveTreeListUpdate();
        ReadTree back = new ReadTree();
        Assert.True(back.LoadTreeList());
        Assert.True(back.GetSurveyComplete());
    }

    [Fact]
    public void SetCurrentEntryIgnoresIndexOutOfRange()
    {
        ReadTree r = Loaded();
        r.SetCurrentEntry(3);
        Assert.Equal(-1, r.GetCurrentEntry());
    }
}
