using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The skill tree's jobs, each from the start command through the host: a profile is
/// written in the game's own save format, Play twice opens its campaign, and the campaign's skills
/// button opens the tree. At 1280x720 and zoom 1 the tree origin is the screen centre, so a skill at
/// (x, y) on the design grid sits at (640 + 1.6x, 360 + 1.6y); the top bar is above y 640.
/// </summary>
public class SkillTests
{
    static readonly string[] ToSkills = { "wait 1", "tap 240 80", "wait 3", "tap 240 80", "wait 2", "tap 100 100", "wait 1" };
    const string Barracks1 = "tap 624 397", Barracks2 = "tap 624 544", Trap = "tap 536 552", Archer = "tap 712 424", Monument = "tap 624 200";
    const string Learn = "tap 418 96", CloseSkill = "tap 862 96", Back = "tap 40 700", WarningOk = "tap 640 316";
    const string MartialOrb = "tap 432 352", MightOrb = "tap 640 352", Yes = "tap 520 316", No = "tap 760 316";

    /// <summary>A profile after the tutorials with the given abilities, skill points and orbs (might, magic, martial).</summary>
    static GameScript Profile(int[] abilities, int skillPoints, int might = 0, int magic = 0, int martial = 0)
    {
        FileData data = new FileData();
        data.abilities = new int[FileData.ABILITIES_NO];
        foreach (int a in abilities)
            data.abilities[a] = 1;
        data.levels[0] = data.levels[1] = data.levels[2] = 3;
        data.levels[3] = 1;
        data.currentChapter = 3;
        data.faction = 1;
        data.experienceLevel = 3;
        data.skillPoints = skillPoints;
        data.mightOrbs = might;
        data.magicOrbs = magic;
        data.knowledgeOrbs = martial;
        data.newGame = 0;
        GameScript g = new GameScript();
        g.WriteSaveFile("data1", data.getStringData());
        return g;
    }

    static string[] Skills(GameScript g, params string[] lines)
    {
        return Screens(g.Run(ToSkills.Concat(lines).ToArray()));
    }

    /// <summary>Each printed screen: its labels, then its window line.</summary>
    static string[] Screens(string output)
    {
        return GameScript.Screens(output).ToArray();
    }

    // save: [1] ability digits, ..., [124] faction, [125] experience level, [126] experience, [127] skill points, [128..130] might, magic, martial orbs
    static string[] Save(GameScript g) => g.SaveFile("data1").Split(' ');

    // JOBS

    [Fact]
    public void TheSkillsButtonOpensTheTreeInItsStatesAndDragAndPinchMoveIt()
    {
        GameScript g = Profile(new int[0], 1);
        // Dragged up to the tree's edge (skill 0 from y 397 to 549), then zoomed 1.31 about the centre: skill 0 at (619, 608)
        string[] s = Skills(g, "screen", "drag 640 100 640 600", "wait 2", "pinch 640 360 2", "wait 0.5", "tap 619 608", "wait 0.5", "screen");

        Assert.Contains("window: SKILLS_MENU", s[0]);
        Assert.Contains("label 272 685 1", s[0]);                   // the free skill point
        foreach (string drawn in new[] { "w_barracks1_skill_available", "m_arcane1_skill_available", "k_military_academy1_skill_available",
            "w_barracks2_skill_locked", "k_heroes_skill_locked", "p_crystal_skill_locked", "skill_arrow" })
            Assert.Contains("no sprite " + drawn + ",", g.Log);
        Assert.Contains("label 640 549 barracks", s[1]);
    }

    [Fact]
    public void LearnBuysAnOwnedParentsSkillWithAPointAndUpdatesItsNeighbours()
    {
        GameScript g = Profile(new int[0], 2);
        string[] s = Skills(g, Barracks1, "wait 0.5", "screen", Learn, "wait 0.5", CloseSkill, "wait 0.5", Barracks2, "wait 0.5", Learn, "wait 0.5", "screen",
            CloseSkill, "wait 0.5", Back, "wait 1");

        Assert.Contains("label 640 549 barracks", s[0]);
        Assert.Contains("REQUIREMENTS", s[0]);
        Assert.Contains("LEARN", s[0]);
        Assert.Contains("Skill learned: W_BARRACKS1, skill points left 1", g.Log);
        Assert.Contains("Skill learned: W_BARRACKS2, skill points left 0", g.Log);
        Assert.Contains("label 272 685 0", s[1]);
        Assert.Contains("no sprite w_archer_skill_available,", g.Log);  // a neighbour of W_BARRACKS1
        Assert.StartsWith("11000", Save(g)[1]);
        Assert.Equal("0", Save(g)[127]);
        Assert.Equal("1", Save(g)[135]);                            // back on the map, W_BARRACKS2 sets the upgrading hint
    }

    [Fact]
    public void TheMonumentResetsTheTreeForTheOrbsTheConfirmationAccepts()
    {
        GameScript g = Profile(new[] { 0, 1, 3, 36 }, 0, might: 5, magic: 2, martial: 1);
        string[] s = Skills(g, Monument, "wait 0.5", "screen", MightOrb, "wait 0.5", "screen", Yes, "wait 0.5", "screen");

        Assert.Contains("label 640 296 3", s[0]);                   // the price: the experience level
        Assert.Contains("Break the memory crystal?", s[1]);
        Assert.Contains("YES", s[1]);
        Assert.Contains("label 272 685 3", s[2]);                   // a point back for each skill
        Assert.Contains("label 1024 685 2", s[2]);                  // 5 - 3 might orbs
        Assert.Equal("00000000000000000000000000000000000010000", Save(g)[1]);
        Assert.Equal(new[] { "3", "2", "2", "1" }, Save(g)[127..131]);
    }

