/*
 * xUnit tests that drive the game through GameScript script lines and check the campaign map. Each
 * test builds a save profile string with Profile or one of its presets and loads it with
 * WithProfile, or wins the cavalry skirmish through WinCavalrySkirmish. Campaign prepends the
 * fixed start sequence and returns the screens captured by the test's own "screen" lines, indexed
 * in order. Assertions read those screen texts, g.Log, and the saved files split on spaces.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The campaign map's jobs, each from the start command through the host, then the rules
/// they rest on. Every run starts from a saved profile: Play, Play on the used profile opens the map
/// with its current chapter selected; a tap on empty map deselects it and the camera settles with
/// LAST_STAND a quarter screen left of centre. Level taps below are for that framing at zoom 1
/// (screen = map * 1.6 - (384, 1272), inside both the flag and the katana hit box).
/// </summary>
public class CampaignTests
{
    /// <summary>
    /// Each constant is one script line: "tap x y" on screen pixels or "wait" seconds; Play is sent
    /// twice because the start passes the main menu and then the profile's Play.
    /// </summary>
    const string MenuUp = "wait 1", Play = "tap 240 80", FlagsIn = "wait 3";
    const string Deselect = "tap 640 360", Settle = "wait 4";
    const string Warrior1 = "tap 496 408", Magic1 = "tap 560 160", CavalryHidden = "tap 656 480";
    const string SummaryPlay = "tap 960 240", UnlockButton = "tap 640 50";
    const string QuestButton = "tap 640 688", BackIcon = "tap 48 688", Retainer = "tap 1200 80", Scroll = "tap 100 100";

    // Level indexes (Player.CampaignLevels order)
    const int TUTORIAL1 = 0, SKIRMISH_TUTORIAL = 1, TUTORIAL2 = 2, LAST_STAND = 3, WARRIOR1 = 4,
        SKIRMISH_CAVALRY = 5, W_KNOWLEDGE_CAVE = 6, WARRIOR2 = 7, MAGIC1 = 19, KNOWLEDGE1 = 39;

    /// <summary>
    /// A used profile in the save's own layout (FileData.getStringData): the level states given,
    /// ability 0 learned, Samurai Dogs, experience level 3, current chapter LAST_STAND.
    /// </summary>
    static string Profile(Dictionary<int, int> levels, string quests = "000000000", int wins4 = 0, int losses4 = 0)
    {
        // Unlisted levels stay 0. string.Concat joins the values without separators, so each state
        // must be one digit; RoutesOpen gives "55511" at indexes 0 to 4, with '1' at 19 and 39.
        int[] lv = new int[60];
        foreach (KeyValuePair<int, int> l in levels)
            lv[l.Key] = l.Value;
        // Only WARRIOR1 carries wins and losses, which its summary shows as "Wins:" and "Losses:".
        int[] wins = new int[60], losses = new int[60];
        wins[WARRIOR1] = wins4;
        losses[WARRIOR1] = losses4;
        return GameScript.ProfileSave("1" + new string('0', 40), string.Concat(lv), wins, losses, quests, 3, LAST_STAND);
    }

    /// <summary>Tutorials won, the three routes open (MAGIC1 under the demo lock).</summary>
    static string RoutesOpen(int wins4 = 0, int losses4 = 0) => Profile(new Dictionary<int, int>
        { { TUTORIAL1, 5 }, { SKIRMISH_TUTORIAL, 5 }, { TUTORIAL2, 5 }, { LAST_STAND, 1 }, { WARRIOR1, 1 }, { MAGIC1, 1 }, { KNOWLEDGE1, 1 } },
        "000000000", wins4, losses4);

    /// <summary>Memory Crystal quest active; its two levels won or only one.</summary>
    static string CrystalQuest(bool bothWon) => Profile(new Dictionary<int, int>
        { { TUTORIAL1, 5 }, { SKIRMISH_TUTORIAL, 5 }, { TUTORIAL2, 5 }, { LAST_STAND, 5 }, { WARRIOR1, 5 }, { SKIRMISH_CAVALRY, 3 }, { WARRIOR2, bothWon ? 3 : 1 } },
        "100000000");

    /// <summary>
    /// Up to SKIRMISH_CAVALRY (current, infantry and cavalry learned) at experience level 29 with
    /// the castle siege played: any finished level then names the Sky Fortress intro and quest.
    /// </summary>
    static string SkyFortressReady(bool questActive) => GameScript.ProfileSave("00011" + new string('0', 36),
        "33333" + "1" + new string('0', 52) + "20", new int[60], new int[60], questActive ? "000000001" : "000000000", 29, SKIRMISH_CAVALRY);

    /// <summary>
    /// The start lines run before the test's lines, so a test's taps assume the settled framing
    /// described on the class.
    /// </summary>
    static List<string> Campaign(GameScript g, params string[] lines)
    {
        string[] start = { MenuUp, Play, FlagsIn, Play, FlagsIn, Deselect, Settle };
        return GameScript.Screens(g.Run(start.Concat(lines).ToArray()));
    }

    // profile: [2] level digits, [123] quest digits, [134] current chapter
    static string[] Saved(GameScript g) => g.SaveFile("data1").Split(' ');

    // JOBS

    [Fact]
    public void MapShowsTheProfilesLevelsAndDoubleTapCentresIt()
    {
        GameScript g = GameScript.WithProfile(RoutesOpen());
        // The first capture follows a tap on a hidden level; the second follows a double-tap and a
        // tap at 640 272, which hits the level only if the double-tap moved it there.
        List<string> s = Campaign(g, CavalryHidden, "wait 1", "screen", "doubletap 520 520", Settle, "tap 640 272", "wait 1", "screen");

        // A hidden level opens no summary, so no PLAY button appears.
        Assert.DoesNotContain("PLAY", s[0]);
        Assert.Contains("Path of Might", s[1]);
        Assert.DoesNotContain("EXCEPTION", g.Log);
    }

    [Fact]
    public void DragPansAndPinchZoomsTheMap()
    {
        // Each run uses a fresh GameScript, so the drag and the pinch never affect each other's
        // map.
        List<string> dragged = Campaign(GameScript.WithProfile(RoutesOpen()), "drag 900 300 700 250", "wait 3", "tap 245 363", "wait 1", "screen");
        List<string> zoomed = Campaign(GameScript.WithProfile(RoutesOpen()), "pinch 640 360 2", "wait 1", "tap 220 360", "wait 1", "screen");

        Assert.Contains("Path of Might", dragged[0]);
        Assert.Contains("Last Stand", zoomed[0]);
    }

    [Fact]
    public void TapOnALevelShowsItsSummaryElsewhereDeselectsAndPlayStartsItsBattle()
    {
        // RoutesOpen(2, 5) puts 2 wins and 5 losses in WARRIOR1's slot, which is what the summary
        // must show.
        GameScript g = GameScript.WithProfile(RoutesOpen(2, 5));
        // The tap at 640 500 lands on empty map and deselects; the later tap reselects the level
        // before SummaryPlay.
        List<string> s = Campaign(g, Warrior1, "wait 1", "screen", "tap 640 500", "wait 1", "screen", "tap 330 370", "wait 1", SummaryPlay, "wait 1", "screen");

        Assert.Contains("Path of Might", s[0]);
        Assert.Contains("Wins: 2", s[0]);
        Assert.Contains("Losses: 5", s[0]);
        Assert.DoesNotContain("Path of Might", s[1]);
        Assert.Contains("window: BATTLE_MENU", s[2]);
        Assert.Contains("Path of Might", s[2]);
        Assert.Contains("LevelStart Label - WARRIOR1", g.Log);
        // Starting the battle moves the saved current chapter from LAST_STAND (3) to WARRIOR1 (4).
        Assert.Equal(WARRIOR1.ToString(), Saved(g)[134]);
    }

    [Fact]
    public void TheMedalWindowExplainsEachMedalByTheRuleItIsAwardedFor()
    {
        GameScript g = GameScript.WithProfile(RoutesOpen());
        // The tap at 768 344 opens the medal window from the selected level's summary.
        List<string> s = Campaign(g, Warrior1, "wait 1", "tap 768 344", "wait 0.5", "screen");

        Assert.Contains("Play this battle for the first time.", s[0]);       // first play, won or lost
        Assert.Matches(@"\d Win this battle\.\n", s[0]);                   // survivor: any win
        Assert.Contains("Win without losing a life.", s[0]);                 // defender
        Assert.Contains("Win without losing a life, with two kills for each loss.", s[0]);  // strategist
    }

    [Fact]
    public void DemoLockedLevelOrUnlockStartsThePurchaseWhichTheUnpaidStoreLeavesLocked()
    {
        GameScript g = GameScript.WithProfile(RoutesOpen());
        // Magic1 is tapped twice and UnlockButton once between the two taps; each tap starts a
        // purchase, and each "wait 1" lets the store answer.
        List<string> s = Campaign(g, Magic1, "wait 0.2", "screen", "wait 1", "screen", UnlockButton, "wait 0.2", "screen", "wait 1", Magic1, "wait 1", "screen");

        // At 0.2 s the store is still being contacted; by 1 s the cancelled purchase has shown the
        // unlock prompt.
        Assert.Contains("Contacting", s[0]);
        Assert.Contains("Google Play...", s[0]);
        Assert.DoesNotContain("Contacting", s[1]);
        Assert.Contains("Unlock the full game", s[1]);
        Assert.Contains("Contacting", s[2]);
        Assert.DoesNotContain("PLAY", s[3]);
        // Splitting on the marker and subtracting one counts its occurrences: one per purchase
        // start.
        Assert.Equal(3, g.Log.Split("PurchaseThing unlock_full_game").Length - 1);
        Assert.Contains("purchase result IAR_USER_CANCELLED", g.Log);
        // Field 1 of prefs stays "0" because the store reports a cancelled purchase.
        Assert.Equal("0", g.SaveFile("prefs").Split(' ')[1]);
    }

    [Fact]
    public void QuestWindowShowsTheActiveQuestAndItsRequirements()
    {
        // CrystalQuest(false) leaves WARRIOR2 at state 1, so one requirement is unmet while the
        // window lists both.
        GameScript g = GameScript.WithProfile(CrystalQuest(false));
        List<string> s = Campaign(g, QuestButton, "wait 1", "screen", BackIcon, "wait 1", "screen");

        Assert.Contains("The Memory Crystal", s[0]);
        Assert.Contains("REQUIREMENTS", s[0]);
        Assert.Contains("Win: Cavalry Skirmish", s[0]);
        Assert.Contains("Win: River Crossing", s[0]);
        Assert.DoesNotContain("REQUIREMENTS", s[1]);
        // The back icon closes only the quest window, not the map.
        Assert.Contains("window: CAMPAIGN_MENU", s[1]);
    }

    [Fact]
    public void CompletingAQuestsConditionCompletesItAndOpensItsLevel()
    {
        // Both requirement levels are at state 3 here, which the game counts as won, so merely
        // opening the map completes the quest.
        GameScript g = GameScript.WithProfile(CrystalQuest(true));
        Campaign(g, "screen");

        string[] p = Saved(g);
        // Quest digit 0 goes from '1' (active) to '2' (completed).
        Assert.Equal('2', p[123][0]);
        // The quest's level opens with state '1'.
        Assert.Equal('1', p[2][W_KNOWLEDGE_CAVE]);
    }

    [Fact]
    public void ForumsWindowLinkOpensTheForumsAddress()
    {
        GameScript g = GameScript.WithProfile(RoutesOpen());
        // The tap at 882 269 hits the accepting button, which closes the window.
        List<string> s = Campaign(g, Retainer, "wait 1", "screen", "tap 882 269", "wait 1", "screen");

        Assert.Contains("Need help? Visit the forums.", s[0]);
        Assert.Contains("Yes, please", s[0]);
        Assert.DoesNotContain("Yes, please", s[1]);
        // The log records the address the link opened.
        Assert.Contains("Application.OpenURL: http://forums.example/forums/240-Ninja-Cats-Vs-Samurai-Dogs/", g.Log);
    }

    [Fact]
    public void BackSavesTheProfileAndReturnsToTheMainMenu()
    {
        GameScript g = GameScript.WithProfile(RoutesOpen());
        // Selecting WARRIOR1 before Back shows that Back saves the selection as the current
        // chapter.
        List<string> s = Campaign(g, Warrior1, "wait 1", BackIcon, "wait 1", "screen");

        Assert.Contains("window: MAIN_MENU", s[0]);
        Assert.Contains("OPTIONS", s[0]);
        Assert.Equal(WARRIOR1.ToString(), Saved(g)[134]);
    }

    [Fact]
    public void SkillsButtonOpensTheSkillTree()
    {
        GameScript g = GameScript.WithProfile(RoutesOpen());
        List<string> s = Campaign(g, Scroll, "wait 1", "screen");

        Assert.Contains("window: SKILLS_MENU", s[0]);
        Assert.Contains("WINDOW CHANGE CAMPAIGN_MENU -> SKILLS_MENU", g.Log);
    }

    [Fact]
    public void AWonLevelPlaysItsStoryEventAndQuestIntroOnTheMapAndSavesTheOpenedLevels()
    {
        // SkyFortressReady(false) leaves quest digit 8 at '0', so the intro plays after the win.
        // The tap at 862 85 returns to the map, and the tap at 640 294 closes the intro.
        GameScript g = GameScript.WinCavalrySkirmish(SkyFortressReady(false), out List<string> s, "tap 862 85", "wait 2", "screen", "tap 640 294", "wait 1", "screen");

        Assert.Contains("VICTORY", s[0]);
        Assert.Contains("window: CAMPAIGN_MENU", s[1]);
        Assert.Contains("Sailors speak of a fortress in the sky.", s[1]);
        Assert.DoesNotContain("Sailors speak", s[2]);
        string[] p = Saved(g);
        // The won skirmish goes from '1' to '3'.
        Assert.Equal('3', p[2][SKIRMISH_CAVALRY]);              // medals
        Assert.Equal('1', p[2][WARRIOR2]);                      // along the path
        Assert.Equal('0', p[2][W_KNOWLEDGE_CAVE]);              // a quest level: not by its path
        Assert.Equal('1', p[123][8]);                           // QUEST_SKY_FORTRESS active
        // While the intro plays, the current chapter stays at SKIRMISH_CAVALRY (5) rather than
        // moving on.
        Assert.Equal(SKIRMISH_CAVALRY.ToString(), p[134]);      // the intro keeps the focus
    }

    // RULES

    [Fact]
    public void AnIntroWhoseQuestIsActivePlaysNoMoreAndTheNextLevelBecomesCurrent()
    {
        // Here quest digit 8 is already '1', so the same win skips the intro.
        GameScript g = GameScript.WinCavalrySkirmish(SkyFortressReady(true), out List<string> s, "tap 862 85", "wait 2", "screen");

        Assert.Contains("VICTORY", s[0]);
        Assert.DoesNotContain("Sailors speak", s[1]);
        Assert.Contains("River Crossing", s[1]);
        // With no intro to show, the next level on the path, WARRIOR2 (7), becomes current.
        Assert.Equal(WARRIOR2.ToString(), Saved(g)[134]);
    }

    [Fact]
    public void AQuestWithAnUnmetRequirementStaysActiveAndItsLevelHidden()
    {
        GameScript g = GameScript.WithProfile(CrystalQuest(false));
        // With WARRIOR2 still at 1, opening the map leaves quest digit 0 at '1' and the quest
        // level at '0'.
        Campaign(g, "screen");

        string[] p = Saved(g);
        Assert.Equal('1', p[123][0]);
        Assert.Equal('0', p[2][W_KNOWLEDGE_CAVE]);
    }

    [Fact]
    public void DecliningTheForumsOpensNoAddress()
    {
        GameScript g = GameScript.WithProfile(RoutesOpen());
        // The tap at 467 269 hits the declining button, which closes the window without logging
        // any opened address.
        List<string> s = Campaign(g, Retainer, "wait 1", "tap 467 269", "wait 1", "screen");

        Assert.DoesNotContain("No, thanks", s[0]);
        Assert.DoesNotContain("Application.OpenURL", g.Log);
    }
}
