using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with no objects, a new persistent data folder and the build's data folder.
/// </summary>
public abstract class GameTest
{
    protected readonly string persistent = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    protected GameTest()
    {
        StandIn.Reset();
        Directory.CreateDirectory(persistent);
        StandIn.SetDataFolders(AppDomain.CurrentDomain.BaseDirectory, persistent);
        DataManager._FilePath = "";
    }

    /// <summary>
    /// Scene 0 as the player builds it, run until the tables are loaded.
    /// </summary>
    protected static void StartGame()
    {
        StandIn.RegisterScene(0, Player.BuildScene0);
        SceneManager.LoadScene(0);
        StandIn.Wait(0.4f);
    }

    /// <summary>
    /// What the message overlay draws in a frame once it has started and is switched on.
    /// </summary>
    protected static string Overlay()
    {
        StandIn.RunFrame(0.02f);
        typeof(GUIManager).GetField("enable", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GUIManager.Instance, true);
        StandIn.RunFrame(0.02f);
        return Assert.Single(StandIn.Labels);
    }
}
