/*
 * Drives a projectile through the same start, loop and end sequence as a particle effect, plus
 * three shooting states that repeat themselves and keep the effect unfinished.
 */
using UnityEngine;

public class AnimationControllerProjectile : AnimationControllerParticle
{
	
	public AnimationControllerProjectile(AnimatedEffect.EffectType p,Vector2 _pos,float _time):base(p,_pos,_time)
	{	
	}
	
	protected override void updateAnimState()
	{
		switch(currentAnimState)
		{
		case AnimState.PARTICLE_START:
			nextAnimState = AnimState.PARTICLE_LOOP;
			break;
			
		case AnimState.PARTICLE_LOOP:
			if (time <= animations[(int)AnimState.PARTICLE_LOOP].animLength)
			{
				nextAnimState = AnimState.PARTICLE_END;
			}
			else
			{
				nextAnimState = AnimState.PARTICLE_LOOP;
			}
			break;
			
		case AnimState.PARTICLE_END:
			nextAnimState = AnimState.PARTICLE_END;
			bComplete = true;
			if (audioParticleStateController != null && audioParticleStateController.currentAudioParticleGameObject != null)
			{
				audioParticleStateController.currentAudioParticleGameObject.destroyParticleGameObject();
			}
			break;
			
		// Each shoot state loops on itself and clears bComplete, so finished() stays false while
		// one of them plays, and this method never moves away from them.
		case AnimState.ANIM_SHOOT_STRAIGHT:
			nextAnimState = AnimState.ANIM_SHOOT_STRAIGHT;
			bComplete = false;
			break;
			
		case AnimState.ANIM_SHOOT_UP_MID:
			nextAnimState = AnimState.ANIM_SHOOT_UP_MID;
			bComplete = false;
			break;
			
		case AnimState.ANIM_SHOOT_UP_HIGH:
			nextAnimState = AnimState.ANIM_SHOOT_UP_HIGH;
			bComplete = false;
			break;

		default:
			break;
		}
	}
}
