using System;
using System.IO;
using GameHost;

/// <summary>
/// Runs an input script through the host, as the README's start command does, in a fresh save folder.
/// </summary>
public class GameScript
{
    public readonly string SaveDir;
    public HostRunner Runner;
    public string Log;

    public GameScript() : this(Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")))
    {
    }

    /// <summary>A second start on the save folder of an earlier run.</summary>
    public GameScript(string saveDir)
    {
        SaveDir = saveDir;
        Directory.CreateDirectory(SaveDir);
        Runner = new HostRunner { Width = 1280, Height = 720, SaveDir = SaveDir, Seed = 1 };
    }

    /// <summary>Runs the lines and returns the host's own output (screens, quit); the whole log stays in Log.</summary>
    public string Run(params string[] lines)
    {
        Log = Runner.Run(lines);
        return Runner.HostOutput;
    }

    public string SaveFile(string name)
    {
        return File.ReadAllText(Path.Combine(SaveDir, name + ".txt"));
    }

    /// <summary>Writes a save file before a run.</summary>
    public void WriteSaveFile(string name, string text)
    {
        File.WriteAllText(Path.Combine(SaveDir, name + ".txt"), text);
    }
}
