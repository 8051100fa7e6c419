/*
 * Produces mana for the owning side every 5 seconds once built: 15 per payout plus a bonus fixed
 * at construction. processData checks in the same order as the other income buildings: frozen
 * slot, construction, destruction, then the timed payout.
 */
using UnityEngine;

public class BuildingLibrary : Building
{
	//Properties
	int manaIncome;
    int extraManaIncome;
	
	public BuildingLibrary(WindowGame.Players _player, int _slot) : base (_player, _slot)
	{
		type = WindowGame.Buildings.SHRINE;
		resType = ResourceType.MANA;
		
		buildTime = 5;
		currentTime = buildTime;

        posOffset.x -= 5 * Global.INTERFACE_SCALE_RATIO;
        posOffset.y += 10 * Global.INTERFACE_SCALE_RATIO;

		manaIncome = 15;
        extraManaIncome = 0;

        // The bonus reads the owner's abilities: the human player's through Global.player, the
        // AI's through getAI().
        if (player == WindowGame.Players.PLAYER)
        {
            if (Global.player.getAbility(Player.Abilities.SHRINE_UPGRADE) == 1)
            {
                // One mana per MAGIC-branch ability owned; for example, 7 abilities give 7, so
                // each payout is 22.
                extraManaIncome = Global.player.getAbilitiesNo(Card.SkillBranch.MAGIC) * 1;
            }
        }
        else
        {
            if (Global.window_game.getAI().getAIAbility(Player.Abilities.SHRINE_UPGRADE) == 1)
            {
                extraManaIncome = Global.window_game.getAI().getAIAbilitiesNo(Card.SkillBranch.MAGIC) * 1;
            }
        }

        // Utilities.constrain gets bounds 0 and 10 here. The stored result is what every later
        // payout adds.
        extraManaIncome = Utilities.constrain(extraManaIncome, 0, 10);

		fullTexName = texName + type.ToString().ToLower();
		
		initAnimMesh();
		initConstruction();
		processPayment();
	}

    public override int getAbilityRequirement()
    {
        return -1;
    }

	
	public override void processData()
	{
        if (Global.window_game.frozenTime[slot] > 0) return;
		
		if (bConstruction)
		{
			updateConstruction();
			return;
		}
		
		if (bDestruction)
		{
			updateDestruction();
			return;
		}
		
		if (currentTime <= 0)
		{
			if (player == WindowGame.Players.PLAYER)
			{
				// Only the human player's payout shows a floating message, placed on the row of
				// this building's slot.
				Global.window_game.addMana(manaIncome + extraManaIncome);
                Global.window_game.warningSystem.triggerManaChangeMessage(new Vector2(Global.BATTLE_CELL_HALF_WIDTH, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT), 1, manaIncome + extraManaIncome);
			
			}
			else
				Global.window_game.addOpponentMana(manaIncome + extraManaIncome);
			
			currentTime = buildTime;
		}
		
		currentTime -= Time.deltaTime;
		
		
	}
}
