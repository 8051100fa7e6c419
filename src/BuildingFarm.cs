/*
 * Produces gold for the owning side on a fixed cycle once built. The constructor sets a 5-second
 * period and 15 gold per payout. processData, run each frame, defers to construction or
 * destruction first, then pays out and restarts the timer.
 */
using UnityEngine;

public class BuildingFarm : Building
{
	//Properties
	int goldIncome;
	
	//Constructor
	public BuildingFarm(WindowGame.Players _player, int _slot) : base (_player, _slot)
	{
		type = WindowGame.Buildings.FARM;
		resType = ResourceType.GOLD;
		
		buildTime = 5;
		currentTime = buildTime;
		goldIncome = 15;

        posOffset.y += 10 * Global.INTERFACE_SCALE_RATIO;

        // In the first tutorial level the first payout comes after 2 seconds instead of 5; every
        // later cycle resets to buildTime.
        if (Global.currentChapter.getLevel() == Player.CampaignLevels.TUTORIAL1)
            currentTime = 2;
			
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
				Global.window_game.addGold(goldIncome);
                Global.window_game.warningSystem.triggerGoldChangeMessage(new Vector2(Global.BATTLE_CELL_HALF_WIDTH, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT), 1, goldIncome);
			}
			else
				Global.window_game.addOpponentGold(goldIncome);
				
			currentTime = buildTime;
		}
		
		// This runs on the same frame as a reset, so a new cycle starts counting at once.
		currentTime -= Time.deltaTime;
		
	}
	
	
}
