/*
 * Drives the tree-list scene, the new-tree scene and the error scene with Host clicks, presses and
 * long presses, then checks the scene name, UI sprites, texts and alphas, and what a fresh
 * ReadTree loads from the saved list. Trees are written to the list file through ReadTree before
 * Start("Main"), so the scene loads them on start; the tests depend on that order.
 * GlobalControl.Instance carries the picked or new tree across scene changes, and the tests read
 * it after OK to see what was handed on.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The first scene, the tree list, a new tree and the error screen, driven as the Player does.</summary>
public class TreeListSceneTests : GameTest
{
    /// <summary>
    /// Saves one tree into the first empty slot of the list file and returns that slot, so callers
    /// can build paths such as "Canvas/Tree" + index. Each call loads the list saved by the call
    /// before, so two calls fill slots 0 and 1. The random value is fixed at 1.5 so later checks
    /// can see it passed through unchanged.
    /// </summary>
    static int SaveTree(string name, string type, string location, int health)
    {
        ReadTree r = new ReadTree();
        r.LoadTreeList();
        // FindEmptyTree gives -1 when every slot is taken, and nothing here checks for that, so
        // callers save at most three trees.
        int i = r.FindEmptyTree();
        r.SetTreeListEntry(i, name, type, 1.5f);
        r.SetDataSource(i, location);
        r.SetHealth(health, i);
        // Until this save, the entry exists only in this ReadTree, and neither the scene nor a
        // later load would see it.
        r.ComposeAndSaveTreeListUpdate();
        return i;
    }

    /// <summary>
    /// Find returns the object at a hierarchy path; the sprite name is what identifies the tree
    /// type or empty slot on a button.
    /// </summary>
    static string Sprite(string path) { return Find(path).GetComponent<Image>().sprite.name; }
    static bool Enabled(string path) { return Find(path).GetComponent<Button>().enabled; }

    [Fact]
    public void StartKeepsOneGlobalControlAndLoadsTheTreeList()
    {
        Start("Main");
        GlobalControl first = GlobalControl.Instance;
        Assert.Equal("NewOrOld", Scene);
        Assert.True(first);
        Start("Main");
        Assert.Same(first, GlobalControl.Instance);
        // Assert.Single fails on zero or on two matches, so a second GlobalControl left behind
        // after the restart would fail here.
        Assert.Single(Host.Show().Split('\n'), l => l == "GlobalControl");
    }

    [Fact]
    public void TreeListShowsSavedTreesAndDropsUnusableOnes()
    {
        SaveTree("Fern", "cherry", "Dublin", 50);
        int broken = SaveTree("Ghost", "oak", "XXXX", 100);
        Start("Main");
        Assert.True(File.Exists(DataFile("Trees/list.txt")));
        Assert.Equal("cherry_button", Sprite("Canvas/Tree0"));
        Assert.Equal("Fern", TextOf("Canvas/Tree0/TextName"));
        Assert.Equal("Dublin", TextOf("Canvas/Tree0/TextLocation"));
        // Health 50 gives "health3", matching the health * 7 / 100 rule used for the tree scene's
        // health bar: 350 / 100 is 3 in integer division.
        Assert.Equal("health3", Find("Canvas/Tree0/Health").GetComponent<RawImage>().texture.name);
        Assert.False(Enabled("Canvas/Tree" + broken));
        Assert.Equal("", TextOf("Canvas/Tree" + broken + "/TextName"));
        Assert.Equal("healthempty", Find("Canvas/Tree" + broken + "/Health").GetComponent<RawImage>().texture.name);
        // Slot 2 was never saved, so it keeps the empty button.
        Assert.Equal("empty_button", Sprite("Canvas/Tree2"));
        ReadTree saved = new ReadTree();
        saved.LoadTreeList();
        // Reloading shows the drop was saved to the file, not just hidden on screen.
        Assert.Equal("false", saved.created[broken]);
        // The delete cross stays invisible until a long press.
        Assert.Equal(0f, AlphaOf("Canvas/DeleteTree0"));
    }

    [Fact]
    public void PressPicksATreeAndOkOpensIt()
    {
        SaveTree("Fern", "cherry", "Dublin", 80);
        SaveTree("Birch", "oak", "Sydney", 80);
        Start("Main");
        Host.Click("Canvas/OKButton");
        Assert.Equal("NewOrOld", Scene);
        Host.Press(Host.ScreenPoint("Canvas/Tree1"));
        Assert.Equal(1f, AlphaOf("Canvas/Tree1Border"));
        Assert.Equal(0f, AlphaOf("Canvas/Tree0Border"));
        Host.Click("Canvas/NewTree");
        Host.Click("Canvas/BackButton");   // the list is loaded again; the picked tree stays picked
        Host.Click("Canvas/OKButton");
        Assert.Equal("GetInternetData", Scene);
        Assert.Equal("Birch", GlobalControl.Instance.currentName);
        Assert.Equal("oak", GlobalControl.Instance.currentTree);
        Assert.Equal("Sydney", GlobalControl.Instance.currentLocation);
        Assert.Equal("Tree1.txt", GlobalControl.Instance.currentFile);
        Assert.Equal(1.5f, GlobalControl.Instance.currentRandomFloat);
    }

    [Fact]
    public void LongPressOffersDeleteWhichEmptiesTheSlotAndItsFiles()
    {
        SaveTree("Fern", "cherry", "Dublin", 80);
        Directory.CreateDirectory(DataFile("Trees"));
        // The per-tree files are made by hand only so their removal can be seen; their content
        // does not matter.
        foreach (string f in new[] { "Tree0.txt", "Prune0.txt", "Journal0.txt", "Screenshots0.txt" }) File.WriteAllText(DataFile("Trees/" + f), "x");
        Start("Main");
        Host.LongPress(Host.ScreenPoint("Canvas/Tree0"));
        Assert.True(Enabled("Canvas/DeleteTree0"));
        Host.Press(Host.ScreenPoint("Canvas/DeleteTree0"));
        Assert.Equal("", TextOf("Canvas/Tree0/TextName"));
        Assert.False(Enabled("Canvas/Tree0"));
        // Comparing with a one-element array requires list.txt to be the only file left in the
        // folder.
        Assert.Equal(new[] { DataFile("Trees/list.txt") }, Directory.GetFiles(DataFile("Trees")));
        ReadTree saved = new ReadTree();
        saved.LoadTreeList();
        Assert.Equal("false", saved.created[0]);
        Assert.Equal(0, saved.nTrees);
    }

    [Fact]
    public void DeleteButtonsDeleteTheSelectedTreeOnce()
    {
        SaveTree("Fern", "cherry", "Dublin", 80);
        SaveTree("Birch", "oak", "Sydney", 80);
        Start("Main");
        Host.Click("Canvas/Tree1");
        Host.LongPress(Host.ScreenPoint("Canvas/Tree1"));
        Host.Click("Canvas/DeleteTree1");
        Assert.Equal("", TextOf("Canvas/Tree1/TextLocation"));
        Assert.Equal("healthempty", Find("Canvas/Tree1/Health").GetComponent<RawImage>().texture.name);
        Host.LongPress(Host.ScreenPoint("Canvas/Tree0"));
        Host.Click("Canvas/DeleteTree0");
        ReadTree saved = new ReadTree();
        saved.LoadTreeList();
        Assert.Equal(new[] { "true", "false", "false" }, saved.created);
    }

    [Fact]
    public void NewTreeOpensUntilThereAreThree()
    {
        Start("Main");
        Host.LongPress(Host.ScreenPoint("Canvas/Tree2"));
        Host.Press(Host.ScreenPoint("Canvas/DeleteTree2"));   // a cross on an empty slot leaves the count alone
        Host.Click("Canvas/NewTree");
        Assert.Equal("NewTree", Scene);
        // Three saves fill slots 0 to 2, leaving no free slot for a new tree.
        for (int i = 0; i < 3; i++) SaveTree("T" + i, "oak", "Dublin", 80);
        Start("Main");
        Host.Click("Canvas/NewTree");
        Assert.Equal("NewOrOld", Scene);
        Assert.Equal(1f, AlphaOf("Canvas/ToManyTrees"));
        Host.Click("Canvas/ToManyTrees/Close");
        Assert.Equal(0f, AlphaOf("Canvas/ToManyTrees"));
    }

    [Fact]
    public void NewTreeIsNamedTypedAndSavedInTheFirstFreeSlot()
    {
        SaveTree("Fern", "cherry", "Dublin", 80);
        Start("Main");
        Host.Click("Canvas/NewTree");
        Assert.False(Enabled("Canvas/OKButton"));
        Assert.False(Find("Canvas/InputField").GetComponent<InputField>().enabled);
        Host.Click("Canvas/Eucalyptus");
        Assert.Equal(1f, AlphaOf("Canvas/eucalyptusBoarder"));
        Assert.False(Enabled("Canvas/Oak"));
        Host.Click("Canvas/OKButton");
        Assert.Equal("NewTree", Scene);
        Host.Type("Canvas/InputField", "Gum");
        Host.Click("Canvas/OKButton");
        Assert.Equal("Gum", GlobalControl.Instance.currentName);
        Assert.Equal("eucalyptus", GlobalControl.Instance.currentTree);
        Assert.Equal(1, GlobalControl.Instance.currentIndex);
        ReadTree saved = new ReadTree();
        saved.LoadTreeList();
        Assert.Equal("Gum", saved.treeName[1]);
        // The new tree's random value is drawn when it is created; only its bounds, -25 to 24.5
        // inclusive, can be checked.
        Assert.InRange(saved.random[1], -25f, 24.5f);
    }

    [Fact]
    public void BackFromNewTreeReturnsToTheList()
    {
        Start("Main");
        Host.Click("Canvas/NewTree");
        Host.Click("Canvas/BackButton");
        Assert.Equal("NewOrOld", Scene);
    }

    [Fact]
    public void ErrorScreenShowsTheMessageThenMovesOn()
    {
        Start("Main");
        GlobalControl.Instance.errorMessage = "Failed";
        GlobalControl.Instance.nextScene = "NewTree";
        Start("ErrorScene");
        Assert.Equal("Failed", TextOf("Canvas/ErrorMessage"));
        Host.Click("Canvas/OK");
        Assert.Equal("NewTree", Scene);
        Assert.Equal("", GlobalControl.Instance.errorMessage);
        GlobalControl.Instance.nextScene = "NewOrOld";
        Start("ErrorScene");
        // Still on ErrorScene after 599 frames but gone after 609, so the timeout lies between
        // those two frame counts.
        Engine.Frames(599);
        Assert.Equal("ErrorScene", Scene);
        Engine.Frames(10);
        Assert.Equal("NewOrOld", Scene);
    }
}
