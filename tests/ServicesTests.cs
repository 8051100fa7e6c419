/*
 * Each test starts the host through GameScript, plays a scripted list of taps, drags and waits,
 * then checks the run's log, the saved prefs and the exit code. Order is checked by chaining
 * IndexOf: each search starts at the previous match, so a line logged too early fails rather than
 * matching an earlier copy. Two tests reach a battle: one through ToBattle on a new game, one
 * through GameScript.ToCurrentLevel on a profile built with ProfileSave.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Sound groups, achievements, social networks, analytics and the demo-lock listener, each
/// from the start command through the host. The SDK stand-ins write each call to the log as
/// "SDK Class.method(args) -> outcome"; the audio controller logs group and listener volume changes.
/// </summary>
public class ServicesTests
{
    const string Play = "tap 240 80", Options = "tap 640 80", SkipTutorials = "tap 640 64";
    const string Mute = "tap 1240 680";
    /// <summary>
    /// Both drags start at x 960 and move left; the test below expects them to save the sound at 50
    /// and the music at 60.
    /// </summary>
    const string SoundToHalf = "drag 960 512 720 512", MusicTo60 = "drag 960 432 768 432";
    const string CampaignPlay = "tap 960 240", BattleSpeed = "tap 1000 700", BattleMenu = "tap 1184 700";

    // main menu -> profile -> new game (tutorials skipped) -> campaign -> Last Stand battle
    static readonly string[] ToBattle =
    {
        "wait 1", Play, "wait 1", Play, "wait 1", Play, "wait 1", SkipTutorials, "wait 0.5", Play, "wait 2", CampaignPlay, "wait 3",
    };

    /// <summary>
    /// Returns the first match at or after from, or fails the test naming the missing text, so the
    /// result can be the next call's from.
    /// </summary>
    static int IndexOf(string log, string text, int from = 0)
    {
        int i = log.IndexOf(text, from);
        Assert.True(i >= 0, "missing in log: " + text);
        return i;
    }

    // JOBS

    [Fact]
    public void GroupVolumesFollowTheOptionSlidersAndMute()
    {
        GameScript g = new GameScript();
        // The wait of 4 s after opening the options lets the store's restore at start finish; the
        // second Mute undoes the first.
        g.Run("wait 1", Options, "wait 4", SoundToHalf, MusicTo60, Mute, "wait 0.5", Mute, "wait 0.5");

        int slid = IndexOf(g.Log, "AUDIO - Group SFX volume: 0.5\n");
        int music = IndexOf(g.Log, "AUDIO - Group MUSIC volume: 0.6\n", slid);
        int mutedSfx = IndexOf(g.Log, "AUDIO - Group SFX volume: 0\n", music);
        // This search starts from the music line, not the muted SFX line, so the two groups may go
        // to 0 in either order.
        IndexOf(g.Log, "AUDIO - Group MUSIC volume: 0\n", music);
        // Unmuting brings back the slid values 0.5 and 0.6, not full volume.
        int back = IndexOf(g.Log, "AUDIO - Group SFX volume: 0.5\n", mutedSfx);
        IndexOf(g.Log, "AUDIO - Group MUSIC volume: 0.6\n", back);
        // Fields 5 and 6 of prefs are the sound and music percentages; two Mute taps leave only
        // the slider values.
        Assert.Equal(new[] { "50", "60" }, g.SaveFile("prefs").Split(' ').Skip(5).Take(2));
        Assert.Equal(0, g.Runner.ExitCode);
    }

    [Fact]
    public void AWonLastStandsAchievementAndScoreReachTheSignedInGooglePlayStandIn()
    {
        GameScript g = BattleTests.WinLastStand(out List<string> s);

        Assert.Contains("label 640 653 VICTORY", s[0]);
        int signIn = IndexOf(g.Log, "SDK PlayGameServices.authenticate() -> signed in");
        int initing = IndexOf(g.Log, "Initing achievements", signIn);
        int read = IndexOf(g.Log, "adding with id A_LST_ACHIEVEMENT_1\n", initing);
        // The unlock must follow reading the achievement's id, and the score submission must
        // follow the award; the score itself varies, so only its outcome text is checked.
        int unlock = IndexOf(g.Log, "SDK PlayGameServices.unlockAchievement(level_last_stand_won, True) -> unlocked", read);
        int awarded = IndexOf(g.Log, "Successfully Awarded level_last_stand_won", unlock);
        IndexOf(g.Log, "SDK PlayGameServices.submitScore(HighScores, ", awarded);
        Assert.Contains(") -> recorded, best ", g.Log.Substring(awarded));
        Assert.Equal(0, g.Runner.ExitCode);
    }

    [Fact]
    public void FacebookAndTwitterStartOnTheirStandIns()
    {
        GameScript g = new GameScript();
        g.Run("wait 1");

        int facebook = IndexOf(g.Log, "SDK FacebookAndroid.init() -> recorded");
        // Twitter's init and the constructor line are both searched from Facebook's line, so their
        // order against each other is not checked.
        IndexOf(g.Log, "SDK TwitterAndroid.init(", facebook);
        IndexOf(g.Log, "Social network constructor complete", facebook);
        Assert.Equal(0, g.Runner.ExitCode);
    }

    [Fact]
    public void AnalyticsEventsFromMenusAndBattleAreRecorded()
    {
        GameScript g = new GameScript();
        g.Run(ToBattle);

        int launch = IndexOf(g.Log, "Tracking Event: Category - TEC_MENU Action - WindowMainMenu Label - launchGame Val - 3");
        // The tracked event is then passed to AppsFlyer with action, label and value joined by
        // colons.
        int menuEvent = IndexOf(g.Log, "SDK AppsFlyer.trackEvent(Event: TEC_MENU, WindowMainMenu:launchGame:3) -> recorded", launch);
        int start = IndexOf(g.Log, "Tracking Event: Category - TEC_GAMEPLAY_BATTLE Action - LevelStart Label - LAST_STAND", menuEvent);
        IndexOf(g.Log, "SDK AppsFlyer.trackEvent(Event: TEC_GAMEPLAY_BATTLE, LevelStart:LAST_STAND:1) -> recorded", start);
        Assert.Equal(0, g.Runner.ExitCode);
    }

    [Fact]
    public void ServerListenerGetsNothingSoTheDefaultDemoLockApplies()
    {
        GameScript g = new GameScript();
        g.Run("wait 1");

        Assert.Contains("Error contacting server! Cannot retrieve demo levels data. Enabling default demo.", g.Log);
        // The last field of prefs holds the demo lock, written as the concatenated defaultDemo.
        Assert.Equal(string.Concat(PrefsData.defaultDemo), g.SaveFile("prefs").Split(' ').Last());
        Assert.Equal(0, g.Runner.ExitCode);
    }

    // RULES

    [Fact]
    public void DoubleSpeedSilencesOnlySfxAndTheBattleMenuSilencesTheListener()
    {
        GameScript g = new GameScript();
        // The first BattleSpeed tap turns on double speed, the second turns it off, then the
        // battle menu opens.
        g.Run(ToBattle.Concat(new[] { "wait 3", BattleSpeed, "wait 1", BattleSpeed, "wait 1", BattleMenu, "wait 1" }).ToArray());

        int battle = IndexOf(g.Log, "LevelStart Label - LAST_STAND");
        int fast = IndexOf(g.Log, "AUDIO - Group SFX volume: 0\n", battle);
        int normal = IndexOf(g.Log, "AUDIO - Group SFX volume: 1\n", fast);
        IndexOf(g.Log, "AUDIO - Listener volume: 0\n", normal);
        // No slider moves in this run, so no MUSIC group line may appear anywhere in the log.
        Assert.DoesNotContain("AUDIO - Group MUSIC", g.Log);
        Assert.Equal(0, g.Runner.ExitCode);
    }

    [Fact]
    public void AWarningForTooLittleGoldVibrates()
    {
        // Last Stand with the barracks and their upgrades: four barracks (slots 1-4) and three
        // upgrades spend the 700 gold, the fourth upgrade warns. The options have no vibration
        // setting (Global.VIBRATION stays on), so only the warning half is checked.
        string abilities = "11100000111" + new string('0', 30);
        // A profile at chapter 3 and experience level 3 with no wins or losses, so ToCurrentLevel
        // opens Last Stand.
        GameScript g = GameScript.WithProfile(GameScript.ProfileSave(abilities, "3331" + new string('0', 56), new int[60], new int[60], "000000000", 3, 3));
        string[] lines = GameScript.ToCurrentLevel.Concat(new[] { "doubletap 640 360", "wait 1" }).ToArray();
        // Each round taps a slot at x 64 and then the field at 400 272, placing one barracks per
        // slot.
        foreach (int y in new[] { 260, 380, 500, 620 })
            lines = lines.Concat(new[] { "tap 64 " + y, "wait 0.5", "tap 400 272", "wait 0.5" }).ToArray();
        lines = lines.Concat(new[] { "wait 12", "doubletap 64 260", "wait 0.5", "doubletap 64 380", "wait 0.5", "doubletap 64 500", "wait 0.5", "screen",
            "doubletap 64 620", "wait 0.5" }).ToArray();
        string screen = g.Run(lines);

        // The screen taken after the third upgrade shows the gold label at 0.
        Assert.Contains("label 112 696 0", screen);
        int spent = IndexOf(g.Log, "label 112 696 0");
        Assert.DoesNotContain("Handheld.Vibrate", g.Log.Substring(0, spent));
        // Exactly one vibration in the whole log, from the fourth upgrade's warning.
        Assert.Single(g.Log.Split('\n').Where(l => l == "Handheld.Vibrate"));
    }

    [Fact]
    public void AnExistingPrefsFileDoesNotAskTheServerAgain()
    {
        GameScript first = new GameScript();
        first.Run("wait 1");
        GameScript second = new GameScript(first.SaveDir);
        // The second start reuses the first run's folder, so prefs already exist and the demo lock
        // saved by the first run stays.
        second.Run("wait 1");

        Assert.DoesNotContain("Error contacting server", second.Log);
        Assert.Equal(string.Concat(PrefsData.defaultDemo), second.SaveFile("prefs").Split(' ').Last());
    }
}
