using UnityEngine;

/// <summary>
/// Speaker data table
/// </summary>
public class NarratorModel
{
    public int ID;
    public string name;
    /// <summary>
    /// Cast straight from the stored integer; out-of-range values are not checked.
    /// </summary>
    public TextAnchor textAnchor;
    public bool isPlayer;
}
