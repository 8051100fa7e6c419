/*
 * Holds the game's shared state as static fields, with no methods of its own, so any code reads
 * and writes them directly and the order of assignment matters. The GraphicsManager constructor
 * reads GRAPHICS_QUALITY, windowTextureSheets, animationData and effectsAnimationData, so all four
 * must be set before that manager is built. Its sprites then draw through defaultMaterial. The
 * graphics field is typed to hold such a manager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game wide state shared by every window: screen geometry (set by CameraInit), the input of the
/// current frame (set by GameController), the loaded content, the windows and the current player.
/// </summary>
public static class Global
{
    // BUILD FLAGS
    public static bool DEBUG_VERSION = false;
    public static bool ENABLE_LOG_PRINTING = true;
    public static bool AMAZON_VERSION = false;
    public static bool GOOGLE_PLAY_VERSION = true;
    public static bool STEAM_VERSION = false;
    public static bool MENU_PARTICLES = true;
    public static bool VIBRATION = true;
    public static string GAME_LANGUAGE = "en";

    // SCREEN GEOMETRY
    public static float SCREEN_WIDTH;
    public static float SCREEN_HEIGHT;
    public static float SCREEN_HALF_WIDTH;
    public static float SCREEN_HALF_HEIGHT;
    public static float SCREEN_LEFT_OFFSET;
    public static float SCREEN_BASE_OFFSET;
    public static float FULLSCREEN_SCALE;
    public static float INTERFACE_SCALE_RATIO;
    public static int BATTLE_CELL_WIDTH;
    public static int BATTLE_CELL_HALF_WIDTH;
    public static int BATTLE_CELL_QUARTER_WIDTH;
    public static int BATTLE_CELL_HEIGHT;
    public static int BATTLE_CELL_HALF_HEIGHT;
    public static int BATTLE_CARD_HEIGHT;
    public static int BATTLE_CARD_HALF_HEIGHT;
    public static int BATTLE_MENU_HEIGHT;
    public static int BATTLE_UNIT_SIZE;
    public static int BATTLE_UNIT_HALF_SIZE;
    /// <summary>
    /// GraphicsManager reads this only in its constructor. HIGH_QUALITY keeps the pixel sizes of
    /// the sprite data, MEDIUM_QUALITY halves them and LOW_QUALITY quarters them, so a 2048 x 1024
    /// sheet is sized 1024 x 512 at medium. Changing it later does not rescale a manager that
    /// already exists.
    /// </summary>
    public static GameController.TextureDetail GRAPHICS_QUALITY = GameController.TextureDetail.HIGH_QUALITY;
    public static Camera gameCamera;
    public static Camera gameFillCamera;

    // INPUT OF THE CURRENT FRAME
    public static float cursorX;
    public static float cursorY;
    public static float prevCursorX;
    public static float prevCursorY;
    public static float initialCursorX;
    public static float initialCursorY;
    public static float scaleFactor;
    public static float FPStimeDelta;
    public static bool singleTap;
    public static bool doubleTap;
    public static bool release;
    public static bool dragging;
    public static bool zooming;
    public static bool continuousTouch;
    public static bool input_processed = true;
    public static bool PAUSE_GAME;

    // GAME STATE
    public static GameController.GameWindows game_window = GameController.GameWindows.MAIN_MENU;
    public static WindowMainMenu window_mainMenu;
    public static WindowCampaign window_campaign;
    public static WindowSkills window_skills;
    public static WindowGame window_game;
    public static Player player;
    public static List<ProfileData> profileData;
    public static PrefsData gamePrefs;
    public static ButtonLevel currentChapter;
    public static ButtonSkill currentSkill;
    public static int NORMAL_DIFFICULTY = 1;
    public static int difficulty = 1;
    public static int consecutiveLosses;
    public static int archerLevelTries;
    public static bool battleReplayed;
    public static bool levelUnlockValidated;
    public static bool appStoreInitComplete;
    public static bool reqAbacus;
    public static bool reqScepter;
    public static bool reqAlchemy;
    public static bool reqCloak;
    public static bool bFoundBottle;
    public static bool bFoundSkyIsland;
    public static int bottleProfile = -1;
    public static string factionPrefix = "samurai_";
    public static string bBan;
    public static string DEMO_DECODE_STRING;
    public static string DEMO_DECODE_STRING2;

    // CONTENT
    public static GraphicsManager graphics;
    /// <summary>
    /// GraphicsObject.render sets each sprite's sheet texture as _MainTex of this material and then
    /// calls SetPass(0). So every sprite shares this material, and it must be assigned before the
    /// first sprite is drawn.
    /// </summary>
    public static Material defaultMaterial;
    public static Mesh defaultMesh;
    public static ParticleSystem effects;
    public static Dictionary<string, string> miscText;
    public static GeneralTextContainer tutorialText;
    public static GeneralTextContainer helpText;
    public static DescriptionsCampaign campaignText;
    public static DescriptionsAbilities abilitiesText;
    public static DescriptionsQuests questsText;
    public static List<string> creditsText;
    /// <summary>
    /// Each section maps to its list of texture resource paths. GraphicsManager loads every path,
    /// but only once per sheet name (the part after the last '/'). When this is null it logs an
    /// error and draws every sprite blank.
    /// </summary>
    public static Dictionary<GameController.GameRes, List<string>> windowTextureSheets;
    /// <summary>
    /// Read by the GraphicsManager constructor together with effectsAnimationData. Each frame name
    /// in both animation sets of every non-null entry that no sheet lists is given a blank sprite,
    /// so these must be loaded before the manager is created.
    /// </summary>
    public static AnimationData[,] animationData;
    public static AnimationData[] effectsAnimationData;
    public static List<AnimatedEffectGeneric> animatedEffects = new List<AnimatedEffectGeneric>();
    public static List<AnimatedEffectGeneric> backgroundAnimatedEffects = new List<AnimatedEffectGeneric>();
}