    [Fact]
    public void TheOrbDescriptionsOpenAndATapClosesThem()
    {
        GameScript g = Profile(new[] { 0 }, 0);
        string[] s = Skills(g, "tap 208 690", "wait 0.5", "screen", "tap 640 360", "wait 0.5", "screen");

        Assert.Contains("Skill points", s[0]);
        Assert.Contains("Martial orbs", s[0]);
        Assert.DoesNotContain("Skill points", s[1]);
        Assert.Contains("window: SKILLS_MENU", s[1]);
    }

    [Fact]
    public void BackWantsARootSkillThenReturnsAndTheSkillsAreReadBack()
    {
        GameScript g = Profile(new int[0], 1);
        string[] s = Skills(g, Back, "wait 0.5", "screen", WarningOk, "wait 0.5", Barracks1, "wait 0.5", Learn, "wait 0.5", CloseSkill,
            "wait 0.5", Back, "wait 1", "screen");

        Assert.Contains("Learn a first skill", s[0]);
        Assert.Contains("window: SKILLS_MENU", s[0]);
        Assert.Contains("window: CAMPAIGN_MENU", s[1]);

        GameScript second = new GameScript(g.SaveDir);
        string[] t = Skills(second, Back, "wait 1", "screen");
        Assert.Contains("no sprite w_barracks1_skill,", second.Log);
        Assert.Contains("no sprite w_barracks2_skill_available,", second.Log);
        Assert.Contains("window: CAMPAIGN_MENU", t[0]);
    }

    // RULES THE JOBS REST ON

    [Fact]
    public void LearnIsRefusedWithoutAPointOrWithoutAnOwnedParent()
    {
        GameScript g = Profile(new[] { 0 }, 1);
        Skills(g, Trap, "wait 0.5", Learn, "wait 0.5", CloseSkill, "wait 0.5", Barracks2, "wait 0.5", Learn, "wait 0.5", CloseSkill,
            "wait 0.5", Archer, "wait 0.5", Learn, "wait 0.5");

        Assert.Contains("Skill refused: W_TRAP (LOCKED, skill points 1)", g.Log);
        Assert.Contains("Skill learned: W_BARRACKS2, skill points left 0", g.Log);
        Assert.Contains("Skill refused: W_ARCHER (AVAILABLE, skill points 0)", g.Log);
        Assert.StartsWith("11000", Save(g)[1]);
    }

    [Fact]
    public void TheResetNeedsTheCrystalAndEnoughOrbsAndNoKeepsEverything()
    {
        GameScript noCrystal = Profile(new[] { 0 }, 0, might: 9);
        string[] s = Skills(noCrystal, Monument, "wait 0.5", "screen");
        Assert.DoesNotContain("label 640 296 3", s[0]);

        GameScript g = Profile(new[] { 0, 36 }, 0, might: 5, martial: 1);
        string[] t = Skills(g, Monument, "wait 0.5", MartialOrb, "wait 0.5", "screen", MightOrb, "wait 0.5", No, "wait 0.5", "screen");
        Assert.DoesNotContain("Break the memory crystal?", t[0]);    // 1 martial orb is below the price 3
        Assert.Contains("label 640 296 3", t[0]);
        Assert.DoesNotContain("label 640 296 3", t[1]);
        Assert.Contains("label 1024 685 5", t[1]);
        Assert.StartsWith("1", Save(g)[1]);
    }

    [Fact]
    public void TheFirstVisitFromTheFirstTutorialPlaysTheSkillsTutorialSlides()
    {
        // The first tap on SKILLS ends the tutorial's pointer slide, the second opens the tree; then
        // each slide is tapped, dragged or pinched on, the linked slide opens W_ARCHER, and Learn moves
        // the tutorial on from its learn slide (13) to the last one
        GameScript g = GameScript.UntilVictory(() => new GameScript(), tryRun => tryRun.Run(BattleTests.Tutorial1Win.Concat(new[] { "tap 418 85", "wait 1", "tap 418 85", "wait 2", "screen",
            "tap 640 384", "wait 1", "tap 640 384", "wait 1", "drag 640 300 640 500", "drag 640 500 640 300", "wait 1",
            "pinch 640 384 1.5", "pinch 640 384 0.7", "wait 1", "tap 208 192", "wait 1", "tap 1040 480", "wait 1", "tap 1040 272", "wait 1",
            "tap 208 384", "wait 1", "tap 640 400", "wait 1", "tap 240 400", "wait 1", "tap 800 400", "wait 1", "tap 800 400", "wait 1", "screen",
            "tap 640 360", "wait 1", Learn, "wait 2", "screen", "tap 320 294", "wait 1", CloseSkill, "wait 1", Back, "wait 2", "screen" }).ToArray()), out List<string> s);

        Assert.Contains("Welcome to the skill tree.", s[5]);
        Assert.Contains("window: SKILLS_MENU", s[5]);
        Assert.Contains("Tap the first skill", s[6]);
        Assert.Contains("Skill learned: W_ARCHER, skill points left 0", g.Log);
        Assert.Contains("label 640 549 archers", s[7]);
        Assert.Contains("Well done. Go back to the campaign", s[7]);
        Assert.Contains("window: CAMPAIGN_MENU", s[8]);
        Assert.StartsWith("1001", Save(g)[1]);
    }
}
