using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The battle's jobs, each from the start command through the host: a profile is written
/// in the game's own save format, the campaign's PLAY starts its current level, then the script
/// plays. Battle grid at 1280x720: building column x 0..128, hand cards y 0..80 (slot = x / 128),
/// lanes 120 high from y 80, top bar above y 640.
/// </summary>
public class BattleTests
{
    const string SkipCountdown = "doubletap 640 360", Slot2 = "tap 64 380", FirstCard = "tap 64 40", Lane2 = "tap 640 380";
    const string BuildBarracks = "tap 400 272", BuildFarm = "tap 400 464", MenuButton = "tap 1200 700";

    /// <summary>A profile after the tutorials (as skip-tutorials leaves it) with the given abilities and current chapter.</summary>
    static GameScript Profile(IEnumerable<int> abilities, Player.CampaignLevels chapter, params int[] levelStates)
    {
        return GameScript.WithProfile(ProfileSave(abilities, chapter, levelStates));
    }

    internal static string ProfileSave(IEnumerable<int> abilities, Player.CampaignLevels chapter, params int[] levelStates)
    {
        FileData data = new FileData();
        data.abilities = new int[FileData.ABILITIES_NO];
        foreach (int a in abilities)
            data.abilities[a] = 1;
        for (int i = 0; i < levelStates.Length; i++)
            data.levels[i] = levelStates[i];
        data.currentChapter = (int)chapter;
        data.experienceLevel = 3;
        data.newGame = 0;
        return data.getStringData();
    }

    static GameScript LastStand(params int[] abilities)
    {
        return Profile(abilities, Player.CampaignLevels.LAST_STAND, 3, 3, 3, 1);
    }

    static string Play(GameScript g, params string[] lines)
    {
        return g.Run(GameScript.ToCurrentLevel.Concat(lines).ToArray());
    }

    /// <summary>Each printed screen: its labels, then its window line.</summary>
    static string[] Screens(string output)
    {
        return GameScript.Screens(output).ToArray();
    }

    [Fact]
    public void StartingALevelBuildsItsBattleAndADoubleTapSkipsTheCountdown()
    {
        GameScript g = LastStand(3);
        string[] s = Screens(Play(g, "screen", SkipCountdown, "wait 0.5", "screen"));

        Assert.Contains("label 640 696 Last Stand", s[0]);
        Assert.Contains("label 112 696 700", s[0]);           // starting gold of the level
        Assert.Contains("label 680 400 ", s[0]);              // the start countdown
        Assert.Contains("window: BATTLE_MENU", s[1]);
        Assert.DoesNotContain("label 680 400 ", s[1]);
        Assert.Contains("LevelStart Label - LAST_STAND", g.Log);
    }

    [Fact]
    public void AnEmptySlotBuildsABarracksAndADoubleTapUpgradesIt()
    {
        GameScript g = LastStand(Enumerable.Range(0, 41).ToArray());
        string[] s = Screens(Play(g, SkipCountdown, "wait 1", Slot2, "wait 0.5", "screen", BuildBarracks, "wait 0.5", "screen",
            "wait 12", "doubletap 64 380", "wait 0.5", "screen"));

        Assert.Contains("BUILDINGS", s[0]);                   // the build menu of the empty slot
        Assert.Contains("label 112 696 700", s[1]);           // 800 - 100 for the barracks
        Assert.Contains("-100", s[1]);
        Assert.DoesNotContain("BUILDINGS", s[1]);
        Assert.Contains("label 112 696 600", s[2]);           // the upgrade, once built
    }

    [Fact]
    public void ALongPressOnAFarmShowsItsHelp()
    {
        GameScript g = LastStand(0);
        string[] s = Screens(Play(g, SkipCountdown, "wait 1", Slot2, "wait 0.5", BuildFarm, "wait 12", "hold 64 380 1", "screen"));

        Assert.Contains("The farm gives you gold", s[0]);
    }

