/*
 * Rates and applies a card that is merged into another card already held instead of being deployed
 * on the board. aggregate searches the whole card array for the first card that accepts this one
 * and checks that research covers the discounted cost. A match gives a fixed rating of 3000 and is
 * stored in selCard, which applyCard then combines with and getSelCard exposes. The research
 * charged in applyCard uses the military discount.
 */
using System;
using UnityEngine;
using static WindowGame;

public class AICardSolver_Speed : AICardSolver
{
	/// <summary>
	/// Target card from the last aggregate that found a match; a failed search leaves the previous
	/// value in place.
	/// </summary>
	private Card selCard;

	public AICardSolver_Speed(AIController _AI, Cards _card) : base(_AI, _card)
	{
	}

	public override void calculateEfficiency()
	{
		this.aggregate();
	}

	public override void applyCard()
	{
		for (int i = 0; i < this.AIReference.getUnlockedCards(); i++)
		{
			// Because of &&, Combine runs only on slots holding this card type. If it returns
			// false, the loop moves on and tries Combine again with the next matching slot.
			if (this.AIReference.cards[i].getType() == this.card && this.selCard.Combine(this.card))
			{
				this.AIReference.cards[i] = new EmptyCard(i, this.AIReference.getFaction());
				this.AIReference.cardCount--;
				this.AIReference.modifyAvailableCards((int)this.card, -1);
				int cost = BuildingCardGenerator.prices[(int)this.card];
				this.AIReference.decreaseResearch((int)((float)cost - this.AIReference.getMilDiscount() * (float)cost));
				this.AIReference.setActionDelay(0.5f + Utilities.constrain(UnityEngine.Random.value, 0f, 0.5f));
				break;
			}
		}
	}

	public override Card getSelCard()
	{
		return this.selCard;
	}

	protected override void aggregate()
	{
		this.rating = 0f;
		// The search covers every slot in cards, not just the unlocked ones, and stops at the
		// first match.
		for (int i = 0; i < this.AIReference.cards.Length; i++)
		{
			int cost = BuildingCardGenerator.prices[(int)this.card];
			if (this.AIReference.cards[i].allowsCombining(this.card) && (float)this.AIReference.getResearch() >= (float)cost - this.AIReference.getUnitDiscount() * (float)cost)
			{
				this.rating = 3000f;
				this.selCard = this.AIReference.cards[i];
				break;
			}
		}
	}

	public override void drawDebug()
	{
	}
}
