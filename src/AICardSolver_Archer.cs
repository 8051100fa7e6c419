/*
 * Scores the five lanes for placing an AI archer, then spawns one in the best lane.
 * calculateEfficiency refreshes cover, rebuilds lane scores from the units in unitData, and
 * aggregate writes the top lane to selLane and its score to rating, setting rating to 0 when gold
 * is short. applyCard reads selLane from the last run, so calculateEfficiency must come first. It
 * spends the first matching unlocked card and charges the discounted gold price.
 */
using System;
using UnityEngine;

public class AICardSolver_Archer: AICardSolver
{	
	//DEBUG
	readonly bool DRAW_SECTION_PROGRESS = false;
	readonly bool DRAW_COVER_LANES = false;
	readonly bool DRAW_LANE_RATING = false;
	
	//weight of lanes based on player control
	private readonly float BASIC_LANE_EFFICIENCY = 25.0f;
	
	//lanes with highest efficiency
	private int selLane;
	
	//lanevalues
	private float[] laneEfficiency = new float[5];
	
	//population on lane
	private int[] player_pop = new int[5];
	private int[] ai_pop = new int[5];
	
	/// <summary>
	/// Rows are indexed by unit kind and columns by the section from getSection. A unit's score
	/// moves from its section's value toward the next section's value by sectionPercentage.
	/// </summary>
	private float[][] baseModifier = new float[][]{
			new float[]{40.0f, 70f, 100f, 70f, 40f, 70f, 70f, 70f},//infantry
			new float[]{30.0f, 50f, 70f, 80f, 85f, 90f, 100f, 130f},//archers
			new float[]{50.0f, 100f, 90f, 70f, 40f, 30f, 50f, 50f},//cavalry
	};
	
	public AICardSolver_Archer(AIController _AI, WindowGame.Cards _card)
			:base(_AI, _card)
	{
		
	}
	
	public override void calculateEfficiency()
	{
		updateCover();
		generateLaneEfficiencies();
		aggregate();
	}
	
