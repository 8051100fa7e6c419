/*
 * Base for per-entity animation state machines. It keeps one Animation for each AnimState, all
 * drawing into one shared mesh, and switches between them. playAnimation starts a state at once
 * and records the state to follow. update advances the current animation; when its play time ends,
 * the next update switches to the recorded state, or calls signalDefeat while in defeat.
 * Subclasses fill the table through initAnimations, choose follow-up states in updateAnimState and
 * draw in render. Sound controllers, when set, are updated every frame and told of every state
 * change.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public abstract class AnimationController{
	public enum EntityType{
		UNIT,BUILDING, ENTITY_TYPE_NO
	};

	public enum AnimatedEntities{
		UNIT_INFANTRY, UNIT_ARCHER, UNIT_CAVALRY, UNIT_WALL, UNIT_TRAP, UNIT_TOWER, ANIMATED_ENTITIES_NO
	};

	public enum AnimState{
		ANIM_NONE,
		ANIM_IDLE,
		ANIM_MOVE,
		ANIM_ATTACK,
		ANIM_EVADE,
		ANIM_TAKE_DAMAGE,
        ANIM_DEFEAT,
		ANIM_SHOOT_STRAIGHT,//0 deg.
		ANIM_SHOOT_UP_MID, // +30
		ANIM_SHOOT_UP_HIGH, // + 60
        ANIM_SHOOT_DOWN_MID, //-30
        ANIM_SHOOT_DOWN_LOW, //-60
        ANIM_ABILITY,
        ANIM_SPECIAL,
        PARTICLE_START,
        PARTICLE_LOOP,
        PARTICLE_END,
		ANIM_STATE_NO
	};

	protected Player.Factions faction;
    protected EntityType type;

	/// <summary>
	/// orientation is defaultOrientation times the ±1 given to setOrientation, so -1 mirrors
	/// relative to the default; a mirrored controller starts at -1.
	/// </summary>
	public int defaultOrientation, orientation;
	
	protected bool bTempReverse;
	
	protected AnimState currentAnimState;
	protected AnimState nextAnimState;
	
	/// <summary>
	/// Set when the current animation's play time ends or signalAnimChange is called, and consumed
	/// at the start of the next update.
	/// </summary>
	protected bool bAnimChange;

	protected float animTimer;
	
	protected AnimatedRectangle animatedMesh;

	//size increase for some units.
	protected float size_modifier;

	protected Animation[] animations;

	public Animation currentAnimation;

    protected AudioUnitStateController audioUnitStateController;
    protected AudioParticleStateController audioParticleStateController;
	#region concreteMethods
	public virtual void update(){
        if (audioUnitStateController != null)
        {
            audioUnitStateController.update();
        }

        if (audioParticleStateController != null)
        {
            audioParticleStateController.update();
        }

		if (bAnimChange){
			
			bAnimChange = false;

			// The defeat state never switches away; each pending change calls signalDefeat
			// instead.
			if (currentAnimState == AnimState.ANIM_DEFEAT){
				signalDefeat();
			}else{


				currentAnimState = nextAnimState;
				currentAnimation = animations[(int)currentAnimState];
				currentAnimation.play();
			
                if (audioUnitStateController != null)
                {
                    audioUnitStateController.changeState(currentAnimState);
                }
                if (audioParticleStateController != null)
                {
                    audioParticleStateController.changeState(currentAnimState);
                }

				updateAnimState();
			}
		}

		// Only the flag is set here, so the switch to the next state happens at the start of the
		// following update.
		if (currentAnimation.update()){
		    bAnimChange = true;
		}
	}

    public virtual void render(Vector4 color)
    {

    }

	public void setOrientation(int dir){
		// A mirrored default of -1 with dir -1 gives 1.
		orientation = defaultOrientation * dir;
	}

	public void signalAnimChange(){
		bAnimChange = true;
	}
	
	public void signalAnimChange(AnimState newState){
		nextAnimState = newState;
		bAnimChange = true;
	}
	
	public void playAnimation(AnimState newState, AnimState nextState, bool _bTempReverse){
		if (_bTempReverse){
			bTempReverse = true;
			setOrientation(-1);
		}else{
			bTempReverse = false;
			setOrientation(1);
		}
		playAnimation(newState, nextState);
	}
	
	public void playAnimation(AnimState newState, AnimState nextState){
        // Once in defeat, requests to play any other state are ignored.
        if (currentAnimState == AnimState.ANIM_DEFEAT)
        {
            return;
        }

		bAnimChange = false;
		currentAnimState = newState;
		currentAnimation = animations[(int)currentAnimState];
		currentAnimation.play();

        if (audioUnitStateController != null)
        {
            audioUnitStateController.changeState(currentAnimState);
        }

        if (audioParticleStateController != null)
        {
            audioParticleStateController.changeState(currentAnimState);
        }
        
        // Passing ANIM_NONE as the next state lets the subclass choose it through updateAnimState.
        if (nextState != AnimState.ANIM_NONE){
            nextAnimState = nextState;
        } else {
            updateAnimState();
        }

		
	}

    public void playAnimation(AnimState newState, float time, AnimState nextState)
    {
        if (currentAnimState == AnimState.ANIM_DEFEAT)
        {
            return;
        }

        bAnimChange = false;
        currentAnimState = newState;
        currentAnimation = animations[(int)currentAnimState];
        // play(time) sets how long this state lasts before update flags the switch.
        currentAnimation.play(time);

        if (audioUnitStateController != null)
        {
            audioUnitStateController.changeState(currentAnimState);
        }

        if (audioParticleStateController != null)
        {
            audioParticleStateController.changeState(currentAnimState);
        }
        
        if (nextState != AnimState.ANIM_NONE){
            nextAnimState = nextState;
        } else {
            updateAnimState();
        }
    
    }
	#endregion
	
	#region AbstractAndVirtualMethods
	public AnimationController(Player.Factions _faction, bool mirrored){
		faction = _faction;
		animatedMesh = new AnimatedRectangle();

		if (mirrored){
			defaultOrientation = -1;
			orientation = -1;
		}else{
			defaultOrientation = 1;
			orientation = 1;
		}
		

		// The table is indexed by (int)AnimState. Every state first gets a frameless 0.5 second
		// placeholder, which initAnimations may replace.
		animations = new Animation[(int)AnimState.ANIM_STATE_NO];
		
		foreach (AnimState anim in Enum.GetValues(typeof(AnimState))){
			
			if (anim != AnimState.ANIM_STATE_NO){
				animations[(int)anim] = new Animation(.5f, 0, new Vector2(0,0), new Vector2(0,0), null, anim, animatedMesh);
			}
		}
		
		size_modifier = 1.0f;
		bTempReverse = false;
		bAnimChange = false;
	}
	
	public abstract void render();

	protected abstract void updateAnimState();
	
	protected virtual void signalDefeat(){

	}
	
	public bool preparingToAttack(){
		// True only while a switch to the attack state is pending.
		if (bAnimChange && (nextAnimState == AnimState.ANIM_ATTACK)){
			return true;
		}
		
		return false;
	}
	
	protected void initAnimations(Dictionary<string, AnimData> animData){
		
		foreach (AnimState anim in Enum.GetValues(typeof(AnimState))){
			if (anim != AnimState.ANIM_STATE_NO){
				// Entries are matched by enum name, such as "ANIM_ATTACK"; states missing from the
				// data keep their placeholder.
				if (animData.ContainsKey(anim.ToString())){
					
					AnimData data = animData[anim.ToString()];
					
					if (data != null){
						float _time = data.animation_time;
						float _notifier = data.animation_notifier;
						Vector2 _offset = data.animOffset;
                        Vector2 _center = data.animCenter;
						List<string> _frames = data.animation_sprites;

						animations[(int)anim] = new Animation(_time, _notifier, _offset, _center, _frames, anim, animatedMesh);
					}
				}
			}
		}
	}

    public AnimState getCurrentAnimState() {
        return currentAnimState;
    }

    public AnimState getNextAnimState() {
        return nextAnimState;
    }

    public float getSizeModifier() {
        return size_modifier;
    }

    public abstract void debugAnimStates();
	#endregion
}
