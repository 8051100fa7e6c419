using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

    /// <summary>A run in a fresh save folder whose first profile (data1) is the given save.</summary>
    public static GameScript WithProfile(string profile)
    {
        GameScript g = new GameScript();
        g.WriteSaveFile("data1", profile);
        return g;
    }

    /// <summary>
    /// A profile save in the game's own layout (FileData.getStringData): the ability digits, the level
    /// digits, the wins and losses of every level, the quest digits, then faction 0, the experience level
    /// and the current chapter, everything else 0.
    /// </summary>
    public static string ProfileSave(string abilities, string levels, int[] wins, int[] losses, string quests, int experienceLevel, int currentChapter)
    {
        return "2 " + abilities + " " + levels + " " + string.Concat(wins.Select(w => w + " ")) + string.Concat(losses.Select(l => l + " "))
            + quests + " 0 " + experienceLevel + " 0 0 0 0 0 0 0 0 " + currentChapter + " 0 0 0";
    }

    /// <summary>
    /// Buys the full game as a player does: the store stand-in is set paid by the test, the campaign's
    /// Unlock button starts the game's own purchase and the game saves it. Returns a second start on
    /// the same save folder.
    /// </summary>
    public GameScript BuyFullGame()
    {
        Runner.BeforeRun = assembly => assembly("Stubs").GetType("Billing.BillingStore").GetMethod("TestHookSetPaid").Invoke(null, new object[] { true });
        Run("wait 1", "tap 240 80", "wait 3", "tap 240 80", "wait 3", "tap 640 80", "wait 2");
        Xunit.Assert.Contains("InAppPurchaseValidator purchase result IAR_SUCCESS", Log);
        return new GameScript(SaveDir);
    }

    /// <summary>Main menu -> profile 1 -> campaign (summary of the current chapter) -> its PLAY.</summary>
    public static readonly string[] ToCurrentLevel = { "wait 1", "tap 240 80", "wait 0.5", "tap 256 320", "wait 0.5", "tap 240 80", "wait 2", "tap 963 240", "wait 1" };

    /// <summary>
    /// Wins SKIRMISH_CAVALRY from the main menu on the given profile (its current chapter, with
    /// infantry and cavalry learned), then runs the lines; screens[0] is the results. Two archers come
    /// in lane 3 and cavalry in lane 1: our cavalry (slot 1) rides at the archers, our infantry (slot 0)
    /// meets the cavalry; the battle is won 5 s after every enemy has fallen (at most 60 s in), and the
    /// wait lets the results count up. About 6 seeds in 10 win with these moves.
    /// </summary>
    public static GameScript WinCavalrySkirmish(string profile, out List<string> screens, params string[] after)
    {
        string[] moves = ToCurrentLevel.Concat(new[] { "doubletap 640 360", "wait 0.5", "tap 192 40", "wait 0.2", "tap 640 500", "wait 0.2", "tap 64 40", "wait 0.2", "tap 640 260", "wait 75", "screen" }).ToArray();
        return UntilVictory(() => WithProfile(profile), g => g.Run(moves.Concat(after).ToArray()), out screens);
    }

    /// <summary>
    /// Runs a battle until one of its screens shows the victory.
    /// </summary>
    public static GameScript UntilVictory(Func<GameScript> fresh, Func<GameScript, string> run, out List<string> screens)
    {
        return Until(fresh, run, (g, shown) => shown.Any(screen => screen.Contains("VICTORY")), out screens);
    }

    /// <summary>
    /// Runs a battle until done holds: the battle reseeds from the clock, so a try that misses starts
    /// again on a fresh save folder a second later, 16 tries at most.
    /// </summary>
    public static GameScript Until(Func<GameScript> fresh, Func<GameScript, string> run, Func<GameScript, List<string>, bool> done, out List<string> screens)
    {
        for (int attempt = 1; ; attempt++)
        {
            GameScript g = fresh();
            screens = Screens(run(g));
            if (done(g, screens) || attempt == 16)
                return g;
            System.Threading.Thread.Sleep(1000);
        }
    }

    /// <summary>The host output cut into its printed screens, each ending with its window line.</summary>
    public static List<string> Screens(string hostOutput)
    {
        List<string> screens = new List<string>();
        string current = "";
        foreach (string line in hostOutput.Split('\n'))
        {
            current += line + "\n";
            if (line.StartsWith("window: "))
            {
                screens.Add(current);
                current = "";
            }
        }
        return screens;
    }
}
