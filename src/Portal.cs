/*
 * Links a start point to an end point for one player for a limited time, 30 unless a time is
 * given. It can tell whether a point or a unit is close enough to the start to enter. Lanes are
 * derived from the y coordinates, and building a portal carries a freeze on the start lane over to
 * the end lane.
 */
using UnityEngine;

public class Portal
{
	public WindowGame.Players player;
	public Vector2 start;
	public Vector2 end;
	public int startLane;
	public int endLane;
	public float time;
	
	public Portal( WindowGame.Players _player, Vector2 _start, Vector2 _end)
	{
		player = _player;
		start = _start;
		end = _end;
        // The cast truncates the offset below the card area before integer division by the cell
        // height, giving a lane index.
        startLane = (int)(start.y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT;
        endLane = (int)(end.y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT;
		time = 30;
		
		// A freeze on the start lane is copied to the end lane, but only when both lanes fall
		// within 0 to 4.
		if(startLane >= 0 && startLane <= 4)
		{
			if(Global.window_game.frozenTime[startLane] > 0)
			{
				if(endLane >= 0 && endLane <= 4)
				{
					Global.window_game.frozenTime[endLane] = Global.window_game.frozenTime[startLane];
				}
			}
		}
	}
	
	/// <summary>
	/// Runs the main constructor first, including the freeze copy, then replaces the default time.
	/// </summary>
	public Portal( WindowGame.Players _player, Vector2 _start, Vector2 _end, float _time) : this( _player, _start, _end)
	{
		time = _time;
	}
	
	public bool enteringPortal( Vector2 pos)
	{
		// A point enters when its straight-line distance to the start is at most half a unit's
		// size.
		if( (pos - start).magnitude <= Global.BATTLE_UNIT_HALF_SIZE)
		{
			return true;
		}
		
		return false;
	}
	
	public bool enteringPortal( Unit u)
	{
		// Only horizontal distance to the unit's estimated centre is tested here; the lane is not
		// compared.
		if( Mathf.Abs(start.x - u.getActualCenterEstimate().x) <= Global.BATTLE_UNIT_HALF_SIZE)
		{
			return true;
		}
		
		return false;
	}
}
