/*
 * An upgradeable card-producing building for the military branch. The constructor always offers
 * infantry training and adds further cards only for abilities the owner holds. It may also grant a
 * build-time discount from the loyal army ability, and only the human player's cards get menu
 * buttons. upgrade, accepted below level 2, raises the owner's military discount and unlocked-card
 * count and adds 0.1 build-time discount per step, with three more possible cards on the first
 * step. kill takes the military discount back. Effects go to the window state for the player and
 * to the AI object otherwise.
 */
using UnityEngine;

public class BuildingMilitaryAcademy : BuildingCardGenerator
{

	
	public BuildingMilitaryAcademy(WindowGame.Players _player, int _slot) : base (_player, _slot)
	{


		bUpgradeable = true;
        type = WindowGame.Buildings.SCHOOL1;


		resType = ResourceType.COOKIES;

		//Add cards
		initCardMenu();

		// Created after initCardMenu and before any card is added; updateTotalOdds at the end
		// depends on it.
		cardOdds = new System.Collections.Generic.List<CardOdds>();

        if (player == WindowGame.Players.PLAYER)
        {
            // Infantry training needs no ability, so from here on the list is never empty for
            // either side.
            cardOdds.Add(new CardOdds(WindowGame.Cards.K_TRAINING_INFANTRY));
            addCardButton(faction, WindowGame.Cards.K_TRAINING_INFANTRY, 1);

            if (Global.player.getAbility(Player.Abilities.TRAINING_ARCHERS_UNLOCK) == 1)
            {
                cardOdds.Add(new CardOdds(WindowGame.Cards.K_TRAINING_ARCHER));
                addCardButton(faction, WindowGame.Cards.K_TRAINING_ARCHER, 2);
            }

            if (Global.player.getAbility(Player.Abilities.TRAINING_CAVALRY_UNLOCK) == 1)
            {
                cardOdds.Add(new CardOdds(WindowGame.Cards.K_TRAINING_CAVALRY));
                addCardButton(faction, WindowGame.Cards.K_TRAINING_CAVALRY, 3);
            }

            if (Global.player.getAbility(Player.Abilities.CONVERT_UNLOCK) == 1)
            {
                cardOdds.Add(new CardOdds(WindowGame.Cards.K_CONVERSION));
                addCardButton(faction, WindowGame.Cards.K_CONVERSION, 4);
            }

            // Adds 0.04 per MARTIAL-branch ability, with 0.02 more at exactly 12: 5 abilities give
            // 0.20, and 12 give 0.48 + 0.02 = 0.50. This comes on top of the 0.1 each upgrade
            // adds.
            if (Global.player.getAbility(Player.Abilities.LOYAL_ARMY) == 1)
            {
                int abilitiesNo = Global.player.getAbilitiesNo(Card.SkillBranch.MARTIAL);
                buildTimeDiscount += abilitiesNo * 0.04f;

                if (abilitiesNo == 12)
                    buildTimeDiscount += 0.02f;
            }
        }
        else
        {
            // The AI gets the same cards, built from its cardOddsArray, with no buttons.
            cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.K_TRAINING_INFANTRY));

