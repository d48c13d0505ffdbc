/// <summary>
/// Book list data
/// </summary>
public class BookModel
{
    public int ID;
    public string name;
    public string author;
    public int startPlotID;
    /// <summary>
    /// Comma-separated labels.
    /// </summary>
    public string label;
    /// <summary>
    /// Books unlocked by finishing this one; null when the UnLockBookID column is empty or NULL.
    /// </summary>
    public int[] unLockBookID;
    public bool needLock;
    /// <summary>
    /// The first plot ID of the book; GetBookDataByPlotID relies on it.
    /// </summary>
    public int startIndex;
}
