/// <summary>
/// Plot table data
/// </summary>
public class PlotModel
{
    public int ID;
    public string content;
    /// <summary>
    /// Null when the Branch column is empty or NULL.
    /// </summary>
    public int[] branch;
    public int narrator;
}
