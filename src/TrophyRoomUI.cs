using UnityEngine;
using UnityEngine.UI;

public class TrophyRoomUI : BaseUI
{
    public Text txtGold;
    public Text txtSilver;
    public Text txtCopper;

    /// <summary>
    /// The counts that AchievementUI.Init stores, read again each time the room is shown.
    /// </summary>
    private void OnEnable()
    {
        txtGold.text = PlayerPrefs.GetInt(PlayerConfig.GoldTrophyCount).ToString();
        txtSilver.text = PlayerPrefs.GetInt(PlayerConfig.SilverTrophyCount).ToString();
        txtCopper.text = PlayerPrefs.GetInt(PlayerConfig.CopperTrophyCount).ToString();
    }

    public void OnClickCloseUI()
    {
        MusicManager.Instance.PlaySound(MusicConfig.Exit);
        Hide(UIHideAnimation.None, false);
    }
}
