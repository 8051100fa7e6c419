/*
 * Scores the five lanes for placing an AI cavalry unit and spawns one in the best lane. After
 * updateCover, each player unit adds a section-based score to its own lane only. That score is
 * reduced when the lane is covered or the unit is fighting something other than a wall. Lane-wide
 * multipliers then handle AI-held lanes, fires, empty lanes, pending cards and banners. aggregate
 * keeps the top lane in selLane, and applyCard spends the first matching unlocked card there, so
 * calculateEfficiency must run first.
 */
using System;
using UnityEngine;

public class AICardSolver_Cavalry: AICardSolver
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
	/// Values start at 0, so player units in the first sections add little. Archers rise most
	/// steeply, up to 200 in section 7.
	/// </summary>
	private float[][] baseModifier = new float[][]{
			new float[]{0.0f, 5f, 10f, 15f, 20f, 25f, 50f, 100f},//infantry
			new float[]{0.0f, 10f, 30f, 40f, 50f, 100f, 150f, 200f},//archers
			new float[]{0.0f, 10f, 20f, 30f, 50f, 60f, 80f, 150f},//cavalry
	};
	
	public AICardSolver_Cavalry(AIController _AI, WindowGame.Cards _card)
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
						sectionBorder = baseModifier[0][section+1] - baseModifier[0][section];
					}
					
					
					if((int)unit.getPlayer()==(int)WindowGame.Players.PLAYER)
					{
						temp = mod;
						temp += sectionPercentage * sectionBorder;
						
						// Cover scales infantry by 0.4. Below, archers take 0.8 when covered but
						// 2.3 when not, and cavalry take 0.5.
						if(laneCovered[line]) temp *= 0.4f;
						
						if(unit.getBattleStatus())
						{
							// Only the first opponent is checked. A unit fighting a wall keeps its
							// full score.
							if(unit.getOpponents()[0].getType()!=WindowGame.Units.WALL)
							{
								temp *= 0.25f;
							}
						}
						
						player_pop[line]++;
					}
					else
					{
						ai_pop[line]++;
					}
					break;
					
				case WindowGame.Units.ARCHER:
					mod = baseModifier[1][section];
					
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
						
						if(laneCovered[line])
						{
							
							temp *= 0.8f;
						}
						else
						{
							// An archer in section 5 at 0.2 scores 100 + 0.2 × 50 = 110.
							// Uncovered, that becomes 253, and 63.25 if it is in battle with a
							// non-wall opponent.
							temp *= 2.3f;
						}
						
						if(unit.getBattleStatus())
						{
							if(unit.getOpponents()[0].getType()!=WindowGame.Units.WALL)
							{
								temp *= 0.25f;
							}
						}
						
						player_pop[line]++;
					}
					else
					{
						ai_pop[line]++;
						
						// Each AI archer adds 15 to its lane.
						temp += 15;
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
						
						if(laneCovered[line]) temp *= 0.5f;
						
						if(unit.getBattleStatus())
						{
							if(unit.getOpponents()[0].getType()!=WindowGame.Units.WALL)
							{
								temp *= 0.25f;
							}
						}
						
						player_pop[line]++;
					}
					else
					{
						ai_pop[line]++;
					}
					
					break;
					
				case WindowGame.Units.TOWER:
					if((int)unit.getPlayer()==(int)WindowGame.Players.PLAYER)
					{
						// A player tower takes 15 off its lane.
						temp -= 15;
					}
					break;
					
				default:
					break;
				}
				
				// Scores stay in their own lane and are not spread to neighbours.
				laneEfficiency[line] += temp;
			}
		}
		
		
		// At difficulty 0.5 this is 15 plus an integer from 0 to 23. It is added to every lane, so
		// it shifts the rating but not the lane order.
		float AIEeffMod = ((1.0f-AIReference.AIDifficulty) * 30f) +
			UnityEngine.Random.Range(0, (int)((1.0f-AIReference.AIDifficulty) * 50f) - 1);
		
		for(int i=0;i<5;i++)
		{
			// This applies when a lane holds at least two entries and its last entry belongs to
			// ENEMY. The lane drops to a quarter unless player units outnumber AI units. With no
			// AI units counted, popEff stays 2 and nothing changes.
			if(	unitData[i].Count > 1 &&
				unitData[i][unitData[i].Count-1].getPlayer() == WindowGame.Players.ENEMY)
			{
				float popEff = 2f;
				
				if(ai_pop[i]>0)
				{
					popEff = (float)player_pop[i] / (float)ai_pop[i];
				}
				
				if(popEff <= 1.0f)
				{
					laneEfficiency[i] *= 0.25f;
				}
			}
			
			for(int j=0;j<Global.window_game.burningAreas[i].Count;j++)
			{
				BurningArea area = Global.window_game.burningAreas[i][j];
				
				// Burning areas count from 450 here. An area past 700 cuts the lane to 0.1 in all.
				if(area.pos.x>450f*Global.INTERFACE_SCALE_RATIO)
				{
					laneEfficiency[i] *= 0.5f;
				}
				
				if(area.pos.x>700f*Global.INTERFACE_SCALE_RATIO)
				{
					laneEfficiency[i] *= 0.2f;
				}
			}
			
			// A lane with no player units is multiplied by 5 while playerCardNo is 0.
			if(player_pop[i]==0 && AICardSolver.playerCardNo==0)
			{
				laneEfficiency[i] *= 5f;
			}
			
			if(AIReference.pendingCard)
			{
				int availableCards = AIReference.getAvailableCards((int)card);
				
				float factor = Utilities.constrain(5 + 5*((float)availableCards/(float)(AIReference.cardCount)),5,10);

				laneEfficiency[i] *= factor;
			}
			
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
			// Ties go to a coin flip.
			if(laneEfficiency[i] > rating || (laneEfficiency[i] == rating && UnityEngine.Random.Range(0,2)==0))
			{
				rating = laneEfficiency[i];
				selLane = i;
			}
		}
		
		//if there is not enough gold to make the card, set rating for this card to 0
		int basePrice = BuildingCardGenerator.prices[(int)card];
		
		// Price 80 with discount 0.5 needs 40 gold.
		if(AIReference.getGold() < (basePrice - AIReference.getUnitDiscount()*basePrice))
		{
			rating = 0;
		}
	}
	
	public override void applyCard()
	{
		for(int i=0;i<AIReference.getUnlockedCards();i++)
		{
			if(AIReference.cards[i].getType()==card)
			{
				Global.window_game.addEnemy(selLane, WindowGame.Units.CAVALRY, AIReference.cards[i]);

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
