/// <summary>
/// UI configuration
/// </summary>
public static class UIConfig
{
    /// <summary>
    /// UI name strings. Each value equals its field name, so code can refer to these fields instead
    /// of repeating literals.
    /// </summary>
    public static string BookMenuUI = "BookMenuUI";
    public static string ControlUI = "ControlUI";
    public static string EndUI = "EndUI";
    public static string GameUI = "GameUI";
    public static string LoadingUI = "LoadingUI";
    public static string LoginUI = "LoginUI";
    public static string PlotUI = "PlotUI";
    public static string TrophyRoomUI = "TrophyRoomUI";
    public static string AchievementUI = "AchievementUI";
}
