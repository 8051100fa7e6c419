/*
 * Models a stationary lane tower that loses health in melee and, once manTower gives it an archer,
 * shoots arrows. The constructor derives its position from the slot and registers it with the lane
 * partition, renderer and AI. manTower sets the archer, ranged stats and towerType (1 normal, 2
 * repairing). Each update counts down the reload and fires when the anticipation timer set by
 * startFiring runs out; it then either loses health in battle or, for type 2, regains it. render
 * stacks the back sprite, archer, body, health bar and the repair star.
 */
using UnityEngine;

public class UnitTower : UnitRanged
{
	public static readonly int TOWER_RANGE = 425;
	public static readonly float RELOAD_TIME = 5;
	
	public bool manned;
	private int towerType;//0=unmanned,1=normal,2=repair
	private int slot;
	private float dmgTime;
	private float dmgCounter;
	private AnimationController archer;
	private float size_modifier;

	private float arrowXOffset;
	private float arrowYOffset;
	
	private string backLayerName;
	
	private Vector2 archerPos;
	
	private float repairTime;
	private float currentrepairTime;
	
	public override void copyData(Unit u)
	{
		base.copyData(u);
		if(u is UnitTower)
		{
			UnitTower other = (UnitTower)u;
			maxHealth = other.maxHealth;
		}
	}
	
	public UnitTower( WindowGame.Players _player, int _lane, int _slot, Card usedCard ) : base( _player, _lane, usedCard )
	{
		slot = _slot;

		type = WindowGame.Units.TOWER;
		speed = 0;
		attack = 0;
		defence = 100;
		projectileDefence = 12;
		maxOpponents = 5;
		battlePriority = 1;
		
		// Slot s puts the centre at (1.5 + s) cells, so the partition below works out to s; slot 0
		// gives x = 1.5 cells and partition 0.
		pos.x = Global.BATTLE_CELL_WIDTH * 1.5f + slot * Global.BATTLE_CELL_WIDTH;
		currentPartition = (int)( pos.x / Global.BATTLE_CELL_WIDTH ) - 1;
		Global.window_game.battlefield_partitions[lane,currentPartition].Add(this);
		moving = false;

		towerType = 0;
		// A null card counts as the basic tower with 5 health and W_TOWER2 gives 8; any other card
		// leaves maxHealth as the base constructor set it.
		if(usedCard == null || usedCard.getType() == WindowGame.Cards.W_TOWER)
		{
			maxHealth = 5;
		}
		else if(usedCard.getType() == WindowGame.Cards.W_TOWER2)
		{
			maxHealth = 8;
		}
		health = maxHealth;
		
		manned = false;

		bOrganic = false;
		
		if(faction==Player.Factions.SAMURAI_DOGS)
		{
			backLayerName = "samurai_tower_back";
		}
		else
		{
			backLayerName = "ninja_tower_back";
		}

		size_modifier = Global.animationData[(int)faction, (int)AnimationController.AnimatedEntities.UNIT_TOWER].unitHeight;

		renderLayer = Layer.FRONT;
		
		Global.window_game.registerRenderLayer(this);
		Global.window_game.registerUnitWithAI(this);
	}
	
	public int getSlot()
	{
		return slot;
	}
	
	public override void kill()
	{
		base.kill();
		Global.window_game.modifyLaneCollision(lane,slot,0);
		Global.window_game.collision_references[lane,slot] = null;
	}
	
	public bool isManned()
	{
		if(archer == null)
			return false;
		return true;
	}
	
