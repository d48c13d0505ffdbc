/// <summary>
/// Achievement data
/// </summary>
public class AchievementModel
{
    public int ID;
    public string name;
    public int bookID;
    public int count;
    /// <summary>
    /// Looked up by plot ID through achievementHash and GetAchievementByPlotID.
    /// </summary>
    public int material;
    public int plotID;
    public string description;
}
