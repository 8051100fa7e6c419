/*
 * A base wall with no attack, set 1.1 cells in from its owner's screen edge, that loses health
 * while in melee and is tinted redder as it weakens. startBattle restarts the damage timer on
 * every new opponent, and update drains 1 health each interval.
 */
using UnityEngine;

public class UnitWall : Unit
{
	private float dmgCounter;
	private float regenCounter;
	
	private readonly float dmgTime = 1f;
	private readonly float regenTime = 1f;
	
	public override void copyData(Unit u)
	{
		// Only health is copied, without the base copy, and a copied value of 0 or less starts the
		// death animation.
		health = u.getHealth();
		if(health <= 0)
		{
			signalDeath();
		}
	}
	
	public UnitWall( WindowGame.Players _player, int _lane, Card usedCard ) : base( _player, _lane, usedCard )
	{
		type = WindowGame.Units.WALL;
		speed = 0;
		attack = 0;
		defence = 100;
		projectileDefence = 18;
		maxOpponents = 10;
		battlePriority = 1;
		
		if(player==WindowGame.Players.PLAYER)
		{
			pos.x = Global.BATTLE_CELL_WIDTH * 1.1f;
		}
		else
		{
			pos.x = Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH * 1.1f;
		}
		pos.y -= 10f * Global.INTERFACE_SCALE_RATIO;
		
		currentPartition = (int)( pos.x / Global.BATTLE_CELL_WIDTH ) - 1;
		Global.window_game.battlefield_partitions[lane,currentPartition].Add(this);
		moving = false;

		maxHealth = 10;
		health = maxHealth;
		
		bOrganic = false;
		
		regenCounter = regenTime;
		
		renderLayer = Layer.FRONT;
		
		Global.window_game.registerRenderLayer(this);
	}
	
	public override bool startBattle( Unit _opponent )
	{
		dmgCounter = dmgTime;
		
		base.startBattle(_opponent);
		return true;
	}
	
	public override void update( )
	{
		if(Global.window_game.frozenTime[lane]>0)
		{
			return;
		}
		
		for(int i=0;i<unitEffects.Count;)
		{
			AnimatedEffectGeneric effect = unitEffects[i];
			bool effectComplete = effect.update();
			
			if(effectComplete)
			{
				unitEffects.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
		
		animController.update();
		
		delayedDmgController.process();
		
		battlefieldUpdate();

		if(battle)
		{
			if(dmgCounter<=0)
			{
				decreaseHealth( 1, CollectableSystem.EAttackType.OTHER_CAUSE );
				// The interval shrinks 25% per extra attacker down to 20%: 3 attackers give 0.5 s
				// and 10 give 0.2 s.
				dmgCounter = dmgTime * Utilities.constrain(1-(opponents.Count-1)*0.25f, 0.2f, 1f) ;
			}
			dmgCounter -= Time.deltaTime;
		}
	}
	
	public override void render( )
	{
		renderSpecialPre();
		
		if(health>0)
		{
			// The red tint grows to 0.3 at zero health; 4 of 10 health gives 0.6 * 0.3 = 0.18.
			animController.render( new Vector4(((float)(maxHealth-health)/(float)maxHealth)*0.3f,0,0,1) );
		}
		else
		{
			animController.render();
		}
		
		renderSpecialPost();
	}
	
	protected override void signalDeath()
	{
		disengage();
		animController.playAnimation( AnimationController.AnimState.ANIM_DEFEAT, AnimationControllerUnit.DEATH_TIME, AnimationController.AnimState.ANIM_DEFEAT );
	}
	
	public override void kill()
	{
		disengage();
		
		// kill only disengages and leaves the partition; a missing entry is logged.
		if(!Global.window_game.battlefield_partitions[lane,currentPartition].Remove(this))
		{
			Utilities.LogError("Error! Couldn't find unit in partition!");
		}
	}
}
