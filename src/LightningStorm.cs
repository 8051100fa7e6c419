/*
 * Runs a timed lightning storm around a centre point. processData subtracts Time.deltaTime from
 * two timers, so it is meant to be called once per frame. When the strike interval runs out, it
 * picks a random point within the radius and sends a bolt there through the game window. Outside
 * the winter environment it also sets that lane's ground burning for 10 and adds a fire effect.
 */
using UnityEngine;

public class LightningStorm
{
	private Vector2 pos;
	private float radius;
	private float stormInterval;
	private float stormTime;
	
	public LightningStorm( Vector2 _pos, float _radius, float _time)
	{
		pos = _pos;
		radius = _radius;
		stormTime = _time;
		// The first strike waits between 0.5 and 2 seconds.
		stormInterval = 0.5f + Random.value*1.5f;
	}
	
	/// <summary>
	/// Returns false while the storm lasts and true once stormTime has run out.
	/// </summary>
	public bool processData()
	{
		if(stormTime > 0)
		{
			if(stormInterval <= 0)
			{
				Vector2 dest;
				dest = new Vector2();
				
				//Randomly find a point within the radius
				int isInside = 0;
				bool bFoundPos = false;
				while(!bFoundPos)
				{
					dest = new Vector2(Random.Range(pos.x - radius, pos.x + radius), Random.Range(pos.y - radius, pos.y + radius));
					// After more than 100 misses the last candidate is taken anyway, even if it
					// lies in a corner of the square outside the circle.
					if((dest - pos).magnitude <= radius || isInside > 100)
					{
						bFoundPos = true;
					}
					++isInside;
				}

                // The cast truncates the height above the card area, then integer division by the
                // cell height gives the lane; e.g. with a card height of 100 and cell height of
                // 80, y = 270 gives 170 / 80 = lane 2.
                int lane = (int)(dest.y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT;
				
				Global.window_game.addLightning(new Vector2(dest.x, dest.y));
				
				if(Global.currentChapter.getEnvironment() != ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01)
				{
					Global.window_game.burningAreas[lane].Add(new BurningArea(new Vector2(dest.x, dest.y), 10.0f));
                    Global.window_game.addLaneEffect(lane, new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_FIRE, new Vector2(dest.x, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (lane * Global.BATTLE_CELL_HEIGHT) - 10.0f * Global.INTERFACE_SCALE_RATIO), 10.0f, 0.5f));
				}
				
				// Wider storms strike more often: with radius 160 at scale ratio 1 the next wait
				// is 1 second plus 0 to 1 random seconds.
				stormInterval = Random.value + (2.0f*(80.0f*Global.INTERFACE_SCALE_RATIO/radius));
			}
			
			stormInterval -= Time.deltaTime;
			stormTime -= Time.deltaTime;
			return false;
		}
		
		return true;
	}
} //END class LightningStorm
