/*
 * Describes a coloured line segment whose life starts at 1 and falls by decayRate; the constructor
 * fixes its width at 3.
 */
using UnityEngine;

public class DrawableLine
{
	public Vector2 start;
	public Vector2 end;
	public int width;
	public float R;
	public float G;
	public float B;
	public float life;
	public float decayRate;
	
	public DrawableLine( Vector2 _start, Vector2 _end, float _decayRate, float _R, float _G, float _B)
	{
		start = _start;
		end = _end;
		life = 1;
		decayRate = _decayRate;
		width = 3;
		R = _R;
		G = _G;
		B = _B;
	}
}
