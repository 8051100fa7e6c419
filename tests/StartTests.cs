/*
 * Starts the host two ways and checks that the main menu appears. The first test runs Host.dll as
 * a separate dotnet process, feeds it commands on standard input and reads its output. The second
 * copies the game's resource files into a temporary folder, appends an end marker to one animation
 * file, and runs the in-process runner on that copy. Both tests expect exit code 0 and the
 * MAIN_MENU window.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartCommandShowsTheMainMenu()
    {
        // The fresh GameScript only supplies a save folder for the separate process.
        string save = new GameScript().SaveDir;
        string host = Path.Combine(Path.GetDirectoryName(typeof(GameHost.HostRunner).Assembly.Location), "Host.dll");
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + host + "\" --save \"" + save + "\" -")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        using Process process = Process.Start(start);
        process.StandardInput.Write("wait 1\nscreen\n");
        // Closing input ends the command stream; reading all output before WaitForExit keeps a
        // full output pipe from stalling the child process.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();

        Assert.Equal(0, process.ExitCode);
        Assert.Contains("PLAY", output);
        Assert.Contains("OPTIONS", output);
        Assert.Contains("QUIT", output);
        Assert.Contains("window: MAIN_MENU", output);
        Assert.DoesNotContain("EXCEPTION", output);
    }

    [Fact]
    public void AnAnimationFileWhoseLastBlockEndsAtItsEndMarkerStillStarts()
    {
        // A copy of the data files in which the arrow's last block ends with EOA and a line break
        string source = AppContext.BaseDirectory;
        // This walks up from the build folder until a parent holds Assets/Resources; if no parent
        // does, GetDirectoryName reaches null and Path.Combine throws.
        while (!Directory.Exists(Path.Combine(source, "Assets", "Resources")))
            source = Path.GetDirectoryName(source);
        source = Path.Combine(source, "Assets", "Resources");
        // A new GUID gives each run its own copy, so runs never share or overwrite files.
        string resources = Path.Combine(Path.GetTempPath(), "game-test-resources-" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(resources, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        File.AppendAllText(Path.Combine(resources, "data", "animation_data", "effects", "arrow_animation_data.txt"), "EOA\n");
        GameScript g = new GameScript();
        // Pointing the runner at the copy leaves the real resource files unchanged.
        g.Runner.ResourcesRoot = resources;
        string output = g.Run("wait 1", "screen");

        Assert.Equal(0, g.Runner.ExitCode);
        Assert.Contains("window: MAIN_MENU", output);
    }
}
