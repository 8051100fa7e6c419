/*
 * A gold-paid barracks that offers unit cards based on its owner's unlocked abilities, and whose
 * card offer, unit discount and production speed grow when it is upgraded. For the human player
 * each unlocked card gets both a weighted entry in cardOdds and a menu button at a fixed position.
 * The AI owner only gets odds entries, built from the AI's own odds array. upgrade() adds
 * discounts and cards keyed on the level held before base.upgrade() runs, and kill() subtracts the
 * unit discount those upgrades added, so the two must stay in step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BuildingBarracks: BuildingCardGenerator
{
    /// <summary>
    /// type must be assigned before initCardMenu(), which sizes cardButtons by building type (seven
    /// buttons for the barracks range), and that array must exist before any addCardButton call.
    /// Slot 0 already holds the random HIDDEN button, so unit cards use positions 1 to 3.
    /// </summary>
    public BuildingBarracks(WindowGame.Players _player, int _slot): base(_player, _slot)
    {
        bUpgradeable = true;
        type = WindowGame.Buildings.BARRACKS1;
        resType = Building.ResourceType.GOLD;
		initCardMenu();
        buildingScale = 50.0f * Global.INTERFACE_SCALE_RATIO;
        cardOdds = new List<CardOdds>();

        if (player == WindowGame.Players.PLAYER)
        {
            cardOdds.Add(new CardOdds(WindowGame.Cards.W_INFANTRY));
            addCardButton(faction, WindowGame.Cards.W_INFANTRY, 1);
            if (Global.player.getAbility(3) == 1)
            {
                cardOdds.Add(new CardOdds(WindowGame.Cards.W_ARCHER));
                addCardButton(faction, WindowGame.Cards.W_ARCHER, 2);
            }
            if (Global.player.getAbility(4) == 1)
            {
                cardOdds.Add(new CardOdds(WindowGame.Cards.W_CAVALRY));
                addCardButton(faction, WindowGame.Cards.W_CAVALRY, 3);
            }
        }
        else
        {
            // AI owners get no buttons; their entries take weights from the AI's cardOddsArray and
            // are only read by the random picks in produceCard.
            cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.W_INFANTRY));
            if (Global.window_game.getAI().getAIAbility(3) == 1)
            {
                cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.W_ARCHER));
            }
            if (Global.window_game.getAI().getAIAbility(4) == 1)
            {
                cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.W_CAVALRY));
            }
        }
        // For BARRACKS1 at level 0 this gives texName followed by "barracks1": the lowercased type
        // name loses its last character and level + 1 is appended.
        fullTexName = texName + type.ToString().ToLower().Substring(0, type.ToString().Length - 1) + (level + 1).ToString();
        initAnimMesh();
        initConstruction();
        processPayment();
        // Runs after every odds entry above has been added, so totalOdds includes all of them.
        updateTotalOdds();
    }

    /// <summary>
    /// Takes back the unit discount this building's upgrades granted: 0.1 at level 2, matching the
    /// two 0.05 steps added by upgrade(), and 0.05 at level 1; level 0 added none, so nothing is
    /// removed.
    /// </summary>
    public override void kill()
    {
        if (player == WindowGame.Players.PLAYER)
        {
            if (level == 0)
            {
            }
            if (level == 1)
            {
                Global.window_game.modifyUnitDiscount(-0.05f);
            }
            if (level == 2)
            {
                Global.window_game.modifyUnitDiscount(-0.1f);
            }
        }
        else
        {
            if (level == 0)
            {
            }
            if (level == 1)
            {
                Global.window_game.getAI().modifyUnitDiscount(-0.05f);
            }
            if (level == 2)
            {
                Global.window_game.getAI().modifyUnitDiscount(-0.1f);
            }
        }
    }

    /// <summary>
    /// Inactive buildings and buildings already at level 2 ignore the call. The level tests read
    /// the level before base.upgrade() at the end, so the level == 0 block is the first upgrade and
    /// the level == 1 block the second.
    /// </summary>
    public override void upgrade() 
    {
        if (!isActive())
        {
            return;
        }
        if (level < 2)
        {
            // Only moves the dynamic upgrading tutorial from step 1 to step 2; other steps are
            // left alone.
            if (Global.player.getDynamicTutUpgrading() == 1)
            {
                Global.player.setDynamicTutUpgrading(2);
            }
            if (level == 0)
            {
                if (player == WindowGame.Players.PLAYER)
                {
                    Global.window_game.modifyUnlockedCards(1);
                    Global.window_game.modifyUnitDiscount(0.05f);
                    // Here and in the AI branch each pair is exclusive: the card for ability 8, 9
                    // or 10 wins over the one for 5, 6 or 7. So at most one trap, one tower and
                    // one artillery card is added, at button positions 4, 5 and 6.
                    if (Global.player.getAbility(8) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.W_TRAP2));
                        addCardButton(faction, WindowGame.Cards.W_TRAP2, 4);
                    }
                    else if (Global.player.getAbility(5) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.W_TRAP));
                        addCardButton(faction, WindowGame.Cards.W_TRAP, 4);
                    }
                    if (Global.player.getAbility(9) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.W_TOWER2));
                        addCardButton(faction, WindowGame.Cards.W_TOWER2, 5); 
                    }
                    else if(Global.player.getAbility(6) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.W_TOWER));
                        addCardButton(faction, WindowGame.Cards.W_TOWER, 5); 
                    }
                    if (Global.player.getAbility(10) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.W_ARTILLERY2));
                        addCardButton(faction, WindowGame.Cards.W_ARTILLERY2, 6); 
                    }
                    else if (Global.player.getAbility(7) == 1)
                    {
                        cardOdds.Add(new CardOdds(WindowGame.Cards.W_ARTILLERY));
                        addCardButton(faction, WindowGame.Cards.W_ARTILLERY, 6); 
                    }
                }
                else
                {
                    Global.window_game.getAI().modifyUnlockedCards(1);
                    Global.window_game.getAI().modifyUnitDiscount(0.05f);
                    if (Global.window_game.getAI().getAIAbility(8) == 1)
                    {
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.W_TRAP2));
                    }
                    else if (Global.window_game.getAI().getAIAbility(5) == 1)
                    {
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.W_TRAP));
                    }
                    if (Global.window_game.getAI().getAIAbility(9) == 1)
                    {
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.W_TOWER2));
                    }
                    else if (Global.window_game.getAI().getAIAbility(6) == 1)
                    {
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.W_TOWER));
                    }
                    if (Global.window_game.getAI().getAIAbility(10) == 1)
                    {
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.W_ARTILLERY2));
                    }
                    else if (Global.window_game.getAI().getAIAbility(7) == 1)
                    {
                        cardOdds.Add(new CardOdds(Global.window_game.getAI().cardOddsArray, WindowGame.Cards.W_ARTILLERY));
                    }
                }
                // Each upgrade adds 0.1 to buildTimeDiscount, which scales productionTime in
                // produceCard: starting from a discount of 0, a 30-second card takes 27 seconds
                // after one upgrade and 24 after two.
                buildTimeDiscount += 0.1f;
            }
            if (level == 1)
            {
                if (player == WindowGame.Players.PLAYER)
                {
                    Global.window_game.modifyUnlockedCards(1);
                    Global.window_game.modifyUnitDiscount(0.05f);
                }
                else
                {
                    Global.window_game.getAI().modifyUnlockedCards(1);
                    Global.window_game.getAI().modifyUnitDiscount(0.05f);
                }
                buildTimeDiscount += 0.1f;
            }
            // base.upgrade() runs after the level-specific changes, and total odds are recomputed
            // because the first upgrade can add entries.
            base.upgrade();
            updateTotalOdds();
        }
    }
    /// <summary>
    /// Ability index that upgradeReqMet checks for the human player: ability 1 to leave level 0,
    /// ability 2 otherwise.
    /// </summary>
    public override int getAbilityRequirement()
    {
        if (level == 0)
        {
            return 1; 
        }
        return 2;
    }
}
