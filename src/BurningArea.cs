/*
 * Records where a spot is burning and how long it keeps burning.
 */
using UnityEngine;

public class BurningArea
{
	public Vector2 pos;
	public float time;
	
	public BurningArea( Vector2 _pos, float _time)
	{
		pos = _pos;
		time = _time;
	}
}
