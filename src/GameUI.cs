/*
 * Main menu that registers itself with UIManager on start. Each button plays the click sound and
 * then opens the settings, trophy room or book list screen by name, or quits the application.
 */
using UnityEngine;

public class GameUI : BaseUI
{
    private void Start()
    {
        UIManager.Instance.AddUI(UIConfig.GameUI, this);
    }

    public void OnClickUploadCenter()
    {
        MusicManager.Instance.PlaySound(MusicConfig.Click);
        UIManager.Instance.OpenUI(UIConfig.ControlUI, UIShowAnimation.None);
    }

    public void OnClickTrophyRoom()
    {
        MusicManager.Instance.PlaySound(MusicConfig.Click);
        UIManager.Instance.OpenUI(UIConfig.TrophyRoomUI, UIShowAnimation.None);
    }

    public void OnClickReadRoom()
    {
        MusicManager.Instance.PlaySound(MusicConfig.Click);
        UIManager.Instance.OpenUI(UIConfig.BookMenuUI, UIShowAnimation.None);
    }

    public void OnClickExitGame()
    {
        Application.Quit();
    }
}
