/*
 * Rates and applies a card that merges into another card in the AI's hand. aggregate finds the
 * first card in the whole array that allows combining and is affordable in research, then sets
 * selCard with a flat rating of 3000. With no match, the rating stays at 0. applyCard combines
 * this card into selCard, frees its own slot and deducts research after the military discount.
 */
using System;
using UnityEngine;
using static WindowGame;

public class AICardSolver_Training2 : AICardSolver
{
	/// <summary>
	/// The merge target chosen by aggregate; it is left unchanged when no card matches.
	/// </summary>
	private Card selCard;

	public AICardSolver_Training2(AIController _AI, Cards _card) : base(_AI, _card)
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
			// The && means Combine is called only on slots holding this card type, and a false
			// result moves the loop on to the next such slot.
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
		// Every slot in cards is searched, not only the unlocked ones, and the first match wins.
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
