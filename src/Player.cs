/**
* The Player is the profile being played: its faction, learned abilities, campaign progress, quests,
* experience, skill points and orbs. It works on a copy of its profile's save data (FileData) and writes
* it back with updateProfileData, which marks the profile to be saved.
*/
public class Player
{
    /**
    * The two factions. The value is the first index of Global.animationData and the save's faction digit.
    */
    public enum Factions
    {
        SAMURAI_DOGS = 0,
        NINJA_CATS = 1
    }

    /**
    * The campaign levels in the order WindowCampaign builds its chapters. The value indexes the save's
    * level arrays, ButtonLevel.demoLock and PrefsData.levelLock.
    */
    public enum CampaignLevels
    {
        TUTORIAL1,
        SKIRMISH_TUTORIAL,
        TUTORIAL2,
        LAST_STAND,
        WARRIOR1,
        SKIRMISH_CAVALRY,
        W_KNOWLEDGE_CAVE,
        WARRIOR2,
        SKIRMISH_RPS,
        WARRIOR3,
        WARRIOR4,
        SKIRMISH_TOWER,
        W_CLAN_CHALLENGE,
        W_INVASION,
        WARRIOR5,
        SKIRMISH_ARTILLERY,
        SKIRMISH_NK2,
        WARRIOR6,
        WARRIOR7,
        MAGIC1,
        MAGIC2,
        MAGIC3,
        SKIRMISH_LIGHTNING2,
        MAGIC4,
        SKIRMISH_PORTALS1,
        SKIRMISH_PORTALS2,
        SKIRMISH_PORTALS3,
        M_CLOAK_CAVE,
        MAGIC5,
        MAGIC6,
        SKIRMISH_BLACK_HOLE,
        MAGIC7,
        MAGIC8,
        SKIRMISH_MIRROR,
        SKIRMISH_SOMETHING,
        M_ALCHEMY_CAVE,
        MAGIC9,
        MAGIC10,
        M_CLAN_CHALLENGE,
        KNOWLEDGE1,
        KNOWLEDGE2,
        SKIRMISH_LIGHTNING1,
        KNOWLEDGE3,
        SKIRMISH_NEW,
        SKIRMISH_NK3,
        K_ABACUS_CAVE,
        KNOWLEDGE4,
        SKIRMISH_NK4,
        K_CLAN_CHALLENGE,
        KNOWLEDGE5,
        KNOWLEDGE6,
        SKIRMISH_NK5,
        KNOWLEDGE7,
        SKIRMISH_NK6,
        K_SCEPTER_CAVE,
        KNOWLEDGE8,
        KNOWLEDGE9,
        KNOWLEDGE10,
        CASTLE_SIEGE,
        FINAL_SECRET
    }

    /**
    * The abilities of the skill tree. The value is the ability number: its position in WindowSkills'
    * list and its digit in the save. 0-10 might, 11-23 magic, 24-35 martial, 36-40 passive artefacts.
    */
    public enum SkillTypes
    {
        W_BARRACKS1,
        W_BARRACKS2,
        W_BARRACKS3,
        W_ARCHER,
        W_CAVALRY,
        W_TRAP,
        W_TOWER,
        W_ARTILLERY,
        W_BARRACKS_UPGRADE1,
        W_BARRACKS_UPGRADE2,
        W_BARRACKS_UPGRADE3,
        M_ARCANE1,
        M_ARCANE2,
        M_ARCANE3,
        M_LIGHTNING_UPGRADE,
        M_ABSORPTION,
        M_ABSORPTION_UPGRADE,
        M_HEAL,
        M_HEAL_UPGRADE,
        M_PORTAL,
        M_BLACK_HOLE,
        M_MIRROR,
        M_TIME_STOP,
        M_RESEARCH,
        K_MILITARY_ACADEMY1,
        K_MILITARY_ACADEMY2,
        K_MILITARY_ACADEMY3,
        K_ARCHER_UPGRADE,
        K_CAVALRY_UPGRADE,
        K_CONVERSION,
        K_BOOST_ECONOMY,
        K_RESEARCH,
        K_ATTACK,
        K_DEFENSE,
        K_SPEED,
        K_HEROES,
        P_CRYSTAL,
        P_ABACUS,
        P_SCEPTER,
        P_ALCHEMY,
        P_CLOAK
    }

