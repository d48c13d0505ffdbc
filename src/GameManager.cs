/*
 * Plain C# singleton that runs first-time setup. On the first launch it writes full music and
 * sound volumes, then applies the saved volumes to MusicManager and starts random background
 * music.
 */
using UnityEngine;

/// <summary>
/// Game Manager
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public void GameInit()
    {
        GameInitialize();
        LoadData();
        MusicManager.Instance.PlayMusic();
    }

    /// <summary>
    /// Game initialization method
    /// </summary>
    public void GameInitialize()
    {
        // GetInt returns 0 for a missing key, so the defaults are written only once, before the
        // flag is set to 1.
        if (PlayerPrefs.GetInt(PlayerConfig.GameInit) == 0)
        {
            PlayerPrefs.SetFloat(PlayerConfig.MusicVolume, 1.0f);
            PlayerPrefs.SetFloat(PlayerConfig.SoundVolume, 1.0f);
            PlayerPrefs.SetInt(PlayerConfig.GameInit, 1);
        }
    }


    /// <summary>
    /// Load Player Prefs
    /// </summary>
    public void LoadData()
    {
        // Using MusicManager.Instance here creates the manager and its audio sources if they don't
        // exist yet.
        MusicManager.Instance.SoundAudio.volume = PlayerPrefs.GetFloat(PlayerConfig.SoundVolume);
        MusicManager.Instance.MusicAudio.volume = PlayerPrefs.GetFloat(PlayerConfig.MusicVolume);
    }
}
