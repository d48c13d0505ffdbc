using UnityEngine;

/// <summary>
/// path configuration
/// </summary>
public static class PathConfig
{
    /// <summary>
    /// UI prefab path
    /// </summary>
    public static string UIPrefabPath = "Prefab/UI/";
}
