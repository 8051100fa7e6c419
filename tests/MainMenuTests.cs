using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The main menu's jobs, each from the start command through the host, then the save rules
/// they rest on. Taps are on the 800x450 design grid scaled by 1.6 to the 1280x720 screen.
/// </summary>
public class MainMenuTests
{
    // Bottom row of every menu screen, the second and third profile flags, the options rows
    const string Play = "tap 240 80", Middle = "tap 640 80", Right = "tap 1040 80";
    const string Flag2 = "tap 512 320", Flag3 = "tap 768 320";
    const string NinjaCats = "tap 928 384", SkipTutorials = "tap 640 64";
    const string Restore = "tap 592 240", Mute = "tap 1240 680", AutoSelect = "tap 984 296", Twitter = "tap 1240 584";
    const string SoundToHalf = "drag 960 512 720 512", MusicToZero = "drag 960 432 480 432";

    // Intro animations; the store's restore at start blocks the options for its first seconds
    const string MenuUp = "wait 1", StoreDone = "wait 5", FlagsIn = "wait 3";

    /// <summary>A profile in use: some abilities, levels, wins, losses and quests, Ninja Cats, level 4.</summary>
    static readonly string UsedProfile = "2 10010000000000000000000000000000000000001 3331" + new string('0', 56) + " "
        + "12 3 " + string.Concat(Enumerable.Repeat("0 ", 58)) + "7 " + string.Concat(Enumerable.Repeat("0 ", 59))
        + "120000000 1 4 250 2 1 2 3 100 200 300 3 1 0 0";

    // prefs: version, purchased, store set up, mute, auto-select, sound %, music %, profile, play time, lock
    static string[] Prefs(GameScript g) => g.SaveFile("prefs").Split(' ');

    // profile: ..., [124] faction, [125] experience level, ..., [134] current chapter, ..., [137] new game
    static string[] Profile(GameScript g, int n) => g.SaveFile("data" + n).Split(' ');

    // JOBS

    [Fact]
    public void ProfileWindowSelectsAFlagAndClearWipesIt()
    {
        GameScript g = new GameScript();
        g.WriteSaveFile("data2", UsedProfile);
        List<string> s = GameScript.Screens(g.Run(MenuUp, Play, FlagsIn, "screen", Flag2, Middle, Flag2, "wait 0.5", "screen", Right, "wait 1", "screen"));

        Assert.Contains("SELECT PROFILE", s[0]);
        Assert.Contains("label 512 528 Level 4", s[0]);
        Assert.DoesNotContain("Level 4", s[1]);
        Assert.Contains("QUIT", s[2]);
        Assert.Equal("1", Prefs(g)[7]);
        Assert.Equal("1", Profile(g, 2)[137]);
    }

    [Fact]
    public void NewGameChoosesFactionSkipsTutorialsAndOpensTheCampaign()
    {
        GameScript g = new GameScript();
        List<string> s = GameScript.Screens(g.Run(MenuUp, Play, FlagsIn, Play, FlagsIn, "screen", NinjaCats, SkipTutorials, Play, "wait 2", "screen"));

        Assert.Contains("CHOOSE YOUR SIDE", s[0]);
        Assert.Contains("window: CAMPAIGN_MENU", s[1]);
        Assert.Contains("LEVEL: 3", s[1]);
        string[] p = Profile(g, 1);
        Assert.Equal(("1", "3", "3", "0"), (p[124], p[125], p[134], p[137]));
        Assert.StartsWith("3331", p[2]);
        Assert.Equal('1', p[1][3]);
    }

    [Fact]
    public void OptionsSetSlidersMuteAndAutoSelectThenAccept()
    {
        GameScript g = new GameScript();
        List<string> s = GameScript.Screens(g.Run(StoreDone, Middle, "wait 1", "screen", SoundToHalf, MusicToZero, Mute, AutoSelect, Middle, "wait 1", "screen"));

        Assert.Contains("label 600 192 0 h 00 min", s[0]);
        Assert.Contains("ACCEPT", s[0]);
        Assert.Contains("QUIT", s[1]);
        Assert.Equal(new[] { "1", "1", "50", "0" }, Prefs(g)[3..7]);
    }

