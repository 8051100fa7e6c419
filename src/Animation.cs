/*
 * Plays one sprite-frame animation state. Elapsed time, advanced by Time.deltaTime in update,
 * picks a frame from the list, and that frame's UVs are written into a mesh shared with the owning
 * controller. Loop length and remaining play time are tracked separately, so an animation can loop
 * past one cycle and still report when its play time has run out.
 */
using System.Collections.Generic;
using UnityEngine;

public class Animation{

	public bool bAnimated;
	public float frameTime;

	public AnimationController.AnimState stateName;

	public AnimatedRectangle animatedMesh;

	public int prevFrame, currentFrame;

	public SpriteData currentSprite;

	public float totalPlayTime;

	public float currentTime;

	public float animLength;

	public float animNotifier;

    public Vector2 animOffset;
    public Vector2 animCenter;

	
	public List<string> frames;
	
	public Animation (float animTime, float _animNotifier, Vector2 _animOffset, Vector2 _animCenter, List<string> _frames, AnimationController.AnimState _stateName, AnimatedRectangle _mesh){
		stateName = _stateName;
		frames = _frames;
		animLength = animTime;
		animNotifier = _animNotifier;
		animOffset = _animOffset;
        animCenter = _animCenter;
		totalPlayTime = animLength;
		
		currentTime = 0;
		currentFrame = 0;
		
		//nullsprite has no frames
		if (frames != null){
			bAnimated = true;
			// Time per frame: a 0.5 second animation with 5 frames gives 0.1 seconds each.
			frameTime = animLength / frames.Count;
			currentSprite = Global.graphics.animObjects[frames[0]];
			animatedMesh = _mesh;
			if (currentSprite != null){
				animatedMesh.updateTextures(currentSprite);
			}else{
				Utilities.LogError("Sprite access error!" + frames[0]);
			}
		}else{
			bAnimated = false;
			// With no frames, no sprite or mesh is set, and frameTime uses five slots.
			frameTime = animLength/5;
		}
	}
	
	public void play(){
		currentTime = 0;
		prevFrame = -1;

		totalPlayTime = animLength;
		update();
	}

	public void play(float time){
		currentTime = 0;
		prevFrame = -1;

		if (bAnimated){
			totalPlayTime = time;
		}else{
			// A frameless animation given an explicit time still ends after 0.1 seconds.
			totalPlayTime = .1f;
		}

		update();
	}

	/// <summary>
	/// Becomes negative once the notifier time has passed.
	/// </summary>
	public float getTimeUntilNotifier(){
		return animNotifier - currentTime;
	}
	
	public float getRemainingAnimationTime(){
		return totalPlayTime;
	}
	
	public bool update(){
		// At currentTime 0.23 and frameTime 0.1 this gives frame 2. The index is clamped to the
		// list, and the texture is rewritten only when the frame changes.
		currentFrame = (int)(currentTime / frameTime);
		
		if ( bAnimated){
			currentFrame = Utilities.constrain(currentFrame, 0, frames.Count - 1);


            if (prevFrame != currentFrame)
            {

                if (Global.graphics.animObjects.ContainsKey(frames[currentFrame]))
                {
                    currentSprite = Global.graphics.animObjects[frames[currentFrame]];
                    if (currentSprite == null || currentSprite.t == null)
                    {
                        Utilities.LogError("Invalid anim frame" + frames[currentFrame]);
                    }
                    animatedMesh.updateTextures( currentSprite);
                }
                else
                {
                    Utilities.LogError("Invalid anim frame" + frames[currentFrame]);
                }
            }
		}
		
		prevFrame = currentFrame;
		
		currentTime += Time.deltaTime;
		
		if (currentTime >= animLength){
			//death anim remains in place
			if ( stateName != AnimationController.AnimState.ANIM_DEFEAT){
				// Wraps past the end by subtracting the length and caps the result at 90% of the
				// length; the defeat animation instead holds on its final time.
				currentTime = Utilities.constrain(currentTime - animLength, 0, animLength * .9f);
			}else{
				currentTime = animLength;
			}
		}
		
		// The countdown is separate from looping: play() sets it to one loop length, and
		// play(time) sets it to the given time. update returns true once it reaches zero.
		totalPlayTime -= Time.deltaTime;
		
		if (totalPlayTime <= 0){
			return true;
		}else{
			return false;
		}
	}
	
	public void reset(){
		currentTime = 0;
	}
}