    [Fact]
    public void DestroyingAnUpgradedMilitaryAcademyKeepsTheBarracksPrices()
    {
        // The upgraded barracks take 5% off units (47 gold); the academy's upgrade gave a military
        // discount, and its destruction takes back only that
        GameScript g = LastStand(Enumerable.Range(0, 41).ToArray());
        string[] s = Screens(Play(g, SkipCountdown, "wait 1", Slot2, "wait 0.5", BuildBarracks, "wait 0.5", "tap 64 500", "wait 0.5", "tap 880 272", "wait 12",
            "doubletap 64 380", "wait 0.5", "doubletap 64 500", "wait 12", "drag 64 500 400 500", "wait 0.5", Destroy, "wait 3",
            Slot2, "wait 0.3", FirstCard, "wait 0.3", Lane2, "wait 0.3", "screen"));

        Assert.Contains("label 112 696 553", s[0]);           // 700 - 100 barracks - 100 upgrade - 47
        Assert.Contains("-47", s[0]);
    }

    [Fact]
    public void ACollectedUnitCardIsPlayedToALaneAndPaidInGold()
    {
        GameScript g = LastStand(Enumerable.Range(0, 41).ToArray());
        string[] s = Screens(Play(g, SkipCountdown, "wait 1", Slot2, "wait 0.5", BuildBarracks, "wait 12",
            Slot2, "wait 0.3", FirstCard, "wait 0.3", Lane2, "wait 0.3", "screen"));

        Assert.Contains("label 112 696 650", s[0]);           // 700 - 50 for the unit
        Assert.Contains("-50", s[0]);
    }

    [Fact]
    public void TheAIBuildsCollectsCardsAndItsArmyWinsAnIdleBattle()
    {
        GameScript g = LastStand(3);
        string output = Play(g, SkipCountdown, "wait 240", "screen");

        Assert.Contains("COLLECTED CARD", g.Log);
        Assert.Contains("TRY AGAIN", output);
        Assert.Contains("LevelLosses:LAST_STAND:1", g.Log);
    }

    [Fact]
    public void ThePauseMenuResumesAndGoesBackToTheCampaign()
    {
        GameScript g = LastStand(3);
        string[] s = Screens(Play(g, SkipCountdown, "wait 1", MenuButton, "wait 0.5", "screen", "tap 640 226", "wait 0.5", "screen",
            MenuButton, "wait 0.5", "tap 640 325", "wait 1", "screen"));

        Assert.Contains("RESTART", s[0]);
        Assert.Contains("RESUME", s[0]);
        Assert.DoesNotContain("RESUME", s[1]);
        Assert.Contains("window: BATTLE_MENU", s[1]);
        Assert.Contains("window: CAMPAIGN_MENU", s[2]);
    }

    [Fact]
    public void ALossShowsTheResultsIsSavedAndCampaignGoesBack()
    {
        GameScript g = LastStand(3);
        string[] s = Screens(Play(g, SkipCountdown, "wait 240", "screen", "tap 862 85", "wait 2", "screen"));

        Assert.Contains("TRY AGAIN", s[0]);
        Assert.Contains("SKILLS", s[0]);
        Assert.Contains("Kills: 0", s[0]);
        Assert.Contains("window: CAMPAIGN_MENU", s[1]);
        Assert.Contains("Losses: 1", s[1]);
        string[] save = g.SaveFile("data1").Split(' ');
        Assert.Equal('2', save[2][(int)Player.CampaignLevels.LAST_STAND]);     // played
        Assert.Equal("1", save[3 + 60 + (int)Player.CampaignLevels.LAST_STAND]);  // one loss
    }

    const string Skills = "tap 418 85", Restart = "tap 640 85", Campaign = "tap 862 85";

    /// <summary>Wins SKIRMISH_CAVALRY (GameScript.WinCavalrySkirmish) on a profile with infantry and cavalry.</summary>
    internal static GameScript WinCavalrySkirmish(out string[] screens, params string[] after)
    {
        GameScript won = GameScript.WinCavalrySkirmish(ProfileSave(new[] { 3, 4 }, Player.CampaignLevels.SKIRMISH_CAVALRY, 3, 3, 3, 3, 3, 1),
            out List<string> s, after);
        screens = s.ToArray();
        return won;
    }

