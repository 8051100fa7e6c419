/*
 * Draws a level button's summary panel and runs the campaign consequences of finishing that level.
 * renderSummary is the entry point: while no briefing is showing, it draws the briefing window,
 * the medal ring, a bubble icon, a "play" button and the win/loss stats. Medals sit on a quarter
 * circle left of the window centre, and any medal not yet earned is drawn darkened in its slot.
 * levelCompleted is called with the outcome. It fires story events, quests or skill rewards for
 * specific levels, may start the sky fortress quest, then unlocks every outgoing level and
 * refreshes the campaign camera.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ButtonLevel
{
    /// <summary>
    /// Places four medal slots on a circle of radius 50 (scaled) centred at (x - 130, y - 20), at
    /// 0°, 30°, 60° and 90°. For example, with scale 1 and the window at (400,300), the centre is
    /// (270,280): the first medal lands at (320,280), the survivor at about (313.3,305) and the
    /// strategist at (270,330).
    /// </summary>
    private void printMedalsVersus(Vector2 windowPosition)
    {
        //FIRST
        float posx = windowPosition.x - 130f * Global.INTERFACE_SCALE_RATIO + 50f * Global.INTERFACE_SCALE_RATIO * Mathf.Cos(0f);
        float posy = windowPosition.y - 20f * Global.INTERFACE_SCALE_RATIO + 50f * Global.INTERFACE_SCALE_RATIO * Mathf.Sin(0f);

        // Each medal is wrapped in push/pop so its translate and scale do not pile onto the next
        // medal's transform.
        OpenGLUtils.push();
        OpenGLUtils.translate(posx, posy, 0f);
        OpenGLUtils.scale(15f * Global.INTERFACE_SCALE_RATIO, 15f * Global.INTERFACE_SCALE_RATIO, 1f);
        if (getFirstTry())
        {
            Global.graphics.renderObject("medal_first_try_small");
        }
        else
        {
            // An unearned medal is drawn modulated by black with full alpha, so it shows as a dark
            // silhouette. Blending must go back to replace right after, or every later draw would
            // be darkened too.
            OpenGLUtils.blendModeModulate(0f, 0f, 0f, 1f);
            Global.graphics.renderObject("medal_first_try_small");
            OpenGLUtils.blendModeReplace();
        }
        OpenGLUtils.pop();

        //SURVIVOR
        posx = windowPosition.x - 130f * Global.INTERFACE_SCALE_RATIO + 50f * Global.INTERFACE_SCALE_RATIO * Mathf.Cos(0.5235984f);
        posy = windowPosition.y - 20f * Global.INTERFACE_SCALE_RATIO + 50f * Global.INTERFACE_SCALE_RATIO * Mathf.Sin(0.5235984f);
        OpenGLUtils.push();
        OpenGLUtils.translate(posx,posy, 0f);
        OpenGLUtils.scale(15f * Global.INTERFACE_SCALE_RATIO, 15f * Global.INTERFACE_SCALE_RATIO, 1f);
        if (getSurvivor())
        {
            Global.graphics.renderObject("medal_survivor_small");
        }
        else
        {
            OpenGLUtils.blendModeModulate(0f, 0f, 0f, 1f);
            Global.graphics.renderObject("medal_survivor_small");
            OpenGLUtils.blendModeReplace();
        }
        OpenGLUtils.pop();

        //DEFENDER
        posx = windowPosition.x - 130f * Global.INTERFACE_SCALE_RATIO + 50f * Global.INTERFACE_SCALE_RATIO * Mathf.Cos(1.0471967f);
        posy = windowPosition.y - 20f * Global.INTERFACE_SCALE_RATIO + 50f * Global.INTERFACE_SCALE_RATIO * Mathf.Sin(1.0471967f);

        OpenGLUtils.push();
        OpenGLUtils.translate(posx, posy, 0f);
        OpenGLUtils.scale(15f * Global.INTERFACE_SCALE_RATIO, 15f * Global.INTERFACE_SCALE_RATIO, 1f);
        if (getDefender())
        {
            Global.graphics.renderObject("medal_defender_small");
        }
        else
        {
            OpenGLUtils.blendModeModulate(0f, 0f, 0f, 1f);
            Global.graphics.renderObject("medal_defender_small");
            OpenGLUtils.blendModeReplace();
        }
        OpenGLUtils.pop();

        //STRATEGIST
        posx = windowPosition.x - 130f * Global.INTERFACE_SCALE_RATIO + 50f * Global.INTERFACE_SCALE_RATIO * Mathf.Cos(1.570795f);
        posy = windowPosition.y - 20f * Global.INTERFACE_SCALE_RATIO + 50f * Global.INTERFACE_SCALE_RATIO * Mathf.Sin(1.570795f);

        OpenGLUtils.push();
        OpenGLUtils.translate(posx, posy, 0f);
        OpenGLUtils.scale(15f * Global.INTERFACE_SCALE_RATIO, 15f * Global.INTERFACE_SCALE_RATIO, 1f);
        if (getStrategist())
        {
            Global.graphics.renderObject("medal_strategist_small");
        }
        else
        {
            OpenGLUtils.blendModeModulate(0f, 0f, 0f, 1f);
            Global.graphics.renderObject("medal_strategist_small");
            OpenGLUtils.blendModeReplace();
        }
        OpenGLUtils.pop();
    }

    /// <summary>
    /// Skirmish and other non-versus modes show only two medals, and they start at 30°, not 0°, so
    /// slot 0 stays empty. renderMedals applies the same one-slot shift when gameType is not
    /// VERSUS.
    /// </summary>
    private void printMedalsSkirmish(Vector2 windowPosition)
    {
        //FIRST
        float posx = windowPosition.x - 130f * Global.INTERFACE_SCALE_RATIO + 50f * Global.INTERFACE_SCALE_RATIO * Mathf.Cos(0.5235984f);
        float posy = windowPosition.y - 20f * Global.INTERFACE_SCALE_RATIO + 50f * Global.INTERFACE_SCALE_RATIO * Mathf.Sin(0.5235984f);
        OpenGLUtils.push();
        OpenGLUtils.translate(posx, posy, 0f);
        OpenGLUtils.scale(15f * Global.INTERFACE_SCALE_RATIO, 15f * Global.INTERFACE_SCALE_RATIO, 1f);
        if (getFirstTry())
        {
            Global.graphics.renderObject("medal_first_try_small");
        }
        else
        {
            OpenGLUtils.blendModeModulate(0f, 0f, 0f, 1f);
            Global.graphics.renderObject("medal_first_try_small");
            OpenGLUtils.blendModeReplace();
        }
        OpenGLUtils.pop();

        //SURVIVOR
        posx = windowPosition.x - 130f * Global.INTERFACE_SCALE_RATIO + 50f * Global.INTERFACE_SCALE_RATIO * Mathf.Cos(1.0471967f);
        posy = windowPosition.y - 20f * Global.INTERFACE_SCALE_RATIO + 50f * Global.INTERFACE_SCALE_RATIO * Mathf.Sin(1.0471967f);
        OpenGLUtils.push();
        OpenGLUtils.translate(posx, posy, 0f);
        OpenGLUtils.scale(15f * Global.INTERFACE_SCALE_RATIO, 15f * Global.INTERFACE_SCALE_RATIO, 1f);
        if (getSurvivor())
        {
            Global.graphics.renderObject("medal_survivor_small");
        }
        else
        {
            OpenGLUtils.blendModeModulate(0f, 0f, 0f, 1f);
            Global.graphics.renderObject("medal_survivor_small");
            OpenGLUtils.blendModeReplace();
        }
        OpenGLUtils.pop();
    }

	/// <summary>
	/// Only one of two views is drawn per call: the summary when bBriefing is false, or the
	/// briefing when bBriefing is set and a briefing exists. If bBriefing is set but briefing is
	/// null, nothing is drawn.
	/// </summary>
	public void renderSummary(Vector2 windowPosition)
    {
		if(!bBriefing)
		{
			// The briefing window is created lazily on first render. Its position is then updated
			// every frame from windowPosition, so moving the panel moves the window.
			if (briefingWindow == null) initBriefingWindow();
            briefingWindow.adjustPosition(windowPosition);
            briefingWindow.render();

            // The medals are drawn after the window so they appear on top of it.
            if (gameType == WindowGame.GameMode.VERSUS)
            {
                printMedalsVersus(windowPosition);
            }
            else
            {
                printMedalsSkirmish(windowPosition);
            }

            OpenGLUtils.push();
			// The bubble icon goes 10 scaled units up and to the right of the medal ring centre,
			// which sits inside the quarter circle of medals.
			OpenGLUtils.translate(windowPosition.x - 130f * Global.INTERFACE_SCALE_RATIO + 10f * Global.INTERFACE_SCALE_RATIO, windowPosition.y - 20f * Global.INTERFACE_SCALE_RATIO + 10f * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(20f * Global.INTERFACE_SCALE_RATIO, 20f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("bubble_auto_generate");
            OpenGLUtils.pop();
            
            OpenGLUtils.push();
            // The play button is centred horizontally on the window, 75 scaled units below its
            // centre, and the "play" label below is printed at the same point.
            OpenGLUtils.translate(windowPosition.x, windowPosition.y - 75f * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(70f * Global.INTERFACE_SCALE_RATIO, 70f * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("window_button_small");
            OpenGLUtils.pop();
            TextController.instance.setFont(TextController.FontType.HEADER_FONT);
            TextController.instance.centerAlignment();
            TextController.instance.print(windowPosition.x - 0f * Global.INTERFACE_SCALE_RATIO, windowPosition.y - 75f * Global.INTERFACE_SCALE_RATIO, Global.miscText["play"]);
            // Text properties are reset after the header-font, centred label. The stats text drawn
            // next in renderStats therefore prints with the default font and alignment.
            TextController.instance.resetProperties();
            
            renderEnvironment(windowPosition);
            renderStats(windowPosition);
            
        }
        if (bBriefing && briefing != null)
        {
            renderBriefing();
        }
	}

    /// <summary>
    /// Lists only the medals already earned, in the fixed order first try, survivor, defender,
    /// strategist. Each one is packed into the next free slot of medalsPos, relative to posX/posY
    /// instead of a window position. Unearned medals leave no gap here, unlike the summary ring.
    /// </summary>
    private void renderMedals()
    {
        List<string> medals = new List<string>();
        if (getFirstTry())
        {
            medals.Add( "medal_first_try_small");
        }
        if(getSurvivor())
        {
            medals.Add("medal_survivor_small");
        }
        if(getDefender())
        {
            medals.Add("medal_defender_small");
        }
        if(getStrategist())
        {
            medals.Add("medal_strategist_small");
        }
        // i shifts every medal one slot for non-versus modes, so slot 0 goes unused, matching the
        // summary layout.
        int i = 0;
        if (gameType != WindowGame.GameMode.VERSUS)
        {
            i = 1;
        }
        for(int j = 0; j < medals.Count; j++)
        {
            // Any medal whose shifted slot falls past the end of medalsPos is skipped. For
            // example, with four earned medals in a non-versus mode and four slots, j=3 maps to
            // slot 4 and is not drawn.
            if(j + i < medalsPos.Length)
            {
                OpenGLUtils.push();
                OpenGLUtils.translate(posX + medalsPos[j + i].x, posY + medalsPos[j + i].y, 0f);
                OpenGLUtils.scale(10f * Global.INTERFACE_SCALE_RATIO, 10f * Global.INTERFACE_SCALE_RATIO, 1f);
                Global.graphics.renderObject(medals[j]);
                OpenGLUtils.pop();
            }
        }

    }

    private void renderEnvironment(Vector2 windowPosition)
    {
    }

    /// <summary>
    /// Draws a brushstroke backdrop right of centre with additive blending, then prints this
    /// level's campaign wins above the centre and its losses at the centre.
    /// </summary>
    private void renderStats(Vector2 windowPosition)
    {
        // Additive blending brightens the window under the brushstroke. Replace mode is restored
        // before the text so the text is drawn normally.
        OpenGLUtils.blendModeAdditive(1f, 1f, 1f, 1f);
        OpenGLUtils.push();
        OpenGLUtils.translate(windowPosition.x + 50f * Global.INTERFACE_SCALE_RATIO, windowPosition.y - 15f * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(120f * Global.INTERFACE_SCALE_RATIO, 120f * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("brushstroke");
        OpenGLUtils.pop();
        OpenGLUtils.blendModeReplace();
        TextController.instance.print(windowPosition.x +1f*Global.INTERFACE_SCALE_RATIO, windowPosition.y + 20f * Global.INTERFACE_SCALE_RATIO, Global.miscText["wins"] + ": " + Global.player.getCampaignLevelWins(level));
        TextController.instance.print(windowPosition.x + 0f * Global.INTERFACE_SCALE_RATIO, windowPosition.y - 0f * Global.INTERFACE_SCALE_RATIO, Global.miscText["losses"] + ": " + Global.player.getCampaignLevelLosses(level));
    }
    
    /// <summary>
    /// bSetCurrent is a local copy that several cases set to false before it reaches each outgoing
    /// level's unlock call. It is false whenever this completion has just started a quest or story
    /// step. bJustWon gates the rewards, but the quest-intro cases ignore it and trigger on any
    /// completion.
    /// </summary>
    public void levelCompleted(bool bSetCurrent, bool bJustWon)
    {
		switch (level) {

		// LAST_STAND never passes true to unlock; its story event fires only after an actual win.
		case Player.CampaignLevels.LAST_STAND:
            bSetCurrent = false;
            if (bJustWon)
            {
                Global.window_campaign.activateStoryEvent("Event_Paths");
            }
			break;

		case Player.CampaignLevels.WARRIOR1:
            // Quest intros trigger only while the quest is not yet active, so replaying the level
            // does not restart the quest. bSetCurrent is cleared only in that first activation.
            if (!Global.window_campaign.isQuestActive(QuestSystem.Quests.QUEST_MEMORY_CRYSTAL))
            {
                Global.window_campaign.activateStoryEvent("QuestEvent_Crystal_Intro");
                Global.window_campaign.activateQuest(QuestSystem.Quests.QUEST_MEMORY_CRYSTAL);
                bSetCurrent = false;
            }
			break;

		case Player.CampaignLevels.W_KNOWLEDGE_CAVE:
            if (bJustWon)
            {
                // The quest reward on winning the cave: the skill button at a fixed index in the
                // skills list supplies the screen location, size and purchased texture for a skill
                // event. Then the matching ability is granted and the quest's closing story event
                // fires.
                ButtonSkill crystalButton = Global.window_skills.getSkills()[36];
                Global.window_skills.addSkillEvent(crystalButton.getCameraLocation(), crystalButton.getSize(), crystalButton.getButtonTexture(ButtonSkill.SkillState.PURCHASED));
                Global.window_skills.addAbility(Player.SkillTypes.P_CRYSTAL);
                Global.window_campaign.activateStoryEvent("QuestEvent_Crystal");
            }
			break;

        // WARRIOR3 and WARRIOR4 always suppress bSetCurrent and show a hint event only after a
        // win.
        case Player.CampaignLevels.WARRIOR3:
            bSetCurrent = false;
            if (bJustWon)
            {
                Global.window_campaign.activateStoryEvent("Event_Hint_Paths");
            }
            break;

        case Player.CampaignLevels.WARRIOR4:
            bSetCurrent = false;
            if (bJustWon)
            {
                Global.window_campaign.activateStoryEvent("Event_Hint_Skills");
            }
            break;

        case Player.CampaignLevels.WARRIOR5:
            if (!Global.window_campaign.isQuestActive(QuestSystem.Quests.QUEST_MIGHT_CHALLENGE))
            {
                Global.window_campaign.activateStoryEvent("QuestEvent_Might_Challenge_Intro");
                Global.window_campaign.activateQuest(QuestSystem.Quests.QUEST_MIGHT_CHALLENGE);
                bSetCurrent = false;
            }
            break;

        // Clan challenge levels only fire the quest's closing story event on a win. They neither
        // change bSetCurrent nor grant an ability.
        case Player.CampaignLevels.W_CLAN_CHALLENGE:
            if (bJustWon)
            {
                Global.window_campaign.activateStoryEvent("QuestEvent_Might_Challenge");
            }
            break;

        case Player.CampaignLevels.KNOWLEDGE3:
            if (!Global.window_campaign.isQuestActive(QuestSystem.Quests.QUEST_MYSTICAL_ABACUS))
            {
                Global.window_campaign.activateStoryEvent("QuestEvent_Abacus_Intro");
                Global.window_campaign.activateQuest(QuestSystem.Quests.QUEST_MYSTICAL_ABACUS);
                bSetCurrent = false;
            }
            break;

        case Player.CampaignLevels.K_ABACUS_CAVE:
            if (bJustWon)
            {
                // Same reward pattern as the crystal cave, using skill index 37 and the abacus
                // ability.
                ButtonSkill abacusButton = Global.window_skills.getSkills()[37];
                Global.window_skills.addSkillEvent(abacusButton.getCameraLocation(), abacusButton.getSize(), abacusButton.getButtonTexture(ButtonSkill.SkillState.PURCHASED));
                Global.window_skills.addAbility(Player.SkillTypes.P_ABACUS);
                Global.window_campaign.activateStoryEvent("QuestEvent_Abacus");
            }

            
            break;

        case Player.CampaignLevels.KNOWLEDGE7:
            if (!Global.window_campaign.isQuestActive(QuestSystem.Quests.QUEST_SCEPTER))
            {
                Global.window_campaign.activateStoryEvent("QuestEvent_Scepter_Intro");
                Global.window_campaign.activateQuest(QuestSystem.Quests.QUEST_SCEPTER);
                bSetCurrent = false;
            }
            break;

        case Player.CampaignLevels.K_SCEPTER_CAVE:
            if (bJustWon)
            {
                ButtonSkill scepterButton = Global.window_skills.getSkills()[38];
                Global.window_skills.addSkillEvent(scepterButton.getCameraLocation(), scepterButton.getSize(), scepterButton.getButtonTexture(ButtonSkill.SkillState.PURCHASED));
                Global.window_skills.addAbility(Player.SkillTypes.P_SCEPTER);
                Global.window_campaign.activateStoryEvent("QuestEvent_Scepter");
            }
            break;

        case Player.CampaignLevels.KNOWLEDGE8:
            if (!Global.window_campaign.isQuestActive(QuestSystem.Quests.QUEST_MARTIAL_CHALLENGE))
            {
                Global.window_campaign.activateStoryEvent("QuestEvent_Martial_Challenge_Intro");
                Global.window_campaign.activateQuest(QuestSystem.Quests.QUEST_MARTIAL_CHALLENGE);
                bSetCurrent = false;
            }
            break;

        case Player.CampaignLevels.K_CLAN_CHALLENGE:
            if (bJustWon)
            {
                Global.window_campaign.activateStoryEvent("QuestEvent_Martial_Challenge");
            }
            break;

        case Player.CampaignLevels.MAGIC4:
            if (!Global.window_campaign.isQuestActive(QuestSystem.Quests.QUEST_STORM))
            {
                Global.window_campaign.activateStoryEvent("QuestEvent_Storm_Intro");
                Global.window_campaign.activateQuest(QuestSystem.Quests.QUEST_STORM);
                bSetCurrent = false;
            }
            break;

        case Player.CampaignLevels.M_CLOAK_CAVE:
            if (bJustWon)
            {
                // This case reads skill index 40 while the alchemy case below reads 39, so the
                // indices do not follow case order. Each index must match the ability granted
                // alongside it.
                ButtonSkill cloakButton = Global.window_skills.getSkills()[40];
                Global.window_skills.addSkillEvent(cloakButton.getCameraLocation(), cloakButton.getSize(), cloakButton.getButtonTexture(ButtonSkill.SkillState.PURCHASED));
                Global.window_skills.addAbility(Player.SkillTypes.P_CLOAK);
                Global.window_campaign.activateStoryEvent("QuestEvent_Storm");
            }
            break;

        case Player.CampaignLevels.MAGIC7:
            if (!Global.window_campaign.isQuestActive(QuestSystem.Quests.QUEST_ALCHEMY))
            {
                Global.window_campaign.activateStoryEvent("QuestEvent_Alchemy_Intro");
                Global.window_campaign.activateQuest(QuestSystem.Quests.QUEST_ALCHEMY);
                bSetCurrent = false;
            }
            break;

        case Player.CampaignLevels.M_ALCHEMY_CAVE:
            if (bJustWon)
            {
                ButtonSkill alchemyButton = Global.window_skills.getSkills()[39];
                Global.window_skills.addSkillEvent(alchemyButton.getCameraLocation(), alchemyButton.getSize(), alchemyButton.getButtonTexture(ButtonSkill.SkillState.PURCHASED));
                Global.window_skills.addAbility(Player.SkillTypes.P_ALCHEMY);
                Global.window_campaign.activateStoryEvent("QuestEvent_Alchemy");
            }
            break;

        case Player.CampaignLevels.MAGIC9:
            if (!Global.window_campaign.isQuestActive(QuestSystem.Quests.QUEST_MAGIC_CHALLENGE))
            {
                Global.window_campaign.activateStoryEvent("QuestEvent_Magic_Challenge_Intro");
                Global.window_campaign.activateQuest(QuestSystem.Quests.QUEST_MAGIC_CHALLENGE);
                bSetCurrent = false;
            }
            break;

        case Player.CampaignLevels.M_CLAN_CHALLENGE:
            if (bJustWon)
            {
                Global.window_campaign.activateStoryEvent("QuestEvent_Magic_Challenge");
            }
            break;

        // CASTLE_SIEGE never passes true to unlock, and plays the ending event only when just won.
        case Player.CampaignLevels.CASTLE_SIEGE:
            bSetCurrent = false;
            if (bJustWon)
            {
                Global.window_campaign.activateStoryEvent("Event_Ending");
            }
            break;

        // FINAL_SECRET fires its completion event on every call, won or not, and always keeps
        // bSetCurrent false.
        case Player.CampaignLevels.FINAL_SECRET:
            bSetCurrent = false;
            Global.window_campaign.activateStoryEvent("QuestEvent_Sky_Island_Completed");
            break;
        default:
            break;
        }

        //Sky Fortress Quest activation depend of other levels
        if(Global.player.getExperienceLevel() >= 29 && Global.player.getCampaignLevel(Player.CampaignLevels.CASTLE_SIEGE) >= 2 && !Global.window_campaign.isQuestActive(QuestSystem.Quests.QUEST_SKY_FORTRESS))
        {
            Global.window_campaign.activateStoryEvent("QuestEvent_Sky_Island_Intro");
            Global.window_campaign.activateQuest(QuestSystem.Quests.QUEST_SKY_FORTRESS);
            bSetCurrent = false;
        }

        // Every outgoing level is unlocked with the same final bSetCurrent, so any quest or event
        // case above affects all of them.
        for(int i =0; i < outLevels.Count; i++)
        {
            outLevels[i].unlock(bSetCurrent);
        }
        // The camera refresh comes after the unlocks, so it sees the updated set of unlocked
        // levels.
        Global.window_campaign.refreshCamera();
    }
	
}
