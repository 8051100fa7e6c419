using System.Collections.Generic;
using UnityEngine;

public abstract class AICardSolver
{
    /// <summary>
    /// Rows of the trap solver's coverage table: which kind of player unit a trap would catch.
    /// </summary>
    public enum Counter
    {
        TRAP_MELEE = 0,
        TRAP_ARCHER,
        TRAP_CAVALRY
    };

    /// <summary>
    /// Values of WindowGame.lane_collision: 0 for a free slot, 1 for a slot held by a trap or tower.
    /// </summary>
    public enum LaneCollisionType
    {
        COLLISION_NONE = 0,
        COLLISION_UNIT
    };

    protected const int NUM_OF_LANES = WindowGame.LANE_COUNT;
    /// <summary>Index of the last of the 8 slots of a lane.</summary>
    protected const int LAST_SLOT = 7;

    protected AIController AIReference;

    /// <summary>
    /// Shared across all solvers and refreshed by init(), which must run before any solver is used
    /// each turn.
    /// </summary>
    protected static List<Unit> playerUnits;
    protected static List<Unit> opponentUnits;
    protected static List<AIUnitData>[] unitData;

    protected WindowGame.Cards card;

    protected float rating;
    /// <summary>
    /// The cover mask is per instance, so each solver fills its own mask once per turn after
    /// init().
    /// </summary>
    protected bool[] laneCovered = new bool[NUM_OF_LANES];

    private static int coverTurn;
    private int coverTurnSeen = -1;
    protected static int playerCardNo;

    protected abstract void aggregate();

    public AICardSolver(AIController _AI, WindowGame.Cards _card)
    {
        AIReference = _AI;
        unitData = AIReference.getUnitData();
        card = _card;
    }

    public abstract void calculateEfficiency();
    public abstract void applyCard();
    public float getRating()
    {
        return rating;
    }
    public virtual Card getSelCard(){
        return null;
    }

    public static void init()
    {
        coverTurn++;

        playerCardNo = Global.window_game.getPlayerCardNo();
        playerUnits = Global.window_game.getPlayerUnits();
        opponentUnits = Global.window_game.getOpponentUnits();
    }

    /*
     * Calculate a cover mask - which lanes are covered by friendly archers. This is not dependent on specific cards, so should be done once per turn.
     */
    protected void updateCover()
    {
        if (coverTurnSeen != coverTurn)
        {
            AIUnitData[] enemyArchers = new AIUnitData[NUM_OF_LANES];

            //Reset cover array
            for (int i = 0; i < NUM_OF_LANES; i++)
            {
                laneCovered[i] = false;
            }
            for (int k = 0; k < NUM_OF_LANES; k++)
            {
                //If the lane is already covered, ignore it
                if (laneCovered[k])
                {
                    continue;
                }

                for (int i = 0; i < unitData[k].Count; i++)
                {
                    if (unitData[k][i].getRef().getType() == WindowGame.Units.ARCHER)
                    {
                        UnitArcher ua = (UnitArcher)unitData[k][i].getRef();

                        if (!ua.getBattleStatus())
                        {
                            //Target is not set, emulate the targeting system
                            if (ua.getTarget() == null)
                            {
                                float maxPos = ua.getPosX();
                                int targetedLane = k;
                                // Checks the archer's lane and the ones on either side of it.
                                for (int m = k - 1; m <= k + 1; m++)
                                {
                                    if (m >= 0 && m < NUM_OF_LANES)
                                    {
                                        //Find the last of the leading player units in lane and store it
                                        if (enemyArchers[m] == null)
                                        {
                                            // Scans from the front of the list and stops at the
                                            // first non-player unit, keeping the last player unit
                                            // of that run.
                                            for (int j = 0; j < unitData[m].Count; j++)
                                            {
                                                //If we hit a non-player unit, stop
                                                if (unitData[m][j].getPlayer() != WindowGame.Players.PLAYER)
                                                {
                                                    break;
                                                }
                                                enemyArchers[m] = unitData[m][j];
                                            }
                                        }

                                        if (enemyArchers[m] != null && enemyArchers[m].getRef().getPosX() > maxPos)
                                        {
                                            maxPos = enemyArchers[m].getRef().getPosX();
                                            targetedLane = m;
                                        }
                                    }
                                }
                                laneCovered[targetedLane] = true;
                                // One idle archer without a target settles the lane's cover, so
                                // the rest of that lane's archers are skipped.
                                break;
                            }
                            //Check if the target is valid
                            else
                            {
                                if (ua.getTarget() != null)
                                {
                                    laneCovered[ua.getTarget().getLane()] = true;
                                }
                            }
                        }
                    }
                }
            }
            coverTurnSeen = coverTurn;
        }
    }

    /*
     * Helper function to calculate which section a unit is in, given pixel position
     */
    protected int getSection(int posX)
    {
        // Converts a pixel position to a cell index; the first cell is dropped by subtracting one,
        // and the result is clamped to 0 to 7.
        return Utilities.constrain((posX / Global.BATTLE_CELL_WIDTH) - 1, 0, LAST_SLOT);
    }

    /*
     * Helper function to calculate percentage of unit's way through it's section, given pixel position
     */
    protected float getSectionPercentage(int posX)
    {
        // Gives the fraction through the cell; for example, with a cell width of 100, posX 250
        // gives 0.5.
        return (posX % Global.BATTLE_CELL_WIDTH) / (float)Global.BATTLE_CELL_WIDTH;
    }

    public abstract void drawDebug();
};
