using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The battle spells, each cast in a battle started from the start command: a profile save
/// written first, Play, Play on the profile, Play on the level's summary, the countdown skipped.
/// Screen 1280x720: lanes 0-4 have their centres at y 140, 260, 380, 500, 620; hand slot n is at
/// x 64 + 128 n, y 40. Enemy waves walk in from the right, about 40 pixels a second.
/// </summary>
public class SpellTests
{
    // Levels (Player.CampaignLevels) and where their summary's Play button shows on the map
    const int SkirmishArtillery = 15, SkirmishPortals3 = 26, SkirmishBlackHole = 30, MagicClanChallenge = 38, SkirmishLightning1 = 41, SkirmishNk6 = 53, CastleSiege = 58, Magic4 = 23, Knowledge1 = 39;

    // M_CLAN_CHALLENGE's hand: lightning, chain lightning, heal, heal II, absorption II, portal, black hole, mirror
    const string Lightning = "tap 64 40", ChainLightning = "tap 192 40", Heal = "tap 320 40", Ward = "tap 576 40",
        Portal = "tap 704 40", Mirror = "tap 960 40";
    // At this wait after the countdown the first wave of M_CLAN_CHALLENGE (lanes 1, 2, 3) is near x 1000
    const string WaveIn = "wait 4";

    /// <summary>
    /// A profile save (FileData.getStringData) standing on the level, with the levels before it played
    /// and the given abilities. With bPurchased, a first run buys the full game as a player does
    /// (GameScript.BuyFullGame) and the game saves the purchase itself; the battle then runs on the
    /// same save folder.
    /// </summary>
    static GameScript Battle(int level, bool bPurchased, params int[] abilities)
    {
        char[] ab = new string('0', 41).ToCharArray();
        foreach (int a in abilities)
            ab[a] = '1';
        char[] levels = new string('0', 60).ToCharArray();
        for (int i = 0; i < level; i++)
            levels[i] = '2';
        levels[level] = '1';
        GameScript g = GameScript.WithProfile(GameScript.ProfileSave(new string(ab), new string(levels), new int[60], new int[60], "000000000", 5, level));
        if (!bPurchased)
            return g;
        GameScript bought = g.BuyFullGame();
        Assert.StartsWith("2 1 ", bought.SaveFile("prefs"));
        return bought;
    }

    static string Start(int level)
    {
        // The summary slides in on the side away from the level on the map
        int playX = level == SkirmishLightning1 || level == SkirmishPortals3 || level == Magic4 || level == Knowledge1 ? 960 : 320;
        return "wait 1\ntap 240 80\nwait 3\ntap 240 80\nwait 3\ntap " + playX + " 240\nwait 3\ndoubletap 640 400";
    }

    static string Run(GameScript g, int level, params string[] lines)
    {
        string screens = g.Run(Start(level).Split('\n').Concat(lines).Append("screen").ToArray());
        Assert.Equal(0, g.Runner.ExitCode);
        Assert.Contains("window: BATTLE_MENU", screens);
        return screens;
    }

    // JOBS

    [Fact]
    public void LightningHitsTheUnitsAtThePointAndCostsItsMana()
    {
        // A level of the demo: archers, archers, lightning, lightning; infantry in lanes 1 and 3
        GameScript g = Battle(SkirmishLightning1, false, 0, 11);
        string screen = Run(g, SkirmishLightning1, "wait 4", "tap 320 40", "wait 0.1", "tap 1000 260", "wait 0.5", "screen");

        Assert.Contains("Lightning of PLAYER at x 1000 lane 1: 1 units hit", g.Log);
        Assert.Contains("label 272 696 650", screen);
    }

    [Fact]
    public void ChainLightningAlongTheLanesFinishesAUnitTheLightningHurt()
    {
        GameScript g = Battle(MagicClanChallenge, true, 0, 11);
        string screen = Run(g, MagicClanChallenge, WaveIn, Lightning, "wait 0.1", "tap 1000 380", "wait 0.5",
            ChainLightning, "wait 0.1", "drag 1000 260 1000 500", "wait 1.5", "screen");

        Assert.Contains("Chain lightning of PLAYER along 3 segments", g.Log);
        Assert.Contains("Enemies left: 10", screen);
    }

    [Fact]
    public void LightningInsideAWardChargesItIntoAStorm()
    {
        GameScript g = Battle(MagicClanChallenge, true, 0, 11);
        Run(g, MagicClanChallenge, WaveIn, Ward, "wait 0.1", "tap 1000 380", "wait 0.2", Lightning, "wait 0.1", "tap 1000 380", "wait 1");

        Assert.Contains("Ward of PLAYER in lane 2 charged by lightning: storm for 19 s", g.Log);
    }