    /// <summary>
    /// Wins Last Stand on a profile with the first barracks skill alone, so every card is infantry: a
    /// farm on slots 0 and 4, barracks on 1 to 3; about every 9 s each barracks' card is played, the
    /// lanes taken in turn (0, 2, 4, 1, 3), and the farms' gold collected. The slow AI is outnumbered
    /// and three of its banners fall, in 1.5 to 3 minutes. 65 of the 119 clock seeds of the battle
    /// (RenderDepthController) win with these moves.
    /// </summary>
    internal static GameScript WinLastStand(out List<string> screens)
    {
        int[] laneY = { 140, 260, 380, 500, 620 };
        List<string> lines = new List<string> { SkipCountdown, "wait 1", "tap 64 140", "wait 0.5", BuildFarm, "wait 0.5" };
        for (int slot = 1; slot <= 3; slot++)
            lines.AddRange(new[] { "tap 64 " + laneY[slot], "wait 0.5", BuildBarracks, "wait 0.5" });
        lines.AddRange(new[] { "tap 64 620", "wait 0.5", BuildFarm, "wait 12.5" });
        for (int i = 0; i < 90; i++)
        {
            lines.AddRange(new[] { "tap 64 " + laneY[i % 3 + 1], "wait 0.3", FirstCard, "wait 0.3", "tap 640 " + laneY[i * 2 % 5], "wait 0.3" });
            if (i % 3 == 2)
                lines.AddRange(new[] { "tap 64 140", "wait 0.2", "tap 64 620", "wait 6.2" });
        }
        lines.Add("screen");
        return GameScript.UntilVictory(() => LastStand(0), g => Play(g, lines.ToArray()), out screens);
    }

    [Fact]
    public void AWinShowsMedalsOrbsAndExperienceAndIsSavedWithTheNextLevelUnlocked()
    {
        GameScript g = WinCavalrySkirmish(out string[] s, Campaign, "wait 2", "screen");

        Assert.Contains("label 640 653 VICTORY", s[0]);
        Assert.Contains("label 416 528 500", s[0]);           // experience bar: first try 100 + survivor 400 of 1000
        Assert.Contains("label 448 272 5", s[0]);             // 5 might orbs, the survivor bonus of this skirmish
        Assert.Contains("Kills: 4", s[0]);
        Assert.Contains("LevelWins:SKIRMISH_CAVALRY", g.Log);
        Assert.Contains("window: CAMPAIGN_MENU", s[1]);
        string[] save = g.SaveFile("data1").Split(' ');
        Assert.Equal('3', save[2][(int)Player.CampaignLevels.SKIRMISH_CAVALRY]);  // medals won
        Assert.Equal('1', save[2][(int)Player.CampaignLevels.WARRIOR2]);          // the next level unlocked
        Assert.Equal("1", save[3 + (int)Player.CampaignLevels.SKIRMISH_CAVALRY]); // one win
        Assert.Equal("500", save[126]);                                           // experience
        Assert.Equal("5", save[128]);                                             // might orbs
        Assert.Equal(((int)Player.CampaignLevels.WARRIOR2).ToString(), save[134]); // current chapter
    }

    [Fact]
    public void TheResultsRestartReplaysTheLevelAndSkillsOpensTheSkillTree()
    {
        // After the win, Restart starts the level again; left idle, that battle is lost, and its
        // results' Skills button opens the skill tree
        GameScript g = WinCavalrySkirmish(out string[] s, Restart, "wait 1", "screen", "wait 40", "screen", Skills, "wait 1", "screen");

        Assert.Contains("VICTORY", s[0]);
        Assert.Contains("Enemies left: 4", s[1]);
        Assert.Contains("label 680 400 ", s[1]);              // the new battle's countdown
        Assert.Contains("TRY AGAIN", s[2]);
        Assert.Contains("window: SKILLS_MENU", s[3]);
        string[] save = g.SaveFile("data1").Split(' ');
        Assert.Equal('1', save[2][(int)Player.CampaignLevels.WARRIOR2]);
        Assert.Equal("1", save[3 + (int)Player.CampaignLevels.SKIRMISH_CAVALRY]);
        Assert.Equal("1", save[3 + 60 + (int)Player.CampaignLevels.SKIRMISH_CAVALRY]);
        Assert.Equal(((int)Player.CampaignLevels.SKIRMISH_CAVALRY).ToString(), save[134]);  // a restart stays on the level
    }

