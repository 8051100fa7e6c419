using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An absorption ward placed on the battlefield by BattlefieldActions. Every WARD_INFLUENCE_TIME
/// the ward touches the units inside its radius: the owner's units gain life absorption, and an
/// upgraded ward also negates the abilities of the opposing units. Units keep the effect for
/// WARD_INFLUENCE_TIME * 1.1 (Unit.lifeAbsorbtion / abilityNegation), so it fades soon after they
/// leave. The owner's units inside are also shielded from fire (Unit.insideFriendlyWard).
/// Lightning striking inside the ward charges it into a lightning storm (processLightning).
/// </summary>
public class WardStruct
{
	public static readonly float WARD_INFLUENCE_TIME = 1.0f;
	public static readonly float WARD_TIME = 20.0f;
	// Radius in design pixels; scaled by INTERFACE_SCALE_RATIO.
	public static readonly float WARD_RADIUS = 100.0f;

	public WindowGame.Players player;
	public Vector2 pos;
	public float radius;
	public int lane;
	public float time;
	public bool bUpgraded;
	public bool bStormActive;

	private float influenceTime;
	private AnimatedEffect effect;

	public WardStruct(WindowGame.Players _player, Vector2 _pos, bool _bUpgraded)
	{
		player = _player;
		pos = _pos;
		bUpgraded = _bUpgraded;
		radius = WARD_RADIUS * Global.INTERFACE_SCALE_RATIO;
		lane = Utilities.constrain((int)(pos.y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT, 0, 4);
		time = WARD_TIME;
		bStormActive = false;
		// The first pulse happens on the next update.
		influenceTime = 0.0f;

		effect = new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_WARD, pos, time, 0.0f);
		effect.setScale(WARD_RADIUS * 1.3f);
		Global.backgroundAnimatedEffects.Add(effect);
	}

	/// <summary>
	/// Returns true once the ward has run out. The ward's time does not run while its lane is
	/// frozen.
	/// </summary>
	public bool update()
	{
		if (Global.window_game.frozenTime[lane] > 0)
		{
			return false;
		}

		time -= Time.deltaTime;
		if (time <= 0)
		{
			effect.terminate();
			return true;
		}

		influenceTime -= Time.deltaTime;
		if (influenceTime <= 0)
		{
			influenceTime = WARD_INFLUENCE_TIME;
			applyInfluence(Global.window_game.getPlayerUnits());
			applyInfluence(Global.window_game.getOpponentUnits());
		}

		return false;
	}

	private void applyInfluence(List<Unit> units)
	{
		for (int i = 0; i < units.Count; i++)
		{
			Unit u = units[i];
			if (!u.bOrganic || !u.alive() || u.bFlying)
			{
				continue;
			}

			if (Utilities.distance(pos, u.getActualCenterEstimate()) > radius)
			{
				continue;
			}

			if (u.getPlayer() == player)
			{
				u.lifeAbsorbtion();
			}
			else if (bUpgraded)
			{
				u.abilityNegation();
			}
		}
	}

	public bool inside(Vector2 location)
	{
		return Utilities.distance(pos, location) <= radius;
	}

	/// <summary>
	/// Lightning landing inside the ward charges it: a lightning storm starts over the ward for the
	/// rest of its time. The storm's fire spares the owner's units, which stand inside a friendly
	/// ward. A ward is charged only once.
	/// </summary>
	public void processLightning(Vector2 location)
	{
		if (bStormActive || time <= 0 || !inside(location))
		{
			return;
		}

		bStormActive = true;

		// LightningStorm takes the lane of every strike from its y, so the storm is kept inside
		// the five lanes: below the top of lane 4 and above the point where the lane index
		// would fall under 0.
		float top = Global.BATTLE_CARD_HEIGHT + 5 * Global.BATTLE_CELL_HEIGHT - 1;
		float bottom = Global.BATTLE_CARD_HEIGHT - Global.BATTLE_CELL_HEIGHT + 1;
		float stormRadius = System.Math.Min(radius, System.Math.Min(top - pos.y, pos.y - bottom));

		Global.window_game.lightningStorms.Add(new LightningStorm(pos, stormRadius, time));
		Utilities.Log("Ward of " + player + " in lane " + lane + " charged by lightning: storm for " + (int)time + " s");
	}
}
