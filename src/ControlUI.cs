/*
 * Volume settings panel: each time it is enabled, the sliders load the stored music and sound
 * volumes. SaveData writes them back and has MusicManager apply them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlUI : BaseUI
{
    public Slider sldMusic;
    public Slider sldSound;

    private void OnEnable()
    {
        LoadData();
    }

    public void LoadData()
    {
        sldMusic.value = PlayerPrefs.GetFloat(PlayerConfig.MusicVolume);
        sldSound.value = PlayerPrefs.GetFloat(PlayerConfig.SoundVolume);
    }

    public void SaveData()
    {
        PlayerPrefs.SetFloat(PlayerConfig.MusicVolume, sldMusic.value);
        PlayerPrefs.SetFloat(PlayerConfig.SoundVolume, sldSound.value);
        MusicManager.Instance.RefreshVolume();
    }

    public void OnClickCloseUI()
    {
        MusicManager.Instance.PlaySound(MusicConfig.Exit);
        Hide(UIHideAnimation.None, false);
    }

    public void OnClickClearData()
    {
        // Removes every PlayerPrefs key, including the volumes, book unlocks, achievement flags
        // and trophy counts.
        PlayerPrefs.DeleteAll();
    }
}