    [Fact]
    public void TheArcherTutorialShowsItsSlidesAndItsCardIsPlayed()
    {
        GameScript g = Profile(new[] { 3 }, Player.CampaignLevels.SKIRMISH_TUTORIAL, 3, 1);
        string[] s = Screens(Play(g, "wait 2", "screen", "tap 640 294", "wait 1", "screen", "tap 640 310", "wait 1", "tap 640 294", "wait 1", "screen",
            "hold 64 40 1", "wait 0.5", "tap 640 136", "wait 3", "tap 640 260", "wait 0.5", "screen"));

        Assert.Contains("Archer Practice", s[0]);
        Assert.Contains("Archers shoot from a distance", s[0]);
        Assert.Contains("The enemy comes from both sides.", s[1]);
        Assert.Contains("Drag the archer card to a lane.", s[2]);
        Assert.Contains("label 112 696 650", s[3]);           // the archer is in lane 1
    }

    // TUTORIAL1 ("First Steps") from a new profile, through its slides: tap the castle slot (the build
    // menu opens), the farm, then another slot and the barracks; the barracks' first card moves the
    // hint on; collect it, tap lane 2, play it, tap the lives. Then collect and play the barracks'
    // cards lane by lane; infantry reaching three enemy banners wins (opponentLives, setBanner).
    public static readonly string[] Tutorial1Win = BuildTutorial1Win();

    static string[] BuildTutorial1Win()
    {
        List<string> s = new List<string> { "wait 1", "tap 240 80", "wait 3", "tap 240 80", "wait 3", "tap 928 384", "tap 240 80", "wait 3",
            "tap 963 240", "wait 1", "screen", "tap 64 382", "wait 1", "tap 400 464", "wait 6.5", "tap 64 140", "wait 1", "tap 400 272",
            "wait 1", "screen", "wait 13", "screen", "tap 64 140", "wait 1", "tap 704 380", "wait 1.5", "tap 64 40", "wait 0.3",
            "tap 640 380", "wait 7", "screen", "tap 1000 696", "wait 1" };
        int[] lanes = { 140, 260, 500, 620, 380 };
        for (int i = 0; i < 14; i++)
            s.AddRange(new[] { "tap 64 140", "wait 0.3", "tap 64 40", "wait 0.3", "tap 640 " + lanes[i % 5], "wait 8" });
        s.AddRange(new[] { "wait 10", "screen" });
        return s.ToArray();
    }

    [Fact]
    public void TheFirstTutorialRunsItsSlidesAndIsWonOnTheEnemyBanners()
    {
        GameScript g = GameScript.UntilVictory(() => new GameScript(), tryRun => tryRun.Run(Tutorial1Win), out List<string> s);

        Assert.Contains("This is your castle.", s[0]);
        Assert.Contains("label 640 160 Tap a card, then tap a lane.", s[1]);   // waits for the barracks' first card
        Assert.Contains("Time runs slowly while you choose.", s[2]);           // ... which has come
        Assert.Contains("Watch your lives up here.", s[3]);
        Assert.Contains("label 640 653 VICTORY", s[4]);
        Assert.Contains("Tap Skills to spend your new skill point.", s[4]);    // slide 12, on the level-up
        Assert.Contains("LevelWins:TUTORIAL1", g.Log);
        string[] save = g.SaveFile("data1").Split(' ');
        Assert.Equal("1", save[3 + (int)Player.CampaignLevels.TUTORIAL1]);      // one win
    }

    [Fact]
    public void TheSecondTutorialGoesOnFromTheFarmToItsLaterSlides()
    {
        // Slide 1 rings the farm button: the finished farm moves it on, then the barracks
        GameScript g = Profile(new[] { 0 }, Player.CampaignLevels.TUTORIAL2, 3, 3, 1);
        string[] s = Screens(Play(g, "wait 4", "tap 64 140", "wait 0.5", BuildFarm, "wait 15", "screen", "tap 64 260", "wait 0.5", BuildBarracks, "wait 15", "screen"));

        Assert.Contains("Buildings make cards", s[0]);
        Assert.Contains("Gold pays for buildings.", s[1]);
    }

    const string Transmute = "tap 1216 330", Recycle = "tap 1216 420", Speed = "tap 1000 700";

    /// <summary>A barracks in slot 2 and the first two cards it makes taken into the hand (slots 0 and 1).</summary>
    static readonly string[] TwoCards = { SkipCountdown, "wait 1", Slot2, "wait 0.5", BuildBarracks, "wait 20", Slot2, "wait 35", Slot2, "wait 0.3" };

