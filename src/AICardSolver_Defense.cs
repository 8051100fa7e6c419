/*
 * Offers this card only as something to merge into another card the AI holds. calculateEfficiency
 * runs aggregate, which sets a fixed rating of 3000 and remembers selCard when a held card accepts
 * this one and research covers the discounted price; otherwise rating stays 0. applyCard then
 * combines into selCard and, only if Combine succeeds, clears the slot and pays research.
 */
using UnityEngine;
using System;

public class AICardSolver_Defense: AICardSolver
{
    private Card selCard;

    public AICardSolver_Defense(AIController _AI, WindowGame.Cards _card): base(_AI, _card) {

    }

    public override void calculateEfficiency()
    {
        aggregate();
    }

    public override void applyCard() {
        // Find Index of card in unlocked cards
        for (int i = 0; i < AIReference.getUnlockedCards(); i++) {
            if (AIReference.cards[i].getType() == card) {
                // If Combine returns false, the loop goes on to any later slot holding the same
                // card.
                if (selCard.Combine(card))
                {
                    // FINALLY update the rest
                    AIReference.cards[i] = new EmptyCard(i, AIReference.getFaction());
                    AIReference.cardCount--;

                    // Update available cards
                    AIReference.modifyAvailableCards((int)card, -1);

                    int initCost = BuildingCardGenerator.prices[(int)card];
                    AIReference.decreaseResearch((int)(initCost - AIReference.getMilDiscount()*initCost));

                    // Set New Delay
                    AIReference.setActionDelay(0.5f + Utilities.constrain(UnityEngine.Random.value,0,0.5f));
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
        for (int i = 0; i < AIReference.cards.Length; i++) {
            // Check pricing
            int initCost = BuildingCardGenerator.prices[(int)card];
            // Scans the whole cards array, not just the unlocked slots, and keeps the first match.
            if (AIReference.cards[i].allowsCombining(card) && AIReference.getResearch() >= initCost-AIReference.getUnitDiscount()*initCost)
            {
                rating = 3000;
                selCard = AIReference.cards[i];
                break;
            }
        }
    }

    public override void drawDebug() {

    }
}
