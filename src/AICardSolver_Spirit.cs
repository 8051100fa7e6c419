/*
 * Chooses the lane in which the AI spawns a spirit unit. Each lane is scored by how far the
 * player's units have advanced, then adjusted for cover, combat, fire, building slots and a
 * difficulty-based random bonus. calculateEfficiency must call updateCover before
 * generateLaneEfficiencies, because the unit scoring reads laneCovered. aggregate then picks the
 * highest lane, breaking exact ties at random, and zeroes the rating when mana is too low.
 * applyCard spawns the spirit in selLane and charges the discounted mana.
 */
using System;
using UnityEngine;
using static WindowGame;

public class AICardSolver_Spirit : AICardSolver
{
	private int selLane;

	private readonly bool DRAW_SECTION_PROGRESS;

	private readonly bool DRAW_COVER_LANES;

	private readonly bool DRAW_LANE_RATING;

	private readonly float BASIC_LANE_EFFICIENCY = 25f;

	private float[] laneEfficiency = new float[5];

	private int[] player_pop = new int[5];

	private int[] ai_pop = new int[5];

	/// <summary>
	/// Rows follow unit type (row 0 for infantry and spirit, row 1 for archer, row 2 for cavalry)
	/// and rise from 0 toward the far sections, so deeper player units weigh more.
	/// </summary>
	private float[][] baseModifier = new float[][]
	{
		new float[]
		{
			0f,
			5f,
			10f,
			30f,
			50f,
			80f,
			120f,
			150f
		},
		new float[]
		{
			0f,
			10f,
			25f,
			35f,
			50f,
			60f,
			100f,
			200f
		},
		new float[]
		{
			0f,
			10f,
			30f,
			50f,
			80f,
			90f,
			120f,
			150f
		}
	};

	public AICardSolver_Spirit(AIController _AI, Cards _card) : base(_AI, _card)
	{
	}

	public override void calculateEfficiency()
	{
		// Must come first: generateLaneEfficiencies multiplies by laneCovered, which updateCover
		// refreshes.
		this.updateCover();
		this.generateLaneEfficiencies();
		this.aggregate();
	}