    [Fact]
    public void TransmuteSelectsTheNewCardInTheSlotItFills()
    {
        // Two cards are taken and the first is sold, so the transmuted second card fills the first
        // slot; a seed on which the second card is not made by then is tried again
        string[] lines = TwoCards.Concat(new[] { FirstCard, "wait 0.3", Recycle, "wait 0.3", "tap 192 40", "wait 0.3", Transmute, "wait 0.3", "screen" }).ToArray();
        GameScript.Until(() => LastStand(Enumerable.Range(0, 41).ToArray()), g => Play(g, lines),
            (g, screens) => g.Log.Split('\n').Count(l => l.StartsWith("Tracking Event: Category - TEC_GAMEPLAY_OTHER Action - LAST_STAND")) == 2, out List<string> s);

        Assert.Contains("label 640 160 Tap ", s[0]);          // the new card is selected
    }

    [Fact]
    public void AutoSelectKeepsTheCollectedCardSelected()
    {
        // Auto-select is set in the options; the second card taken stays selected and is sold,
        // then the first: 45 gold each. A try that does not sell both (on some seeds the second
        // card is not made by then) starts again
        string[] lines = new[] { "wait 5", "tap 640 80", "wait 1", "tap 984 296", "tap 640 80" }.Concat(GameScript.ToCurrentLevel).Concat(TwoCards)
            .Concat(new[] { Recycle, "wait 0.3", FirstCard, "wait 0.3", Recycle, "wait 0.3", "screen" }).ToArray();
        GameScript.Until(() => LastStand(Enumerable.Range(0, 41).ToArray()), g => g.Run(lines),
            (g, screens) => screens[0].Contains("label 112 696 790"), out List<string> s);

        Assert.Contains("label 112 696 790", s[0]);
    }

    [Fact]
    public void TheOpponentsCardInProductionShowsItsBranch()
    {
        Assert.Equal("card_might", Card.getTextureCategory(WindowGame.Cards.W_TOWER));
        Assert.Equal("card_martial", Card.getTextureCategory(WindowGame.Cards.K_ATTACK));
        Assert.Equal("card_magic", Card.getTextureCategory(WindowGame.Cards.M_HEAL));
    }

    [Fact]
    public void TwoShufflesAtTheSameGameTimeTakeTheirOwnOrders()
    {
        // The AI shuffles its building slots and target lanes, often twice in one second
        List<int> first = Enumerable.Range(0, 20).ToList(), second = Enumerable.Range(0, 20).ToList();
        Utilities.Shuffle(ref first);
        Utilities.Shuffle(ref second);

        Assert.NotEqual(first, second);
    }

    const string SwipeSlot2 = "drag 64 380 400 380", QueueCavalry = "tap 527 288", CloseTactics = "tap 925 136", Destroy = "tap 288 128", ResetBuild = "drag 656 360 656 460";

    [Fact]
    public void TransmuteChangesTheSelectedCardAndRecycleSellsIt()
    {
        // Last Stand is a versus level, so the recycle and transmute buttons show (not in BATTLE mode);
        // the card is taken once the fast-mode hint band (10 to 20 s) is gone from the hint's place
        GameScript g = LastStand(Enumerable.Range(0, 41).ToArray());
        string[] s = Screens(Play(g, SkipCountdown, "wait 1", Slot2, "wait 0.5", BuildBarracks, "wait 20",
            Slot2, "wait 0.3", FirstCard, "wait 0.3", "screen", Transmute, "wait 0.3", "screen", Recycle, "wait 0.3", "screen"));

        Assert.DoesNotContain("label 640 160 ", s[0]);        // a unit card: no hint
        Assert.Contains("label 640 160 Tap ", s[1]);          // a magic or knowledge card now, still selected
        Assert.Contains("label 112 696 720", s[2]);           // sold with the abacus: 20 gold, the 25 bonus goes to its branch
    }