    /**
    * Ability numbers under the names the buildings check them by.
    */
    public static class Abilities
    {
        public const int UNLOCK_LIBRARY = (int)SkillTypes.M_ARCANE2;            // Magic academy to level 1
        public const int UPGRADE_LIBRARY = (int)SkillTypes.M_ARCANE3;           // Magic academy to level 2
        public const int LIGHTNING_UPGRADE = (int)SkillTypes.M_LIGHTNING_UPGRADE;
        public const int ABSORPTION_UNLOCK = (int)SkillTypes.M_ABSORPTION;
        public const int ABSORPTION_UPGRADE = (int)SkillTypes.M_ABSORPTION_UPGRADE;
        public const int HEAL_UNLOCK = (int)SkillTypes.M_HEAL;
        public const int HEAL_UPGRADE = (int)SkillTypes.M_HEAL_UPGRADE;
        public const int PORTAL_UNLOCK = (int)SkillTypes.M_PORTAL;
        public const int BLACK_HOLE_UNLOCK = (int)SkillTypes.M_BLACK_HOLE;
        public const int MIRROR_UNLOCK = (int)SkillTypes.M_MIRROR;
        public const int TIME_STOP_UNLOCK = (int)SkillTypes.M_TIME_STOP;
        public const int SHRINE_UPGRADE = (int)SkillTypes.M_RESEARCH;           // Shrine mana grows with the magic abilities
        public const int UNLOCK_ACADEMY = (int)SkillTypes.K_MILITARY_ACADEMY2;  // Military academy to level 1
        public const int UPGRADE_ACADEMY = (int)SkillTypes.K_MILITARY_ACADEMY3; // Military academy to level 2
        public const int TRAINING_ARCHERS_UNLOCK = (int)SkillTypes.K_ARCHER_UPGRADE;
        public const int TRAINING_CAVALRY_UNLOCK = (int)SkillTypes.K_CAVALRY_UPGRADE;
        public const int CONVERT_UNLOCK = (int)SkillTypes.K_CONVERSION;
        public const int LOYAL_ARMY = (int)SkillTypes.K_RESEARCH;              // Build time falls with the martial abilities
        public const int ATTACK_UNLOCK = (int)SkillTypes.K_ATTACK;
        public const int DEFENSE_UNLOCK = (int)SkillTypes.K_DEFENSE;
        public const int SPEED_UNLOCK = (int)SkillTypes.K_SPEED;
    }

    /**
    * Ability numbers of the artefacts.
    */
    public static class Abilities_e
    {
        public const int SCEPTER_SCROLL = (int)SkillTypes.P_SCEPTER;
    }

    /**
    * Ability numbers of upgrades that change the battlefield.
    */
    public static class SkillList
    {
        public const int ENVIRONMENT_ACTIVATES_WARDS = (int)SkillTypes.M_LIGHTNING_UPGRADE;   // Storm lightning activates wards
    }

    /**
    * Values getAbility returns.
    */
    public static class Skill
    {
        public const int ACTIVE = 1;
    }

    // CONSTRUCTOR

    /**
    * Builds the player from a profile's save data.
    */
    public Player(ProfileData _profile)
    {
        profile = _profile;
        FileData data = profile.content;

        abilities = (int[])data.abilities.Clone();
        levels = (int[])data.levels.Clone();
        levelWins = (int[])data.levelWins.Clone();
        levelLosses = (int[])data.levelLosses.Clone();
        quests = (int[])data.quests.Clone();
        experienceLevel = data.experienceLevel;
        experience = data.experience;
        skillPoints = data.skillPoints;
        mightOrbs = data.mightOrbs;
        magicOrbs = data.magicOrbs;
        knowledgeOrbs = data.knowledgeOrbs;
        currentChapter = data.currentChapter;
        dynamicTutUpgrading = data.dynamicTutUpgrading;
        dynamicTutMartial = data.dynamicTutMartial;

        setFaction((Factions)data.faction);
    }

    // PROFILE

    /**
    * Writes the player's data back into its profile and marks the profile to be saved. From then on the
    * profile is no longer a new game.
    */
    public void updateProfileData()
    {
        FileData data = profile.content;

        data.abilities = (int[])abilities.Clone();
        data.levels = (int[])levels.Clone();
        data.levelWins = (int[])levelWins.Clone();
        data.levelLosses = (int[])levelLosses.Clone();
        data.quests = (int[])quests.Clone();
        data.faction = (int)faction;
        data.experienceLevel = experienceLevel;
        data.experience = experience;
        data.skillPoints = skillPoints;
        data.mightOrbs = mightOrbs;
        data.magicOrbs = magicOrbs;
        data.knowledgeOrbs = knowledgeOrbs;
        data.currentChapter = currentChapter;
        data.dynamicTutUpgrading = dynamicTutUpgrading;
        data.dynamicTutMartial = dynamicTutMartial;
        data.newGame = 0;

        profile.bModified = true;
    }

    public ProfileData getProfile()
    {
        return profile;
    }

    // FACTION

    public Factions getFaction()
    {
        return faction;
    }

    /**
    * Sets the faction and the prefix of the faction's images ("samurai_" or "ninja_").
    */
    public void setFaction(Factions _faction)
    {
        faction = _faction;
        if (faction == Factions.NINJA_CATS)
            Global.factionPrefix = "ninja_";
        else
            Global.factionPrefix = "samurai_";
    }

    // ABILITIES

    /**
    * Returns 1 when the ability with that number is learned, else 0.
    */
    public int getAbility(int ability)
    {
        if (ability < 0 || ability >= abilities.Length)
            return 0;
        return abilities[ability];
    }

    public void setAbility(int ability, int value)
    {
        abilities[ability] = value;
    }

