/*
 * Plays a timed visual effect at a position through start, loop and end phases, with an optional
 * audio companion. The constructor starts the first phase that has frames, update counts the
 * lifetime down, and updateAnimState switches from loop to end once no more than one loop's length
 * remains. render draws the current frame, finished() reports when the effect is done, and
 * complete() ends it at once.
 */
using UnityEngine;

public class AnimationControllerParticle : AnimationController
{
	private Vector2 pos;
	private Vector2 offset;
	private float scaleX;
	private float scaleY;
	protected float time;
	protected bool bComplete;
	protected bool bCenteredAnimation;

	/// <summary>
	/// Effects always use the local player's faction and the unmirrored frame set. The eight listed
	/// effect types get no audio controller here, so the later null checks skip sound cleanup for
	/// them.
	/// </summary>
	public AnimationControllerParticle(AnimatedEffect.EffectType p,Vector2 _pos,float _time):base(Global.player.getFaction(),false)
	{	
		pos = _pos;
		scaleX = 1.0f;
		scaleY = 1.0f;
		time = _time;
		
		if (p == AnimatedEffect.EffectType.EFFECT_ARROW ||
		    p == AnimatedEffect.EffectType.EFFECT_SHURIKEN ||
		    p == AnimatedEffect.EffectType.EFFECT_DEMOLITION ||
		    p == AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_INNER ||
		    p == AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_OUTER ||
		    p == AnimatedEffect.EffectType.EFFECT_LIGHTNING ||
		    p == AnimatedEffect.EffectType.EFFECT_SHOGUN ||
		    p == AnimatedEffect.EffectType.EFFECT_DAIMYOU)
		{
	
		}
		else
		{
			audioParticleStateController = new AudioParticleStateController(p,pos);
		}
		
		initAnimations(Global.effectsAnimationData[(int)p].normal_animations);
	
		// size_modifier takes AnimationData.unitHeight, which holds a scale factor (animSize
		// divided by the file's height) rather than a height.
		size_modifier = Global.effectsAnimationData[(int)p].unitHeight;
	
		bCenteredAnimation = true;
		if (p == AnimatedEffect.EffectType.EFFECT_DEMOLITION)
		{
			bCenteredAnimation = false;
		}
		
		bComplete = false;
		offset = new Vector2();
		
		// Start from the earliest phase that has frames. If none has any, the effect ends
		// immediately: complete() zeroes totalPlayTime, so finished() is true on the first check.
		if (animations[(int)AnimState.PARTICLE_START].bAnimated)
		{
			playAnimation(AnimState.PARTICLE_START,AnimState.ANIM_NONE);
		}
		else if (animations[(int)AnimState.PARTICLE_LOOP].bAnimated)
		{
			playAnimation(AnimState.PARTICLE_LOOP,AnimState.ANIM_NONE);
		}
		else if (animations[(int)AnimState.PARTICLE_END].bAnimated)
		{
			playAnimation(AnimState.PARTICLE_END,AnimState.ANIM_NONE);
		}
		else
		{
			currentAnimation = animations[(int)AnimState.PARTICLE_START];
			complete();
		}
	}

	public void setOffset(Vector2 _offset)
	{
		offset = _offset;
	}

	public void setPos(Vector2 _pos)
	{
		pos = _pos;
	}

	public void setScale(float _scale)
	{
		scaleX = _scale;
		scaleY = _scale;
	}

	public void setScale(float _scaleX,float _scaleY)
	{
		scaleX = _scaleX;
		scaleY = _scaleY;
	}

	public override void render()
	{
		render(new Vector4(0.0f,0.0f,0.0f,-1.0f));
	}

