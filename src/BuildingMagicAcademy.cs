/*
 * An upgradeable card-producing building for the magic branch whose offered cards depend on the
 * owner's abilities. The constructor fills cardOdds, and for the human player also card buttons,
 * choosing upgraded card versions over base ones. It then builds the mesh, starts construction,
 * pays and calls updateTotalOdds. upgrade, accepted below level 2, raises the owner's magic
 * discount and unlocked-card count, adds build-time discount and, on the first step, more cards;
 * kill takes the magic discount back. Every change goes to the window-level state for the player
 * and to the AI object otherwise.
 */
using UnityEngine;

public class BuildingMagicAcademy : BuildingCardGenerator
{

	
	public BuildingMagicAcademy(WindowGame.Players _player, int _slot) : base (_player, _slot)
	{


		bUpgradeable = true;
        type = WindowGame.Buildings.LIBRARY1;

        resType = ResourceType.MANA;

		//Add cards
		initCardMenu();

        posOffset.x += 5 * Global.INTERFACE_SCALE_RATIO;
        posOffset.y += 10 * Global.INTERFACE_SCALE_RATIO;

		// The list is created after initCardMenu and must exist before the ability checks below
		// add to it and before updateTotalOdds runs at the end.
		cardOdds = new System.Collections.Generic.List<CardOdds>();
        
        if (player == WindowGame.Players.PLAYER)
        {
            // Lightning is always offered, and its upgraded card replaces the base one rather than
            // joining it. Absorption and heal appear only if unlocked or upgraded.
            if (Global.player.getAbility(Player.Abilities.LIGHTNING_UPGRADE) == 1)
            {
                cardOdds.Add(new CardOdds(WindowGame.Cards.M_LIGHTNING2));
                addCardButton(faction, WindowGame.Cards.M_LIGHTNING2, 1);
            }
            else
            {
                cardOdds.Add(new CardOdds(WindowGame.Cards.M_LIGHTNING));
                addCardButton(faction, WindowGame.Cards.M_LIGHTNING, 1);
            }

            if (Global.player.getAbility(Player.Abilities.ABSORPTION_UPGRADE) == 1)
            {
                cardOdds.Add(new CardOdds(WindowGame.Cards.M_ABSORPTION2));
                addCardButton(faction, WindowGame.Cards.M_ABSORPTION2, 2);
            }
            else if (Global.player.getAbility(Player.Abilities.ABSORPTION_UNLOCK) == 1)
            {
                cardOdds.Add(new CardOdds(WindowGame.Cards.M_ABSORPTION));
                addCardButton(faction, WindowGame.Cards.M_ABSORPTION, 2);
            }

            if (Global.player.getAbility(Player.Abilities.HEAL_UPGRADE) == 1)
            {
                cardOdds.Add(new CardOdds(WindowGame.Cards.M_HEAL2));
                addCardButton(faction, WindowGame.Cards.M_HEAL2, 3);
            }
            else if (Global.player.getAbility(Player.Abilities.HEAL_UNLOCK) == 1)
            {
                cardOdds.Add(new CardOdds(WindowGame.Cards.M_HEAL));
                addCardButton(faction, WindowGame.Cards.M_HEAL, 3);
            }
        }
        else
        {
            // The AI side gets the same cards, built from its cardOddsArray, but no menu buttons.
            if (Global.window_game.getAI().getAIAbility(Player.Abilities.LIGHTNING_UPGRADE) == 1)
            {
                cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.M_LIGHTNING2));
            }
            else
            {
                cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.M_LIGHTNING));
            }

            if (Global.window_game.getAI().getAIAbility(Player.Abilities.ABSORPTION_UPGRADE) == 1)
            {
                cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.M_ABSORPTION2));
            }
            else if (Global.window_game.getAI().getAIAbility(Player.Abilities.ABSORPTION_UNLOCK) == 1)
            {
                cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.M_ABSORPTION));
            }

            if (Global.window_game.getAI().getAIAbility(Player.Abilities.HEAL_UPGRADE) == 1)
            {
                cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.M_HEAL2));
            }
            else if (Global.window_game.getAI().getAIAbility(Player.Abilities.HEAL_UNLOCK) == 1)
            {
                cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.M_HEAL));
            }
        }
		

		// Drops the last character of the lowercased type name and appends level + 1, so LIBRARY1
		// at level 0 gives "library1" after texName.
		fullTexName = texName + type.ToString().ToLower().Substring(0,type.ToString().Length-1) + (level + 1).ToString();
	
		initAnimMesh();
		initConstruction();

        processPayment();
		
		// Recomputed only once cardOdds holds all starting cards.
		updateTotalOdds();

	}

	/// <summary>
	/// Reverses the magic discount by level: 0.05 at level 1 and 0.1 at level 2, the sum of the
	/// 0.05 steps upgrade adds. At level 0 nothing changes.
	/// </summary>
	public override void kill()
	{
        if (player == WindowGame.Players.PLAYER)
        {
            if (level == 1)
            {
                Global.window_game.modifyMagicDiscount(-0.05f);
            }

            if (level == 2)
            {
                Global.window_game.modifyMagicDiscount(-0.1f);
            }
        }
        else
        {
            if (level == 1)
            {
                Global.window_game.getAI().modifyMagicDiscount(-0.05f);
            }

            if (level == 2)
            {
                Global.window_game.getAI().modifyMagicDiscount(-0.1f);
            }
        }
	}

	public override void upgrade()
	{
		// Upgrading does nothing while the building is not active, and nothing at level 2 or
		// above.
		if (!isActive())
			return;
			
		if (level < 2)
		{
            // Advances the tutorial upgrading step from 1 to 2 on any accepted upgrade, whichever
            // side owns the building.
            if (Global.player.getDynamicTutUpgrading() == 1)
                Global.player.setDynamicTutUpgrading(2);


			// The level checks below read level before base.upgrade is called further down.
			if (level == 0)
			{
                if (player == WindowGame.Players.PLAYER)
                {
                    Global.window_game.modifyMagicDiscount(0.05f);
                    Global.window_game.modifyUnlockedCards(1);

                    // The first step can unlock up to four extra cards, each only if its own
                    // ability is held. The numbers passed to addCardButton continue from the
                    // constructor's 1 to 3.
                    if (Global.player.getAbility(Player.Abilities.PORTAL_UNLOCK) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.M_PORTAL));
                        addCardButton(faction, WindowGame.Cards.M_PORTAL, 4);
                    }

                    if (Global.player.getAbility(Player.Abilities.BLACK_HOLE_UNLOCK) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.M_BLACK_HOLE));
                        addCardButton(faction, WindowGame.Cards.M_BLACK_HOLE, 5);
                    }

                    if (Global.player.getAbility(Player.Abilities.MIRROR_UNLOCK) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.M_MIRROR));
                        addCardButton(faction, WindowGame.Cards.M_MIRROR, 6);
                    }

                    if (Global.player.getAbility(Player.Abilities.TIME_STOP_UNLOCK) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.M_TIME_STOP));
                        addCardButton(faction, WindowGame.Cards.M_TIME_STOP, 7);
                    }
                }
                else
                {
                    Global.window_game.getAI().modifyMagicDiscount(0.05f);
                    Global.window_game.getAI().modifyUnlockedCards(1);

                    if (Global.window_game.getAI().getAIAbility(Player.Abilities.PORTAL_UNLOCK) == 1)
                    {
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.M_PORTAL));
                    }

                    if (Global.window_game.getAI().getAIAbility(Player.Abilities.BLACK_HOLE_UNLOCK) == 1)
                    {
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.M_BLACK_HOLE));
                    }

                    if (Global.window_game.getAI().getAIAbility(Player.Abilities.MIRROR_UNLOCK) == 1)
                    {
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.M_MIRROR));
                    }

                    if (Global.window_game.getAI().getAIAbility(Player.Abilities.TIME_STOP_UNLOCK) == 1)
                    {
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.M_TIME_STOP));
                    }
                }

				// Each step adds 0.1 to buildTimeDiscount, so two steps give 0.2.
				buildTimeDiscount += 0.1f;
			}
			
			if (level == 1)
			{
                if (player == WindowGame.Players.PLAYER)
                {
                    Global.window_game.modifyMagicDiscount(0.05f);
                    Global.window_game.modifyUnlockedCards(1);
                }
                else
                {
                    Global.window_game.getAI().modifyMagicDiscount(0.05f);
                    Global.window_game.getAI().modifyUnlockedCards(1);
                }
				buildTimeDiscount += 0.1f;
			}
			
			// base.upgrade is called after the discounts and cards are applied; updateTotalOdds
			// then takes the new cards into account.
			base.upgrade();
            
			updateTotalOdds();
		}
	}

    /// <summary>
    /// Level 0 needs the unlock ability and any higher level needs the upgrade ability, returned as
    /// the enum's integer value.
    /// </summary>
    public override int getAbilityRequirement()
    {
        if (level == 0)
            return (int)Player.Abilities.UNLOCK_LIBRARY;
        else
            return (int)Player.Abilities.UPGRADE_LIBRARY;
    }
}
