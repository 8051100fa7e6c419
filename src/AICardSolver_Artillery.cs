/*
 * Rates each lane for the AI's artillery card by the most threatening player unit in it, then
 * deploys the card at that unit's x position. generateLaneEfficiencies keeps each lane's best
 * score in testEfficiency and its position in lanePos, copies that score into laneEfficiency, then
 * applies the pending-card and banner multipliers. aggregate moves the chosen lane and position
 * into selLane and selPos and sets rating to 0 when gold is short. applyCard uses those values, so
 * calculateEfficiency must run first. No cover update or difficulty offset is applied here.
 */
using System;
using UnityEngine;

public class AICardSolver_Artillery: AICardSolver
{	
	//DEBUG
	readonly bool DRAW_SECTION_PROGRESS = false;
	readonly bool DRAW_COVER_LANES = false;
	readonly bool DRAW_LANE_RATING = false;
	
	//weight of lanes based on player control
	private readonly float BASIC_LANE_EFFICIENCY = 10.0f;
	
	private int selLane;
	private int selPos;
	
	//lanevalues
	private float[] laneEfficiency = new float[5];
	
	//current lanevalues
	private float[] testEfficiency = new float[5];
	
	//current lane position of target
	private int[] lanePos = new int[5];
	
	//population on lane
	private int[] player_pop = new int[5];
	private int[] ai_pop = new int[5];
	
	/// <summary>
	/// The three rows hold the same values, so unit kind does not change the section value. It
	/// stays at 40 up to section 4 and rises to 100 by section 7.
	/// </summary>
	private float[][] baseModifier = new float[][]{
			new float[]{40.0f, 40f, 40f, 40f, 40f, 50f, 80f, 100f},//infantry
			new float[]{40.0f, 40f, 40f, 40f, 40f, 50f, 80f, 100f},//archers
			new float[]{40.0f, 40f, 40f, 40f, 40f, 50f, 80f, 100f},//cavalry
	};
	
	public AICardSolver_Artillery(AIController _AI, WindowGame.Cards _card)
			:base(_AI, _card)
	{
		
	}
	
	public override void calculateEfficiency()
	{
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
			testEfficiency[i] = BASIC_LANE_EFFICIENCY;
			
			// This is the target position used when no unit beats the base score: a random x
			// between 150 and 500, scaled.
			lanePos[i] = (int)(150.0f*Global.INTERFACE_SCALE_RATIO + UnityEngine.Random.Range(0.0f,350.0f*Global.INTERFACE_SCALE_RATIO));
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
				float sectionBorder;
				// For player units, proximity adds 40 at 1 and 150 at 2 or more.
				int proximity = unitData[line][i].getProximity();
				
				switch(unit.getType())
				{
				case WindowGame.Units.INFANTRY:
					mod = baseModifier[0][section];
					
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
						// Infantry in section 6 at 0.5 scores 80 + 0.5 × 20 = 90, or 240 with
						// proximity 2.
						temp += sectionPercentage * sectionBorder;
						
						if(proximity==1) temp += 40f;
						if(proximity>=2) temp += 150f;
						
						// Greater-or-equal keeps the last of equally scored units. A unit must
						// reach the base 10 to move the target.
						if(temp >= testEfficiency[line])
						{
							testEfficiency[line] = temp;
							lanePos[line] = (int)unit.getPosX();
						}
						
						player_pop[line]++;
					}
					else
					{
						ai_pop[line]++;
					}
					break;
					
				case WindowGame.Units.SPIRIT:
					mod = baseModifier[0][section];
					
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
						
						if(proximity==1) temp += 40f;
						if(proximity>=2) temp += 150f;
						
						// A spirit keeps a quarter of the score, so the spirit in the same spot
						// scores 60 instead of 240.
						temp *= 0.25f;
						
						if(temp >= testEfficiency[line])
						{
							testEfficiency[line] = temp;
							lanePos[line] = (int)unit.getPosX();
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
						
						if(proximity==1) temp += 40f;
						if(proximity>=2) temp += 150f;
						
						if(temp >= testEfficiency[line])
						{
							testEfficiency[line] = temp;
							lanePos[line] = (int)unit.getPosX();
						}
						
						player_pop[line]++;
					}
					else
					{
						ai_pop[line]++;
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
						
						if(proximity==1) temp += 40f;
						if(proximity>=2) temp += 150f;
						
						if(temp >= testEfficiency[line])
						{
							testEfficiency[line] = temp;
							lanePos[line] = (int)unit.getPosX();
						}
						
						player_pop[line]++;
					}
					else
					{
						ai_pop[line]++;
					}
					
					break;
					
				case WindowGame.Units.TOWER:
					// Only player towers are scored: a manned one starts at 50, and proximity adds
					// 50 or 170. AI towers leave temp at 0 and are never compared.
					if((int)unit.getPlayer()==(int)WindowGame.Players.PLAYER)
					{
						if(((UnitTower)unit).manned)
						{
							temp += 50;
						}
						
						if(proximity==1) temp += 50f;
						if(proximity>=2) temp += 170f;
						
						if(temp >= testEfficiency[line])
						{
							testEfficiency[line] = temp;
							lanePos[line] = (int)unit.getPosX();
						}
					}
					
					break;
					
				default:
					break;
				}
				
			}
			
			// The lane value is the best single target's score, not a sum. It stays 10 if no
			// player unit reached it.
			laneEfficiency[line] = testEfficiency[line];
		}
		
		for(int i=0;i<5;i++)
		{
			if(AIReference.pendingCard)
			{
				int availableCards = AIReference.getAvailableCards((int)card);
				
				// This is the same 5..10 factor as in the unit solvers: 1 of 5 held cards gives
				// ×6.
				float factor = Utilities.constrain(5 + 5*((float)availableCards/(float)(AIReference.cardCount)),5,10);

				laneEfficiency[i] *= factor;
			}
			
			// A player banner in the lane cuts it to 0.7.
			if(Global.window_game.getBuildingSlot(i) == (int)WindowGame.Buildings.BANNER)
			{
				laneEfficiency[i] *= 0.7f;
			}
			else if(Global.window_game.getAIBuildingSlot(i) == (int)WindowGame.Buildings.BANNER)
			{
				// Unlike the unit solvers, a lane with an own banner is cut hardest here, to 0.1 of
				// its value.
				laneEfficiency[i] *= 0.1f;
			}
		}
	}
	
	protected override void aggregate()
	{
		rating = laneEfficiency[0];
		selLane = 0;
		selPos = lanePos[0];
		
		for(int i=1;i<5;i++)
		{
			// The comparison is strict, so on a tie the lower lane and its position are kept.
			if(laneEfficiency[i] > rating)
			{
				rating = laneEfficiency[i];
				selLane = i;
				selPos = lanePos[i];
			}
		}
		
		//if there is not enough gold to make the card, set rating for this card to 0
		int basePrice = BuildingCardGenerator.prices[(int)card];
		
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
				// The card is deployed at selPos, the x of the target chosen for selLane, rather
				// than spawned as a unit.
				Global.window_game.AIDeployCard(card, selLane, selPos);
				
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
		// The flags are readonly and false, so no debug text is drawn unless they are changed
		// here.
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
