/*
 * Infantry unit with upgrade bonuses: attack, scouting with extra defence, projectile defence,
 * and, with the ultimate, willpower. Each frame, update runs battlefieldUpdate, then recharges
 * traps if scouting, then drains willpower, then rolls critical strikes, then runs the base
 * update. alive and signalDeath are overridden so that an ultimate infantry unit at zero health
 * keeps fighting until its willpower runs out.
 */
using System;
using System.Collections.Generic;

public class UnitInfantry : Unit
{
	private bool scout;
	private float willpower;

	public UnitInfantry(WindowGame.Players _player, int _lane, Card usedCard) : base(_player, _lane, usedCard)
	{
		type = WindowGame.Units.INFANTRY;
		speed = Unit.INFANTRY_SPEED;
		
		maxHealth = 5;
		health = maxHealth;
		
		attack = 8f;
		defence = 8f;
		
		projectileDefence = 1;
		
		battlePriority = 4;
		atk_modifier[(int)WindowGame.Units.ARCHER] = 1.3f;
		atk_modifier[(int)WindowGame.Units.INFANTRY] = 1.1f;

		//[OPPONENT-PARAM]
		if (Global.currentChapter.getLevel() == Player.CampaignLevels.SKIRMISH_CAVALRY)
			atk_modifier[(int)WindowGame.Units.INFANTRY] = 2.5f;

		activateAbilites();

		currentPartition = (int)(pos.x/Global.BATTLE_CELL_WIDTH)-1; //-1 because we change off cell width first
		Global.window_game.battlefield_partitions[lane, currentPartition].Add(this);
		
		renderLayer = Unit.Layer.MIDDLE;
		Global.window_game.registerRenderLayer(this);
		Global.window_game.registerUnitWithAI(this);
	}

	protected override void activateAbilites()
	{
		if(upgrades[1])
			attack += 2f;
		
		scout = false;
		if(upgrades[2])
		{
			defence += 2f;
			scout = true;
		}
				
		if(upgrades[3])
			projectileDefence += 8;

		// Seconds of extra life after health reaches zero, drained in update.
		if (bUltimate)
			willpower = 10; // 10
	}

	protected override void deactivateAbilities()
	{
		if(upgrades[1])
			attack -= 2f;
		
		scout = false;
		if(upgrades[2])
			defence -= 2f;
		
		if(upgrades[3])
			projectileDefence -= 8;

		if (bUltimate)
			willpower = 0;
	}
	
	/// <summary>
	/// Checked every frame while the attack is being prepared in melee with upgrade 1. Each check
	/// has a 30% chance to set the first opponent to zero health and raise this unit's attack by 1,
	/// and each success adds 1 more.
	/// </summary>
	protected void processCriticalStrike()
	{
		if(upgrades[1] && battle && animController.preparingToAttack())
		{
			Unit o = opponents[0];
			
			if(UnityEngine.Random.value <= 0.3f)
			{
				animController.playAnimation(AnimationController.AnimState.ANIM_SPECIAL, AnimationController.AnimState.ANIM_MOVE);
				o.setHealth(0, CollectableSystem.EAttackType.KNOWLEDGE_CLASS1);
				attack++;
			}
		}
	}
	
	public override bool getScout()
	{
		if(scout)
			return true;
		
		return false;
	}
	
	protected void processScout()
	{
		bool approachingEnemyBase = false;
		// A player unit counts as approaching the enemy base left of the screen centre, and an
		// enemy unit right of it. There it recharges uncharged friendly traps in its own
		// partition.
		if((player == WindowGame.Players.PLAYER && pos.x < Global.SCREEN_HALF_WIDTH) || (player == WindowGame.Players.ENEMY && pos.x > Global.SCREEN_HALF_WIDTH))
			approachingEnemyBase = true;
		
		if(approachingEnemyBase)
		{
			List<Unit> containedList = Global.window_game.battlefield_partitions[lane, currentPartition];
			for(int j=0; j<containedList.Count; j++)
			{
				Unit o = containedList[j];
				if(o.getPlayer() == player && o.getType() == WindowGame.Units.TRAP)
				{
					UnitTrap trap = o as UnitTrap;
					if(!trap.getCharged())
						trap.recharge();
				}
			}
		}
	}
	
	public override bool alive()
	{
		// With the ultimate, the unit stays alive while health or willpower is above zero, unless
		// the damage type is BATTLEFIELD_END.
		if (bUltimate && dmgType != CollectableSystem.EAttackType.BATTLEFIELD_END)
		{
			if (health <= 0 && willpower <= 0)
				return false;
			else
				return true;
		}

		return base.alive();
	}

	protected override void signalDeath()
	{
		// Death is held back while willpower remains; update signals it once willpower reaches
		// zero.
		if (willpower > 0)
			return;

		base.signalDeath();
	}

	public override void update()
	{
		if(Global.window_game.frozenTime[lane] > 0)
			return;
		
		battlefieldUpdate();

		if(scout)
			processScout();

		// For example, an ultimate unit at zero health with willpower 10 signals death about 10
		// seconds later.
		if (health <= 0 && willpower > 0)
		{
			willpower -= UnityEngine.Time.deltaTime;
			if (willpower <= 0)
			{
				willpower = 0;
				signalDeath();
			}
		}

		processCriticalStrike();

		
		base.update();
	}
}