    /**
    * Returns how many abilities of a branch are learned: might 0-10, magic 11-23, martial 24-35.
    */
    public int getAbilitiesNo(Card.SkillBranch branch)
    {
        int first;
        int last;
        switch (branch)
        {
            case Card.SkillBranch.MIGHT:
                first = (int)SkillTypes.W_BARRACKS1;
                last = (int)SkillTypes.W_BARRACKS_UPGRADE3;
                break;
            case Card.SkillBranch.MAGIC:
                first = (int)SkillTypes.M_ARCANE1;
                last = (int)SkillTypes.M_RESEARCH;
                break;
            case Card.SkillBranch.MARTIAL:
                first = (int)SkillTypes.K_MILITARY_ACADEMY1;
                last = (int)SkillTypes.K_HEROES;
                break;
            default:
                return 0;
        }

        int count = 0;
        for (int i = first; i <= last; i++)
        {
            if (abilities[i] == 1)
                count++;
        }
        return count;
    }

    /**
    * Forgets every learned skill of the tree and gives back one skill point for each. The artefacts
    * (36-40) are kept.
    */
    public void resetSkillTree()
    {
        for (int i = (int)SkillTypes.W_BARRACKS1; i <= (int)SkillTypes.K_HEROES; i++)
        {
            if (abilities[i] == 1)
            {
                abilities[i] = 0;
                skillPoints++;
            }
        }
        updateProfileData();
    }

    // CAMPAIGN

    /**
    * Returns the state of a level: 0 hidden, 1 unlocked, 2 played, 3 bronze, 4 silver, 5 gold.
    */
    public int getCampaignLevel(CampaignLevels level)
    {
        return levels[(int)level];
    }

    public void setCampaignLevel(CampaignLevels level, int state)
    {
        levels[(int)level] = state;
    }

    public int getCampaignLevelWins(CampaignLevels level)
    {
        return levelWins[(int)level];
    }

    public int getCampaignLevelLosses(CampaignLevels level)
    {
        return levelLosses[(int)level];
    }

    public void modifyCampaignLevelWins(CampaignLevels level, int amount)
    {
        levelWins[(int)level] += amount;
    }

    public void modifyCampaignLevelLosses(CampaignLevels level, int amount)
    {
        levelLosses[(int)level] += amount;
    }

    /**
    * Returns the level the campaign opens on, as its CampaignLevels number.
    */
    public int getCurrentChapter()
    {
        return currentChapter;
    }

    public void setCurrentChapter(CampaignLevels level)
    {
        currentChapter = (int)level;
    }

    /**
    * Debug builds only (CampaignCamera): unlocks every hidden campaign level.
    */
    public void cheat()
    {
        Utilities.Log("CHEAT: unlocking every campaign level");
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i] == 0)
                levels[i] = 1;
        }
        updateProfileData();
    }

    // QUESTS

    /**
    * Returns the status digit of a quest (1 while the quest is active).
    */
    public int getQuestStatus(QuestSystem.Quests quest)
    {
        return quests[(int)quest];
    }

    public void setQuestStatus(QuestSystem.Quests quest, int status)
    {
        quests[(int)quest] = status;
    }

    // EXPERIENCE

    public int getExperience()
    {
        return experience;
    }

    public void setExperience(int _experience)
    {
        experience = _experience;
    }

    public void addExperience(int amount)
    {
        experience += amount;
    }

    public int getExperienceLevel()
    {
        return experienceLevel;
    }

    public void addExperienceLevel(int amount)
    {
        experienceLevel += amount;
    }

    public int getSkillPoints()
    {
        return skillPoints;
    }

    public void addSkillPoints(int amount)
    {
        skillPoints += amount;
    }

    // ORBS

    public int getMightOrbs()
    {
        return mightOrbs;
    }

    public void addMightOrbs(int amount)
    {
        mightOrbs += amount;
    }

    public int getMagicOrbs()
    {
        return magicOrbs;
    }

    public void addMagicOrbs(int amount)
    {
        magicOrbs += amount;
    }

    public int getKnowledgeOrbs()
    {
        return knowledgeOrbs;
    }

    public void addKnowledgeOrbs(int amount)
    {
        knowledgeOrbs += amount;
    }

    // DYNAMIC TUTORIALS (0 not shown yet, 1 shown, 2 done)

    public int getDynamicTutUpgrading()
    {
        return dynamicTutUpgrading;
    }

    public void setDynamicTutUpgrading(int value)
    {
        dynamicTutUpgrading = value;
    }

    public int getDynamicTutMartial()
    {
        return dynamicTutMartial;
    }

    public void setDynamicTutMartial(int value)
    {
        dynamicTutMartial = value;
    }

    // PRIVATE VARS
    private ProfileData profile;
    private Factions faction;
    private int[] abilities;
    private int[] levels;
    private int[] levelWins;
    private int[] levelLosses;
    private int[] quests;
    private int experienceLevel;
    private int experience;
    private int skillPoints;
    private int mightOrbs;
    private int magicOrbs;
    private int knowledgeOrbs;
    private int currentChapter;
    private int dynamicTutUpgrading;
    private int dynamicTutMartial;
}