	public void generateLaneEfficiencies()
	{
		for(int i=0;i<5;i++)
		{
			player_pop[i] = 0;
			ai_pop[i] = 0;
			
			laneEfficiency[i] = BASIC_LANE_EFFICIENCY;
		}
		
		for(int line=0;line<5;line++)
		{
			for(int i=0;i<unitData[line].Count;i++)
			{
				Unit unit = unitData[line][i].getRef();
				
				int section = getSection((int)unit.getPosX());
				float sectionPercentage = getSectionPercentage((int)unit.getPosX());
				
				float temp = 0.0f;
				float mod = 0.0f;
				
				switch(unit.getType())
				{
				case WindowGame.Units.INFANTRY:
				case WindowGame.Units.SPIRIT:
					mod = baseModifier[0][section];
					
					float sectionBorder;
					
					if(section==(baseModifier[0].Length-1))
					{
						sectionBorder = mod;
					}
					else
					{
						// Infantry in section 1 at 0.5 scores 70 + 0.5 × 30 = 85, or 102 if it is
						// in battle.
						sectionBorder = baseModifier[0][section+1] - baseModifier[0][section];
					}
					
					
					if((int)unit.getPlayer()==(int)WindowGame.Players.PLAYER)
					{
						temp = mod;
						temp += sectionPercentage * sectionBorder;
						
						if(unit.getBattleStatus()) temp *= 1.2f;
						
						player_pop[line]++;
					}
					else
					{
						ai_pop[line]++;
						
						// An AI infantry or spirit adds 5 to its lane and neighbours. An AI archer
						// below subtracts 5, which lowers lanes that already hold AI archers.
						temp += 5;
					}
					break;
					
				case WindowGame.Units.ARCHER:
					mod = baseModifier[1][section];
					
					// The last section has no next value, so the step is the value itself: an
					// archer in section 7 at 0.5 scores 130 + 0.5 × 130 = 195.
					if(section==(baseModifier[1].Length-1))
					{
						sectionBorder = mod;
					}
					else
					{
						sectionBorder = baseModifier[1][section+1] - baseModifier[1][section];
					}
					
					if((int)unit.getPlayer()==(int)WindowGame.Players.PLAYER)
					{
						temp = mod;
						temp += sectionPercentage * sectionBorder;
						
						if(unit.getBattleStatus()) temp *= 1.2f;
						
						player_pop[line]++;
					}
					else
					{
						ai_pop[line]++;
						
						temp -= 5;
					}
					
					break;
					
				case WindowGame.Units.CAVALRY:
					mod = baseModifier[2][section];
					
					if(section==(baseModifier[2].Length-1))
					{
						sectionBorder = mod;
					}
					else
					{
						sectionBorder = baseModifier[2][section+1] - baseModifier[2][section];
					}
					
					if((int)unit.getPlayer()==(int)WindowGame.Players.PLAYER)
					{
						temp = mod;
						temp += sectionPercentage * sectionBorder;
						
						if(unit.getBattleStatus()) temp *= 1.2f;
						
						player_pop[line]++;
					}
					else
					{
						ai_pop[line]++;
					}
					
					break;
					
				// A player tower subtracts 25. An AI tower that is not manned adds 100 to its own
				// lane only.
				case WindowGame.Units.TOWER:
					if((int)unit.getPlayer()==(int)WindowGame.Players.PLAYER)
					{
						temp -= 25;
					}
					else
					{
						if(!((UnitTower)unit).manned)
						{
							temp += 100;
						}
					}
					break;
					
				default:
					break;
				}
				
				// For non-tower units, positive scores reach the neighbouring lanes at 1.25 times
				// the own-lane amount. Negative scores hit the own lane at 1.25 times and the
				// neighbours at full value. Lanes 0 and 4 have one neighbour.
				if(temp>=0)
				{
					if(unit.getType()==WindowGame.Units.TOWER)
					{
						laneEfficiency[line] += temp;
					}
					else
					{
						if(line-1>=0) laneEfficiency[line-1] += temp*1.25f;
						laneEfficiency[line] += temp;
						if(line+1<=4) laneEfficiency[line+1] += temp*1.25f;
					}
				}
				else
				{
					if(line-1>=0) laneEfficiency[line-1] += temp;
						laneEfficiency[line] += temp*1.25f;
					if(line+1<=4) laneEfficiency[line+1] += temp;
				}
			}
		}
		
		
		// Lower difficulty adds more: 0.5 gives 15 plus an integer from 0 to 24, and 1.0 gives 0.
		// It is added to every lane, so it shifts the rating but not the lane order.
		float AIEeffMod = ((1.0f-AIReference.AIDifficulty) * 30f) +
			UnityEngine.Random.Range(0, (int)((1.0f-AIReference.AIDifficulty) * 50f));
		
		for(int i=0;i<5;i++)
		{
			if(i>=1&&i<=3)
				laneEfficiency[i]+=5;
			
			for(int j=0;j<Global.window_game.burningAreas[i].Count;j++)
			{
				BurningArea area = Global.window_game.burningAreas[i][j];
				
				// Each burning area past 600 scaled units halves the lane. An area past 700 also
				// multiplies by 0.2, for 0.1 in all, and several areas compound.
				if(area.pos.x>600f*Global.INTERFACE_SCALE_RATIO)
				{
					laneEfficiency[i] *= 0.5f;
				}
				
				if(area.pos.x>700f*Global.INTERFACE_SCALE_RATIO)
				{
					laneEfficiency[i] *= 0.2f;
				}
			}
			
			if(ai_pop[i]>player_pop[i])
			{
				// 5% off for each AI unit above the player count, capped at 20%: 3 AI units
				// against 1 player unit gives ×0.9.
				laneEfficiency[i] *= (1 - Utilities.constrain((ai_pop[i]-player_pop[i])*0.05f, 0, 0.2f));
			}
			
			if(AIReference.pendingCard)
			{
				int availableCards = AIReference.getAvailableCards((int)card);
				
				// With 2 of 4 held cards being this card, the factor is 5 + 5 × 0.5 = 7.5.
				float factor = Utilities.constrain(5 + 5*((float)availableCards/(float)(AIReference.cardCount)),5,10);

				laneEfficiency[i] *= factor;
			}
			
			// A player banner cuts the lane to a tenth. An AI banner counts only where there is no
			// player banner.
			if(Global.window_game.getBuildingSlot(i) == (int)WindowGame.Buildings.BANNER)
			{
				laneEfficiency[i] *= 0.1f;
			}
			else if(Global.window_game.getAIBuildingSlot(i) == (int)WindowGame.Buildings.BANNER)
			{
				laneEfficiency[i] *= 1.1f;
			}
			
			laneEfficiency[i] += AIEeffMod;
		}
	}
	