            if (Global.window_game.getAI().getAIAbility(Player.Abilities.TRAINING_ARCHERS_UNLOCK) == 1)
            {
                cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.K_TRAINING_ARCHER));
            }

            if (Global.window_game.getAI().getAIAbility(Player.Abilities.TRAINING_CAVALRY_UNLOCK) == 1)
            {
                cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.K_TRAINING_CAVALRY));
            }

            if (Global.window_game.getAI().getAIAbility(Player.Abilities.CONVERT_UNLOCK) == 1)
            {
                cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.K_CONVERSION));
            }

            if (Global.window_game.getAI().getAIAbility(Player.Abilities.LOYAL_ARMY) == 1)
            {
                int abilitiesNo = Global.window_game.getAI().getAIAbilitiesNo(Card.SkillBranch.MARTIAL);
                buildTimeDiscount += abilitiesNo * 0.04f;

                if (abilitiesNo == 12)
                    buildTimeDiscount += 0.02f;
            }
        }



		// The texture name is the type name minus its last character plus level + 1, so SCHOOL1 at
		// level 0 gives "school1" after texName.
		fullTexName = texName + type.ToString().ToLower().Substring(0,type.ToString().Length-1) + (level + 1).ToString();
	
		initAnimMesh();
		initConstruction();
        processPayment();
		
		updateTotalOdds();

	}

	/// <summary>
	/// Takes back the military discount its upgrades granted: 0.05 at level 1 and 0.1 at level 2.
	/// </summary>
	public override void kill()
	{
        if (player == WindowGame.Players.PLAYER)
        {
            if (level == 1)
            {
                Global.window_game.modifyMilDiscount(-0.05f);
            }

            if (level == 2)
            {
                Global.window_game.modifyMilDiscount(-0.1f);
            }
        }
        else
        {
            if (level == 1)
            {
                Global.window_game.getAI().modifyMilDiscount(-0.05f);
            }

            if (level == 2)
            {
                Global.window_game.getAI().modifyMilDiscount(-0.1f);
            }
        }
	}


	public override void upgrade()
	{

		// Ignored while inactive; at level 2 or above the level check below does nothing.
		if (!isActive())
			return;
							

		if (level < 2)
		{
            // The tutorial upgrading step moves from 1 to 2 on any accepted upgrade, even an AI
            // building's.
            if (Global.player.getDynamicTutUpgrading() == 1)
                Global.player.setDynamicTutUpgrading(2);

			// Both level checks read level before base.upgrade, which comes after them.
			if (level == 0)
			{
                if (player == WindowGame.Players.PLAYER)
                {
                    Global.window_game.modifyUnlockedCards(1);
                    Global.window_game.modifyMilDiscount(0.05f);

                    // On the first step only, attack, defense and speed cards are each gated by
                    // their own ability. Button numbers 5 to 7 follow the constructor's 1 to 4.
                    if (Global.player.getAbility(Player.Abilities.ATTACK_UNLOCK) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.K_ATTACK));
                        addCardButton(faction, WindowGame.Cards.K_ATTACK, 5);
                    }

                    if (Global.player.getAbility(Player.Abilities.DEFENSE_UNLOCK) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.K_DEFENSE));
                        addCardButton(faction, WindowGame.Cards.K_DEFENSE, 6);
                    }

                    if (Global.player.getAbility(Player.Abilities.SPEED_UNLOCK) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.K_SPEED));
                        addCardButton(faction, WindowGame.Cards.K_SPEED, 7);
                    }
                }
                else
                {
                    Global.window_game.getAI().modifyUnlockedCards(1);
                    Global.window_game.getAI().modifyMilDiscount(0.05f);

                    if (Global.window_game.getAI().getAIAbility(Player.Abilities.ATTACK_UNLOCK) == 1)
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.K_ATTACK));

                    if (Global.window_game.getAI().getAIAbility(Player.Abilities.DEFENSE_UNLOCK) == 1)
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.K_DEFENSE));

                    if (Global.window_game.getAI().getAIAbility(Player.Abilities.SPEED_UNLOCK) == 1)
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.K_SPEED));
                }


				buildTimeDiscount += 0.1f;
			}
			
			// The second step repeats the discount and unlock count but adds no new cards.
			if (level == 1)
			{
                if (player == WindowGame.Players.PLAYER)
                {
                    Global.window_game.modifyUnlockedCards(1);
                    Global.window_game.modifyMilDiscount(0.05f);
                }
                else
                {
                    Global.window_game.getAI().modifyUnlockedCards(1);
                    Global.window_game.getAI().modifyMilDiscount(0.05f);
                }

				buildTimeDiscount += 0.1f;
			}
			
			// Called after the bonuses are applied; updateTotalOdds then includes any cards just
			// added.
			base.upgrade();
            
			updateTotalOdds();

		}
	}

    /// <summary>
    /// Level 0 asks for the academy unlock ability and higher levels for the upgrade ability, as
    /// enum integers.
    /// </summary>
    public override int getAbilityRequirement()
    {
        if (level == 0)
            return (int)Player.Abilities.UNLOCK_ACADEMY;
        else
            return (int)Player.Abilities.UPGRADE_ACADEMY;
    }
}
