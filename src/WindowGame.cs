/*
 * Builds and runs the setup of one battle screen as one part of a partial class. The constructor
 * reads the current chapter from Global.currentChapter: its tutorial system, environment, level,
 * game type, starting cards and random seed. It then sets resources, allocates the lane grids and
 * unit lists, shares those lists with the AI and battlefield helpers, and decides whether a start
 * countdown runs or the music starts at once. The audio methods queue play or stop events chosen
 * by the level environment. Starting buildings, traps, towers and walls are placed into the paired
 * buildings and buildingSlots arrays and the unit lists. The helpers that remove buildings keep
 * those two arrays in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Echo17.EndGame;

public partial class WindowGame {
	// Update card price in BuildingCardGenerator and tutorialController.
	public static readonly int UNIT_PRICE = 50;
	// Update card price in BuildingCardGenerator and tutorialController.
	public static readonly int MIL_PRICE = 35;
	// Update card price in BuildingCardGenerator and tutorialController.
	public static readonly int SPELL_PRICE = 25;
	// Update card price in BuildingCardGenerator and tutorialController.
	public static readonly int BUILDING_PRICE = 100;
	// Update card effect text in Card/DesctriptionForCard/...
	public static readonly float TIME_FREEZE = 15;
	/// <summary>
	/// Both playerLives and opponentLives start from this value, once in their field initializers
	/// and again in the constructor.
	/// </summary>
	public static readonly int MAX_BATTLEFIELD_LIVES = 3;
	
	// Build icon effect.
	public bool bBuildIcon = false;
	/// <summary>
	/// Starts true while bBuildIcon starts false, so the two flags begin in opposite states.
	/// </summary>
	private bool bNoBuildIcon = true;
	/// <summary>
	/// Glow amount of the build icon, paired with buildIconDir, which starts at 1.
	/// </summary>
	private float buildIconGlow = 0;
	private int buildIconDir = 1;

	// Card highlight effect
	private float cardHighlight = 0;
	/// <summary>
	/// Direction of the card highlight, starting at 1 alongside cardHighlight at 0.
	/// </summary>
	private int cardHighlightDir = 1;
	
	// Chevron effect
	private float chevronsPos = 0;
	/// <summary>
	/// Direction of the chevron movement, starting at 1 alongside chevronsPos at 0.
	/// </summary>
	private int chevronsDir = 1;
	
	// Level up effect.
	private int levelUpDir = 1;
	/// <summary>
	/// The level-up glow starts at full value 1, unlike the other glow values, which start at 0.
	/// </summary>
	private float levelUpGlow = 1;
	
	// Game starting counter - window opens, then waits a few seconds before starting.
	private bool bGameStarted = false;
	/// <summary>
	/// The constructor sets this true only on level number 0 when the chapter state, cast to int,
	/// is below 3.
	/// </summary>
	private bool bFirstTimeSkillTree = false;
	/// <summary>
	/// The constructor resets this to 4 whenever the battle does not start at once. In that case
	/// the intro and loop music are not queued by the constructor.
	/// </summary>
	private float startGameCounter = 4;

	// Window shown on victory/defeat.
	private GenericWindow endLevelWindow = null;
	
	// Tactics window.
	private GenericWindow tacticsWindow = null;
	
	// Battle menu window.
	private GenericWindow menuWindow = null;
	
	// Window showing descriptions.
	private GenericWindow descriptionsWindow = null;
	
	// The frozen time in the units.
	public float[] frozenTime = new float[5];
	
	// The time lightning beams last.
	public float[] timeBeams = new float[5];
	
	// Opaque objects to render. Only one should exist per position.
	public System.Collections.Generic.List<DrawableLine> lineList = null;
	
	// Movie controller.
	private MovieController movieController = null;
	
	// To work out which cannons to shoot from and how often.
	private SiegeCannon[] siegeCannons;
	
	// Which row of cards have collision.
	public int[][] lane_collision = new int[][] {
		new int[8],
		new int[8],
		new int[8],
		new int[8],
		new int[8]
	};
	
	/// <summary>
	/// Medal and statistics state for the end-of-level results; the constructor resets only the
	/// card and troop counters in this group.
	/// </summary>
	private bool bFirstTry = false;
	private bool bSurvivor = true;
	private bool bDefender = true;
	private bool bStrategist = true;
	private GameMode gameType = GameMode.BATTLE;
	private Player.CampaignLevels levelName;
	private int levelNo = 0;
	private int mightCardsUsed = 0;
	private int magicCardsUsed = 0;
	private int tacticsCardsUsed = 0;
	/// <summary>
	/// Four medal flags, all false at the start.
	/// </summary>
	private bool[] receivedMedals = new bool[4] {false, false, false, false};
	private int newMightOrbs = 0;
	private int newMagicOrbs = 0;
	private int newTacticsOrbs = 0;
	/// <summary>
	/// The current* orb counts sit beside the new* totals above, and the matching *Time floats
	/// below start at 0.
	/// </summary>
	private int currentNewMightOrbs = 0;
	private int currentNewMagicOrbs = 0;
	private int currentNewTacticsOrbs = 0;
	private float newMightOrbsTime = 0;
	private float newMagicOrbsTime = 0;
	private float newTacticsOrbsTime = 0;
	/// <summary>
	/// Incremented by archerCollectedFromBuilding and read by getArchersCollectedFromBuilding.
	/// </summary>
	private int archersUsed = 0;
	/// <summary>
	/// Incremented by troopCollectedFromBuilding and read by getTroopsCollectedFromBuilding.
	/// </summary>
	private int troopsUsed = 0;
	
	// Global modifier for experience
	public static float extraPower = 0;
	/// <summary>
	/// Static, so the value survives from one battle window to the next; nothing in this
	/// constructor resets it.
	/// </summary>
	public static float origExtraPower = 0;
	
	// How many cards of each unit type, power based.
	private float unit_discount = 0;
 	/// <summary>
 	/// The constructor zeroes unit_discount and mil_discount but not this field; it is still 0 on
 	/// each new instance through its initializer.
 	/// </summary>
 	private float magic_discount = 0;
	private float mil_discount = 0;
	
	/// <summary>
	/// Reset to 0 by the constructor.
	/// </summary>
	float elapsedTime = 0.0f;

	/// <summary>
	/// Grid of 5 lanes by 8 slots, each holding a list of units. The constructor allocates every
	/// cell, so no cell is null after construction.
	/// </summary>
	public System.Collections.Generic.List<Unit>[,] battlefield_partitions;
	/// <summary>
	/// Same 5 by 8 shape as the partitions. Starting player towers store themselves here at their
	/// lane and slot.
	/// </summary>
	public Unit[,] collision_references;
  	/// <summary>
  	/// One list of burning areas per lane, five lists allocated by the constructor.
  	/// </summary>
  	public List<BurningArea>[] burningAreas;
  	/// <summary>
  	/// One list of portals per lane, five lists allocated by the constructor.
  	/// </summary>
  	public List<Portal>[] portals;
  	/// <summary>
  	/// A single list shared by all lanes, created empty by the constructor.
  	/// </summary>
  	public List<LightningStorm> lightningStorms;
	
	
	private int minutes = 0;
	private int seconds = 0;
	private float newXP = 0;
	private int currentMedalAnim = 0; // 0 - none, 1 - mastery 1, 2 - mastery 2, 3 - mastery 3.
	private float killRatio = 0;
	private float currentXPBar = 0;
	private float percentVal = 0;
	private float barScale = 0;
	private bool levelUp = false;
	/// <summary>
	/// Set true again by the constructor.
	/// </summary>
	private bool bFirstFrameInit = true;
	private bool bInstantDeath = false;

	private int kills = 0;
	private int losses = 0;
	private bool bStrategyMode = false;
	/// <summary>
	/// Cleared in the field initializer and again in the constructor.
	/// </summary>
	private bool bTacticalDetails = false;
	private StrategyTab selectedStrategyTab = StrategyTab.SUBMENU_BUILD;
	private float swipeTime = 0.0f;
	private Vector2 swipeStart;
	private bool bMenuSliding = false;
	private float menuSlidePosX = 0.0f;
	private bool bGameMenu = false;
	private bool bMedalDescriptions = false;
	private bool bOrbDescriptions = false;
	// Card slot info.
	private int selCardSlot = 0;
	/// <summary>
	/// Reset to NONE by the constructor, with selCardSlot reset to 0.
	/// </summary>
	private SelectType selectMode = SelectType.NONE;
	
	// Selected stuff
	private int selectedBuildingSlot = -1;
	/// <summary>
	/// No card is selected when the battle opens.
	/// </summary>
	private Card selectedCard = null;
	
	// These two arrays should be kept in line!!!
	private Building[,] buildings;
	/// <summary>
	/// Row 0 holds the player side and row 1 the AI side, as getBuildingSlot and getAIBuildingSlot
	/// read them. -1 marks an empty slot, and terminateBuilding writes -1 back. Other values are
	/// building codes, such as 0 for a farm or 1 for barracks. Any write here must be matched in
	/// buildings at the same row and slot.
	/// </summary>
	private int[,] buildingSlots = new int[,] {
		{-1, -1, -1, -1, -1},
		{-1, -1, -1, -1, -1}
	};
	
	// Card list
	private Card[] cards;
	
	// Projectile list
	private List<Projectile> projectiles;
	
	// Player units list.
	private List<Unit> player_units;
	
	// Opponent units list
	private List<Unit> opponent_units;
	
	// Resources
	private int gold;
	/// <summary>
	/// research and mana, like gold, get their values from setStartingResources.
	/// </summary>
	private int research;
	private int mana;
	
	// Totem Hunter
	private int unlockedCards;
	
    // Ai manager
    private AIController opponent;
    
	// Defence
	private int playerLives = MAX_BATTLEFIELD_LIVES;
	/// <summary>
	/// Reset to MAX_BATTLEFIELD_LIVES again in the constructor.
	/// </summary>
	private int opponentLives = MAX_BATTLEFIELD_LIVES;
	
    // End level
    private bool bEndLevel = false;
    /// <summary>
    /// Reset to false by the constructor.
    /// </summary>
    private bool bStatsProcessed = false;
    
    // XP bar showing?
    private bool xp_bar = false;
    
    /// <summary>
    /// Set true again by the constructor.
    /// </summary>
    private bool bInitOrbs = true;
    
    private bool bCredits = false;
    /// <summary>
    /// The credits timers and position start at 0; the constructor resets only bCredits.
    /// </summary>
    private float fadeTimer = 0.0f;
    private float creditsEndFade = 0.0f;
    private float creditsYPos = 0.0f;
    
	// Order
	private Unit selectedUnit = null;
	/// <summary>
	/// No list is created here or in the constructor, so it stays null until assigned elsewhere.
	/// </summary>
	private System.Collections.Generic.List<Unit> selectedUnits = null;
	private Vector2 dragStartPos = new Vector2();
	/// <summary>
	/// Both drag positions are replaced with new zero vectors by the constructor.
	/// </summary>
	private Vector2 dragEndPos = new Vector2();
	
	// Battefield updates.
	private BattlefieldActions battlefield;
	
	// Tutorial manager.
	private TutorialSystem tutorialController;

	// Collectable manager.
	private CollectableSystem collectables;
	
	// Warning manager.
	public MessageSystem warningSystem;
	
	// Lightning effects.
	private List<Lightning> lightningBolts;
	
	/// <summary>
	/// Created at the end of the constructor.
	/// </summary>
	private HelpSystem helpSystem = null;
	
	private float lightningStormDelay;
	private float lightningStormInterval;
	/// <summary>
	/// None of the three storm timers is set by the constructor, so each starts at 0.
	/// </summary>
	private float lightningStormTime;
	
	/// <summary>
	/// Public counter starting at 0.
	/// </summary>
	public int playerHeroCount = 0;
	
	// Level environment.
	private ButtonLevel.EnvironmentType levelEnvironment = ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01;
	
	/// <summary>
	/// Created only for the winter environment; on every other environment it stays null.
	/// </summary>
	private SnowParticleSystem snowParticles = null;

  	
  	/***********************************************************************************************
	Constructor
	***********************************************************************************************/
	public WindowGame()	{
		// Strategy view and tactical details both start off.
		bStrategyMode = false;
		bTacticalDetails = false;
		movieController = new MovieController();
		
		// Global.currentChapter must already be set, since the tutorial system, environment, level
		// and game type are all read from it here.
		tutorialController = Global.currentChapter.getTutorialSystem();
		// Must be set before initWindow runs below, because the ambience loop, the render
		// controller and the snow particles all branch on this value.
		levelEnvironment = Global.currentChapter.getEnvironment();
		levelName = Global.currentChapter.getLevel();
		// levelNo is the enum's integer value. The numeric checks below (>= 3, == 2, == 0) and the
		// AIController use it. levelName must be assigned before setStartingResources runs,
		// because that method picks per-level amounts from it.
		levelNo = (int)levelName;
		// Game type.
		gameType = Global.currentChapter.getGameType();
		
		// Starting resources.
		setStartingResources();
		
		// Init window and UI pieces.
		initWindow();
		
		// Battefield
		playerLives = MAX_BATTLEFIELD_LIVES;
		// Both sides start each battle with the full number of lives.
		opponentLives = MAX_BATTLEFIELD_LIVES;
		bEndLevel = false;
		bCredits = false;
		
		// Buildings arrays.
		buildings = new Building[2,5];
		
		// Card array.
		cards = new Card[10];
		
		// The first card slot is selected and no selection mode is active.
		selCardSlot = 0;
		selectMode = SelectType.NONE;
		
		// Elapsed time.
		elapsedTime = 0.0f;
		
		// Stats
		kills = 0;
		// Kill and loss counters feed the end-of-level statistics; addKill and addLoss only
		// increment them.
		losses = 0;
		
		// Zero unit discount.
		unit_discount = 0.0f;
		// Only the unit and military discounts are reset here.
		mil_discount = 0.0f;
		
		// Instant death is off at the start of every battle.
		bInstantDeath = false;
		
		// Reset timescale.
		Time.timeScale = 1.0f;
		
		// Five lanes by eight slots; the loops fill every cell with an empty list.
		battlefield_partitions = new System.Collections.Generic.List<Unit>[5, 8];
		for (int i = 0; i < 5; i ++) {
			for (int j = 0; j < 8; j ++) {
				battlefield_partitions[i, j] = new System.Collections.Generic.List<Unit>();	
			}
		}
		// Fresh lists for projectiles and both sides' units.
		projectiles = new System.Collections.Generic.List<Projectile>();
		player_units = new System.Collections.Generic.List<Unit>();
		opponent_units = new System.Collections.Generic.List<Unit>();
		// Cells stay null until a unit such as a starting tower is recorded.
		collision_references = new Unit[5, 8];
		
		// Starting cards fill the slots from index 0. The unlocked count is clamped to 4..10, so
		// short lists are padded with empty cards. Example: 2 cards give unlockedCards 4,
		// cards[0..1] from the list, cards[2..3] empty and cards[4..9] locked. With 6 cards, slots
		// 0..5 come from the list and slots 6..9 are locked.
		System.Collections.Generic.List<Card> cardList = Global.currentChapter.getStartingCards();
      	if (cardList.Count > 0) {
        	unlockedCards = Utilities.constrain(cardList.Count, 4, 10);
        	for (int i = 0; i < cardList.Count; i ++) {
          		cards[i] = cardList[i];
        	}
        	for (int i = cardList.Count; i < unlockedCards; i ++) {
          		cards[i] = new EmptyCard(i, Global.player.getFaction());
        	}
      	} else {
        	// With no starting cards, four empty slots are unlocked.
        	unlockedCards = 4;
        	for (int i = 0; i < unlockedCards; i++) {
        		cards[i] = new EmptyCard(i, Global.player.getFaction());
        	}
	    }
      	// Every slot from unlockedCards up to index 9 is locked, so all ten entries are non-null
      	// after construction.
      	for (int i = unlockedCards; i < 10; i ++) {
			cards[i] = new LockedCard(i, Global.player.getFaction());			
		}
		
		// The AI receives the same list objects that the constructor just created, as does
		// BattlefieldActions below. Both lists must exist before this call, and units added to
		// them later are visible to the AI.
		opponent = new AIController(levelNo, Global.difficulty, opponent_units, player_units);
		
		xp_bar = false;
		bInitOrbs = true;
		
		// Drag start and end both reset to zero.
		dragStartPos = new Vector2();
		dragEndPos = new Vector2();
		
		// Starts empty for each battle.
		lineList = new List<DrawableLine>();
		
		// Marks that the first frame has not yet run its setup.
		bFirstFrameInit = true;
		
		// The flag is static, so it is assigned in both branches. Otherwise a value from an
		// earlier battle would persist; it is true only on TUTORIAL1.
		if (Global.currentChapter.getLevel() == Player.CampaignLevels.TUTORIAL1) {
			BuildingCardGenerator.bFirstCard = true;
		} else {
			BuildingCardGenerator.bFirstCard = false;
		}
		
      	// Same pattern for the static bell and dojo flags, which are true only on TUTORIAL2.
      	if (Global.currentChapter.getLevel() == Player.CampaignLevels.TUTORIAL2) {
        	Building.bFirstBell = true;
        	Building.bFirstDojo = true;
      	} else {
        	Building.bFirstBell = false;
        	Building.bFirstDojo = false;
      	}
		
		// Init battlefield updates.
		battlefield = new BattlefieldActions(player_units, opponent_units, opponent);
		
		// Lightning bolt list starts empty.
		lightningBolts = new List<Lightning>();
		
		// Init collectable manage
		collectables = new CollectableSystem();
		
		// Replaces the global effect lists, dropping effects left from any earlier battle.
		// destroyBuilding adds to Global.animatedEffects, so this list must exist before that
		// runs.
		Global.animatedEffects = new List<AnimatedEffectGeneric>();
		Global.backgroundAnimatedEffects = new List<AnimatedEffectGeneric>();
		
		// Init burning areas.
		burningAreas = new List<BurningArea>[5];
		
		// One burning-area list per lane.
		for (int i = 0; i < 5; i ++) {
			burningAreas[i] = new List<BurningArea>();
		}
		
		// Init portals.
		portals = new List<Portal>[5];
		
		// One portal list per lane.
		for (int i = 0; i < 5; i ++) {
			portals[i] = new List<Portal>();
		}
		
		// Lightning storms.
		lightningStorms = new List<LightningStorm>();
		
		// Render controller.
		renderLayers = new RenderDepthController(levelEnvironment, Global.currentChapter.getEnvironmentRandomSeed());
		
		// Init warning manager.
		warningSystem = new MessageSystem();
		
		// Counter init.
		mightCardsUsed = 0;
		// Card and troop usage counters restart at zero for the medal and statistics logic.
		magicCardsUsed = 0;
		tacticsCardsUsed = 0;
		troopsUsed = 0;
		archersUsed = 0;
		
		// Siege cannons.
		if (gameType == GameMode.SIEGE) {
			// Cannons exist only in siege mode; otherwise siegeCannons stays null and any use must
			// check the mode.
			siegeCannons = new SiegeCannon[2];
			
			siegeCannons[0] = new SiegeCannon(1);
			siegeCannons[1] = new SiegeCannon(3);
		}
		
		// Snow particles.
		if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01) {
			// Initialise particle systems.
			snowParticles = new SnowParticleSystem();
			snowParticles.addBackEmitter(3, 7.0f, 0.0f, "winter_snowflake");
			snowParticles.addFrontEmitter(0, 2.0f, 0.0f, "winter_snowflake");
		}

		// End level window.
		endLevelWindow = null;
		
		// Tactics window.
		tacticsWindow = WindowUtilities.createTacticsWindow();
		
		// Menu window.
		menuWindow = WindowUtilities.createBattleMenuWindow();
		// The battle menu is created but starts hidden.
		bGameMenu = false;
		
		// Descriptions window.
		descriptionsWindow = WindowUtilities.createDescriptionWindow(1, 1);
		// Centred horizontally. The vertical position is (130 + 60) = 190 scaled by the interface
		// ratio, so a ratio of 1.0 gives y = 190 and a ratio of 2.0 gives y = 380.
		descriptionsWindow.adjustPosition(new UnityEngine.Vector2(Global.SCREEN_HALF_WIDTH, (130.0f + 60.0f) * Global.INTERFACE_SCALE_RATIO));
		
		// Medal and orb description views both start hidden.
		bMedalDescriptions = false;
		bOrbDescriptions = false;
		
		// Start timer on levels 3 onwards.
		if ((levelNo >= 3) && (levelName != Player.CampaignLevels.CASTLE_SIEGE)) {
			// Levels numbered 3 and above, except CASTLE_SIEGE, wait on the 4-second counter and
			// do not start the music here.
			bGameStarted = false;
			startGameCounter = 4.0f;
		// Timer on first archer level to see descriptions of formations.
		} else if ((levelNo == 2) && (Global.archerLevelTries > 0)) {
			// Level 2 also waits, but only after the archer level has been tried at least once.
			bGameStarted = false;
			startGameCounter = 4.0f;
		} else {
			// All other cases start at once and queue the intro and the loop together. Examples
			// are levels 0 and 1, CASTLE_SIEGE, and level 2 on its first try.
			bGameStarted = true;
		
			// Start music (intro and loop).
			playIntroMusic();
			playMainMusicLoop();
		}
		
		bFirstTimeSkillTree = false;
		// Only level 0 with a chapter state below 3 sets this flag.
		if ((levelNo == 0) && ((int)Global.currentChapter.getState() < 3)) {
			bFirstTimeSkillTree = true;
		}
		
		// Statistics are not yet processed for this battle.
		bStatsProcessed = false;
		
		// Created last, after the windows above.
		helpSystem = new HelpSystem();
		
		// Reports the start of the level with the level name as its label and a value of 1.
		Analytics.S_Instance().TrackEvent(
			Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_BATTLE,
			"LevelStart",
			Global.currentChapter.getLevel().ToString(),
			1);
	}
	
	/***********************************************************************************************
	 Set starting resources
	***********************************************************************************************/
	void setStartingResources() {
		// All normal missions get 700 units.
		gold = 700;
		// Every mission starts from 700 gold, research and mana.
		research = 700;
		mana = 700;
		
		// Doubloons upgrade.
		if (Global.player.getAbility(30) == 1) {
			// With that ability at 1, each resource rises to 800.
			gold += 100;
			research += 100;
			mana += 100;
		}
		
		// Starting resources specific for level.
		if (levelName == Player.CampaignLevels.SKIRMISH_LIGHTNING2) {
			// The level overrides below replace mana outright, so they discard the ability bonus
			// to mana. For example, SKIRMISH_LIGHTNING2 gets 100 mana whether or not the ability
			// is held.
			mana = 100;
		}
		
		if (levelName == Player.CampaignLevels.SKIRMISH_PORTALS1) {
			// Both portal skirmishes set the same 130 mana.
			mana = 130;
		}
		
		if (levelName == Player.CampaignLevels.SKIRMISH_PORTALS2) {
			mana = 130;
		}
		
		if (levelName == Player.CampaignLevels.SKIRMISH_SOMETHING) {
			// Fixed 350 mana on this level.
			mana = 350;
		}
		
		if (levelName == Player.CampaignLevels.M_CLAN_CHALLENGE) {
			// Fixed 750 mana, replacing both the base and the bonus.
			mana = 750;
		}
		
		if (levelName == Player.CampaignLevels.FINAL_SECRET) {
			// Final secret gets more resources.
			gold += 200;
			research += 200;
			// FINAL_SECRET adds instead of replacing: 900 each without the ability and 1000 each
			// with it.
			mana += 200;
		}
	}
	
	public void initWindow() {
		// Opening the window only starts the ambience; music is handled by the constructor or the
		// start countdown.
		playAmbienceLoop();
	}
	
	public void closeWindow() {
		// Closing the window stops every sound that endSounds covers.
		endSounds();
	}
	
	/// <summary>
	/// Read by callers to see whether the battle has ended; setEndLevel writes it.
	/// </summary>
	public bool getEndLevel() {
		return bEndLevel;
	}
	
	// @audio
	public void playAmbienceLoop() {
		// The sky environment reuses the winter ambience. An environment outside these four logs a
		// warning and plays nothing.
		if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01) {
			AudioController.instance.QueueEvent(new AudioEvent("AMB_Battle_Plains_Loop", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01) {
			AudioController.instance.QueueEvent(new AudioEvent("AMB_Battle_Forest_Loop", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01) {
			AudioController.instance.QueueEvent(new AudioEvent("AMB_Battle_Winter_Loop", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_SKY) {
			AudioController.instance.QueueEvent(new AudioEvent("AMB_Battle_Winter_Loop", AUDIOEVENTACTION.Play));
		} else {
			Utilities.LogWarning("AUDIO - Battle Music Environment not recognised");
		}
	}
	
	/// <summary>
	/// Same environment mapping as the ambience, with sky using the winter intro.
	/// </summary>
	public void playIntroMusic() {
		if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Plains_Intro", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Forest_Intro", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Intro", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_SKY) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Intro", AUDIOEVENTACTION.Play));
		} else {
			Utilities.LogWarning("AUDIO - Battle Music Environment not recognised");
		}
	}
	
	/// <summary>
	/// The looping track follows the same mapping; the constructor queues it right after the intro.
	/// </summary>
	public void playMainMusicLoop() {
		if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Plains_Loop", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Forest_Loop", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Loop", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_SKY) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Loop", AUDIOEVENTACTION.Play));
		} else {
			Utilities.LogWarning("AUDIO - Battle Music Environment not recognised");
		}
	}
	
	/// <summary>
	/// Stops the environment's main loop before playing the victory track. The intro and ambience
	/// are left running.
	/// </summary>
	public void playVictoryMusic() {
		if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Plains_Loop", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Plains_Victory", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Forest_Loop", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Forest_Victory", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Loop", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Victory", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_SKY) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Loop", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Victory", AUDIOEVENTACTION.Play));
		} else {
			Utilities.LogWarning("AUDIO - Battle Music Environment not recognised");
		}
	}
	
	/// <summary>
	/// Mirrors the victory path with the defeat track.
	/// </summary>
	public void playDefeatMusic() {
		if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Plains_Loop", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Plains_Defeat", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Forest_Loop", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Forest_Defeat", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Loop", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Defeat", AUDIOEVENTACTION.Play));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_SKY) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Loop", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Defeat", AUDIOEVENTACTION.Play));
		} else {
			Utilities.LogWarning("AUDIO - Battle Environment not recognised");
		}
	}
	
	public void endSounds() {
		// Stops the skills-tree music whatever the environment.
		AudioController.instance.QueueEvent(new AudioEvent("MUSIC_SkillsTree", AUDIOEVENTACTION.Stop));
		// Stops all five events of the environment, including intro, loop, victory, defeat and
		// ambience. Calling it is harmless even for events that never started.
		if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Plains_Intro", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Plains_Loop", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Plains_Victory", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Plains_Defeat", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("AMB_Battle_Plains_Loop", AUDIOEVENTACTION.Stop));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Forest_Intro", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Forest_Loop", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Forest_Victory", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Forest_Defeat", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("AMB_Battle_Forest_Loop", AUDIOEVENTACTION.Stop));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01) {
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Intro", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Loop", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Victory", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Defeat", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("AMB_Battle_Winter_Loop", AUDIOEVENTACTION.Stop));
		} else if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_SKY) {
		
			// Sky stops the winter set, matching the events its play methods queued.
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Intro", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Loop", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Victory", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("MUSIC_Battle_Winter_Defeat", AUDIOEVENTACTION.Stop));
			AudioController.instance.QueueEvent(new AudioEvent("AMB_Battle_Winter_Loop", AUDIOEVENTACTION.Stop));
		} else {
			Utilities.LogWarning("AUDIO - Battle Environment not recognised");
		}
	}
	
	/***********************************************************************************************
	 Initialise the changing buildings, or those built in the level.
	***********************************************************************************************/
	private void initStartingBuildings() {
		// Initialise player buildings.
		System.Collections.Generic.List<LevelBuilding> buildingList = Global.currentChapter.getStartingBuildings();
		
		
		// Each listed building goes into the player row at building.lane, which is used unclamped
		// as the slot index. It must therefore be within 0..4 for the five-column arrays.
		if (buildingList.Count > 0) {
			for (int i = 0; i < buildingList.Count; i ++) {
				LevelBuilding building = buildingList[i];
				
				switch (building.type) {
					// Each case writes the code into buildingSlots and the object into buildings
					// together, keeping the two arrays in line.
					case WindowGame.Buildings.FARM:
						buildingSlots[0, building.lane] = 0;
						buildings[0, building.lane] = new BuildingFarm(Players.PLAYER, building.lane);
						break;
					case WindowGame.Buildings.BARRACKS1:
						// All three barracks levels store code 1; the level is expressed only
						// through upgrade calls on the object.
						buildingSlots[0, building.lane] = 1;
						buildings[0, building.lane] = new BuildingBarracks(Players.PLAYER, building.lane);
						break;
					case WindowGame.Buildings.BARRACKS2:
						buildingSlots[0, building.lane] = 1;
						buildings[0, building.lane] = new BuildingBarracks(Players.PLAYER, building.lane);
						buildings[0, building.lane].upgrade();
						break;
					case WindowGame.Buildings.BARRACKS3:
						buildingSlots[0, building.lane] = 1;
						buildings[0, building.lane] = new BuildingBarracks(Players.PLAYER, building.lane);
						buildings[0, building.lane].upgrade();
						buildings[0, building.lane].upgrade();
						break;
					case WindowGame.Buildings.MARKET:
						// MARKET is placed as a BuildingWorkshop with code 4.
						buildingSlots[0, building.lane] = 4;
						buildings[0, building.lane] = new BuildingWorkshop(Players.PLAYER, building.lane);
						break;
					case WindowGame.Buildings.SCHOOL1:
						// School levels store distinct codes 5, 6 and 7, in addition to upgrading
						// the object.
						buildingSlots[0, building.lane] = 5;
						buildings[0, building.lane] = new BuildingMilitaryAcademy(Players.PLAYER, building.lane);
						break;
					case WindowGame.Buildings.SCHOOL2:
						buildingSlots[0, building.lane] = 6;
						buildings[0, building.lane] = new BuildingMilitaryAcademy(Players.PLAYER, building.lane);
						buildings[0, building.lane].upgrade();
						break;
					case WindowGame.Buildings.SCHOOL3:
						buildingSlots[0, building.lane] = 7;
						buildings[0, building.lane] = new BuildingMilitaryAcademy(Players.PLAYER, building.lane);
						buildings[0, building.lane].upgrade();
						buildings[0, building.lane].upgrade();
						break;
					// Building types outside these cases are skipped without error.
					default:
						// Do nothing!
						break;
				}
			}
		}
		
		// Trap positions are truncated to int and clamped to the player half. Lanes go to 0..4 and
		// slots to 0..3, so (7.0, 5.9) becomes lane 4, slot 3.
		System.Collections.Generic.List<UnityEngine.Vector2> trapList = Global.currentChapter.getStartingTraps();
		
		if (trapList.Count > 0) {
			for (int i = 0; i < trapList.Count; i ++) {
				int lane = Utilities.constrain((int)trapList[i].x, 0, 4);
				int slot = Utilities.constrain((int)trapList[i].y, 0, 3);
				// On K_CLAN_CHALLENGE the starting traps carry a TrapCard2; elsewhere they carry
				// no card. Both paths mark the cell in lane_collision.
				if (levelName == Player.CampaignLevels.K_CLAN_CHALLENGE) {
					addPlayerUnit(new UnitTrap(Players.PLAYER, lane, slot, new TrapCard2(0, Global.player.getFaction())));
					lane_collision[lane][slot] = 1;
				}else{
					addPlayerUnit(new UnitTrap(Players.PLAYER, lane, slot, null));
					lane_collision[lane][slot] = 1;
				}

			}
		}
		
		// Enemy trap slots are clamped to 4..7, the enemy half, so a y of 2 becomes slot 4.
		System.Collections.Generic.List<UnityEngine.Vector2> eTrapList = Global.currentChapter.getEnemyStartingTraps();
		
		if (eTrapList.Count > 0) {
			for (int i = 0; i < eTrapList.Count; i ++) {
				int lane = Utilities.constrain((int)eTrapList[i].x, 0, 4);
				int slot = Utilities.constrain((int)eTrapList[i].y, 4, 7);
				// On M_CLAN_CHALLENGE only the second entry, index 1, gets a TrapCard2 of the
				// opposing faction. That card is NINJA_CATS unless the player is NINJA_CATS, in
				// which case it is SAMURAI_DOGS.
				if (levelName == Player.CampaignLevels.M_CLAN_CHALLENGE && i == 1) {
					Player.Factions f = Player.Factions.NINJA_CATS;
					if (Global.player.getFaction() == Player.Factions.NINJA_CATS) {
						f = Player.Factions.SAMURAI_DOGS;
					}
					addEnemy(lane, WindowGame.Units.TRAP, slot, new TrapCard2(0, f));
				} else {
					addEnemy(lane, WindowGame.Units.TRAP, slot, null);
				}
			}
		}
		
		// Player towers use the same truncation and clamping as player traps, to lanes 0..4 and
		// slots 0..3.
		System.Collections.Generic.List<UnityEngine.Vector2> towerList = Global.currentChapter.getStartingTowers();
		
		if (towerList.Count > 0) {
			for (int i = 0; i < towerList.Count; i ++) {
				int lane = Utilities.constrain((int)towerList[i].x, 0, 4);
				int slot = Utilities.constrain((int)towerList[i].y, 0, 3);
				
				addPlayerUnit(new UnitTower(Players.PLAYER, lane, slot, null));
				lane_collision[lane][slot] = 1;
				// The last entry of player_units is taken as the tower just added. This holds only
				// if addPlayerUnit appends to that list.
				collision_references[lane, slot] = player_units[player_units.Count - 1];
			}
		}
		
		// Enemy towers are clamped to slots 4..7 like enemy traps and are placed through addEnemy.
		System.Collections.Generic.List<UnityEngine.Vector2> eTowerList = Global.currentChapter.getEnemyStartingTowers();
		
		if (eTowerList.Count > 0) {
			for (int i = 0; i < eTowerList.Count; i ++) {
				int lane = Utilities.constrain((int)eTowerList[i].x, 0, 4);
				int slot = Utilities.constrain((int)eTowerList[i].y, 4, 7);
				
				addEnemy(lane, WindowGame.Units.TOWER, slot, null);
			}
		}
	}
	
	/***********************************************************************************************
	 Create walls in each lane.
	***********************************************************************************************/
	private void createWalls() {
		// Don't show any walls on the sky level.
		if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_SKY) {
			// Sky levels get no walls on either side.
			return;
		}
		
		// Create player walls (not on battle mode).
		for (int lane = 0; lane < 5; lane ++) {
			// Create player walls (not on battle mode).
			if (gameType != GameMode.BATTLE) {
				// Player walls appear in every mode except BATTLE.
				addPlayerUnit(new UnitWall(Players.PLAYER, lane, null));
			}
			
			// Create enemy walls (on battle, versus and siege only).
			if ((gameType == GameMode.VERSUS) || (gameType == GameMode.SIEGE) || (gameType == GameMode.BATTLE)) {
				// Enemy walls appear in VERSUS, SIEGE and BATTLE. A BATTLE level therefore has
				// only enemy walls, and VERSUS and SIEGE have both sides.
				addEnemy(lane, WindowGame.Units.WALL);
			}
		}
	}
	
	/***********************************************************************************************
	SetAIBuilding
	***********************************************************************************************/
	public void SetAIBuilding(Building b) {
		// Passes the building straight to the AI controller without touching the local arrays.
		opponent.SetAIBuilding(b);
	}
	
	/***********************************************************************************************
	AddAIBuilding
	***********************************************************************************************/
	public void AddAIBuilding(Building b) {
		// A null building is ignored. Otherwise its slot and integer type are written into row 1
		// of both arrays together.
		if(b != null) {
			buildingSlots[1, b.getSlot()] = (int)b.getType();
			buildings[1, b.getSlot()] = b;
		}
	}
	
	/***********************************************************************************************
	getBuildingSlot
	***********************************************************************************************/
	public int getBuildingSlot(int slot) {
		// Returns the player-side code, -1 when the slot is empty; slot must be 0..4.
		return buildingSlots[0, slot];
	}
	
	/***********************************************************************************************
	getAIBuildingSlot
	***********************************************************************************************/
	public int getAIBuildingSlot(int slot) {
		// Same as getBuildingSlot but for the AI row.
		return buildingSlots[1, slot];
	}

	/***********************************************************************************************
	Set end level state
	***********************************************************************************************/
	public void setEndLevel(bool mode) {
		// Public setter for the end-level flag read by getEndLevel.
		bEndLevel = mode;
	}
	
	/***********************************************************************************************
	Add a kill
	***********************************************************************************************/
	public void addKill() {
		// Called once per kill; the total is used in the end statistics.
		kills++;
	}
	
	/***********************************************************************************************
	Add a loss
	***********************************************************************************************/
	public void addLoss() {
		// Called once per loss; the total is used in the end statistics.
		losses++;
	}

	/***********************************************************************************************
	Get player card no
	***********************************************************************************************/
	public int getPlayerCardNo() {
		// Counts slots holding a real card, skipping EMPTY and LOCKED. Six unlocked slots with two
		// still empty give 4. It assumes every entry is non-null, as the constructor guarantees.
		int cardCount = 0;
		for (int i = 0; i < cards.Length; i ++) {
			if ((cards[i].getType() != WindowGame.Cards.EMPTY) && 
				(cards[i].getType() != WindowGame.Cards.LOCKED)) {
				cardCount ++;
			}
		}
		
		return cardCount;
	}
	
	/***********************************************************************************************
	Debug: add a troop to the collected 
	***********************************************************************************************/
	public void troopCollectedFromBuilding()	{
		// Only increments the counter; getTroopsCollectedFromBuilding reads it back.
		troopsUsed++;
	}

	/***********************************************************************************************
	Debug: add an archer to the collected 
	***********************************************************************************************/
	public void archerCollectedFromBuilding() {
		archersUsed++;
	}
	
	/***********************************************************************************************
	Debug: get archers collected 
	***********************************************************************************************/
	public int getArchersCollectedFromBuilding() {
		return archersUsed;
	}
	
	/***********************************************************************************************
	Debug: get tropops collected 
	***********************************************************************************************/
	public int getTroopsCollectedFromBuilding() {
		return troopsUsed;
	}
	
	/***********************************************************************************************
	Add card to card counter
	***********************************************************************************************/
	public void addUsedCard(Card.SkillBranch type) {
		// MARTIAL cards count toward tacticsCardsUsed. Any branch not listed here changes no
		// counter.
		switch (type) {
			case Card.SkillBranch.MIGHT:
				mightCardsUsed ++;
				break;
			case Card.SkillBranch.MAGIC:
				magicCardsUsed ++;
				break;
			case Card.SkillBranch.MARTIAL:
				tacticsCardsUsed ++;
				break;
		}
	}
	
	/***********************************************************************************************
	Destroy a building without exploding it (use when it has already exploded).
	***********************************************************************************************/
	public void terminateBuilding(WindowGame.Players player, int slot) {
		// Clears the code and the object together, with no destruction effect. (int)player must be
		// 0 or 1 for the two-row arrays.
		buildingSlots[(int)player, slot] = -1;
		buildings[(int)player, slot] = null;
	}
	
	/***********************************************************************************************
	Destroy a building with an explosion!
	***********************************************************************************************/
	public void destroyBuilding(WindowGame.Players player, int slot, bool bSetBanner) {
		// Don't destroy bastion!
		if (buildingSlots[(int)player, slot] != (int)Buildings.BANNER) {
			// Slots holding a BANNER are never destroyed. When processScepter returns true, the
			// building is destroyed without leaving a banner. Optionally a sparkle is drawn first
			// at the slot.
			if(processScepter(player)) {
				if (bSetBanner) {
					// x is half a cell, plus (screen width minus cell width) times the player
					// index. The player index 0 gives the leftmost column and 1 gives the
					// rightmost. y is card height plus half a cell plus slot cell heights, so slot
					// 2 sits at card height plus 2.5 cells.
					Global.animatedEffects.Add(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_SPARKLE, new UnityEngine.Vector2(Global.BATTLE_CELL_HALF_WIDTH + ((Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player), Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (slot * Global.BATTLE_CELL_HEIGHT)), 0.375f, 0f));
				}
				
				// Show destroyed explosion.
				if (buildings[(int)player, slot] != null) {
					// The false argument means no banner is raised after this explosion.
					buildings[(int)player, slot].initDestruction(false);
				}
			}else{
				// Without scepter handling, an existing building explodes and passes bSetBanner
				// on. An empty slot goes straight to setBanner, whatever bSetBanner is.
				if(buildings[(int)player, slot] != null) {
					buildings[(int)player, slot].initDestruction(bSetBanner);
				}else{
					setBanner(player, slot);
				}
			}
		}
	}
	
	/***********************************************************************************************
	setBanner
	***********************************************************************************************/
	public void setBanner(int player, int slot) {
		// The int overload maps the integer value of Players.PLAYER to PLAYER and every other
		// value to ENEMY.
		if (player == (int)Players.PLAYER) {
			setBanner(Players.PLAYER, slot);
		}else{
			setBanner(Players.ENEMY, slot);
		}
	}
}