    [Fact]
    public void TheStrategyTabsQueueACardAndDestroyTheBuilding()
    {
        // A swipe right on the barracks opens its card tab (its touch collects the first card, and
        // a random one goes into production); cavalry is queued, and a swipe on the build bar drops
        // the card in production for the queue head, so the second card played (about 30 s a card)
        // is cavalry. Then the swipe again, destroy, and the slot is empty: a tap opens the build menu.
        // The battle reseeds from the clock, and a seed on which the last tap does not reach the build
        // menu is tried again.
        List<string> lines = new List<string> { SkipCountdown, "wait 1", Slot2, "wait 0.5", BuildBarracks, "wait 12", SwipeSlot2, "wait 0.5", "screen",
            QueueCavalry, "wait 0.2", QueueCavalry, "wait 0.2", QueueCavalry, "wait 0.2", ResetBuild, "wait 0.2", CloseTactics, "wait 0.3" };
        for (int i = 0; i < 10; i++)
            lines.AddRange(new[] { "wait 4", Slot2, "wait 0.3", FirstCard, "wait 0.2", Lane2, "wait 0.2" });
        lines.AddRange(new[] { SwipeSlot2, "wait 0.5", Destroy, "wait 3", Slot2, "wait 0.5", "screen" });
        GameScript g = GameScript.Until(() => LastStand(Enumerable.Range(0, 41).ToArray()), tryRun => Play(tryRun, lines.ToArray()),
            (tryRun, screens) => screens.Count > 1 && screens[1].Contains("BUILDINGS"), out List<string> s);

        Assert.Contains("label 640 589 CARDS", s[0]);
        Assert.Contains("Queued cards", s[0]);
        string[] played = g.Log.Split('\n').Where(l => l.StartsWith("Tracking Event: Category - TEC_GAMEPLAY_OTHER Action - LAST_STAND Label - W_")).ToArray();
        Assert.True(played.Length >= 2);
        Assert.EndsWith("Label - W_CAVALRY Val - 0", played[1]);
        Assert.Contains("label 640 589 BUILDINGS", s[1]);
    }

    [Fact]
    public void DoubleSpeedBuildsTheBarracksCardInHalfTheTime()
    {
        // At 1x the barracks' first card needs about 12 s (see the tests above); at 2x it is there after 7
        GameScript g = LastStand(Enumerable.Range(0, 41).ToArray());
        string[] s = Screens(Play(g, SkipCountdown, "wait 1", Slot2, "wait 0.5", BuildBarracks, Speed, "wait 7",
            Slot2, "wait 0.3", FirstCard, "wait 0.2", Lane2, "wait 0.2", "screen"));

        Assert.Contains("label 112 696 650", s[0]);
    }

    /// <summary>
    /// A level past the demo lock: the full game is bought first as a player does
    /// (GameScript.BuyFullGame), then a second run plays.
    /// </summary>
    static GameScript Bought(Player.CampaignLevels level)
    {
        return Profile(new[] { 0 }, level, Enumerable.Repeat(3, (int)level).Append(1).ToArray()).BuyFullGame();
    }

    /// <summary>Main menu -> campaign -> the summary's PLAY at playX, then the countdown skipped.</summary>
    static string[] ToBoughtLevel(int playX)
    {
        return new[] { "wait 1", "tap 240 80", "wait 3", "tap 240 80", "wait 3", "tap " + playX + " 240", "wait 3", "doubletap 640 400", "wait 0.5" };
    }

    static string[] PlayBought(GameScript g, int playX, params string[] lines)
    {
        string output = g.Run(ToBoughtLevel(playX).Concat(lines).ToArray());
        Assert.Equal(0, g.Runner.ExitCode);
        return Screens(output);
    }

    [Fact]
    public void TrapsAndTowersGoOnFreeSlotsAnArcherMansTheTowerAndTheTrapKills()
    {
        // W_CLAN_CHALLENGE: infantry, archer, cavalry, trap, tower, artillery, trap II, tower II,
        // artillery II; five infantry walk in on lane 2. Trap in lane 2 column 2, tower in column 1,
        // an archer in lane 2 walks into the tower and mans it; tower II on the tower's cell is refused.
        // A tap on the top bar with the trap selected places nothing and drops the selection.
        GameScript g = Bought(Player.CampaignLevels.W_CLAN_CHALLENGE);
        string[] s = PlayBought(g, 320, "tap 448 40", "wait 0.1", "tap 456 700", "wait 0.1", "tap 448 40", "wait 0.1", "tap 456 380", "wait 0.1", "tap 576 40", "wait 0.1", "tap 328 380", "wait 0.1",
            "tap 192 40", "wait 0.1", Lane2, "wait 0.3", "tap 960 40", "wait 0.1", "tap 328 380", "wait 0.3", "screen", "wait 22", "screen", "wait 25", "screen");

        Assert.Contains("label 112 696 500", s[0]);           // 700 - 50 trap - 100 tower - 50 archer, nothing for the taken cell
        Assert.Contains("HIT A TOWER", g.Log);
        Assert.Matches(@"Enemies left: 1[0-2]\n", s[1]);       // the trap (and the tower's shots) took infantry of the 13
        Assert.Contains("TRY AGAIN", s[2]);                    // the enemies attack the tower and go on to the castle
        Assert.Matches(@"Kills: [1-9]", s[2]);
    }

