/*
 * Keeps a trap cycling in idle or in its special animation, whichever is playing, and sends any
 * other state back to idle.
 */
using UnityEngine;

public class AnimationControllerTrap : AnimationControllerUnit
{
	public AnimationControllerTrap(Unit _unit,bool mirrored):base(_unit,mirrored)
	{
	}

	protected override void updateAnimState()
	{
		switch(currentAnimState)
		{
		case AnimState.ANIM_IDLE:
			nextAnimState = AnimState.ANIM_IDLE;
			break;
			
		case AnimState.ANIM_SPECIAL:
			nextAnimState = AnimState.ANIM_SPECIAL;
			break;
			
		default:
			nextAnimState = AnimState.ANIM_IDLE;
			break;
		}
		
	}
}