	public void generateLaneEfficiencies()
	{
		for (int i = 0; i < 5; i++)
		{
			this.player_pop[i] = 0;
			this.ai_pop[i] = 0;
			this.laneEfficiency[i] = this.BASIC_LANE_EFFICIENCY;
		}
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < AICardSolver.unitData[i].Count; j++)
			{
				Unit refUnit = AICardSolver.unitData[i][j].getRef();
				int section = this.getSection((int)refUnit.getPosX());
				float sectionPercentage = this.getSectionPercentage((int)refUnit.getPosX());
				float mod = 0f;
				float bonusEfficiency = 0f;
				switch (refUnit.getType())
				{
				case Units.INFANTRY:
				{
					// Interpolated score, e.g. section 3 gives 30 + 0.5 * (50 - 30) = 40 at
					// percentage 0.5. In the last section diff is mod, so it climbs to twice the
					// top value.
					mod = this.baseModifier[0][section];
					float diff;
					if (section == this.baseModifier[0].Length - 1)
					{
						diff = mod;
					}
					else
					{
						diff = this.baseModifier[0][section + 1] - this.baseModifier[0][section];
					}
					if (refUnit.getPlayer() == Players.PLAYER)
					{
						bonusEfficiency = mod;
						bonusEfficiency += sectionPercentage * diff;
						// A covered lane cuts an infantry score to 40%.
						if (this.laneCovered[i])
						{
							bonusEfficiency *= 0.4f;
						}
						// A unit fighting anything other than a wall is worth a quarter; this
						// reads getOpponents()[0], so it relies on a battling unit having at least
						// one opponent.
						if (refUnit.getBattleStatus() && refUnit.getOpponents()[0].getType() != Units.WALL)
						{
							bonusEfficiency *= 0.25f;
						}
						this.player_pop[i]++;
					}
					else
					{
						this.ai_pop[i]++;
					}
					break;
				}
				case Units.SPIRIT:
				{
					mod = this.baseModifier[0][section];
					float diff;
					if (section == this.baseModifier[0].Length - 1)
					{
						diff = mod;
					}
					else
					{
						diff = this.baseModifier[0][section + 1] - this.baseModifier[0][section];
					}
					if (refUnit.getPlayer() == Players.PLAYER)
					{
						bonusEfficiency = mod;
						bonusEfficiency += sectionPercentage * diff;
						if (this.laneCovered[i])
						{
							bonusEfficiency *= 0.4f;
						}
						if (refUnit.getBattleStatus() && refUnit.getOpponents()[0].getType() != Units.WALL)
						{
							bonusEfficiency *= 0.25f;
						}
						this.player_pop[i]++;
					}
					else
					{
						this.ai_pop[i]++;
					}
					break;
				}
				case Units.ARCHER:
				{
					mod = this.baseModifier[1][section];
					float diff;
					if (section == this.baseModifier[1].Length - 1)
					{
						diff = mod;
					}
					else
					{
						diff = this.baseModifier[1][section + 1] - this.baseModifier[1][section];
					}
					if (refUnit.getPlayer() == Players.PLAYER)
					{
						bonusEfficiency = mod;
						bonusEfficiency += sectionPercentage * diff;
						// Archers differ from other types: cover only trims them to 80%, and an
						// uncovered lane multiplies them by 2.3.
						if (this.laneCovered[i])
						{
							bonusEfficiency *= 0.8f;
						}
						else
						{
							bonusEfficiency *= 2.3f;
						}
						if (refUnit.getBattleStatus() && refUnit.getOpponents()[0].getType() != Units.WALL)
						{
							bonusEfficiency *= 0.25f;
						}
						this.player_pop[i]++;
					}
					else
					{
						this.ai_pop[i]++;
						// Each AI archer in the lane adds a flat 15.
						bonusEfficiency += 15f;
					}
					break;
				}
				case Units.CAVALRY:
				{
					mod = this.baseModifier[2][section];
					float diff;
					if (section == this.baseModifier[2].Length - 1)
					{
						diff = mod;
					}
					else
					{
						diff = this.baseModifier[2][section + 1] - this.baseModifier[2][section];
					}
					if (refUnit.getPlayer() == Players.PLAYER)
					{
						bonusEfficiency = mod;
						bonusEfficiency += sectionPercentage * diff;
						if (this.laneCovered[i])
						{
							bonusEfficiency *= 0.5f;
						}
						if (refUnit.getBattleStatus() && refUnit.getOpponents()[0].getType() != Units.WALL)
						{
							bonusEfficiency *= 0.25f;
						}
						this.player_pop[i]++;
					}
					else
					{
						this.ai_pop[i]++;
					}
					break;
				}
				// Every player tower in the lane subtracts 25, so a heavily defended lane can fall
				// below the base of 25.
				case Units.TOWER:
					if (refUnit.getPlayer() == Players.PLAYER)
					{
						bonusEfficiency -= 25f;
					}
					break;
				}
				this.laneEfficiency[i] += bonusEfficiency;
			}
		}
		// Computed once and added equally to all lanes, so it raises the final rating without
		// changing which lane wins. At difficulty 0.5 it is 15 + Random.Range(0, 24), which gives
		// 15 to 38.
		float randomModifier = (1f - this.AIReference.AIDifficulty) * 30f + (float)UnityEngine.Random.Range(0, (int)((1f - this.AIReference.AIDifficulty) * 50f) - 1);
		for (int i = 0; i < 5; i++)
		{
			// When a lane has more than one unit and the last unit in its list is ENEMY, the lane
			// drops to a quarter unless player units outnumber AI units. With no counted AI units,
			// harmfulness stays at 2 and the penalty is skipped.
			if (AICardSolver.unitData[i].Count > 1)
			{
				if (AICardSolver.unitData[i][AICardSolver.unitData[i].Count - 1].getPlayer() == Players.ENEMY)
				{
					float harmfulness = 2f;
					if (this.ai_pop[i] > 0)
					{
						harmfulness = (float)this.player_pop[i] / (float)this.ai_pop[i];
					}
					if (harmfulness <= 1f)
					{
						this.laneEfficiency[i] *= 0.25f;
					}
				}
			}
			for (int k = 0; k < Global.window_game.burningAreas[i].Count; k++)
			{
				BurningArea burningArea = Global.window_game.burningAreas[i][k];
				// These factors compound for each burning area, so an area past 700 scaled units
				// multiplies the lane by 0.5 * 0.2 = 0.1.
				if (burningArea.pos.x > 500f * Global.INTERFACE_SCALE_RATIO)
				{
					this.laneEfficiency[i] *= 0.5f;
				}
				if (burningArea.pos.x > 700f * Global.INTERFACE_SCALE_RATIO)
				{
					this.laneEfficiency[i] *= 0.2f;
				}
			}
			int availableCards = this.AIReference.getAvailableCards((int)this.card);
			if (this.AIReference.pendingCard)
			{
				float rating = Utilities.constrain(5f + 5f * ((float)availableCards / (float)this.AIReference.cardCount), 5f, 10f);
				this.laneEfficiency[i] *= rating;
			}
			// A player building slot of 12 scales the lane down to 10%; otherwise an AI slot of 12
			// raises it by 10%.
			if (Global.window_game.getBuildingSlot(i) == 12)
			{
				this.laneEfficiency[i] *= 0.1f;
			}
			else if (Global.window_game.getAIBuildingSlot(i) == 12)
			{
				this.laneEfficiency[i] *= 1.1f;
			}
			this.laneEfficiency[i] += randomModifier;
		}
	}

	protected override void aggregate()
	{
		this.rating = this.laneEfficiency[0];
		this.selLane = 0;
		for (int i = 1; i < 5; i++)
		{
			// On an exact tie a coin flip decides, so later lanes win ties more often than a
			// uniform choice would give.
			if (this.laneEfficiency[i] > this.rating || (this.laneEfficiency[i] == this.rating && UnityEngine.Random.Range(0, 2) == 0))
			{
				this.rating = this.laneEfficiency[i];
				this.selLane = i;
			}
		}
		int cost = BuildingCardGenerator.prices[(int)this.card];
		// The affordability check uses mana with the magic discount, matching what applyCard charges.
		if ((float)this.AIReference.getMana() < (float)cost - this.AIReference.getMagicDiscount() * (float)cost)
		{
			this.rating = 0f;
		}
	}

	public override void applyCard()
	{
		for (int i = 0; i < this.AIReference.getUnlockedCards(); i++)
		{
			if (this.AIReference.cards[i].getType() == this.card)
			{
				// The card object is passed to addEnemy before its slot is overwritten with an
				// EmptyCard.
				Global.window_game.addEnemy(this.selLane, Units.SPIRIT, this.AIReference.cards[i]);
				this.AIReference.cards[i] = new EmptyCard(i, this.AIReference.getFaction());
				this.AIReference.cardCount--;
				this.AIReference.modifyAvailableCards((int)this.card, -1);
				int cost = BuildingCardGenerator.prices[(int)this.card];
				this.AIReference.decreaseMana((int)((float)cost - this.AIReference.getMagicDiscount() * (float)cost));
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
				TextController.instance.print((int)position.x - 30, (int)position.y - 50, this.getSection((int)position.x).ToString() + " - " + this.getSectionPercentage((int)position.x).ToString());
			}
		}
	}

	public void drawCover()
	{
		for (int i = 0; i < 5; i++)
		{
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
