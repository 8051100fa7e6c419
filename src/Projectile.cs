using UnityEngine;

/// <summary>
/// An arrow (samurai dogs) or shuriken (ninja cats) fired by an archer or a manned tower. It flies
/// towards its target, following it while the target lives, and on arrival rolls the shooter's
/// ranged attack against the target's projectile defence. A power shot flies burning and hits for
/// 2 instead of 1. WindowGame calls update once per whole unit of Time.timeScale, so each call
/// advances by one unscaled frame, and removes the projectile once status returns true.
/// </summary>
public class Projectile{

	/// <summary>Flight speed in design pixels per second.</summary>
	public static readonly float SPEED = 550f;

	private Vector2 pos;
	private Vector2 dest;
	private float rotation;
	private int attack;
	private bool bPowerShot;
	private bool bFinished;
	private Unit source;
	private Unit target;
	private MovableAnimatedParticle particle;

	public Projectile(Vector2 start, int atk, Unit _source, Unit _target, bool powerShot){
		pos = start;
		attack = atk;
		source = _source;
		target = _target;
		bPowerShot = powerShot;
		bFinished = false;
		dest = target.getFullPos();

		AnimatedEffect.EffectType effectType;
		if (source.getFaction() == Player.Factions.SAMURAI_DOGS){
			effectType = bPowerShot ? AnimatedEffect.EffectType.EFFECT_FLAMING_ARROW : AnimatedEffect.EffectType.EFFECT_ARROW;
		}else{
			effectType = bPowerShot ? AnimatedEffect.EffectType.EFFECT_FLAMING_SHURIKEN : AnimatedEffect.EffectType.EFFECT_SHURIKEN;
		}

		particle = new MovableAnimatedParticle(effectType, pos);
		updateRotation();
		particle.updateTransform(pos, rotation);
	}

	/// <summary>
	/// True once the projectile has landed (or lost its way) and can be removed.
	/// </summary>
	public bool status(){
		return bFinished;
	}

	public void update(){
		if (bFinished){
			return;
		}

		// Like the other lane effects, a projectile stands still in a lane under time stop.
		particle.update();
		if (particle.frozen()){
			return;
		}

		// A living target is followed; a dead one leaves the projectile to land where it last was.
		if (target != null && target.alive()){
			dest = target.getFullPos();
		}

		// One unscaled frame per call: WindowGame already repeats the call at double speed.
		float dt = Time.deltaTime;
		if (Time.timeScale > 0){
			dt /= Time.timeScale;
		}
		float step = SPEED * Global.INTERFACE_SCALE_RATIO * dt;

		Vector2 toDest = dest - pos;
		float dist = toDest.magnitude;
		if (dist <= step){
			pos = dest;
			hit();
			return;
		}

		pos += (toDest / dist) * step;
		updateRotation();
		particle.updateTransform(pos, rotation);
	}

	public void render(){
		if (bFinished){
			return;
		}

		particle.render();
	}

	/// <summary>
	/// Rolls 1 + random * attack against 1 + random * projectile defence of the target; the shot
	/// wounds when the attack roll is higher.
	/// </summary>
	private void hit(){
		bFinished = true;

		if (target == null || !target.alive()){
			return;
		}

		float atkRoll = 1f + UnityEngine.Random.value * attack;
		float defRoll = 1f + UnityEngine.Random.value * target.getProjectileDefence();
		if (atkRoll > defRoll){
			target.decreaseHealth(bPowerShot ? 2 : 1, CollectableSystem.EAttackType.MIGHT_RANGED);
		}
	}

	private void updateRotation(){
		Vector2 dir = dest - pos;
		if (dir.sqrMagnitude <= 0){
			return;
		}
		rotation = Utilities.getAngle(dir, new Vector2(1, 0));
		if (dir.y < 0){
			rotation = 360 - rotation;
		}
	}
}
