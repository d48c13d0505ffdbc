/*
 * Checks start-up: scene 0 copies DataBase.db into the persistent folder, loads the tables between
 * 0.25 and 0.35 seconds in and starts a looping random bgm; a launch with GameInit set keeps saved
 * volumes; and DataManager parses and looks up the rows of a hand-built database.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SceneZeroLoadsTheTablesAfterAThirdOfASecondAndPlaysABgmAtTheSavedVolume()
    {
        StartGame();
        Assert.Equal(new[] { "灯塔", "旧信" }, DataManager.Instance.bookList.ConvertAll(b => b.name));
        Assert.True(File.Exists(Path.Combine(persistent, "DataBase.db")));
        AudioSource music = MusicManager.Instance.MusicAudio;
        Assert.Matches("^bgm[123]$", music.clip.name);
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal(1f, music.volume);
        Assert.Equal(1f, MusicManager.Instance.SoundAudio.volume);
    }

    [Fact]
    public void ALaterLaunchKeepsTheSavedVolumes()
    {
        // With GameInit already 1, GameInit must not reset the saved volumes.
        PlayerPrefs.SetInt(PlayerConfig.GameInit, 1);
        PlayerPrefs.SetFloat(PlayerConfig.MusicVolume, 0.5f);
        PlayerPrefs.SetFloat(PlayerConfig.SoundVolume, 0.25f);
        GameManager.Instance.GameInit();
        Assert.Equal(0.5f, MusicManager.Instance.MusicAudio.volume);
        Assert.Equal(0.25f, MusicManager.Instance.SoundAudio.volume);
    }

    [Fact]
    public void LoadInitDataCopiesThePackagedDatabaseAndLooksUpItsRows()
    {
        string package = Path.Combine(persistent, "package");
        // Built under assets in the package folder, which SetDataFolders below makes the source
        // that DataManager copies from.
        string file = Path.Combine(package, "assets", "DataBase.db");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        Sqlite.Open(file).Execute("CREATE TABLE Achievement (ID INTEGER, Name TEXT, BookID INTEGER, Count INTEGER, Plot INTEGER, Description TEXT, Material INTEGER);"
            + "CREATE TABLE BookList (BookID INTEGER, Name TEXT, Author TEXT, StartPlotID INTEGER, Label TEXT, UnLockBookID TEXT, NeedLock INTEGER, StartIndex INTEGER);"
            + "CREATE TABLE Plot (ID INTEGER, Content TEXT, Branch TEXT, Narrator INTEGER);"
            + "CREATE TABLE Narrator (ID INTEGER, Name TEXT, TextAnchor INTEGER, IsPlayer INTEGER);"
            + "INSERT INTO Achievement VALUES (7, 'a', 2, 1, 12, 'd', 3);"
            + "INSERT INTO BookList VALUES (1, 'one', 'x', 1, 'l', '2,3', 0, 1), (2, 'two', 'y', 10, 'l', NULL, 1, 10);"
            + "INSERT INTO Plot VALUES (1, 'p1', '10,12', 1), (12, 'p12', NULL, 1);"
            + "INSERT INTO Narrator VALUES (1, 'n', 5, 1);", true);
        Sqlite.Close(file);
        StandIn.SetDataFolders(package, persistent);
        new GameObject("DataManager").AddComponent<DataManager>();
        StandIn.Wait(0.25f);
        DataManager data = DataManager.Instance;
        // At 0.25 seconds the tables are not loaded yet; by 0.35 they are.
        Assert.Empty(data.bookList);
        StandIn.Wait(0.1f);
        // Branch text "10,12" is split into IDs, and a NULL branch stays null.
        Assert.Equal(new[] { 10, 12 }, data.GetPlotByID(1).branch);
        Assert.Null(data.GetPlotByID(12).branch);
        Assert.Null(data.GetPlotByID(99));
        // The stored 5 is the enum's index: UpperLeft is 0, counting through to MiddleRight at 5.
        Assert.Equal(TextAnchor.MiddleRight, data.GetNarratorData(1).textAnchor);
        Assert.True(data.GetNarratorData(1).isPlayer);
        // UnLockBookID "2,3" gives [2, 3], and NeedLock 1 gives true.
        Assert.Equal(new[] { 2, 3 }, data.GetBookData(1).unLockBookID);
        Assert.True(data.GetBookData(2).needLock);
        Assert.Equal(3, data.GetAchievementByPlotID(12).material);
        Assert.Contains(12, data.achievementHash);
        // The expected books follow StartIndex: plot 12 is at or past book 2's start of 10, plot 9
        // lies between 1 and 10 so belongs to book 1, and plot 0 comes before every start.
        Assert.Equal(2, data.GetBookDataByPlotID(12).ID);
        Assert.Equal(1, data.GetBookDataByPlotID(9).ID);
        Assert.Null(data.GetBookDataByPlotID(0));
    }
}
