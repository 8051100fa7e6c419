/*
 * Draws the archer standing on a tower at a fixed position, using the faction's archer frames
 * shrunk to 65 percent and always returning to idle.
 */
using UnityEngine;

public class AnimationControllerTowerArcher : AnimationController
{
	private Vector2 archerPos;
	
	public AnimationControllerTowerArcher(Vector2 _archerPos, Player.Factions faction, bool mirrored):base(faction,mirrored)
	{
		archerPos = _archerPos;

		type = EntityType.UNIT;
		// archer's file is always the second file
		size_modifier = Global.animationData[(int)faction,1].unitHeight * 0.65f;
		if (mirrored)
		{
			initAnimations(Global.animationData[(int)faction,1].mirrored_animations);
		}
		else
		{
			initAnimations(Global.animationData[(int)faction,1].normal_animations);
		}
		
		playAnimation(AnimState.ANIM_IDLE,AnimState.ANIM_NONE);
	}

	public override void render()
	{
		OpenGLUtils.push();

		Global.defaultMaterial.SetTexture("_MainTex",Global.graphics.texture_sheets[currentAnimation.currentSprite.getTextureName()].textureID);
		Global.defaultMaterial.SetPass(0);
		
		float scaleX = currentAnimation.currentSprite.scale.x;
		float scaleY = currentAnimation.currentSprite.scale.y;

		// While bTempReverse is set, the archer is pushed back along defaultOrientation by 60
		// interface-scaled units for SAMURAI_DOGS and by 50 for any other faction.
		if (bTempReverse)
		{
			if (faction == Player.Factions.SAMURAI_DOGS)
			{
				OpenGLUtils.translate(-60f * Global.INTERFACE_SCALE_RATIO * (float)defaultOrientation,0.0f,0.0f);
			}
			else
			{
				OpenGLUtils.translate(-50f * Global.INTERFACE_SCALE_RATIO * (float)defaultOrientation,0.0f,0.0f);				
			}
		}

		// Anchors at archerPos, less half a battle unit along the facing direction and less the
		// frame offset; the y term adds 15 interface-scaled units and subtracts the half size.
		OpenGLUtils.translate(archerPos.x - Global.BATTLE_UNIT_HALF_SIZE * (float)orientation - currentAnimation.animOffset.x * 0.65f * (float)orientation * size_modifier,archerPos.y + 15.0f * Global.INTERFACE_SCALE_RATIO - Global.BATTLE_UNIT_HALF_SIZE - currentAnimation.animOffset.y * 0.65f * size_modifier,0.0f);
		
		OpenGLUtils.scale(scaleX * size_modifier,scaleY * size_modifier,1.0f);
	
		// Shift one scaled unit on each axis, then flip horizontally when orientation is negative.
		OpenGLUtils.translate((float)orientation,1.0f,0.0f);
		OpenGLUtils.scale((float)orientation,1.0f,1.0f);
		
		currentAnimation.animatedMesh.draw();

		OpenGLUtils.pop();
	}
	
	protected override void updateAnimState()
	{
		nextAnimState = AnimState.ANIM_IDLE;
	}
	
	public override void debugAnimStates()
	{

	}
}
