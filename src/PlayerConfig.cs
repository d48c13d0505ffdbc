/*
 * PlayerPrefs key names. The stored strings are the real keys (MusicVolume uses "musicVolume"), so
 * changing a value orphans players' saved data.
 */
using UnityEngine;

/// <summary>
/// Player save (PlayerPrefs) key configuration
/// </summary>
public static class PlayerConfig
{
    public static string GameInit = "GameInit";
    public static string Book = "Book";
    public static string MusicVolume = "musicVolume";
    public static string SoundVolume = "SoundVolume";
    public static string Achievement = "Achievement";
    public static string GoldTrophyCount = "GoldTrophyCount";
    public static string SilverTrophyCount = "SilverTrophyCount";
    public static string CopperTrophyCount = "CopperTrophyCount";
}
