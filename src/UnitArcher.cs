/*
 * Archer unit built on the ranged base. The constructor sets fixed stats, shows tutorial hints,
 * applies upgrades and registers the unit in its lane partition and with rendering and AI. Each
 * frame, update counts down the reload and launches a pending shot once shootAnticipation runs
 * out. When the archer is ready it asks the base for a target, and startFiring picks a shooting
 * animation and times the shot to that animation's notifier. battlefieldUpdate lets an archer that
 * reaches a live friendly tower in its cell man that tower and remove itself. Morale changes and
 * tutorial deaths adjust reload time and the hint counter.
 */
using System;
using UnityEngine;

public class UnitArcher : UnitRanged 
{
	/// <summary>
	/// Scaled by Global.INTERFACE_SCALE_RATIO in the constructor, so the stored range is in screen
	/// units.
	/// </summary>
	public static readonly int ARCHER_RANGE = 375;
	public static readonly float RELOAD_TIME = 5.0f;

	public static readonly float AISpecialTime = 1.0f;
	/// <summary>
	/// Only counted down in update while above zero; nothing here sets it.
	/// </summary>
	public float AISpecialCurrentTime;

	public UnitArcher( WindowGame.Players _player, int _lane, Card usedCard) : base(_player, _lane, usedCard)
	{
		type = WindowGame.Units.ARCHER;
		speed = Unit.ARCHER_SPEED;

		maxHealth = 5;
		health = maxHealth;

		attack = 4f;
		defence = 4f;

		// In the archer tutorial, archers have no melee attack and show a hint chosen by lane and
		// by Global.archerLevelTries, which signalDeath raises on every death there.
		if(Global.currentChapter.getLevel() == Player.CampaignLevels.SKIRMISH_TUTORIAL)
		{
			attack = 0;

			if (lane == 2)
			{
				// Centre lane: each of the first six tries has its own hint; from the seventh try
				// on, no hint is shown here.
				switch (Global.archerLevelTries)
				{
					case 0:
						activateSpeechBubble(SpeechBubble.EmotionType.E_TUT_ARCHER_HINT0, 3);
						break;
					case 1:
						activateSpeechBubble(SpeechBubble.EmotionType.E_TUT_ARCHER_HINT1, 3);
						break;
					case 2:
						activateSpeechBubble(SpeechBubble.EmotionType.E_TUT_ARCHER_HINT2, 3);
						break;
					case 3:
						activateSpeechBubble(SpeechBubble.EmotionType.E_TUT_ARCHER_HINT3, 3);
						break;
					case 4:
						activateSpeechBubble(SpeechBubble.EmotionType.E_TUT_ARCHER_HINT4, 3);
						break;
					case 5:
						activateSpeechBubble(SpeechBubble.EmotionType.E_TUT_ARCHER_HINT5, 3);
						break;
					default:
						break;
				}
			}
			else 
			{ 
				// Outer lanes show HINT6 only on the fifth try (tries == 4) and HINT7 otherwise;
				// lanes 1 and 3 show HINT8 from the second try on.
				if (lane == 0 || lane == 4)
				{
					if (Global.archerLevelTries == 4)
						activateSpeechBubble(SpeechBubble.EmotionType.E_TUT_ARCHER_HINT6, 3);
					else
						activateSpeechBubble(SpeechBubble.EmotionType.E_TUT_ARCHER_HINT7, 3);
				}
				else
				{
					if (Global.archerLevelTries > 0)
						activateSpeechBubble(SpeechBubble.EmotionType.E_TUT_ARCHER_HINT8, 3);
				}
			}
		}


		// The cast truncates; for example, a ratio of 1.5 gives 562 rather than 562.5.
		range = (int)(ARCHER_RANGE * Global.INTERFACE_SCALE_RATIO);
		rangedAttack = 11;
		projectileDefence = 1;

		// Per-target-type multipliers, set below 1 for cavalry and infantry targets.
		atk_modifier[(int)WindowGame.Units.CAVALRY] = 0.7f;
		atk_modifier[(int)WindowGame.Units.INFANTRY] = 0.5f;

		battlePriority = 2;
		reloadTime = RELOAD_TIME;

		// Must run after the base stats and range are set, because it adds to and multiplies them.
		activateAbilites();

		// Partition index from x, offset by one; with a cell width of 100, x = 350 gives partition
		// 2.
		currentPartition = (int)(pos.x/Global.BATTLE_CELL_WIDTH)-1;
		Global.window_game.battlefield_partitions[lane, currentPartition].Add(this);

		// Starts with a full timer but already ready, so the first shot does not wait for a
		// reload.
		currentTime = reloadTime;
		bReady = true;
		target = null;

		renderLayer = Unit.Layer.MIDDLE;
		Global.window_game.registerRenderLayer(this);
		Global.window_game.registerUnitWithAI(this);
	}

	/// <summary>
	/// Bonuses here are undone step by step in deactivateAbilities, so both methods must change the
	/// same fields by matching amounts.
	/// </summary>
	protected override void activateAbilites()
	{
		if(upgrades[1])
		{
			attack += 2f;
			bPowerShot = true;
		}
		if(upgrades[2])
			defence += 2f;
		if(upgrades[3])
		{
			projectileDefence += 3;
			reloadTime *= 0.5f;
		}
		// The ultimate triples range and sets bUnlimitedRange, which widens the lane search in
		// acquireNewTarget from ±1 to ±4.
		if(bUltimate)
		{
			range *= 3;
			bUnlimitedRange = true;
		}
	}
	
	protected override void deactivateAbilities()
	{
		if(upgrades[1])
		{
			attack -= 2f;
			bPowerShot = false;
		}
		if(upgrades[2])
			defence -= 2f;
		if(upgrades[3])
		{
			projectileDefence -= 3;
			reloadTime *= 2f;
		}
		if(bUltimate)
		{
			range /= 3;
			bUnlimitedRange = false;
		}
	}

