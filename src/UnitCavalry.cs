/*
 * Cavalry unit whose upgrades add a daimyou aura and a stronger charge. The constructor sets stats
 * and applies upgrades, and it attaches a rotating aura effect if the daimyou flag ends up set.
 * Each frame, update runs battlefieldUpdate, then the aura pulse, then the charge countdown, then
 * the base update. charge() starts a timed sprint that makes the unit untouchable. During the
 * sprint, battlefieldUpdate replaces the base handling with a trample scan of nearby units, and
 * resolveCharge settles each hit by target type. When a unit with upgrade 2 is killed, it leaves
 * an infantry unit in its place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UnitCavalry : Unit 
{
	/// <summary>
	/// Used for the aura sprite size (×1.3) and, scaled by INTERFACE_SCALE_RATIO, as the distance
	/// within which a pulse affects units.
	/// </summary>
	public static readonly float INFLUENCE_RADIUS = 300f;
	public static readonly float INFLUENCE_INTERVAL_TIME = 1.0f;

	/// <summary>
	/// Starts at zero, so the first pulse happens on the first update; after each pulse it resets
	/// to INFLUENCE_INTERVAL_TIME.
	/// </summary>
	private float currentInfluenceTime;
	private bool bDaimyou;

	private AnimatedEffectGeneric auraEffect;

	/// <summary>
	/// Seconds left in the charge; processCharge also turns this value into a speed bonus.
	/// </summary>
	private float charging;
	private bool bIsCharging;

	//AI
	public static readonly float AISpecialTime = 1.0f;
	public float AISpecialCurrentTime;

	public UnitCavalry( WindowGame.Players _player, int _lane, Card usedCard) : base(_player, _lane, usedCard)
	{
		type = WindowGame.Units.CAVALRY;
		speed = Unit.CAVALRY_SPEED;

		maxHealth = 7;
		health = maxHealth;

		attack = 7f;
		defence = 4f;


		projectileDefence = 7;

		battlePriority = 3;
		atk_modifier[(int)WindowGame.Units.CAVALRY] = 0.9f;
		atk_modifier[(int)WindowGame.Units.ARCHER] = 1.5f;
		

		activateAbilites();

		// bDaimyou is only known after activateAbilites runs. The new effect is the last entry in
		// the list, so auraEffect takes it by index.
		if(bDaimyou)
		{
			if(bUltimate)
				Global.animatedEffects.Add(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_SHOGUN, this, 15f*60f, 0f));
			else
				Global.animatedEffects.Add(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_DAIMYOU, this, 15f*60f, 0f));

			auraEffect = Global.animatedEffects[Global.animatedEffects.Count-1];
			auraEffect.setScale(INFLUENCE_RADIUS*1.3f);
		}

		currentPartition = (int)(pos.x/Global.BATTLE_CELL_WIDTH)-1;
		Global.window_game.battlefield_partitions[lane, currentPartition].Add(this);

		renderLayer = Unit.Layer.MIDDLE;
		Global.window_game.registerRenderLayer(this);
		Global.window_game.registerUnitWithAI(this);
	}

	protected override void activateAbilites()
	{
		// Cleared first so the flag is true only when upgrade 1 is present.
		bDaimyou = false;

		if(upgrades[1])
		{
			attack += 2f;
			bDaimyou = true;
		}
		if(upgrades[2])
			defence += 2f;
		if(upgrades[3])
			projectileDefence += 3;
	}
	
	protected override void deactivateAbilities()
	{
		bDaimyou = false;

		if(upgrades[1])
			attack -= 2f;
		if(upgrades[2])
			defence -= 2f;
		if(upgrades[3])
			projectileDefence -= 3;
	}
	
	/// <summary>
	/// Ignored while stunned, immolated or flying. Upgrade 3 adds 0.5 s, and being in melee halves
	/// the total; for example, 2 s with upgrade 3 in battle gives 1.25 s. untouchable keeps other
	/// charging units from trampling this one.
	/// </summary>
	public void charge(float _time)
	{
		if(!stunned && !bImmolated && !bFlying)
		{
			if(upgrades[3])
				charging = _time + 0.5f;
			else
				charging = _time;

			if(battle)
				charging *= 0.5f;

			disengage();
			moving = true;
			
			animController.playAnimation(AnimationController.AnimState.ANIM_SPECIAL, AnimationController.AnimState.ANIM_MOVE);
			
			bIsCharging = true;
			untouchable = true;
			
			upgrades[0] = false;
		}
	}
	
	/// <summary>
	/// Restores the base speed that processCharge raised.
	/// </summary>
	public void endCharge()
	{
		speed = Unit.CAVALRY_SPEED;
		
		charging = 0f;
		bIsCharging = false;
		untouchable = false;
	}
	
	/// <summary>
	/// Returning true stops the scan for this frame. Without upgrade 3, towers and walls end the
	/// charge, and a charged trap fires and kills the cavalry. An uncharged trap is passed over.
	/// Any other unit takes 3 damage, a 10 s stun and a trampled value of 5, and the nonzero
	/// trampled value keeps it from being hit again. With upgrade 3, every struck unit is set to
	/// zero health, and only a tower or wall stops the scan.
	/// </summary>
	protected bool resolveCharge(Unit o)
	{
		switch (o.getType())
		{
			case WindowGame.Units.TOWER:   
				if(upgrades[3])
					o.setHealth(0, CollectableSystem.EAttackType.KNOWLEDGE_CLASS2);
				else
					endCharge();
				
				return true;
			case WindowGame.Units.WALL:
				if(upgrades[3])
					o.setHealth(0, CollectableSystem.EAttackType.KNOWLEDGE_CLASS2);
				else
					endCharge();
				
				return true;
			case WindowGame.Units.TRAP:
				if (upgrades[3])
					o.setHealth(0, CollectableSystem.EAttackType.KNOWLEDGE_CLASS2);
				else
				{
					UnitTrap t =(o as UnitTrap);
					if (t != null && t.getCharged())
					{
						t.activateTrap();
						setHealth(0, CollectableSystem.EAttackType.MIGHT_SPECIAL);

						endCharge();
						return true;
					}
				}
				break;
			default: 
				if(upgrades[3])
					o.setHealth(0, CollectableSystem.EAttackType.KNOWLEDGE_CLASS2);
				else
				{
					o.decreaseHealth(3, CollectableSystem.EAttackType.KNOWLEDGE_CLASS1);

					o.trampled = 5f;
					o.stun(10f);
				}
				break;
		}

		return false;
	}
	
	/// <summary>
	/// While charging, melee or death returns false without running the base logic. Units count as
	/// hit when their x is within BATTLE_UNIT_HALF_SIZE of this unit. Neighbouring partitions are
	/// scanned only near cell edges.
	/// </summary>
	protected override bool battlefieldUpdate()
	{
		if(bIsCharging)
		{
			if(battle || !alive()) 
				return false;
			
			Unit o;
			List<Unit>[,] battlefield_partitions = Global.window_game.battlefield_partitions;
			for(int i=0; i<battlefield_partitions[lane, currentPartition].Count; i++)
			{
				o = battlefield_partitions[lane, currentPartition][i];
				if(o != this && o.alive() && !o.untouchable && o.trampled == 0f && (Mathf.Abs(o.getPosX() - pos.x) <= Global.BATTLE_UNIT_HALF_SIZE))
					if(resolveCharge(o))
						return true;
			}

			if(currentPartition > 1)
			{
				// The cell to the left is checked when the offset within the current cell is at
				// most half a unit. It is skipped from partitions 0 and 1.
				if((int)pos.x%Global.BATTLE_CELL_WIDTH <= Global.BATTLE_UNIT_HALF_SIZE)
				{
					for(int i=0; i<battlefield_partitions[lane, currentPartition-1].Count; i++)
					{
						o = battlefield_partitions[lane, currentPartition-1][i];
						if(o != this && o.alive() && !o.untouchable && o.trampled == 0f && (Mathf.Abs(o.getPosX() - pos.x) <= Global.BATTLE_UNIT_HALF_SIZE))
							if(resolveCharge(o))
								return true;
					}
				}
			}		
			
			if(currentPartition < 7)
			{
				// The cell to the right is checked when the offset is at least 0.5625 of a cell;
				// with a width of 100, that is an offset of 56 or more.
				if((int)pos.x%Global.BATTLE_CELL_WIDTH >= Global.BATTLE_CELL_WIDTH*0.5625f)
				{
					for(int i=0; i<battlefield_partitions[lane, currentPartition+1].Count; i++)
					{
						o = battlefield_partitions[lane, currentPartition+1][i];
						if(o != this && o.alive() && !o.untouchable && o.trampled == 0f && (Mathf.Abs(o.getPosX() - pos.x) <= Global.BATTLE_UNIT_HALF_SIZE))
							if(resolveCharge(o))
								return true;
					}
				}
			}
		}
		else
		{
			return base.battlefieldUpdate();
		}

		return false;
	}
	
	/// <summary>
	/// With upgrade 2, a new infantry unit spawns at this x on the same side.
	/// </summary>
	public override void kill()
	{
		base.kill();
		if(upgrades[2])
		{
			Unit u = new UnitInfantry(player, lane, null);
			u.setPosX(pos.x);
			u.needsAILaneUpdate = true;
			//copy upgrades from cavalry to the new infantry
			for(int i=1; i<upgrades.Length; i++)
				u.upgrades[i] = upgrades[i];
			// Upgrades are copied from index 1 up, except that index 2 is cleared on the spawned
			// infantry.
			u.upgrades[2] = false;
			
			if(player == WindowGame.Players.PLAYER)
				Global.window_game.addPlayerUnit(u);
			else
				Global.window_game.addOpponentUnit(u);

			Global.animatedEffects.Add(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_SPARKLE, u.getActualCenterEstimate(), 0.375f, 0f));
		}
	}

	/// <summary>
	/// The aura turns every frame. Each interval, the pulse scans a 3×3 block of lanes and
	/// partitions, clamped to lanes 0–4 and partitions 0–7, for living organic units within the
	/// scaled radius. Allies gain one morale point.
	/// </summary>
	protected void processDaimyou()
	{
		if(auraEffect != null)
			auraEffect.setRotSpeed(-25f, getActualCenterEstimate());

		if(currentInfluenceTime <= 0)
		{
			for(int i=-1; i<=1; i++)
			{
				int ilane = lane+i;
				if(ilane < 0 || ilane > 4)
					continue;
				for(int j=-1; j<=1; j++)
				{
					int jpart = currentPartition+j;
					if(jpart < 0 || jpart > 7)
						continue;
					List<Unit> containedList = Global.window_game.battlefield_partitions[ilane, jpart];
					for(int k=0; k<containedList.Count; k++)
					{
						Unit u = containedList[k];
						if(u.bOrganic && u.alive())
						{
							if((u.getActualCenterEstimate() - getActualCenterEstimate()).magnitude <= (INFLUENCE_RADIUS * Global.INTERFACE_SCALE_RATIO))
							{
								if(u.getPlayer() == player)
									u.addMorale(1);
								else //opponent
								{
									// With the ultimate, each pulse lowers an enemy's
									// conversionResistance by 0.05 and then converts the enemy
									// when a uniform roll is at least that value. At a resistance
									// of 0.85, for example, conversion happens about 15% of the
									// time; otherwise the enemy loses one morale point.
									if (bUltimate)
									{
										u.conversionResistance -= 0.05f;
										if (UnityEngine.Random.value >= u.conversionResistance)
											u.convert();
										else
											u.addMorale(-1);
									}
									else
									{
										u.addMorale(-1);
									}
								}
							}
						}
					}
				}
			}

			currentInfluenceTime = INFLUENCE_INTERVAL_TIME;
		}
		else
			currentInfluenceTime -= Time.deltaTime;
	}
	
	/// <summary>
	/// Speed is base × (1 + 2 × clamp(charging, 0, 1)). It stays tripled while more than 1 s
	/// remains, then falls linearly; with 0.5 s left, speed is double the base.
	/// </summary>
	protected void processCharge()
	{
		if(charging > 0f)
		{
			charging -= Time.deltaTime;
			speed = Unit.CAVALRY_SPEED + Utilities.constrain(charging, 0, 1)*Unit.CAVALRY_SPEED*2;

			if (charging <= 0)
			{
				endCharge();
			}
		}
	}
	
	public override void update()
	{
		// A frozen lane pauses the aura, the charge and the AI timer.
		if(Global.window_game.frozenTime[lane] > 0)
			return;

		battlefieldUpdate();
		
		if(bDaimyou && alive())
		{
			processDaimyou();
		}
		
		processCharge();
		
		if (AISpecialCurrentTime > 0f)
		{
			AISpecialCurrentTime -= Time.deltaTime;
		}
		
		base.update();
	}
	
	public bool getDaimyou()
	{
		return bDaimyou;
	}
}
