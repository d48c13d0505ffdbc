/*
 * Drives the screens through their click handlers after StartGame has built scene 0 and loaded the
 * tables, then checks what they show, the one-shot sound last played and the PlayerPrefs keys that
 * hold unlocked books and trophy counts. UIManager looks screens up by their UIConfig names, so a
 * test can reach a screen that another screen opened.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The screens, opened from the shipped prefabs over a copy of the shipped DataBase.db.
/// </summary>
public class ScreenTests : GameTest
{
    /// <summary>
    /// Collects the strings of the Text components below the child at path whose own object has the
    /// given name, in the order GetComponentsInChildren returns them, so a list's rows can be
    /// compared with an array.
    /// </summary>
    private static string[] Texts(Component screen, string path, string name)
    {
        return screen.transform.Find(path).GetComponentsInChildren<Text>().Where(t => t.gameObject.name == name).Select(t => t.text).ToArray();
    }

    /// <summary>
    /// Throws NullReferenceException if no one-shot has been played yet.
    /// </summary>
    private static string LastSound()
    {
        return MusicManager.Instance.SoundAudio.lastOneShot.name;
    }

    [Fact]
    public void MainMenuOpensEachRoomWithAClickAndExitQuits()
    {
        StartGame();
        GameUI menu = UIManager.Instance.GetUI<GameUI>(UIConfig.GameUI);
        menu.OnClickUploadCenter();
        menu.OnClickTrophyRoom();
        menu.OnClickReadRoom();
        // Only the latest one-shot is kept, so this checks the sound of the third click.
        Assert.Equal("Click", LastSound());
        Assert.All(new[] { UIConfig.ControlUI, UIConfig.TrophyRoomUI, UIConfig.BookMenuUI }, name => Assert.True(UIManager.Instance.GetUI(name).IsVisible));
        menu.OnClickExitGame();
        Assert.True(StandIn.QuitRequested);
    }

    [Fact]
    public void BookMenuHidesLockedBooksFiltersByNameAndStartsTheChosenBook()
    {
        StartGame();
        BookMenuUI menu = UIManager.Instance.OpenUI<BookMenuUI>(UIConfig.BookMenuUI);
        // At first launch only the book that needs no unlock is listed.
        Assert.Equal(new[] { "灯塔" }, Texts(menu, "root/content", "txtTitle"));
        Assert.Equal(new[] { "回忆 海边" }, Texts(menu, "root/content", "txtType"));
        Assert.Equal(new[] { "记忆所有者：林爷爷" }, Texts(menu, "root/content", "txtAuthor"));
        // The key is PlayerConfig.Book joined with the book ID, 2 here; the list picks it up when
        // the menu is opened again.
        PlayerPrefs.SetInt(PlayerConfig.Book + 2, 1);
        menu.OnClickClose();
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal("Exit", LastSound());
        UIManager.Instance.OpenUI(UIConfig.BookMenuUI);
        Assert.Equal(new[] { "灯塔", "旧信" }, Texts(menu, "root/content", "txtTitle"));
        InputField input = menu.transform.Find("root/inputSearch").GetComponent<InputField>();
        input.text = "信";
        // The filter keeps titles that contain the typed text, and an empty text brings every
        // unlocked book back.
        menu.OnFiltrateWhitBookName(input);
        Assert.Equal(new[] { "旧信" }, Texts(menu, "root/content", "txtTitle"));
        input.text = "";
        menu.OnFiltrateWhitBookName(input);
        Assert.Equal(2, Texts(menu, "root/content", "txtTitle").Length);
        // Clicking a row starts that book on the plot screen, whose first passage is checked next.
        menu.OnClickBook(menu.transform.Find("root/content/100").gameObject);
        Assert.Equal("抽屉里有一封没寄出的信。", UIManager.Instance.GetUI<PlotUI>(UIConfig.PlotUI).txtContent.text);
    }

    [Fact]
    public void ReadingThroughAChoiceCountsTrophiesOnceAndTheEndUnlocksTheLockedBook()
    {
        StartGame();
        PlotUI plot = UIManager.Instance.OpenUI<PlotUI>(UIConfig.PlotUI);
        plot.StartPlot(1);
        Assert.Equal("旁白", plot.txtNarrator.text);
        Assert.Equal(TextAnchor.MiddleCenter, plot.txtContent.alignment);
        plot.OnClickContinue();
        // Continuing reaches a passage with choices, and reaching it also awards a trophy with its
        // popup and sound.
        Assert.Equal(new[] { "讲讲那场风暴吧。", "讲讲您第一次点灯的夜晚。" }, Texts(plot, "root/choices", "txtChoice"));
        Assert.Equal("倾听者", UIManager.Instance.GetUI<AchievementUI>(UIConfig.AchievementUI).txtName.text);
        Assert.Equal("Achievement", LastSound());
        plot.StartPlot(2);
        plot.OnClickContinue();
        Assert.Equal("你想听哪段往事？", plot.txtContent.text);
        // Passing the trophy's passage a second time leaves the copper count at 1.
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerConfig.CopperTrophyCount));
        plot.OnClickChoice(plot.transform.Find("root/choices/4").gameObject);
        // The chosen branch leads to a passage aligned upper right, and the choice rows are
        // cleared.
        Assert.Equal(TextAnchor.UpperRight, plot.txtContent.alignment);
        Assert.Empty(Texts(plot, "root/choices", "txtChoice"));
        plot.OnClickContinue();
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerConfig.SilverTrophyCount));
        plot.OnClickContinue();
        // The last passage unlocks book 2, closes the plot screen and opens the end screen.
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerConfig.Book + 2));
        Assert.False(plot.gameObject.activeSelf);
        Assert.True(UIManager.Instance.GetUI(UIConfig.EndUI).IsVisible);
    }

    [Fact]
    public void LeavingABookMidwayUnlocksNothing()
    {
        StartGame();
        PlotUI plot = UIManager.Instance.OpenUI<PlotUI>(UIConfig.PlotUI);
        plot.StartPlot(4);
        plot.OnClickCloseUI();
        Assert.False(plot.gameObject.activeSelf);
        Assert.Equal("Exit", LastSound());
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerConfig.Book + 2));
        // No end screen was ever created, so the lookup gives null rather than a hidden screen.
        Assert.Null(UIManager.Instance.GetUI(UIConfig.EndUI));
    }

    [Fact]
    public void AchievementPopupShowsTheTrophyAndHidesAfterFourSeconds()
    {
        StartGame();
        AchievementModel gold = DataManager.Instance.GetAchievementByPlotID(5);
        AchievementUI popup = UIManager.Instance.OpenUI<AchievementUI>(UIConfig.AchievementUI);
        popup.Init(gold);
        // A second Init with the same trophy does not count it again.
        popup.Init(gold);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerConfig.GoldTrophyCount));
        Assert.Equal(new[] { "守灯人", "听完风暴之夜", "灯塔", "trophy03" }, new[] { popup.txtName.text, popup.txtDescription.text, popup.txtBookName.text, popup.imgMaterial.sprite.name });
        // The popup hides itself after four seconds: still shown at 3.9, gone by 4.1.
        StandIn.Wait(3.9f);
        Assert.True(popup.gameObject.activeSelf);
        StandIn.Wait(0.2f);
        Assert.False(popup.gameObject.activeSelf);
        popup.Init(gold);
        popup.OnClickCloseUI();
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void TrophyRoomShowsTheCountsEachTimeItOpens()
    {
        StartGame();
        TrophyRoomUI room = UIManager.Instance.OpenUI<TrophyRoomUI>(UIConfig.TrophyRoomUI);
        Assert.Equal("0", room.txtGold.text);
        room.OnClickCloseUI();
        PlayerPrefs.SetInt(PlayerConfig.GoldTrophyCount, 3);
        PlayerPrefs.SetInt(PlayerConfig.SilverTrophyCount, 2);
        PlayerPrefs.SetInt(PlayerConfig.CopperTrophyCount, 1);
        // The counts are read from PlayerPrefs on every open, not only when the screen is first
        // built.
        UIManager.Instance.OpenUI(UIConfig.TrophyRoomUI);
        Assert.Equal(new[] { "3", "2", "1" }, new[] { room.txtGold.text, room.txtSilver.text, room.txtCopper.text });
    }

    [Fact]
    public void SettingsLoadSaveAndClearTheVolumes()
    {
        StartGame();
        PlayerPrefs.SetFloat(PlayerConfig.MusicVolume, 0.4f);
        ControlUI settings = UIManager.Instance.OpenUI<ControlUI>(UIConfig.ControlUI);
        // Sliders start from the saved volumes, and from 1 where none is saved.
        Assert.Equal(0.4f, settings.sldMusic.value);
        Assert.Equal(1f, settings.sldSound.value);
        settings.sldSound.value = 0.2f;
        settings.SaveData();
        Assert.Equal(0.2f, MusicManager.Instance.SoundAudio.volume);
        Assert.Equal(0.4f, MusicManager.Instance.MusicAudio.volume);
        settings.OnClickClearData();
        // Clearing data resets the GameInit flag to 0.
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerConfig.GameInit));
        settings.OnClickCloseUI();
        Assert.False(settings.gameObject.activeSelf);
    }

    [Fact]
    public void EndScreenGoesBackToTheMainMenuWhereTheUnlockedBookIsListed()
    {
        StartGame();
        UIManager.Instance.OpenUI(UIConfig.BookMenuUI);
        PlayerPrefs.SetInt(PlayerConfig.Book + 2, 1);
        UIManager.Instance.OpenUI<EndUI>(UIConfig.EndUI).OnClickCloseUI();
        StandIn.RunFrame(0.02f);
        // One frame later only the main menu is left among the screens, so the book menu is built
        // again when reopened and lists the book unlocked meanwhile.
        Assert.Equal(new[] { "GameUI" }, Object.FindObjectsOfType<BaseUI>().Select(s => s.gameObject.name));
        BookMenuUI menu = UIManager.Instance.OpenUI<BookMenuUI>(UIConfig.BookMenuUI);
        Assert.Equal(new[] { "灯塔", "旧信" }, Texts(menu, "root/content", "txtTitle"));
    }
}
