/*
 * Static helpers for mapping and clamping numbers, vector distance and angle, randomness, and log
 * output gated by Global.ENABLE_LOG_PRINTING.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Utilities
{
	public Utilities()
	{
	}
	
	public static float map(float value, float range1_start, float range1_end, float range2_start, float range2_end)
	{
		// Example: map(8, 10, 0, 0, 100) gives 20. Equal input bounds divide by zero, which in
		// float gives infinity or NaN.
		float scaled;
		// For a reversed input range the value is measured from range1_end before the flip below,
		// so the result matches a linear map.
		if(range1_end<range1_start)
		{
			scaled = (value - range1_end) / (range1_end - range1_start);
			scaled *= -1f;
			scaled = 1f - scaled;
		}
		else
		{
			scaled = (value - range1_start) / (range1_end - range1_start);
		}
		
    	return range2_start + (scaled * (range2_end - range2_start));
	}
	
	public static int constrain( int value, int start, int end )
	{
		int returnValue = value;
		// The lower bound is applied first, so if start exceeds end the result is end:
		// constrain(5, 10, 3) returns 3.
		if( returnValue < start )
		{
			returnValue = start;
		}
		if( returnValue > end )
		{
			returnValue = end;
		}
		
		return returnValue;
	}
	
	public static float constrain( float value, float start, float end )
	{
		float returnValue = value;
		if( returnValue < start )
		{
			returnValue = start;
		}
		if( returnValue > end )
		{
			returnValue = end;
		}
		
		return returnValue;
	}
	
	public static double constrain( double value, double start, double end )
	{
		double returnValue = value;
		if( returnValue < start )
		{
			returnValue = start;
		}
		if( returnValue > end )
		{
			returnValue = end;
		}
		
		return returnValue;
	}
	
	public static float distance( Vector2 v1, Vector2 v2 )
	{
		return (v1-v2).magnitude;
	}
	
	public static float distance( Vector3 v1, Vector3 v2 )
	{
		return (v1-v2).magnitude;
	}
	
	public static float getWinding( Vector2 v1, Vector2 v2 )//winding order of two lines
	{
		// Sign of the 2D cross product; Mathf.Sign returns 1 for 0, so parallel vectors report the
		// same as counterclockwise.
		return Mathf.Sign( ( v1.x * v2.y ) - ( v1.y * v2.x ) );
	}
	
	
	public static float getAngle(Vector2 _v1, Vector2 _v2)
	{
		Vector2 v1 = _v1;
		v1.Normalize();
		Vector2 v2 = _v2;
		v2.Normalize();

		// Clamping keeps rounding from pushing the dot product outside Acos's domain; the result
		// is unsigned, from 0 to 180 degrees.
		return Mathf.Acos(Mathf.Clamp(Vector2.Dot(v1,v2), -1f, 1f)) * 180f / 3.14159f;
	}
	
	public static bool randomBool()
	{
		return UnityEngine.Random.value < 0.5f ? false : true;
	}
	
	public static void Shuffle<T>(ref List<T> list)
	{
	    // Draws from the game's shared generator, so each call shuffles in its own order.
	    int n = list.Count;
	    while (n > 1)
		{
	        n--;
	        // Range's upper bound is exclusive for ints, so k is in 0..n and an item may stay in
	        // place; this is the Fisher-Yates shuffle.
	        int k = UnityEngine.Random.Range(0, n + 1);
	        T value = list[k];
	        list[k] = list[n];
	        list[n] = value;
	    }
	}
	
	public static void Log( System.String s )
	{
		if(Global.ENABLE_LOG_PRINTING)
			Debug.Log(s);
	}
	
	public static void LogWarning( System.String s )
	{
		if(Global.ENABLE_LOG_PRINTING)
			Debug.LogWarning(s);
	}
	
	public static void LogError( System.String s )
	{
		// With printing disabled, errors are dropped too.
		if(Global.ENABLE_LOG_PRINTING)
			Debug.LogError(s);
	}

}
