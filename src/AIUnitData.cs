/*
 * Wraps a Unit for the AI, forwarding position, lane, type, health and liveness queries to it and
 * adding an integer proximity score that callers set or adjust. Instances compare by the unit's X
 * position, so sorting a list of them orders units from lowest to highest X.
 */
using System;

using UnityEngine;

public class AIUnitData: IComparable<AIUnitData>
{
	private Unit unitReference;
	private int proximity;

	public AIUnitData(Unit _unitRef)
	{
		unitReference = _unitRef;
	}

	/// <summary>
	/// Explicit implementation, so it is reached through IComparable&lt;AIUnitData&gt;, as
	/// List.Sort does; equal X positions compare as 0.
	/// </summary>
	int IComparable<AIUnitData>.CompareTo(AIUnitData another)
	{
		if (unitReference.getPosX() < another.unitReference.getPosX())
		{
			return -1;
		}
		else if (unitReference.getPosX() == another.unitReference.getPosX())
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

	public enum EnemyState
	{
		ENEMY_UNKNOWN,
		ENEMY_STATIONARY,
		ENEMY_MOVING,
		ENEMY_ENGAGED,
		ENEMY_SIEGE,
		ENEMY_STUNNED
	}

	public Unit getRef()
	{
		return unitReference;
	}

	public WindowGame.Players getPlayer()
	{
		return unitReference.getPlayer();
	}

	public WindowGame.Units getType()
	{
		return unitReference.getType();
	}

	public float getX()
	{
		return unitReference.getFullPos().x;
	}

	public float getY()
	{
		return unitReference.getFullPos().y;
	}

	public Vector2 getPosition()
	{
		return unitReference.getFullPos();
	}

	public int getLane()
	{
		return unitReference.getLane();
	}

	public int getHealth()
	{
		if (unitReference != null)
			return unitReference.getHealth();

		return 0;
	}

	public bool alive()
	{
		if (unitReference != null)
			return unitReference.alive();

		return false;
	}

	/// <summary>
	/// Checks run in priority order: towers and traps are always stationary, then moving wins over
	/// engaged, and engaged over stunned; a unit matching none logs a warning and reports
	/// ENEMY_UNKNOWN. ENEMY_SIEGE is never returned here.
	/// </summary>
	public EnemyState getState()
	{
		WindowGame.Units type = getType();

		if ((type == WindowGame.Units.TOWER) ||
			(type == WindowGame.Units.TRAP))
		{
			return EnemyState.ENEMY_STATIONARY;
		}

		if (unitReference.getMoving())
		{
			return EnemyState.ENEMY_MOVING;
		}

		if (unitReference.getBattleStatus())
		{
			return EnemyState.ENEMY_ENGAGED;
		}

		if (unitReference.getStunned())
		{
			return EnemyState.ENEMY_STUNNED;
		}

		Utilities.LogWarning("WARNING: UNKNOWN ENEMY STATE!");
		return EnemyState.ENEMY_UNKNOWN;
	}

	public int getProximity()
	{
		return proximity;
	}
	/// <summary>
	/// Adds val to the current score, which starts at 0 until setProximity is called.
	/// </summary>
	public void modifyProximity(int val)
	{
		proximity += val;
	}

	public void setProximity(int _proximity)
	{
		proximity = _proximity;
	}
}
