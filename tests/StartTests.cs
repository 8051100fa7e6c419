using System.Diagnostics;
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartCommandShowsTheMainMenu()
    {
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
}
