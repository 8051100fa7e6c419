/*
 * Models one battlefield unit for the lane battle. Each frame, update() applies queued delayed
 * damage, then runs the status timers in updatePrePass. It then walks or flies the unit if it is
 * not in battle, and finally handles the map edges and the partition grid in updatePostPass. Units
 * sit in Global.window_game.battlefield_partitions[lane, column], and battlefieldUpdate scans that
 * grid to start fights; fights are mirrored in both units' opponents lists, and disengage unlinks
 * both sides. Status effects are countdowns with paired apply and cancel methods. All lethal
 * health changes go through signalDeath, which plays the defeat animation, drops loot and counts
 * kills or losses.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Echo17.EndGame;

public class Unit
{

	/// <summary>
	/// Seconds between regeneration ticks. Each tick uses one charge and heals 1 point, so regen(4)
	/// heals 4 points over about 10 seconds.
	/// </summary>
	protected static readonly float regenInterval = 2.5f;

	/// <summary>
	/// Bonus of one morale point: addMorale adds twice the morale to attack and defence, and
	/// archers take this many seconds per point off their reload.
	/// </summary>
	public static readonly float MORALE_ATK = 2f;

	/// <summary>
	/// Set whenever changeLane or land moves the unit to a lane; this class never clears it.
	/// </summary>
	public bool needsAILaneUpdate;
	/// <summary>
	/// Base capture countdown in seconds. startUnitCapture adds a quarter of it for each upgrade,
	/// so a unit with all four upgrades takes 20 + 4 × 5 = 40 seconds.
	/// </summary>
	public static float CAPTURE_TIME = 20f;
	
	/// <summary>
	/// Default 3. In attemptCombat, a unit with a higher priority can push a lower-priority
	/// opponent out of a target that already has its maximum number of opponents.
	/// </summary>
	protected int battlePriority;
	
	protected int maxOpponents;

   	/// <summary>
   	/// Kept symmetric: when A lists B, B lists A. Both disengage overloads remove the entry from
   	/// both sides, and battle is cleared once a list empties.
   	/// </summary>
   	protected List<Unit> opponents;
	
	protected bool bFirstAttacker;
	
	/// <summary>
	/// move() advances along the lane only while this is true. fly clears it and land sets it
	/// again.
	/// </summary>
	protected bool moving;
	
	protected bool battle;
	
	protected bool stunned;
	
	/// <summary>
	/// Counted down by updatePrePass; endStun runs once it reaches zero.
	/// </summary>
	protected float stunTime;
	
	/// <summary>
	/// A positive value is a capture countdown. Reaching zero in updatePrePass calls captureUnit,
	/// while regen and signalDeath reset it to zero.
	/// </summary>
	protected float captureTime;
	
	protected float lightningCooldown;
	
	/// <summary>
	/// Counted down to zero every frame in updatePrePass; this class only clears it.
	/// </summary>
	public float trampled;
	
	public AnimationControllerUnit animController;

	protected DelayedDamageController delayedDmgController;
	
	/// <summary>
	/// Replaced by each activateSpeechBubble call and dropped once its update() returns true.
	/// </summary>
	protected SpeechBubble thoughts;
	
	/// <summary>
	/// Chosen only in the sky environment, which is also the only case in which
	/// renderSpecialOverlay draws it.
	/// </summary>
	protected string cloudTexture;
	
	protected bool bTrail;
	
	protected Animation trailAnim;
	
	protected SpriteData trailSprite;
	
	/// <summary>
	/// Each Vector3 holds a lane-change ghost: x, y, and in z a fade value. z is drawn as alpha,
	/// shrinks by deltaTime each frame, and the ghost is removed at zero.
	/// </summary>
	protected List<Vector3> trailSpriteData;
	
	protected AnimatedRectangle trailMesh;
	
	/// <summary>
	/// Non-organic units get splinter effects instead of blood and ignore stun and immolation.
	/// performAttack deals them no damage.
	/// </summary>
	public bool bOrganic;
	
	/// <summary>
	/// x is the position along the lane. y is normally the centre of the lane row, and only varies
	/// while flying.
	/// </summary>
	protected Vector2 pos;


	protected float speed;
	
	public int maxHealth;
	
	protected int health;

	protected int projectileDefence;
	
	protected float attack;
	
	protected float defence;
	
	/// <summary>
	/// Carry-over from a missed attack. It lowers this unit's next roll, raises its opponent's
	/// defence roll, and is written to both units together.
	/// </summary>
	protected float prevAttackBonus;
	
	/// <summary>
	/// Attack multipliers indexed by the opponent's type cast to int. All seven start at 1.
	/// </summary>
	protected float[] atk_modifier;

    /// <summary>
    /// Cause of the last health change. signalDeath uses it to decide whether a kill or loss is
    /// counted, and generateLoot passes it on.
    /// </summary>
    protected CollectableSystem.EAttackType dmgType;
    
    protected WindowGame.Players player;
	
	protected Player.Factions faction;
	
    protected int lane;
    
    /// <summary>
    /// +1 for PLAYER units, which start on the left, and -1 for ENEMY units. direction returns to
    /// this value after immolation and at each startBattle.
    /// </summary>
    protected int default_direction;
    
    protected int direction;
    
    protected WindowGame.Units type;
    
    /// <summary>
    /// Column of the partition list that holds this unit, computed as (int)(pos.x /
    /// BATTLE_CELL_WIDTH) - 1. It must match the list actually holding the unit, or the Remove
    /// calls log an error.
    /// </summary>
    protected int currentPartition;
	
	public Layer renderLayer;
		
	protected float currentRegenTime;
	
	protected float regenCharges;
	
	/// <summary>
	/// Time until the next fire check. processImmolation resets it to 1.5 seconds after each check.
	/// </summary>
	protected float immolate_check_time;
	
	protected float current_immolate_time;
	
	/// <summary>
	/// Time until the next portal check, reset to 0.5 seconds after each check.
	/// </summary>
	protected float portal_check_time;
	
	protected bool bImmolated;
	
	/// <summary>
	/// Four flags copied from the card. Index 0 marks an ability unit, and indices 1 to 3 all set
	/// can make the unit an ultimate. orig_upgrades keeps a copy while abilityNegation has cleared
	/// them.
	/// </summary>
	public bool[] upgrades;
	public bool[] orig_upgrades;
	
	public bool bAbilityUnit;
	public bool bUltimate;
	public bool bFlying;
	public float flyingTime;
	public Vector2 flyingDest;
	/// <summary>
	/// Recomputed each frame as the remaining vector to flyingDest. Each frame therefore covers
	/// deltaTime times the remaining distance, and the flight slows as it nears the target.
	/// </summary>
	public Vector2 flyingSpeed;
	
	public float rotSpeed;
	public float rot;
	
	/// <summary>
	/// processPortals adds 5 for each portal trip, and updatePrePass drains 1 per second. Going
	/// above 10 stuns the unit for 10 seconds: three trips within about five seconds reach 15 -
	/// elapsed, which is more than 10.
	/// </summary>
	public float portalDiziness;
	
	/// <summary>
	/// Units with this set are skipped by battlefieldUpdate, both as scanners and as targets.
	/// </summary>
	public bool untouchable;
	
	/// <summary>
	/// fullyDead needs this set as well as zero health. captureUnit and updatePostPass set it
	/// directly.
	/// </summary>
	public bool bDeathAnimationFinished;
	
	public int morale;
	
	public float moraleTime;
	
	/// <summary>
	/// One timer shared by life absorption and ability negation. When it expires, updatePrePass
	/// cancels both.
	/// </summary>
	public float wardTime;
	
	public bool bLifeAbsorbtion;
	
	public bool bAbilityNegation;
	
	public static float INFANTRY_SPEED;

	public static float ARCHER_SPEED;

	public static float CAVALRY_SPEED;

	public float conversionResistance = 1f;
	
	/// <summary>
	/// Updated in updatePrePass and removed once update() returns true; drawn in renderSpecialPost.
	/// </summary>
	protected List<AnimatedEffectGeneric> unitEffects;
		
	/// <summary>
	/// signalDeath demotes FRONT to MIDDLE. firstStrikeDraw creates a render cell only when neither
	/// unit is on the layer with value 0.
	/// </summary>
	public enum Layer: int
	{
		BACK,
		MIDDLE,
		FRONT,
		LAYER_NO,
	};
	
	/// <summary>
	/// Queue of hits that land after a delay, and only if the attacking unit is still in its attack
	/// animation at that moment.
	/// </summary>
	protected class DelayedDamageController
	{
		private Unit u;

		private List<Data> data;
		
		public DelayedDamageController(Unit _u)
		{
			u = _u;
			data = new List<Data>();
		}
		
		public void addDelayedDamage(int dmg, float time, Unit source)
		{
			data.Add(new Data(dmg, time, source));
		}
		
		/// <summary>
		/// A manual index walks the list, so entries can be removed in place. An entry whose time
		/// is already at or below zero resolves on this call; all others lose deltaTime and wait. A
		/// hit queued with time 0 therefore lands on the next call. The damage type comes from the
		/// source's upgrades.
		/// </summary>
		public void process()
		{
			int i = 0;
			while (i < data.Count) {
				Data d = data[i];
				if (d.time <= 0f) {
					// A null source, or one that has left its attack animation, drops the hit
					// without any damage.
					if (d.source != null && d.source.animController.getCurrentAnimState() == AnimationController.AnimState.ANIM_ATTACK) {
						u.decreaseHealth(d.dmg, d.source.calculateAttackType());
						if (d.source.bLifeAbsorbtion) {
							// Life absorption heals the attacker 2 against a stunned target,
							// matching the doubled damage stunned units take, and 1 otherwise.
							if (u.stunned) {
								d.source.increaseHealth(2);
							} else {
								d.source.increaseHealth(1);
							}
						}
					}
					data.RemoveAt(i);
				} else {
					d.time -= Time.deltaTime;
					i++;
				}
			}
		}
		
		private class Data
		{
			public int dmg;

			public float time;

			public Unit source;

			public Data(int _dmg, float _time, Unit _source)
			{
				dmg = _dmg;
				time = _time;
				source = _source;
			}
		}
	}

	/// <summary>
	/// Every attack modifier starts at 1, and the battle priority at 3 with a single opponent slot.
	/// PLAYER units start 1.7 cell widths from the left edge, and ENEMY units the same distance
	/// from the right edge. The row is chosen by lane.
	/// </summary>
	public Unit(WindowGame.Players _player, int _lane, Card usedCard)
	{
		atk_modifier = new float[7];
		for (int i = 0; i < atk_modifier.Length; i++) {
			atk_modifier[i] = 1f;
		}
		battlePriority = 3;
		maxOpponents = 1;
		opponents = new List<Unit>();
		player = _player;
		if (player == WindowGame.Players.PLAYER) {
			faction = Global.player.getFaction();
		} else {
			// The enemy takes whichever of factions 0 and 1 the player does not have.
			faction = Global.player.getFaction() == 0 ? (Player.Factions)1 : (Player.Factions)0;
		}
		lane = _lane;
		battle = false;
		pos = new Vector2();
		moving = true;
		stunned = false;
		trampled = 0f;
		lightningCooldown = 0f;
		if (player == WindowGame.Players.PLAYER) {
			pos.x = Global.BATTLE_CELL_WIDTH * 1.7f;
			default_direction = 1;
		} else {
			pos.x = Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH * 1.7f;
			default_direction = -1;
		}
		direction = default_direction;
		// For lane 2: y = BATTLE_CARD_HEIGHT + half a cell height + 2 cell heights, the centre of
		// the third row.
		pos.y = Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + lane * Global.BATTLE_CELL_HEIGHT;
		upgrades = new bool[4];
		for (int i = 0; i < upgrades.Length; i++) {
			// A null card leaves every upgrade false.
			upgrades[i] = usedCard != null && usedCard.upgrade[i];
		}
		bAbilityUnit = upgrades[0];
		bUltimate = false;
		// Ultimate needs upgrades 1, 2 and 3 together with the owner's ability 35 set to 1, or the
		// BATTLE game mode.
		if ((player == WindowGame.Players.PLAYER && Global.player.getAbility(35) == 1) || (player == WindowGame.Players.ENEMY && Global.window_game.getAI().getAIAbility(35) == 1) || Global.currentChapter.getGameType() == WindowGame.GameMode.BATTLE) {
			if (upgrades[1] && upgrades[2] && upgrades[3]) {
				bUltimate = true;
				if (player == WindowGame.Players.PLAYER && Global.player.getQuestStatus(QuestSystem.Quests.QUEST_SCEPTER) == 1) {
					Global.window_game.playerHeroCount++;
				}
			}
		}
		if (Global.currentChapter.getEnvironment() == ButtonLevel.EnvironmentType.ENVIRONMENT_SKY) {
			cloudTexture = UnityEngine.Random.Range(0, 2) == 0 ? "sky_unit_cloud01" : "sky_unit_cloud02";
		}
		trailSpriteData = new List<Vector3>();
		delayedDmgController = new DelayedDamageController(this);
		unitEffects = new List<AnimatedEffectGeneric>();
		orig_upgrades = new bool[4];
		bLifeAbsorbtion = false;
		dmgType = CollectableSystem.EAttackType.OTHER_CAUSE;
		needsAILaneUpdate = false;
		untouchable = false;
		regenCharges = 0f;
		bFlying = false;
		flyingTime = 0f;
		bOrganic = true;
		renderLayer = Layer.BACK;
		bDeathAnimationFinished = false;
	}

	/// <summary>
	/// Copies only health, the moving flag and the animation state; subclasses can extend it.
	/// </summary>
	public virtual void copyData(Unit u)
	{
		health = u.getHealth();
		moving = u.moving;
		animController.copyData(u.animController);
	}
	
	public void addEffect(AnimatedEffectGeneric effect)
	{
		unitEffects.Add(effect);
	}
	
	/// <summary>
	/// Creates the controller only once. Traps get the trap controller, and the flag passed is true
	/// for any player value other than 0.
	/// </summary>
	public void initAnimController()
	{
		if (animController == null) {
			if (type == WindowGame.Units.TRAP) {
				animController = new AnimationControllerTrap(this, (player == 0 ? false : true));
			} else {
				animController = new AnimationControllerUnit(this, (player == 0 ? false : true));
			}
		}
	}

	/// <summary>
	/// On the ground, x changes by speed × direction × deltaTime: 30 × 1 × 0.02 moves 0.6. x is
	/// then clamped so the unit cannot cross the 1.5-cell margin on its own side. In flight,
	/// movement eases toward flyingDest, and land runs when flyingTime runs out.
	/// </summary>
	protected void move()
	{
		if (moving && !stunned && !bFlying) {
			pos.x += speed * (float)direction * Time.deltaTime;
			if (player == 0) {
				pos.x = Utilities.constrain(pos.x, Global.BATTLE_CELL_WIDTH * 1.5f, Global.SCREEN_WIDTH);
			} else {
				pos.x = Utilities.constrain(pos.x, 0f, Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH * 1.5f);
			}
		} else if (bFlying && flyingTime > 0f) {
			rot += rotSpeed * Time.deltaTime;
			// Within 10 scaled units of the target, translation stops, but the timer keeps running
			// until the unit lands.
			bool arrived = (flyingDest - pos).magnitude <= 10f * Global.INTERFACE_SCALE_RATIO;
			if (!arrived) {
				pos += flyingSpeed * Time.deltaTime;
				flyingSpeed = flyingDest - pos;
				// Outside the 80 to 720 scaled band, the step is undone and the speed halved,
				// which keeps the flier inside the field.
				if (pos.x <= 80f * Global.INTERFACE_SCALE_RATIO || pos.x >= 720f * Global.INTERFACE_SCALE_RATIO) {
					pos -= flyingSpeed * Time.deltaTime;
					flyingSpeed *= 0.5f;
				}
				// The lane follows the flight height: (y - BATTLE_CARD_HEIGHT) /
				// BATTLE_CELL_HEIGHT is truncated and then clamped to 0..4.
				lane = Utilities.constrain((int)((pos.y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT), 0, 4);
			}
			flyingTime -= Time.deltaTime;
			if (flyingTime <= 0f) {
				flyingTime = 0f;
				land();
			}
		}
	}

    public bool capturing()
    {
        if (captureTime > 0f)
        {
			return true;
		}
		return false;
	}

	public bool isRegenerating()
	{
		if (regenCharges > 0f) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Has no effect while the unit regenerates. Each upgrade lengthens the countdown by 25%, and
	/// the conversion effect lasts as long as the countdown.
	/// </summary>
	public void startUnitCapture()
	{
		if (isRegenerating())
		{
			return;
		}
		captureTime = CAPTURE_TIME;
		for (int i = 0; i < upgrades.Length; i++)
		{
			if (upgrades[i])
			{
				captureTime += CAPTURE_TIME * 0.25f;
			}
		}
		addEffect(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_CONVERSION, this, captureTime, 0f));
	}

	/// <summary>
	/// Ends the unit at once, skipping the death animation. A captured ENEMY unit becomes a
	/// collectable. A captured PLAYER unit becomes a card in the AI hand, which first discards a
	/// card if no slot is empty. Only infantry, spirit, archer and cavalry produce a card.
	/// </summary>
	public void captureUnit()
	{
		signalDeath();
		bDeathAnimationFinished = true;
        if (player == WindowGame.Players.ENEMY)
        {
			Global.window_game.getCollectableSystem().collectUnit(pos, type);
			return;
		}
		AIController ai = Global.window_game.getAI();
		int position = ai.getEmptyCardSlot();
		if (position == -1) {
			ai.discardCard();
		}
		position = ai.getEmptyCardSlot();
		if (position != -1) {
			switch (type) {
				case WindowGame.Units.INFANTRY:
					ai.cardCount++;
					ai.cards[position] = new InfantryCard(position, ai.getFaction());
					ai.modifyAvailableCards(3, 1);
					break;
				case WindowGame.Units.SPIRIT:
					ai.cardCount++;
					ai.cards[position] = new SpiritCard(position, ai.getFaction());
					ai.modifyAvailableCards(25, 1);
					break;
				case WindowGame.Units.ARCHER:
					ai.cardCount++;
					ai.cards[position] = new ArcherCard(position, ai.getFaction());
					ai.modifyAvailableCards(4, 1);
					break;
				case WindowGame.Units.CAVALRY:
					ai.cardCount++;
					ai.cards[position] = new CavalryCard(position, ai.getFaction());
					ai.modifyAvailableCards(5, 1);
					break;
			}
		}
	}

	/// <summary>
	/// Re-stunning refreshes stunTime and the idle animation without stacking the penalties.
	/// decreaseHealth doubles damage while the unit is stunned.
	/// </summary>
	public void stun(float time)
	{
		if (bOrganic && !isRegenerating()) {
			disengage();
			// These penalties are paired exactly with endStun. They are applied only when the unit
			// is not already stunned, since endStun reverses them only once.
			if (!stunned) {
				defence -= 3f;
				projectileDefence -= 5;
				attack -= 3f;
			}
			stunned = true;
			stunTime = time;
			animController.playAnimation(AnimationController.AnimState.ANIM_IDLE, stunTime, AnimationController.AnimState.ANIM_NONE);
		}
	}

	/// <summary>
	/// Runs only when the unit is actually stunned, so the restored stats are never added twice.
	/// </summary>
	public void endStun()
	{
		if (bOrganic && stunned) {
			stunTime = 0f;
			stunned = false;
			defence += 3f;
			projectileDefence += 5;
			attack += 3f;
		}
	}

	/// <summary>
	/// Sets the charge count rather than adding to it. It also ends stun, immolation and any
	/// capture in progress, and terminates the conversion effects so the countdown display
	/// disappears.
	/// </summary>
	public void regen(int charges)
	{
		regenCharges = (float)charges;
		currentRegenTime = regenInterval;
		endStun();
		endImmolation();
		captureTime = 0f;
		for (int i = 0; i < unitEffects.Count; i++)
		{
			if (unitEffects[i] is AnimatedEffect)
			{
				AnimatedEffect effect = (AnimatedEffect)unitEffects[i];
				if (effect.getType() == AnimatedEffect.EffectType.EFFECT_CONVERSION)
				{
					effect.terminate();
				}
			}
		}
	}

	public bool getStunned()
	{
		return stunned;
	}
	
	public bool getImmolated()
	{
		return bImmolated;
	}

    public WindowGame.Players getPlayer()
    {
        return player;
    }

    public Vector2 getFullPos()
    {
        return pos;
    }
    
	
	public Vector2 getActualCenterEstimate()
	{
		return animController.getActualCenter();
	}

    public void setPosX(float _x)
    {
        pos.x = _x;
    }

    public float getPosX()
    {
        return pos.x;
    }

	public int getLane()
	{
		return lane;
	}

	public float getSpeed()
	{
		return speed;
	}

    public float getDirection()
    {
        return (float)direction;
    }

	public WindowGame.Units getType()
	{
		return type;
	}

    public bool lightningReady()
    {
        if (lightningCooldown <= 0f)
        {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Blocks another lightning hit for 0.2 seconds; updatePrePass drains the cooldown to zero.
	/// </summary>
	public void activateLightningCooldown()
	{
		lightningCooldown = 0.2f;
	}
    
    public int getHealth()
    {
        return health;
    }
	
	/// <summary>
	/// Dead units are ignored, so this cannot revive them. The value is clamped to 0..maxHealth.
	/// Because the cause is OTHER_CAUSE, a death here counts as neither a kill nor a loss.
	/// </summary>
	public void setHealth(int val) {
        if (alive()) {
            dmgType = CollectableSystem.EAttackType.OTHER_CAUSE;
            health = Utilities.constrain(val, 0, maxHealth);
            if (health <= 0)
            {
                signalDeath();
            }
        }
    }
	
	public void setHealth(int val, CollectableSystem.EAttackType _dmgType) {
        if (alive()) {
            dmgType = _dmgType;
            health = Utilities.constrain(val, 0, maxHealth);
            if (health <= 0) {
                signalDeath();
            }
        }
    }

    /// <summary>
    /// Has no effect on dead units, and healing stops at maxHealth.
    /// </summary>
    public void increaseHealth(int val)
    {
        if (alive())
        {
            health = Utilities.constrain(health + val, 0, maxHealth);
        }
    }
	
	/// <summary>
	/// When stunned, the displayed number is doubled to match the doubled health loss in the
	/// overload below.
	/// </summary>
	public void decreaseHealth(int val, CollectableSystem.EAttackType _dmgType, bool bPrintDmg)
    {
		if (bPrintDmg) {
			if (stunned) {
				Global.window_game.warningSystem.triggerManaChangeMessage(pos, 1f, 2 * val);
			} else {
				Global.window_game.warningSystem.triggerManaChangeMessage(pos, 1f, val);
			}
		}
		decreaseHealth(val, _dmgType);
	}
	
	/// <summary>
	/// Unlike setHealth, this does not check alive(); signalDeath's guard on the defeat animation
	/// keeps death handling from running twice. Hits of at least 1 add a random effect from four
	/// blood effects, tinted blue for spirits, or a splinter effect for non-organic units. A unit
	/// with 5 health that is stunned and hit for 3 drops to -1, is clamped to 0, and dies.
	/// </summary>
	public void decreaseHealth(int val, CollectableSystem.EAttackType _dmgType)
	{
		dmgType = _dmgType;
		bool bSpirit = false;
		if (type == WindowGame.Units.SPIRIT) {
			bSpirit = true;
		}
		if (val >= 1 && (bOrganic && animController.currentAnimation.stateName != AnimationController.AnimState.ANIM_DEFEAT)) {
			switch (UnityEngine.Random.Range(0, 4)) {
				case 0:
					unitEffects.Add(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_BLOOD1, pos, 0f, 0f));
					if (bSpirit) {
						((AnimatedEffect)unitEffects[unitEffects.Count - 1]).setColor(new Vector4(0f, 0f, 1f, 0.5f));
					}
					break;
				case 1:
					unitEffects.Add(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_BLOOD2, pos, 0f, 0f));
					if (bSpirit) {
						((AnimatedEffect)unitEffects[unitEffects.Count - 1]).setColor(new Vector4(0f, 0f, 1f, 0.5f));
					}
					break;
				case 2:
					unitEffects.Add(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_BLOOD3, pos, 0f, 0f));
					if (bSpirit) {
						((AnimatedEffect)unitEffects[unitEffects.Count - 1]).setColor(new Vector4(0f, 0f, 1f, 0.5f));
					}
					break;
				case 3:
					unitEffects.Add(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_BLOOD4, pos, 0f, 0f));
					if (bSpirit) {
						((AnimatedEffect)unitEffects[unitEffects.Count - 1]).setColor(new Vector4(0f, 0f, 1f, 0.5f));
					}
					break;
			}
		}
		if (val >= 1 && (bOrganic == false && animController.currentAnimation.stateName != AnimationController.AnimState.ANIM_DEFEAT)) {
			unitEffects.Add(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_SPLINTER, pos, 0f, 0f));
		}
		if (stunned)
        {
			health -= val * 2;
		} else {
			health -= val;
		}
		health = Utilities.constrain(health, 0, maxHealth);
		if (health <= 0) {
			signalDeath();
		}
	}

	/// <summary>
	/// Queues the hit. It lands only if source is still attacking when the delay ends.
	/// </summary>
	public void decreaseHealthTimed(int val, float time, Unit source)
	{
		delayedDmgController.addDelayedDamage(val, time, source);
	}
	
	public bool getBattleStatus()
	{
		return battle;
	}

	public int getProjectileDefence()
	{
		return projectileDefence;
	}

	public int getBattlePriority()
	{
		return battlePriority;
	}

	public int getMaxOpponents()
	{
		return maxOpponents;
	}

	public List<Unit> getOpponents()
	{
		return opponents;
	}

	/// <summary>
	/// Switches ownership, moves the unit to the other side's list, and points it toward the new
	/// enemy. This also undoes any reversal from immolation. In BATTLE mode, converting an enemy
	/// lowers the count of remaining enemies.
	/// </summary>
	public void convert()
	{
        if (player == WindowGame.Players.PLAYER)
        {
			player = WindowGame.Players.ENEMY;
			default_direction = -1;
			animController.defaultOrientation = -1;
			Global.window_game.swapPlayerUnit(this);
		}
		else
		{
			player = WindowGame.Players.PLAYER;
			default_direction = 1;
			animController.defaultOrientation = 1;
			Global.window_game.swapOpponentUnit(this);
            
            if(Global.currentChapter.getGameType() == WindowGame.GameMode.BATTLE)
            {
                Global.window_game.getAI().decreaseRemainingEnemies();
            }
		}
		direction = default_direction;
		animController.setOrientation(animController.defaultOrientation);
		disengage();
	}
	public void changeLane(int newLane)
	{
		changeLane(newLane, false);
	}
	
	/// <summary>
	/// Lanes outside 0..4 are ignored. removeFromRenderLayer runs while lane still holds the old
	/// value, and registerRenderLayer runs after it holds the new one. The partition entry keeps
	/// its column.
	/// </summary>
	public void changeLane(int newLane, bool _trail)
	{
		bTrail = _trail;
		if (newLane >= 0 && newLane <= 4) {
			if (bTrail) {
				float afterY = Global.BATTLE_CARD_HEIGHT + (float)lane * Global.BATTLE_CELL_HEIGHT + Global.BATTLE_CELL_HEIGHT * 0.5f;
				float endY = Global.BATTLE_CARD_HEIGHT + (float)newLane * Global.BATTLE_CELL_HEIGHT + Global.BATTLE_CELL_HEIGHT * 0.5f;
				// This local shadows the field and holds the sign of the lane change, used to step
				// the ghosts toward the new lane.
				int direction = Math.Sign(newLane - lane);
				trailSpriteData.Clear();
				trailAnim = animController.currentAnimation;
				trailSprite = trailAnim.currentSprite;
				trailMesh = new AnimatedRectangle();
				trailMesh.updateTextures(trailSprite.t);
				// Three ghosts start at the old row, spaced 0.3 cell heights toward the new lane,
				// with fade values 0.3, 0.6 and 0.9.
				for (int i = 0; i < 3; i++) {
					trailSpriteData.Add(new Vector3(pos.x, afterY + (float)i * Global.BATTLE_CELL_HEIGHT * 0.3f * (float)direction, Utilities.constrain(0.3f * (float)(i + 1), 0f, 1f)));
				}
				AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_CHANGELANE", AUDIOEVENTACTION.Play));
			}
			if (!(Global.window_game.battlefield_partitions[lane, currentPartition].Remove(this))) {
				Utilities.LogError("Error! Couldn't find unit in partition!");
			}
			Global.window_game.battlefield_partitions[newLane, currentPartition].Add(this);
			Global.window_game.removeFromRenderLayer(this);
			lane = newLane;
			Global.window_game.registerRenderLayer(this);
			pos.y = Global.BATTLE_CARD_HEIGHT + (float)lane * Global.BATTLE_CELL_HEIGHT + Global.BATTLE_CELL_HEIGHT * 0.5f;
			needsAILaneUpdate = true;
		}
	}

	public virtual bool getScout()
	{
		return false;
	}

	/// <summary>
	/// The previous bonus is cancelled first, so repeated calls replace it instead of stacking.
	/// Morale 2 adds 4 to attack, defence and projectile defence for 1.1 × the cavalry influence
	/// interval.
	/// </summary>
	public virtual void addMorale(int val)
	{
		cancelMorale();
        morale = val;
        moraleTime = UnitCavalry.INFLUENCE_INTERVAL_TIME * 1.1f;
        attack += 2 * (float)morale;
        defence += 2 * (float)morale;
        projectileDefence += 2 * morale;
    }
    
    /// <summary>
    /// With morale 0, no stat changes.
    /// </summary>
    public virtual void cancelMorale()
    {
        attack -= 2 * (float)morale;
        defence -= 2 * (float)morale;
        projectileDefence -= 2 * morale;
        morale = 0;
	}

	/// <summary>
	/// Sets the flag read by DelayedDamageController, where landed delayed hits heal this unit, and
	/// restarts the shared ward timer.
	/// </summary>
	public void lifeAbsorbtion()
	{
		cancelLifeAbsorbtion();
		bLifeAbsorbtion = true;
        wardTime = WardStruct.WARD_INFLUENCE_TIME * 1.1f;
    }

	public void cancelLifeAbsorbtion()
	{
		bLifeAbsorbtion = false;
	}

	/// <summary>
	/// An active negation is cancelled first, so orig_upgrades saves the real flags rather than the
	/// already cleared ones. Then abilities are deactivated, every upgrade is cleared and ultimate
	/// status is dropped.
	/// </summary>
	public void abilityNegation()
	{
		if (bAbilityNegation) {
			cancelAbilityNegation();
		}
		deactivateAbilities();
		bAbilityNegation = true;
		for (int i = 0; i < upgrades.Length; i++) {
			orig_upgrades[i] = upgrades[i];
		}
		for (int j = 0; j < upgrades.Length; j++) {
			upgrades[j] = false;
		}
		if (bUltimate) {
			bUltimate = false;
		}
        wardTime = WardStruct.WARD_INFLUENCE_TIME * 1.1f;
    }

	/// <summary>
	/// Sets back only the flags that were saved as true. Ultimate is rechecked with the same rule
	/// as the constructor, and abilities are reactivated. Ward expiry calls this even when no
	/// negation is active.
	/// </summary>
	public void cancelAbilityNegation()
	{
		bAbilityNegation = false;
		for (int i = 0; i < upgrades.Length; i++) {
			if (orig_upgrades[i]) {
				upgrades[i] = true;
			}
		}
        if ((player == WindowGame.Players.PLAYER && Global.player.getAbility(35) == 1) || (player == WindowGame.Players.ENEMY && Global.window_game.getAI().getAIAbility(35) == 1) || Global.currentChapter.getGameType() == WindowGame.GameMode.BATTLE)
        {
            if (upgrades[1] && upgrades[2] && upgrades[3])
            {
                bUltimate = true;
            }
        }
        activateAbilites();
	}

	/// <summary>
	/// Dead units cannot fly. The first call takes the unit out of its ground partition and render
	/// layer and starts the flight. Later calls while airborne only reset the remaining time and
	/// the idle animation.
	/// </summary>
	public void fly(Vector2 dest, float time)
	{
		if (!alive()) {
			return;
		}
		if (!bFlying) {
			bFlying = true;
			disengage();
			animController.playAnimation(AnimationController.AnimState.ANIM_IDLE, time, AnimationController.AnimState.ANIM_NONE);
			moving = false;
            flyingTime = time;
			flyingDest = dest;
			flyingSpeed = dest - pos;
			rot = 0f;
			if (!(Global.window_game.battlefield_partitions[lane, currentPartition].Remove(this))) {
				Utilities.LogError("Error! Couldn't find unit in partition!");
			}
			Global.window_game.removeFromRenderLayer(this);
			Global.window_game.registerAirRenderLayer(this);
            return;
		}
        flyingTime = time;
        animController.playAnimation(AnimationController.AnimState.ANIM_IDLE, time, AnimationController.AnimState.ANIM_NONE);
    }

	/// <summary>
	/// Snaps y to the centre of the current lane row and recomputes the column from x. At x = 3.4
	/// cell widths, the column is 3 - 1 = 2. The unit then re-enters the grid and the ground render
	/// layer.
	/// </summary>
	public void land()
	{
		flyingTime = 0f;
		bFlying = false;
		pos.y = Global.BATTLE_CARD_HEIGHT + (float)(lane * Global.BATTLE_CELL_HEIGHT) + Global.BATTLE_CELL_HEIGHT * 0.5f;
		currentPartition = (int)(pos.x / Global.BATTLE_CELL_WIDTH) - 1;
		Global.window_game.battlefield_partitions[lane, currentPartition].Add(this);
		Global.window_game.removeFromAirRenderLayer(this);
		Global.window_game.registerRenderLayer(this);
		needsAILaneUpdate = true;
		rot = 0f;
		moving = true;
	}

	/// <summary>
	/// Uses the same 50 scaled-unit radius around the unit's centre as processImmolation, checking
	/// only this lane's burning areas.
	/// </summary>
	public bool surroundedByFire()
	{
		List<BurningArea> areas = Global.window_game.burningAreas[lane];
		for (int i = 0; i < areas.Count; i++) {
			BurningArea area = areas[i];
			if (Utilities.distance(area.pos, getActualCenterEstimate()) <= 50f * Global.INTERFACE_SCALE_RATIO) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only wards owned by this unit's player count, measured from the unit's centre to the ward's
	/// position.
	/// </summary>
	public bool insideFriendlyWard()
	{
		List<WardStruct> wards = Global.window_game.getBattlefield().getWards();
		for (int i = 0; i < wards.Count; i++) {
			WardStruct ward = wards[i];
			if (ward.player == player && Utilities.distance(ward.pos, getActualCenterEstimate()) <= ward.radius) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Draws in a fixed order: special pre-pass, animation, health bar, upgrade icons, then effects
	/// and overlays. Icons are hidden once the defeat animation starts.
	/// </summary>
	public virtual void render()
	{
		renderSpecialPre();
		animController.render();
		renderHealth();
		if (animController.currentAnimation.stateName != AnimationController.AnimState.ANIM_DEFEAT) {
			Array values = Enum.GetValues(typeof(Card.UpgradeType));
			for (int i = 0; i < values.Length; i++) {
				Card.UpgradeType upgrade = (Card.UpgradeType)values.GetValue(i);
				if (upgrade != Card.UpgradeType.UPGRADE_NO) {
					// For an ultimate, upgrades 1 and above are replaced by one larger hero icon
					// drawn in the ATTACK slot. Upgrade 0 still gets its own icon.
					if (bUltimate && (int)upgrade >= 1) {
						if (upgrade == Card.UpgradeType.ATTACK) {
							float offX = 20f * Global.INTERFACE_SCALE_RATIO;
							float offY = -20f * Global.INTERFACE_SCALE_RATIO;
							Vector2 center = getActualCenterEstimate();
							OpenGLUtils.push();
							OpenGLUtils.translate(center.x + offX * (float)direction, center.y + offY, 0f);
							OpenGLUtils.scale(Global.BATTLE_CELL_WIDTH * 0.15f * (float)direction, Global.BATTLE_CELL_WIDTH * 0.15f, 1f);
							Global.graphics.renderObject("hero_icon");
							OpenGLUtils.pop();
						}
					} else if (upgrades[(int)upgrade]) {
						// Upgrade 0 sits at (-20, +20) scaled and the others at (-20 + 10 × (index
						// - 1), -20): upgrade 3 lands at x offset 0. The x offset is mirrored by
						// direction.
						float offX = (int)upgrade == 0 ? -20f * Global.INTERFACE_SCALE_RATIO : (-20 + 10 * ((int)upgrade - 1)) * Global.INTERFACE_SCALE_RATIO;
						float offY = (int)upgrade == 0 ? 20f * Global.INTERFACE_SCALE_RATIO : -20f * Global.INTERFACE_SCALE_RATIO;
						Vector2 center = getActualCenterEstimate();
						OpenGLUtils.push();
						OpenGLUtils.translate(center.x + offX * (float)direction, center.y + offY, 0f);
						OpenGLUtils.scale(Global.BATTLE_CELL_WIDTH * 0.1f * (float)direction, Global.BATTLE_CELL_WIDTH * 0.1f, 1f);
						Global.graphics.renderObject(upgrade.ToString().ToLower() + "_icon");
						OpenGLUtils.pop();
					}
				}
			}
		}
		renderSpecialPost();
	}

	/// <summary>
	/// A vertical bar beside the unit. The fill height is health / maxHealth × 19 scaled units,
	/// shifted by 19 × (1 - ratio) so that it shrinks toward one end: 5 of 10 health gives a height
	/// of 9.5 and a shift of 9.5. The fill is red for faction 0 and blue otherwise.
	/// </summary>
	protected void renderHealth()
	{
		if (health <= 0) {
			return;
		}
		
		OpenGLUtils.push();
		OpenGLUtils.translate(pos.x - Global.BATTLE_UNIT_HALF_SIZE * 1.15f * (float)direction, pos.y, 0f);
		OpenGLUtils.scale(20f * Global.INTERFACE_SCALE_RATIO * (float)direction, 20f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("health_bar_background");
		OpenGLUtils.pop();
		if (faction == 0) {
			OpenGLUtils.blendModeModulate(0.8f, 0f, 0f, 0.7f);
		} else {
			OpenGLUtils.blendModeModulate(0f, 0f, 0.8f, 0.7f);
		}
		OpenGLUtils.push();
		OpenGLUtils.translate(pos.x - Global.BATTLE_UNIT_HALF_SIZE * 1.15f * (float)direction, pos.y - 19f * Global.INTERFACE_SCALE_RATIO * (1f - (float)health / (float)maxHealth), 0f);
		OpenGLUtils.scale(1.5f * Global.INTERFACE_SCALE_RATIO * (float)direction, (float)health / (float)maxHealth * 19f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("white_texture");
		OpenGLUtils.pop();
		OpenGLUtils.blendModeReplace();
		OpenGLUtils.push();
		OpenGLUtils.translate(pos.x - Global.BATTLE_UNIT_HALF_SIZE * 1.15f * (float)direction, pos.y, 0f);
		OpenGLUtils.scale(20f * Global.INTERFACE_SCALE_RATIO * (float)direction, 20f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("health_bar_frame");
		OpenGLUtils.pop();
	}

	/// <summary>
	/// The check on the defeat animation makes this run once per death. Kills and losses are
	/// counted only for OTHER_CAUSE-free and BATTLEFIELD_END-free causes, so setHealth(int) deaths
	/// and units reaching the edge count for neither side.
	/// </summary>
	protected virtual void signalDeath()
	{
		if (animController.currentAnimation.stateName == AnimationController.AnimState.ANIM_DEFEAT) {
			return;
		}
		health = 0;
		if (renderLayer == Layer.FRONT) {
			renderLayer = Layer.MIDDLE;
		}
		if (bFlying) {
			land();
		}
		captureTime = 0f;
		Global.window_game.renderLayers.updateCell(this);
		generateLoot();
		disengage();
		animController.playAnimation(AnimationController.AnimState.ANIM_DEFEAT, AnimationControllerUnit.DEATH_TIME, AnimationController.AnimState.ANIM_NONE);
        if (Global.currentChapter.getGameType() == WindowGame.GameMode.BATTLE)
        {
			if (bOrganic && player == WindowGame.Players.ENEMY) {
				Global.window_game.getAI().decreaseRemainingEnemies();
			}
			// In BATTLE mode, an enemy tower lowers the remaining enemy count only while it is
			// manned.
			if (type == WindowGame.Units.TOWER && player == WindowGame.Players.ENEMY) {
				UnitTower tower = (UnitTower)this;
				if (tower.isManned()) {
					Global.window_game.getAI().decreaseRemainingEnemies();
				}
			}
        }
        if (dmgType != CollectableSystem.EAttackType.OTHER_CAUSE && dmgType != CollectableSystem.EAttackType.BATTLEFIELD_END) {
			if (player == WindowGame.Players.PLAYER) {
				Global.window_game.addLoss();
			} else {
				Global.window_game.addKill();
			}
		}
	}

	protected virtual void renderSpecialPre()
	{
	}

	/// <summary>
	/// Shows the capture countdown as whole seconds, rounded down, unless a menu is open.
	/// </summary>
	protected virtual void renderSpecialPost()
	{
		for (int i = 0; i < unitEffects.Count; i++) {
			unitEffects[i].render();
		}
		if (captureTime > 0f && !Global.window_game.menuOpen()) {
			TextController.instance.print(getActualCenterEstimate().x, getActualCenterEstimate().y, ((int)captureTime).ToString());
		}
	}
	
	public virtual void renderSpecialOverlay()
    {
        if (thoughts != null && !Global.window_game.menuOpen()) {
			thoughts.render(getActualCenterEstimate(), direction);
		}
		// Each ghost is drawn additively with its fade value as alpha, using the sprite captured
		// when the lane change started and rotated by rot about the sprite's scaled corner.
		if (bTrail) {
			for (int i = 0; i < trailSpriteData.Count; i++) {
				OpenGLUtils.blendModeAdditive(0.3f, 0.3f, 0.5f, trailSpriteData[i].z);
				OpenGLUtils.push();
				Global.defaultMaterial.SetTexture("_MainTex", Global.graphics.texture_sheets[trailSprite.getTextureName()].textureID);
				Global.defaultMaterial.SetPass(0);
				float tsX = trailSprite.scale.x;
				float tsY = trailSprite.scale.y;
				float modifier = animController.getSizeModifier();
				OpenGLUtils.translate(trailSpriteData[i].x - Global.BATTLE_UNIT_HALF_SIZE * (float)direction - trailAnim.animOffset.x * (float)direction * modifier, trailSpriteData[i].y + 10f * Global.INTERFACE_SCALE_RATIO - Global.BATTLE_UNIT_HALF_SIZE - trailAnim.animOffset.y * modifier, 0f);
				OpenGLUtils.translate(tsX * modifier, tsY * modifier, 0f);
				OpenGLUtils.rotate(rot, 0f, 0f, 1f);
				OpenGLUtils.translate(-tsX * modifier, -tsY * modifier, 0f);
				OpenGLUtils.scale(tsX * modifier, tsY * modifier, 1f);
				OpenGLUtils.translate((float)direction, 1f, 0f);
				OpenGLUtils.scale((float)direction, 1f, 1f);
				trailMesh.draw();
				OpenGLUtils.pop();
				OpenGLUtils.blendModeReplace();
			}
		}
		if (Global.currentChapter.getEnvironment() == ButtonLevel.EnvironmentType.ENVIRONMENT_SKY) {
			OpenGLUtils.push();
			OpenGLUtils.translate(getActualCenterEstimate().x, getActualCenterEstimate().y - 30f * Global.INTERFACE_SCALE_RATIO, 0f);
			OpenGLUtils.scale(50f * Global.INTERFACE_SCALE_RATIO * (float)direction, 50f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject(cloudTexture);
			OpenGLUtils.pop();
		}
	}

	/// <summary>
	/// Flying units are kept out of the grid, so they are skipped. When x crosses into another
	/// column, the unit moves from the old list to the new one.
	/// </summary>
	protected void updatePartitions()
	{
		if (bFlying) {
			return;
		}
		int currentPart = (int)(pos.x / Global.BATTLE_CELL_WIDTH) - 1;
		if (currentPart != currentPartition) {
			if (!(Global.window_game.battlefield_partitions[lane, currentPartition].Remove(this))) {
				Utilities.LogError("Error! Couldn't find unit in partition!");
			}
			Global.window_game.battlefield_partitions[lane, currentPart].Add(this);
			currentPartition = currentPart;
		}
	}
	
	protected virtual void activateAbilites()
	{
	}
	
	protected virtual void deactivateAbilities()
	{
	}
	
	/// <summary>
	/// If either side is a charged trap, the trap gains the other unit as a target and no battle
	/// starts. Otherwise both units register each other and firstStrikeDraw picks who strikes
	/// first.
	/// </summary>
	protected void commenceBattle(Unit o)
	{
		bool bTrap = false;
		UnitTrap trap = null;
		if (type == WindowGame.Units.TRAP) {
			trap = (UnitTrap)this;
		} else if (o.type == WindowGame.Units.TRAP) {
			trap = (UnitTrap)o;
		}
		if (trap != null && trap.getCharged()) {
			bTrap = true;
		}
		if (bTrap) {
			if (trap == this) {
				trap.addTarget(o);
			} else {
				trap.addTarget(this);
			}
		} else {
			startBattle(o);
			o.startBattle(this);
			Unit.firstStrikeDraw(this, o);
		}
	}
	
	/// <summary>
	/// Refuses if this unit is stunned, if a non-organic unit faces a stunned target, or if either
	/// side is immolated. A target with a free slot is engaged directly. A full target drops its
	/// first opponent of lower priority: with one slot, an opponent of priority 2 gives way to this
	/// unit at priority 3.
	/// </summary>
	protected bool attemptCombat(Unit o)
	{
		if (stunned || (!bOrganic && o.stunned) || (bImmolated || o.bImmolated)) {
			return false;
		}
		if (o.getBattleStatus()) {
			if (o.opponents.Count < o.getMaxOpponents()) {
				commenceBattle(o);
				return true;
			} else {
				for (int i = 0; i < o.opponents.Count; i++) {
					if (o.opponents[i].getBattlePriority() < getBattlePriority()) {
						if (!o.disengage(i)) {
							Utilities.LogError("Error! Failed to kill unit " + i);
						}
						commenceBattle(o);
						return true;
					}
				}
			}
		} else {
			commenceBattle(o);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true once a fight starts. Enemies within BATTLE_UNIT_HALF_SIZE in x are searched in
	/// this unit's cell first. Neighbouring cells are checked only near a cell border: the previous
	/// cell when x mod cell width is at most the half size, and the next when it is at least 0.5625
	/// of the width. With a width of 100, x = 360 gives 60, so the next cell is checked.
	/// </summary>
	protected virtual bool battlefieldUpdate()
	{
		if (battle || untouchable || !alive() || flyingTime > 0f) {
			return false;
		}
		List<Unit>[,] partitions = Global.window_game.battlefield_partitions;
		for (int i = 0; i < partitions[lane, currentPartition].Count; i++) {
			Unit o = partitions[lane, currentPartition][i];
			if (o.player != player && o.alive() && !o.untouchable && Mathf.Abs(o.getPosX() - pos.x) <= Global.BATTLE_UNIT_HALF_SIZE) {
				if (attemptCombat(o)) {
					return true;
				}
			}
		}
		if (currentPartition > 1 && (int)pos.x % Global.BATTLE_CELL_WIDTH <= Global.BATTLE_UNIT_HALF_SIZE) {
			for (int j = 0; j < partitions[lane, currentPartition - 1].Count; j++) {
				Unit o2 = partitions[lane, currentPartition - 1][j];
				if (o2.player != player && o2.alive() && !o2.untouchable && Mathf.Abs(o2.getPosX() - pos.x) <= Global.BATTLE_UNIT_HALF_SIZE) {
					if (attemptCombat(o2)) {
						return true;
					}
				}
			}
		}
		if (currentPartition < 7 && (int)pos.x % Global.BATTLE_CELL_WIDTH >= Global.BATTLE_CELL_WIDTH * 0.5625f) {
			for (int j = 0; j < partitions[lane, currentPartition + 1].Count; j++) {
				Unit o3 = partitions[lane, currentPartition + 1][j];
				if (o3.player != player && o3.alive() && !o3.untouchable && Mathf.Abs(o3.getPosX() - pos.x) <= Global.BATTLE_UNIT_HALF_SIZE) {
					if (attemptCombat(o3)) {
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Needs at least one opponent and always uses the first. The rolls are (1 + random × attack) ×
	/// type modifier - carried bonus, against 1 + random × defence + bonus, with both stats clamped
	/// to 0..100. Damage is (int)(ratio) - 1. Rolls of 12 against 2 give 5, then 5 / 5 = 1; rolls
	/// of 30 against 2 give 14, then 2. A miss stores 0.8 × the roll difference on both units.
	/// </summary>
	public int performAttack()
	{
		Unit opponent = opponents[0];
		if (!opponent.bOrganic) {
			return 0;
		}
		float myAtk = Utilities.constrain(attack, 0f, 100f);
		float oppDef = Utilities.constrain(opponent.defence, 0f, 100f);
		float myRoll = (1f + UnityEngine.Random.value * (float)myAtk) * atk_modifier[(int)opponent.type] - prevAttackBonus;
		float oppRoll = 1f + UnityEngine.Random.value * (float)oppDef + prevAttackBonus;
		if (myRoll < 0f) {
			myRoll = 0f;
		}
		if (oppRoll < 0f) {
			oppRoll = 0f;
		}
		// A nonzero extraPower is added to this unit's roll when it belongs to PLAYER, and to the
		// opponent's roll otherwise.
		if (WindowGame.extraPower != 0f) {
			if (player == WindowGame.Players.PLAYER) {
				myRoll += WindowGame.extraPower;
			} else {
				oppRoll += WindowGame.extraPower;
			}
		}
		int dmg = (int)(myRoll / oppRoll) - 1;
		if (dmg >= 1) {
			dmg = Utilities.constrain(dmg / 5, 1, 2);
			prevAttackBonus = 0f;
			opponent.prevAttackBonus = 0f;
			return dmg;
		}
		prevAttackBonus = (myRoll - oppRoll) * 0.8f;
		opponent.prevAttackBonus = prevAttackBonus;
		return 0;
	}

	/// <summary>
	/// The result depends on the number of upgrades. None gives physical. One gives class 1 half
	/// the time. Two gives class 1. Three gives class 2 half the time and class 1 otherwise. Four
	/// gives class 2.
	/// </summary>
	protected CollectableSystem.EAttackType calculateAttackType()
	{
		CollectableSystem.EAttackType type = CollectableSystem.EAttackType.MIGHT_PHYSICAL;
		int boon = 0;
		for (int i = 0; i < upgrades.Length; i++) {
			if (upgrades[i]) {
				boon++;
			}
		}
		switch (boon) {
			case 1:
				if (UnityEngine.Random.value <= 0.5f) {
					type = CollectableSystem.EAttackType.KNOWLEDGE_CLASS1;
				}
				break;
			case 2:
				type = CollectableSystem.EAttackType.KNOWLEDGE_CLASS1;
				break;
			case 3:
				type = CollectableSystem.EAttackType.KNOWLEDGE_CLASS1;
				if (UnityEngine.Random.value <= 0.5f) {
					type = CollectableSystem.EAttackType.KNOWLEDGE_CLASS2;
				}
				break;
			case 4:
				type = CollectableSystem.EAttackType.KNOWLEDGE_CLASS2;
				break;
		}
		return type;
	}

	/// <summary>
	/// Only organic, non-spirit units that are not regenerating are affected. Direction is reversed
	/// only on the first ignition, so a unit already burning does not turn back; later calls only
	/// reset the burn time.
	/// </summary>
	public void immolate(float time)
	{
		if (bOrganic && type != WindowGame.Units.SPIRIT && !isRegenerating()) {
			disengage();
			if (alive()) {
				animController.playAnimation(AnimationController.AnimState.ANIM_MOVE, AnimationController.AnimState.ANIM_NONE);
				if (!bImmolated) {
					direction *= -1;
					animController.orientation *= -1;
				}
			}
			bImmolated = true;
			current_immolate_time = time;
		}
	}
	
	/// <summary>
	/// Direction is restored only for living units. Resetting the check timer makes
	/// processImmolation test for fire on the very next frame.
	/// </summary>
	public void endImmolation()
	{
		if (bImmolated) {
			if (alive()) {
				direction = default_direction;
				animController.orientation = animController.defaultOrientation;
			}
			bImmolated = false;
			immolate_check_time = 0f;
		}
	}
	
	/// <summary>
	/// Every 1.5 seconds, each burning area within 50 scaled units deals 1 damage, unless a
	/// friendly ward covers the unit. With a 25% chance, the area also sets the unit on fire for 5
	/// seconds. Overlapping areas each apply damage.
	/// </summary>
	protected void processImmolation()
	{
		if (immolate_check_time <= 0f) {
			List<BurningArea> areas = Global.window_game.burningAreas[lane];
			for (int i = 0; i < areas.Count; i++) {
				BurningArea area = areas[i];
				if (type != WindowGame.Units.SPIRIT && Utilities.distance(area.pos, getActualCenterEstimate()) <= 50f * Global.INTERFACE_SCALE_RATIO) {
					if (UnityEngine.Random.value <= 0.25f) {
						if (!insideFriendlyWard()) {
							immolate(5f);
							decreaseHealth(1, CollectableSystem.EAttackType.MAGIC_AND_KNOWLEDGE);
						}
					} else if (!insideFriendlyWard()) {
						decreaseHealth(1, CollectableSystem.EAttackType.MAGIC_AND_KNOWLEDGE);
					}
				}
			}
			immolate_check_time = 1.5f;
		} else {
			immolate_check_time -= Time.deltaTime;
		}
		if (bImmolated) {
			if (current_immolate_time <= 0f) {
				endImmolation();
			} else {
				current_immolate_time -= Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Every 0.5 seconds, only the first portal the unit is entering is used. Sparkle effects
	/// appear at both ends, and the unit moves to the portal's end lane and x without a trail, then
	/// gains dizziness.
	/// </summary>
	protected void processPortals()
	{
		if (portal_check_time <= 0f) {
			List<Portal> portals = Global.window_game.portals[lane];
			for (int i = 0; i < portals.Count; i++) {
				Portal p = portals[i];
				if (alive() && !bFlying && p.enteringPortal(this)) {
					Global.window_game.addLaneEffect(lane, new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_SPARKLE, pos, 0.375f, 0f));
					Global.window_game.addLaneEffect(p.endLane, new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_SPARKLE, p.end, 0.375f, 0f));
					disengage();
					animController.playAnimation(AnimationController.AnimState.ANIM_MOVE, AnimationController.AnimState.ANIM_NONE);
					changeLane(p.endLane);
					pos.x = p.end.x;
					portalDiziness += 5f;
					if (portalDiziness > 10f) {
						stun(10f);
					}
					break;
				}
			}
			portal_check_time = 0.5f;
		} else {
			portal_check_time -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Each organic player unit has a one-in-three chance to show an emotion picked at random from
	/// Random.Range(14, 19).
	/// </summary>
	public static void impressedCrowd()
	{
		List<Unit> playerUnits = Global.window_game.getPlayerUnits();
		for (int i = 0; i < playerUnits.Count; i++) {
			Unit u = playerUnits[i];
			if (u.bOrganic && UnityEngine.Random.Range(0, 3) == 0) {
				SpeechBubble.EmotionType e = (SpeechBubble.EmotionType)UnityEngine.Random.Range(14, 19);
				u.activateSpeechBubble(e);
			}
		}
	}
	
	public void activateSpeechBubble(SpeechBubble.EmotionType e)
	{
		activateSpeechBubble(e, 0f);
	}
	
	/// <summary>
	/// Units in lane 4 never show a bubble. A new bubble replaces the current one.
	/// </summary>
	public void activateSpeechBubble(SpeechBubble.EmotionType e, float delay)
	{
		if (lane != 4) {
			thoughts = new SpeechBubble(e, delay);
		}
	}
	
	/// <summary>
	/// Advances the animation, the speech bubble, fire and portal checks, and then every status
	/// countdown. Expired effects are removed and trail ghosts fade.
	/// </summary>
	protected void updatePrePass()
	{
		animController.update();
		if (thoughts != null && thoughts.update()) {
			thoughts = null;
		}
		processImmolation();
		processPortals();
		if (portalDiziness > 0f) {
			portalDiziness -= Time.deltaTime;
			if (portalDiziness < 0f) {
				portalDiziness = 0f;
			}
		}
		if (captureTime > 0f) {
			captureTime -= Time.deltaTime;
			if (captureTime <= 0f) {
				captureTime = 0f;
				captureUnit();
			}
		}
		if (stunned) {
			if (stunTime <= 0f) {
				endStun();
			} else {
				stunTime -= Time.deltaTime;
			}
		}
		if (moraleTime > 0f) {
			moraleTime -= Time.deltaTime;
			if (moraleTime <= 0f) {
				moraleTime = 0f;
				cancelMorale();
			}
		}
		if (wardTime > 0f) {
			wardTime -= Time.deltaTime;
			if (wardTime <= 0f) {
				wardTime = 0f;
				cancelAbilityNegation();
				cancelLifeAbsorbtion();
			}
		}
		if (trampled > 0f) {
			trampled -= Time.deltaTime;
			if (trampled <= 0f) {
				trampled = 0f;
			}
		}
		if (lightningCooldown > 0f) {
			lightningCooldown -= Time.deltaTime;
			if (lightningCooldown < 0f) {
				lightningCooldown = 0f;
			}
		}
		// The first heal comes a full interval after regen is called, because the timer starts at
		// regenInterval.
		if (regenCharges > 0f && alive()) {
			if (currentRegenTime <= 0f) {
				regenCharges -= 1f;
				increaseHealth(1);
				currentRegenTime = regenInterval;
			} else {
				currentRegenTime -= Time.deltaTime;
			}
		}
		int j = 0;
		while (j < unitEffects.Count) {
			AnimatedEffectGeneric effect = unitEffects[j];
			if (effect.update()) {
				unitEffects.RemoveAt(j);
			} else {
				j++;
			}
		}
		if (bTrail) {
			j = 0;
			// Ghosts fade at about 1 per second, so the ghosts starting at 0.3, 0.6 and 0.9 vanish
			// after those times. The trail turns off once all of them are gone.
			while (j < trailSpriteData.Count) {
				if (trailSpriteData[j].z <= 0f) {
					trailSpriteData.RemoveAt(j);
				} else {
					trailSpriteData[j] = new Vector3(trailSpriteData[j].x, trailSpriteData[j].y, trailSpriteData[j].z - Time.deltaTime);
					j++;
				}
			}
			if (trailSpriteData.Count == 0) {
				bTrail = false;
				trailAnim = null;
				trailSprite = null;
			}
		}
	}

	/// <summary>
	/// A unit within 1.3 cell widths of either screen edge destroys the opposing building in its
	/// lane and is removed. The BATTLEFIELD_END cause keeps its death out of the kill and loss
	/// counts.
	/// </summary>
	protected void updatePostPass()
	{
		if (pos.x < Global.BATTLE_CELL_WIDTH * 1.3f || pos.x > Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH * 1.3f) {
            if (player == WindowGame.Players.PLAYER)
            {
				Global.window_game.destroyBuilding(WindowGame.Players.ENEMY, lane, true);
			}
			else
			{
				Global.window_game.destroyBuilding(WindowGame.Players.PLAYER, lane, true);
			}
			setHealth(0, CollectableSystem.EAttackType.BATTLEFIELD_END);
			bDeathAnimationFinished = true;
			Global.window_game.killUnit(this);
		}
		updatePartitions();
    }
    /// <summary>
    /// A frozen lane stops everything, timers included. Delayed damage is resolved before the
    /// status timers, and the unit walks only when it is not fighting.
    /// </summary>
    public virtual void update()
    {
        if (Global.window_game.frozenTime[lane] > 0f)
        {
            return;
        }
		delayedDmgController.process();
		updatePrePass();
		if (!battle) {
			move();
		}
		updatePostPass();
	}

	/// <summary>
	/// Resets direction and orientation, which undoes any immolation reversal, clears the carried
	/// roll bonus and records the opponent. Always returns true.
	/// </summary>
	public virtual bool startBattle(Unit _opponent)
    {
		direction = default_direction;
		animController.orientation = animController.defaultOrientation;
		battle = true;
		prevAttackBonus = 0f;
		opponents.Add(_opponent);
        if(player == WindowGame.Players.PLAYER && getType() == WindowGame.Units.INFANTRY && Global.player.getDynamicTutMartial() == 1 && upgrades[0]) {
            activateSpeechBubble(SpeechBubble.EmotionType.E_ABILITY_HINT, 1f);
        }
        return true;
	}

	/// <summary>
	/// u strikes first if a coin flip succeeds and u is not stunned and is not a wall or tower, or
	/// if o is a wall or tower, or if only o is stunned. Otherwise o strikes first. The first
	/// striker plays the attack animation and the other idles.
	/// </summary>
	private static void firstStrikeDraw(Unit u, Unit o)
	{
		if (((Utilities.randomBool() && !u.stunned && u.getType() != WindowGame.Units.WALL && u.getType() != WindowGame.Units.TOWER) || (o.getType() == WindowGame.Units.WALL || o.getType() == WindowGame.Units.TOWER || (!u.stunned && o.stunned))) == true)
        {
			u.bFirstAttacker = true;
			o.bFirstAttacker = false;
			o.animController.playAnimation(AnimationController.AnimState.ANIM_IDLE, AnimationController.AnimState.ANIM_NONE);
			u.animController.playAnimation(AnimationController.AnimState.ANIM_ATTACK, AnimationController.AnimState.ANIM_NONE);
		}
		else
		{
			u.bFirstAttacker = false;
			o.bFirstAttacker = true;
			u.animController.playAnimation(AnimationController.AnimState.ANIM_IDLE, AnimationController.AnimState.ANIM_NONE);
			o.animController.playAnimation(AnimationController.AnimState.ANIM_ATTACK, AnimationController.AnimState.ANIM_NONE);
		}
        
        if(u.renderLayer != 0 && o.renderLayer != 0)
		{
            Global.window_game.renderLayers.newCell(u, o);
        }
	}
	
	/// <summary>
	/// True only when health is gone and the death animation has been marked finished.
	/// </summary>
	public bool fullyDead()
	{
		return !alive() && bDeathAnimationFinished;
	}

	public virtual bool alive()
	{
		if (health <= 0) {
			return false;
		}
		return true;
	}

	public void generateLoot()
	{
		Global.window_game.getCollectableSystem().generateLoot(player, new Vector2(pos.x, pos.y), dmgType);
	}

	/// <summary>
	/// Breaks every engagement and removes the unit from its partition; render layers are not
	/// touched here.
	/// </summary>
	public virtual void kill()
	{
		disengage();
		if (!(Global.window_game.battlefield_partitions[lane, currentPartition].Remove(this))) {
			Utilities.LogError("Error! Couldn't find unit in partition!");
		}
	}

	/// <summary>
	/// Returns false for an index out of range. Otherwise one pairing is removed from both lists,
	/// and each side leaves battle once its list is empty.
	/// </summary>
	public bool disengage(int _pos)
	{
		if (_pos < 0 || _pos >= opponents.Count) {
			return false;
		}
		Unit o = opponents[_pos];
		for (int i = 0; i < o.opponents.Count; i++) {
			if (o.opponents[i] == this) {
				o.opponents.RemoveAt(i);
				break;
			}
		}
		opponents.RemoveAt(_pos);
		if (opponents.Count == 0) {
			battle = false;
		}
		if (o.opponents.Count == 0) {
			o.battle = false;
		}
		return true;
	}
	
	/// <summary>
	/// Removes this unit from every opponent's list, leaves battle, and ends the battle of each
	/// opponent that has no other foes left.
	/// </summary>
	public void disengage()
	{
		battle = false;
		for (int i = 0; i < opponents.Count; i++) {
			Unit o = opponents[i];
			for (int j = 0; j < o.opponents.Count; j++) {
				if (o.opponents[j] == this) {
					o.opponents.RemoveAt(j);
					break;
				}
			}
			if (o.opponents.Count == 0) {
				o.battle = false;
			}
		}
		opponents.Clear();
	}

	public int getCurrentPartition()
	{
		return currentPartition;
	}

	public bool getMoving()
	{
		return moving;
	}

	public void setMoving(bool _moving)
	{
		moving = _moving;
	}

	public Player.Factions getFaction()
	{
		return faction;
	}

	public float getStunTime()
	{
		return stunTime;
	}

	public float getImmolatedTime()
	{
		return current_immolate_time;
	}

	public float getRegenCharges()
	{
		return regenCharges;
	}
}