	public void manTower( bool[] upgrades, bool bUltimate )
	{
		// The archer is built only on the first call; later calls just reapply upgrades and stats.
		// It sits 25 scaled units ahead along default_direction and 40 up from the tower.
		if(archer == null)
		{
			archerPos = new Vector2( pos.x, pos.y );
			if(faction == Player.Factions.SAMURAI_DOGS)
			{
				archerPos.x += 25f * Global.INTERFACE_SCALE_RATIO * default_direction;
			}
			else
			{
				archerPos.x += 25f * Global.INTERFACE_SCALE_RATIO * default_direction;
			}
			archerPos.y += 40f * Global.INTERFACE_SCALE_RATIO;
			archer = new AnimationControllerTowerArcher(archerPos, faction, player != WindowGame.Players.PLAYER);
		}
		
		// upgrades is read at indices 1 to 3, so it needs at least four entries: 1 enables power
		// shots, 2 makes this a repair tower, 3 halves the reload from 5 to 2.5 seconds.
		bPowerShot = upgrades[1];
		
		if(upgrades[2])
		{
			towerType = 2;
		}
		else
		{
			towerType = 1;
		}

		reloadTime = RELOAD_TIME;
		if(upgrades[3])
		{
			reloadTime *= 0.5f;
		}
		
		range = (int)(TOWER_RANGE * Global.INTERFACE_SCALE_RATIO);
		rangedAttack = 12;
		
		// The ultimate triples range; at a scale ratio of 1 that is 425 * 3 = 1275.
		if(bUltimate)
		{
			range *= 3;
			bUnlimitedRange = true;
		}
		
		//start charging
		currentTime = reloadTime;
		bReady = true;
		
		if(towerType == 2)
		{
			repairTime = 7;
			currentrepairTime = repairTime;
		}

		// The AI's enemy count grows only the first time an enemy tower is manned in battle mode,
		// so repeated calls do not count it twice.
		bool wasManned = manned;
		manned = true;

		if(!wasManned && Global.currentChapter.getGameType()==WindowGame.GameMode.BATTLE && player == WindowGame.Players.ENEMY)
		{
			Global.window_game.getAI().increaseRemainingEnemies();
		}
	}

	public override bool startBattle(Unit _opponent)
	{
		// The newest opponent's type sets dmgTime, the seconds between health losses.
		switch(_opponent.getType())
		{
			case WindowGame.Units.INFANTRY: dmgTime = 5; break;
			case WindowGame.Units.ARCHER: dmgTime = 7; break;
			case WindowGame.Units.CAVALRY: dmgTime = 3; break;
			default: dmgTime = 10; break;
		}

		if( opponents.Count == 0 )//first enemy
		{
			// Later opponents keep the running countdown instead of restarting it.
			dmgCounter = dmgTime;
		}

		base.startBattle(_opponent);
		return true;
	}
	
	public override void startFiring() 
	{
		bReady = false;
		
		currentTime = reloadTime;
		
		shootAnticipation = 0.01f;
		
		//find arrow shooting position on x axis;
		arrowXOffset = 0;
		arrowYOffset = 0;
		bool facingLeft = false;
		// facingLeft is true when a player's target lies left of the archer or an enemy's target
		// lies right of it; the arrow then starts 30 scaled units back.
		if((player == WindowGame.Players.PLAYER && target.getFullPos().x - archerPos.x < 0)
			|| (player == WindowGame.Players.ENEMY && target.getFullPos().x - archerPos.x > 0))
		{
			facingLeft = true;
			arrowXOffset = -30 * Global.INTERFACE_SCALE_RATIO;		
		}
		
		// Targets in this lane or a lower-numbered one use the shoot-down animations, higher lanes
		// the shoot-up ones; getAngle is unsigned against +x, so a target straight left gives 180
		// degrees and the low or high variant.
		if(target.getLane()<=lane)
		{
			float angle = Utilities.getAngle(target.getFullPos()-archerPos, new Vector2(1,0));
			if(angle<=35)
			{
				archer.playAnimation( AnimationController.AnimState.ANIM_SHOOT_DOWN_MID, AnimationController.AnimState.ANIM_NONE, facingLeft );
				arrowYOffset = -10 * Global.INTERFACE_SCALE_RATIO;
			}
			else
			{
				archer.playAnimation( AnimationController.AnimState.ANIM_SHOOT_DOWN_LOW, AnimationController.AnimState.ANIM_NONE, facingLeft );
				arrowYOffset = -10 * Global.INTERFACE_SCALE_RATIO;
			}
			shootAnticipation = archer.currentAnimation.getTimeUntilNotifier();
		}
		else if(target.getLane()>lane)
		{
			float angle = Utilities.getAngle(target.getFullPos()-archerPos, new Vector2(1,0));
			if(angle<=35)
			{
				archer.playAnimation( AnimationController.AnimState.ANIM_SHOOT_UP_MID, AnimationController.AnimState.ANIM_NONE, facingLeft );
			}
			else
			{
				archer.playAnimation( AnimationController.AnimState.ANIM_SHOOT_UP_HIGH, AnimationController.AnimState.ANIM_NONE, facingLeft );
			}
			shootAnticipation = archer.currentAnimation.getTimeUntilNotifier();
		}
		
		// update only counts down and fires while shootAnticipation is above zero, so a zero
		// notifier time would mean the arrow is never fired.
		if(shootAnticipation<=0)
		{
			shootAnticipation = 0.01f;
		}
	}
	
