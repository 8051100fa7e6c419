/*
 * Scores each lane for a conversion card from the player units in it, and keeps for each lane the
 * x position of its top-scoring unit as the drop point. calculateEfficiency runs
 * generateLaneEfficiencies, which fills laneEfficiency and lanePos. It then runs aggregate, which
 * reads those arrays to set rating, selLane and selPos. applyCard passes selLane and selPos on, so
 * it depends on that sequence having run. Unit scores interpolate baseModifier by section and
 * part, and lane scores are then scaled by the card's share of the hand and by building slots.
 */
using UnityEngine;
using System;

/// <summary>
/// Rates each lane for a conversion card by the best-placed player unit in it, then picks the
/// lane and the x position of that unit as the target.
/// </summary>
public class AICardSolver_Conversion: AICardSolver
{
    /// <summary>
    /// Lane index chosen by aggregate and passed to AIDeployCard; it is 0 until aggregate has run.
    /// </summary>
    private int selLane;
    /// <summary>
    /// X position that aggregate copies from lanePos for the chosen lane; it is also passed to
    /// AIDeployCard.
    /// </summary>
    private int selPos;

    //================================
    // Analytics
    //================================
    // Efficiency Settings
    private readonly float BASIC_LANE_EFFICIENCY = 10;

    // Analytics
    private float[] laneEfficiency = new float[WindowGame.LANE_COUNT];
    /// <summary>
    /// Best unit score seen so far in each lane during one pass; it starts at
    /// BASIC_LANE_EFFICIENCY, so a unit must score at least 10 to be chosen.
    /// </summary>
    private float[] testEfficiency = new float[WindowGame.LANE_COUNT];
    /// <summary>
    /// X position of the unit behind testEfficiency in each lane, or 100 × INTERFACE_SCALE_RATIO
    /// when no player unit reached the base score.
    /// </summary>
    private int[] lanePos = new int[WindowGame.LANE_COUNT];

    // Population Stats
    private int[] player_pop = new int[WindowGame.LANE_COUNT];
    /// <summary>
    /// Per-lane count of non-player infantry, spirit, archer and cavalry units; other unit types
    /// are not counted in either tally.
    /// </summary>
    private int[] ai_pop = new int[WindowGame.LANE_COUNT];
    //================================

    //================================
    // Debugging
    //================================
    private readonly bool DRAW_SECTION_PROGRESS;
    private readonly bool DRAW_COVER_LANES;
    private readonly bool DRAW_LANE_RATING;
    //================================

    //================================
    // Base Values
    //================================
    private float[][] baseModifier = new float[][]{
        new float[]{100+10, 100, 90, 70, 50, 40, 30, 10},   // Infantry
        new float[]{100+20, 100+10, 100, 90, 70, 50, 40, 30},   // Archers
        new float[]{100+30, 90, 70, 50, 40, 30, 20, 10}    // Mounted
    };
    //================================

    public AICardSolver_Conversion(AIController _AI, WindowGame.Cards _card): base(_AI, _card) {

    }

    /// <summary>
    /// aggregate only reads laneEfficiency and lanePos, so scoring has to run first in the same
    /// call.
    /// </summary>
    public override void calculateEfficiency()
    {
        generateLaneEfficiencies();
        aggregate();
    }

