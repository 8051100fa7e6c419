/*
 * Runs the battle window's end-of-level results screen and several in-battle unit helpers. On the
 * results screen it handles taps, and it animates the XP bar, which moves earned experience and
 * medal bonuses into the bar in quarter-percent steps and awards levels and skill points. A double
 * tap hands the same stepping to skipXPAnimation to finish it at once. Each end-screen button then
 * credits the bar gain plus any leftover XP to the player before switching windows. For swipe
 * abilities, updateSelectedUnit first picks one unit from selectedUnits using the drag vector,
 * then performAbilityAction consumes it. The archer's ability and the tap traces look up units
 * through the 5×8 battlefield_partitions grid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Echo17.EndGame;

public partial class WindowGame
{
    /// <summary>
    /// Acts only on a single or double tap. Global.input_processed marks a tap as used, so one tap
    /// can't both close an overlay and trigger a region behind it.
    /// </summary>
    void processEndLevelInput()
    {
        if (Global.singleTap || Global.doubleTap)
        {
            if (!Global.input_processed)
            {
                // Any tap while medal or orb descriptions are open only closes them. The tap is
                // consumed and nothing else runs.
                if (bMedalDescriptions || bOrbDescriptions)
                {
                    bMedalDescriptions = false;
                    bOrbDescriptions = false;
                    Global.input_processed = true;
                    return;
                }
            }

            // Only a double tap does anything while the bar is still animating. A single tap then
            // falls through and is ignored, because the button branch below needs xp_bar to be
            // false.
            if (xp_bar && Global.doubleTap)
            {
                skipXPAnimation();
            }
            else if (!xp_bar && bEndLevel && endLevelWindow != null)
            {
                // processInput returns the label of the pressed button, or null. Each label is
                // matched against localized Global.miscText entries, so the buttons are told apart
                // by their displayed text.
                string input = endLevelWindow.processInput();
                if (input != null)
                {
                    // Winning the castle siege goes straight to the credits instead of any
                    // button's action. It returns before the branches below credit experience or
                    // switch windows.
                    if (levelName == Player.CampaignLevels.CASTLE_SIEGE
                        && opponentLives <= 0)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("MUSIC_SkillsTree", AUDIOEVENTACTION.Play));
                        bCredits = true;
                        fadeTimer = 3f;
                        creditsEndFade = 1.5f;
                        creditsYPos = -50f * Global.INTERFACE_SCALE_RATIO;
                        return;
                    }

                    if (input == Global.miscText["skills"])
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("UI_BE_Skills", AUDIOEVENTACTION.Play));
                        // Credits everything earned, not just what the bar has shown. barScale is
                        // the gain shown in bar percent and percentVal (10, set by printXPBar)
                        // turns it into XP, while newXP is what hasn't been animated yet. For
                        // example, barScale 12.5 and newXP 3 credit 125 + 3 = 128 XP.
                        Global.player.addExperience((int)((barScale * percentVal) + newXP));
                        Utilities.Log("EXPERIENCE: " + Global.player.getExperience());
                        // Only a win, when the opponent is out of lives, marks the chapter
                        // complete. The skills and campaign buttons pass true as the first
                        // argument, restart passes false.
                        if (opponentLives <= 0)
                        {
                            Global.currentChapter.levelCompleted(true, bSurvivor);
                        }

                        // On level 0 the first time the skill tree is reached, the game is
                        // unpaused and tutorial 100 starts. Every other case passes -1.
                        if (levelNo == 0 && bFirstTimeSkillTree)
                        {
                            Global.PAUSE_GAME = false;
                            Global.window_skills.triggerTutorial(100);
                        }
                        else
                        {
                            Global.window_skills.triggerTutorial(-1);
                        }

                        //after 3 losses, trigger the retry dialog
                        if (Global.consecutiveLosses >= 3)
                        {
                            // Resetting the counter means the retry hint shows again only after
                            // three more losses.
                            Global.consecutiveLosses = 0;
                            Global.window_campaign.activateStoryEvent("Event_Hint_Retries");
                        }
                        // Profile data is updated after the experience and completion changes, so
                        // the window switch starts from current values.
                        Global.player.updateProfileData();
                        GameController.instance.signalWindowChange(GameController.GameWindows.BATTLE_MENU, GameController.GameWindows.SKILLS_MENU);
                        bEndLevel = false;
                    }

                    if (input == Global.miscText["restart"])
                    {
                        Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_BATTLE, "LevelRestartFromEndScreen", Global.currentChapter.getLevel().ToString(), 1);
                        AudioController.instance.QueueEvent(new AudioEvent("UI_BE_Restart", AUDIOEVENTACTION.Play));
                        Global.player.addExperience((int)((barScale * percentVal) + newXP));
                        Utilities.Log("EXPERIENCE: " + Global.player.getExperience());
                        // The level is read before levelCompleted runs. The same value then points
                        // both the campaign window and the player back at the chapter being
                        // restarted.
                        Player.CampaignLevels level = Global.currentChapter.getLevel();
                        if (opponentLives <= 0)
                        {
                            Global.currentChapter.levelCompleted(false, bSurvivor);
                        }
                        Global.window_campaign.setCurrentChapter(level);
                        Global.player.setCurrentChapter(level);
                        Global.player.updateProfileData();
                        Global.currentChapter.initTutorialSystem((int)Global.currentChapter.getLevel());
                        // Switching from BATTLE_MENU to BATTLE_MENU reloads the battle with the
                        // chapter and tutorial system just reset.
                        GameController.instance.signalWindowChange(GameController.GameWindows.BATTLE_MENU, GameController.GameWindows.BATTLE_MENU);
                        Global.battleReplayed = true;
                        bEndLevel = false;
                    }

                    if (input == Global.miscText["campaign"])
                    {
                        // Same crediting, completion and retry-hint steps as the skills button,
                        // but no skill-tree tutorial is triggered and it returns to the campaign
                        // menu.
                        AudioController.instance.QueueEvent(new AudioEvent("UI_BE_Campaign", AUDIOEVENTACTION.Play));
                        Global.player.addExperience((int)((barScale * percentVal) + newXP));
                        Utilities.Log("EXPERIENCE: " + Global.player.getExperience());
                        if (opponentLives <= 0)
                        {
                            Global.currentChapter.levelCompleted(true, bSurvivor);
                        }

                        //after 3 losses, trigger the retry dialog
                        if (Global.consecutiveLosses >= 3)
                        {
                            Global.consecutiveLosses = 0;
                            Global.window_campaign.activateStoryEvent("Event_Hint_Retries");
                        }

                        Global.player.updateProfileData();
                        GameController.instance.signalWindowChange(GameController.GameWindows.BATTLE_MENU, GameController.GameWindows.CAMPAIGN_MENU);
                        bEndLevel = false;
                    }
                }
                else if (!Global.input_processed)
                {
                    // No button was pressed, so the tap is tested against screen regions given in
                    // base coordinates scaled by INTERFACE_SCALE_RATIO. In versus mode the medal
                    // region reaches x 515; elsewhere it stops at 395.
                    if (gameType == GameMode.VERSUS)
                    {
                        if (Global.cursorX >= 285f * Global.INTERFACE_SCALE_RATIO && Global.cursorX <= 515f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 265f * Global.INTERFACE_SCALE_RATIO && Global.cursorY <= 315f * Global.INTERFACE_SCALE_RATIO)
                        {
                            AudioController.instance.QueueEvent(new AudioEvent("UI_WindowGameSomething01", AUDIOEVENTACTION.Play));
                            bMedalDescriptions = true;
                            Global.input_processed = true;
                            return;
                        }
                    }
                    else if (Global.cursorX >= 285f * Global.INTERFACE_SCALE_RATIO && Global.cursorX <= 395f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 265f * Global.INTERFACE_SCALE_RATIO && Global.cursorY <= 315f * Global.INTERFACE_SCALE_RATIO)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("UI_WindowGameSomething02", AUDIOEVENTACTION.Play));
                        bMedalDescriptions = true;
                        Global.input_processed = true;
                        return;
                    }

                    // A tap in this band, above the medal region, opens the orb descriptions.
                    if (Global.cursorX >= 255f * Global.INTERFACE_SCALE_RATIO && Global.cursorX <= 545f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 180f * Global.INTERFACE_SCALE_RATIO && Global.cursorY <= 230f * Global.INTERFACE_SCALE_RATIO)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("UI_WindowGameSomething03", AUDIOEVENTACTION.Play));
                        bOrbDescriptions = true;
                        Global.input_processed = true;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a random card type for transmutation. The input's tier and branch pick two candidate
    /// lists, one is chosen 50/50, and then one card is picked uniformly from it. For example, a
    /// tier-1 MIGHT card yields a card from loMagic or knowledge.
    /// </summary>
    Cards processAlchemy(Card inputCard)
    {
        Cards[] loTier = new Cards[] { Cards.W_INFANTRY, Cards.W_ARCHER, Cards.W_CAVALRY };
        Cards[] loDefense = new Cards[] { Cards.W_TRAP, Cards.W_TRAP2, Cards.W_TOWER, Cards.W_TOWER2, Cards.W_ARTILLERY, Cards.W_ARTILLERY2 };
        Cards[] loMagic = new Cards[] { Cards.M_LIGHTNING, Cards.M_LIGHTNING2, Cards.M_HEAL, Cards.M_HEAL2, Cards.M_ABSORPTION, Cards.M_ABSORPTION2 };
        Cards[] hiMagic = new Cards[] { Cards.M_PORTAL, Cards.M_TIME_STOP, Cards.M_BLACK_HOLE, Cards.M_MIRROR };
        Cards[] knowledge = new Cards[] { Cards.K_CONVERSION, Cards.K_TRAINING_INFANTRY, Cards.K_TRAINING_ARCHER, Cards.K_TRAINING_CAVALRY };
        Cards[] hiBoost = new Cards[] { Cards.K_ATTACK, Cards.K_DEFENSE, Cards.K_SPEED };

        // The loTier default is overwritten on every path below, since each branch assigns
        // recipeToUse.
        Cards[] recipeToUse = loTier;
        if (inputCard.getTier() == 1)
        {
            if (inputCard.getCategory() == Card.SkillBranch.MIGHT)
            {
                // Random.Range with int arguments excludes the upper bound, so it returns 0 or 1,
                // giving an even split between the two lists.
                recipeToUse = (UnityEngine.Random.Range(0, 2) == 0) ? loMagic : knowledge;
            }
            else if (inputCard.getCategory() == Card.SkillBranch.MAGIC)
            {
                recipeToUse = (UnityEngine.Random.Range(0, 2) == 0) ? loTier : knowledge;
            }
            else
            {
                recipeToUse = (UnityEngine.Random.Range(0, 2) == 0) ? loTier : loMagic;
            }
        }
        else
        {
            // Any tier other than 1 uses the higher-tier lists, not just tier 2.
            if (inputCard.getCategory() == Card.SkillBranch.MIGHT)
            {
                recipeToUse = (UnityEngine.Random.Range(0, 2) == 0) ? hiMagic : hiBoost;
            }
            else if (inputCard.getCategory() == Card.SkillBranch.MAGIC)
            {
                recipeToUse = (UnityEngine.Random.Range(0, 2) == 0) ? loDefense : hiBoost;
            }
            else
            {
                recipeToUse = (UnityEngine.Random.Range(0, 2) == 0) ? loDefense : hiMagic;
            }
        }

        // The exclusive upper bound keeps the index inside the chosen array, and every list has at
        // least three entries.
        return recipeToUse[UnityEngine.Random.Range(0, recipeToUse.Length)];
    }

    public void deleteCard(int selCardSlot)
    {
        // The analytics event is sent before the slot is replaced, so it records the type of the
        // card being deleted.
        Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_OTHER, Global.currentChapter.getLevel().ToString(), cards[selCardSlot].getType().ToString(), 0);
        // The slot is never left null. It becomes an EmptyCard carrying the same slot index and
        // the player's faction.
        cards[selCardSlot] = new EmptyCard(selCardSlot, Global.player.getFaction());
    }

    public void addPlayerUnit(Unit u)
    {
        // The animation controller is set up before the unit enters the list that the rest of the
        // window iterates.
        u.initAnimController();
        player_units.Add(u);
    }

    public void addOpponentUnit(Unit u)
    {
        u.initAnimController();
        opponent_units.Add(u);
    }

    public void registerUnitWithAI(Unit u)
    {
        // Only informs the opponent AI. It doesn't add the unit to opponent_units; addOpponentUnit
        // does that separately.
        opponent.registerUnit(u);
    }

    public void removeFromRenderLayer(Unit u)
    {
        renderLayers.removeUnit(u);
    }

    public void registerRenderLayer(Unit u)
    {
        renderLayers.registerUnit(u);
    }

    public void removeFromAirRenderLayer(Unit u)
    {
        // Air units live in their own render list, so a flying unit must be removed through this
        // method and not removeFromRenderLayer.
        renderLayers.removeAirUnit(u);
    }

    public void registerAirRenderLayer(Unit u)
    {
        renderLayers.addAirUnit(u);
    }

    //Used for touch screen ability triggers

    void updateSelectedUnit()
    {
        // Starts from null on every call, so a swipe that meets no threshold leaves no unit
        // selected.
        selectedUnit = null;

        Unit u;
        float mag = (dragEndPos - dragStartPos).magnitude;
        float dx = dragEndPos.x - dragStartPos.x;
        float dy = Mathf.Abs(dragEndPos.y - dragStartPos.y);
        for (int i = 0; i < selectedUnits.Count; i++)
        {
            u = selectedUnits[i];
            // Only units whose upgrades[0] flag is set can be picked. performAbilityAction clears
            // this flag for infantry and archers once they use the ability.
            if (!u.upgrades[0]) { continue; }
            switch (u.getType())
            {
                // Priority among candidates is archer, then cavalry, then infantry, and within one
                // type the first one in the list is kept. For example, a drag from (100,100) to
                // (200,130) at scale 1 gives mag ≈ 104, dx = 100 and dy = 30. Infantry fails,
                // while cavalry and archer both pass, so an archer is chosen if one is present.
                case Units.INFANTRY:
                    //If there is no other valid unit and we have swiped up or down
                    if (selectedUnit == null && dy > 80f * Global.INTERFACE_SCALE_RATIO)
                    {
                        selectedUnit = u;
                    }
                    break;
                case Units.ARCHER:
                    //If there is no other valid unit or the other valid unit is infantry or cavalry
                    if ((selectedUnit == null || selectedUnit.getType() == Units.INFANTRY || selectedUnit.getType() == Units.CAVALRY) && mag > 80f * Global.INTERFACE_SCALE_RATIO)
                    {
                        selectedUnit = u;
                    }
                    break;
                // dx is not made absolute, so only a rightward swipe longer than 80 scaled units
                // selects cavalry.
                case Units.CAVALRY:
                    //If there is no other valid unit or the other valid unit is infantry
                    if ((selectedUnit == null || selectedUnit.getType() == Units.INFANTRY) && dx > 80f * Global.INTERFACE_SCALE_RATIO)
                    {
                        selectedUnit = u;
                    }
                    break;
                default:
                    break;
            }
        }

        if (selectedUnit != null)
        {
            //Want to call the action location of the unit from the location that it was swiped from.
            dragStartPos.x = selectedUnit.getFullPos().x;
            dragStartPos.y = selectedUnit.getFullPos().y;
        }
    }

    //Perform the ability action based on type
    bool performAbilityAction()
    {
        // Returns true whenever these checks pass, even if the unit's type matches none of the
        // cases. Returns false otherwise, with nothing changed.
        if (selectedUnit != null && selectedUnit.alive() && !selectedUnit.getStunned() && !selectedUnit.getImmolated() && !selectedUnit.bFlying)
        {
            switch (selectedUnit.getType())
            {
                case Units.INFANTRY:
                    if (selectedUnit.getBattleStatus())
                    {
                        // An engaged infantry unit deals damage equal to its first opponent's
                        // maxHealth, then disengages before changing lanes.
                        selectedUnit.getOpponents()[0].decreaseHealth(selectedUnit.getOpponents()[0].maxHealth, CollectableSystem.EAttackType.KNOWLEDGE_CLASS1);
                        selectedUnit.disengage();
                    }
                    //If it is swiped up
                    if (dragEndPos.y < dragStartPos.y)
                    {
                        selectedUnit.changeLane(selectedUnit.getLane() - 1, true);
                        selectedUnit.setHealth(selectedUnit.maxHealth);
                    }
                    else
                    {
                        selectedUnit.changeLane(selectedUnit.getLane() + 1, true);
                        selectedUnit.setHealth(selectedUnit.maxHealth);
                    }
                    // Clearing upgrades[0] makes the ability single use. selectedUnits is set to
                    // null, so it must be assigned a list again before updateSelectedUnit reads
                    // it.
                    selectedUnit.upgrades[0] = false;
                    selectedUnits = null;
                    selectedUnit = null;
                    // The martial tutorial moves from step 1 to step 2 on the first infantry
                    // ability use, and is left alone in any other state.
                    if (Global.player.getDynamicTutMartial() == 1)
                    {
                        Global.player.setDynamicTutMartial(2);
                    }
                    break;
                case Units.ARCHER:
                    // upgrades[1] acts as the power-shot flag. It lets the trace hit traps, towers
                    // and walls, and it raises damage to a flat 10. Otherwise damage is
                    // Random.Range(0,2) + 3, which is 3 or 4.
                    List<Unit> hitUnits = lineTraceUnits(selectedUnit.getActualCenterEstimate(), dragEndPos, selectedUnit.upgrades[1]);

                    for (int i = 0; i < hitUnits.Count; i++)
                    {
                        Unit u = hitUnits[i];
                        if (selectedUnit.upgrades[1])
                        {
                            u.decreaseHealth(10, CollectableSystem.EAttackType.KNOWLEDGE_CLASS2);
                        }
                        else
                        {
                            u.decreaseHealth(UnityEngine.Random.Range(0, 2) + 3, CollectableSystem.EAttackType.KNOWLEDGE_CLASS1);
                        }
                        // Every hit unit is stunned for 12 to 15 seconds, since Random.value lies
                        // between 0 and 1.
                        u.stun(12f + UnityEngine.Random.value * 3f);
                    }

                    Vector2 dirVector = dragEndPos - selectedUnit.getActualCenterEstimate();
                    dirVector.Normalize();
                    List<Vector2> points = new List<Vector2>();
                    // The lightning effect starts 40 scaled units out from the unit and runs 800
                    // scaled units along the swipe. It is drawn whether or not anything was hit.
                    points.Add(selectedUnit.getActualCenterEstimate() + (dirVector * 40f * Global.INTERFACE_SCALE_RATIO));
                    points.Add(points[0] + (dirVector * 800f * Global.INTERFACE_SCALE_RATIO));
                    addLightning(points, true);

                    selectedUnit.upgrades[0] = false;
                    selectedUnits = null;
                    selectedUnit = null;
                    break;
                case Units.CAVALRY:
                    ((UnitCavalry)selectedUnit).charge(1f);

                    selectedUnits = null;
                    selectedUnit = null;
                    break;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks the line from start toward end in fixed steps along its dominant axis. At each point
    /// it looks up the partition cell and collects units whose centre lies within
    /// BATTLE_UNIT_HALF_SIZE. Contains keeps each unit at most once. The sound plays on every call,
    /// even when nothing is hit.
    /// </summary>
    public List<Unit> lineTraceUnits(Vector2 start, Vector2 end, bool bPowerShot)
    {
        List<Unit> ret = new List<Unit>();

        Vector2 currLoc = new Vector2(start.x, start.y);
        Vector2 dir = end - start;
        dir.Normalize();

        int row, col;
        const float SEARCH_RADIUS = 20f;
        // Despite its name, this value is the step length between samples, 20 scaled units. The
        // hit distance is the unscaled BATTLE_UNIT_HALF_SIZE.
        float INTERFACE_SCALED_RADIUS = SEARCH_RADIUS * Global.INTERFACE_SCALE_RATIO;
        if (Mathf.Abs(end.x - start.x) >= Mathf.Abs(end.y - start.y))
        {
            // For mostly horizontal lines, sampling continues until x comes within one cell width
            // of either screen edge.
            while (currLoc.x >= Global.BATTLE_CELL_WIDTH && currLoc.x <= Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH)
            {
                // Rows count from below the card strip and columns skip the first cell width. Both
                // are clamped to the 5×8 grid, so points outside it read the nearest edge cell.
                row = Utilities.constrain((int)(currLoc.y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT, 0, 4);
                col = Utilities.constrain(((int)currLoc.x / Global.BATTLE_CELL_WIDTH) - 1, 0, 7);

                List<Unit> cell = battlefield_partitions[row, col];
                for (int i = 0; i < cell.Count; i++)
                {
                    Unit u = cell[i];
                    if (!ret.Contains(u) && ((u.getActualCenterEstimate() - currLoc).magnitude <= Global.BATTLE_UNIT_HALF_SIZE && u.getActualCenterEstimate() != start))
                    {
                        if (u.getType() != Units.TRAP && u.getType() != Units.TOWER && u.getType() != Units.WALL)
                        {
                            ret.Add(u);
                        }
                        else if (bPowerShot)
                        {
                            ret.Add(u);
                        }
                    }
                }

                currLoc.x += INTERFACE_SCALED_RADIUS * Mathf.Sign(dir.x);
                // y advances in proportion to keep the point on the line. For example, with dir =
                // (0.8, 0.6) at scale 1, each step adds 20 to x and 0.6 × 20 / 0.8 = 15 to y.
                currLoc.y = currLoc.y + dir.y * (INTERFACE_SCALED_RADIUS * Mathf.Sign(dir.x)) / dir.x;
            }
        }
        else
        {
            // For mostly vertical lines, x and y swap roles. Sampling runs while y stays between
            // the card strip and the bottom of the screen.
            while (currLoc.y >= Global.BATTLE_CARD_HEIGHT && currLoc.y <= Global.SCREEN_HEIGHT)
            {
                row = Utilities.constrain((int)(currLoc.y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT, 0, 4);
                col = Utilities.constrain(((int)currLoc.x / Global.BATTLE_CELL_WIDTH) - 1, 0, 7);

                List<Unit> cell = battlefield_partitions[row, col];
                for (int i = 0; i < cell.Count; i++)
                {
                    Unit u = cell[i];
                    if (!ret.Contains(u) && ((u.getActualCenterEstimate() - currLoc).magnitude <= Global.BATTLE_UNIT_HALF_SIZE && u.getActualCenterEstimate() != start))
                    {
                        if (u.getType() != Units.TRAP && u.getType() != Units.TOWER && u.getType() != Units.WALL)
                        {
                            ret.Add(u);
                        }
                        else if (bPowerShot)
                        {
                            ret.Add(u);
                        }
                    }
                }

                currLoc.y += INTERFACE_SCALED_RADIUS * Mathf.Sign(dir.y);
                currLoc.x = currLoc.x + dir.x * (INTERFACE_SCALED_RADIUS * Mathf.Sign(dir.y)) / dir.y;
            }
        }
        AudioController.instance.QueueEvent(new AudioEvent("UNIT_ARCHERABILITY", AUDIOEVENTACTION.Play));
        return ret;
    }

    /// <summary>
    /// Finds player-owned units near a point. It checks the point's cell row and the column on each
    /// side, keeping units whose centre x is within 40 scaled units of posX. Vertical distance
    /// inside the row is not tested.
    /// </summary>
    List<Unit> traceUnits(float posX, float posY)
    {
        List<Unit> ret = new List<Unit>();

        //Make sure nothing goes horribly wrong with bounds checking.
        int col = Utilities.constrain(((int)(posX / Global.BATTLE_CELL_WIDTH)) - 1, 0, 7);
        int row = Utilities.constrain((int)(posY - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT, 0, 4);

        //Now collect all units lying in the same row intersecting the x-position given.
        for (int i = col - 1; i <= col + 1; i++)
        {
            // Neighbour columns outside 0..7 are skipped, since the clamped centre column can sit
            // at the grid edge.
            if (i >= 0 && i <= 7)
            {
                List<Unit> cell = battlefield_partitions[row, i];
                for (int j = 0; j < cell.Count; j++)
                {
                    Unit u = cell[j];
                    if (Mathf.Abs(u.getActualCenterEstimate().x - posX) < 40f * Global.INTERFACE_SCALE_RATIO && u.getPlayer() == WindowGame.Players.PLAYER)
                    {
                        ret.Add(u);
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Same search as traceUnits without the owner check, so it returns units from both sides.
    /// </summary>
    List<Unit> traceAllUnits(float posX, float posY)
    {
        List<Unit> ret = new List<Unit>();

        //Make sure nothing goes horribly wrong with bounds checking.
        int col = Utilities.constrain(((int)(posX / Global.BATTLE_CELL_WIDTH)) - 1, 0, 7);
        int row = Utilities.constrain((int)(posY - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT, 0, 4);

        //Now collect all units lying in the same row intersecting the x-position given.
        for (int i = col - 1; i <= col + 1; i++)
        {
            if (i >= 0 && i <= 7)
            {
                List<Unit> cell = battlefield_partitions[row, i];
                for (int j = 0; j < cell.Count; j++)
                {
                    Unit u = cell[j];
                    if (Mathf.Abs(u.getActualCenterEstimate().x - posX) < 40f * Global.INTERFACE_SCALE_RATIO)
                    {
                        ret.Add(u);
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Runs the state steps of printXPBar in a loop without drawing, until all XP has moved into
    /// the bar and all four medals are handled. Medal animations are not started here, and any
    /// remainder below one step stays in newXP for the end-screen button to credit.
    /// </summary>
    void skipXPAnimation()
    {
        bool bAnimDone = false;
        while (!bAnimDone)
        {
            // One step moves percentVal × 0.25 XP, which is 2.5 XP or a quarter bar percent, from
            // newXP into barScale.
            if (newXP >= percentVal * 0.25f)
            {
                // The current fill is recomputed from the player's stored experience, so after
                // setExperience(0) on a level-up it drops to 0.
                currentXPBar = (Global.player.getExperience() / 1000.0f) * 100;
                xp_bar = true;
                newXP -= percentVal * 0.25f;
                barScale += 0.25f;
                // Overflow past 100% goes back into newXP as XP. For example, currentXPBar 99.9
                // plus barScale 0.25 gives 100.15, returning 0.15 × 10 = 1.5 XP while the bar
                // restarts from zero.
                if ((barScale + currentXPBar) >= 100f)
                {
                    Global.player.addExperienceLevel(1);
                    Global.player.addSkillPoints(1);
                    Global.player.setExperience(0);
                    newXP += (barScale + currentXPBar - 100f) * percentVal;
                    barScale = 0.0f;
                    levelUp = true;
                    initLevelUpAnim();
                    // The tutorial slide is activated only during the first skill-tree visit on
                    // level 0.
                    if (levelNo == 0 && bFirstTimeSkillTree)
                    {
                        tutorialController.activateSlide(12);
                    }
                }
            }
            else if (currentMedalAnim < 4)
            {
                // Clearing the flag, and advancing currentMedalAnim in both cases, ensures each
                // medal's bonus is added only once, whether this loop or printXPBar reaches it.
                if (receivedMedals[currentMedalAnim])
                {
                    switch (currentMedalAnim)
                    {
                        case 0:
                            newXP += ButtonLevel.FIRST_TRY_EXPERIENCE;
                            break;
                        case 1:
                            // The survival bonus stacks: BATTLE mode, the TUTORIAL2 chapter and a
                            // first-time level 0 each add to the base amount.
                            newXP += ButtonLevel.SURVIVAL_EXPERIENCE;
                            if (gameType == GameMode.BATTLE)
                            {
                                newXP += 200f;
                            }
                            if (Global.currentChapter.getLevel() == Player.CampaignLevels.TUTORIAL2)
                            {
                                newXP += 200f;
                            }
                            if ((int)Global.currentChapter.getLevel() == 0 && bFirstTimeSkillTree)
                            {
                                newXP += 700f;
                            }
                            break;
                        case 2:
                            newXP += ButtonLevel.DEFENDER_EXPERIENCE;
                            break;
                        case 3:
                            newXP += ButtonLevel.STRATEGIST_EXPERIENCE;
                            break;
                    }
                    receivedMedals[currentMedalAnim] = false;
                }
                currentMedalAnim++;
            }
            else
            {
                // bInitOrbs guards orb setup so it happens once, whichever of this method or
                // printXPBar finishes first.
                if (bInitOrbs)
                {
                    initOrbAnims();
                    bInitOrbs = false;
                }
                xp_bar = false;
                bAnimDone = true;
            }
        }

    }

    /// <summary>
    /// Draws the XP bar and advances its animation by one step per call. percentVal is fixed at 10
    /// because the bar shows 0..100% of 1000 XP, so for example 450 stored XP is 45%. The left
    /// label shows the fill plus gain converted back to XP.
    /// </summary>
    void printXPBar()
    {
        percentVal = 10f;
        currentXPBar = (Global.player.getExperience() / 1000.0f) * 100;
        TextController.instance.enableCustomColor(0.9f, 0.9f, 0.8f, 1.0f);
        TextController.instance.centerAlignment();
        TextController.instance.print(260f * Global.INTERFACE_SCALE_RATIO, 330f * Global.INTERFACE_SCALE_RATIO, ((int)((currentXPBar + barScale) * percentVal)).ToString());
        TextController.instance.print(550f * Global.INTERFACE_SCALE_RATIO, 330f * Global.INTERFACE_SCALE_RATIO, 1000.ToString());
        TextController.instance.resetProperties();

        OpenGLUtils.push();
        OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, 330f * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(120f * Global.INTERFACE_SCALE_RATIO, 120f * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("bar_empty");
        OpenGLUtils.pop();

        if (levelUp)
        {
            // The level-up glow moves between 0 and 1 at levelUpDir per second and reverses
            // direction whenever it hits a limit.
            levelUpGlow = Utilities.constrain(levelUpGlow + Time.deltaTime * levelUpDir, 0f, 1f);
            if (levelUpGlow <= 0f || levelUpGlow >= 1f)
            {
                levelUpDir *= -1;
            }

            OpenGLUtils.blendModeModulate(1f, 1f, 1f, levelUpGlow);
            OpenGLUtils.push();
            OpenGLUtils.translate(200f * Global.INTERFACE_SCALE_RATIO, 330f * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(15f * Global.INTERFACE_SCALE_RATIO, 15f * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("icon_level_up");
            OpenGLUtils.pop();


            OpenGLUtils.push();
            OpenGLUtils.translate(600f * Global.INTERFACE_SCALE_RATIO, 330f * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(15f * Global.INTERFACE_SCALE_RATIO, 15f * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("icon_level_up");
            OpenGLUtils.pop();
            OpenGLUtils.blendModeReplace();
        }

        // Maps 0..100% to a half-width of 0..115. The bar is centred at 285 + width and scaled by
        // width, and the later offset of 285 + 2 × width treats it as filling from 285 to 285 + 2
        // × width, up to 515 at 100%.
        float currentBarWidth = Utilities.map(currentXPBar, 0f, 100f, 0f, 115f);
        OpenGLUtils.push();
        OpenGLUtils.translate((285f + currentBarWidth) * Global.INTERFACE_SCALE_RATIO, 330f * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(currentBarWidth * Global.INTERFACE_SCALE_RATIO, 118f * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("bar_full");
        OpenGLUtils.pop();

        // Same step logic as skipXPAnimation, one step per call, so the bar fills over successive
        // calls. This version also starts medal animations.
        if (newXP >= percentVal * 0.25f)
        {
            xp_bar = true;
            newXP -= percentVal * 0.25f;
            barScale += 0.25f;
            if ((barScale + currentXPBar) >= 100f)
            {
                Global.player.addExperienceLevel(1);
                Global.player.addSkillPoints(1);
                Global.player.setExperience(0);
                newXP += (barScale + currentXPBar - 100f) * percentVal;
                barScale = 0.0f;
                levelUp = true;
                initLevelUpAnim();
                if (levelNo == 0 && bFirstTimeSkillTree)
                {
                    tutorialController.activateSlide(12);
                }
            }
        }
        else if (currentMedalAnim < 4)
        {
            if (receivedMedals[currentMedalAnim])
            {
                switch (currentMedalAnim)
                {
                    case 0:
                        newXP += ButtonLevel.FIRST_TRY_EXPERIENCE;
                        break;
                    case 1:
                        newXP += ButtonLevel.SURVIVAL_EXPERIENCE;
                        if (gameType == GameMode.BATTLE)
                        {
                            newXP += 200f;
                        }
                        if (Global.currentChapter.getLevel() == Player.CampaignLevels.TUTORIAL2)
                        {
                            newXP += 200f;
                        }
                        if ((int)Global.currentChapter.getLevel() == 0 && bFirstTimeSkillTree)
                        {
                            newXP += 700f;
                        }
                        break;
                    case 2:
                        newXP += ButtonLevel.DEFENDER_EXPERIENCE;
                        break;
                    case 3:
                        newXP += ButtonLevel.STRATEGIST_EXPERIENCE;
                        break;
                }
                // A medal earned in this battle adds its bonus and starts its animation with mode
                // 1.
                initMedalAnims(currentMedalAnim, 1);
                receivedMedals[currentMedalAnim] = false;
            }
            else
            {
                // A medal not received this battle still animates, in mode 0, if the chapter's own
                // record shows it was already earned.
                bool bShowAnimation = false;

                switch (currentMedalAnim)
                {
                    case 0:
                        if (Global.currentChapter.getFirstTry())
                        {
                            bShowAnimation = true;
                        }
                        break;
                    case 1:
                        if (Global.currentChapter.getSurvivor())
                        {
                            bShowAnimation = true;
                        }
                        break;
                    case 2:
                        if (Global.currentChapter.getDefender())
                        {
                            bShowAnimation = true;
                        }
                        break;
                    case 3:
                        if (Global.currentChapter.getStrategist())
                        {
                            bShowAnimation = true;
                        }
                        break;
                }

                if (bShowAnimation)
                {
                    initMedalAnims(currentMedalAnim, 0);
                }
            }
            currentMedalAnim++;
        }
        else
        {
            if (bInitOrbs)
            {
                initOrbAnims();
                bInitOrbs = false;
            }
            xp_bar = false;
        }

        // The gained part is drawn additively in green, starting where the current fill ends and
        // sized from barScale the same way.
        OpenGLUtils.blendModeAdditive(0f, 1f, 0f, 1f);
        float gainedBarWidth = Utilities.map(barScale, 0f, 100f, 0f, 115f);
        OpenGLUtils.push();
        OpenGLUtils.translate((285f + (currentBarWidth * 2f) + gainedBarWidth) * Global.INTERFACE_SCALE_RATIO, 330f * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(gainedBarWidth * Global.INTERFACE_SCALE_RATIO, 118f * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("bar_full");
        OpenGLUtils.pop();
        OpenGLUtils.blendModeReplace();

        OpenGLUtils.push();
        OpenGLUtils.translate(515f * Global.INTERFACE_SCALE_RATIO, 330f * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(20f * Global.INTERFACE_SCALE_RATIO, 20f * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("skill_point");
        OpenGLUtils.pop();
    }
}
