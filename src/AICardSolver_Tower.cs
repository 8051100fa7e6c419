/*
 * Chooses a lane and a section slot in which the AI builds a tower, priced in gold with the unit
 * discount. generateLaneEfficiencies scores each lane from the player's advancing units, records a
 * slot from their sections, then shifts that slot past occupied lane_collision cells. Lanes whose
 * slot stays blocked are zeroed. aggregate takes the highest lane along with its slot, and
 * applyCard places the tower there.
 */
using System;
using UnityEngine;
using static WindowGame;

public class AICardSolver_Tower : AICardSolver
{
	private int selLane;

	private int selSlot;

	private readonly bool DRAW_SECTION_PROGRESS;

	private readonly bool DRAW_COVER_LANES;

	private readonly bool DRAW_LANE_RATING;

	private readonly float BASIC_LANE_EFFICIENCY = 25f;

	private float[] laneEfficiency = new float[5];

	/// <summary>
	/// Candidate section for each lane, reset to 4 on every call. The unit scan overwrites it with
	/// the section of the last PLAYER unit visited in that lane.
	/// </summary>
	private int[] laneSlot = new int[]
	{
		4,
		4,
		4,
		4,
		4
	};

	private int[] player_pop = new int[5];

	private int[] ai_pop = new int[5];

	private float[][] baseModifier = new float[][]
	{
		new float[]
		{
			10f,
			20f,
			30f,
			40f,
			60f,
			110f,
			140f,
			170f
		},
		new float[]
		{
			10f,
			20f,
			30f,
			40f,
			60f,
			110f,
			140f,
			170f
		},
		new float[]
		{
			10f,
			20f,
			30f,
			40f,
			60f,
			110f,
			140f,
			170f
		}
	};

	public AICardSolver_Tower(AIController _AI, Cards _card) : base(_AI, _card)
	{
	}

	public override void calculateEfficiency()
	{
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
			this.laneSlot[i] = 4;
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
						// Units already in battle count at a quarter; the health factor that
						// follows is clamped to between 0.5 and 1.
						if (refUnit.getBattleStatus())
						{
							bonusEfficiency *= 0.25f;
						}
						bonusEfficiency *= Utilities.constrain((float)(refUnit.getHealth() / 5), 0.5f, 1f);
						this.laneSlot[i] = section;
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
						if (refUnit.getBattleStatus())
						{
							bonusEfficiency *= 0.25f;
						}
						bonusEfficiency *= Utilities.constrain((float)(refUnit.getHealth() / 5), 0.5f, 1f);
						this.laneSlot[i] = section;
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
						if (refUnit.getBattleStatus())
						{
							bonusEfficiency *= 0.25f;
						}
						bonusEfficiency *= Utilities.constrain((float)(refUnit.getHealth() / 5), 0.5f, 1f);
						this.laneSlot[i] = section;
						this.player_pop[i]++;
					}
					else
					{
						this.ai_pop[i]++;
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
						if (refUnit.getBattleStatus())
						{
							bonusEfficiency *= 0.25f;
						}
						// Cavalry uses a divisor of 8 instead of 5 in its health factor.
						bonusEfficiency *= Utilities.constrain((float)(refUnit.getHealth() / 8), 0.5f, 1f);
						this.laneSlot[i] = section;
						this.player_pop[i]++;
					}
					else
					{
						this.ai_pop[i]++;
					}
					break;
				}
				}
				this.laneEfficiency[i] += bonusEfficiency;
			}
		}
		for (int i = 0; i < 5; i++)
		{
			// Lanes 1–3 get +5, and lane 2 gets a further +3, so the middle lane starts 8 above
			// the outer lanes.
			if (i >= 1 && i <= 3)
			{
				this.laneEfficiency[i] += 5f;
			}
			if (i == 2)
			{
				this.laneEfficiency[i] += 3f;
			}
			if (this.AIReference.pendingCard)
			{
				int availableCards = this.AIReference.getAvailableCards((int)this.card);
				float rating = Utilities.constrain(5f + 5f * ((float)availableCards / (float)this.AIReference.cardCount), 5f, 10f);
				this.laneEfficiency[i] *= rating;
			}
			// A building slot value of 12 on either side scales the lane to 10%.
			if (Global.window_game.getBuildingSlot(i) == 12)
			{
				this.laneEfficiency[i] *= 0.1f;
			}
			else if (Global.window_game.getAIBuildingSlot(i) == 12)
			{
				this.laneEfficiency[i] *= 0.1f;
			}
			// Towers are never placed before section 4.
			if (this.laneSlot[i] < 4)
			{
				this.laneSlot[i] = 4;
			}
			// From an occupied slot, the scan moves forward to the first free cell below 8; if
			// every cell is occupied, the slot stays blocked and the check below zeroes the lane.
			if (Global.window_game.lane_collision[i][this.laneSlot[i]] == 1)
			{
				for (int j = this.laneSlot[i]; j < 8; j++)
				{
					if (Global.window_game.lane_collision[i][j] == 0)
					{
						this.laneSlot[i] = j;
						break;
					}
				}
			}
			// The scan walks unitData from the end of the list backward and stops at the first
			// unit whose section lies before the slot. Any idle archer found before that point, of
			// either side, triples the lane once.
			for (int k = AICardSolver.unitData[i].Count - 1; k >= 0; k--)
			{
				Unit refUnit = AICardSolver.unitData[i][k].getRef();
				int section = this.getSection((int)refUnit.getPosX());
				if (section < this.laneSlot[i])
				{
					break;
				}
				if (refUnit.getType() == Units.ARCHER && !refUnit.getBattleStatus())
				{
					this.laneEfficiency[i] *= 3f;
					break;
				}
			}
			if (Global.window_game.lane_collision[i][this.laneSlot[i]] == 1)
			{
				this.laneEfficiency[i] = 0f;
			}
		}
	}

	protected override void aggregate()
	{
		// The strict > keeps the lowest-numbered lane on ties, and selSlot always follows the
		// chosen lane.
		this.rating = this.laneEfficiency[0];
		this.selLane = 0;
		this.selSlot = this.laneSlot[0];
		for (int i = 1; i < 5; i++)
		{
			if (this.laneEfficiency[i] > this.rating)
			{
				this.rating = this.laneEfficiency[i];
				this.selLane = i;
				this.selSlot = this.laneSlot[i];
			}
		}
		int cost = BuildingCardGenerator.prices[(int)this.card];
		// A tower is paid in gold with the unit discount, the same amounts applyCard deducts.
		if ((float)this.AIReference.getGold() < (float)cost - this.AIReference.getUnitDiscount() * (float)cost)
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
				// This addEnemy overload takes the slot index, so the tower lands on the section
				// chosen in generateLaneEfficiencies.
				Global.window_game.addEnemy(this.selLane, Units.TOWER, this.selSlot, this.AIReference.cards[i]);
				this.AIReference.cards[i] = new EmptyCard(i, this.AIReference.getFaction());
				this.AIReference.cardCount--;
				this.AIReference.modifyAvailableCards((int)this.card, -1);
				int cost = BuildingCardGenerator.prices[(int)this.card];
				this.AIReference.decreaseGold((int)((float)cost - this.AIReference.getUnitDiscount() * (float)cost));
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
