/*
 * Chooses where to strike by scoring each player unit or tower and keeping, for each lane, the top
 * score and that unit's x position. calculateEfficiency runs generateLaneEfficiencies to fill
 * laneEfficiency and lanePos. It then runs aggregate to set rating, selLane and selPos, which
 * applyCard passes to AIDeployCard before paying mana. Unit scores follow a section curve, rise
 * with getProximity and drop when a unit is surrounded by fire. Lane scores are then scaled by the
 * card's share of the hand and by banners.
 */
using UnityEngine;
using System;

/// <summary>
/// Aims a lightning card at the lane and x position of the single best-scoring player unit or
/// tower. Clustered units and manned towers are preferred.
/// </summary>
public class AICardSolver_Lightning: AICardSolver
{
    /// <summary>
    /// Lane and x position chosen by aggregate; applyCard reads both.
    /// </summary>
    private int selLane;
    private int selPos;

    //================================
    // Analytics
    //================================
    // Efficiency Settings
    private readonly float BASIC_LANE_EFFICIENCY = 10;

    // Analytics
    private float[] laneEfficiency = new float[WindowGame.LANE_COUNT];
    /// <summary>
    /// Running best score for each lane within one pass; it starts at BASIC_LANE_EFFICIENCY, so a
    /// target must score at least 10 to be picked.
    /// </summary>
    private float[] testEfficiency = new float[WindowGame.LANE_COUNT];
    /// <summary>
    /// Target x for each lane; if no unit reaches the base score, the random default set during the
    /// reset is kept, so a strike always has a position.
    /// </summary>
    private int[] lanePos = new int[WindowGame.LANE_COUNT];