    public void generateLaneEfficiencies()
    {
        // Setup Values
        for (int i = 0; i < WindowGame.LANE_COUNT; i++)
        {
            // Every lane is reset first because these arrays are fields reused across calls;
            // otherwise stale scores or positions would carry over.
            player_pop[i] = 0;
            ai_pop[i] = 0;
            laneEfficiency[i] = BASIC_LANE_EFFICIENCY;
            testEfficiency[i] = BASIC_LANE_EFFICIENCY;
            lanePos[i] = (int)(100 * Global.INTERFACE_SCALE_RATIO);
        }

        // Calculates section values for all lanes
        for (int i = 0; i < WindowGame.LANE_COUNT; i++)
        {
            // Only units listed in unitData for this lane are scored; a lane with none keeps the
            // base score of 10 and the default position.
            for (int j = 0; j < unitData[i].Count; j++)
            {
                Unit unitRef = unitData[i][j].getRef();
                // getSection must return 0 to 7, the index range of every baseModifier row, or the
                // lookups below throw.
                int section = getSection((int)unitRef.getPosX());
                float part = getSectionPercentage((int)unitRef.getPosX());
                float eff = 0;
                float mod = 0;
                float delta;
                int prox = unitData[i][j].getProximity();
                switch(unitRef.getType())
                {
                    case WindowGame.Units.INFANTRY:
                        // SPIRIT units below reuse the infantry row; the row is chosen by casting
                        // the unit enum to an index, so the order of the enum values must match
                        // the row order here.
                        mod = baseModifier[(int)WindowGame.Units.INFANTRY][section];
                        // delta is the step to the next section, so the score moves linearly
                        // between entries; in the last section there is no next entry and delta is
                        // mod itself, so the score runs from mod up to twice mod. For example,
                        // section 2 with part 0.5 gives 90 + 0.5 × (70 − 90) = 80.
                        if (section == baseModifier[(int)WindowGame.Units.INFANTRY].Length-1)
                            delta = mod;
                        else
                            delta = baseModifier[(int)WindowGame.Units.INFANTRY][section+1] - baseModifier[(int)WindowGame.Units.INFANTRY][section];
                        // Only player units count toward the score and are tallied in
                        // player_pop; every other unit is tallied in ai_pop.
                        if ((int)unitRef.getPlayer() == (int)WindowGame.Players.PLAYER)
                        {
                            // A capturing unit is reset to 0, which is below the starting best of
                            // 10, so it is never chosen.
                            eff = mod;
                            eff += part * delta;

                            // Fatigued
                            if (unitRef.capturing())
                                eff = 0;

                            // Check Efficiency
                            if (eff >= testEfficiency[i])
                            {
                                // Because the test is >=, a later unit with an equal score
                                // replaces an earlier one, so ties go to the last such unit in the
                                // list.
                                testEfficiency[i] = eff;
                                lanePos[i] = (int)unitRef.getPosX();
                            }

                            player_pop[i]++;
                        }
                        else
                            ai_pop[i]++;
                        break;
                    case WindowGame.Units.SPIRIT:
                        // Spirit units use the infantry row but keep 70 % of the interpolated
                        // score, e.g. 80 becomes 56; the capture check still zeroes it afterwards.
                        mod = baseModifier[(int)WindowGame.Units.INFANTRY][section];
                        if (section == baseModifier[(int)WindowGame.Units.INFANTRY].Length-1)
                            delta = mod;
                        else
                            delta = baseModifier[(int)WindowGame.Units.INFANTRY][section+1] - baseModifier[(int)WindowGame.Units.INFANTRY][section];
                        if ((int)unitRef.getPlayer() == (int)WindowGame.Players.PLAYER)
                        {
                            // Base Calculations
                            eff = mod;
                            eff += part * delta;

                            // Modify
                            eff *= 0.7f;

                            // Fatigued
                            if (unitRef.capturing())
                                eff = 0;

                            // Check Efficiency
                            if (eff >= testEfficiency[i])
                            {
                                testEfficiency[i] = eff;
                                lanePos[i] = (int)unitRef.getPosX();
                            }

                            player_pop[i]++;
                        }
                        else
                            ai_pop[i]++;
                        break;
                    case WindowGame.Units.ARCHER:
                        // The archer row falls more slowly than the others: section 3 scores 90
                        // here, against 70 for infantry and 50 for cavalry.
                        mod = baseModifier[(int)WindowGame.Units.ARCHER][section];
                        if (section == baseModifier[(int)WindowGame.Units.ARCHER].Length-1)
                            delta = mod;
                        else
                            delta = baseModifier[(int)WindowGame.Units.ARCHER][section+1] - baseModifier[(int)WindowGame.Units.ARCHER][section];
                        if ((int)unitRef.getPlayer() == (int)WindowGame.Players.PLAYER)
                        {
                            eff = mod;
                            eff += part * delta;

                            // Fatigued
                            if (unitRef.capturing())
                                eff = 0;

                            // Check Efficiency
                            if (eff >= testEfficiency[i])
                            {
                                testEfficiency[i] = eff;
                                lanePos[i] = (int)unitRef.getPosX();
                            }

                            player_pop[i]++;
                        }
                        else
                            ai_pop[i]++;
                        break;
                    case WindowGame.Units.CAVALRY:
                        // The cavalry row drops from 130 to 90 between sections 0 and 1, so
                        // cavalry score well only in the lowest section.
                        mod = baseModifier[(int)WindowGame.Units.CAVALRY][section];
                        if (section == baseModifier[(int)WindowGame.Units.CAVALRY].Length-1)
                            delta = mod;
                        else
                            delta = baseModifier[(int)WindowGame.Units.CAVALRY][section+1] - baseModifier[(int)WindowGame.Units.CAVALRY][section];
                        if ((int)unitRef.getPlayer() == (int)WindowGame.Players.PLAYER)
                        {
                            eff = mod;
                            eff += part * delta;

                            // Fatigued
                            if (unitRef.capturing())
                                eff = 0;

                            // Check Efficiency
                            if (eff >= testEfficiency[i])
                            {
                                testEfficiency[i] = eff;
                                lanePos[i] = (int)unitRef.getPosX();
                            }

                            player_pop[i]++;
                        }
                        else
                            ai_pop[i]++;
                        break;
                    default:
                        // Any other unit type, such as TOWER or WALL, is ignored and counted in
                        // neither tally.
                        break;
                }
            }

            // The lane score is the single best unit score, not a sum, so extra player units do
            // not raise it.
            laneEfficiency[i] = testEfficiency[i];
        }

        // Apply Modifiers
        for (int i = 0; i < WindowGame.LANE_COUNT; i++)
        {
            // Card Availability
            if (AIReference.pendingCard) {
                // Applied only while pendingCard is set. The factor is 5 + 5 × (available copies
                // of this card ÷ cardCount), passed to constrain with bounds 5 and 10, so 2 of 4
                // gives 7.5. Every lane gets the same factor, so it changes rating but not the
                // chosen lane.
                int availableCards = AIReference.getAvailableCards((int)card);
                float cardMod = Utilities.constrain(5 + 5*((float)availableCards/AIReference.cardCount), 5, 10);
                laneEfficiency[i] *= cardMod;
            }

            // Enemy has more row
            if (Global.window_game.getBuildingSlot(i) == (int)WindowGame.Buildings.BANNER)
                laneEfficiency[i] *= 1.1f;

            // AI has more row
            if (Global.window_game.getAIBuildingSlot(i) == 12)
                laneEfficiency[i] *= 0.1f;
        }
    }

