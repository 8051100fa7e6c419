/*
 * Chooses a lane in which to spawn an infantry unit by adding a score from every unit in that lane
 * to a base of 25. calculateEfficiency calls updateCover, then generateLaneEfficiencies, then
 * aggregate: scoring reads laneCovered, and aggregate reads laneEfficiency, so this order matters.
 * Player units add more in higher sections and are damped when their lane is covered or when they
 * fight something other than a wall; player towers subtract. Lane-wide factors for a fresh enemy
 * deployment, fire, the card's share of the hand and banners follow, then a random offset.
 * applyCard spawns in selLane and pays gold.
 */
using UnityEngine;
using System;

public class AICardSolver_Infantry: AICardSolver
{
    /// <summary>
    /// Lane index picked by aggregate and used by addEnemy in applyCard.
    /// </summary>
    private int selLane;

    //================================
    // Analytics
    //================================
    // Efficiency Settings
    private readonly float BASIC_LANE_EFFICIENCY = 25;

    // Analytics
    private float[] laneEfficiency = new float[WindowGame.LANE_COUNT];

    // Population Stats
    private int[] player_pop = new int[WindowGame.LANE_COUNT];
    /// <summary>
    /// ai_pop counts non-player infantry, spirit, archer and cavalry units; with player_pop it
    /// feeds the fresh-deployment check below.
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
        new float[]{0, 5, 10, 30, 50, 80, 120, 150},    // Infantry
        new float[]{0, 10, 25, 35, 50, 60, 100, 200},    // Archers
        new float[]{0, 10, 30, 50, 80, 90, 120, 150}    // Mounted
    };
    //================================

    public AICardSolver_Infantry(AIController _AI, WindowGame.Cards _card): base(_AI, _card) {

    }

    public override void calculateEfficiency()
    {
        updateCover();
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
            // Lanes start at 25 and each unit's eff is added, so a lane with no units scores 25
            // before modifiers.
            laneEfficiency[i] = BASIC_LANE_EFFICIENCY;
        }

        // Calculates section values for all lanes
        for (int i = 0; i < WindowGame.LANE_COUNT; i++)
        {
            for (int j = 0; j < unitData[i].Count; j++)
            {
                Unit unitRef = unitData[i][j].getRef();
                // getSection must stay within the 8 entries of each baseModifier row; the row is
                // chosen by casting the unit enum, so the enum order must match the row order.
                int section = getSection((int)unitRef.getPosX());
                float part = getSectionPercentage((int)unitRef.getPosX());
                float eff = 0;
                float mod = 0;
                float delta;
                switch(unitRef.getType())
                {
                    case WindowGame.Units.INFANTRY:
                        mod = baseModifier[(int)WindowGame.Units.INFANTRY][section];
                        // Linear interpolation toward the next section: on the infantry row,
                        // section 6 with part 0.5 gives 120 + 0.5 × 30 = 135. In the last section
                        // delta is mod itself, so the score can reach twice mod.
                        if (section == baseModifier[(int)WindowGame.Units.INFANTRY].Length-1)
                            delta = mod;
                        else
                            delta = baseModifier[(int)WindowGame.Units.INFANTRY][section+1] - baseModifier[(int)WindowGame.Units.INFANTRY][section];
                        if ((int)unitRef.getPlayer() == (int)WindowGame.Players.PLAYER)
                        {
                            eff = mod;
                            eff += part * delta;

                            // The multipliers stack: a covered infantry unit that is also fighting
                            // keeps 0.4 × 0.25 = 10 % of its score.
                            if (laneCovered[i])
                                eff *= 0.4f;   // for the love of god dont walk in the line of fire
                            // Index 0 is read whenever getBattleStatus() is true, so
                            // getOpponents() must then hold at least one entry; fighting a WALL
                            // carries no penalty.
                            if (unitRef.getBattleStatus()
                                 && unitRef.getOpponents()[0].getType() != WindowGame.Units.WALL)
                                eff *= 0.25f;   // for the love of god dont get stuck fighting in the line of fire

                            player_pop[i]++;
                        }
                        else
                            ai_pop[i]++;
                        break;
                    case WindowGame.Units.SPIRIT:
                        // Spirit units use the infantry row and the same cover and fight factors
                        // as infantry, with no extra scaling.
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

                            // Covered
                            if (laneCovered[i])
                                eff *= 0.4f;   // avoid the line of fire

                            // Blocked
                            if (unitRef.getBattleStatus()
                                 && unitRef.getOpponents()[0].getType() != WindowGame.Units.WALL)
                                eff *= 0.25f;   // avoid fighting

                            player_pop[i]++;
                        }
                        else
                            ai_pop[i]++;
                        break;
                    case WindowGame.Units.ARCHER:
                        // Archers are boosted ×2.3 in an uncovered lane and cut to ×0.8 in a
                        // covered one: section 6 with part 0 gives 100 × 2.3 = 230 uncovered,
                        // against 80 covered.
                        mod = baseModifier[(int)WindowGame.Units.ARCHER][section];
                        if (section == baseModifier[(int)WindowGame.Units.ARCHER].Length-1)
                            delta = mod;
                        else
                            delta = baseModifier[(int)WindowGame.Units.ARCHER][section+1] - baseModifier[(int)WindowGame.Units.ARCHER][section];
                        if ((int)unitRef.getPlayer() == (int)WindowGame.Players.PLAYER)
                        {
                            eff = mod;
                            eff += part * delta;

                            // Covered
                            if (laneCovered[i])
                                eff *= 0.8f;
                            else
                                eff *= 2.3f;   // shoot shoot dammit

                            // Blocked
                            if (unitRef.getBattleStatus()
                                 && unitRef.getOpponents()[0].getType() != WindowGame.Units.WALL)
                                eff *= 0.25f;   // avoid hand to hand marines

                            player_pop[i]++;
                        }
                        else
                        {
                            ai_pop[i]++;
                            // Each non-player archer adds a flat 15 to its lane, since eff is
                            // added to the lane for every unit whatever its owner.
                            eff += 15; // Revenge modifier!! >=D     (Hurt players, that AI been through alot!!!)
                        }
                        break;
                    case WindowGame.Units.CAVALRY:
                        // Cavalry use a cover factor of 0.5, between the infantry and archer
                        // factors.
                        mod = baseModifier[(int)WindowGame.Units.CAVALRY][section];
                        if (section == baseModifier[(int)WindowGame.Units.CAVALRY].Length-1)
                            delta = mod;
                        else
                            delta = baseModifier[(int)WindowGame.Units.CAVALRY][section+1] - baseModifier[(int)WindowGame.Units.CAVALRY][section];
                        if ((int)unitRef.getPlayer() == (int)WindowGame.Players.PLAYER)
                        {
                            eff = mod;
                            eff += part * delta;

                            // Covered
                            if (laneCovered[i])
                                eff *= 0.5f;   // for the love of god dont walk in the line of fire

                            if (unitRef.getBattleStatus()
                                 && unitRef.getOpponents()[0].getType() != WindowGame.Units.WALL)
                                eff *= 0.25f;   // for the love of god dont get stuck fighting in the line of fire

                            player_pop[i]++;
                        }
                        else
                            ai_pop[i]++;
                        break;
                    case WindowGame.Units.TOWER:
                        // Avoid player towers at all cost
                        if ((int)unitRef.getPlayer() == (int)WindowGame.Players.PLAYER)
                        {
                            // Each player tower takes 25 from the lane, which can push the lane
                            // total below the base score.
                            eff -= 25;
                        }
                        break;
                    default:
                        // Other unit types leave eff at 0, so they add nothing to the lane and
                        // count in neither tally.
                        break;
                }

                // Every unit's eff is summed into the lane, so a lane holding more high-section
                // player units scores higher.
                laneEfficiency[i] += eff;
            }
        }

        // Apply Modifiers
        float randomModifier = (1-AIReference.AIDifficulty) * 30 + UnityEngine.Random.Range(0, (int)((1-AIReference.AIDifficulty) * 50)-1);
        // randomModifier is drawn once per call: (1 − AIDifficulty) × 30 plus a whole number from
        // 0 up to (int)((1 − AIDifficulty) × 50) − 2. For example, difficulty 0.5 gives 15 plus 0
        // to 23. The same value is added to every lane, so it raises rating without changing which
        // lane wins.
        for (int i = 0; i < WindowGame.LANE_COUNT; i++)
        {
            // Check if enemy just deployed
            if (unitData[i].Count > 1
                && unitData[i][unitData[i].Count-1].getPlayer() == WindowGame.Players.ENEMY) {
                // ratio defaults to 2, so a lane with no counted AI units escapes the penalty;
                // with 2 player and 3 AI units the ratio is 0.67 and the lane drops to a quarter.
                // The check needs more than one unit, with the last unitData entry owned by the
                // enemy.
                float ratio = 2;
                if (ai_pop[i] > 0)
                    ratio = (float)player_pop[i] / ai_pop[i];
                if (ratio <= 1)
                    laneEfficiency[i] *= 0.25f;
            }

            // Check Fire
            for (int j = 0; j < Global.window_game.burningAreas[i].Count; j++) {
                // Each burning area is checked on its own, so the penalties compound: one area
                // beyond 700 × scale multiplies the lane by 0.5 × 0.2 = 0.1, and two such areas by
                // 0.01.
                BurningArea ba = Global.window_game.burningAreas[i].ToArray()[j];
                if (ba.pos.x > (500)*Global.INTERFACE_SCALE_RATIO)
                {
                    laneEfficiency[i] *= 0.5f;
                }
                if (ba.pos.x > (700)*Global.INTERFACE_SCALE_RATIO)
                {
                    laneEfficiency[i] *= 0.2f;
                }
            }

            // Card Availability
            int availableCards = AIReference.getAvailableCards((int)card);
            if (AIReference.pendingCard) {
                // The factor runs from 5 to 10 with the share of hand slots holding this card,
                // e.g. 1 of 4 gives 6.25; it applies only while pendingCard is set.
                float cardMod = Utilities.constrain(5 + 5*((float)availableCards/AIReference.cardCount), 5, 10);
                laneEfficiency[i] *= cardMod;
            }

            // Row Modifier
            if (Global.window_game.getBuildingSlot(i) == (int)WindowGame.Buildings.BANNER) {
                laneEfficiency[i] *= 0.1f;   // Its foolish to even consider!
            }
            else if (Global.window_game.getAIBuildingSlot(i) == (int)WindowGame.Buildings.BANNER) {
                // Reached only when the player's slot in this lane is not a banner.
                laneEfficiency[i] *= 1.1f;   // We know this from practice
            }

            // A little randomness
            laneEfficiency[i] += randomModifier;
        }
    }

    /// <summary>
    /// Highest laneEfficiency wins; an exact tie with the current best is settled by a coin flip
    /// from Random.Range(0,2), so a later tied lane is not always taken.
    /// </summary>
    protected override void aggregate()
    {
        // Initialize Best Rating
        rating = laneEfficiency[0];
        selLane = 0;

        // Check Best of lane
        for (int i = 1; i < laneEfficiency.Length; i++)
        {
            if (laneEfficiency[i] > rating ||
                (laneEfficiency[i] == rating && UnityEngine.Random.Range(0,2) == 0))
            {
                rating = laneEfficiency[i];
                selLane = i;
            }
        }

        // Check pricing
        int cost = BuildingCardGenerator.prices[(int)card];
        // rating drops to 0 when gold is below the discounted price, but selLane is kept.
        if (AIReference.getGold() < cost-AIReference.getUnitDiscount()*cost)
            rating = 0;
    }

    /// <summary>
    /// Spawns one infantry unit in selLane using the first unlocked slot that holds this card.
    /// addEnemy receives cards[i], so it runs before that slot is replaced by an EmptyCard.
    /// </summary>
    public override void applyCard() {
        // Find Index of card in unlocked cards
        for (int i = 0; i < AIReference.getUnlockedCards(); i++) {
            if (AIReference.cards[i].getType() == card) {
                // Apply card
                Global.window_game.addEnemy(selLane, WindowGame.Units.INFANTRY, AIReference.cards[i]);

                // FINALLY! Update unlocked cards list
                AIReference.cards[i] = new EmptyCard(i, AIReference.getFaction());
                AIReference.cardCount--;
                AIReference.modifyAvailableCards((int)card, -1);

                // Pay the cost
                int cost = BuildingCardGenerator.prices[(int)card];
                // Gold paid matches the check in aggregate: cost minus getUnitDiscount() × cost,
                // truncated to int, so a price of 100 at a 0.25 discount costs 75.
                AIReference.decreaseGold((int)(cost - AIReference.getUnitDiscount()*cost));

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
            // Shows the final laneEfficiency values, random offset included, one line per lane.
            TextController.instance.print(300, 110 + 80 * i, "Rating: " + laneEfficiency[i]);
        }
    }
}