    [Fact]
    public void TrainingAttackDefenseAndSpeedCardsCombineWithAHandCardForResearch()
    {
        // K_CLAN_CHALLENGE's hand: infantry, archer, cavalry, the three training cards, attack, defense, speed
        GameScript g = Bought(Player.CampaignLevels.K_CLAN_CHALLENGE);
        string[] s = PlayBought(g, 960, "tap 576 40", "wait 0.1", "screen", FirstCard, "wait 0.1", "screen", "tap 448 40", "wait 0.1", FirstCard, "wait 0.1", "screen",
            "tap 832 40", "wait 0.1", FirstCard, "wait 0.1", "tap 960 40", "wait 0.1", FirstCard, "wait 0.1", "tap 1088 40", "wait 0.1", FirstCard, "wait 0.1", "screen");

        Assert.Contains("Tap a card to combine them", s[0]);  // archer training: the archer card takes it
        Assert.Contains("label 432 696 700", s[1]);           // ... the infantry does not, and nothing is paid
        Assert.Contains("label 432 696 650", s[2]);           // infantry training on the infantry: 50 research
        Assert.Contains("label 432 696 500", s[3]);           // attack, defense and speed on it: 50 each
    }

    [Fact]
    public void SwipesTriggerTheTrainedUnitsAbilitiesAndTappedLootIsCollected()
    {
        // K_CLAN_CHALLENGE (BATTLE mode, gold 700, research 700): the three training cards give the
        // infantry, archer and cavalry their ability (50 research each). Cavalry in lane 0 charges on
        // a swipe right, infantry in lane 1 changes to lane 0 on a swipe down, the archer in lane 3
        // fires its laser along a swipe at the first enemy infantry. Help (a long press) shows each
        // unit; an ability spent is no longer listed. The lane 4 enemy infantry dies on the
        // player's trap there (about 25 s in), and a kill by trap drops 25 gold half the time: the
        // taps on its landing spot collect it. A try without the drop starts again.
        string[] lines = { "tap 448 40", "wait 0.1", FirstCard, "wait 0.1", "tap 576 40", "wait 0.1", "tap 192 40", "wait 0.1", "tap 704 40", "wait 0.1",
            "tap 320 40", "wait 0.1", "tap 320 40", "wait 0.1", "tap 640 140", "wait 0.1", "tap 192 40", "wait 0.1", "tap 640 500", "wait 0.1",
            "drag 240 140 480 140", "wait 0.1", FirstCard, "wait 0.1", "tap 640 260", "wait 0.3", "drag 240 260 240 80", "wait 0.3",
            "drag 250 500 700 500", "wait 0.1", "hold 270 140 1", "screen", "tap 640 136", "hold 580 140 1", "screen", "tap 640 136",
            "hold 950 500 1", "screen", "tap 640 136", "wait 12" };
        List<string> all = ToBoughtLevel(960).Concat(lines).ToList();
        for (int i = 0; i < 12; i++)
            all.AddRange(new[] { "tap 450 605", "wait 1" });
        all.Add("screen");
        GameScript g = GameScript.Until(() => Bought(Player.CampaignLevels.K_CLAN_CHALLENGE), tryRun => tryRun.Run(all.ToArray()),
            (tryRun, shown) => shown.Count == 4 && shown[3].Contains("label 112 696 575"), out List<string> s);

        Assert.Equal(0, g.Runner.ExitCode);
        Assert.Contains("label 432 696 550", s[0]);           // three trainings combined
        Assert.Contains("Infantry. Fights up close.", s[0]);  // in lane 0 now, its lane change spent
        Assert.DoesNotContain("Ability unlocked.", s[0]);
        Assert.Contains("Cavalry. Fast and strong in a charge.", s[1]);
        Assert.DoesNotContain("Ability unlocked.", s[1]);     // charged
        Assert.Contains("Stunned: cannot move or fight.", s[2]);  // the enemy the laser hit
        Assert.Contains("label 112 696 550", s[2]);
        Assert.Contains("label 112 696 575", s[3]);           // the loot tapped: 25 gold
    }
}
