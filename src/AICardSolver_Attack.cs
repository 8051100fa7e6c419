/*
 * Lets the AI merge this card into another card in its hand. aggregate rates it a fixed 3000 and
 * picks the first card in cards that accepts it, if research covers the discounted price.
 * applyCard then combines it into that card.
 */
using System;
using UnityEngine;

public class AICardSolver_Attack: AICardSolver
{
	Card selCard;
	
	public AICardSolver_Attack(AIController _AI, WindowGame.Cards _card)
			:base(_AI, _card)
	{
		
	}
	
	public override void calculateEfficiency()
	{
		aggregate();
	}
	
	public override void applyCard()
	{
		for(int i=0;i<AIReference.getUnlockedCards();i++)
		{
			if(AIReference.cards[i].getType()==card)
			{
				//card was pulverized
				if(selCard.Combine(card))
				{
					AIReference.cards[i] = new EmptyCard(i, AIReference.getFaction());
					AIReference.cardCount--;
					
					AIReference.modifyAvailableCards((int)card, -1);
					
					int cost = BuildingCardGenerator.prices[(int)card];
					AIReference.decreaseResearch((int)(cost-AIReference.getMilDiscount()*cost));
					
					AIReference.setActionDelay(0.5f + Utilities.constrain(UnityEngine.Random.value, 0, 0.5f));
				
					break;
				}
			}
		}
	}
	
	public override Card getSelCard()
	{
		return selCard;
	}
	
	protected override void aggregate()
	{
		rating = 0;
		
		// Every slot is searched, not only unlocked ones. rating stays 0 if no card fits.
		for(int i=0;i<AIReference.cards.Length;i++)
		{
			int cost = BuildingCardGenerator.prices[(int)card];
			
			if(AIReference.cards[i].allowsCombining(card) && AIReference.getResearch() >= (cost - AIReference.getUnitDiscount()*cost))
			{
				rating = 3000;
				selCard = AIReference.cards[i];
				
				break;
			}
		}
	}
	
	public override void drawDebug()
	{
		
	}
}
