/*
 * Checks the game's file helpers against a fresh data folder for each test. Journal entries are
 * written as semicolon-separated lines and read back. Prune flags come from a file's last line.
 * Rule files are read from elsewhere until a copy in the data folder replaces them. Plain log and
 * debug files are appended to and deleted.
 */
using System.IO;
using System.Linq;
using Xunit;

public class DataFileTests : GameTest
{
    [Fact]
    public void JournalEntriesAppendAndReadBack()
    {
        // Two entries go in whose date and seed text differ by i, so the read-back can tell the
        // first from the second.
        for (int i = 1; i <= 2; i++)
            Assert.True(JournalFile.AddEntryToJournalFile("Journal0.txt", new JournalStringEntry
                { dateAndTime = "2020-01-0" + i, description = "Watered", health = "Health: 90%", seed = i + " (+1)", icon = "7", seedIcon = "1" }));
        var entries = JournalFile.GetFileData("Journal0.txt");
        Assert.Equal(2, entries.Count);
        Assert.Equal(("2020-01-02", "Watered", "Health: 90%", "2 (+1)", "7", "1"),
            (entries[1].dateAndTime, entries[1].description, entries[1].health, entries[1].seed, entries[1].icon, entries[1].seedIcon));
        // On disk each entry is one line under the Trees folder, its six fields joined by
        // semicolons in the order of the tuple above.
        Assert.Equal("2020-01-01;Watered;Health: 90%;1 (+1);7;1", File.ReadLines(DataFile("Trees/Journal0.txt")).First());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void MissingOrEmptyJournalGivesNull(bool empty)
    {
        // The folder is made so that only the file itself is absent: a missing file and a
        // zero-length one both read as null, not as an empty list.
        Directory.CreateDirectory(DataFile("Trees"));
        if (empty) File.WriteAllText(DataFile("Trees/Journal1.txt"), "");
        Assert.Null(JournalFile.GetFileData("Journal1.txt"));
    }

    [Fact]
    public void PruneFileReadsIndexesOfLastLine()
    {
        File.WriteAllLines(DataFile("Prune0.txt"), new[] { "1 2", "0  3 " });
        // Only the last line counts: its tokens 0 and 3 set those flags despite the double and
        // trailing spaces, and the first line's 1 and 2 stay false. The result has the requested
        // length, 5.
        Assert.Equal(new[] { true, false, false, true, false }, PruneFile.GetFileData(data, "Prune0.txt", 5));
        // A missing file gives an all-false array of the requested length.
        Assert.Equal(new bool[3], PruneFile.GetFileData(data, "Missing.txt", 3));
    }

    [Fact]
    public void DataFileSeedsFromResourceThenPersistentFileWins()
    {
        MyDataFile f = new MyDataFile();
        // False here means there is no file for the name yet, yet LoadData still returns rules
        // whose second line is "iterations 4".
        Assert.False(f.SetAndTestPathAndFilename("Rules", "oak.txt"));
        Assert.Equal("iterations 4", f.LoadData("Rules", "oak.txt")[1]);
        // Loading wrote the file into the data folder: the name now tests true even without .txt,
        // and the lines written over it are what LoadData returns from then on.
        Assert.True(f.SetAndTestPathAndFilename("Rules", "oak"));
        File.WriteAllLines(DataFile("Rules/oak.txt"), new[] { "mine" });
        Assert.Equal(new[] { "mine" }, f.LoadData("Rules", "oak"));

        // Without the flag the file is replaced; with true the lines are appended, each ending in
        // a newline. Carriage returns are stripped so the check holds on any platform.
        Assert.True(f.UpdateDataFile(new[] { "a", "b" }));
        Assert.True(f.UpdateDataFile(new[] { "c", "d" }, true));
        Assert.Equal("a\nb\nc\nd\n", File.ReadAllText(DataFile("Rules/oak.txt")).Replace("\r", ""));
        // A type with neither a file nor rules to fall back on gives null.
        Assert.Null(f.LoadData("Rules", "pine"));
    }

    [Fact]
    public void FileUtilsAppendsLinesAndDeletes()
    {
        // Each call adds one line under the given folder, and the first call makes the folder.
        Assert.True(MyFileUtils.UpdateDataFileAppend("one", "f.txt", "Logs"));
        Assert.True(MyFileUtils.UpdateDataFileAppend("two", "f.txt", "Logs"));
        Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(DataFile("Logs/f.txt")));
        Assert.True(MyFileUtils.DeleteFile("f.txt", "Logs"));
        Assert.False(File.Exists(DataFile("Logs/f.txt")));
        // Deleting a file that is already gone still gives true while its folder exists, but in a
        // folder that does not exist it gives false.
        Assert.True(MyFileUtils.DeleteFile("f.txt", "Logs"));
        Assert.False(MyFileUtils.DeleteFile("f.txt", "Nowhere"));
    }

    [Fact]
    public void DebugOutputAppendsLinesAndDeletes()
    {
        string dir = DataFile("Debug");
        Assert.True(DebugOutput.UpdateDebugFile("one", dir, "d.txt"));
        Assert.True(DebugOutput.UpdateDebugFile("two", dir, "d.txt"));
        Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(dir + "/d.txt"));
        Assert.True(DebugOutput.DeleteDebugFile(dir, "d.txt"));
        Assert.False(File.Exists(dir + "/d.txt"));
        // Unlike MyFileUtils.DeleteFile, deleting in a folder that does not exist still reports
        // true.
        Assert.True(DebugOutput.DeleteDebugFile(DataFile("Nowhere"), "d.txt"));
    }
}
