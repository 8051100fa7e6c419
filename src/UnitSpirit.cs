/*
 * Spirit unit with fixed stats and its own partition registration. copyData mirrors x across the
 * screen when the source is a spirit. render fades the sprite with health, and update runs
 * battlefieldUpdate before the base update.
 */
using UnityEngine;

public class UnitSpirit : Unit 
{
	public UnitSpirit(WindowGame.Players _player, int _lane, Card usedCard) : base(_player, _lane, usedCard)
	{
		type = WindowGame.Units.SPIRIT;
		speed = Unit.INFANTRY_SPEED;
		
		maxHealth = 5;
		health = maxHealth;
		
		attack = 4f;
		defence = 7f;
		
		projectileDefence = 5;
		
		battlePriority = 2;
		
		currentPartition = (int)(pos.x/Global.BATTLE_CELL_WIDTH)-1; //-1 because we change off cell width first
		Global.window_game.battlefield_partitions[lane, currentPartition].Add(this);
		
		renderLayer = Unit.Layer.MIDDLE;
		Global.window_game.registerRenderLayer(this);
		Global.window_game.registerUnitWithAI(this);
	}

	public override void copyData(Unit u)
	{
		base.copyData(u);

		//translate x of opponent side
		if (u is UnitSpirit)
		{
			// Mirrors x across the screen; with a width of 800, x = 200 becomes 600.
			pos.x = Global.SCREEN_WIDTH - u.getFullPos().x;
			needsAILaneUpdate = true;
		}
	}

	public override void render()
	{
		renderSpecialPre();
		// The fourth component is health/maxHealth clamped to 0.25–0.75, so full health gives 0.75
		// and 1 of 5 health gives 0.25.
		animController.render(new Vector4(0, 0, 0.7f, Utilities.constrain((float)health/maxHealth, 0.25f, 0.75f)));
		renderSpecialPost();
	}

	public override void update()
	{
		battlefieldUpdate();
		
		base.update();
	}
}
