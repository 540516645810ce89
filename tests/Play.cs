using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the Player as a user does, with its saved data in a file of its own.
/// </summary>
public sealed class Play
{
    readonly StringWriter output = new StringWriter();
    readonly GamePlayer player;

    public Play(string _prefs = null)
    {
        string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        if (_prefs != null)
            File.WriteAllText(path, _prefs);
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", path);
        player = new GamePlayer(output);
        player.Start();
    }

    /// <summary>
    /// Runs the command lines and returns what they printed.
    /// </summary>
    public string Run(params string[] _lines)
    {
        output.GetStringBuilder().Clear();
        foreach (string line in _lines)
            player.Run(line);
        return output.ToString();
    }

    /// <summary>
    /// A scene of the engine alone, with what _build makes, loaded, for the rules that need
    /// frames and no game scene.
    /// </summary>
    public static void EmptyScene(Action _build = null)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
        Engine.Reset();
        Engine.RegisterScene("Empty", 0, _build ?? (() => { }));
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    public static void Frames(int _count)
    {
        for (int i = 0; i < _count; i++)
            Engine.Frame();
    }
}
