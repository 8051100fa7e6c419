/*
 * Picks a lane and an x position at which the AI deploys this card. The target is its own most
 * valuable damaged unit, and the card is played only if the AI can afford it in mana.
 * calculateEfficiency first fills the per-lane arrays from the shared AICardSolver.unitData, then
 * aggregate reduces them to one rating plus selLane and selPos. applyCard reads those two fields,
 * so it relies on calculateEfficiency having run since the board last changed. The drawDebug
 * overlays only print state that the other methods have already computed.
 */
using System;
using UnityEngine;
using static WindowGame;

public class AICardSolver_Regeneration : AICardSolver
{
	/// <summary>
	/// Lane and x position of the chosen target, written by aggregate and consumed by applyCard
	/// when it calls AIDeployCard.
	/// </summary>
	private int selLane;
	private int selPos;

	private readonly bool DRAW_SECTION_PROGRESS;

	private readonly bool DRAW_COVER_LANES;

	private readonly bool DRAW_LANE_RATING;

	private readonly float BASIC_LANE_EFFICIENCY = 10f;

	private float[] laneEfficiency = new float[5];

	/// <summary>
	/// Running best unit score per lane during the scan; it starts at the base value, so a unit
	/// must score at least 10 to become the lane's target.
	/// </summary>
	private float[] testEfficiency = new float[5];

	/// <summary>
	/// X position of the best-scoring unit in each lane; if no unit qualifies it keeps the default
	/// of 100 scaled by INTERFACE_SCALE_RATIO.
	/// </summary>
	private int[] lanePos = new int[5];

	private int[] player_pop = new int[5];

	private int[] ai_pop = new int[5];

	/// <summary>
	/// Rows are selected by unit type (row 0 for infantry and spirit, row 1 for archer, row 2 for
	/// cavalry) and indexed by the section number from getSection. Every row is 50 at both ends and
	/// 10 in the middle.
	/// </summary>
	private float[][] baseModifier = new float[][]
	{
		new float[]
		{
			50f,
			30f,
			20f,
			10f,
			10f,
			10f,
			30f,
			50f
		},
		new float[]
		{
			50f,
			30f,
			20f,
			10f,
			10f,
			10f,
			30f,
			50f
		},
		new float[]
		{
			50f,
			30f,
			20f,
			10f,
			10f,
			10f,
			30f,
			50f
		}
	};

	public AICardSolver_Regeneration(AIController _AI, Cards _card) : base(_AI, _card)
	{
	}

	public override void calculateEfficiency()
	{
		// generateLaneEfficiencies must run first because aggregate only reads the arrays it
		// fills.
		this.generateLaneEfficiencies();
		this.aggregate();
	}

