/*
 * Draws the level results screen, the main menu and the in-battle strategy menu for the game
 * window, using fields this partial class shares with its other parts. renderEndLevelScreen layers
 * the results panels, orb counters that count up over time, medal icons that light up in sequence,
 * and the time, kill and loss totals. When a flag is set it also overlays a descriptions window
 * filled by renderMedalDescriptions or renderOrbDescriptions. Every sprite is drawn inside an
 * OpenGLUtils push/translate/scale/pop group, and each text block sets TextController properties
 * and then resets them. Layout values are design-space units multiplied by
 * Global.INTERFACE_SCALE_RATIO.
 */
using UnityEngine;

/// <summary>
/// Concrete window implementation for the Game Window.
/// </summary>
public partial class WindowGame
{
    /// <summary>
    /// Renders the end level screen.
    /// </summary>
    private void renderEndLevelScreen()
    {
        // Render the two level results windows
        if (endLevelWindow != null)
        {
            // The three result panels are drawn only when endLevelWindow exists. Each is centered
            // horizontally at a 210-unit square scale, stacked at y 360, 250 and 140, which puts
            // them 110 scaled units apart.
            endLevelWindow.render();

            // Each push/pop pair restores the matrix after its object, so one sprite's translate
            // and scale never carry into the next draw. A missing pop would shift everything drawn
            // after it.
            OpenGLUtils.push();
            OpenGLUtils.translate(
                Global.SCREEN_HALF_WIDTH,
                360f * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(210 * Global.INTERFACE_SCALE_RATIO,
                210 * Global.INTERFACE_SCALE_RATIO, 1f);
            // Prefixing with Global.factionPrefix selects a per-faction variant of the panel art.
            // The orb and medal names below are used without the prefix.
            Global.graphics.renderObject(Global.factionPrefix + "results_experience");
            OpenGLUtils.pop();

            OpenGLUtils.push();
            OpenGLUtils.translate(
                Global.SCREEN_HALF_WIDTH,
                250f * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(210 * Global.INTERFACE_SCALE_RATIO,
                210 * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject(Global.factionPrefix + "results_orbs");
            OpenGLUtils.pop();

            OpenGLUtils.push();
            OpenGLUtils.translate(
                Global.SCREEN_HALF_WIDTH,
                140f * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(210 * Global.INTERFACE_SCALE_RATIO,
                210 * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject(Global.factionPrefix + "results_stats");
            OpenGLUtils.pop();
        }

        // Print all the content from this results screen
        printXPBar();

        // The orb icons share one row at y 205, at x 280, 400 and 520, which is 120 units apart.
        // The counters printed later reuse those x values at y 170, so each number sits under its
        // icon.
        OpenGLUtils.push();
        OpenGLUtils.translate(280 * Global.INTERFACE_SCALE_RATIO,
            205 * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
            25 * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("orb_might");
        OpenGLUtils.pop();

        OpenGLUtils.push();
        OpenGLUtils.translate(400f * Global.INTERFACE_SCALE_RATIO,
            205f * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
            25 * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("orb_magic");
        OpenGLUtils.pop();

        OpenGLUtils.push();
        OpenGLUtils.translate(520f * Global.INTERFACE_SCALE_RATIO,
            205f * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
            25 * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("orb_martial");
        OpenGLUtils.pop();

        // Counters are advanced and printed only while no overlay is open (first-time skill tree,
        // medal descriptions or orb descriptions). While one is open the countdown timers do not
        // move.
        if (!bFirstTimeSkillTree && !bMedalDescriptions && !bOrbDescriptions)
        {
            // Update fonts to make them count up as well and then dissapear
            if (newMightOrbsTime > 0f)
            {
                // The shown value is the target minus one for each full 0.3 s left on the timer.
                // Example: newMightOrbs 5 with 0.9 s left gives 5 - 3 = 2; at 0.5 s it gives 4; at
                // 0.1 s it gives 5. If the timer is already 0, this line is skipped and whatever
                // value the field holds is printed.
                currentNewMightOrbs = newMightOrbs - (int)(newMightOrbsTime / 0.3f);
                // Subtracting the frame delta runs the count-up in real time. The clamp at 0 keeps
                // the timer from going negative and keeps the outer test false on later frames,
                // which freezes the final value.
                newMightOrbsTime -= Global.FPStimeDelta;
                if (newMightOrbsTime < 0f) newMightOrbsTime = 0f;
            }

            if (newMagicOrbsTime > 0f)
            {
                // Magic uses the same 0.3 s per step countdown as might.
                currentNewMagicOrbs = newMagicOrbs - (int)(newMagicOrbsTime / 0.3f);
                newMagicOrbsTime -= Global.FPStimeDelta;
                if (newMagicOrbsTime < 0f) newMagicOrbsTime = 0f;
            }

            if (newTacticsOrbsTime > 0f)
            {
                // The tactics count uses the same scheme and is printed in the third column, under
                // the orb_martial icon.
                currentNewTacticsOrbs = newTacticsOrbs - (int)(newTacticsOrbsTime / 0.3f);
                newTacticsOrbsTime -= Global.FPStimeDelta;
                if (newTacticsOrbsTime < 0f) newTacticsOrbsTime = 0f;
            }

            // The color and center alignment apply to all three counters. They are reset right
            // after the counters are printed so later text is unaffected.
            TextController.instance.enableCustomColor(0.9f, 0.9f, 0.8f, 1f);
            TextController.instance.centerAlignment();
            TextController.instance.print(280f * Global.INTERFACE_SCALE_RATIO,
                170f * Global.INTERFACE_SCALE_RATIO, currentNewMightOrbs.ToString());
            TextController.instance.print(400f * Global.INTERFACE_SCALE_RATIO,
                170f * Global.INTERFACE_SCALE_RATIO, currentNewMagicOrbs.ToString());
            TextController.instance.print(520f * Global.INTERFACE_SCALE_RATIO,
                170f * Global.INTERFACE_SCALE_RATIO, currentNewTacticsOrbs.ToString());
            TextController.instance.resetProperties();
        }
        // A medal is drawn at full brightness only when it was earned, either by this run's flag
        // or by the chapter's stored flag, and currentMedalAnim has reached its index: 1 first
        // try, 2 survivor, 3 defender, 4 strategist. Otherwise the modulate color halves its RGB.
        // As currentMedalAnim rises, earned medals brighten one after another.
        if (bFirstTry || Global.currentChapter.getFirstTry())
        {
            if (currentMedalAnim >= 1)
                OpenGLUtils.blendModeModulate(1f, 1f, 1f, 1f);
            else
                OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);
        }
        else
            OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);

        // The medal icons sit on a row at y 290, starting at x 310 and stepping by 60.
        OpenGLUtils.push();
        OpenGLUtils.translate(310f * Global.INTERFACE_SCALE_RATIO,
            290f * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
            25 * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("medal_first_try");
        OpenGLUtils.pop();

        if (bSurvivor || Global.currentChapter.getSurvivor())
        {
            if (currentMedalAnim >= 2)
                OpenGLUtils.blendModeModulate(1f, 1f, 1f, 1f);
            else
                OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);
        }
        else
            OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);
        OpenGLUtils.push();
        OpenGLUtils.translate(370f * Global.INTERFACE_SCALE_RATIO,
            290f * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
            25 * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("medal_survivor");
        OpenGLUtils.pop();

        // Defender and strategist medals only appear in VERSUS mode. Other modes show just first
        // try and survivor.
        if (gameType == GameMode.VERSUS)
        {
            if (bDefender || Global.currentChapter.getDefender())
            {
                if (currentMedalAnim >= 3)
                    OpenGLUtils.blendModeModulate(1f, 1f, 1f, 1f);
                else
                    OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);
            }
            else
                OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);
            OpenGLUtils.push();
            OpenGLUtils.translate(430f * Global.INTERFACE_SCALE_RATIO,
                290f * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
                25 * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("medal_defender");
            OpenGLUtils.pop();

            if (bStrategist || Global.currentChapter.getStrategist())
            {
                if (currentMedalAnim >= 4)
                    OpenGLUtils.blendModeModulate(1f, 1f, 1f, 1f);
                else
                    OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);
            }
            else
                OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);
            OpenGLUtils.push();
            OpenGLUtils.translate(490f * Global.INTERFACE_SCALE_RATIO,
                290f * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
                25 * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("medal_strategist");
            OpenGLUtils.pop();
        }

        // Disable OpenGL blend mode / bring back to normal
        OpenGLUtils.blendModeReplace();

        // Print current game progress details on header bar
        if (!bFirstTimeSkillTree && !bMedalDescriptions && !bOrbDescriptions)
        {
            // The header totals sit at y 110. The "{0:00}" format pads to two digits, so 3 minutes
            // 7 seconds prints as "03:07", while values of 100 or more print every digit.
            TextController.instance.enableCustomColor(0.9f, 0.9f, 0.8f, 1f);
            TextController.instance.centerAlignment();
            TextController.instance.print(270f * Global.INTERFACE_SCALE_RATIO,
                110f * Global.INTERFACE_SCALE_RATIO,
                Global.miscText["time"] + ": " + string.Format("{0:00}", minutes) + ":" + string.Format("{0:00}", seconds));
            TextController.instance.print(400f * Global.INTERFACE_SCALE_RATIO,
                110f * Global.INTERFACE_SCALE_RATIO, Global.miscText["kills"] + ": " + kills.ToString());
            TextController.instance.print(530f * Global.INTERFACE_SCALE_RATIO,
                110f * Global.INTERFACE_SCALE_RATIO, Global.miscText["losses"] + ": " + losses.ToString());
            TextController.instance.resetProperties();
        }

        // Render medal descriptions if needed
        if (bMedalDescriptions)
        {
            // The descriptions window is rendered before its contents so that the icons and text
            // are drawn after it.
            descriptionsWindow.render();
            renderMedalDescriptions();
        }
        if (bOrbDescriptions)
        {
            descriptionsWindow.render();
            renderOrbDescriptions();
        }
    }

    /// <summary>
    /// Prints the detailed descriptions for the medals alongside each corresponding medal.
    /// </summary>
    private void renderMedalDescriptions()
    {
        // One set of text properties, centered, white and at 0.75 scale, covers every description
        // line. It is reset at the end of the method.
        TextController.instance.centerAlignment();
        TextController.instance.enableCustomColor(1f, 1f, 1f, 1f);
        TextController.instance.enableCustomScale(0.75f);

        // All entries are laid out relative to the descriptions window's position, so moving that
        // window moves its contents with it. Text x is offset by 20% of the window width.
        Vector2 position = descriptionsWindow.getPosition();

        // If this is a versus mode, render all 4 different medal descriptions
        if (gameType == GameMode.VERSUS)
        {
            // first try medal
            OpenGLUtils.push();
            // In VERSUS mode the four icons are at x - 130, stacked 50 units apart from y + 70
            // down to y - 80.
            OpenGLUtils.translate(position.x - 130f * Global.INTERFACE_SCALE_RATIO,
                position.y + 70 * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
                25 * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("medal_first_try");
            OpenGLUtils.pop();

            // The medal title sits 10 units above its icon's center, and each explanation line
            // drops 15 units further. The XP figure is fixed text appended to the localized name,
            // so it does not follow any award computed elsewhere.
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y + 80f * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try"] + " - 100 XP");
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y + 65 * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try_explanation_line1"]);
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y + 50 * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try_explanation_line2"]);

            // survivor medal
            OpenGLUtils.push();
            OpenGLUtils.translate(position.x - 130f * Global.INTERFACE_SCALE_RATIO,
                position.y + 20 * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
                25 * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("medal_survivor");
            OpenGLUtils.pop();

            // The survivor explanation has a single line, 20 units below its title.
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y + 30f * Global.INTERFACE_SCALE_RATIO, Global.miscText["survivor"] + " - 200 XP");
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y + 10 * Global.INTERFACE_SCALE_RATIO, Global.miscText["survivor_explanation"]);

            // defender medal
            OpenGLUtils.push();
            OpenGLUtils.translate(position.x - 130f * Global.INTERFACE_SCALE_RATIO,
                position.y - 30 * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
                25 * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("medal_defender");
            OpenGLUtils.pop();

            // The defender title sits 10 units above its icon at y - 30, with explanation lines at
            // y - 35 and y - 50.
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y - 20 * Global.INTERFACE_SCALE_RATIO, Global.miscText["defender"] + " - 100 XP");
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y - 35 * Global.INTERFACE_SCALE_RATIO, Global.miscText["defender_explanation_line1"]);
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y - 50 * Global.INTERFACE_SCALE_RATIO, Global.miscText["defender_explanation_line2"]);

            // strategist medal
            OpenGLUtils.push();
            OpenGLUtils.translate(position.x - 130f * Global.INTERFACE_SCALE_RATIO,
                position.y - 80 * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
                25 * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("medal_strategist");
            OpenGLUtils.pop();

            // The strategist entry follows the same title-then-two-lines spacing as defender, 50
            // units lower.
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y - 70 * Global.INTERFACE_SCALE_RATIO, Global.miscText["strategist"] + " - 100 XP");
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y - 85 * Global.INTERFACE_SCALE_RATIO, Global.miscText["strategist_explanation_line1"]);
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y - 100 * Global.INTERFACE_SCALE_RATIO, Global.miscText["strategist_explanation_line2"]);
        }
        // Otherwise just render first try and survivor
        else
        {
            // first try medal
            OpenGLUtils.push();
            // With only two medals, the icons move to x - 100 and are spaced 100 units apart (y +
            // 45 and y - 55) to fill the window.
            OpenGLUtils.translate(position.x - 100f * Global.INTERFACE_SCALE_RATIO,
                position.y + 45 * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
                25 * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("medal_first_try");
            OpenGLUtils.pop();

            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y + 55f * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try"] + " - 100 XP");
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y + 35 * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try_explanation_line1"]);
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y + 20 * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try_explanation_line2"]);

            // survivor medal
            OpenGLUtils.push();
            OpenGLUtils.translate(position.x - 100f * Global.INTERFACE_SCALE_RATIO,
                position.y - 55 * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
                25 * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("medal_survivor");
            OpenGLUtils.pop();

            // The survivor XP text is 400 in BATTLE mode. In other modes it is 900 for TUTORIAL1
            // and 400 for any other level. Only the printed label depends on this choice.
            if (gameType == GameMode.BATTLE)
                TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                    position.y - 45 * Global.INTERFACE_SCALE_RATIO, Global.miscText["survivor"] + " - 400 XP");
            else
            {
                if (levelName == Player.CampaignLevels.TUTORIAL1)
                    TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                        position.y - 45 * Global.INTERFACE_SCALE_RATIO, Global.miscText["survivor"] + " - 900 XP");
                else
                    TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                        position.y - 45 * Global.INTERFACE_SCALE_RATIO, Global.miscText["survivor"] + " - 400 XP");
            }
            // The survivor explanation prints 20 units below the title in both branches of the XP
            // choice above.
            TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
                position.y - 65 * Global.INTERFACE_SCALE_RATIO, Global.miscText["survivor_explanation"]);
        }

        // Disable custom color/alignment
        TextController.instance.resetProperties();
    }

    /// <summary>
    /// Prints the detailed descriptoins for the orbs alongside each corresponding orb.
    /// </summary>
    private void renderOrbDescriptions()
    {
        // Text is set the same way as in renderMedalDescriptions, centered, white and at 0.75
        // scale, and reset at the end.
        TextController.instance.centerAlignment();
        TextController.instance.enableCustomColor(1f, 1f, 1f, 1f);
        TextController.instance.enableCustomScale(0.75f);

        Vector2 position = descriptionsWindow.getPosition();

        // skill points
        OpenGLUtils.push();
        // The four rows (skill point, might, magic, martial) have icons at x - 130 and y + 70, +
        // 20, - 30 and - 80, which is 50 units apart.
        OpenGLUtils.translate(position.x - 130f * Global.INTERFACE_SCALE_RATIO,
            position.y + 70 * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
            25 * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("skill_point");
        OpenGLUtils.pop();

        // For skill points the title sits 10 above the icon and the description 10 below. The orb
        // rows below use the same offsets.
        TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
            position.y + 80f * Global.INTERFACE_SCALE_RATIO, Global.miscText["skill_points"]);
        TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
            position.y + 60f * Global.INTERFACE_SCALE_RATIO, Global.miscText["sp_description"]);


        // might orbs
        OpenGLUtils.push();
        OpenGLUtils.translate(position.x - 130f * Global.INTERFACE_SCALE_RATIO,
                position.y + 20f * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
            25 * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("orb_might");
        OpenGLUtils.pop();

        TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
            position.y + 30f * Global.INTERFACE_SCALE_RATIO, Global.miscText["might_orbs"]);
        TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
            position.y + 10f * Global.INTERFACE_SCALE_RATIO, Global.miscText["might_orbs_description"]);

        // magic orbs
        OpenGLUtils.push();
        OpenGLUtils.translate(position.x - 130f * Global.INTERFACE_SCALE_RATIO,
                position.y - 30f * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
            25 * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("orb_magic");
        OpenGLUtils.pop();

        TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
            position.y - 20f * Global.INTERFACE_SCALE_RATIO, Global.miscText["magic_orbs"]);
        TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
            position.y - 40f * Global.INTERFACE_SCALE_RATIO, Global.miscText["magic_orbs_description"]);

        // martial orbs
        OpenGLUtils.push();
        OpenGLUtils.translate(position.x - 130f * Global.INTERFACE_SCALE_RATIO,
                position.y - 80f * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO,
            25 * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("orb_martial");
        OpenGLUtils.pop();

        TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
            position.y - 70f * Global.INTERFACE_SCALE_RATIO, Global.miscText["martial_orbs"]);
        TextController.instance.print(position.x + descriptionsWindow.getWindowSize().x * 0.2f,
            position.y - 90f * Global.INTERFACE_SCALE_RATIO, Global.miscText["martial_orbs_description"]);

        // Disable custom color/alignment
        TextController.instance.resetProperties();
    }

    /// <summary>
    /// Renders the main menu window.
    /// </summary>
    private void renderMenu()
    {
        // Drawing is delegated entirely to menuWindow.render.
        menuWindow.render();
    }

    /// <summary>
    /// Renders the strategy menu during battle.
    /// </summary>
    private void renderStrategyMenu()
    {
        // Handle sliding the tactical portion of this window if needed
        if (bMenuSliding)
        {
            // The push here is matched by the pop after the tab is rendered, so the slide
            // translation only moves the selected tab's content. Each call adds SCREEN_HALF_WIDTH
            // multiplied by Time.fixedDeltaTime, so the speed is per call rather than per real
            // second.
            OpenGLUtils.push();    
            menuSlidePosX += Global.SCREEN_HALF_WIDTH * Time.fixedDeltaTime * 1f;
            // The tactics window's text offset is set separately, using the same value clamped to
            // [-1000 * ratio, 0] that the translate uses. A start below -1000 therefore stays
            // visually pinned at -1000 until the position passes it.
            tacticsWindow.offsetText(Utilities.constrain(menuSlidePosX, -1000f * Global.INTERFACE_SCALE_RATIO, 0f));
            OpenGLUtils.translate(Utilities.constrain(menuSlidePosX, -1000f * Global.INTERFACE_SCALE_RATIO, 0f), 0f, 0f);
        }

        // render appropright strategy portion window
        if (selectedStrategyTab == StrategyTab.SUBMENU_BUILD)
            renderBuildMenu();
        else if (selectedStrategyTab == StrategyTab.SUBMENU_CARDS)
            renderCardsMenu();
         else
            renderResourceTacticalMenu();

        // The slide ends once the position is within 10 scaled units of 0. It then snaps to
        // exactly 0, clears the flag and zeroes the text offset, so no small residual shift
        // remains.
        if (bMenuSliding)
        {
            OpenGLUtils.pop();
            if (menuSlidePosX >= -10f * Global.INTERFACE_SCALE_RATIO)
            {
                menuSlidePosX = 0f;
                bMenuSliding = false;
                tacticsWindow.offsetText(0f);
            }
        }

        // Render the selected building slot circle if in a non-sliding state
        if (!bMenuSliding)
        {
            // The selection circle is skipped while sliding, since it is drawn outside the
            // translated group and would not move with the menu. Its y is BATTLE_CARD_HEIGHT +
            // BATTLE_CELL_HALF_HEIGHT + slot × BATTLE_CELL_HEIGHT. For example, slot 2 gives card
            // height + half cell + 2 cells.
            OpenGLUtils.push();
            OpenGLUtils.translate(Global.BATTLE_CELL_HALF_WIDTH,
                Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + selectedBuildingSlot * Global.BATTLE_CELL_HEIGHT, 0f);
            OpenGLUtils.scale(40 * Global.INTERFACE_SCALE_RATIO, 40 * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("tut_circle");
            OpenGLUtils.pop();
        }
    }


}