    [Fact]
    public void HealSetsTheWoundedUnitsRegenerating()
    {
        // The mirror copies an enemy for the player, the lightning wounds the copy, the heal restores it
        GameScript g = Battle(MagicClanChallenge, true, 0, 11);
        Run(g, MagicClanChallenge, WaveIn, Mirror, "wait 0.1", "tap 1000 380", "wait 0.2", Lightning, "wait 0.1", "tap 240 380",
            "wait 1", Heal, "wait 0.1", "tap 260 380", "wait 1");

        Assert.Contains("Mirror by PLAYER: copied INFANTRY of ENEMY in lane 2", g.Log);
        Assert.Contains("Heal of PLAYER at x 260 lane 2: 1 units regenerating 3 charges", g.Log);
    }

    [Fact]
    public void ConversionStartsCapturingTheEnemyUnit()
    {
        // Conversion in slot 0, paid in research; an archer walks in on lane 1
        GameScript g = Battle(SkirmishNk6, true, 0, 24);
        string screen = Run(g, SkirmishNk6, "wait 6", "tap 64 40", "wait 0.1", "tap 1000 260", "wait 1", "screen");

        Assert.Contains("Conversion by PLAYER: ARCHER of ENEMY in lane 1 being captured", g.Log);
        Assert.Contains("label 432 696 650", screen);
        // The capture countdown over the unit
        Assert.Contains(" 18\n", screen);
    }

    [Fact]
    public void AbsorptionPlacesAWardAndTakesTheCard()
    {
        GameScript g = Battle(MagicClanChallenge, true, 0, 11);
        Run(g, MagicClanChallenge, WaveIn, Ward, "wait 0.1", "tap 700 380", "wait 0.5", Ward, "wait 0.1", "tap 400 140", "wait 0.5");

        Assert.Contains("Absorption ward of PLAYER (upgraded) at x 700 lane 2", g.Log);
        // The slot is empty after the cast: the second tap places nothing
        Assert.Single(g.Log.Split('\n').Where(l => l.StartsWith("Absorption ward")));
    }

    [Fact]
    public void PortalMovesTheUnitsToTheExitLane()
    {
        GameScript g = Battle(MagicClanChallenge, true, 0, 11);
        string screen = Run(g, MagicClanChallenge, WaveIn, Portal, "wait 0.1", "drag 800 380 800 140", "wait 0.2", "screen");

        Assert.Contains("Portal of PLAYER from lane 2 x 800 to lane 0 x 800", g.Log);
        // Two lanes crossed: twice the price
        Assert.Contains(" -50\n", screen);
    }

    [Fact]
    public void BlackHoleLiftsTheUnitsAroundIt()
    {
        // SKIRMISH_BLACK_HOLE stands at the map's x 1250: its summary, and the Play read, are on the left
        GameScript g = Battle(SkirmishBlackHole, true, 0, 11);
        Run(g, SkirmishBlackHole, "wait 5", "tap 448 40", "wait 0.1", "tap 1100 500", "wait 1");

        Assert.Contains("Black hole of PLAYER at x 1088 lane 3: 1 units lifted", g.Log);
    }

    [Fact]
    public void TimeStopFreezesTheLane()
    {
        // Portal, portal, time stop, lightning; two infantry come in lane 3
        GameScript g = Battle(SkirmishPortals3, true, 0, 11);
        string screen = Run(g, SkirmishPortals3, "wait 4", "tap 320 40", "wait 0.1", "tap 900 500", "wait 0.5", "screen");

        Assert.Contains("Time stop on lane 3 for 15 s", g.Log);
        Assert.Contains("label 272 696 625", screen);
    }

    [Fact]
    public void ArtilleryExplosionDamagesTheUnitsAroundThePoint()
    {
        // Towers, towers, artillery, artillery, artillery II; eleven infantry in lane 2
        GameScript g = Battle(SkirmishArtillery, true, 0);
        Run(g, SkirmishArtillery, "wait 4", "tap 320 40", "wait 0.1", "tap 1000 380", "wait 0.5");

        Assert.Contains("Explosion of PLAYER (level 0) at x 1000 lane 2: 1 units hit", g.Log);
    }

    [Fact]
    public void SiegeCannonsFireUpgradedShells()
    {
        // The first message box of the siege is closed, then the enemy cannons of lanes 1 and 3 fire
        GameScript g = Battle(CastleSiege, true, 0);
        Run(g, CastleSiege, "wait 1", "tap 640 294", "wait 20");

        Assert.Contains("Explosion of ENEMY (level 1)", g.Log);
    }

    [Fact]
    public void TheAiCastsItsSpellsThroughItsSolvers()
    {
        // MAGIC4's AI has the magic abilities and draws magic cards, which it casts through its solvers.
        // The battle reseeds from the clock (RenderDepthController), so which spell it draws first
        // varies: the wait runs to the idle player's defeat (about 87 s), any of its spells counts, and
        // a seed whose AI draws none is tried again.
        const string EnemySpell = @"(Lightning|Heal|Absorption ward|Portal|Black hole) of ENEMY|(Conversion|Mirror) by ENEMY";
        GameScript g = GameScript.Until(() => Battle(Magic4, true, 0, 11), tryRun => Run(tryRun, Magic4, "wait 90"),
            (tryRun, screens) => Regex.IsMatch(tryRun.Log, EnemySpell), out _);

        Assert.Matches(EnemySpell, g.Log);
    }