	public void generateLaneEfficiencies()
	{
		// Clears everything left from the previous evaluation so that scores and counts never
		// carry over between calls.
		for (int i = 0; i < 5; i++)
		{
			this.player_pop[i] = 0;
			this.ai_pop[i] = 0;
			this.laneEfficiency[i] = this.BASIC_LANE_EFFICIENCY;
			this.testEfficiency[i] = this.BASIC_LANE_EFFICIENCY;
			this.lanePos[i] = (int)(100f * Global.INTERFACE_SCALE_RATIO);
		}
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < AICardSolver.unitData[i].Count; j++)
			{
				Unit refUnit = AICardSolver.unitData[i][j].getRef();
				int section = this.getSection((int)refUnit.getPosX());
				float sectionPercentage = this.getSectionPercentage((int)refUnit.getPosX());
				float mod = 0f;
				float diff = 0f;
				float bonusEfficiency = 0f;
				int proximity = AICardSolver.unitData[i][j].getProximity();
				switch (refUnit.getType())
				{
				case Units.INFANTRY:
					// The score is interpolated between this section and the next. For example,
					// section 1 gives mod 30 and diff 20 - 30 = -10, so a percentage of 0.5 yields
					// 30 + 0.5 * -10 = 25. The last section has no next entry, so diff is taken as
					// mod itself.
					mod = this.baseModifier[0][section];
					if (section == this.baseModifier[0].Length - 1)
					{
						diff = mod;
					}
					else
					{
						diff = this.baseModifier[0][section + 1] - this.baseModifier[0][section];
					}
					// Only ENEMY units, the ones counted in ai_pop, can become targets; PLAYER
					// units are only counted.
					if (refUnit.getPlayer() == Players.ENEMY)
					{
						int infantryHealthRatio = refUnit.getHealth() / refUnit.maxHealth;
						if (infantryHealthRatio < 1)
						{
							bonusEfficiency = mod;
							bonusEfficiency += sectionPercentage * diff;
							bonusEfficiency += (float)(100 * (1 - infantryHealthRatio));
						}
						// A unit whose bonus stayed at 0 cannot reach the starting 10, so it is
						// never chosen. Because the test is >=, a later unit with an equal score
						// takes over the position.
						if (bonusEfficiency >= this.testEfficiency[i])
						{
							this.testEfficiency[i] = bonusEfficiency;
							this.lanePos[i] = (int)refUnit.getPosX();
						}
						this.ai_pop[i]++;
					}
					else
					{
						this.player_pop[i]++;
					}
					break;
				case Units.SPIRIT:
					mod = this.baseModifier[0][section];
					if (section == this.baseModifier[0].Length - 1)
					{
						diff = mod;
					}
					else
					{
						diff = this.baseModifier[0][section + 1] - this.baseModifier[0][section];
					}
					if (refUnit.getPlayer() == Players.ENEMY)
					{
						int spiritHealthRatio = refUnit.getHealth() / refUnit.maxHealth;
						if (spiritHealthRatio < 1)
						{
							bonusEfficiency = mod;
							bonusEfficiency += sectionPercentage * diff;
							bonusEfficiency += (float)(100 * (1 - spiritHealthRatio));
						}
						if (bonusEfficiency >= this.testEfficiency[i])
						{
							this.testEfficiency[i] = bonusEfficiency;
							this.lanePos[i] = (int)refUnit.getPosX();
						}
						this.ai_pop[i]++;
					}
					else
					{
						this.player_pop[i]++;
					}
					break;
				case Units.ARCHER:
					mod = this.baseModifier[1][section];
					if (section == this.baseModifier[1].Length - 1)
					{
						diff = mod;
					}
					else
					{
						diff = this.baseModifier[1][section + 1] - this.baseModifier[1][section];
					}
					if (refUnit.getPlayer() == Players.ENEMY)
					{
						int archerHealthRatio = refUnit.getHealth() / refUnit.maxHealth;
						if (archerHealthRatio < 1)
						{
							bonusEfficiency = mod;
							bonusEfficiency += sectionPercentage * diff;
							bonusEfficiency += (float)(100 * (1 - archerHealthRatio));
						}
						if (bonusEfficiency >= this.testEfficiency[i])
						{
							this.testEfficiency[i] = bonusEfficiency;
							this.lanePos[i] = (int)refUnit.getPosX();
						}
						this.ai_pop[i]++;
					}
					else
					{
						this.player_pop[i]++;
					}
					break;
				case Units.CAVALRY:
					mod = this.baseModifier[2][section];
					if (section == this.baseModifier[2].Length - 1)
					{
						diff = mod;
					}
					else
					{
						diff = this.baseModifier[2][section + 1] - this.baseModifier[2][section];
					}
					if (refUnit.getPlayer() == Players.ENEMY)
					{
						int cavalryHealthRatio = refUnit.getHealth() / refUnit.maxHealth;
						if (cavalryHealthRatio < 1)
						{
							bonusEfficiency = mod;
							bonusEfficiency += sectionPercentage * diff;
							bonusEfficiency += (float)(100 * (1 - cavalryHealthRatio));
						}
						if (bonusEfficiency >= this.testEfficiency[i])
						{
							this.testEfficiency[i] = bonusEfficiency;
							this.lanePos[i] = (int)refUnit.getPosX();
						}
						this.ai_pop[i]++;
					}
					else
					{
						this.player_pop[i]++;
					}
					break;
				}
			}
			// The lane score is the single best unit's score, not a sum over the lane.
			this.laneEfficiency[i] = this.testEfficiency[i];
		}
		for (int i = 0; i < 5; i++)
		{
			if (this.AIReference.pendingCard)
			{
				int availableCards = this.AIReference.getAvailableCards((int)this.card);
				// Multiplier between 5 and 10 based on this card's share of the hand. For example,
				// 2 copies out of 4 cards gives 5 + 5 * 0.5 = 7.5.
				float rating = Utilities.constrain(5f + 5f * ((float)availableCards / (float)this.AIReference.cardCount), 5f, 10f);
				this.laneEfficiency[i] *= rating;
			}
			// A building slot value of 12 on the player's side scales the lane by 0.7; it is
			// checked first, so the AI-side 0.1 factor applies only when the player's slot is not
			// 12.
			if (Global.window_game.getBuildingSlot(i) == 12)
			{
				this.laneEfficiency[i] *= 0.7f;
			}
			else if (Global.window_game.getAIBuildingSlot(i) == 12)
			{
				this.laneEfficiency[i] *= 0.1f;
			}
		}
	}

	protected override void aggregate()
	{
		this.rating = this.laneEfficiency[0];
		this.selLane = 0;
		this.selPos = this.lanePos[0];
		// The strict > keeps the lowest-numbered lane on ties.
		for (int i = 1; i < 5; i++)
		{
			if (this.laneEfficiency[i] > this.rating)
			{
				this.rating = this.laneEfficiency[i];
				this.selLane = i;
				this.selPos = this.lanePos[i];
			}
		}
		int cost = BuildingCardGenerator.prices[(int)this.card];
		// Cost after the magic discount; if mana falls short, the rating becomes 0 while selLane
		// and selPos stay set.
		if ((float)this.AIReference.getMana() < (float)cost - this.AIReference.getMagicDiscount() * (float)cost)
		{
			this.rating = 0f;
		}
	}

	public override void applyCard()
	{
		// Only the first unlocked slot holding this card type is played. The slot is replaced by
		// an EmptyCard, and both the card count and the available-count for this type are
		// decremented.
		for (int i = 0; i < this.AIReference.getUnlockedCards(); i++)
		{
			if (this.AIReference.cards[i].getType() == this.card)
			{
				Global.window_game.AIDeployCard(this.card, this.selLane, this.selPos);
				this.AIReference.cards[i] = new EmptyCard(i, this.AIReference.getFaction());
				this.AIReference.cardCount--;
				this.AIReference.modifyAvailableCards((int)this.card, -1);
				// Random.value is clamped to 0–0.5, so the delay falls between 0.5 and 1.0
				// seconds, and any roll above 0.5 gives exactly 1.0.
				this.AIReference.setActionDelay(0.5f + Utilities.constrain(UnityEngine.Random.value, 0f, 0.5f));
				break;
			}
		}
	}

	public override void drawDebug()
	{
		if (this.DRAW_SECTION_PROGRESS)
		{
			this.drawSections();
		}
		if (this.DRAW_COVER_LANES)
		{
			this.drawCover();
		}
		if (this.DRAW_LANE_RATING)
		{
			this.drawLaneRating();
		}
	}

	public void drawSections()
	{
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < AICardSolver.unitData[i].Count; j++)
			{
				Vector2 position = AICardSolver.unitData[i][j].getPosition();
				// Prints each unit's section and section percentage, offset up and left from its
				// position.
				TextController.instance.print((int)position.x - 30, (int)position.y - 50, this.getSection((int)position.x).ToString() + " - " + this.getSectionPercentage((int)position.x).ToString());
			}
		}
	}

	public void drawCover()
	{
		for (int i = 0; i < 5; i++)
		{
			// laneCovered comes from the base class; this solver never calls updateCover itself.
			TextController.instance.print(300f, 110 + 80 * i, "Covered: " + this.laneCovered[i]);
		}
	}

	public void drawLaneRating()
	{
		for (int i = 0; i < 5; i++)
		{
			TextController.instance.print(300f, 110 + 80 * i, "Rating: " + this.laneEfficiency[i]);
		}
	}
}
