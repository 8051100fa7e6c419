/*
 * Drives the campaign map screen. It builds the graph of chapter buttons and the paths between
 * them, routes each frame's input to whichever overlay is open, and draws the map, level bar,
 * buttons and overlays. Each frame goes through render, which first calls processInput so that
 * flags changed by a tap show in the same frame. Selecting a chapter slides a briefing panel, and
 * optionally a medal panel, in from opposite screen edges, with the side chosen from the chapter's
 * map x. The full-game unlock is tracked in m_purchasedStatus and in the shared flags
 * Global.levelUnlockValidated and Global.gamePrefs.bFullGamePurchased, which the in-app purchase
 * callbacks below update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Echo17.EndGame;

public class WindowCampaign
{
	/// <summary>
	/// True from the first-time store setup request until either of its callbacks runs. While it is
	/// set, IsCommunicatingWithAppStore reports true and the unlock action does not start a
	/// purchase.
	/// </summary>
	private bool m_bPendingIAPSetup;
	/// <summary>
	/// Starts at PLS_UNKNOWN, the enum's zero value. InitIAP sets it in the constructor, then the
	/// purchase callbacks and FullGamePurchaseStatus update it.
	/// </summary>
	private PurchasedLevelStatus_e m_purchasedStatus;
	/// <summary>
	/// Chapter the player wanted before the unlock purchase. OnPurchasedLevelsConfirmed selects it,
	/// and OnPurchaseComplete clears it after handling any result.
	/// </summary>
	private ButtonLevel m_pendingButtonLevel;
	private float m_pendingTx;
	private float m_pendingTy;
	private float m_pendingZoom;
	private bool bNewQuest;
	/// <summary>
	/// Strength of the quest button's additive pulse, which renderQuestButton swings between 0 and
	/// 0.5 while a new quest is flagged.
	/// </summary>
	private float questButtonPulse;
	/// <summary>
	/// Strength of the scroll button's additive pulse, kept between 0 and 0.3 by renderScroll.
	/// </summary>
	private float scrollPulse;
	/// <summary>
	/// Angle in degrees of the spinner on the store-wait window. It decreases every frame and is
	/// wrapped back by 360.
	/// </summary>
	private float repeatIconRotation;
	/// <summary>
	/// Scale applied to each map quadrant sprite, set once in the constructor to 500 design units
	/// times INTERFACE_SCALE_RATIO.
	/// </summary>
	public readonly float mapSectionScale;
	private GenericWindow questsWindow;
	private GenericWindow messageWindow;
	private GenericWindow forumsWindow;
	private bool bStoryEvent;
	private bool bQuestsWindow;
	private bool bForumsWindow;
	private bool bBottleMessage;
	private MovieController movieController;
	private QuestSystem quests;
	/// <summary>
	/// Text of the last story or forums event looked up. activateStoryEvent and createForumsWindow
	/// share it, so each one overwrites the other's value.
	/// </summary>
	private ChapterTextContainer storyEvent;
	private List<string> storyLines;
	private TutorialSystem tutorialController;
	private CampaignCamera camera;
	/// <summary>
	/// Set by refreshCamera and consumed by render. render moves the camera only when a chapter is
	/// selected, so the flag stays set until one is.
	/// </summary>
	private bool bRefreshCamera;
	/// <summary>
	/// Each chapter's index in this list must equal the integer value of its Player.CampaignLevels
	/// entry, because unlockChapter, activateStoryEvent and getLevelName index the list by casting
	/// the enum.
	/// </summary>
	private List<ButtonLevel> chapters;
	/// <summary>
	/// Reset at the start of each processInput. It is set when an overlay or the chapter summary
	/// took the input, which stops the camera from also panning on it.
	/// </summary>
	private bool bInputConsumed;
	/// <summary>
	/// Chapter unlocked by the last two-argument activateStoryEvent. Closing the message window
	/// selects it if it is playable.
	/// </summary>
	private ButtonLevel eventUnlockedLevel;
	private OceanSystem ocean;
	/// <summary>
	/// Off-screen start and end point of the briefing panel. The fields with the 2 suffix hold the
	/// same values for the medal panel.
	/// </summary>
	private Vector2 hiddenPosition;
	private Vector2 hiddenPosition2;
	/// <summary>
	/// Where the briefing panel is drawn this frame. moveBriefingWindow moves it toward
	/// finalPosition or hiddenPosition.
	/// </summary>
	private Vector2 currentPosition;
	private Vector2 currentPosition2;
	private Vector2 finalPosition;
	private Vector2 finalPosition2;
	/// <summary>
	/// Zero while the briefing panel is at rest, -windowSide while it slides in, and windowSide
	/// while it slides out. animDirection2 uses the opposite pairing for the medal panel.
	/// </summary>
	private int animDirection;
	private int animDirection2;
	/// <summary>
	/// 1 when the selected chapter lies left of 1250 design units, which puts the briefing panel on
	/// the right half of the screen. -1 puts it on the left. The medal panel always takes the other
	/// half.
	/// </summary>
	private int windowSide;
	public bool bMedalWindow;
	public bool bUnlockScreen;
	public ButtonLevel preUnlockLevel;
	/// <summary>
	/// Sign of the next pulse step. It flips at each end of the range so the pulse rises and falls.
	/// </summary>
	private int questButtonPulseDir = 1;
	private int scrollPulseDir = 1;

	/// <summary>
	/// Builds the sixty chapter buttons with their map positions, links them with drawn paths, and
	/// puts both panels at their default hidden spots. It then loads chapter state and the purchase
	/// status. createSounds, refreshData and InitIAP run last because they need the chapter list
	/// and the camera made above.
	/// </summary>
	public WindowCampaign()
	{
		this.chapters = new List<ButtonLevel>();
		// Entries are added in Player.CampaignLevels order. Inserting or reordering one shifts
		// every index used by the addLevelOut calls below and by the enum-cast lookups elsewhere.
		this.chapters.Add(new ButtonLevel(120f, 1030f, 30f, Player.CampaignLevels.TUTORIAL1));
		this.chapters.Add(new ButtonLevel(200f, 1080f, 30f, Player.CampaignLevels.SKIRMISH_TUTORIAL));
		this.chapters.Add(new ButtonLevel(295f, 1020f, 30f, Player.CampaignLevels.TUTORIAL2));
		this.chapters.Add(new ButtonLevel(425f, 1005f, 30f, Player.CampaignLevels.LAST_STAND));
		this.chapters.Add(new ButtonLevel(550f, 1050f, 30f, Player.CampaignLevels.WARRIOR1));
		this.chapters.Add(new ButtonLevel(665f, 1110f, 30f, Player.CampaignLevels.SKIRMISH_CAVALRY));
		this.chapters.Add(new ButtonLevel(840f, 1245f, 30f, Player.CampaignLevels.W_KNOWLEDGE_CAVE));
		this.chapters.Add(new ButtonLevel(765f, 1045f, 30f, Player.CampaignLevels.WARRIOR2));
		this.chapters.Add(new ButtonLevel(880f, 1020f, 30f, Player.CampaignLevels.SKIRMISH_RPS));
		this.chapters.Add(new ButtonLevel(980f, 950f, 30f, Player.CampaignLevels.WARRIOR3));
		this.chapters.Add(new ButtonLevel(1080f, 1020f, 30f, Player.CampaignLevels.WARRIOR4));
		this.chapters.Add(new ButtonLevel(1095f, 1140f, 30f, Player.CampaignLevels.SKIRMISH_TOWER));
		this.chapters.Add(new ButtonLevel(1275f, 1250f, 30f, Player.CampaignLevels.W_CLAN_CHALLENGE));
		this.chapters.Add(new ButtonLevel(1190f, 1070f, 30f, Player.CampaignLevels.W_INVASION));
		this.chapters.Add(new ButtonLevel(1310f, 1070f, 30f, Player.CampaignLevels.WARRIOR5));
		this.chapters.Add(new ButtonLevel(1320f, 950f, 30f, Player.CampaignLevels.SKIRMISH_ARTILLERY));
		this.chapters.Add(new ButtonLevel(1240f, 760f, 30f, Player.CampaignLevels.SKIRMISH_NK2));
		this.chapters.Add(new ButtonLevel(1430f, 1065f, 30f, Player.CampaignLevels.WARRIOR6));
		this.chapters.Add(new ButtonLevel(1525f, 1125f, 30f, Player.CampaignLevels.WARRIOR7));
		this.chapters.Add(new ButtonLevel(575f, 870f, 30f, Player.CampaignLevels.MAGIC1));
		this.chapters.Add(new ButtonLevel(665f, 785f, 30f, Player.CampaignLevels.MAGIC2));
		this.chapters.Add(new ButtonLevel(785f, 750f, 30f, Player.CampaignLevels.MAGIC3));
		this.chapters.Add(new ButtonLevel(850f, 860f, 30f, Player.CampaignLevels.SKIRMISH_LIGHTNING2));
		this.chapters.Add(new ButtonLevel(815f, 635f, 30f, Player.CampaignLevels.MAGIC4));
		this.chapters.Add(new ButtonLevel(845f, 520f, 30f, Player.CampaignLevels.SKIRMISH_PORTALS1));
		this.chapters.Add(new ButtonLevel(760f, 355f, 30f, Player.CampaignLevels.SKIRMISH_PORTALS2));
		this.chapters.Add(new ButtonLevel(840f, 195f, 30f, Player.CampaignLevels.SKIRMISH_PORTALS3));
		this.chapters.Add(new ButtonLevel(1135f, 275f, 30f, Player.CampaignLevels.M_CLOAK_CAVE));
		this.chapters.Add(new ButtonLevel(980f, 635f, 30f, Player.CampaignLevels.MAGIC5));
		this.chapters.Add(new ButtonLevel(1140f, 495f, 30f, Player.CampaignLevels.MAGIC6));
		this.chapters.Add(new ButtonLevel(1250f, 425f, 30f, Player.CampaignLevels.SKIRMISH_BLACK_HOLE));
		this.chapters.Add(new ButtonLevel(1315f, 610f, 30f, Player.CampaignLevels.MAGIC7));
		this.chapters.Add(new ButtonLevel(1465f, 670f, 30f, Player.CampaignLevels.MAGIC8));
		this.chapters.Add(new ButtonLevel(1655f, 455f, 30f, Player.CampaignLevels.SKIRMISH_MIRROR));
		this.chapters.Add(new ButtonLevel(1725f, 300f, 30f, Player.CampaignLevels.SKIRMISH_SOMETHING));
		this.chapters.Add(new ButtonLevel(1930f, 220f, 30f, Player.CampaignLevels.M_ALCHEMY_CAVE));
		this.chapters.Add(new ButtonLevel(1605f, 825f, 30f, Player.CampaignLevels.MAGIC9));
		this.chapters.Add(new ButtonLevel(1745f, 908f, 30f, Player.CampaignLevels.MAGIC10));
		this.chapters.Add(new ButtonLevel(1845f, 775f, 30f, Player.CampaignLevels.M_CLAN_CHALLENGE));
		this.chapters.Add(new ButtonLevel(575f, 1287f, 30f, Player.CampaignLevels.KNOWLEDGE1));
		this.chapters.Add(new ButtonLevel(820f, 1438f, 30f, Player.CampaignLevels.KNOWLEDGE2));
		this.chapters.Add(new ButtonLevel(940f, 1380f, 30f, Player.CampaignLevels.SKIRMISH_LIGHTNING1));
		this.chapters.Add(new ButtonLevel(750f, 1535f, 30f, Player.CampaignLevels.KNOWLEDGE3));
		this.chapters.Add(new ButtonLevel(645f, 1670f, 30f, Player.CampaignLevels.SKIRMISH_NEW));
		this.chapters.Add(new ButtonLevel(550f, 1770f, 30f, Player.CampaignLevels.SKIRMISH_NK3));
		this.chapters.Add(new ButtonLevel(380f, 1715f, 30f, Player.CampaignLevels.K_ABACUS_CAVE));
		this.chapters.Add(new ButtonLevel(900f, 1595f, 30f, Player.CampaignLevels.KNOWLEDGE4));
		this.chapters.Add(new ButtonLevel(945f, 1715f, 30f, Player.CampaignLevels.SKIRMISH_NK4));
		this.chapters.Add(new ButtonLevel(1030f, 1810f, 30f, Player.CampaignLevels.K_CLAN_CHALLENGE));
		this.chapters.Add(new ButtonLevel(1035f, 1520f, 30f, Player.CampaignLevels.KNOWLEDGE5));
		this.chapters.Add(new ButtonLevel(1120f, 1440f, 30f, Player.CampaignLevels.KNOWLEDGE6));
		this.chapters.Add(new ButtonLevel(1105f, 1325f, 30f, Player.CampaignLevels.SKIRMISH_NK5));
		this.chapters.Add(new ButtonLevel(1303f, 1628f, 30f, Player.CampaignLevels.KNOWLEDGE7));
		this.chapters.Add(new ButtonLevel(1355f, 1750f, 30f, Player.CampaignLevels.SKIRMISH_NK6));
		this.chapters.Add(new ButtonLevel(1240f, 1807f, 30f, Player.CampaignLevels.K_SCEPTER_CAVE));
		this.chapters.Add(new ButtonLevel(1413f, 1577f, 30f, Player.CampaignLevels.KNOWLEDGE8));
		this.chapters.Add(new ButtonLevel(1540f, 1470f, 30f, Player.CampaignLevels.KNOWLEDGE9));
		this.chapters.Add(new ButtonLevel(1595f, 1290f, 30f, Player.CampaignLevels.KNOWLEDGE10));
		this.chapters.Add(new ButtonLevel(1720f, 1190f, 30f, Player.CampaignLevels.CASTLE_SIEGE));
		// FINAL_SECRET (index 59) gets no incoming path below. unlockHiddenLevel is the code that
		// reveals it.
		this.chapters.Add(new ButtonLevel(1830f, 1780f, 30f, Player.CampaignLevels.FINAL_SECRET));
		// Each addLevelOut links a source chapter to a destination chapter and gives the path's
		// position, a float and a sprite name. The indices are positions in the list above: for
		// example, 39 is KNOWLEDGE1 and 58 is CASTLE_SIEGE.
		ButtonLevel buttonLevel = this.chapters[0];
		buttonLevel.addLevelOut(this.chapters[1], new CampaignPath(new Vector2(163f, 1051f), 40f, "MapPathOverlay01"));
		buttonLevel = this.chapters[1];
		buttonLevel.addLevelOut(this.chapters[2], new CampaignPath(new Vector2(257f, 1051f), 150f, "MapPathOverlay01"));
		buttonLevel = this.chapters[2];
		buttonLevel.addLevelOut(this.chapters[3], new CampaignPath(new Vector2(360f, 1000f), 0f, "MapPathOverlay01"));
		// LAST_STAND (index 3) branches into three routes: KNOWLEDGE1 (39), WARRIOR1 (4) and
		// MAGIC1 (19).
		buttonLevel = this.chapters[3];
		buttonLevel.addLevelOut(this.chapters[39], new CampaignPath(new Vector2(482f, 1155f), 58f, "MapPathOverlay05"));
		buttonLevel.addLevelOut(this.chapters[4], new CampaignPath(new Vector2(485f, 1045f), 200f, "MapPathOverlay01"));
		buttonLevel.addLevelOut(this.chapters[19], new CampaignPath(new Vector2(485f, 920f), 320f, "MapPathOverlay03"));
		buttonLevel = this.chapters[4];
		buttonLevel.addLevelOut(this.chapters[5], new CampaignPath(new Vector2(595f, 1090f), 215f, "MapPathOverlay01"));
		buttonLevel = this.chapters[5];
		buttonLevel.addLevelOut(this.chapters[6], new CampaignPath(new Vector2(770f, 1160f), 40f, "MapPathOverlay03"));
		buttonLevel.addLevelOut(this.chapters[7], new CampaignPath(new Vector2(710f, 1060f), -20f, "MapPathOverlay01"));
		buttonLevel = this.chapters[7];
		buttonLevel.addLevelOut(this.chapters[8], new CampaignPath(new Vector2(820f, 1020f), -10f, "MapPathOverlay01"));
		buttonLevel = this.chapters[8];
		buttonLevel.addLevelOut(this.chapters[9], new CampaignPath(new Vector2(935f, 995f), 150f, "MapPathOverlay01"));
		buttonLevel = this.chapters[9];
		buttonLevel.addLevelOut(this.chapters[10], new CampaignPath(new Vector2(1040f, 975f), 40f, "MapPathOverlay01"));
		buttonLevel = this.chapters[10];
		buttonLevel.addLevelOut(this.chapters[11], new CampaignPath(new Vector2(1075f, 1080f), 270f, "MapPathOverlay01"));
		buttonLevel.addLevelOut(this.chapters[13], new CampaignPath(new Vector2(1140f, 1035f), 30f, "MapPathOverlay01"));
		buttonLevel = this.chapters[11];
		buttonLevel.addLevelOut(this.chapters[12], new CampaignPath(new Vector2(1175f, 1220f), 210f, "MapPathOverlay03"));
		buttonLevel = this.chapters[13];
		buttonLevel.addLevelOut(this.chapters[14], new CampaignPath(new Vector2(1250f, 1080f), 185f, "MapPathOverlay01"));
		buttonLevel = this.chapters[14];
		buttonLevel.addLevelOut(this.chapters[17], new CampaignPath(new Vector2(1370f, 1080f), 180f, "MapPathOverlay01"));
		buttonLevel.addLevelOut(this.chapters[15], new CampaignPath(new Vector2(1330f, 1010f), 100f, "MapPathOverlay01"));
		buttonLevel = this.chapters[15];
		buttonLevel.addLevelOut(this.chapters[16], new CampaignPath(new Vector2(1300f, 845f), 70f, "MapPathOverlay03"));
		buttonLevel = this.chapters[17];
		buttonLevel.addLevelOut(this.chapters[18], new CampaignPath(new Vector2(1485f, 1085f), 40f, "MapPathOverlay01"));
		buttonLevel = this.chapters[18];
		// CASTLE_SIEGE (58) is the target of three paths: from WARRIOR7 (18) here, and from
		// MAGIC10 (37) and KNOWLEDGE10 (57) further down.
		buttonLevel.addLevelOut(this.chapters[58], new CampaignPath(new Vector2(1630f, 1135f), 20f, "MapPathOverlay03"));
		buttonLevel = this.chapters[19];
		buttonLevel.addLevelOut(this.chapters[20], new CampaignPath(new Vector2(625f, 835f), 140f, "MapPathOverlay01"));
		buttonLevel = this.chapters[20];
		buttonLevel.addLevelOut(this.chapters[21], new CampaignPath(new Vector2(725f, 755f), -10f, "MapPathOverlay01"));
		buttonLevel = this.chapters[21];
		buttonLevel.addLevelOut(this.chapters[23], new CampaignPath(new Vector2(790f, 685f), -70f, "MapPathOverlay01"));
		buttonLevel.addLevelOut(this.chapters[22], new CampaignPath(new Vector2(830f, 790f), 65f, "MapPathOverlay01"));
		buttonLevel = this.chapters[23];
		buttonLevel.addLevelOut(this.chapters[28], new CampaignPath(new Vector2(900f, 610f), 180f, "MapPathOverlay02"));
		buttonLevel.addLevelOut(this.chapters[24], new CampaignPath(new Vector2(820f, 570f), -70f, "MapPathOverlay01"));
		buttonLevel = this.chapters[24];
		buttonLevel.addLevelOut(this.chapters[25], new CampaignPath(new Vector2(825f, 430f), -120f, "MapPathOverlay02"));
		buttonLevel = this.chapters[25];
		buttonLevel.addLevelOut(this.chapters[26], new CampaignPath(new Vector2(770f, 260f), 115f, "MapPathOverlay02"));
		buttonLevel = this.chapters[26];
		buttonLevel.addLevelOut(this.chapters[27], new CampaignPath(new Vector2(1000f, 210f), 15f, "MapPathOverlay04"));
		buttonLevel = this.chapters[28];
		buttonLevel.addLevelOut(this.chapters[29], new CampaignPath(new Vector2(1075f, 580f), 140f, "MapPathOverlay03"));
		buttonLevel = this.chapters[29];
		buttonLevel.addLevelOut(this.chapters[30], new CampaignPath(new Vector2(1180f, 445f), -30f, "MapPathOverlay01"));
		buttonLevel.addLevelOut(this.chapters[31], new CampaignPath(new Vector2(1240f, 535f), 35f, "MapPathOverlay03"));
		buttonLevel = this.chapters[31];
		buttonLevel.addLevelOut(this.chapters[32], new CampaignPath(new Vector2(1400f, 620f), 200f, "MapPathOverlay02"));
		buttonLevel = this.chapters[32];
		buttonLevel.addLevelOut(this.chapters[33], new CampaignPath(new Vector2(1580f, 575f), 130f, "MapPathOverlay04"));
		buttonLevel.addLevelOut(this.chapters[36], new CampaignPath(new Vector2(1520f, 760f), 230f, "MapPathOverlay03"));
		buttonLevel = this.chapters[33];
		buttonLevel.addLevelOut(this.chapters[34], new CampaignPath(new Vector2(1660f, 360f), 110f, "MapPathOverlay02"));
		buttonLevel = this.chapters[34];
		buttonLevel.addLevelOut(this.chapters[35], new CampaignPath(new Vector2(1840f, 275f), 160f, "MapPathOverlay03"));
		buttonLevel = this.chapters[36];
		buttonLevel.addLevelOut(this.chapters[37], new CampaignPath(new Vector2(1690f, 845f), 210f, "MapPathOverlay02"));
		buttonLevel = this.chapters[37];
		buttonLevel.addLevelOut(this.chapters[38], new CampaignPath(new Vector2(1815f, 855f), -55f, "MapPathOverlay02"));
		buttonLevel.addLevelOut(this.chapters[58], new CampaignPath(new Vector2(1753f, 1040f), 92f, "MapPathOverlay04"));
		buttonLevel = this.chapters[39];
		buttonLevel.addLevelOut(this.chapters[40], new CampaignPath(new Vector2(685f, 1380f), 210f, "MapPathOverlay04"));
		buttonLevel = this.chapters[40];
		buttonLevel.addLevelOut(this.chapters[41], new CampaignPath(new Vector2(880f, 1425f), 165f, "MapPathOverlay01"));
		buttonLevel.addLevelOut(this.chapters[42], new CampaignPath(new Vector2(795f, 1493f), 130f, "MapPathOverlay01"));
		buttonLevel = this.chapters[42];
		buttonLevel.addLevelOut(this.chapters[43], new CampaignPath(new Vector2(680f, 1580f), 130f, "MapPathOverlay02"));
		buttonLevel.addLevelOut(this.chapters[46], new CampaignPath(new Vector2(815f, 1585f), 20f, "MapPathOverlay02"));
		buttonLevel = this.chapters[43];
		buttonLevel.addLevelOut(this.chapters[44], new CampaignPath(new Vector2(580f, 1700f), -40f, "MapPathOverlay01"));
		buttonLevel = this.chapters[44];
		buttonLevel.addLevelOut(this.chapters[45], new CampaignPath(new Vector2(450f, 1765f), 20f, "MapPathOverlay02"));
		buttonLevel = this.chapters[46];
		buttonLevel.addLevelOut(this.chapters[47], new CampaignPath(new Vector2(935f, 1645f), 75f, "MapPathOverlay01"));
		buttonLevel.addLevelOut(this.chapters[49], new CampaignPath(new Vector2(955f, 1535f), 150f, "MapPathOverlay02"));
		buttonLevel = this.chapters[47];
		buttonLevel.addLevelOut(this.chapters[48], new CampaignPath(new Vector2(1005f, 1750f), 60f, "MapPathOverlay01"));
		buttonLevel = this.chapters[49];
		buttonLevel.addLevelOut(this.chapters[50], new CampaignPath(new Vector2(1085f, 1490f), 140f, "MapPathOverlay01"));
		buttonLevel.addLevelOut(this.chapters[52], new CampaignPath(new Vector2(1160f, 1595f), 200f, "MapPathOverlay04"));
		buttonLevel = this.chapters[50];
		buttonLevel.addLevelOut(this.chapters[51], new CampaignPath(new Vector2(1100f, 1380f), -90f, "MapPathOverlay01"));
		buttonLevel = this.chapters[52];
		buttonLevel.addLevelOut(this.chapters[53], new CampaignPath(new Vector2(1340f, 1680f), 70f, "MapPathOverlay01"));
		buttonLevel.addLevelOut(this.chapters[55], new CampaignPath(new Vector2(1355f, 1590f), -20f, "MapPathOverlay01"));
		buttonLevel = this.chapters[53];
		buttonLevel.addLevelOut(this.chapters[54], new CampaignPath(new Vector2(1300f, 1795f), 165f, "MapPathOverlay01"));
		buttonLevel = this.chapters[55];
		buttonLevel.addLevelOut(this.chapters[56], new CampaignPath(new Vector2(1490f, 1540f), -40f, "MapPathOverlay02"));
		buttonLevel = this.chapters[56];
		buttonLevel.addLevelOut(this.chapters[57], new CampaignPath(new Vector2(1550f, 1380f), -75f, "MapPathOverlay03"));
		buttonLevel = this.chapters[57];
		buttonLevel.addLevelOut(this.chapters[58], new CampaignPath(new Vector2(1640f, 1220f), 140f, "MapPathOverlay02"));
		// The camera gets the same list, built in full above.
		this.camera = new CampaignCamera(this.chapters);
		this.windowSide = 1;
		this.animDirection = 0;
		// By default the briefing panel hides a quarter screen past the right edge and rests at
		// three quarters of the width, and the medal panel mirrors this on the left. On a
		// 1024-wide screen that gives briefing hidden x 1280 and final x 768, and medal hidden x
		// -256 and final x 256.
		this.hiddenPosition = new Vector2(Global.SCREEN_WIDTH * 1.25f, Global.SCREEN_HALF_HEIGHT);
		this.currentPosition = new Vector2(this.hiddenPosition.x, this.hiddenPosition.y);
		this.finalPosition = new Vector2(Global.SCREEN_WIDTH * 0.75f, Global.SCREEN_HALF_HEIGHT);
		this.animDirection2 = 0;
		this.hiddenPosition2 = new Vector2(Global.SCREEN_WIDTH * -0.25f, Global.SCREEN_HALF_HEIGHT);
		this.currentPosition2 = new Vector2(this.hiddenPosition2.x, this.hiddenPosition2.y);
		this.finalPosition2 = new Vector2(Global.SCREEN_WIDTH * 0.25f, Global.SCREEN_HALF_HEIGHT);
		this.bStoryEvent = false;
		this.bQuestsWindow = false;
		this.bForumsWindow = false;
		this.movieController = new MovieController();
		// Multiplying by INTERFACE_SCALE_RATIO keeps the map in step with the other design-unit
		// positions on screens of different sizes.
		this.mapSectionScale = (500f * Global.INTERFACE_SCALE_RATIO);
		this.eventUnlockedLevel = null;
		this.ocean = new OceanSystem();
		// refreshData and InitIAP come after the camera and chapter list exist, because
		// refreshData updates every button and requests a camera move.
		this.createSounds();
		this.refreshData();
		this.InitIAP();
	}

	/// <summary>
	/// Sets the starting purchase status from local knowledge only, then starts the store setup.
	/// CheckAlreadyPurchased(false) reads the saved preference without asking the store.
	/// </summary>
	private void InitIAP()
	{
		// A purchase already validated earlier in the session, or saved in the preferences, counts
		// as purchased. Anything else starts as unknown rather than not purchased.
		if (Global.levelUnlockValidated || this.CheckAlreadyPurchased(false))
		{
			Global.levelUnlockValidated = true;
			this.m_purchasedStatus = PurchasedLevelStatus_e.PLS_PURCHASED;
		}
		else
		{
			this.m_purchasedStatus = PurchasedLevelStatus_e.PLS_UNKNOWN;
		}
		this.AppStoreSetup();
	}

	/// <summary>
	/// Does nothing once Global.appStoreInitComplete is set. After a first successful setup
	/// recorded in the preferences, it sets up without callbacks, marks itself complete and
	/// re-reads the saved purchase flag. Otherwise it registers callbacks and marks the setup
	/// pending until one of them fires.
	/// </summary>
	private void AppStoreSetup()
	{
		Utilities.Log("AppStoreSetup 1");
		if (!Global.appStoreInitComplete)
		{
			Utilities.Log("AppStoreSetup 2");
			if (Global.gamePrefs.bInitialStoreSetup)
			{
				Utilities.Log("AppStoreSetup 3");
				Global.appStoreInitComplete = true;
				InAppPurchaseValidator.S_Instance().Setup(null, null);
				if (this.CheckAlreadyPurchased(false))
				{
					Utilities.Log("AppStoreSetup 4");
					this.m_purchasedStatus = PurchasedLevelStatus_e.PLS_PURCHASED;
					Global.levelUnlockValidated = true;
				}
			}
			else
			{
				Utilities.Log("AppStoreSetup 5");
				this.m_bPendingIAPSetup = true;
				InAppPurchaseValidator.S_Instance().Setup(new InAppPurchaseValidatorBase.OnFirstTimeSetupComplete(this.OnFirstTimeIAPSetupComplete), new InAppPurchaseValidatorBase.OnFirstTimeSetupFail(this.OnFirstTimeIAPSetupFail));
			}
		}
	}

	/// <summary>
	/// Records the first successful store setup in the preferences and saves, so later launches
	/// take the callback-free branch of AppStoreSetup.
	/// </summary>
	public void OnFirstTimeIAPSetupComplete()
	{
		Utilities.Log("OnFirstTimeIAPSetupComplete");
		Global.gamePrefs.bInitialStoreSetup = true;
		Global.appStoreInitComplete = true;
		this.m_bPendingIAPSetup = false;
		FileController.saveGame();
	}

	/// <summary>
	/// Only clears the pending flag. Both bInitialStoreSetup and appStoreInitComplete stay false,
	/// so a later AppStoreSetup call tries the first-time setup again.
	/// </summary>
	public void OnFirstTimeIAPSetupFail()
	{
		Utilities.Log("OnFirstTimeIAPSetupFail");
		this.m_bPendingIAPSetup = false;
	}

	/// <summary>
	/// True while a purchase is in progress or the first-time setup awaits its callback. The status
	/// is read through FullGamePurchaseStatus, so the genuine check there can reset it first.
	/// </summary>
	public bool IsCommunicatingWithAppStore()
	{
		if (this.FullGamePurchaseStatus() == PurchasedLevelStatus_e.PLS_PURCHASING)
		{
			Debug.Log("ALready purchasing: " + this.FullGamePurchaseStatus());
			return true;
		}
		return this.m_bPendingIAPSetup;
	}

	/// <summary>
	/// Same unlock action as the button in processUnlockScreenInput. The purchase starts only when
	/// the game is not yet validated and no store exchange is running, but the click is tracked and
	/// the input marked handled either way.
	/// </summary>
	public void purchaseGame()
	{
		Debug.Log("Attempting to purchase game!");
		AudioController.instance.QueueEvent(new AudioEvent("UI_Select", AUDIOEVENTACTION.Play));
		if (!Global.levelUnlockValidated && !Global.window_campaign.IsCommunicatingWithAppStore())
		{
			this.PurchaseFullGame(this.preUnlockLevel);
		}
		Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_OTHER, "UnlockScreen", "ClickedUnlock", 0);
		Global.input_processed = true;
	}

	/// <summary>
	/// Common success path: marks the game validated and saves the purchase preference the first
	/// time it changes. If a chapter was waiting on the purchase, it also makes that chapter
	/// current, slides the briefing in and requests a camera move.
	/// </summary>
	public void OnPurchasedLevelsConfirmed()
	{
		Global.levelUnlockValidated = true;
		if (!Global.gamePrefs.bFullGamePurchased)
		{
			Global.gamePrefs.bFullGamePurchased = true;
			FileController.saveGame();
		}
		this.m_purchasedStatus = PurchasedLevelStatus_e.PLS_PURCHASED;
		if (this.m_pendingButtonLevel != null)
		{
			Global.currentChapter = this.m_pendingButtonLevel;
			this.chapterSelect();
			this.refreshCamera();
		}
	}

	/// <summary>
	/// Both a user cancel and a failed product validation end here, and both clear the validated
	/// flag.
	/// </summary>
	public void OnPurchaseCancelled()
	{
		Global.levelUnlockValidated = false;
		this.m_purchasedStatus = PurchasedLevelStatus_e.PLS_NOT_PURCHASED;
	}

	/// <summary>
	/// With no server, falls back to what is known locally. A prior validation or a saved purchase
	/// counts as confirmed; otherwise the status returns to unknown.
	/// </summary>
	public void OnNoServerConnect()
	{
		if (Global.levelUnlockValidated || Global.gamePrefs.bFullGamePurchased)
		{
			this.OnPurchasedLevelsConfirmed();
		}
		else
		{
			this.m_purchasedStatus = PurchasedLevelStatus_e.PLS_UNKNOWN;
		}
	}

	/// <summary>
	/// Callback for PurchaseThing. A result not named in the switch changes no status. After any
	/// result the unlock screen closes and the pending chapter is dropped. The clearing comes after
	/// the switch because OnPurchasedLevelsConfirmed still reads m_pendingButtonLevel.
	/// </summary>
	public void OnPurchaseComplete(InAppPurchaseValidatorBase.InAppPurchaseResult_e result)
	{
		switch (result)
		{
		case InAppPurchaseValidatorBase.InAppPurchaseResult_e.IAR_ALREADY_PURCHASED:
			this.OnPurchasedLevelsConfirmed();
			break;
		case InAppPurchaseValidatorBase.InAppPurchaseResult_e.IAR_USER_CANCELLED:
		case InAppPurchaseValidatorBase.InAppPurchaseResult_e.IAR_PRODUCT_NOT_VALIDATED:
			this.OnPurchaseCancelled();
			break;
		case InAppPurchaseValidatorBase.InAppPurchaseResult_e.IAR_NO_CONNECT_TO_SERVERS:
			this.OnNoServerConnect();
			break;
		case InAppPurchaseValidatorBase.InAppPurchaseResult_e.IAR_SUCCESS:
			this.OnPurchasedLevelsConfirmed();
			Analytics.S_Instance().TrackPurchase("Full Game", 0.99f);
			Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_OTHER, "UnlockScreen", "Unlocked!", 0);
			break;
		}
		this.bUnlockScreen = false;
		this.preUnlockLevel = null;
		this.m_pendingButtonLevel = null;
	}

	/// <summary>
	/// Remembers the chapter to open afterwards. It then either asks the store for the full unlock
	/// or, when the saved preference already says purchased, confirms at once without contacting
	/// the store.
	/// </summary>
	public void PurchaseFullGame(ButtonLevel level)
	{
		Utilities.Log("PurchaseFullGame 1");
		this.m_pendingButtonLevel = level;
		if (!this.CheckAlreadyPurchased(false))
		{
			Debug.Log("Not already purchased!");
			// PLS_PURCHASING makes IsCommunicatingWithAppStore true until OnPurchaseComplete
			// replaces it, which blocks a second purchase request.
			this.m_purchasedStatus = PurchasedLevelStatus_e.PLS_PURCHASING;
			InAppPurchaseValidator.S_Instance().PurchaseThing(InAppPurchaseValidator.InAppPurchaseID_e.IAP_LST_UNLOCK_FULL, new InAppPurchaseValidatorBase.OnPurchaseResult(this.OnPurchaseComplete));
		}
		else
		{
			this.OnPurchasedLevelsConfirmed();
		}
	}

	/// <summary>
	/// With bContactAppStore false this only reads the saved preference. With true it also asks the
	/// validator for the purchase count of the full unlock and treats one or more as owned.
	/// </summary>
	public bool CheckAlreadyPurchased(bool bContactAppStore)
	{
		if (Global.gamePrefs.bFullGamePurchased)
		{
			return true;
		}
		if (bContactAppStore)
		{
			return InAppPurchaseValidator.S_Instance().GetNumberPurchased(InAppPurchaseValidator.InAppPurchaseID_e.IAP_LST_UNLOCK_FULL) >= 1;
		}
		return false;
	}

	/// <summary>
	/// When Unity can verify the build (Application.genuineCheckAvailable) and reports it as not
	/// genuine, the stored status is forced to PLS_NOT_PURCHASED on every call, and an analytics
	/// event is sent each time.
	/// </summary>
	public PurchasedLevelStatus_e FullGamePurchaseStatus()
	{
		if (Application.genuineCheckAvailable && !Application.genuine)
		{
			this.m_purchasedStatus = PurchasedLevelStatus_e.PLS_NOT_PURCHASED;
			Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_OTHER, "LockedGame", "NotGenuine", 0);
		}
		return this.m_purchasedStatus;
	}

	private void createSounds()
	{
	}

	/// <summary>
	/// Called each time the screen opens. It starts the map music and ambience, refreshes quest
	/// status (creating the quest system on first use) and checks the dynamic tutorial flags.
	/// </summary>
	public void initWindow()
	{
		this.initSounds();
		this.updateQuests();
		this.checkDynamicTutorials();
	}

	/// <summary>
	/// Stops the two loops that initSounds started.
	/// </summary>
	public void closeWindow()
	{
		this.endSounds();
	}

	public void initSounds()
	{
		AudioController.instance.QueueEvent(new AudioEvent("MUSIC_CampaignMap", AUDIOEVENTACTION.Play));
		AudioController.instance.QueueEvent(new AudioEvent("AMB_CampaignMap", AUDIOEVENTACTION.Play));
	}

	public void endSounds()
	{
		AudioController.instance.QueueEvent(new AudioEvent("MUSIC_CampaignMap", AUDIOEVENTACTION.Stop));
		AudioController.instance.QueueEvent(new AudioEvent("AMB_CampaignMap", AUDIOEVENTACTION.Stop));
	}

	private void processSounds()
	{
	}

	/// <summary>
	/// Reveals FINAL_SECRET with the EventHidden story, but only while its button is still HIDDEN.
	/// The loop stops at the first match.
	/// </summary>
	public void unlockHiddenLevel()
	{
		for (int i = 0; i < this.chapters.Count; i++)
		{
			ButtonLevel buttonLevel = this.chapters[i];
			if (buttonLevel.getLevel() == Player.CampaignLevels.FINAL_SECRET && buttonLevel.getState() == ButtonLevel.LevelState.HIDDEN)
			{
				this.activateStoryEvent("EventHidden");
				buttonLevel.unlock(false);
				break;
			}
		}
	}

	/// <summary>
	/// Marks the level in the player record and refreshes its button. _level is used directly as an
	/// index into chapters.
	/// </summary>
	public void unlockChapter(Player.CampaignLevels _level)
	{
		Global.player.setCampaignLevel(_level, 1);
		// The level becomes the player's current chapter only if it is not demo-locked or the full
		// game is validated, so a locked level can be unlocked without being selected.
		if (!this.chapters[(int)_level].isDemoLocked() || Global.levelUnlockValidated)
		{
			Global.player.setCurrentChapter(_level);
		}
		this.chapters[(int)_level].update();
	}

	/// <summary>
	/// Selects the unlocked chapter whose level value equals _chapter, places the briefing panel on
	/// the side away from it and starts the slide-in. It returns false and changes nothing when no
	/// unlocked chapter matches. Unlike the enum overload, it does not request a camera move.
	/// </summary>
	public bool setCurrentChapter(int _chapter)
	{
		for (int i = 0; i < this.chapters.Count; i++)
		{
			ButtonLevel buttonLevel = this.chapters[i];
			// This comparison relies on LevelState ordering: UNLOCKED and every later state pass.
			if (buttonLevel.getState() >= ButtonLevel.LevelState.UNLOCKED && (int)buttonLevel.getLevel() == _chapter)
			{
				// A chapter whose x is below 1250 times INTERFACE_SCALE_RATIO gets windowSide 1:
				// the panel hides at 1.25 screen widths and rests at 0.75. Any chapter at or
				// beyond that x gets the mirrored left-side values.
				if (buttonLevel.getPos().x < 1250f * Global.INTERFACE_SCALE_RATIO)
				{
					this.windowSide = 1;
					this.hiddenPosition = new Vector2(Global.SCREEN_WIDTH * 1.25f, Global.SCREEN_HALF_HEIGHT);
					// currentPosition restarts at the hidden point, so the panel always slides in
					// from off screen, even if it was already showing.
					this.currentPosition = new Vector2(this.hiddenPosition.x, this.hiddenPosition.y);
					this.finalPosition = new Vector2(Global.SCREEN_WIDTH * 0.75f, Global.SCREEN_HALF_HEIGHT);
				}
				else
				{
					this.windowSide = -1;
					this.hiddenPosition = new Vector2(-Global.SCREEN_WIDTH * 0.25f, Global.SCREEN_HALF_HEIGHT);
					this.currentPosition = new Vector2(this.hiddenPosition.x, this.hiddenPosition.y);
					this.finalPosition = new Vector2(Global.SCREEN_WIDTH * 0.25f, Global.SCREEN_HALF_HEIGHT);
				}
				// moveBriefingWindow reads -windowSide as "move to finalPosition".
				this.animDirection = -1 * this.windowSide;
				Global.currentChapter = buttonLevel;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same selection as the int overload, except that it sets Global.currentChapter before the
	/// side check and also calls refreshCamera.
	/// </summary>
	public bool setCurrentChapter(Player.CampaignLevels _chapter)
	{
		for (int i = 0; i < this.chapters.Count; i++)
		{
			ButtonLevel buttonLevel = this.chapters[i];
			if (buttonLevel.getState() >= ButtonLevel.LevelState.UNLOCKED && buttonLevel.getLevel() == _chapter)
			{
				Global.currentChapter = buttonLevel;
				if (buttonLevel.getPos().x < 1250f * Global.INTERFACE_SCALE_RATIO)
				{
					this.windowSide = 1;
					this.hiddenPosition = new Vector2(Global.SCREEN_WIDTH * 1.25f, Global.SCREEN_HALF_HEIGHT);
					this.currentPosition = new Vector2(this.hiddenPosition.x, this.hiddenPosition.y);
					this.finalPosition = new Vector2(Global.SCREEN_WIDTH * 0.75f, Global.SCREEN_HALF_HEIGHT);
				}
				else
				{
					this.windowSide = -1;
					this.hiddenPosition = new Vector2(-Global.SCREEN_WIDTH * 0.25f, Global.SCREEN_HALF_HEIGHT);
					this.currentPosition = new Vector2(this.hiddenPosition.x, this.hiddenPosition.y);
					this.finalPosition = new Vector2(Global.SCREEN_WIDTH * 0.25f, Global.SCREEN_HALF_HEIGHT);
				}
				this.animDirection = -1 * this.windowSide;
				this.refreshCamera();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Requires Global.currentChapter to be set. It repositions the briefing panel for that
	/// chapter, restarts the slide-in and requests the camera move. Both branches play the same
	/// select sound.
	/// </summary>
	public void chapterSelect()
	{
		if (Global.currentChapter.getPos().x < 1250f * Global.INTERFACE_SCALE_RATIO)
		{
			AudioController.instance.QueueEvent(new AudioEvent("UI_CM_SelectNode", AUDIOEVENTACTION.Play));
			this.windowSide = 1;
			this.hiddenPosition = new Vector2(Global.SCREEN_WIDTH * 1.25f, Global.SCREEN_HALF_HEIGHT);
			this.currentPosition = new Vector2(this.hiddenPosition.x, this.hiddenPosition.y);
			this.finalPosition = new Vector2(Global.SCREEN_WIDTH * 0.75f, Global.SCREEN_HALF_HEIGHT);
		}
		else
		{
			AudioController.instance.QueueEvent(new AudioEvent("UI_CM_SelectNode", AUDIOEVENTACTION.Play));
			this.windowSide = -1;
			this.hiddenPosition = new Vector2(-Global.SCREEN_WIDTH * 0.25f, Global.SCREEN_HALF_HEIGHT);
			this.currentPosition = new Vector2(this.hiddenPosition.x, this.hiddenPosition.y);
			this.finalPosition = new Vector2(Global.SCREEN_WIDTH * 0.25f, Global.SCREEN_HALF_HEIGHT);
		}
		this.animDirection = -1 * this.windowSide;
		this.refreshCamera();
	}

	/// <summary>
	/// Slides the medal panel in on the half opposite the briefing panel. Positions reset only
	/// while the panel is at rest; if it is mid-slide, only the direction changes, so it reverses
	/// from where it is.
	/// </summary>
	public void openMedalWindow()
	{
		this.bMedalWindow = true;
		if (this.animDirection2 == 0)
		{
			if (this.windowSide == 1)
			{
				this.hiddenPosition2 = new Vector2(Global.SCREEN_WIDTH * -0.25f, Global.SCREEN_HALF_HEIGHT);
				this.currentPosition2 = new Vector2(this.hiddenPosition2.x, this.hiddenPosition2.y);
				this.finalPosition2 = new Vector2(Global.SCREEN_WIDTH * 0.25f, Global.SCREEN_HALF_HEIGHT);
			}
			else
			{
				this.hiddenPosition2 = new Vector2(Global.SCREEN_WIDTH * 1.25f, Global.SCREEN_HALF_HEIGHT);
				this.currentPosition2 = new Vector2(this.hiddenPosition2.x, this.hiddenPosition2.y);
				this.finalPosition2 = new Vector2(Global.SCREEN_WIDTH * 0.75f, Global.SCREEN_HALF_HEIGHT);
			}
		}
		// moveMedalWindow treats windowSide as "move to finalPosition2", which is the opposite
		// pairing to the briefing panel.
		this.animDirection2 = this.windowSide;
	}

	/// <summary>
	/// Only raises the unlock overlay and remembers the level. The purchase itself starts from
	/// processUnlockScreenInput or purchaseGame, and the stored level becomes the chapter opened
	/// after success.
	/// </summary>
	public void triggerUnlockScreen(ButtonLevel _level)
	{
		this.bUnlockScreen = true;
		this.preUnlockLevel = _level;
	}

	/// <summary>
	/// Sends the medal panel back toward hiddenPosition2.
	/// </summary>
	public void closeMedalWindow()
	{
		this.bMedalWindow = false;
		this.animDirection2 = -this.windowSide;
	}

	/// <summary>
	/// Does nothing when no chapter is selected. Otherwise it clears the selection and sets the
	/// briefing panel's direction toward its hidden spot.
	/// </summary>
	public void chapterDeselect()
	{
		if (Global.currentChapter != null)
		{
			AudioController.instance.QueueEvent(new AudioEvent("UI_CM_DeSelectNode", AUDIOEVENTACTION.Play));
			Global.currentChapter = null;
			this.animDirection = 1 * this.windowSide;
		}
	}

	public void disableTutorials()
	{
	}

	/// <summary>
	/// Only schedules the camera move; render carries it out on a later frame that has a current
	/// chapter. Any story window open on the current chapter is closed here.
	/// </summary>
	public void refreshCamera()
	{
		this.bRefreshCamera = true;
		if (Global.currentChapter != null)
		{
			Global.currentChapter.closeStoryWindow();
		}
	}

	/// <summary>
	/// Creates the quest system on first use, so callers of quests that run before this would find
	/// it null.
	/// </summary>
	public void updateQuests()
	{
		if (this.quests == null)
		{
			this.quests = new QuestSystem();
		}
		this.quests.updateStatus();
	}

	/// <summary>
	/// Reloads every chapter button's state, then schedules a camera move.
	/// </summary>
	public void refreshData()
	{
		for (int i = 0; i < this.chapters.Count; i++)
		{
			this.chapters[i].update();
		}
		this.refreshCamera();
	}

	/// <summary>
	/// Requires a selected chapter. The tutorial lives on the chapter, and this keeps a reference
	/// so processInput and render drive it each frame.
	/// </summary>
	public void triggerTutorial(int tutNo)
	{
		Global.currentChapter.initTutorialSystem(tutNo);
		this.tutorialController = Global.currentChapter.getTutorialSystem();
	}

	/// <summary>
	/// Indexes chapters by the enum value, so it relies on the list order set in the constructor.
	/// </summary>
	public string getLevelName(Player.CampaignLevels _chapter)
	{
		return this.chapters[(int)_chapter].getChapterName();
	}

	public float getCameraZoom()
	{
		return this.camera.getZoom();
	}

	public Vector2 getCameraTranslate()
	{
		return this.camera.getTranslate();
	}

	/// <summary>
	/// Both overloads forward to CampaignCamera.moveTo. The second also passes a zoom, as
	/// activateStoryEvent does with 0.5 for the paths event.
	/// </summary>
	public void moveCamera(Vector2 location)
	{
		this.camera.moveTo(location);
	}

	public void moveCamera(Vector2 location, float zoom)
	{
		this.camera.moveTo(location, zoom);
	}

	/// <summary>
	/// Gives the quests window the first chance at the input. If that window did not mark the input
	/// processed, a tap in either close region closes the overlay. Otherwise the quest list handles
	/// the input, and it is marked processed so nothing under the overlay reacts.
	/// </summary>
	private void processQuestsInput()
	{
		this.questsWindow.processInput();
		if (!Global.input_processed)
		{
			// The close regions are x 0 to 60 with y between 400 and 450, and x 300 to 500 with y
			// above 400, all in design units times INTERFACE_SCALE_RATIO. Both need a single or
			// double tap.
			if ((Global.singleTap || Global.doubleTap) && Global.cursorX >= 0f && Global.cursorX < 60f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 400f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 450f * Global.INTERFACE_SCALE_RATIO)
			{
				AudioController.instance.QueueEvent(new AudioEvent("UI_CM_QuestsWindowClose", AUDIOEVENTACTION.Play));
				this.bQuestsWindow = false;
				Global.input_processed = true;
				return;
			}
			if ((Global.singleTap || Global.doubleTap) && Global.cursorX >= 300f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 500f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 400f * Global.INTERFACE_SCALE_RATIO)
			{
				AudioController.instance.QueueEvent(new AudioEvent("UI_CM_QuestsWindowClose", AUDIOEVENTACTION.Play));
				this.bQuestsWindow = false;
				Global.input_processed = true;
				return;
			}
		}
		this.quests.processInput();
		Global.input_processed = true;
	}

	/// <summary>
	/// The message window returns a non-null string once one of its buttons is pressed, and that
	/// ends the event. If the event unlocked a chapter that is playable, that chapter is then
	/// selected and the camera moved to it. A missing window just ends the event so input does not
	/// stay captured.
	/// </summary>
	private void processEventInput()
	{
		if (this.messageWindow != null)
		{
			String s = this.messageWindow.processInput();
			if (s != null)
			{
				this.bStoryEvent = false;
				this.bBottleMessage = false;
				if (this.eventUnlockedLevel != null && (!this.eventUnlockedLevel.isDemoLocked() || Global.levelUnlockValidated))
				{
					Global.currentChapter = this.eventUnlockedLevel;
					this.chapterSelect();
					this.refreshCamera();
				}
			}
		}
		else
		{
			this.bStoryEvent = false;
		}
	}

	/// <summary>
	/// Deselects the chapter first, which starts the briefing panel on its way out before the
	/// forums prompt shows.
	/// </summary>
	public void enableForumsWindow()
	{
		AudioController.instance.QueueEvent(new AudioEvent("UI_CM_EnableForumsWindow", AUDIOEVENTACTION.Play));
		this.chapterDeselect();
		this.bForumsWindow = true;
	}

	/// <summary>
	/// Builds the forums prompt from the Event_Hint_Forums campaign text. If that text is missing,
	/// only an error is logged and forumsWindow stays null.
	/// </summary>
	private void createForumsWindow()
	{
		this.storyEvent = Global.campaignText.getEvent("Event_Hint_Forums");
		if (this.storyEvent != null)
		{
			TextContainer description = new TextContainer(this.storyEvent.getID(), this.storyEvent.getDescription());
			this.forumsWindow = WindowUtilities.createForumsWindow(description);
		}
		else
		{
			Utilities.LogError("Couldn't create forums window. Content text not found!");
		}
	}

	/// <summary>
	/// The window is created on first use, here or in renderForumsWindow, whichever runs first. The
	/// returned button label is compared with the localized texts, and the outcome follows from
	/// which label matches.
	/// </summary>
	private void processForumsWindowInput()
	{
		if (this.forumsWindow == null)
		{
			this.createForumsWindow();
		}
		string text = this.forumsWindow.processInput();
		// The accept label opens the forums page through Application.OpenURL and closes the
		// prompt. Either faction's decline label only closes it. Any other value, including no
		// press, leaves the prompt open.
		if (text == Global.miscText["accept_help"])
		{
			Application.OpenURL("http://forums.example/forums/240-Ninja-Cats-Vs-Samurai-Dogs/");
			this.bForumsWindow = false;
			return;
		}
		if (!(text == Global.miscText["dog_decline_help"]))
		{
			if (!(text == Global.miscText["cat_decline_help"]))
			{
				return;
			}
		}
		this.bForumsWindow = false;
	}

	/// <summary>
	/// Handles the unlock overlay by cursor position alone, without checking for a tap. The back
	/// region (x 0 to 60, y 400 to 450) closes the overlay.
	/// </summary>
	private void processUnlockScreenInput()
	{
		if (!Global.input_processed && Global.cursorX >= 0f && Global.cursorX < 60f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 400f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 450f * Global.INTERFACE_SCALE_RATIO)
		{
			AudioController.instance.QueueEvent(new AudioEvent("UI_CM_Back", AUDIOEVENTACTION.Play));
			this.bUnlockScreen = false;
			Global.input_processed = true;
			return;
		}
		if (!Global.input_processed)
		{
			// The unlock region spans x 250 to 525 and y 30 to 100 in design units. It starts the
			// purchase under the same conditions as purchaseGame and always records the click.
			if (Global.cursorX >= 250f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 525f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 30f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 100f * Global.INTERFACE_SCALE_RATIO)
			{
				AudioController.instance.QueueEvent(new AudioEvent("UI_Select", AUDIOEVENTACTION.Play));
				if (!Global.levelUnlockValidated && !Global.window_campaign.IsCommunicatingWithAppStore())
				{
					this.PurchaseFullGame(this.preUnlockLevel);
				}
				Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_OTHER, "UnlockScreen", "ClickedUnlock", 0);
				Global.input_processed = true;
				return;
			}
		}
	}

	/// <summary>
	/// Routes input to exactly one handler per frame, in this priority: unlock overlay, story
	/// event, quests, forums, then a paused movie, which swallows the input. The map gets input
	/// only when none of these apply.
	/// </summary>
	private void processInput()
	{
		this.bInputConsumed = false;
		if (this.bUnlockScreen)
		{
			this.processUnlockScreenInput();
			this.bInputConsumed = true;
		}
		else if (this.bStoryEvent)
		{
			this.processEventInput();
			this.bInputConsumed = true;
		}
		else if (this.bQuestsWindow)
		{
			this.processQuestsInput();
			this.bInputConsumed = true;
		}
		else if (this.bForumsWindow)
		{
			this.processForumsWindowInput();
			this.bInputConsumed = true;
		}
		else if (this.movieController.Paused())
		{
			this.bInputConsumed = true;
		}
		else
		{
			// In the map branch the tutorial sees the input first, then the ocean, then the
			// selected chapter's summary panel. The camera goes last, and only if nothing consumed
			// the input and the tutorial does not lock the camera.
			if (!Global.input_processed && this.tutorialController != null)
			{
				this.tutorialController.processInput();
			}
			this.ocean.processInput();
			if (Global.currentChapter != null)
			{
				this.bInputConsumed = Global.currentChapter.processSummaryInput();
			}
			if (!this.bInputConsumed && (this.tutorialController == null || !this.tutorialController.getDisableSkillsCamera()))
			{
				this.camera.processInput();
			}
		}
	}

	/// <summary>
	/// Draws the top HUD strip: level, experience bar, back icon and quest button. Coordinates are
	/// design units scaled by INTERFACE_SCALE_RATIO, and the strip's y values are offsets below
	/// SCREEN_HEIGHT.
	/// </summary>
	private void renderLevelBar()
	{
		OpenGLUtils.push();
		OpenGLUtils.translate(Global.SCREEN_WIDTH / 2f, Global.SCREEN_HEIGHT - (31f * Global.INTERFACE_SCALE_RATIO), 0f);
		OpenGLUtils.scale(Global.FULLSCREEN_SCALE, Global.FULLSCREEN_SCALE, 1f);
		Global.graphics.renderObject("top_menu_bar");
		OpenGLUtils.pop();
		TextController.instance.setFont(TextController.FontType.MEDIUM_FONT);
		TextController.instance.centerAlignment();
		TextController.instance.print(150f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - (22f * Global.INTERFACE_SCALE_RATIO), Global.miscText["level"].ToUpper() + ": " + Global.player.getExperienceLevel());
		TextController.instance.print(500f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - (22f * Global.INTERFACE_SCALE_RATIO), Global.miscText["exp"] + ":");
		TextController.instance.resetProperties();
		OpenGLUtils.push();
		OpenGLUtils.translate(650f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - (23f * Global.INTERFACE_SCALE_RATIO), 0f);
		OpenGLUtils.scale(120f * Global.INTERFACE_SCALE_RATIO, 120f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("bar_empty");
		OpenGLUtils.pop();
		// Fill width is experience over 1000, times a full width of 115. Experience 500 gives
		// 57.5, so the fill is drawn at x 592.5 with horizontal scale 57.5, both times
		// INTERFACE_SCALE_RATIO. The centre moves by the same amount as the scale, so a sprite
		// spanning -1 to 1 keeps its left end at 535.
		float currentBarWidth = Global.player.getExperience() / 1000f * 115f;
		OpenGLUtils.push();
		OpenGLUtils.translate((535f + currentBarWidth) * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - (23f * Global.INTERFACE_SCALE_RATIO), 0f);
		OpenGLUtils.scale(currentBarWidth * Global.INTERFACE_SCALE_RATIO, 118f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("bar_full");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(27f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - (22f * Global.INTERFACE_SCALE_RATIO), 0f);
		OpenGLUtils.scale(24f * Global.INTERFACE_SCALE_RATIO, 24f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("icon_back");
		OpenGLUtils.pop();
		this.renderQuestButton();
	}

	/// <summary>
	/// Starts the quest button pulse. triggerQuestsWindow clears it again through
	/// disableQuestHighlight.
	/// </summary>
	public void newQuestHighlight()
	{
		this.bNewQuest = true;
	}

	public void disableQuestHighlight()
	{
		this.bNewQuest = false;
	}

	/// <summary>
	/// Draws the button only when quests are available. The pulse feeds the third colour term of
	/// the additive blend, and the blend mode returns to replace afterwards so later draws are
	/// unaffected.
	/// </summary>
	private void renderQuestButton()
	{
		if (this.quests.available())
		{
			if (this.bNewQuest)
			{
				// Moves 0.5 per second and is clamped to 0 to 0.5, so one sweep takes about one
				// second before the direction flips at either end.
				this.questButtonPulse = Utilities.constrain(this.questButtonPulse + (float)this.questButtonPulseDir * Time.deltaTime * 0.5f, 0f, 0.5f);
				if (this.questButtonPulse <= 0f || this.questButtonPulse >= 0.5f)
				{
					this.questButtonPulseDir *= -1;
				}
			}
			else
			{
				// Without a new quest, the pulse resets to 0 and will next rise, so a later
				// highlight always starts dark.
				this.questButtonPulseDir = 1;
				this.questButtonPulse = 0f;
			}
			OpenGLUtils.blendModeAdditive(0f, 0f, this.questButtonPulse, 1f);
			OpenGLUtils.push();
			OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, 430f * Global.INTERFACE_SCALE_RATIO, 0f);
			OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("quest_button");
			OpenGLUtils.pop();
			OpenGLUtils.blendModeReplace();
		}
	}

	/// <summary>
	/// The unlock button shows only while the game is not validated and neither a story event nor
	/// the unlock overlay is up.
	/// </summary>
	private void renderCampaignButtons()
	{
		this.renderScroll();
		this.renderRetainerButton();
		if (!Global.levelUnlockValidated && !this.bStoryEvent && !this.bUnlockScreen)
		{
			this.renderUnlockButton();
		}
	}

	private void renderUnlockButton()
	{
		OpenGLUtils.push();
		OpenGLUtils.translate(400f * Global.INTERFACE_SCALE_RATIO, 50f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(120f * Global.INTERFACE_SCALE_RATIO, 120f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("unlock_button");
		OpenGLUtils.pop();
		TextController.instance.setFont(TextController.FontType.HEADER_FONT);
		TextController.instance.centerAlignment();
		TextController.instance.enableCustomScale(0.65f);
		TextController.instance.print(400f * Global.INTERFACE_SCALE_RATIO, 50f * Global.INTERFACE_SCALE_RATIO, Global.miscText["unlock"]);
		TextController.instance.resetProperties();
	}

	private void renderRetainerButton()
	{
		OpenGLUtils.push();
		OpenGLUtils.translate(750f * Global.INTERFACE_SCALE_RATIO, 50f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(30f * Global.INTERFACE_SCALE_RATIO, 30f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject(Global.factionPrefix + "retainer_button");
		OpenGLUtils.pop();
	}

	/// <summary>
	/// While the skills window reports its requirements met, the second colour term of the additive
	/// blend pulses between 0 and 0.3 at 0.3 per second. Otherwise it holds at 0 with the direction
	/// reset to rising.
	/// </summary>
	private void renderScroll()
	{
		if (Global.window_skills.getRequirementsMet())
		{
			this.scrollPulse = Utilities.constrain(this.scrollPulse + (float)this.scrollPulseDir * Time.deltaTime * 0.3f, 0f, 0.3f);
			if (this.scrollPulse <= 0f || this.scrollPulse >= 0.3f)
			{
				this.scrollPulseDir *= -1;
			}
		}
		else
		{
			this.scrollPulseDir = 1;
			this.scrollPulse = 0f;
		}
		OpenGLUtils.blendModeAdditive(0f, this.scrollPulse, 0f, 1f);
		OpenGLUtils.push();
		OpenGLUtils.translate(70f * Global.INTERFACE_SCALE_RATIO, 70f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(60f * Global.INTERFACE_SCALE_RATIO, 60f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("btn_scroll");
		OpenGLUtils.pop();
		OpenGLUtils.blendModeReplace();
	}

	/// <summary>
	/// Creates the window on first use, then draws the retainer portrait left of it, at half the
	/// screen width minus the window's x size minus 80 design units.
	/// </summary>
	private void renderForumsWindow()
	{
		if (this.forumsWindow == null)
		{
			this.createForumsWindow();
		}
		this.forumsWindow.render();
		OpenGLUtils.push();
		OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH - this.forumsWindow.getWindowSize().x - 80f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HALF_HEIGHT, 0f);
		OpenGLUtils.scale(110f * Global.INTERFACE_SCALE_RATIO, 110f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject(Global.factionPrefix + "retainer");
		OpenGLUtils.pop();
	}

	/// <summary>
	/// Draws the background texture as a screen-centred quad over the map, scaled by half the width
	/// on both axes. render draws the level bar and the store-wait window on top of it afterwards.
	/// </summary>
	private void renderUnlockScreen()
	{
		GL.LoadIdentity();
		GL.PushMatrix();
		Global.defaultMaterial.SetTexture("_MainTex", Global.graphics.backgroundTexture);
		Global.defaultMaterial.SetPass(0);
		OpenGLUtils.push();
		OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT, 0f);
		OpenGLUtils.scale(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_WIDTH, 1f);
		Graphics.DrawMeshNow(Global.defaultMesh, GL.modelview);
		OpenGLUtils.pop();
		GL.PopMatrix();
	}

	/// <summary>
	/// Per-frame entry point. Input is processed first, so state it changes applies to this frame's
	/// drawing. While the selected chapter shows its briefing, the map, HUD, tutorial and overlays
	/// are skipped, and only the chapter's summary and medal panels plus the movie layer are drawn.
	/// </summary>
	public void render()
	{
		this.processInput();
		this.processSounds();
		if (Global.currentChapter == null || !Global.currentChapter.getBriefing())
		{
			if (!this.bStoryEvent)
			{
				this.movieController.update();
			}
			// The pending camera move happens only with a selected chapter. The camera goes to
			// that chapter's location for the current panel side, and the flag is then cleared.
			if (this.bRefreshCamera && Global.currentChapter != null)
			{
				this.moveCamera(Global.currentChapter.getCameraLocation(this.windowSide));
				this.bRefreshCamera = false;
			}
			// Ocean, map and chapter buttons are drawn between activate and deactivate. Everything
			// drawn after deactivate is not affected by the camera.
			this.camera.activate();
			this.camera.update();
			this.ocean.update();
			this.ocean.render();
			this.renderMap();
			for (int i = 0; i < this.chapters.Count; i++)
			{
				this.chapters[i].render();
			}
			this.camera.deactivate();
			// The level bar is skipped here while the unlock overlay is up; render draws it later,
			// on top of the overlay.
			if (!this.bUnlockScreen)
			{
				this.renderLevelBar();
			}
			if (!this.bQuestsWindow)
			{
				this.renderCampaignButtons();
			}
			// The panels advance once per call, so their speed follows the frame rate rather than
			// elapsed time.
			this.moveBriefingWindow();
			this.moveMedalWindow();
		}
		// Both panels are drawn at whatever position their animation has reached, including during
		// a briefing.
		if (Global.currentChapter != null)
		{
			Global.currentChapter.renderSummary(this.currentPosition);
			Global.currentChapter.renderMedalDescriptions(this.currentPosition2);
		}
		if (Global.currentChapter == null || !Global.currentChapter.getBriefing())
		{
			if (this.tutorialController != null)
			{
				this.tutorialController.process();
				this.tutorialController.render();
			}
			// The portrait beside the message is the bottle sprite for the bottle quest event and
			// the faction retainer for any other event.
			if (this.bStoryEvent && this.messageWindow != null)
			{
				this.messageWindow.render();
				if (this.bBottleMessage)
				{
					OpenGLUtils.push();
					OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH - this.messageWindow.getWindowSize().x - 80f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HALF_HEIGHT, 0f);
					OpenGLUtils.scale(110f * Global.INTERFACE_SCALE_RATIO, 110f * Global.INTERFACE_SCALE_RATIO, 1f);
					Global.graphics.renderObject("campaign_bottle");
					OpenGLUtils.pop();
				}
				else
				{
					OpenGLUtils.push();
					OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH - this.messageWindow.getWindowSize().x - 80f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HALF_HEIGHT, 0f);
					OpenGLUtils.scale(110f * Global.INTERFACE_SCALE_RATIO, 110f * Global.INTERFACE_SCALE_RATIO, 1f);
					Global.graphics.renderObject(Global.factionPrefix + "retainer");
					OpenGLUtils.pop();
				}
			}
			if (this.bQuestsWindow)
			{
				this.renderQuestsWindow();
			}
			if (this.bForumsWindow)
			{
				this.renderForumsWindow();
			}
			if (this.bUnlockScreen)
			{
				this.renderUnlockScreen();
				this.renderLevelBar();
				// The store-wait window covers the unlock overlay during setup or a purchase.
				if (this.IsCommunicatingWithAppStore())
				{
					this.RenderCommunicatingWithAppStoreWindow();
				}
			}
		}
		// The movie layer is drawn last, on top of everything else, whether or not a briefing is
		// showing.
		this.movieController.render();
	}

	/// <summary>
	/// Created by RenderCommunicatingWithAppStoreWindow on its first call and reused afterwards.
	/// </summary>
	private GenericWindow m_appStoreWindow;

	/// <summary>
	/// The first call only builds the window and returns, so drawing starts on the next frame. The
	/// store named on the second text line depends on Global.AMAZON_VERSION.
	/// </summary>
	public void RenderCommunicatingWithAppStoreWindow()
	{
		if (this.m_appStoreWindow == null)
		{
			string id = "Description";
			List<string> lines = new List<string>();
			lines.Add(Global.miscText["app_store"]);
			lines.Add(Global.miscText["generic_store"] + "...");
			TextContainer description = new TextContainer(id, lines);
			if (Global.AMAZON_VERSION)
			{
				id = "Description";
				lines = new List<string>();
				lines.Add(Global.miscText["app_store"]);
				lines.Add(Global.miscText["amazon_store"] + "...");
				description = new TextContainer(id, lines);
			}
			else
			{
				id = "Description";
				lines = new List<string>();
				lines.Add(Global.miscText["app_store"]);
				lines.Add(Global.miscText["google_store"] + "...");
				description = new TextContainer(id, lines);
			}
			this.m_appStoreWindow = WindowUtilities.createMessageWindow(description, false);
			return;
		}
		this.m_appStoreWindow.render();
		OpenGLUtils.push();
		OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT - 25f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
		OpenGLUtils.rotate(this.repeatIconRotation, 0f, 0f, 1f);
		// The spinner turns 25 degrees per second in the negative direction and is wrapped by 360
		// once it reaches -360, so the angle stays within one turn. Its sprite follows the
		// player's faction.
		this.repeatIconRotation -= 25f * Time.deltaTime;
		if (this.repeatIconRotation <= -360f)
		{
			this.repeatIconRotation += 360f;
		}
		if (Global.player.getFaction() == Player.Factions.NINJA_CATS)
		{
			Global.graphics.renderObject("ninja_repeat_fx");
		}
		else
		{
			Global.graphics.renderObject("samurai_repeat_fx");
		}
		OpenGLUtils.pop();
	}

	/// <summary>
	/// Draws four quadrant sprites under one scale of mapSectionScale. Translations of 1 and 3
	/// therefore put their centres at 500 and 1500 design units (times INTERFACE_SCALE_RATIO), a
	/// two-by-two grid that matches the 0 to 2000 range of the chapter coordinates.
	/// </summary>
	private void renderMap()
	{
		OpenGLUtils.push();
		OpenGLUtils.scale(this.mapSectionScale, this.mapSectionScale, 1f);
		OpenGLUtils.push();
		OpenGLUtils.translate(1f, 3f, 0f);
		Global.graphics.renderObject("campaign_map01");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(3f, 3f, 0f);
		Global.graphics.renderObject("campaign_map02");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(1f, 1f, 0f);
		Global.graphics.renderObject("campaign_map03");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(3f, 1f, 0f);
		Global.graphics.renderObject("campaign_map04");
		OpenGLUtils.pop();
		// The outer pop undoes the shared scale; a missing push or pop would shift every later
		// draw.
		OpenGLUtils.pop();
	}

	/// <summary>
	/// Draws the quests overlay frame, its two headers and the bamboo decoration, then the window
	/// (created here on first use), with the quest list on top.
	/// </summary>
	private void renderQuestsWindow()
	{
		OpenGLUtils.push();
		OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT - 47f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(Global.FULLSCREEN_SCALE, Global.FULLSCREEN_SCALE, 1f);
		Global.graphics.renderObject(Global.factionPrefix + "window_background");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(600f * Global.INTERFACE_SCALE_RATIO, 380f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(380f * Global.INTERFACE_SCALE_RATIO, 380f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject(Global.factionPrefix + "window_header_strip");
		OpenGLUtils.pop();
		TextController.instance.setFont(TextController.FontType.HEADER_FONT);
		TextController.instance.centerAlignment();
		TextController.instance.print(500f * Global.INTERFACE_SCALE_RATIO, 380f * Global.INTERFACE_SCALE_RATIO, Global.miscText["description"]);
		OpenGLUtils.push();
		OpenGLUtils.translate(600f * Global.INTERFACE_SCALE_RATIO, 130f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(380f * Global.INTERFACE_SCALE_RATIO, 380f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject(Global.factionPrefix + "window_header_strip");
		OpenGLUtils.pop();
		TextController.instance.print(500f * Global.INTERFACE_SCALE_RATIO, 130f * Global.INTERFACE_SCALE_RATIO, Global.miscText["requirements"]);
		TextController.instance.resetProperties();
		OpenGLUtils.push();
		OpenGLUtils.translate(215f * Global.INTERFACE_SCALE_RATIO, 202f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(200f * Global.INTERFACE_SCALE_RATIO, 200f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("quests_bamboo");
		OpenGLUtils.pop();
		if (this.questsWindow == null)
		{
			this.questsWindow = WindowUtilities.createQuestsWindow();
		}
		this.questsWindow.render();
		this.quests.render();
	}

	/// <summary>
	/// May run before the quests overlay has ever been drawn, so it creates the window itself when
	/// needed before linking the description text.
	/// </summary>
	public void setQuestDescription(TextContainer t)
	{
		if (this.questsWindow == null)
		{
			this.questsWindow = WindowUtilities.createQuestsWindow();
		}
		this.questsWindow.linkText("Description", t);
	}

	/// <summary>
	/// Eases currentPosition toward the target chosen by animDirection. Each frame it moves 8% of
	/// the remaining distance, never less than 0.5 units. At 400 units away the step is 32, then
	/// 29.44, and so on. The animation ends on the frame whose starting distance is 1 or less.
	/// </summary>
	private void moveBriefingWindow()
	{
		if (this.animDirection != 0)
		{
			Vector2 dir;
			float dist;
			if (this.animDirection == -1 * this.windowSide)
			{
				dir = this.finalPosition - this.currentPosition;
				dist = (this.finalPosition - this.currentPosition).magnitude;
			}
			else
			{
				dir = this.hiddenPosition - this.currentPosition;
				dist = (this.hiddenPosition - this.currentPosition).magnitude;
			}
			dir.Normalize();
			float distProp = 0.08f * dist;
			// The 0.5 floor stops the last frames from taking ever-smaller steps, so the 1-unit
			// stop is actually reached.
			distProp = ((distProp > 0.5f) ? distProp : 0.5f);
			this.currentPosition.x = this.currentPosition.x + dir.x * distProp;
			this.currentPosition.y = this.currentPosition.y + dir.y * distProp;
			if (dist <= 1f)
			{
				this.animDirection = 0;
			}
		}
	}

	/// <summary>
	/// Same easing as moveBriefingWindow, applied to the medal panel, but here animDirection2 equal
	/// to windowSide means slide in.
	/// </summary>
	private void moveMedalWindow()
	{
		if (this.animDirection2 != 0)
		{
			Vector2 dir;
			float dist;
			if (this.animDirection2 == 1 * this.windowSide)
			{
				dir = this.finalPosition2 - this.currentPosition2;
				dist = (this.finalPosition2 - this.currentPosition2).magnitude;
			}
			else
			{
				dir = this.hiddenPosition2 - this.currentPosition2;
				dist = (this.hiddenPosition2 - this.currentPosition2).magnitude;
			}
			dir.Normalize();
			float distProp = 0.08f * dist;
			distProp = ((distProp > 0.5f) ? distProp : 0.5f);
			this.currentPosition2.x = this.currentPosition2.x + dir.x * distProp;
			this.currentPosition2.y = this.currentPosition2.y + dir.y * distProp;
			if (dist <= 1f)
			{
				this.animDirection2 = 0;
			}
		}
	}

	/// <summary>
	/// Sets each dynamic tutorial flag once: the first time one of the listed abilities has value 1
	/// while the flag is still 0. The profile data is saved each time a flag changes.
	/// </summary>
	public void checkDynamicTutorials()
	{
		if ((Global.player.getAbility(1) == 1 || Global.player.getAbility(12) == 1 || Global.player.getAbility(25) == 1) && Global.player.getDynamicTutUpgrading() == 0)
		{
			Global.player.setDynamicTutUpgrading(1);
			Global.player.updateProfileData();
		}
		if (Global.player.getAbility(24) == 1 && Global.player.getDynamicTutMartial() == 0)
		{
			Global.player.setDynamicTutMartial(1);
			Global.player.updateProfileData();
		}
	}

	public bool isQuestActive(QuestSystem.Quests ID)
	{
		return this.quests.questUnlocked(ID);
	}

	public bool isQuestCompleted(QuestSystem.Quests ID)
	{
		return this.quests.questCompleted(ID);
	}

	/// <summary>
	/// Activating a quest also turns on the quest button highlight.
	/// </summary>
	public void activateQuest(QuestSystem.Quests ID)
	{
		this.bNewQuest = true;
		this.quests.activateQuest(ID);
	}

	/// <summary>
	/// Activates before completing, so completing a quest that was never activated still activates
	/// it and lights the quest button.
	/// </summary>
	public void completeQuest(QuestSystem.Quests ID)
	{
		this.activateQuest(ID);
		this.quests.completeQuest(ID);
	}

	/// <summary>
	/// Unlocks the level and remembers it before showing the event, so dismissing the message
	/// selects that chapter.
	/// </summary>
	public void activateStoryEvent(string eventName, Player.CampaignLevels level)
	{
		this.unlockChapter(level);
		this.eventUnlockedLevel = this.chapters[(int)level];
		this.activateStoryEvent(eventName);
	}

	/// <summary>
	/// Deselects the current chapter, then builds a centred message window from the named campaign
	/// event. If the event text is missing, no window is made and bStoryEvent is not set.
	/// </summary>
	public void activateStoryEvent(string eventName)
	{
		this.chapterDeselect();
		if (eventName == "QuestEvent_Bottle")
		{
			this.bBottleMessage = true;
		}
		this.storyEvent = Global.campaignText.getEvent(eventName);
		if (this.storyEvent != null)
		{
			TextContainer description = new TextContainer(this.storyEvent.getID(), this.storyEvent.getDescription());
			this.messageWindow = WindowUtilities.createTutorialWindowAt(new Vector2(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT), description, true);
			this.bStoryEvent = true;
			// For Event_Paths the camera moves to LAST_STAND (index 3), where the three routes
			// split, at zoom 0.5.
			if (this.storyEvent.getID() == "Event_Paths")
			{
				this.moveCamera(this.chapters[3].getCameraLocation(-1), 0.5f);
			}
			Analytics.S_Instance().TrackScreenView("StoryEvent - " + eventName);
		}
	}

	/// <summary>
	/// Returns false before updateQuests has created the quest system, instead of dereferencing
	/// null.
	/// </summary>
	public bool questsAvailable()
	{
		return this.quests != null && this.quests.available();
	}

	/// <summary>
	/// Opening the quests window also clears the new-quest highlight.
	/// </summary>
	public void triggerQuestsWindow()
	{
		AudioController.instance.QueueEvent(new AudioEvent("UI_CM_QuestsWindowOpen", AUDIOEVENTACTION.Play));
		Analytics.S_Instance().TrackScreenView("QuestWindow");
		this.disableQuestHighlight();
		this.bQuestsWindow = true;
	}

	/// <summary>
	/// PLS_UNKNOWN is the zero value, so m_purchasedStatus starts there. PLS_PURCHASING is set only
	/// while PurchaseFullGame waits for the store.
	/// </summary>
	public enum PurchasedLevelStatus_e
	{
		PLS_UNKNOWN,
		PLS_NOT_PURCHASED,
		PLS_PURCHASING,
		PLS_PURCHASED,
	}
}
