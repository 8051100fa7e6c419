/*
 * Builds and runs the skill-tree screen: the constructor lays out every skill button, links them
 * with arrows into three prerequisite trees plus a row of passive buttons, and restores the
 * player's owned abilities. Each frame, render draws the world-space tree through a
 * SkillTreeCamera and then the screen-space top bar, overlays and tutorial, with processInput
 * called partway through. A FIFO queue of SkillEvent animations runs one event at a time and
 * blocks all input while it is non-empty. Modal state lives in boolean flags: forums, skills
 * warning and reset windows. The reset flow goes from picking an orb type, to confirming, to
 * charging the player and relocking the tree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Echo17.EndGame;

/// <summary>
/// Holds the skill buttons, their connecting arrows and the modal-window flags. The list positions
/// of buttons and arrows are fixed by the constructor, and other methods index into them by number.
/// </summary>
public class WindowSkills
{
	/// <summary>
	/// Null when no chapter was active at triggerTutorial; render and processInput skip it in that
	/// case.
	/// </summary>
	private TutorialSystem tutorialController;

	/// <summary>
	/// Built over the skills list. The tree, buttons, arrows and event overlay are drawn between
	/// its activate and deactivate calls.
	/// </summary>
	private SkillTreeCamera camera;

	private MovieController movieController;

	/// <summary>
	/// This and the next three windows are created lazily on the first frame that renders or reads
	/// them, then reused.
	/// </summary>
	protected GenericWindow resetWindow;

	protected GenericWindow resetConfirmWindow;

	protected GenericWindow skillsWarningWindow;

	protected GenericWindow descriptionsWindow;

	private List<ButtonSkill> skills;

	private List<Arrow> arrows;

	/// <summary>
	/// Only the head element is started, updated and drawn. It is removed when its update returns
	/// true, and processInput returns early while any event is queued.
	/// </summary>
	private List<SkillEvent> eventQueue;

	/// <summary>
	/// While true, the forums window is drawn and takes input ahead of every other modal.
	/// </summary>
	private bool bForumsWindow;

	private GenericWindow forumsWindow;

	/// <summary>
	/// Set in the constructor to 1.25 screen widths across at half height. currentPosition starts
	/// as a copy of it, and finalPosition sits at one full screen width.
	/// </summary>
	private Vector2 hiddenPosition;

	private Vector2 currentPosition;

	private Vector2 finalPosition;

	/// <summary>
	/// Reset flow state. bResetWindow shows the orb-choice panel, bResetConfirm switches it to the
	/// yes/no window, and exactly one payment flag records which orb type will be charged.
	/// </summary>
	private bool bResetWindow;

	private bool bResetConfirm;

	private bool bMartialPayment;

	private bool bMightPayment;

	private bool bMagicPayment;

	private bool bSkillsWarning;

	/// <summary>
	/// Public toggle. When true, render draws the orb description panel after the top bar.
	/// </summary>
	public bool bResourceDescriptions;

	/// <summary>
	/// World-space half-size of one background tile. renderTree places four tiles at (±1, ±1) in
	/// this unit.
	/// </summary>
	public readonly float treeSectionScale;

	/// <summary>
	/// The list order built here is what index-based code relies on: the ability loop,
	/// getAbility(36) in renderTree, tutorialScript's skills[3], and every arrow and wiring
	/// reference. Indices 0–10 are W_ types, 11–23 M_, 24–35 K_ and 36–40 passive, 41 entries in
	/// all.
	/// </summary>
	public WindowSkills()
	{
		skills = new List<ButtonSkill>();
		arrows = new List<Arrow>();
		// Each ButtonSkill takes an x/y offset and a skill type. Some add a fifth argument of 17,
		// passed through unchanged.
		skills.Add(new ButtonSkill(-10f, 23f, Player.SkillTypes.W_BARRACKS1, 17));
		skills.Add(new ButtonSkill(-10f, 115f, Player.SkillTypes.W_BARRACKS2, 17));
		skills.Add(new ButtonSkill(-5f, 220f, Player.SkillTypes.W_BARRACKS3, 17));
		skills.Add(new ButtonSkill(45f, 40f, Player.SkillTypes.W_ARCHER));
		skills.Add(new ButtonSkill(-70f, 20f, Player.SkillTypes.W_CAVALRY));
		skills.Add(new ButtonSkill(-65f, 120f, Player.SkillTypes.W_TRAP));
		skills.Add(new ButtonSkill(-30f, 170f, Player.SkillTypes.W_TOWER));
		skills.Add(new ButtonSkill(60f, 105f, Player.SkillTypes.W_ARTILLERY));
		skills.Add(new ButtonSkill(-110f, 125f, Player.SkillTypes.W_BARRACKS_UPGRADE1));
		skills.Add(new ButtonSkill(-90f, 190f, Player.SkillTypes.W_BARRACKS_UPGRADE2));
		skills.Add(new ButtonSkill(130f, 110f, Player.SkillTypes.W_BARRACKS_UPGRADE3));
		skills.Add(new ButtonSkill(145f, -20f, Player.SkillTypes.M_ARCANE1, 17));
		skills.Add(new ButtonSkill(200f, 80f, Player.SkillTypes.M_ARCANE2, 17));
		skills.Add(new ButtonSkill(340f, 90f, Player.SkillTypes.M_ARCANE3, 17));
		skills.Add(new ButtonSkill(95f, 5f, Player.SkillTypes.M_LIGHTNING_UPGRADE));
		skills.Add(new ButtonSkill(165f, -70f, Player.SkillTypes.M_ABSORPTION));
		skills.Add(new ButtonSkill(230f, -100f, Player.SkillTypes.M_ABSORPTION_UPGRADE));
		skills.Add(new ButtonSkill(205f, -10f, Player.SkillTypes.M_HEAL));
		skills.Add(new ButtonSkill(265f, -15f, Player.SkillTypes.M_HEAL_UPGRADE));
		skills.Add(new ButtonSkill(140f, 70f, Player.SkillTypes.M_PORTAL));
		skills.Add(new ButtonSkill(172f, 118f, Player.SkillTypes.M_BLACK_HOLE));
		skills.Add(new ButtonSkill(205f, 137f, Player.SkillTypes.M_MIRROR));
		skills.Add(new ButtonSkill(235f, 110f, Player.SkillTypes.M_TIME_STOP));
		skills.Add(new ButtonSkill(230f, 40f, Player.SkillTypes.M_RESEARCH));
		skills.Add(new ButtonSkill(-165f, -50f, Player.SkillTypes.K_MILITARY_ACADEMY1, 17));
		skills.Add(new ButtonSkill(-225f, 70f, Player.SkillTypes.K_MILITARY_ACADEMY2, 17));
		skills.Add(new ButtonSkill(-280f, 155f, Player.SkillTypes.K_MILITARY_ACADEMY3, 17));
		skills.Add(new ButtonSkill(-200f, -100f, Player.SkillTypes.K_ARCHER_UPGRADE));
		skills.Add(new ButtonSkill(-210f, -65f, Player.SkillTypes.K_CAVALRY_UPGRADE));
		skills.Add(new ButtonSkill(-135f, -90f, Player.SkillTypes.K_CONVERSION));
		skills.Add(new ButtonSkill(-155f, 0f, Player.SkillTypes.K_BOOST_ECONOMY));
		skills.Add(new ButtonSkill(-195f, 110f, Player.SkillTypes.K_RESEARCH));
		skills.Add(new ButtonSkill(-305f, 60f, Player.SkillTypes.K_ATTACK));
		skills.Add(new ButtonSkill(-275f, 35f, Player.SkillTypes.K_DEFENSE));
		skills.Add(new ButtonSkill(-250f, 10f, Player.SkillTypes.K_SPEED));
		skills.Add(new ButtonSkill(-325f, -20f, Player.SkillTypes.K_HEROES));
		// The five passive buttons get no arrows and are skipped when resetSkillButtons relocks
		// the tree.
		skills.Add(new PassiveButtonSkill(-155f, -170f, Player.SkillTypes.P_CRYSTAL));
		skills.Add(new PassiveButtonSkill(-100f, -220f, Player.SkillTypes.P_ABACUS));
		skills.Add(new PassiveButtonSkill(-10f, -240f, Player.SkillTypes.P_SCEPTER));
		skills.Add(new PassiveButtonSkill(75f, -225f, Player.SkillTypes.P_ALCHEMY));
		skills.Add(new PassiveButtonSkill(140f, -175f, Player.SkillTypes.P_CLOAK));
		// Arrow takes position, rotation in degrees, a source button and a target button. A null
		// source (arrows 0, 11 and 24) marks the entry arrow into the root of each of the three
		// trees.
		arrows.Add(new Arrow(105f, 0f, 0f, null, skills[0]));
		arrows.Add(new Arrow(235f, 0f, 0f, skills[0], skills[1]));
		arrows.Add(new Arrow(365f, 0f, 0f, skills[1], skills[2]));
		arrows.Add(new Arrow(170f, 65f, 90f, skills[0], skills[3]));
		arrows.Add(new Arrow(170f, 65f, 90f, skills[0], skills[4]));
		arrows.Add(new Arrow(170f, 65f, 90f, skills[1], skills[5]));
		arrows.Add(new Arrow(300f, 65f, 90f, skills[1], skills[6]));
		arrows.Add(new Arrow(430f, 65f, 90f, skills[1], skills[7]));
		arrows.Add(new Arrow(170f, 195f, 90f, skills[5], skills[8]));
		arrows.Add(new Arrow(300f, 195f, 90f, skills[6], skills[9]));
		arrows.Add(new Arrow(430f, 195f, 90f, skills[7], skills[10]));
		arrows.Add(new Arrow(0f, -105f, -90f, null, skills[11]));
		arrows.Add(new Arrow(0f, -235f, -90f, skills[11], skills[12]));
		arrows.Add(new Arrow(0f, -365f, -90f, skills[12], skills[13]));
		arrows.Add(new Arrow(65f, -170f, 0f, skills[11], skills[14]));
		arrows.Add(new Arrow(65f, -170f, 0f, skills[11], skills[15]));
		arrows.Add(new Arrow(65f, -170f, 0f, skills[15], skills[16]));
		arrows.Add(new Arrow(65f, -170f, 0f, skills[11], skills[17]));
		arrows.Add(new Arrow(65f, -170f, 0f, skills[17], skills[18]));
		arrows.Add(new Arrow(-65f, -300f, 180f, skills[12], skills[19]));
		arrows.Add(new Arrow(-46f, -476f, -135f, skills[12], skills[20]));
		arrows.Add(new Arrow(0f, -495f, -90f, skills[12], skills[21]));
		arrows.Add(new Arrow(46f, -476f, -45f, skills[12], skills[22]));
		arrows.Add(new Arrow(-65f, -300f, 180f, skills[12], skills[23]));
		arrows.Add(new Arrow(-105f, 0f, 180f, null, skills[24]));
		arrows.Add(new Arrow(-235f, 0f, 180f, skills[24], skills[25]));
		arrows.Add(new Arrow(-365f, 0f, 180f, skills[25], skills[26]));
		arrows.Add(new Arrow(-170f, 65f, 90f, skills[24], skills[27]));
		arrows.Add(new Arrow(-170f, 65f, 90f, skills[24], skills[28]));
		arrows.Add(new Arrow(-170f, 65f, 90f, skills[24], skills[29]));
		arrows.Add(new Arrow(-170f, 65f, 90f, skills[24], skills[30]));
		// The targets here are not in index order: arrows 31–33 lead to skills 32–34 and arrow 34
		// leads to skills[31]. The wiring below follows the same mapping.
		arrows.Add(new Arrow(-300f, 65f, 90f, skills[25], skills[32]));
		arrows.Add(new Arrow(-300f, 65f, 90f, skills[25], skills[33]));
		arrows.Add(new Arrow(-300f, 65f, 90f, skills[25], skills[34]));
		arrows.Add(new Arrow(-300f, 65f, 90f, skills[25], skills[31]));
		// Three arrows converge on skills[35], so that button gets three incoming arrows below.
		arrows.Add(new Arrow(-200f, 195f, 135f, skills[32], skills[35]));
		arrows.Add(new Arrow(-300f, 195f, 90f, skills[33], skills[35]));
		arrows.Add(new Arrow(-400f, 195f, 45f, skills[34], skills[35]));
		// Attaches each arrow to the buttons at both of its ends. updateStates is called here only
		// for skills 0, 3, 4, 11 and 24. A button with no incoming arrow other than the
		// null-source entry arrow is a tree root.
		ButtonSkill buttonSkill = skills[0];
		buttonSkill.addArrowIn(arrows[0]);
		buttonSkill.addArrowOut(arrows[1]);
		buttonSkill.addArrowOut(arrows[3]);
		buttonSkill.addArrowOut(arrows[4]);
		buttonSkill.updateStates();
		buttonSkill = skills[1];
		buttonSkill.addArrowIn(arrows[1]);
		buttonSkill.addArrowOut(arrows[2]);
		buttonSkill.addArrowOut(arrows[5]);
		buttonSkill.addArrowOut(arrows[6]);
		buttonSkill.addArrowOut(arrows[7]);
		buttonSkill = skills[2];
		buttonSkill.addArrowIn(arrows[2]);
		buttonSkill = skills[3];
		buttonSkill.addArrowIn(arrows[3]);
		buttonSkill.updateStates();
		buttonSkill = skills[4];
		buttonSkill.addArrowIn(arrows[4]);
		buttonSkill.updateStates();
		buttonSkill = skills[5];
		buttonSkill.addArrowIn(arrows[5]);
		buttonSkill.addArrowOut(arrows[8]);
		buttonSkill = skills[6];
		buttonSkill.addArrowIn(arrows[6]);
		buttonSkill.addArrowOut(arrows[9]);
		buttonSkill = skills[7];
		buttonSkill.addArrowIn(arrows[7]);
		buttonSkill.addArrowOut(arrows[10]);
		buttonSkill = skills[8];
		buttonSkill.addArrowIn(arrows[8]);
		buttonSkill = skills[9];
		buttonSkill.addArrowIn(arrows[9]);
		buttonSkill = skills[10];
		buttonSkill.addArrowIn(arrows[10]);
		buttonSkill = skills[11];
		buttonSkill.addArrowIn(arrows[11]);
		buttonSkill.addArrowOut(arrows[12]);
		buttonSkill.addArrowOut(arrows[14]);
		buttonSkill.addArrowOut(arrows[15]);
		buttonSkill.addArrowOut(arrows[17]);
		buttonSkill.updateStates();
		buttonSkill = skills[12];
		buttonSkill.addArrowIn(arrows[12]);
		buttonSkill.addArrowOut(arrows[13]);
		buttonSkill.addArrowOut(arrows[19]);
		buttonSkill.addArrowOut(arrows[20]);
		buttonSkill.addArrowOut(arrows[21]);
		buttonSkill.addArrowOut(arrows[22]);
		buttonSkill.addArrowOut(arrows[23]);
		buttonSkill = skills[13];
		buttonSkill.addArrowIn(arrows[13]);
		buttonSkill = skills[14];
		buttonSkill.addArrowIn(arrows[14]);
		buttonSkill = skills[15];
		buttonSkill.addArrowIn(arrows[15]);
		buttonSkill.addArrowOut(arrows[16]);
		buttonSkill = skills[16];
		buttonSkill.addArrowIn(arrows[16]);
		buttonSkill = skills[17];
		buttonSkill.addArrowIn(arrows[17]);
		buttonSkill.addArrowOut(arrows[18]);
		buttonSkill = skills[18];
		buttonSkill.addArrowIn(arrows[18]);
		buttonSkill = skills[19];
		buttonSkill.addArrowIn(arrows[19]);
		buttonSkill = skills[20];
		buttonSkill.addArrowIn(arrows[20]);
		buttonSkill = skills[21];
		buttonSkill.addArrowIn(arrows[21]);
		buttonSkill = skills[22];
		buttonSkill.addArrowIn(arrows[22]);
		buttonSkill = skills[23];
		buttonSkill.addArrowIn(arrows[23]);
		buttonSkill = skills[24];
		buttonSkill.addArrowIn(arrows[24]);
		buttonSkill.addArrowOut(arrows[25]);
		buttonSkill.addArrowOut(arrows[27]);
		buttonSkill.addArrowOut(arrows[28]);
		buttonSkill.addArrowOut(arrows[29]);
		buttonSkill.addArrowOut(arrows[30]);
		buttonSkill.updateStates();
		buttonSkill = skills[25];
		buttonSkill.addArrowIn(arrows[25]);
		buttonSkill.addArrowOut(arrows[26]);
		buttonSkill.addArrowOut(arrows[31]);
		buttonSkill.addArrowOut(arrows[32]);
		buttonSkill.addArrowOut(arrows[33]);
		buttonSkill.addArrowOut(arrows[34]);
		buttonSkill = skills[26];
		buttonSkill.addArrowIn(arrows[26]);
		buttonSkill = skills[27];
		buttonSkill.addArrowIn(arrows[27]);
		buttonSkill = skills[28];
		buttonSkill.addArrowIn(arrows[28]);
		buttonSkill = skills[29];
		buttonSkill.addArrowIn(arrows[29]);
		buttonSkill = skills[30];
		buttonSkill.addArrowIn(arrows[30]);
		buttonSkill = skills[32];
		buttonSkill.addArrowIn(arrows[31]);
		buttonSkill.addArrowOut(arrows[35]);
		buttonSkill = skills[33];
		buttonSkill.addArrowIn(arrows[32]);
		buttonSkill.addArrowOut(arrows[36]);
		buttonSkill = skills[34];
		buttonSkill.addArrowIn(arrows[33]);
		buttonSkill.addArrowOut(arrows[37]);
		buttonSkill = skills[31];
		buttonSkill.addArrowIn(arrows[34]);
		buttonSkill = skills[35];
		buttonSkill.addArrowIn(arrows[35]);
		buttonSkill.addArrowIn(arrows[36]);
		buttonSkill.addArrowIn(arrows[37]);
		// Walks the 41 list positions and marks as owned every button whose matching player
		// ability slot equals 1. This relies on the player's ability index matching the list order
		// above.
		for (int i = 0; i < 41; i++)
		{
			if (Global.player.getAbility(i) == 1)
			{
				skills[i].addAbility();
			}
		}
		// Clears any skill selected on an earlier visit, so no description panel shows on the
		// first frame.
		Global.currentSkill = null;
		camera = new SkillTreeCamera(skills);
		movieController = new MovieController();
		// With a screen width of 800, for example, hiddenPosition.x is 1000 and finalPosition.x is
		// 800.
		hiddenPosition = new Vector2(Global.SCREEN_WIDTH * 1.25f, Global.SCREEN_HALF_HEIGHT);
		currentPosition = new Vector2(hiddenPosition.x, hiddenPosition.y);
		finalPosition = new Vector2(Global.SCREEN_WIDTH, Global.SCREEN_HALF_HEIGHT);
		eventQueue = new List<SkillEvent>();
		createSounds();
		bResetWindow = false;
		bResetConfirm = false;
		bMartialPayment = false;
		bMagicPayment = false;
		bMightPayment = false;
		bSkillsWarning = false;
		// With INTERFACE_SCALE_RATIO 1, the four background tiles are centred at (±250, ±250).
		treeSectionScale = 250f * Global.INTERFACE_SCALE_RATIO;
	}

	private void createSounds()
	{
	}

	/// <summary>
	/// Starts the skill-tree music and ambience. Pairs with closeWindow, which stops both.
	/// </summary>
	public void initWindow()
	{
		initSounds();
	}

	public void closeWindow()
	{
		endSounds();
	}

	public void initSounds()
	{
		AudioController.instance.QueueEvent(new AudioEvent("MUSIC_SkillsTree", AUDIOEVENTACTION.Play));
		AudioController.instance.QueueEvent(new AudioEvent("AMB_SkillsTree", AUDIOEVENTACTION.Play));
	}

	public void endSounds()
	{
		AudioController.instance.QueueEvent(new AudioEvent("MUSIC_SkillsTree", AUDIOEVENTACTION.Stop));
		AudioController.instance.QueueEvent(new AudioEvent("AMB_SkillsTree", AUDIOEVENTACTION.Stop));
	}

	private void processSounds()
	{
	}

	/// <summary>
	/// Marks every button whose type matches. The loop does not stop at the first match.
	/// </summary>
	public void addAbility(Player.SkillTypes ability)
	{
		for (int i = 0; i < skills.Count; i++)
		{
			if (skills[i].ability == ability)
			{
				skills[i].addAbility();
			}
		}
	}

	/// <summary>
	/// Starts tutorial number tutNo on the current chapter and keeps that chapter's tutorial
	/// system. With no chapter, it clears the controller, so render and processInput run without a
	/// tutorial.
	/// </summary>
	public void triggerTutorial(int tutNo)
	{
		if (Global.currentChapter != null)
		{
			Global.currentChapter.initTutorialSystem(tutNo);
			tutorialController = Global.currentChapter.getTutorialSystem();
		}
		else
		{
			tutorialController = null;
		}
	}

	/// <summary>
	/// Opens the window of skills[3], the W_ARCHER button, using its fixed constructor position.
	/// </summary>
	public void tutorialScript()
	{
		skills[3].openWindow();
	}

	public void moveCamera(Vector2 location, float zoom)
	{
		camera.moveTo(location, zoom);
	}

	public void skillSelect()
	{
	}

	public void skillDeselect()
	{
		Global.currentSkill = null;
	}

	public void refreshCamera()
	{
	}

	public void resetCameraDragging()
	{
		camera.resetDragging();
	}

	/// <summary>
	/// Returns true as soon as any button reports its requirements met. Returns false when none do
	/// or the list is empty.
	/// </summary>
	public bool getRequirementsMet()
	{
		for (int i = 0; i < skills.Count; i++)
		{
			if (skills[i].requirementsMet())
			{
				return true;
			}
		}
		return false;
	}

	public void updateSkillStates()
	{
		for (int i = 0; i < skills.Count; i++)
		{
			skills[i].updateStates();
		}
	}

	public void addSkillEvent(Vector2 pos, float scale, string textureName)
	{
		eventQueue.Add(new SkillEvent(pos, scale, textureName, camera, movieController));
	}

	/// <summary>
	/// Runs once per frame. The draw order matters: tree, then buttons, then arrows, so arrows
	/// appear over buttons. The event overlay is drawn last inside the camera. Screen-space UI and
	/// input follow, and the modal windows and tutorial are drawn after input so they sit on top.
	/// </summary>
	public void render()
	{
		processSounds();
		// Only the queue head advances each frame. It is started once, and once its update reports
		// finished it is removed, so the next event begins on the following frame.
		if (eventQueue.Count > 0)
		{
			SkillEvent skillEvent = eventQueue[0];
			if (!skillEvent.started())
			{
				skillEvent.start();
			}
			if (skillEvent.update())
			{
				Utilities.Log("EVENT QUEUE - " + eventQueue.Count);
				eventQueue.RemoveAt(0);
			}
		}
		camera.activate();
		camera.update();
		renderTree();
		for (int i = 0; i < skills.Count; i++)
		{
			skills[i].render();
		}
		for (int j = 0; j < arrows.Count; j++)
		{
			arrows[j].render();
		}
		if (eventQueue.Count > 0)
		{
			eventQueue[0].render();
		}
		camera.deactivate();
		renderTopBar();
		if (bResourceDescriptions)
		{
			renderOrbDescriptions();
		}
		// Input is handled after the top bar and before the description and modal windows are
		// drawn, so a flag cleared here hides its window on this same frame.
		processInput();
		if (Global.currentSkill != null)
		{
			Global.currentSkill.renderDescription();
		}
		if (bForumsWindow)
		{
			renderForumsWindow();
		}
		if (bResetWindow)
		{
			renderResetWindow();
		}
		if (bSkillsWarning)
		{
			renderSkillsWarning();
		}
		if (tutorialController != null)
		{
			tutorialController.process();
			tutorialController.render();
		}
	}

	/// <summary>
	/// Draws the top bar centred 31 scaled units below the top edge. Icons and counters sit at
	/// fixed scaled x positions: back, skill points, then knowledge, might and magic orbs. The
	/// knowledge count sits beside the orb_martial icon.
	/// </summary>
	private void renderTopBar()
	{
		OpenGLUtils.push();
		OpenGLUtils.translate(Global.SCREEN_WIDTH / 2f, Global.SCREEN_HEIGHT - 31f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(Global.FULLSCREEN_SCALE, Global.FULLSCREEN_SCALE, 1f);
		Global.graphics.renderObject("top_menu_bar");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(27f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 22f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(24f * Global.INTERFACE_SCALE_RATIO, 24f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("icon_back");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(130f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 22f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("skill_point");
		OpenGLUtils.pop();
		TextController.instance.setFont(TextController.FontType.MEDIUM_FONT);
		TextController.instance.centerAlignment();
		TextController.instance.print(170f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 22f * Global.INTERFACE_SCALE_RATIO, string.Empty + Global.player.getSkillPoints());
		OpenGLUtils.push();
		OpenGLUtils.translate(500f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 22f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(20f * Global.INTERFACE_SCALE_RATIO, 20f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("orb_martial");
		OpenGLUtils.pop();
		TextController.instance.print(540f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 22f * Global.INTERFACE_SCALE_RATIO, string.Empty + Global.player.getKnowledgeOrbs());
		OpenGLUtils.push();
		OpenGLUtils.translate(600f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 22f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(20f * Global.INTERFACE_SCALE_RATIO, 20f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("orb_might");
		OpenGLUtils.pop();
		TextController.instance.print(640f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 22f * Global.INTERFACE_SCALE_RATIO, string.Empty + Global.player.getMightOrbs());
		OpenGLUtils.push();
		OpenGLUtils.translate(700f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 22f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(20f * Global.INTERFACE_SCALE_RATIO, 20f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("orb_magic");
		OpenGLUtils.pop();
		TextController.instance.print(740f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 22f * Global.INTERFACE_SCALE_RATIO, string.Empty + Global.player.getMagicOrbs());
		TextController.instance.resetProperties();
		renderRetainerButton();
	}

	/// <summary>
	/// Draws the faction-prefixed retainer button near the bottom right, at (750, 50) scaled.
	/// </summary>
	private void renderRetainerButton()
	{
		OpenGLUtils.push();
		OpenGLUtils.translate(750f * Global.INTERFACE_SCALE_RATIO, 50f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(30f * Global.INTERFACE_SCALE_RATIO, 30f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject(Global.factionPrefix + "retainer_button");
		OpenGLUtils.pop();
	}

	/// <summary>
	/// The outer push scales all four tiles by treeSectionScale, so their ±1 translations are in
	/// tile units. The crystal below is drawn outside that scale, in interface units.
	/// </summary>
	private void renderTree()
	{
		OpenGLUtils.push();
		OpenGLUtils.scale(treeSectionScale, treeSectionScale, 1f);
		OpenGLUtils.push();
		OpenGLUtils.translate(-1f, 1f, 0f);
		Global.graphics.renderObject("skill_tree01");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(1f, 1f, 0f);
		Global.graphics.renderObject("skill_tree02");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(-1f, -1f, 0f);
		Global.graphics.renderObject("skill_tree03");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(1f, -1f, 0f);
		Global.graphics.renderObject("skill_tree04");
		OpenGLUtils.pop();
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(-7f * Global.INTERFACE_SCALE_RATIO, -96f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
		// Ability slot 36 is the list position of the P_CRYSTAL passive button. The whole crystal
		// image is chosen on whether the player owns it.
		if (Global.player.getAbility(36) == 1)
		{
			Global.graphics.renderObject("memory_crystal_new");
		}
		else
		{
			Global.graphics.renderObject("memory_crystal_broken");
		}
		OpenGLUtils.pop();
	}

	/// <summary>
	/// Draws the lazily created yes/no window and its two message lines in white.
	/// </summary>
	private void renderResetConfirmWindow()
	{
		if (resetConfirmWindow == null)
		{
			resetConfirmWindow = WindowUtilities.createResetConfirmWindow();
		}
		resetConfirmWindow.render();
		TextController.instance.setFont(TextController.FontType.LARGE_FONT);
		TextController.instance.enableCustomColor(1f, 1f, 1f, 1f);
		TextController.instance.centerAlignment();
		TextController.instance.print(400f * Global.INTERFACE_SCALE_RATIO, 270f * Global.INTERFACE_SCALE_RATIO, Global.miscText["memory_crystal_message01line1"]);
		TextController.instance.print(400f * Global.INTERFACE_SCALE_RATIO, 250f * Global.INTERFACE_SCALE_RATIO, Global.miscText["memory_crystal_message01line2"]);
		TextController.instance.resetProperties();
	}

	private void renderSkillsWarning()
	{
		if (skillsWarningWindow == null)
		{
			skillsWarningWindow = WindowUtilities.createSkillsWarningWindow();
		}
		skillsWarningWindow.render();
		TextController.instance.setFont(TextController.FontType.LARGE_FONT);
		TextController.instance.enableCustomColor(1f, 1f, 1f, 1f);
		TextController.instance.centerAlignment();
		TextController.instance.print(400f * Global.INTERFACE_SCALE_RATIO, 270f * Global.INTERFACE_SCALE_RATIO, Global.miscText["memory_crystal_message02line1"]);
		TextController.instance.print(400f * Global.INTERFACE_SCALE_RATIO, 250f * Global.INTERFACE_SCALE_RATIO, Global.miscText["memory_crystal_message02line2"]);
		TextController.instance.resetProperties();
	}

	/// <summary>
	/// When a payment is already chosen, this shows the confirm window instead. Otherwise it draws
	/// three orb boxes at x 270, 400 and 530, each priced at the player's experience level.
	/// </summary>
	private void renderResetWindow()
	{
		if (bResetConfirm)
		{
			renderResetConfirmWindow();
			return;
		}
		if (resetWindow == null)
		{
			resetWindow = WindowUtilities.createResetWindow();
		}
		resetWindow.render();
		int experienceLevel = Global.player.getExperienceLevel();
		TextController.instance.setFont(TextController.FontType.LARGE_FONT);
		TextController.instance.enableCustomColor(0f, 0f, 0f, 1f);
		TextController.instance.centerAlignment();
		// A box is drawn at half brightness when the player cannot afford it. Example: level 5
		// with 3 knowledge orbs greys the first box, and processResetInput ignores taps on it.
		// blendModeReplace restores full colour before the price text.
		if (Global.player.getKnowledgeOrbs() < experienceLevel)
		{
			OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);
		}
		OpenGLUtils.push();
		OpenGLUtils.translate(270f * Global.INTERFACE_SCALE_RATIO, 220f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(55f * Global.INTERFACE_SCALE_RATIO, 55f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("square_dark");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(270f * Global.INTERFACE_SCALE_RATIO, 230f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(40f * Global.INTERFACE_SCALE_RATIO, 40f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("orb_martial");
		OpenGLUtils.pop();
		OpenGLUtils.blendModeReplace();
		TextController.instance.print(270f * Global.INTERFACE_SCALE_RATIO, 185f * Global.INTERFACE_SCALE_RATIO, experienceLevel.ToString());
		if (Global.player.getMightOrbs() < experienceLevel)
		{
			OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);
		}
		OpenGLUtils.push();
		OpenGLUtils.translate(400f * Global.INTERFACE_SCALE_RATIO, 220f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(55f * Global.INTERFACE_SCALE_RATIO, 55f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("square_dark");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(400f * Global.INTERFACE_SCALE_RATIO, 230f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(40f * Global.INTERFACE_SCALE_RATIO, 40f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("orb_might");
		OpenGLUtils.pop();
		OpenGLUtils.blendModeReplace();
		TextController.instance.print(400f * Global.INTERFACE_SCALE_RATIO, 185f * Global.INTERFACE_SCALE_RATIO, experienceLevel.ToString());
		if (Global.player.getMagicOrbs() < experienceLevel)
		{
			OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);
		}
		OpenGLUtils.push();
		OpenGLUtils.translate(530f * Global.INTERFACE_SCALE_RATIO, 220f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(55f * Global.INTERFACE_SCALE_RATIO, 55f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("square_dark");
		OpenGLUtils.pop();
		OpenGLUtils.push();
		OpenGLUtils.translate(530f * Global.INTERFACE_SCALE_RATIO, 230f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(40f * Global.INTERFACE_SCALE_RATIO, 40f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("orb_magic");
		OpenGLUtils.pop();
		OpenGLUtils.blendModeReplace();
		TextController.instance.print(530f * Global.INTERFACE_SCALE_RATIO, 185f * Global.INTERFACE_SCALE_RATIO, experienceLevel.ToString());
		TextController.instance.resetProperties();
	}

	/// <summary>
	/// Places the retainer image left of the window: its x is half the screen width, minus the
	/// window width, minus 80 scaled units.
	/// </summary>
	private void renderForumsWindow()
	{
		if (forumsWindow == null)
		{
			createForumsWindow();
		}
		forumsWindow.render();
		OpenGLUtils.push();
		OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH - forumsWindow.getWindowSize().x - 80f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HALF_HEIGHT, 0f);
		OpenGLUtils.scale(110f * Global.INTERFACE_SCALE_RATIO, 110f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject(Global.factionPrefix + "retainer");
		OpenGLUtils.pop();
	}

	/// <summary>
	/// Four icon-and-text rows: skill points, might, magic and martial. Icons sit 180 scaled units
	/// left of the window position, and text sits at 20% of the window width. Each icon is drawn 10
	/// units below its title line.
	/// </summary>
	private void renderOrbDescriptions()
	{
		if (descriptionsWindow == null)
		{
			descriptionsWindow = WindowUtilities.createDescriptionWindow(1, 3);
		}
		descriptionsWindow.render();
		TextController.instance.centerAlignment();
		TextController.instance.enableCustomColor(1f, 1f, 1f, 1f);
		TextController.instance.enableCustomScale(0.75f);
		Vector2 position = descriptionsWindow.getPosition();
		int iconOffsetX = -180;
		OpenGLUtils.push();
		OpenGLUtils.translate(position.x + (float)iconOffsetX * Global.INTERFACE_SCALE_RATIO, position.y + 70f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("skill_point");
		OpenGLUtils.pop();
		TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f, position.y + 80f * Global.INTERFACE_SCALE_RATIO, Global.miscText["skill_points"]);
		TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f, position.y + 60f * Global.INTERFACE_SCALE_RATIO, Global.miscText["sp_description"]);
		OpenGLUtils.push();
		OpenGLUtils.translate(position.x + (float)iconOffsetX * Global.INTERFACE_SCALE_RATIO, position.y + 20f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("orb_might");
		OpenGLUtils.pop();
		TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f, position.y + 30f * Global.INTERFACE_SCALE_RATIO, Global.miscText["might_orbs"]);
		TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f, position.y + 10f * Global.INTERFACE_SCALE_RATIO, Global.miscText["might_orbs_description"]);
		OpenGLUtils.push();
		OpenGLUtils.translate(position.x + (float)iconOffsetX * Global.INTERFACE_SCALE_RATIO, position.y - 30f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("orb_magic");
		OpenGLUtils.pop();
		TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f, position.y - 20f * Global.INTERFACE_SCALE_RATIO, Global.miscText["magic_orbs"]);
		TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f, position.y - 40f * Global.INTERFACE_SCALE_RATIO, Global.miscText["magic_orbs_description"]);
		OpenGLUtils.push();
		OpenGLUtils.translate(position.x + (float)iconOffsetX * Global.INTERFACE_SCALE_RATIO, position.y - 80f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("orb_martial");
		OpenGLUtils.pop();
		TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f, position.y - 70f * Global.INTERFACE_SCALE_RATIO, Global.miscText["martial_orbs"]);
		TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f, position.y - 90f * Global.INTERFACE_SCALE_RATIO, Global.miscText["martial_orbs_description"]);
		TextController.instance.resetProperties();
	}

	public float getCameraZoom()
	{
		return camera.getZoom();
	}

	public List<ButtonSkill> getSkills()
	{
		return skills;
	}

	/// <summary>
	/// Opens the reset panel on the orb-choice step, clearing any earlier choice or confirmation.
	/// </summary>
	public void openResetWindow()
	{
		bResetWindow = true;
		bResetConfirm = false;
		bMartialPayment = false;
		bMightPayment = false;
		bMagicPayment = false;
	}

	public void triggerSkillsWarning()
	{
		bSkillsWarning = true;
	}

	/// <summary>
	/// Deselects the current skill first, so its description panel does not also take input beneath
	/// the forums window.
	/// </summary>
	public void enableForumsWindow()
	{
		skillDeselect();
		bForumsWindow = true;
	}

	/// <summary>
	/// Builds the forums window from the hint event text. If the event is missing, it logs an error
	/// and leaves forumsWindow unset.
	/// </summary>
	private void createForumsWindow()
	{
		ChapterTextContainer storyEvent = Global.campaignText.getEvent("Event_Hint_Forums");
		if (storyEvent != null)
		{
			TextContainer content = new TextContainer(storyEvent.getID(), storyEvent.getDescription());
			forumsWindow = WindowUtilities.createForumsWindow(content);
		}
		else
		{
			Utilities.LogError("Couldn't create forums window. Content text not found!");
		}
	}

	/// <summary>
	/// Compares the label of the tapped button with localized strings. Accept opens the forums page
	/// in the system browser and closes the window. Either faction's decline label only closes it.
	/// </summary>
	private void processForumsWindowInput()
	{
		if (forumsWindow == null)
		{
			createForumsWindow();
		}
		string text = forumsWindow.processInput();
		if (text == Global.miscText["accept_help"])
		{
			Application.OpenURL("http://forums.example/forums/240-Ninja-Cats-Vs-Samurai-Dogs/");
			bForumsWindow = false;
		}
		else if (text == Global.miscText["dog_decline_help"] || text == Global.miscText["cat_decline_help"])
		{
			bForumsWindow = false;
		}
	}

	/// <summary>
	/// Returns at once while an event animation is queued. Otherwise, exactly one handler gets
	/// input, in priority order: forums, skills warning, reset, selected-skill description, then
	/// the camera.
	/// </summary>
	private void processInput()
	{
		if (eventQueue.Count > 0)
		{
			return;
		}
		// Debug-only shortcut: a tap at or beyond (750, 400) scaled, toward the top-right corner,
		// grants 10 of each orb type. It does not mark the input as processed.
		if (Global.DEBUG_VERSION && !Global.input_processed && (Global.singleTap || Global.doubleTap) && Global.cursorX >= 750f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < Global.SCREEN_WIDTH && Global.cursorY >= 400f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < Global.SCREEN_HEIGHT)
		{
			Global.player.addMightOrbs(10);
			Global.player.addMagicOrbs(10);
			Global.player.addKnowledgeOrbs(10);
		}
		// Tutorial input runs on every slide except slide 13, alongside whichever handler below is
		// chosen.
		if (tutorialController != null && tutorialController.getCurrentSlideNo() != 13)
		{
			tutorialController.processInput();
		}
		if (bForumsWindow)
		{
			processForumsWindowInput();
		}
		else if (bSkillsWarning)
		{
			processSkillsWarningInput();
		}
		else if (bResetWindow)
		{
			processResetInput();
		}
		else if (Global.currentSkill != null)
		{
			Global.currentSkill.processDescriptionInput();
		}
		else if (tutorialController == null || (!tutorialController.getDisableSkillsCamera() && (tutorialController.getCurrentSlideNo() < 4 || tutorialController.getCurrentSlideNo() > 13)))
		{
			camera.processInput();
		}
	}

	/// <summary>
	/// Closes the warning only on the localized "ok" label. The input is marked processed either
	/// way, so no tap passes through to the tree.
	/// </summary>
	private void processSkillsWarningInput()
	{
		if (skillsWarningWindow == null)
		{
			skillsWarningWindow = WindowUtilities.createSkillsWarningWindow();
		}
		string text = skillsWarningWindow.processInput();
		if (text == Global.miscText["ok"])
		{
			bSkillsWarning = false;
		}
		Global.input_processed = true;
	}

	/// <summary>
	/// On "YES" it charges experience-level orbs of the chosen type, resets the player's tree and
	/// relocks the buttons. Only one payment flag can be set, because the three tap regions do not
	/// overlap. "NO" closes the whole reset flow. Both answers clear the payment flags.
	/// </summary>
	private void processResetConfirmInput()
	{
		if (resetConfirmWindow == null)
		{
			resetConfirmWindow = WindowUtilities.createResetConfirmWindow();
		}
		string text = resetConfirmWindow.processInput();
		if (text == "YES")
		{
			int experienceLevel = Global.player.getExperienceLevel();
			if (bMartialPayment)
			{
				Global.player.addKnowledgeOrbs(-experienceLevel);
				Global.player.resetSkillTree();
				resetSkillButtons();
				bResetWindow = false;
			}
			if (bMightPayment)
			{
				Global.player.addMightOrbs(-experienceLevel);
				Global.player.resetSkillTree();
				resetSkillButtons();
				bResetWindow = false;
			}
			if (bMagicPayment)
			{
				Global.player.addMagicOrbs(-experienceLevel);
				Global.player.resetSkillTree();
				resetSkillButtons();
				bResetWindow = false;
			}
			bMartialPayment = false;
			bMightPayment = false;
			bMagicPayment = false;
			bResetConfirm = false;
		}
		if (text == "NO")
		{
			bResetWindow = false;
			bMartialPayment = false;
			bMightPayment = false;
			bMagicPayment = false;
			bResetConfirm = false;
		}
		Global.input_processed = true;
	}

	/// <summary>
	/// On the orb-choice step, only an unprocessed single tap counts. A tap outside the 150–650 by
	/// 130–320 scaled panel closes the reset window.
	/// </summary>
	private void processResetInput()
	{
		if (bResetConfirm)
		{
			processResetConfirmInput();
		}
		else
		{
			if (Global.input_processed || !Global.singleTap)
			{
				return;
			}
			if (Global.cursorX > 150f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 650f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 130f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 320f * Global.INTERFACE_SCALE_RATIO)
			{
				int experienceLevel = Global.player.getExperienceLevel();
				// Each hit box is 110 units square, centred on the x where renderResetWindow draws
				// the box: 215–325 around 270, 345–455 around 400, 475–585 around 530. A tap only
				// selects the box when the player has at least experience-level orbs of that type.
				if (Global.cursorX > 215f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 325f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 165f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 275f * Global.INTERFACE_SCALE_RATIO && Global.player.getKnowledgeOrbs() >= experienceLevel)
				{
					bResetConfirm = true;
					bMartialPayment = true;
				}
				if (Global.cursorX > 345f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 455f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 165f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 275f * Global.INTERFACE_SCALE_RATIO && Global.player.getMightOrbs() >= experienceLevel)
				{
					bResetConfirm = true;
					bMightPayment = true;
				}
				if (Global.cursorX > 475f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 585f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 165f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 275f * Global.INTERFACE_SCALE_RATIO && Global.player.getMagicOrbs() >= experienceLevel)
				{
					bResetConfirm = true;
					bMagicPayment = true;
				}
			}
			else
			{
				bResetWindow = false;
			}
			Global.input_processed = true;
		}
	}

	/// <summary>
	/// Plays the reset sound and sets every non-passive button to LOCKED. A second pass then calls
	/// updateStates(true) on all buttons. The second pass runs only after every button is locked,
	/// so each update sees the fully relocked tree.
	/// </summary>
	private void resetSkillButtons()
	{
		AudioController.instance.QueueEvent(new AudioEvent("UI_SM_ResetSkills", AUDIOEVENTACTION.Play));
		for (int i = 0; i < skills.Count; i++)
		{
			if (!(skills[i] is PassiveButtonSkill))
			{
				skills[i].setState(ButtonSkill.SkillState.LOCKED);
			}
		}
		for (int j = 0; j < skills.Count; j++)
		{
			skills[j].updateStates(true);
		}
	}
}