	public override void render(Vector4 color)
	{		
		// A negative alpha, as the parameterless overload passes, means no additive tint.
		// blendModeReplace at the end resets the blend state either way.
		if (color.w >= 0.0f)
		{
			OpenGLUtils.blendModeAdditive(color.x,color.y,color.z,color.w);
		}

		OpenGLUtils.push();

		if (currentAnimation.bAnimated)
		{
			Global.defaultMaterial.SetTexture("_MainTex",Global.graphics.texture_sheets[currentAnimation.currentSprite.getTextureName()].textureID);
			Global.defaultMaterial.SetPass(0);
			
			// These locals shadow the fields set by setScale, which are reached through
			// this.scaleX and this.scaleY.
			float scaleX = currentAnimation.currentSprite.scale.x;
			float scaleY = currentAnimation.currentSprite.scale.y;

			if (bCenteredAnimation)
			{
				OpenGLUtils.translate(pos.x - currentAnimation.animOffset.x - offset.x,pos.y - currentAnimation.animOffset.y - offset.y,0.0f);
				OpenGLUtils.scale(scaleX * size_modifier * this.scaleX,scaleY * size_modifier * this.scaleY,1.0f);
				OpenGLUtils.scale((float)orientation,1.0f,1.0f);
			}
			else
			{
				// The non-centred path subtracts 80 and 70 interface-scaled units and ignores
				// setScale. After scaling, it shifts one scaled unit on each axis, then the x
				// scale by orientation flips the frame when orientation is negative.
				OpenGLUtils.translate(pos.x - currentAnimation.animOffset.x - offset.x - 80.0f * Global.INTERFACE_SCALE_RATIO,pos.y - currentAnimation.animOffset.y - offset.y - 70.0f * Global.INTERFACE_SCALE_RATIO,0.0f);
				OpenGLUtils.scale(scaleX * size_modifier,scaleY * size_modifier,1.0f);
				OpenGLUtils.translate((float)orientation,1.0f,0.0f);
				OpenGLUtils.scale((float)orientation,1.0f,1.0f);
			}
			currentAnimation.animatedMesh.draw();
		}
		else
		{
			bComplete = true;
			if (audioParticleStateController != null && audioParticleStateController.currentAudioParticleGameObject != null)
			{
				audioParticleStateController.currentAudioParticleGameObject.destroyParticleGameObject();
			}
		}

		OpenGLUtils.pop();
	
		OpenGLUtils.blendModeReplace();
	}

	public bool finished()
	{
		// bComplete alone is not enough: the current animation's totalPlayTime must also be at or
		// below zero, which complete() forces directly.
		if (bComplete && currentAnimation.totalPlayTime <= 0.0f)
		{
			return true;
		}
		return false;
	}

	public void complete()
	{
		bComplete = true;
		currentAnimation.totalPlayTime = 0.0f;
		if (audioParticleStateController != null && audioParticleStateController.currentAudioParticleGameObject != null)
		{
			audioParticleStateController.currentAudioParticleGameObject.destroyParticleGameObject();
		}
	}
		
	public override void update()
	{
		// Lifetime is reduced before base.update, so anything that step does sees this frame's
		// remaining time.
		time -= Time.deltaTime;
		
		base.update();
	}
	
	protected override void updateAnimState()
	{
		switch(currentAnimState)
		{
		case AnimState.PARTICLE_START:
			nextAnimState = AnimState.PARTICLE_LOOP;
			break;
			
		case AnimState.PARTICLE_LOOP:
			// The loop repeats until no more than one loop's length of life remains, then the end
			// phase plays. Example: with time 3.0 and loop length 0.5, it keeps looping while time
			// is above 0.5.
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
			// END holds on itself, and each pass marks completion and destroys any remaining audio
			// object.
			nextAnimState = AnimState.PARTICLE_END;
			bComplete = true;
			if (audioParticleStateController != null && audioParticleStateController.currentAudioParticleGameObject != null)
			{
				audioParticleStateController.currentAudioParticleGameObject.destroyParticleGameObject();
			}
			break;
			
		default:
			break;
		}
	}
	
	public override void debugAnimStates()
	{
	}
}