    [Fact]
    public void RestoreWithTheUnpaidStoreStaysLocked()
    {
        GameScript g = new GameScript();
        List<string> s = GameScript.Screens(g.Run(StoreDone, Middle, "wait 1", Restore, "wait 0.2", "screen", "wait 0.6", "screen"));

        Assert.Contains("Contacting Google Play", s[0]);
        Assert.Contains("label 640 80 Purchase Restore Failed.", s[1]);
        Assert.Equal("0", Prefs(g)[1]);
    }

    [Fact]
    public void TwitterButtonOnTheMenuAndInTheOptionsReachesTheTwitterStandIn()
    {
        GameScript g = new GameScript();
        g.Run(MenuUp, Twitter, "wait 0.5", Middle, "wait 4", Twitter, "wait 0.5");

        int menu = g.Log.IndexOf("twitter button press");
        int dialog = g.Log.IndexOf("SDK TwitterAndroid.showLoginDialog() -> recorded", menu);
        Assert.True(menu >= 0 && dialog > menu);
        // the options' tap tries again; the dialog stays shown once until the stand-in answers
        Assert.Contains("twitter button press\nAttempting authentication to Twitterstage 0", g.Log.Substring(dialog));
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        GameScript g = new GameScript();
        string output = g.Run(MenuUp, Right, "wait 1", "screen");

        Assert.Contains("quit", output);
        Assert.DoesNotContain("window:", output);
    }

    [Fact]
    public void SecondStartReadsProfileVolumesAndFactionBack()
    {
        GameScript first = new GameScript();
        first.Run(StoreDone, Middle, "wait 1", SoundToHalf, Middle, "wait 1", Play, FlagsIn, Flag3, Play, FlagsIn, NinjaCats, NinjaCats, "wait 1");

        GameScript second = new GameScript(first.SaveDir);
        List<string> s = GameScript.Screens(second.Run(MenuUp, Play, FlagsIn, Play, "wait 2", "screen"));

        Assert.Contains("window: CAMPAIGN_MENU", s[0]);
        Assert.Equal(("50", "2"), (Prefs(second)[5], Prefs(second)[7]));
        Assert.Equal(("1", "0"), (Profile(second, 3)[124], Profile(second, 3)[137]));
    }

    // SAVE RULES

    [Fact]
    public void UsedProfileIsWrittenBackUnchangedThroughThePlayer()
    {
        GameScript g = GameScript.WithProfile(UsedProfile);
        g.Run(MenuUp, Play, FlagsIn, Play, "wait 2");

        Assert.Contains("SAVING DATA " + UsedProfile, g.Log);
        Assert.Equal(UsedProfile, g.SaveFile("data1"));
    }

    [Fact]
    public void TruncatedSaveFilesGiveTheDefaults()
    {
        GameScript g = new GameScript();
        g.WriteSaveFile("prefs", "2 1 1 1 1 50 5");
        g.WriteSaveFile("data1", "2 11111");
        g.Run(MenuUp);

        Assert.Equal(new[] { "0", "1", "0", "0", "100", "100", "0" }, Prefs(g)[1..8]);
        Assert.Equal("1" + new string('0', 40), Profile(g, 1)[1]);   // a new profile: only W_BARRACKS1
        Assert.Equal("1", Profile(g, 1)[137]);
    }

    [Fact]
    public void PlayTimeLineShowsTheSavedHoursAndMinutes()
    {
        GameScript g = new GameScript();
        g.WriteSaveFile("prefs", "2 0 1 0 0 100 100 0 3725 " + string.Concat(PrefsData.defaultDemo));
        string output = g.Run(StoreDone, Middle, "wait 1", "screen");

        Assert.Contains("label 600 192 1 h 02 min", output);
    }
}
