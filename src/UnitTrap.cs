/*
 * A one-cell trap that strikes the unit assigned by addTarget once it comes within 30 scaled units
 * while charged. Firing discharges it and plays the attack animation. A basic trap (type 0) then
 * sets its own health to 0 when that animation ends. An upgraded one (type 1) rearms after 20
 * seconds, or at once through recharge. Any melee engagement destroys it.
 */
using UnityEngine;

public class UnitTrap : Unit
{
	private float timeUntilDestruction;
	private Unit prey;
	
	private int trapType;
	private int slot;
	private bool charged;
	private float rechargeTime;
	private float rechargeCounter;
	
	public override void copyData(Unit u)
	{
		base.copyData(u);
		if(u is UnitTrap)
		{
			UnitTrap other = (UnitTrap)u;
			trapType = other.trapType;
			charged = other.charged;
			rechargeTime = other.rechargeTime;
			rechargeCounter = other.rechargeCounter;
		}
	}
	
	public UnitTrap( WindowGame.Players _player, int _lane, int _slot, Card usedCard ) : base( _player, _lane, usedCard )
	{
		slot = _slot;

		type = WindowGame.Units.TRAP;
		speed = 0;
		maxHealth = 1;
		health = maxHealth;
		attack = 0;
		defence = 100;
		projectileDefence = 0;
		battlePriority = 0;
		
		pos.x = Global.BATTLE_CELL_WIDTH * 1.5f + slot * Global.BATTLE_CELL_WIDTH;
		currentPartition = (int)( pos.x / Global.BATTLE_CELL_WIDTH ) - 1;
		Global.window_game.battlefield_partitions[lane,currentPartition].Add(this);
		moving = false;
		
		charged = true;
		rechargeTime = 20;
		rechargeCounter = rechargeTime;
		
		// A null card or W_TRAP gives the basic trap and W_TRAP2 the upgraded one; any other card
		// leaves trapType at its default of 0.
		if(usedCard == null || usedCard.getType() == WindowGame.Cards.W_TRAP)
		{
			trapType = 0;
		}
		else if(usedCard.getType() == WindowGame.Cards.W_TRAP2)
		{
			trapType = 1;
		}
		
		bOrganic = false;
		
		prey = null;
		timeUntilDestruction = 0;
		
		Global.window_game.registerRenderLayer(this);
		Global.window_game.registerUnitWithAI(this);
	}
	
	public bool upgraded()
	{
		if(trapType == 0)
			return false;
		return true;
	}
	
	public int getSlot()
	{
		return slot;
	}
	
	public void addTarget( Unit u )
	{
		prey = u;
	}
	
	public bool hasTarget()
	{
		if(prey == null)
			return false;
		return true;
	}
	
	public override void kill()
	{
		base.kill();
		Global.window_game.modifyLaneCollision( lane, slot, 0 );
	}
	
	public void activateTrap()
	{
		// Discharges the trap as the proximity trigger in update does, but harms no unit.
		charged = false;
		rechargeCounter = rechargeTime;
		animController.playAnimation( AnimationController.AnimState.ANIM_ATTACK, AnimationController.AnimState.ANIM_SPECIAL );
		if(trapType == 0)
		{
			timeUntilDestruction = animController.currentAnimation.getRemainingAnimationTime();
		}
	}
	
	public override void update()
	{
		if(Global.window_game.frozenTime[lane]>0)
		{
			return;
		}

		processImmolation();
		
		animController.update();

		delayedDmgController.process();
		
		battlefieldUpdate();

		if(prey!=null)
		{
			float distance = Utilities.distance( pos, prey.animController.getFeetPositonYCentered() );
			
			// Untouchable or scout prey is spared, yet the trap still discharges.
			if(charged && distance <= 30 * Global.INTERFACE_SCALE_RATIO )
			{
				if(prey.untouchable==false && prey.getScout()==false)
				{
					prey.decreaseHealth( 1, CollectableSystem.EAttackType.MIGHT_PHYSICAL );
					prey.setHealth( 0, CollectableSystem.EAttackType.MIGHT_SPECIAL );
				}
				
				charged = false;
				rechargeCounter = rechargeTime;
				
				//prep for explosion
				animController.playAnimation( AnimationController.AnimState.ANIM_ATTACK, AnimationController.AnimState.ANIM_SPECIAL );
				
				if(trapType == 0)
				{
					timeUntilDestruction = animController.currentAnimation.getRemainingAnimationTime();
				}
			}
			// The prey is dropped once it is farther than one scaled unit size, even if the trap
			// just fired.
			if( distance > Global.BATTLE_UNIT_SIZE * Global.INTERFACE_SCALE_RATIO)
			{
				prey = null;
			}
		}
		
		if(battle)
		{
			setHealth(0,CollectableSystem.EAttackType.MIGHT_PHYSICAL);
		}
		
		if(charged==false)
		{
			// The counter is tested before it is decremented, so rearming, with its ability
			// animation, lands the frame after it reaches zero.
			if(rechargeCounter<=0)
			{
				animController.playAnimation( AnimationController.AnimState.ANIM_ABILITY, AnimationController.AnimState.ANIM_IDLE );
				charged = true;
			}
			else
			{
				rechargeCounter-=Time.deltaTime;
			}
		}
		
		if(timeUntilDestruction>0)
		{
			timeUntilDestruction-=Time.deltaTime;
			if(timeUntilDestruction<=0)
			{
				timeUntilDestruction = 0;
				setHealth(0,CollectableSystem.EAttackType.MIGHT_PHYSICAL);
			}
		}
	}
	
	public override void render()
	{
		// Enemy traps stay hidden while idle; the player's own traps are always drawn.
		if(player == WindowGame.Players.PLAYER || animController.getCurrentAnimState()!=AnimationController.AnimState.ANIM_IDLE)
		{
			animController.render();
		}
	}
	
	public void recharge()
	{
		// Only upgraded traps can be recharged; zeroing the counter rearms them on the next
		// update.
		if(trapType==1)
		{
			rechargeCounter = 0;
		}
	}
	
	public bool getCharged()
	{
		return charged;
	}
}
