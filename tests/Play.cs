using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as Host.exe does, with its own empty save folder, and acts through the host's commands.
/// </summary>
public static class Play
{
    /// <summary>Fresh engine, fresh saved progress, the Preloader scene loaded (the lobby follows in the same frame).</summary>
    public static void Start(string saveDir = null)
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
            saveDir ?? Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N")));
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        DataStorage.Instance = null;
        UserDataStorage.Instance = null;
        DarkTonic.MasterAudio.MasterAudio.FiredEvents.Clear();
        Game.Start();
    }

    /// <summary>Runs host commands, one a line; fails the test on an "error:" answer. Returns the output.</summary>
    public static string Do(params string[] lines)
    {
        var output = string.Join("\n", lines.Select(Commands.Run));
        Assert.DoesNotContain("error:", output);
        return output;
    }

    public static string Show() { return Commands.Run("show"); }

    public static GameObject Find(string path) { return Commands.Find(path); }

    public static T Find<T>(string path) where T : Component
    {
        var go = Commands.Find(path);
        Assert.NotNull(go);
        return go.GetComponent<T>();
    }
}