    /// <summary>
    /// Picks the lane with the highest laneEfficiency; lane 0 seeds the search, and the strict &gt;
    /// keeps the lowest-index lane on ties.
    /// </summary>
    protected override void aggregate()
    {
        // Initialize Best Rating
        rating = laneEfficiency[0];
        selLane = 0;
        selPos = lanePos[0];

        // Check Best of lane
        for (int i = 1; i < laneEfficiency.Length; i++)
        {
            if (laneEfficiency[i] > rating)
            {
                rating = laneEfficiency[i];
                selLane = i;
                selPos = lanePos[i];
            }
        }

        // Check pricing
        int cost = BuildingCardGenerator.prices[(int)card];
        // rating is zeroed when research is below the discounted cost, e.g. a price of 100 with a
        // discount of 0.2 needs 80; selLane and selPos remain set either way.
        if (AIReference.getResearch() < cost-AIReference.getMilDiscount()*cost)
            rating = 0;
    }

    /// <summary>
    /// Deploys at selLane and selPos from the last aggregate, then replaces the matching slot with
    /// an EmptyCard and lowers cardCount and the available count by one.
    /// </summary>
    public override void applyCard() {
        // Find Index of card in unlocked cards
        for (int i = 0; i < AIReference.getUnlockedCards(); i++) {
            // Only the first getUnlockedCards() slots are searched; if none holds this card
            // nothing is deployed, and the break keeps any further copies in hand.
            if (AIReference.cards[i].getType() == card) {
                // Apply card
                Global.window_game.AIDeployCard(card, selLane, selPos);

                // FINALLY! Update unlocked cards list
                AIReference.cards[i] = new EmptyCard(i, AIReference.getFaction());
                AIReference.cardCount--;
                AIReference.modifyAvailableCards((int)card, -1);

                // Set New Delay
                AIReference.setActionDelay(0.5f + Utilities.constrain(UnityEngine.Random.value,0,0.5f));

                break;
            }
        }
    }

    public override void drawDebug() {
        if (DRAW_SECTION_PROGRESS)
            drawSections();
        if (DRAW_COVER_LANES)
            drawCover();
        if (DRAW_LANE_RATING)
            drawLaneRating();
    }

    /// <summary>
    /// Prints each unit's section and part 30 left of and 50 above its position.
    /// </summary>
    public void drawSections() {
        for (int i = 0; i < WindowGame.LANE_COUNT; i++) {
            for (int j = 0; j < unitData[i].Count; j++) {
                Vector2 position = unitData[i][j].getPosition();
                TextController.instance.print((int)position.x-30, (int)position.y-50, getSection((int)position.x) + " - " + getSectionPercentage((int)position.x));
            }
        }
    }

    public void drawCover() {
        for (int i = 0; i < WindowGame.LANE_COUNT; i++) {
            // Lines are stacked 80 apart from y 110, one per lane.
            TextController.instance.print(300, 110 + 80 * i, "Covered: " + laneCovered[i]);
        }
    }

    public void drawLaneRating() {
        for (int i = 0; i < WindowGame.LANE_COUNT; i++) {
            TextController.instance.print(300, 110 + 80 * i, "Rating: " + laneEfficiency[i]);
        }
    }
}
