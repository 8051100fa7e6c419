/*
 * Rates the absorption card by where a unit is dying. A lane with an organic unit far enough into
 * its defeat animation scores 100, and any other lane scores the base 10; that unit's x position
 * becomes the deploy point. calculateEfficiency() fills the per-lane arrays, then aggregate()
 * picks the best lane and zeroes the rating when discounted mana falls short. applyCard() deploys
 * at the chosen lane and position, and the unit lists come from the base class init(), which must
 * run first.
 */
using System;
using UnityEngine;

public class AICardSolver_Absorption : AICardSolver
{
    /// <summary>
    /// Lane chosen by aggregate() and used by applyCard(), together with selPos.
    /// </summary>
    int selLane;
    int selPos;

    /// <summary>
    /// Score of a lane with no qualifying death.
    /// </summary>
    readonly float BASIC_LANE_EFFICIENCY = 10;

    private float[] laneEfficiency = new float[5];
    private float[] testEfficiency = new float[5];
    /// <summary>
    /// Deploy x position for each of the five lanes.
    /// </summary>
    private int[] lanePos = new int[5];

    private int[] player_pop = new int[5];
    private int[] ai_pop = new int[5];

    /// <summary>
    /// These flags are readonly false, so drawDebug() draws nothing unless they are changed here.
    /// </summary>
    private readonly bool DRAW_SECTION_PROGRESS = false;
    private readonly bool DRAW_COVER_LANES = false;
    private readonly bool DRAW_LANE_RATING = false;

    private float[][] baseModifier = new float[3][];
    public AICardSolver_Absorption(AIController _AI, WindowGame.Cards _card) : base(_AI, _card)
    {
        baseModifier = new float[][] {
             new float[] {100, 100, 100 ,100, 10, 10, 30, 50},
             new float[] {100, 100, 100 ,100, 10, 10, 30, 50},
             new float[] {100,100,100,100,10,10,30,50}
        };
    }

    public override void calculateEfficiency()
    {
        generateLaneEfficiencies();
        aggregate();
    }

    public void generateLaneEfficiencies()
    {
        //Calculate efficiencies
        for (int i = 0; i < 5; i++)
        {
            //Player defs
            player_pop[i] = 0;
            //ai defs
            ai_pop[i] = 0;
            //If no death found, default.
            laneEfficiency[i] = BASIC_LANE_EFFICIENCY;
            testEfficiency[i] = BASIC_LANE_EFFICIENCY;
            // Default position for a lane with no qualifying death: 100 pixels scaled by the
            // interface ratio.
            lanePos[i] = (int)(100 * Global.INTERFACE_SCALE_RATIO);
        }

        for(int i = 0; i < playerUnits.Count; i++)
        {
            Unit u = playerUnits[i];
            // Once a lane reaches 100, later units are skipped, so the first qualifying unit in
            // list order sets the position. The time test draws a fresh threshold between 1 and
            // the animation length. With a 3-second animation at 2 seconds it passes about half
            // the time, and it never passes before 1 second.
            if (laneEfficiency[u.getLane()] < 100 && u.bOrganic && u.animController.getCurrentAnimState() == AnimationController.AnimState.ANIM_DEFEAT && u.animController.currentAnimation.currentTime > UnityEngine.Random.Range(1f, u.animController.currentAnimation.totalPlayTime))
            {
                laneEfficiency[u.getLane()] = 100;
                lanePos[u.getLane()] = (int)u.getPosX();
            }
        }

        // Opponent units fill only the lanes that no player unit has already set.
        for (int i = 0; i < opponentUnits.Count; i++)
        {
            Unit u = opponentUnits[i];
            if (laneEfficiency[u.getLane()] < 100 && u.bOrganic && u.animController.getCurrentAnimState() == AnimationController.AnimState.ANIM_DEFEAT && u.animController.currentAnimation.currentTime > UnityEngine.Random.Range(1f, u.animController.currentAnimation.totalPlayTime))
            {
                laneEfficiency[u.getLane()] = 100;
                lanePos[u.getLane()] = (int)u.getPosX();
            }
        }
    }

    protected override void aggregate()
    {
        //Aggregate lane efficiencies
        this.rating = laneEfficiency[0];
        this.selLane = 0;
        this.selPos = lanePos[0];

        for (int i = 1; i < 5; i++)
        {
            // The strict comparison keeps the lowest lane on ties, so with no deaths lane 0 and
            // its default position win.
            if (laneEfficiency[i] > this.rating)
            {
                this.rating = this.laneEfficiency[i];
                this.selLane = i;
                this.selPos = this.lanePos[i];
            }
        }

        // The price is looked up by card enum value and reduced by the discount fraction: price
        // 100 with discount 0.2 needs 80 mana.
        int prx = BuildingCardGenerator.prices[(int)card];
        if (AIReference.getMana() < (prx - (AIReference.getMagicDiscount() * prx)))
        {
            this.rating = 0;
        }
    }

    public override void applyCard()
    {
        // Uses the first unlocked hand slot holding this card type, then waits 0.5 to 1 second; if
        // no slot holds it, nothing happens.
        for (int i = 0; i < AIReference.getUnlockedCards(); i++)
        {
            if ((int)AIReference.cards[i].getType() == (int)this.card)
            {
                Global.window_game.AIDeployCard(this.card, this.selLane, selPos, i);
                this.AIReference.setActionDelay((0.5f + Utilities.constrain(UnityEngine.Random.value, 0.0f, 0.5f)));
                break;
            }
        }
    }

    public override void drawDebug()
    {
        if (DRAW_SECTION_PROGRESS)
        {
            drawSections();
        }
        if (DRAW_COVER_LANES)
        {
            drawCover();
        }
        if (DRAW_LANE_RATING)
        {
            drawLaneRating();
        }
        
    }

    public void drawSections()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int u = 0; u < unitData[i].Count; u++)
            {
                Vector2 pos = unitData[i][u].getPosition();
                // Labels each unit with its section index and its fraction through that section.
                TextController.instance.print((int)pos.x - 30, (int)pos.y - 50, getSection((int)pos.x) + " - " + getSectionPercentage((int)pos.x));
            }
        }
    }

    public void drawCover()
    {
        for (int i = 0; i < 5; i++)
        {
            TextController.instance.print(300f, 110 + 80 * i, "Covered: " + laneCovered[i]);
        }
    }

    public void drawLaneRating()
    {
        for (int i = 0; i < 5; i++)
        {
            // Uses the same screen positions as drawCover().
            TextController.instance.print(300f, 110 + 80 * i, "Rating: " + laneEfficiency[i]);
        }
    }
 }