	protected override void aggregate()
	{
		rating = laneEfficiency[0];
		selLane = 0;
		
		for(int i=1;i<5;i++)
		{
			// Ties are settled by a coin flip, so a later lane with an equal score can take the
			// pick.
			if(laneEfficiency[i] > rating || (laneEfficiency[i] == rating && UnityEngine.Random.Range(0,2)==0))
			{
				rating = laneEfficiency[i];
				selLane = i;
			}
		}
		
		//if there is not enough gold to make the card, set rating for this card to 0
		int basePrice = BuildingCardGenerator.prices[(int)card];
		
		// Price 100 with discount 0.25 needs 75 gold.
		if(AIReference.getGold() < (basePrice - AIReference.getUnitDiscount()*basePrice))
		{
			rating = 0;
		}
	}
	
	public override void applyCard()
	{
		// Only unlocked slots are searched. If no slot holds this card type, nothing is spent.
		for(int i=0;i<AIReference.getUnlockedCards();i++)
		{
			if(AIReference.cards[i].getType()==card)
			{
				Global.window_game.addEnemy(selLane, WindowGame.Units.ARCHER, AIReference.cards[i]);
				

				AIReference.cards[i] = new EmptyCard(i, AIReference.getFaction());
				AIReference.cardCount--;
				
				AIReference.modifyAvailableCards((int)card, -1);
				
				int cost = BuildingCardGenerator.prices[(int)card];
				AIReference.decreaseGold((int)(cost-AIReference.getUnitDiscount()*cost));
				
				AIReference.setActionDelay(0.5f + Utilities.constrain(UnityEngine.Random.value, 0, 0.5f));
				
				break;
			}
		}
	}
	
	public override void drawDebug()
	{
		// The flags are readonly and false, so nothing is drawn unless they are changed here.
		if(DRAW_SECTION_PROGRESS) drawSections();
		if(DRAW_COVER_LANES) drawCover();
		if(DRAW_LANE_RATING) drawLaneRating();
	}
	
	public void drawSections()
	{
		for(int i=0;i<5;i++)
		{
			for(int j=0;j<unitData[i].Count;j++)
			{
				Vector2 pos = unitData[i][j].getPosition();
				
				TextController.instance.print((int)pos.x-30, (int)pos.y-50, getSection((int)pos.x) + " - " + getSectionPercentage((int)pos.x));
			}
		}
	}
	
	public void drawCover()
	{
		for(int i=0;i<5;i++)
		{
			// One row per lane, 80 units apart from y = 110. drawLaneRating prints at the same
			// positions.
			TextController.instance.print(300, 110+80*i , "Covered: " + laneCovered[i]);
		}
	}
	
	public void drawLaneRating()
	{
		for(int i=0;i<5;i++)
		{
			TextController.instance.print(300, 110+80*i , "Rating: " + laneEfficiency[i]);
		}
	}
}