    // Population Stats
    private int[] player_pop = new int[WindowGame.LANE_COUNT];
    /// <summary>
    /// Towers are counted in neither player_pop nor ai_pop; only the four mobile unit types are
    /// tallied.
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
        new float[]{30, 50, 80, 100, 70, 50, 30, 150},    // Infantry
        new float[]{30, 50, 80, 100, 70, 50, 30, 150},   // Archers
        new float[]{30, 50, 80, 100, 70, 50, 30, 150}    // Mounted
    };
    //================================

    public AICardSolver_Lightning(AIController _AI, WindowGame.Cards _card): base(_AI, _card) {

    }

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
            player_pop[i] = 0;
            ai_pop[i] = 0;
            laneEfficiency[i] = BASIC_LANE_EFFICIENCY;
            testEfficiency[i] = BASIC_LANE_EFFICIENCY;
            // A lane with no qualifying target gets a random x from 150 to 500 ×
            // INTERFACE_SCALE_RATIO, redrawn on every call; this is the float overload of
            // Random.Range, so both ends can occur.
            lanePos[i] = (int)(150 * Global.INTERFACE_SCALE_RATIO + UnityEngine.Random.Range(0,350 * Global.INTERFACE_SCALE_RATIO));
        }

        // Calculates section values for all lanes
        for (int i = 0; i < WindowGame.LANE_COUNT; i++)
        {
            // An empty lane keeps a score of 10 and the random position.
            for (int j = 0; j < unitData[i].Count; j++)
            {
                Unit unitRef = unitData[i][j].getRef();
                // getSection must return 0 to 7, the index range of every baseModifier row.
                int section = getSection((int)unitRef.getPosX());
                float part = getSectionPercentage((int)unitRef.getPosX());
                float eff = 0;
                float mod = 0;
                float delta;
                int prox = unitData[i][j].getProximity();
                switch(unitRef.getType())
                {
                    case WindowGame.Units.INFANTRY:
                        mod = baseModifier[(int)WindowGame.Units.INFANTRY][section];
                        // All three rows are equal: they rise to 100 at section 3, fall to 30 at
                        // section 6 and jump to 150 in the last section. There delta equals mod,
                        // so the score is 150 + part × 150.
                        if (section == baseModifier[(int)WindowGame.Units.INFANTRY].Length-1)
                            delta = mod;
                        else
                            delta = baseModifier[(int)WindowGame.Units.INFANTRY][section+1] - baseModifier[(int)WindowGame.Units.INFANTRY][section];
                        if ((int)unitRef.getPlayer() == (int)WindowGame.Players.PLAYER)
                        {
                            // Example: section 3 with part 0.5 gives 100 + 0.5 × (70 − 100) = 85;
                            // a getProximity of 2 or more adds 150 to make 235, and
                            // surroundedByFire then cuts that to 47.
                            eff = mod;
                            eff += part * delta;

                            // Avoid areas blocked
                            if (prox < 0)
                                eff -= 50;
                            // Try to be surrounded
                            if (prox == 1)
                                eff += 40;
                            // The proximity terms do not stack: exactly 1 adds 40, 2 or more adds
                            // 150, 0 adds nothing, and below 0 subtracts 50.
                            if (prox >= 2)
                                eff += 150;

                            // The fire factor comes after the proximity terms, so a negative score
                            // shrinks toward 0 instead of growing, e.g. section 0 with part 0 at
                            // negative proximity gives 30 − 50 = −20, which becomes −4.
                            if (unitRef.surroundedByFire())
                                eff *= 0.2f;

                            // Check Efficiency
                            if (eff >= testEfficiency[i])
                            {
                                // Because the test is >=, a later unit with an equal score takes
                                // over the lane's target.
                                testEfficiency[i] = eff;
                                lanePos[i] = (int)unitRef.getPosX();
                            }

                            player_pop[i]++;
                        }
                        else
                            ai_pop[i]++;
                        break;
                    case WindowGame.Units.SPIRIT:
                        // Spirit units follow the same curve and proximity terms but are scaled to
                        // 25 % before the fire factor, so 235 becomes 58.75, and 11.75 if also
                        // surrounded by fire.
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

                            // Avoid areas blocked
                            if (prox < 0)
                                eff -= 50;
                            // Try to be surrounded
                            if (prox == 1)
                                eff += 40;
                            if (prox >= 2)
                                eff += 150;

                            // Modify
                            eff *= 0.25f;

                            if (unitRef.surroundedByFire())
                                eff *= 0.2f;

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
                        // Archer scoring matches infantry exactly, since all baseModifier rows are
                        // equal.
                        mod = baseModifier[(int)WindowGame.Units.ARCHER][section];
                        if (section == baseModifier[(int)WindowGame.Units.ARCHER].Length-1)
                            delta = mod;
                        else
                            delta = baseModifier[(int)WindowGame.Units.ARCHER][section+1] - baseModifier[(int)WindowGame.Units.ARCHER][section];
                        if ((int)unitRef.getPlayer() == (int)WindowGame.Players.PLAYER)
                        {
                            eff = mod;
                            eff += part * delta;

                            // Avoid areas blocked
                            if (prox < 0)
                                eff -= 50;
                            // Try to be surrounded
                            if (prox == 1)
                                eff += 40;
                            if (prox >= 2)
                                eff += 150;

                            if (unitRef.surroundedByFire())
                                eff *= 0.2f;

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
                        // Cavalry scoring is also identical to infantry, on the same curve.
                        mod = baseModifier[(int)WindowGame.Units.CAVALRY][section];
                        if (section == baseModifier[(int)WindowGame.Units.CAVALRY].Length-1)
                            delta = mod;
                        else
                            delta = baseModifier[(int)WindowGame.Units.CAVALRY][section+1] - baseModifier[(int)WindowGame.Units.CAVALRY][section];
                        if ((int)unitRef.getPlayer() == (int)WindowGame.Players.PLAYER)
                        {
                            eff = mod;
                            eff += part * delta;

                            // Avoid areas blocked
                            if (prox < 0)
                                eff -= 50;
                            // Try to be surrounded
                            if (prox == 1)
                                eff += 40;
                            if (prox >= 2)
                                eff += 150;

                            if (unitRef.surroundedByFire())
                                eff *= 0.2f;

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
                    case WindowGame.Units.TOWER:
                        // MANY *GRILLS* FOR THE TOWERS!!
                        if ((int)unitRef.getPlayer() == (int)WindowGame.Players.PLAYER)
                        {
                            // A player tower scores without the section curve: 50, plus 50 if
                            // manned, plus 50 when getProximity is at least 1 and another 100 when
                            // it is at least 2, so a manned tower at proximity 2 scores 250 before
                            // the fire factor.
                            eff += 50;
                            // The cast requires every unit whose type is TOWER to be a UnitTower,
                            // or it throws.
                            if (((UnitTower)unitRef).manned)
                                eff += 50;

                            // Units nearby
                            if (prox >= 1)
                                eff += 50;
                            // Try to be surrounded
                            if (prox >= 2)
                                eff += 100;

                            if (unitRef.surroundedByFire())
                                eff *= 0.2f;

                            // Check Efficiency
                            if (eff >= testEfficiency[i])
                            {
                                testEfficiency[i] = eff;
                                lanePos[i] = (int)unitRef.getPosX();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // The lane score is the best single target, not a sum over units.
            laneEfficiency[i] = testEfficiency[i];
        }

        // Apply Modifiers
        for (int i = 0; i < WindowGame.LANE_COUNT; i++)
        {
            // Card Availability
            if (AIReference.pendingCard) {
                // The factor is 5 + 5 × (available copies ÷ cardCount) with bounds 5 and 10, e.g.
                // 3 of 4 gives 8.75; every lane gets the same factor.
                int availableCards = AIReference.getAvailableCards((int)card);
                float cardMod = Utilities.constrain(5 + 5*((float)availableCards/AIReference.cardCount), 5, 10);
                laneEfficiency[i] *= cardMod;
            }

            // Enemy has more row
            if (Global.window_game.getBuildingSlot(i) == (int)WindowGame.Buildings.BANNER)
                laneEfficiency[i] *= 0.7f;
            else if (Global.window_game.getAIBuildingSlot(i) == (int)WindowGame.Buildings.BANNER)
                laneEfficiency[i] *= 0.1f;

        }
    }

    /// <summary>
    /// Picks the highest laneEfficiency; the strict &gt; keeps the lowest-index lane on ties, and
    /// lane 0 seeds the search.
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
        // rating drops to 0 when mana is below the price less getMagicDiscount() × price; selLane
        // and selPos stay set.
        if (AIReference.getMana() < cost-AIReference.getMagicDiscount()*cost)
            rating = 0;
    }

    /// <summary>
    /// Strikes at selLane and selPos, clears the first matching unlocked slot, and pays mana at the
    /// discounted price that aggregate checked.
    /// </summary>
    public override void applyCard() {
        // Find Index of card in unlocked cards
        for (int i = 0; i < AIReference.getUnlockedCards(); i++) {
            if (AIReference.cards[i].getType() == card) {
                // Apply card
                Global.window_game.AIDeployCard(card, selLane, selPos);

                // FINALLY! Update unlocked cards list
                AIReference.cards[i] = new EmptyCard(i, AIReference.getFaction());
                AIReference.cardCount--;
                AIReference.modifyAvailableCards((int)card, -1);

                // Pay the cost
                int cost = BuildingCardGenerator.prices[(int)card];
                // Cost is truncated to int after the discount, e.g. a price of 90 at a 0.25
                // discount becomes 67.5 and is charged as 67.
                AIReference.decreaseMana((int)(cost - AIReference.getMagicDiscount()*cost));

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
            TextController.instance.print(300, 110 + 80 * i, "Covered: " + laneCovered[i]);
        }
    }

    public void drawLaneRating() {
        for (int i = 0; i < WindowGame.LANE_COUNT; i++) {
            // Shows the per-lane scores after card and banner scaling, which are the values
            // aggregate compares.
            TextController.instance.print(300, 110 + 80 * i, "Rating: " + laneEfficiency[i]);
        }
    }
}