	/// <summary>
	/// The partition is checked against 0–7 before indexing collision_references. A living archer
	/// entering a live friendly tower's cell hands its upgrades and ultimate to the tower and drops
	/// to zero health. It skips its death animation and clears the reference, so the next check
	/// finds no tower there. The base update still runs afterwards.
	/// </summary>
	protected override bool battlefieldUpdate()
	{
		Unit[,] towers = Global.window_game.collision_references;
		if(currentPartition >= 0 && currentPartition <= 7)
		{
			if(health > 0 && towers[lane, currentPartition] != null && towers[lane, currentPartition].getPlayer() == player && towers[lane, currentPartition].alive())
			{
				Utilities.Log("HIT A TOWER");

				(towers[lane,currentPartition] as UnitTower).manTower(upgrades, bUltimate);
				setHealth(0);

				bDeathAnimationFinished = true;
				Global.window_game.collision_references[lane, currentPartition] = null;
			}
		}
		return base.battlefieldUpdate();
	}

	/// <summary>
	/// Reload time drops by MORALE_ATK per morale point after the base has applied the new morale.
	/// </summary>
	public override void addMorale(int val)
	{
		base.addMorale(val);

		reloadTime -= MORALE_ATK * morale;
	}

	public override void cancelMorale()
	{
		// Runs before base.cancelMorale so that it reads the morale value that is about to be
		// cleared.
		reloadTime += MORALE_ATK * morale;

		base.cancelMorale();
	}

	/// <summary>
	/// Restarts the reload, then sets the delay before the projectile actually leaves. The sprite
	/// is mirrored when the target lies left of a player archer or right of an enemy archer.
	/// </summary>
	public override void startFiring()
	{
		bReady = false;
		currentTime = reloadTime;
		shootAnticipation = 0.01f;

 		bool mirror = false;
 		if((player == WindowGame.Players.PLAYER && (target.getFullPos().x - pos.x) < 0) || (player == WindowGame.Players.ENEMY && (target.getFullPos().x - pos.x) > 0))
 			mirror = true;

		// A lower lane index means shooting down. An angle of up to 35 degrees from horizontal
		// uses the mid pose, and anything steeper uses the low pose. The delay is taken from the
		// animation's notifier so the arrow leaves on the release frame.
		if(target.getLane() < lane)
		{
			float angle = Utilities.getAngle(target.getFullPos() - pos, new Vector2(1, 0));
			if(angle <= 35f)
				animController.playAnimation(AnimationController.AnimState.ANIM_SHOOT_DOWN_MID, AnimationController.AnimState.ANIM_NONE, mirror);
			else
				animController.playAnimation(AnimationController.AnimState.ANIM_SHOOT_DOWN_LOW, AnimationController.AnimState.ANIM_NONE, mirror);

			shootAnticipation = animController.currentAnimation.getTimeUntilNotifier();
		}
		else if(target.getLane() == lane)
		{
			animController.playAnimation(AnimationController.AnimState.ANIM_SHOOT_STRAIGHT, AnimationController.AnimState.ANIM_NONE, mirror);
			shootAnticipation = animController.currentAnimation.getTimeUntilNotifier();
		}
		else if(target.getLane() > lane)
		{
			float angle = Utilities.getAngle(target.getFullPos() - pos, new Vector2(1, 0));
			if(angle <= 35f)
				animController.playAnimation(AnimationController.AnimState.ANIM_SHOOT_UP_MID, AnimationController.AnimState.ANIM_NONE, mirror);
			else
				animController.playAnimation(AnimationController.AnimState.ANIM_SHOOT_UP_HIGH, AnimationController.AnimState.ANIM_NONE, mirror);
	
			shootAnticipation = animController.currentAnimation.getTimeUntilNotifier();
		}

		// update only fires while the delay is above zero, so a non-positive notifier time would
		// lose the shot; 0.01 makes it fire on the next frame instead.
		if(shootAnticipation <= 0)
			shootAnticipation = 0.01f;
	}

	public override void update()
	{
		// A frozen lane halts everything here, including the reload and AI timers.
		if(Global.window_game.frozenTime[lane] > 0)
			return;

		delayedDmgController.process();

		updatePrePass();

		battlefieldUpdate();

		//reload time
		if(!bReady && !stunned)
		{
			// Readiness flips the frame after the timer crosses zero, because the check comes
			// before the decrement. A stun pauses the reload.
			if(currentTime <= 0)
				bReady = true;
			currentTime -= Time.deltaTime;
		}

		// While the unit is in melee it neither shoots nor moves, and a pending shot waits until
		// the melee ends.
		if(!battle)
		{
			if(shootAnticipation > 0)
			{
				shootAnticipation -= Time.deltaTime;
				if(shootAnticipation <= 0)
				{
					// fireProjectile clears target, so the next performRangedAttack chooses
					// afresh.
					fireProjectile();

					shootAnticipation = 0f;
				}
			}

			// Needs every condition to hold: not stunned, not immolated, reloaded, alive and not
			// flying.
			if(!stunned && !bImmolated && bReady && alive() && flyingTime <= 0)
				performRangedAttack();

			move();
		}

		updatePostPass();
		
		if (AISpecialCurrentTime > 0f)
		{
			AISpecialCurrentTime -= Time.deltaTime;
		}
	}

	protected override void signalDeath()
	{
		// Counted before base signalling so the next archer spawned in the tutorial sees the new
		// try count.
		if((Global.currentChapter.getLevel() == Player.CampaignLevels.SKIRMISH_TUTORIAL)) 
			Global.archerLevelTries++;

		base.signalDeath();
	}
}