    [Fact]
    public void AUnitCapturedWithTheHandFullStaysOnTheFieldAndTheBattleGoesOn()
    {
        // KNOWLEDGE1 (barracks, military academy, conversion): the academy in slot 2 has conversion
        // queued on its card tab, barracks go in the other four slots. The conversion and three
        // infantry fill the four-card hand, the fourth barracks keeps its card. The conversion stays
        // selected over the right of the field until the first wave walks in; its slot is then
        // refilled, so the capture (20 s or more) ends with the hand full and the card stays on the
        // field, where the next frame draws it (Run checks the host's exit code). The academy's first
        // card is random, and a seed that gives no conversion is tried again.
        int[] laneY = { 140, 260, 380, 500, 620 };
        List<string> lines = new List<string> { "wait 0.5", "tap 64 380", "wait 0.3", "tap 880 272", "wait 0.3", "drag 64 380 400 380", "wait 0.5",
            "tap 474 238", "wait 0.2", "tap 925 136", "wait 0.3" };
        foreach (int y in new[] { 140, 260, 500, 620 })
            lines.AddRange(new[] { "tap 64 " + y, "wait 0.3", "tap 400 272", "wait 0.3" });
        lines.AddRange(new[] { "wait 10", "tap 64 380", "wait 0.3", "tap 64 260", "wait 0.3", "tap 64 500", "wait 0.3", "tap 64 620", "wait 0.3", "tap 64 40", "wait 0.1" });
        for (int pass = 0; pass < 5; pass++)
            foreach (int y in laneY)
                for (int x = 1120; x >= 800; x -= 80)
                    lines.AddRange(new[] { "tap " + x + " " + y, "wait 0.02" });
        lines.Add("tap 64 140");
        for (int i = 0; i < 26; i++)
            lines.AddRange(new[] { "wait 1", "screen" });
        GameScript g = GameScript.Until(() => Battle(Knowledge1, false, 0, 24, 29), tryRun => Run(tryRun, Knowledge1, lines.ToArray()),
            (tryRun, shown) => tryRun.Log.Contains("Conversion by PLAYER"), out List<string> screens);

        Assert.Contains("Conversion by PLAYER", g.Log);
        // The capture countdown ran out, and the battle went on
        Assert.Contains(screens, screen => Regex.IsMatch(screen, @"^label \d+ \d+ 0$", RegexOptions.Multiline));
        Assert.DoesNotContain("TRY AGAIN", screens.Last());
    }

    // RULES

    [Fact]
    public void ATapOnTheHandDropsTheSpellUnpaid()
    {
        GameScript g = Battle(MagicClanChallenge, true, 0, 11);
        string screen = Run(g, MagicClanChallenge, WaveIn, Lightning, "wait 0.1", "tap 1088 40", "wait 0.1", "tap 1000 380", "wait 0.2");

        // Slot 8 is empty: the tap only drops the lightning, and the next tap on the field casts nothing
        Assert.DoesNotContain("Lightning of PLAYER", g.Log);
        Assert.DoesNotContain(" -50\n", screen);
    }

    [Fact]
    public void SpellsWithoutATargetKeepTheCardSelected()
    {
        // A mirror on an empty spot, a portal inside one lane: nothing is cast and the card stays
        // for the next try
        GameScript g = Battle(MagicClanChallenge, true, 0, 11);
        Run(g, MagicClanChallenge, WaveIn, Mirror, "wait 0.1", "tap 400 620", "wait 0.1", "tap 1000 380", "wait 0.2",
            Portal, "wait 0.1", "drag 800 380 900 380", "wait 0.1", "drag 800 380 800 620", "wait 0.2");

        Assert.Single(g.Log.Split('\n').Where(l => l.StartsWith("Mirror by PLAYER")));
        Assert.Single(g.Log.Split('\n').Where(l => l.StartsWith("Portal of PLAYER")));
        Assert.Contains("Portal of PLAYER from lane 2 x 800 to lane 4 x 800", g.Log);
    }

    [Fact]
    public void ChainLightningTappedWithoutADragStrikesOnePoint()
    {
        GameScript g = Battle(MagicClanChallenge, true, 0, 11);
        string screen = Run(g, MagicClanChallenge, WaveIn, ChainLightning, "wait 0.1", "tap 1000 380", "wait 0.5");

        Assert.Contains("Lightning of PLAYER at x 1000 lane 2: 1 units hit", g.Log);
        Assert.DoesNotContain("Chain lightning", g.Log);
        Assert.Contains(" -50\n", screen);
    }
}
