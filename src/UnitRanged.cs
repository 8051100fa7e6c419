/*
 * Abstract base for ranged units that holds the target, reload, range and pending-shot state.
 * performRangedAttack asks acquireNewTarget for an enemy and, if it finds one, hands it to the
 * subclass's startFiring. fireProjectile later passes the shot to the game's projectile list and
 * clears the target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UnitRanged : Unit
{
	protected Unit target;
	protected bool bPowerShot;
	protected int rangedAttack;
	protected int range;
	protected float currentTime;
	protected float reloadTime;
	protected bool bReady;
	/// <summary>
	/// Seconds until the projectile leaves; a value above zero means a shot is pending.
	/// </summary>
	protected float shootAnticipation;
	/// <summary>
	/// When set, target search covers lanes ±4 instead of ±1.
	/// </summary>
	protected bool bUnlimitedRange;

	public abstract void startFiring();

	public UnitRanged(WindowGame.Players _player, int _lane, Card usedCard)
		:
		base(_player, _lane, usedCard)
	{
		shootAnticipation = 0;
		bPowerShot = false;
		bUnlimitedRange = false;
	}

	public Unit getTarget()
	{
		return target;
	}

	public void setTarget(Unit u)
	{
		target = u;
	}

	public int getRangedAttack()
	{
		return rangedAttack;
	}

	public bool ready()
	{
		return bReady;
	}

	public virtual void fireProjectile()
	{
		Global.window_game.addProjectile(pos, rangedAttack, this, target, bPowerShot);

		target = null;
	}
	
	protected void performRangedAttack()
	{
		target = acquireNewTarget();

		if(target != null)
			startFiring();
	}
	
	/// <summary>
	/// Scores enemies in range across the nearby lanes and partitions. Traps and dead units are
	/// skipped. The first candidate is always taken, because the best score starts at 0 and there
	/// is no current pick.
	/// </summary>
	protected Unit acquireNewTarget()
	{
		int nth_1 = 0;
		Unit o;
		Unit closestU = null;
		List<Unit>[,] battlefield_partitions = Global.window_game.battlefield_partitions;

		int _range = range/Global.BATTLE_CELL_WIDTH;
		// The cell reach rounds up only when the fraction is above 0.5; range 375 with a cell
		// width of 100 gives 3.75, so 4 cells.
		int point5_range = ((float)range/Global.BATTLE_CELL_WIDTH - _range > 0.5f ? _range+1 : _range);
		int istart = (currentPartition - point5_range <= 0 ? 0 : currentPartition - point5_range);
		int iend = (currentPartition + point5_range >= 7 ? 7 : currentPartition + point5_range);

		int laneRange = bUnlimitedRange ? 4 : 1;

		for(int k=lane-laneRange; k<=lane+laneRange; ++k)		
		{
			if (k < 0 || k > 4)
				continue;

			for (int i = istart; i <= iend; i++)
			{
				List<Unit> containedList = battlefield_partitions[k, i];
				for (int j = 0; j < containedList.Count; j++)
				{
					o = containedList[j];
					if (o.getPlayer() != player)
					{
						float d = (o.getFullPos() - pos).magnitude;
						if (o.getType() != WindowGame.Units.TRAP && o.alive() && d <= range) // added trap exception
						{
							int opponentNth = 0;

							// base calculation
							switch (o.getType())
							{
							case WindowGame.Units.INFANTRY:
								opponentNth += 7;
								break;
							case WindowGame.Units.ARCHER:
								opponentNth += 4;
								break;
							case WindowGame.Units.CAVALRY:
								opponentNth += 5;
								break;
							case WindowGame.Units.TOWER:
								opponentNth += 1;
								break;
							default:
								break;
							}

							// distance adjustment
							if (lane - o.getLane() != 0)
								opponentNth += 2;
							else if (d <= 150 * Global.INTERFACE_SCALE_RATIO)
								opponentNth += 2;

							if (d <= 100 * Global.INTERFACE_SCALE_RATIO)
								opponentNth++;

							// defence distance adjustment
							if (player == WindowGame.Players.PLAYER && o.getFullPos().x < 200 * Global.INTERFACE_SCALE_RATIO)
							{
								opponentNth += 2;
							}
							if (player == WindowGame.Players.ENEMY && o.getFullPos().x > 600 * Global.INTERFACE_SCALE_RATIO)
								opponentNth += 2;

							// battle status adjustment
							if (o.getBattleStatus())
								opponentNth++;

							// health adjustment
							if (o.getHealth() < 2)
								opponentNth += 2;

							// On a tie, the new candidate replaces the current pick half the time.
							// A score of 10 or more is returned at once without scanning further.
							if (opponentNth >= nth_1)
							{
								int side = 1; // [0=left, 1=right] for even chances

								// if equal values, go to the right for even chances
								if (closestU != null && opponentNth == nth_1)
									side = UnityEngine.Random.Range(0, 2);

								// found target, update values, set target
								if (side == 1)
								{
									nth_1 = opponentNth;
									closestU = o;

									// bias based on nth best target found
									if (nth_1 >= 10)
										return closestU;
								}
							}
						}
					}
				}
			}
		}

		// Only when no ground target qualifies, the first enemy air entity within range is
		// returned.
		if (closestU != null)
			return closestU;

		//find air units
		List<Unit> airEntities = Global.window_game.renderLayers.getAirEntities();
		for (int i = 0; i < airEntities.Count; i++)
		{
			o = airEntities[i];
			if (o.getPlayer() != player)
			{
				float d = (o.getFullPos() - pos).magnitude;
				if (o.getType() != WindowGame.Units.TRAP && o.alive() && d <= range) // added trap exception
				{
					return o;
				}
			}
		}

		return null;
	}
}
