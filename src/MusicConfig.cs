using UnityEngine;

/// <summary>
/// Sound Effects Configuration
/// </summary>
public static class MusicConfig 
{
    /// <summary>
    /// PlaySound prepends "Music/" to these names before loading them from Resources.
    /// </summary>
    public static string Achievement = "Achievement";//Get achievement sound effect
    public static string Click = "Click";//Button click
    public static string Exit = "Exit";//Exit sound effect
}
