/// <summary>
/// Achievement data
/// </summary>
public class AchievementModel
{
    public int ID;
    public string name;
    public int bookID;
    public int count;
    public int material;
    /// <summary>
    /// Looked up by plot ID through achievementHash and GetAchievementByPlotID.
    /// </summary>
    public int plotID;
    public string description;
}
