using System;
using System.IO;
using GameHost;

/// <summary>
/// Runs an input script through the host, as the README's start command does, in a fresh save folder.
/// </summary>
public class GameScript
{
    public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public HostRunner Runner;
    public string Log;

    public GameScript()
    {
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
}
