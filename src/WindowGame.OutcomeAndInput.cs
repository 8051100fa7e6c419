/*
 * Ends a battle, scores it, handles special battle events and banner losses, and routes each
 * frame's touch input in a fixed priority order. processDefeat and processVictory share the
 * bEndLevel guard, so only the first outcome of a battle updates records, medals and orbs.
 * setBanner is where lost banners lead to either outcome. processInput passes control to the menu,
 * help, strategy, card, building and battlefield handlers. Global.input_processed is the shared
 * flag that stops one tap being handled twice in a frame. Card slots are filled by scanning the
 * unlocked part of the cards array for the first EMPTY entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class WindowGame
{
    /// <summary>
    /// Records a loss, opens the results window, and converts the cards played this battle into
    /// orbs at a lower rate than a win.
    /// </summary>
    private void processDefeat()
    {
        // Music plays before the guard, so a repeated call still plays the defeat music but
        // changes nothing else.
        playDefeatMusic();

        // bEndLevel is set further down, so loss counters, analytics and orb awards happen at most
        // once per battle.
        if (bEndLevel)
            return;

        Global.player.modifyCampaignLevelLosses(Global.currentChapter.getLevel(), 1);
        Global.consecutiveLosses++;

        //track the event
        Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_BATTLE, "WindowGame", "processDefeat", 0);
        // The last argument is the stored loss count for this level, so the total tracked already
        // includes the loss just added.
        Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GLOBAL, "LevelLosses", Global.currentChapter.getLevel().ToString(), Global.player.getCampaignLevelLosses(Global.currentChapter.getLevel()));

        movieController.clear();

        // The results window gets restart and campaign buttons only on the first tutorial level;
        // the game menu handler compares its choices with the same texts.
        endLevelWindow = WindowUtilities.createResultsWindow(Global.miscText["try_again"]);

        //if first campaign level, allow player to restart immediately
        if (Global.currentChapter.getLevel() == Player.CampaignLevels.TUTORIAL1)
        {
            // Clearing this flag also makes processVictory offer the same restart buttons if the
            // player later wins this level.
            bFirstTimeSkillTree = false;
            endLevelWindow.addButton(Global.miscText["restart"].ToUpper(), new Vector2(0.50f, 0.10f));
            endLevelWindow.addButton(Global.miscText["campaign"].ToUpper(), new Vector2(0.83f, 0.10f));
        }

        // The speed button may have left the game at 2x; the results screen always runs at normal
        // speed.
        Time.timeScale = 1.0f;
        bEndLevel = true;

        // The cast applies before the division, so both steps are integer math: 125.7 seconds
        // gives 125, which is 2 minutes and 5 seconds.
        minutes = (int)elapsedTime / 60;
        seconds = (int)elapsedTime % 60;

        Analytics.S_Instance().TrackTimeInterval(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_BATTLE, elapsedTime, "defeatTime", levelName.ToString());

        // The first-try medal is granted here as well as on a win, and it is shown as medal slot
        // 0.
        if (Global.currentChapter.getFirstTry() == false)
        {
            bFirstTry = true;
            Global.currentChapter.awardFirstTry();
            receivedMedals[0] = true;
        }

        // Defeat divides by 4 and a win by 3. For 12 cards of each kind, defeat gives might
        // (int)(3*0.75)=2, magic 3 and tactics (int)(3*1.5)=4.
        newMightOrbs = ((int)(mightCardsUsed / 4.0f * 0.75f));
        newMagicOrbs = ((int)(magicCardsUsed / 4.0f));
        newTacticsOrbs = ((int)(tacticsCardsUsed / 4.0f * 1.5f));
        // The on-screen counters start at zero, presumably counting up to the new totals once
        // bInitOrbs is set.
        currentNewMightOrbs = currentNewMagicOrbs = currentNewTacticsOrbs = 0;

        Global.player.addMightOrbs(newMightOrbs);
        Global.player.addMagicOrbs(newMagicOrbs);
        // Tactics orbs are credited to the player's knowledge orb pool.
        Global.player.addKnowledgeOrbs(newTacticsOrbs);
        bInitOrbs = true;

        // No XP is granted for a defeat.
        newXP = 0f;
        bStatsProcessed = true;

        SocialProfile.S_Instance().UpdateHighScorePoints();
    }


    /// <summary>
    /// Records a win, awards medals and bonus orbs by game mode and level, and credits orbs for the
    /// cards played. It shares the bEndLevel guard with processDefeat.
    /// </summary>
    private void processVictory()
    {
        playVictoryMusic();

        if (bEndLevel)
            return;

        // Quest checks read this battle's resources, heroes and buildings before any of them
        // change.
        processQuestConditions();

        Global.player.modifyCampaignLevelWins(Global.currentChapter.getLevel(), 1);

        // A win clears the losing streak that triggers the retry hint in processGameMenuInput.
        Global.consecutiveLosses = 0;

        Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_BATTLE, "WindowGame", "processVictory", 0);
        Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GLOBAL, "LevelWins", Global.currentChapter.getLevel().ToString(), Global.player.getCampaignLevelLosses(Global.currentChapter.getLevel()));

        // Winning this tutorial resets the global try counter it keeps.
        if (Global.currentChapter.getLevel() == Player.CampaignLevels.SKIRMISH_TUTORIAL)
            Global.archerLevelTries = 0;

        // Forcing opponentLives to zero keeps the win state consistent even when the win comes
        // from the debug shortcut rather than from banners.
        opponentLives = 0;
        movieController.clear();

        endLevelWindow = WindowUtilities.createResultsWindow(Global.miscText["win"]);

        //if first campaign level, allow player to restart immediately
        if (Global.currentChapter.getLevel() == Player.CampaignLevels.TUTORIAL1 && !bFirstTimeSkillTree)
        {
            endLevelWindow.addButton(Global.miscText["restart"], new Vector2(0.50f, 0.10f));
            endLevelWindow.addButton(Global.miscText["campaign"], new Vector2(0.83f, 0.10f));
        }

        Time.timeScale = 1.0f;
        bEndLevel = true;

        // Integer minutes and seconds for the results screen, worked out the same way as in
        // processDefeat.
        minutes = (int)elapsedTime / 60;
        seconds = (int)elapsedTime % 60;

        Analytics.S_Instance().TrackTimeInterval(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_BATTLE, elapsedTime, "victoryTime", levelName.ToString());

        // With no losses the ratio is undefined, so -1 is stored as a marker; the Strategist check
        // treats -1 as a perfect ratio.
        if (losses == 0)
        {
            killRatio = -1.0f;
        }
        else
        {
            // For example, 6 kills and 3 losses give 2.0, which meets the Strategist threshold.
            killRatio = (float)kills / (float)losses;
        }

        // Bonus orbs start at zero here; later steps add to them.
        newMightOrbs = 0;
        newMagicOrbs = 0;
        newTacticsOrbs = 0;

        // VERSUS wins can earn all four medals: first try (slot 0), survivor (1), defender (2) and
        // strategist (3). Other modes earn only the first two.
        if (gameType == GameMode.VERSUS)
        {
            //if this is the first win, award the First Try medal
            if (Global.currentChapter.getFirstTry() == false)
            {
                bFirstTry = true;
                Global.currentChapter.awardFirstTry();
                receivedMedals[0] = true;
            }

            if (Global.currentChapter.getSurvivor() == false)
            {
                bSurvivor = true;
                Global.currentChapter.awardSurvivor();
                receivedMedals[1] = true;

                // The quick-win achievement is only checked when the Survivor medal is first
                // granted, and only if the battle took under 90 seconds.
                if (elapsedTime < 90)
                    SocialProfile.S_Instance().EarnedAchievementProgress(SocialProfile.AchievementID_e.A_LST_ACHIEVEMENT_15, 100);
            }

            // check for misc achievements
            Global.currentChapter.awardMiscAchievements();


            //if player has not lost any of their banner slots, award Defender
            if (playerLives == WindowGame.MAX_BATTLEFIELD_LIVES && Global.currentChapter.getDefender() == false)
            {
                // Defender needs every banner slot still standing at the moment of victory.
                bDefender = true;
                Global.currentChapter.awardDefender();
                receivedMedals[2] = true;
            }

            //if player has won with a kill ratio of 2:1 (or better) without losing a banner, award Strategist
            if (playerLives == WindowGame.MAX_BATTLEFIELD_LIVES && (killRatio == -1.0f || killRatio >= 2.0f))
            {
                // A run with 4 kills and 0 losses (-1 marker) qualifies, and so does 6 kills and 3
                // losses (2.0). 5 kills and 3 losses (about 1.67) does not.
                if (Global.currentChapter.getStrategist() == false)
                {
                    bStrategist = true;
                    Global.currentChapter.awardStrategist();
                    receivedMedals[3] = true;
                }
            }

            //check for ancient
            resolveAncientFragments();
        }
        else
        {
            //if this win is the first one, award the First Try medal
            if (Global.currentChapter.getFirstTry() == false)
            {
                // Outside VERSUS, first-try and survivor are awarded by the same rules, without
                // the achievement or the other two medals.
                bFirstTry = true;
                Global.currentChapter.awardFirstTry();
                receivedMedals[0] = true;
            }

            //award Survivor; battle levels also grant bonus orbs
            if (Global.currentChapter.getSurvivor() == false)
            {
                bSurvivor = true;
                Global.currentChapter.awardSurvivor();
                receivedMedals[1] = true;

                // Only BATTLE levels, and only on their first Survivor award, add a fixed bonus of
                // 5 orbs. The level list decides which kind of orb gets the bonus.
                if (gameType == GameMode.BATTLE)
                {
                    if (levelName == Player.CampaignLevels.SKIRMISH_CAVALRY ||
                        levelName == Player.CampaignLevels.SKIRMISH_RPS ||
                        levelName == Player.CampaignLevels.SKIRMISH_TOWER ||
                        levelName == Player.CampaignLevels.SKIRMISH_ARTILLERY ||
                        levelName == Player.CampaignLevels.W_CLAN_CHALLENGE)
                    {
                        newMightOrbs += 5;
                    }

                    if (levelName == Player.CampaignLevels.SKIRMISH_LIGHTNING2 ||
                        levelName == Player.CampaignLevels.SKIRMISH_PORTALS1 ||
                        levelName == Player.CampaignLevels.SKIRMISH_PORTALS2 ||
                        levelName == Player.CampaignLevels.SKIRMISH_PORTALS3 ||
                        levelName == Player.CampaignLevels.SKIRMISH_BLACK_HOLE ||
                        levelName == Player.CampaignLevels.SKIRMISH_MIRROR ||
                        levelName == Player.CampaignLevels.SKIRMISH_SOMETHING  ||
                        levelName == Player.CampaignLevels.M_CLAN_CHALLENGE)
                    {
                        newMagicOrbs += 5;
                    }

                    if (levelName == Player.CampaignLevels.SKIRMISH_LIGHTNING1 ||
                        levelName == Player.CampaignLevels.SKIRMISH_NEW ||
                        levelName == Player.CampaignLevels.SKIRMISH_NK3 ||
                        levelName == Player.CampaignLevels.SKIRMISH_NK4 ||
                        levelName == Player.CampaignLevels.SKIRMISH_NK5 ||
                        levelName == Player.CampaignLevels.SKIRMISH_NK6 ||
                        levelName == Player.CampaignLevels.K_CLAN_CHALLENGE)
                    {
                        newTacticsOrbs += 5;
                    }
                }
            }
        }

        // Victory also grants no XP.
        newXP = 0;

        // A win divides by 3. For 12 cards of each kind this gives might (int)(4*0.75)=3, magic 4
        // and tactics 6, added on top of any bonus above.
        newMightOrbs += ((int)(mightCardsUsed / 3.0f * 0.75f));
        newMagicOrbs += ((int)(magicCardsUsed / 3.0f));
        newTacticsOrbs += ((int)(tacticsCardsUsed / 3.0f * 1.5f));
        currentNewMightOrbs = currentNewMagicOrbs = currentNewTacticsOrbs = 0;

        Global.player.addMightOrbs(newMightOrbs);
        Global.player.addMagicOrbs(newMagicOrbs);
        Global.player.addKnowledgeOrbs(newTacticsOrbs);

        bInitOrbs = true;
        bStatsProcessed = true;

        SocialProfile.S_Instance().UpdateHighScorePoints();

    }

    /// <summary>
    /// Sets global quest flags when a quest has status 1 and this battle met its condition.
    /// </summary>
    private void processQuestConditions()
    {
        //check quest conditions
        if (Global.player.getQuestStatus(QuestSystem.Quests.QUEST_MYSTICAL_ABACUS) == 1 && gold >= 700 && mana >= 700 && research >= 700)
            Global.reqAbacus = true;

        // Abacus (above) needs at least 700 each of gold, mana and research. Scepter needs at
        // least three player heroes.
        if (Global.player.getQuestStatus(QuestSystem.Quests.QUEST_SCEPTER) == 1 && playerHeroCount >= 3)
            Global.reqScepter = true;

        if (Global.player.getQuestStatus(QuestSystem.Quests.QUEST_ALCHEMY) == 1)
        {
            bool barrackFound = false, libFound = false, schoolFound = false;

            // Alchemy looks through the player's five building slots (row 0) for at least one each
            // of the three level-one building types.
            for (int i = 0; i < 5; i++)
            {
                if (buildings[0, i] != null)
                {
                    switch (buildings[0, i].getType())
                    {
                        case Buildings.BARRACKS1:
                            barrackFound = true;
                            break;
                        case Buildings.LIBRARY1:
                            libFound = true;
                            break;
                        case Buildings.SCHOOL1:
                            schoolFound = true;
                            break;

                    }
                }
            }

            if (barrackFound && libFound && schoolFound)
                Global.reqAlchemy = true;
        }

        // Storm needs magic cards to have been the only cards played, and the battle must not be
        // in BATTLE mode.
        if (Global.player.getQuestStatus(QuestSystem.Quests.QUEST_STORM) == 1 && magicCardsUsed > 0 && mightCardsUsed == 0 && tacticsCardsUsed == 0 && gameType != WindowGame.GameMode.BATTLE)
            Global.reqCloak = true;
    }

    /// <summary>
    /// Applies a scripted battle event to the player's side: a field of towers and traps, a timed
    /// lightning storm, or a wave of upgraded cavalry.
    /// </summary>
    public void activateGameEvent(BattleEvent type)
    {
        switch (type)
        {
            case WindowGame.BattleEvent.ENGINEER_EVENT:
                // The two passes over five rows place at most 10 pieces, the same as the 4 tower
                // plus 6 trap budget.
                int numTower = 4, numTraps = 6;

                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        int lane_index = 0;
                        bool clean_lane_found = false;
                        //randomly place a tower
                        for (int k = 0; k < 10 && !clean_lane_found; k++)
                        {
                            // Random.Range with int bounds excludes the upper one, so the random
                            // picks only choose lanes 0 to 2. A cell counts as free when its
                            // lane_collision entry is 0.
                            lane_index = UnityEngine.Random.Range(0, 3);
                            if (lane_collision[j][lane_index] == 0)
                            {
                                clean_lane_found = true;
                            }
                        }
                        //if couldn't find a random clean tower area, make sure it's somewhere
                        if (!clean_lane_found)
                        {
                            // After ten unlucky picks, a scan of lanes 0 to 3 takes the first free
                            // cell. If none is free, this row is skipped in this pass.
                            for (int k = 0; k < 4; k++)
                            {
                                if (lane_collision[j][k] == 0)
                                {
                                    lane_index = k;
                                    clean_lane_found = true;
                                    break;
                                }
                            }
                        }
                        //place what has to be placed in the area
                        if (clean_lane_found)
                        {
                            //place tower or trap here
                            int tower_or_trap = UnityEngine.Random.Range(0, 2);
                            // A coin flip picks trap or tower. When the chosen kind's budget is
                            // used up, the other kind is placed instead, without taking from that
                            // kind's budget.
                            if (tower_or_trap == 0)
                            {
                                //a trap
                                if (numTraps > 0)
                                {
                                    addPlayerUnit(new UnitTrap(Players.PLAYER, j, lane_index, null));
                                    // Marking the cell occupied keeps the second pass from placing
                                    // on it.
                                    lane_collision[j][lane_index] = 1;
                                    --numTraps;
                                }
                                else
                                {
                                    //give a tower instead
                                    addPlayerUnit(new UnitTower(Players.PLAYER, j, lane_index, null));
                                    lane_collision[j][lane_index] = 1;
                                    // Towers are also stored in collision_references, taken as the
                                    // newest entry in player_units right after addPlayerUnit.
                                    // Traps only mark the cell.
                                    collision_references[j, lane_index] = player_units[player_units.Count - 1];
                                }
                            }
                            else
                            {
                                if (numTower > 0)
                                {
                                    addPlayerUnit(new UnitTower(Players.PLAYER, j, lane_index, null));
                                    lane_collision[j][lane_index] = 1;
                                    collision_references[j, lane_index] = player_units[player_units.Count - 1];
                                    --numTower;
                                }
                                else
                                {
                                    //give a trap instead
                                    addPlayerUnit(new UnitTrap(Players.PLAYER, j, lane_index, null));
                                    lane_collision[j][lane_index] = 1;
                                }
                            }

                        }
                    }
                }
                break;
            case WindowGame.BattleEvent.LIGHTNING_STORM_EVENT:
                // Storm timing: 15 s before it starts, then 20 s of strikes spaced by an interval
                // drawn once, between 0.5 and 2.0 s (Random.value lies in 0..1).
                lightningStormDelay = 15f;
                lightningStormInterval = 0.5f + UnityEngine.Random.value * 1.5f;
                lightningStormTime = 20f;
                break;
            case WindowGame.BattleEvent.CAVALRY_CHARGE_EVENT:
                //create 3 cavalry cards
                Card newCard1 = new CavalryCard(0, Global.player.getFaction());
                Card newCard2 = new CavalryCard(0, Global.player.getFaction());
                Card newCard3 = new CavalryCard(0, Global.player.getFaction());
                /* 1,2
                 * 1,3
                 * 1,2,3,4
                 * 1
                 * 1,2
                 */
                //create 5 units
                newCard1.upgrade[0] = true; newCard1.upgrade[1] = true;
                newCard2.upgrade[0] = true; newCard2.upgrade[2] = true;
                newCard3.upgrade[0] = true; newCard3.upgrade[1] = true; newCard3.upgrade[2] = true; newCard3.upgrade[3] = true;
                // The five rows, top to bottom, get upgrades {0,2}, {0,1}, {0,1,2,3}, {0,1},
                // {0,2}. This matches the pattern in the block comment above and puts the
                // strongest rider in the middle.
                addPlayerUnit(new UnitCavalry(Players.PLAYER, 0, newCard2));
                addPlayerUnit(new UnitCavalry(Players.PLAYER, 1, newCard1));
                addPlayerUnit(new UnitCavalry(Players.PLAYER, 2, newCard3));
                addPlayerUnit(new UnitCavalry(Players.PLAYER, 3, newCard1));
                addPlayerUnit(new UnitCavalry(Players.PLAYER, 4, newCard2));

                break;
        }
    }

    private void resolveAncientFragments()
    {
    }
    #region process effects

    /// <summary>
    /// Rolls whether the player's scepter scroll triggers. It never triggers for the enemy or in
    /// BATTLE mode.
    /// </summary>
    private bool processScepter(Players player)
    {
        if (gameType == GameMode.BATTLE || player == Players.ENEMY)
            return false;

        if (Global.player.getAbility(Player.Abilities_e.SCEPTER_SCROLL) == 1)
        {
            // The chance rises by 0.15 for each banner lost. With two lost it is 0.15 + 2*0.15 =
            // 0.45, and Random.value <= 0.45 succeeds.
            float chance = 0.15f + (MAX_BATTLEFIELD_LIVES - playerLives) * 0.15f;

            if (UnityEngine.Random.value <= chance)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Turns a building slot into a banner when its defender is broken. It costs a life only if the
    /// slot was not already a banner, then checks whether the battle is over.
    /// </summary>
    public void setBanner(WindowGame.Players player, int slot)
    {

        if (player == Players.PLAYER)
        {
            if (buildingSlots[0, slot] != (int)Buildings.BANNER)
            {
                // The slot type code and the building object are both replaced, so other code that
                // reads either one sees the banner.
                buildingSlots[0, slot] = (int)Buildings.BANNER;
                buildings[0, slot] = new BBanner(Players.PLAYER, slot);
                playerLives--;
            }
        }
        else
        {
            // Only these modes track enemy lives. In other modes a broken enemy slot drops
            // survival-banner loot instead of costing a life.
            if(gameType == GameMode.VERSUS || gameType == GameMode.SIEGE || gameType == GameMode.TUTORIAL)
            {
                if(buildingSlots[1, slot] != (int)Buildings.BANNER)
                {
                    buildingSlots[1, slot] = (int)Buildings.BANNER;
                    buildings[1, slot] = new BBanner(Players.ENEMY, slot);
                    // The AI is told about its new banner building.
                    SetAIBuilding(buildings[1, slot]);
                    opponentLives--;
                }
            }
            else
            {
                // The loot appears at a fixed scaled x of 700, halfway down the slot's row: card
                // strip height, plus half a cell, plus the slot times the cell height.
                Vector2 loc = new Vector2(700 * Global.INTERFACE_SCALE_RATIO, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT);
                Global.window_game.getCollectableSystem().generateLoot(Players.ENEMY, loc, CollectableSystem.EAttackType.SURVIVAL_BANNER);
            }
        }

        // Defeat is checked before victory. Since processDefeat sets bEndLevel, a processVictory
        // reached in the same call stops at its own guard.
        if(!bEndLevel)
        {
            // end campaign level if all banners have been destroyed
            if(playerLives == 0)
                processDefeat();

            //if this is the beginner battle, end the game if player loses a lives
            if (gameType == GameMode.BATTLE && player == Players.PLAYER)
                processDefeat();

            // opponentLives only drops in the modes above, so in other modes a win comes from
            // elsewhere.
            if(opponentLives == 0)
                processVictory();
        }
    }

    #endregion


    /// <summary>
    /// Handles the pause menu. The chosen button is matched by its localized text, so these
    /// comparisons must use the same miscText keys as the buttons.
    /// </summary>
    private void processGameMenuInput()
    {
        string sel = menuWindow.processInput();

        if (sel == Global.miscText["restart"])
        {
            bGameMenu = false;
            Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_BATTLE, "LevelRestart", Global.currentChapter.getLevel().ToString(), 1);

            // Restarting after more than 70 seconds counts toward the losing streak, as a loss
            // does; a quick restart does not.
            if (elapsedTime > 70f)
                Global.consecutiveLosses++;

            Player.CampaignLevels cLevel = Global.currentChapter.getLevel();
            // The chapter is set again on both the campaign window and the player before the
            // profile is saved and the tutorial is reset for the same level.
            Global.window_campaign.setCurrentChapter(cLevel);
            Global.player.setCurrentChapter(cLevel);

            Global.player.updateProfileData();
            Global.currentChapter.initTutorialSystem((int)Global.currentChapter.getLevel());

            // Signalling a change from the battle window to itself reloads the battle.
            GameController.instance.signalWindowChange(GameController.GameWindows.BATTLE_MENU, GameController.GameWindows.BATTLE_MENU);
        }
        else if (sel == Global.miscText["campaign"])
        {
            Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_BATTLE, "QuitToCampaign", Global.currentChapter.getLevel().ToString(), 1);

            // After three or more losses in a row, quitting shows a retry hint once and resets the
            // streak.
            if (Global.consecutiveLosses >= 3)
            {
                Global.consecutiveLosses = 0;
                Global.window_campaign.activateStoryEvent("Event_Hint_Retries");
            }

            bGameMenu = false;
            GameController.instance.signalWindowChange(GameController.GameWindows.BATTLE_MENU, GameController.GameWindows.CAMPAIGN_MENU);
            Global.window_campaign.refreshCamera();
        }
        else if (sel == Global.miscText["resume"])
            bGameMenu = false;

        //automatically win the game if this is a Debug version
        if (Global.DEBUG_VERSION && Global.input_processed == false)
        {
            // Debug builds also win at once on a tap in the lower-right area (x over 750 and y
            // over 400, both scaled).
            if (Global.singleTap || Global.doubleTap)
            {
                if (Global.cursorX > 750 * Global.INTERFACE_SCALE_RATIO &&
                    Global.cursorX < Global.SCREEN_WIDTH &&
                    Global.cursorY > 400 * Global.INTERFACE_SCALE_RATIO &&
                    Global.cursorY < Global.SCREEN_HEIGHT)
                {
                    bGameMenu = false;
                    processVictory();
                }
            }
        }

        // The tap is marked handled in every case, so no other handler in this frame acts on it.
        Global.input_processed = true;
    }

    public void closeHelpSystem()
    {
        helpSystem.deactivate();
    }

    /// <summary>
    /// On a continuing touch, opens the help panel for what is under the cursor: a building, then
    /// the selected card, then a battlefield unit. It returns true when a panel opened.
    /// </summary>
    private bool processHelpInput()
    {
        if (Global.continuousTouch)
        {
            // The flag is cleared at once, so a touch opens help only once until it is raised
            // again.
            Global.continuousTouch = false;

            // The two outer columns hold the player's buildings (left) and the enemy's buildings
            // (right).
            if ((Global.cursorX >= 0 && Global.cursorX < Global.BATTLE_CELL_WIDTH) ||
                (Global.cursorX >= Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH && Global.cursorX < Global.SCREEN_WIDTH))
            {

                if (Global.cursorY >= Global.BATTLE_CARD_HEIGHT &&
                    Global.cursorY < Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT)
                {
                    // Finds the slot row under the cursor, limited to 0 to 4. It also overwrites
                    // selectedBuildingSlot, which the swipe check in processInput reads.
                    selectedBuildingSlot = Utilities.constrain((int)(Global.cursorY - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT, 0, 4);

                    // The screen half tells which side's row of buildings to look at: 0 for the
                    // player, 1 for the enemy.
                    int p = (Global.cursorX < Global.SCREEN_HALF_WIDTH) ? 0 : 1;

                    if (buildings[p, selectedBuildingSlot] != null)
                    {
                        helpSystem.activate(buildings[p, selectedBuildingSlot]);
                        return true;
                    }
                }
            }

            // On the card strip, help shows the currently selected card, not the card under the
            // cursor.
            if ((Global.cursorY < Global.BATTLE_CARD_HEIGHT) && Global.cursorX < Global.SCREEN_WIDTH)
            {
                if (selectedCard != null)
                {
                    helpSystem.activate(selectedCard);
                    return true;
                }
            }

            if (Global.cursorX >= Global.BATTLE_CELL_WIDTH && Global.cursorX < Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH &&
                Global.cursorY >= Global.BATTLE_CARD_HEIGHT && Global.cursorY < Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT)
            {
                List<Unit> traceUnits = traceAllUnits(Global.cursorX, Global.cursorY);

                if (traceUnits != null && traceUnits.Count >= 1)
                {
                    // Opening unit help drops any card and unit selection, so the closing touch is
                    // not taken as an order.
                    deselectCard();

                    Unit u = traceUnits[0];
                    helpSystem.activate(u);

                    selectedUnits = null;
                    selectedUnit = null;

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Per-frame input router. The early returns make the paused movie, credits, pause menu and
    /// help panel each take all input while they are active.
    /// </summary>
    private void processInput()
    {
        if (movieController.Paused() == true)
            return;

        if(bCredits)
            return;

        if (bGameMenu)
        {
            processGameMenuInput();
            return;
        }

        if (helpSystem.active())
        {
            helpSystem.update();
            return;
        }

        tutorialController.processInput();


        //start game
        if (bGameStarted == false)
        {   
            // A double tap during the countdown skips ahead to 0.5 and is consumed. It only works
            // while more than 0.5 remains, so a second double tap cannot move it further.
            if (Global.input_processed == false && startGameCounter > 0.5f)
            {
                if (Global.doubleTap)
                {
                    startGameCounter = 0.5f;
                    Global.input_processed = true;
                }
            }
            // Battle input stays blocked, by the return below, until the countdown reaches zero;
            // then the music starts.
            if (startGameCounter <= 0)
            {
                bGameStarted = true;
                playIntroMusic();
                playMainMusicLoop();
            }

            return;
        }

        // Lifting the finger resets swipeStart to -1, which turns off the strategy swipe check,
        // since that check needs a positive x.
        if (Global.release)
            swipeStart = new Vector2(-1, -1);

        //process game menu input
        if (Global.input_processed == false)
        {
            if (Global.singleTap || Global.doubleTap)
            {
                // Debug-only buttons on the bottom bar: one adds 1000 gold, mana and research; the
                // other toggles extraPower to 100, keeping the previous value to restore it.
                if (Global.DEBUG_VERSION)
                {
                    if (Global.cursorX >= 100 * Global.INTERFACE_SCALE_RATIO &&
                        Global.cursorX < 200 * Global.INTERFACE_SCALE_RATIO &&
                        Global.cursorY > Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT * 2 &&
                        Global.cursorY <= Global.SCREEN_HEIGHT)
                    {
                        gold += 1000;
                        mana += 1000;
                        research += 1000;
                    }

                    if (Global.cursorX >= Global.SCREEN_HALF_WIDTH - 50 * Global.INTERFACE_SCALE_RATIO &&
                        Global.cursorX < Global.SCREEN_HALF_WIDTH + 50 * Global.INTERFACE_SCALE_RATIO &&
                        Global.cursorY > Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT * 2 &&
                        Global.cursorY <= Global.SCREEN_HEIGHT)
                    {
                        if (WindowGame.extraPower == 100)
                            WindowGame.extraPower = WindowGame.origExtraPower;
                        else
                        {
                            WindowGame.origExtraPower = WindowGame.extraPower;
                            WindowGame.extraPower = 100;
                        }
                    }
                }
                // The speed button switches between 1x and 2x. Any other timeScale is left as it
                // is, but the tap is still consumed.
                if (Global.cursorX >= 570 * Global.INTERFACE_SCALE_RATIO &&
                    Global.cursorX < 680 * Global.INTERFACE_SCALE_RATIO &&
                    Global.cursorY > Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT * 2 &&
                    Global.cursorY <= Global.SCREEN_HEIGHT &&
                    bStrategyMode == false &&
                    bEndLevel == false)
                {
                    if (Time.timeScale == 1.0f)
                    {
                        Time.timeScale = 2.0f;
                    }
                    else if (Time.timeScale == 2.0f)
                    {
                        Time.timeScale = 1.0f;
                    }

                    Global.input_processed = true;
                }

                // The menu button opens the pause menu except during strategy mode or after the
                // battle ends; the tap is consumed either way.
                if (Global.cursorX >= 690 * Global.INTERFACE_SCALE_RATIO &&
                    Global.cursorX < Global.SCREEN_WIDTH &&
                    Global.cursorY > Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT * 2 &&
                    Global.cursorY <= Global.SCREEN_HEIGHT)
                {
                    if (bStrategyMode == false && bEndLevel == false) {

                        Analytics.S_Instance().TrackScreenView("BattleMenuWindow");
                        bGameMenu = true;
                    }


                    Global.input_processed = true;
                }
            }
        }

        //process help inputs
        if (!bStrategyMode && !bGameMenu && !bEndLevel)
        {
            if (processHelpInput())
            {
                Global.input_processed = true;
                return;
            }
        }

        if (bStrategyMode)
        {
            if (processStrategyMenuInput())
                Global.input_processed = true;
        }
        else
        {
            if (Global.input_processed == false)
            {
                // After the battle, taps go only to the results window.
                if (bEndLevel)
                    processEndLevelInput();
                else
                {
                    //process cursor over building area
                    if (Global.cursorX >= 0 && Global.cursorX < Global.BATTLE_CELL_WIDTH &&
                        Global.cursorY >= Global.BATTLE_CARD_HEIGHT &&
                        Global.cursorY < Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT)
                    {
                        // A tap on the building column drops any selected card before handling the
                        // building; the lift of the tap that auto-selected a card keeps it.
                        if (selectedCard != null && (Global.singleTap || Global.doubleTap))
                        {
                            selectMode = SelectType.NONE;
                            selectedCard = null;
                            battlefield.clearInput();
                        }

                        // The building handler runs even when a card was just dropped; the tap is
                        // then consumed.
                        processBuildingInput();
                        Global.input_processed = true;
                    }

                    //process cursor over card slots
                    if (Global.cursorY < Global.BATTLE_CARD_HEIGHT && Global.cursorX < Global.SCREEN_WIDTH && selectMode == SelectType.NONE)
                    {
                        processCardInput();
                        Global.input_processed = true;
                    }

                    //process cursor above battlefield
                    if (Global.cursorX >= Global.BATTLE_CELL_WIDTH && Global.cursorX < Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH &&
                        Global.cursorY >= Global.BATTLE_CARD_HEIGHT &&
                        Global.cursorY < Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT)
                    {
                        // The battlefield handler does not set input_processed here.
                        processBattlefieldInput();
                    }
                }
            }
        }

        if (Global.dragging && !bStrategyMode)
        {
            // A strategy swipe must move right more than 100 scaled pixels, stay within 30
            // vertically and finish within 0.5 s. It must start on an active, non-banner player
            // building in selectedBuildingSlot.
            if (swipeStart.x > 0)
            {
                Vector2 diff = new Vector2(Global.cursorX, Global.cursorY) - swipeStart;
                if (buildings[0, selectedBuildingSlot] != null &&
                    buildings[0, selectedBuildingSlot].isActive() &&
                    buildings[0, selectedBuildingSlot].getType() != Buildings.BANNER &&
                    diff.x > 100 * Global.INTERFACE_SCALE_RATIO && Mathf.Abs(diff.y) < 30 * Global.INTERFACE_SCALE_RATIO &&
                    Time.time - swipeTime < 0.5f)
                {
                    bStrategyMode = true;
                    // Card-generating buildings open the cards tab; every other building opens the
                    // resource tab.
                    if (buildings[0, selectedBuildingSlot] is BuildingCardGenerator)
                        strategyMenuSetup(StrategyTab.SUBMENU_CARDS);
                    else
                        strategyMenuSetup(StrategyTab.SUBMENU_RESOURCE_BUILDING);

                    // In the second tutorial, doing this swipe on slide 5 moves the tutorial to
                    // slide 6.
                    if (Global.currentChapter.getLevel() == Player.CampaignLevels.TUTORIAL2 && tutorialController.getCurrentSlideNo() == 5)
                        tutorialController.activateSlide(6);
                }
            }
        }

        if(bStrategyMode == false)
        {
            //process selection mode
            if (bEndLevel == false && selectMode > SelectType.NONE)
            {
                // Target selection for a chosen card keeps running every frame while the battle is
                // on.
                processSelectInput();
            }
            
            //process card usage
            if (bEndLevel == false && selectedUnits != null && selectedUnits.Count > 0)
            {
                // While dragging, the drag end follows the cursor and the unit list is traced
                // again from the drag start. When not dragging, the selected units carry out their
                // ability.
                if (Global.dragging)
                {
                    dragEndPos.x = Global.cursorX;
                    dragEndPos.y = Global.cursorY;

                    updateSelectedUnit();

                    if (selectedUnit != null)
                        selectedUnits = traceUnits(dragStartPos.x, dragStartPos.y);
                }
                else
                    performAbilityAction();

                if (Global.release)
                {
                    // On release the unit selection is cleared, so the next touch starts a new
                    // selection.
                    selectedUnits = null;
                    selectedUnit = null;
                }
            }
        }        
    }

    /// <summary>
    /// Returns the index of the first EMPTY card among the unlocked slots, or -1 when the hand is
    /// full. Locked slots past unlockedCards are never checked.
    /// </summary>
    public int getEmptyCardSlot()
    {
        for (int i = 0; i < unlockedCards; i++)
            if (cards[i].getType() == Cards.EMPTY)
                return i;

        return -1;
    }
    /// <summary>
    /// Adds a card with no collect position (a zero vector) and an initial scale of 0.
    /// </summary>
    public int addCard(Cards type) {
        return addCard(type, new Vector2(), 0.0f);
    }


    /// <summary>
    /// Puts a new card of the given type into the first empty unlocked slot and returns that index,
    /// or -1 when none is free. The slot index, faction, collect position and scale are passed to
    /// the card's constructor.
    /// </summary>
    public int addCard(Cards type, Vector2 collectLocation, float initialScale)
    {
        for (int i = 0; i < unlockedCards; i++)
        {
            if (cards[i].getType() == Cards.EMPTY)
            {
                switch (type)
                {
                    // Might cards
                    case Cards.W_INFANTRY:
                        cards[i] = new InfantryCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.W_ARCHER:
                        cards[i] = new ArcherCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.W_CAVALRY:
                        cards[i] = new CavalryCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.W_TRAP:
                        cards[i] = new TrapCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.W_TRAP2:
                        cards[i] = new TrapCard2(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.W_TOWER:
                        cards[i] = new TowerCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.W_TOWER2:
                        cards[i] = new TowerCard2(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.W_ARTILLERY:
                        cards[i] = new ArtilleryCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.W_ARTILLERY2:
                        cards[i] = new ArtilleryCard2(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;

                    // Knowledge cards
                    case Cards.K_TRAINING_INFANTRY:
                        cards[i] = new InfantrySpecialCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.K_TRAINING_ARCHER:
                        cards[i] = new ArcherSpecialCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.K_TRAINING_CAVALRY:
                        cards[i] = new CavalrySpecialCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.K_CONVERSION:
                        cards[i] = new ConversionCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.K_ATTACK:
                        cards[i] = new AttackCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.K_DEFENSE:
                        cards[i] = new DefenseCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.K_SPEED:
                        cards[i] = new SpeedCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;

                    // Magic cards
                    case Cards.M_ABSORPTION:
                        cards[i] = new AbsorptionCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.M_ABSORPTION2:
                        cards[i] = new AbsorptionCard2(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.M_SPIRIT:
                        cards[i] = new SpiritCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.M_LIGHTNING:
                        cards[i] = new LightningCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.M_LIGHTNING2:
                        cards[i] = new LightningCard2(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.M_HEAL:
                        cards[i] = new HealCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.M_HEAL2:
                        cards[i] = new HealCard2(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.M_PORTAL:
                        cards[i] = new PortalCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.M_BLACK_HOLE:
                        cards[i] = new BlackHoleCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.M_TIME_STOP:
                        cards[i] = new TimeStopCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    case Cards.M_MIRROR:
                        cards[i] = new MirrorCard(i, Global.player.getFaction(), collectLocation, initialScale);
                        break;
                    // A type with no case leaves the slot as it was, yet its index is still
                    // returned.
                    default:
                        break;
                }

                return i;
            }
        }

        return -1;
    }
}
