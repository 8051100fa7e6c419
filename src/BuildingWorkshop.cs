/*
 * Adds research (resource type COOKIES) for the owner every 5 seconds once built, 15 per payout.
 * Each frame follows the same order as the other income buildings: frozen slot, construction,
 * destruction, then payout.
 */
using UnityEngine;

public class BuildingWorkshop : Building
{
	//Properties
	int cookiesIncome;
	
	public BuildingWorkshop(WindowGame.Players _player, int _slot) : base (_player, _slot)
	{
		type = WindowGame.Buildings.MARKET;
		resType = ResourceType.COOKIES;
		
		cookiesIncome = 15;			
		
		buildTime = 5;
		currentTime = buildTime;
			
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
				// Only the human player sees a floating message, placed at this slot's row; the
				// opponent's total just grows.
				Global.window_game.addResearch(cookiesIncome);
                Global.window_game.warningSystem.triggerCookiesChangeMessage(new Vector2(Global.BATTLE_CELL_HALF_WIDTH, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT), 1, cookiesIncome);
			}
			else
				Global.window_game.addOpponentResearch(cookiesIncome);
			
			currentTime = buildTime;
		}
		
		// Counts down every frame, including the frame on which a payout resets the timer.
		currentTime -= Time.deltaTime;
		
	}
}
