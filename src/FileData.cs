using System.Text;

/**
* The FileData holds the contents of one profile save file: the abilities, the campaign progress, the
* quests, the faction and the experience of a player. FileController reads it field by field and
* writes getStringData() back to the file.
*/
public class FileData
{
    // Version of the save and prefs files. Files of an older version are reconstructed by FileController.
    public static int SAVE_GAME_VERSION = 2;

    public const int ABILITIES_NO = 41;   // One digit per Player.SkillTypes value
    public const int LEVELS_NO = 60;      // One entry per Player.CampaignLevels value
    public const int QUESTS_NO = 9;       // One digit per QuestSystem.Quests value

    // CONSTRUCTOR

    /**
    * A new profile: only the first skill (W_BARRACKS1, the farm and barracks the first tutorial builds)
    * learned, only the first tutorial level unlocked, experience level 1,
    * and marked as a new game so the main menu asks for the faction first.
    */
    public FileData()
    {
        abilities = new int[ABILITIES_NO];
        levels = new int[LEVELS_NO];
        levelWins = new int[LEVELS_NO];
        levelLosses = new int[LEVELS_NO];
        quests = new int[QUESTS_NO];

        abilities[(int)Player.SkillTypes.W_BARRACKS1] = 1;
        levels[(int)Player.CampaignLevels.TUTORIAL1] = 1;

        faction = (int)Player.Factions.SAMURAI_DOGS;
        experienceLevel = 1;
        experience = 0;
        skillPoints = 0;
        mightOrbs = 0;
        magicOrbs = 0;
        knowledgeOrbs = 0;
        mightOrbReq = 0;
        magicOrbReq = 0;
        knowledgeOrbReq = 0;
        currentChapter = (int)Player.CampaignLevels.TUTORIAL1;
        dynamicTutUpgrading = 0;
        dynamicTutMartial = 0;
        newGame = 1;
    }

    // DATA METHODS

    /**
    * Returns the save file contents in the layout FileController.processSaveDataCurrent reads: the version,
    * the ability and level digits, the wins and losses each ended by a space, the quest digits, the
    * faction digit, then the numbers each ended by a space, and the new game flag up to the end.
    */
    public string getStringData()
    {
        StringBuilder s = new StringBuilder();

        s.Append(SAVE_GAME_VERSION).Append(' ');

        for (int i = 0; i < ABILITIES_NO; i++)
            s.Append(abilities[i]);
        s.Append(' ');

        for (int i = 0; i < LEVELS_NO; i++)
            s.Append(levels[i]);
        s.Append(' ');

        for (int i = 0; i < LEVELS_NO; i++)
            s.Append(levelWins[i]).Append(' ');

        for (int i = 0; i < LEVELS_NO; i++)
            s.Append(levelLosses[i]).Append(' ');

        for (int i = 0; i < QUESTS_NO; i++)
            s.Append(quests[i]);
        s.Append(' ');

        s.Append(faction).Append(' ');

        s.Append(experienceLevel).Append(' ');
        s.Append(experience).Append(' ');
        s.Append(skillPoints).Append(' ');
        s.Append(mightOrbs).Append(' ');
        s.Append(magicOrbs).Append(' ');
        s.Append(knowledgeOrbs).Append(' ');
        s.Append(mightOrbReq).Append(' ');
        s.Append(magicOrbReq).Append(' ');
        s.Append(knowledgeOrbReq).Append(' ');
        s.Append(currentChapter).Append(' ');
        s.Append(dynamicTutUpgrading).Append(' ');
        s.Append(dynamicTutMartial).Append(' ');
        s.Append(newGame);

        return s.ToString();
    }

    // SAVE DATA
    public int[] abilities;         // 1 when the ability of that Player.SkillTypes position is learned
    public int[] levels;            // Campaign level state: 0 hidden, 1 unlocked, 2 played, 3-5 medals
    public int[] levelWins;
    public int[] levelLosses;
    public int[] quests;            // QuestSystem.Quests status digits
    public int faction;             // Player.Factions
    public int experienceLevel;
    public int experience;
    public int skillPoints;
    public int mightOrbs;
    public int magicOrbs;
    public int knowledgeOrbs;
    public int mightOrbReq;         // Might experience required
    public int magicOrbReq;         // Magic experience required
    public int knowledgeOrbReq;     // Knowledge experience required
    public int currentChapter;      // Player.CampaignLevels
    public int dynamicTutUpgrading;
    public int dynamicTutMartial;
    public int newGame;             // 1 until a faction has been chosen for this profile
}