	public override void fireProjectile()
	{
		Global.window_game.addProjectile( new Vector2( archerPos.x+arrowXOffset,archerPos.y+arrowYOffset ), rangedAttack, this, target, bPowerShot );
		target = null;
	}
	
	public override void update()
	{
		// A frozen lane skips the whole update, pausing effects, reload, damage and repair timers.
		if(Global.window_game.frozenTime[lane]>0)
		{
			return;
		}
	
		processImmolation();

		// i advances only when nothing was removed, so the effect shifted into slot i is not
		// skipped.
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
		if( (archer != null) && (animController.currentAnimation.stateName != AnimationController.AnimState.ANIM_DEFEAT) )
		{
			archer.update();
		}

		delayedDmgController.process();
		
		battlefieldUpdate();
		
		if(towerType>0 && animController.currentAnimation.stateName != AnimationController.AnimState.ANIM_DEFEAT && !bReady)
		{//start computing reload time if not currently firing
			// Readiness is checked before the decrement, so it is set on the frame after the timer
			// passes zero; startFiring then clears it and restarts the timer.
			if(currentTime<=0)
			{
				bReady=true;
			}
			currentTime -= Time.deltaTime;
		}

		if(shootAnticipation>0)
		{//firing preparation before shot
			shootAnticipation-=Time.deltaTime;
			if(shootAnticipation<=0)
			{//CREATE BULLET!!!
				fireProjectile();
				shootAnticipation = 0;

			}
		}

		if(towerType>0 && bReady)
		{
			performRangedAttack();
		}
		
		if(battle)
		{
			if(dmgCounter<=0)
			{
				decreaseHealth( 1, CollectableSystem.EAttackType.MIGHT_PHYSICAL );
				// Each extra attacker shortens the next interval by 25%, floored at 20%: an
				// infantry opponent (5 s) with 3 attackers gives 5 * 0.5 = 2.5 s, and 5 attackers
				// give 5 * 0.2 = 1 s.
				dmgCounter = dmgTime * Utilities.constrain(1-(opponents.Count-1)*0.25f, 0.2f, 1f) ;
			}
			dmgCounter -= Time.deltaTime;
		}
		else if(towerType == 2)
		{
			// Repair towers regain 1 health every 7 seconds, only outside battle; the countdown
			// pauses during battle.
			if(currentrepairTime<=0)
			{
				increaseHealth( 1 );
				currentrepairTime = repairTime;
			}
			currentrepairTime-=Time.deltaTime;
		}

	}
	
	public override void render()
	{
		// The back layer is drawn first so the archer and body render over it; translate and scale
		// place it from the animation offsets, then direction mirrors it.
		if(animController.currentAnimation.stateName != AnimationController.AnimState.ANIM_DEFEAT)
		{
			OpenGLUtils.push();
			
			float imageScale_x = animController.currentAnimation.currentSprite.scale.x;
			float imageScale_y = animController.currentAnimation.currentSprite.scale.y;

			OpenGLUtils.translate( pos.x - Global.BATTLE_UNIT_HALF_SIZE * (int)direction - animController.currentAnimation.animOffset.x * (int)direction * size_modifier, pos.y + 15*Global.INTERFACE_SCALE_RATIO - Global.BATTLE_UNIT_HALF_SIZE - animController.currentAnimation.animOffset.y * size_modifier, 0 );
			OpenGLUtils.scale( imageScale_x * size_modifier,imageScale_y * size_modifier,1);
			
			OpenGLUtils.translate(1 * (int)direction,1,0);
			OpenGLUtils.scale(1.0f * (int)direction,1,1);
			
			Global.graphics.renderObject( backLayerName );
			
			OpenGLUtils.pop();
		}
		
		if(towerType>=1 && animController.currentAnimation.stateName != AnimationController.AnimState.ANIM_DEFEAT)
		{
			archer.render();
		}
		
		animController.render();

		renderHealth();
		
		if(towerType>1)
		{
			OpenGLUtils.push();
		
			OpenGLUtils.translate( pos.x - Global.BATTLE_MENU_HEIGHT * (int)direction, pos.y + Global.BATTLE_MENU_HEIGHT * 1, 0 );
			OpenGLUtils.scale( Global.BATTLE_CELL_WIDTH * 0.1f * (int)direction, Global.BATTLE_CELL_WIDTH * 0.1f, 1 );
			
			Global.graphics.renderObject( "star" );
			
			OpenGLUtils.pop();
		}

		renderSpecialPost();
	}
	
	public int getTowerType()
	{
		return towerType;
	}
}
