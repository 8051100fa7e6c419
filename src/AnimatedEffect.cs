/*
 * Battle visual effects that are updated and drawn every frame. A shared base type covers anything
 * with update and render, and AnimatedEffect wraps a particle animation controller picked by
 * effect type. An effect either stays at a point, optionally following a Unit and ending when that
 * unit is gone or defeated, or travels as a projectile in a straight line toward a destination.
 * Callers run update each frame and drop the effect once it returns true, and call render to draw
 * it. Both calls wait out an initial delay, and update pauses while time is frozen in the lane
 * under the effect.
 */
using UnityEngine;
using System;

/// <summary>
/// The virtual setters are empty, so a subclass overrides only what it supports. pos is the spawn
/// point, and currentLocation is the point used by moving or spinning effects.
/// </summary>
public abstract class AnimatedEffectGeneric{
    protected Vector2 pos;
    protected Vector2 currentLocation;


    /// <summary>
    /// Returns true once the effect has ended and can be removed.
    /// </summary>
    public abstract bool update();

    public abstract void render();

    public virtual void setRotSpeed(float x, Vector2 pos){

    }

    protected AnimatedEffectGeneric(){

    }

    public virtual void setScale(float x){

    }

    public virtual void setScale(float x, float y) {
    }

    public Vector2 getPos(){
        return pos;
    }

    public Vector2 getCurrentLocation(){
        return currentLocation;
    }

    public virtual void setOffset(Vector2 v) {
    
    }

    public virtual void setColor(Vector4 _color) {

    }
}

public class AnimatedEffect : AnimatedEffectGeneric{
	public enum EffectType{
		EFFECT_HEAL,
		EFFECT_WARD,
        EFFECT_DAIMYOU,
        EFFECT_SHOGUN,
        EFFECT_LIGHTNING, 
        EFFECT_FIRE,
		EFFECT_SHURIKEN,
		EFFECT_FLAMING_SHURIKEN,
		EFFECT_ARROW,
		EFFECT_FLAMING_ARROW,
		EFFECT_SPLINTER,
		EFFECT_SPARKLE,
        EFFECT_PORTAL_IN,
        EFFECT_PORTAL_OUT,
        EFFECT_BLACK_HOLE_OUTER,
        EFFECT_BLACK_HOLE_MIDDLE,
        EFFECT_BLACK_HOLE_INNER,
        EFFECT_TIME_STOP,
        EFFECT_CONVERSION,
        EFFECT_BLOOD1, EFFECT_BLOOD2, EFFECT_BLOOD3, EFFECT_BLOOD4,
        EFFECT_DEMOLITION,
		EFFECT_TYPE_NO
	};
	/// <summary>
	/// True for projectiles: they advance along dir and end near dest instead of ending when their
	/// animation finishes.
	/// </summary>
	bool bMoving;

	EffectType type;

	AnimationControllerParticle animController;

	/// <summary>
	/// time is the animation length handed to the controller. delay, in seconds, counts down in
	/// update before the effect starts.
	/// </summary>
	float time, delay;

	/// <summary>
	/// Set only by the unit-following constructor, so losing the unit later still ends the effect.
	/// </summary>
	bool bHasUnitRef;

	Unit unitRef;

	Vector2 dest, dir;

	float rotation, speed, rotSpeed;

    /// <summary>
    /// A w of -1 means there is no overlay colour; render checks w to choose between a tinted and a
    /// plain draw.
    /// </summary>
    Vector4 overlayColor;
	
	/// <summary>
	/// Starts at the unit's full position, then keeps the unit so update can follow it.
	/// </summary>
	public AnimatedEffect(EffectType _type, Unit _ref, float _time, float _delay): this(_type, _ref.getFullPos(), _time, _delay){
		bHasUnitRef = true;
		unitRef = _ref;
	}

	public AnimatedEffect(EffectType _type, Vector2 _atLocation, float _time, float _delay){
		type = _type;
		pos = _atLocation;
		time = _time;
		delay = _delay;
		unitRef = null;

		// Each listed type creates a particle controller of that same type at pos, lasting time.
		switch (type){
			case AnimatedEffect.EffectType.EFFECT_HEAL:
				animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_HEAL, pos, time);
			break;
			case AnimatedEffect.EffectType.EFFECT_WARD:
				animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_WARD, pos, time);
			break;
            case AnimatedEffect.EffectType.EFFECT_DAIMYOU:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_DAIMYOU, pos, time);
                break;
            case AnimatedEffect.EffectType.EFFECT_SHOGUN:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_SHOGUN, pos, time);
                break;
            case AnimatedEffect.EffectType.EFFECT_LIGHTNING:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_LIGHTNING, pos, time);
                break;
            case AnimatedEffect.EffectType.EFFECT_FIRE:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_FIRE, pos, time);
                break;
            case AnimatedEffect.EffectType.EFFECT_SPLINTER:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_SPLINTER, pos, time);
                break;
            case AnimatedEffect.EffectType.EFFECT_SPARKLE:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_SPARKLE, pos, time);
                break;
            case AnimatedEffect.EffectType.EFFECT_PORTAL_IN:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_PORTAL_IN, pos, time);
                break;
            case AnimatedEffect.EffectType.EFFECT_PORTAL_OUT:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_PORTAL_OUT, pos, time);
                break;
            case AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_OUTER:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_OUTER, pos, time);
                break;
            case AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_MIDDLE:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_MIDDLE, pos, time);
                break;
            case AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_INNER:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_INNER, pos, time);
                break;
            case AnimatedEffect.EffectType.EFFECT_TIME_STOP:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_TIME_STOP, pos, time);
                break;
            case AnimatedEffect.EffectType.EFFECT_CONVERSION:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_CONVERSION, pos, time);
                break;

            case EffectType.EFFECT_BLOOD1:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_BLOOD1,pos, time);
                break;
            case EffectType.EFFECT_BLOOD2:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_BLOOD2, pos, time);
                break;
            case EffectType.EFFECT_BLOOD3:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_BLOOD3, pos, time);
                break;
            case EffectType.EFFECT_BLOOD4:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_BLOOD4, pos, time);
                break;
            case EffectType.EFFECT_DEMOLITION:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_DEMOLITION, pos, time);
                break;
            case EffectType.EFFECT_SHURIKEN:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_SHURIKEN, pos, time);
                break;
            case EffectType.EFFECT_FLAMING_SHURIKEN:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_FLAMING_SHURIKEN, pos, time);
                break;
            case EffectType.EFFECT_ARROW:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_ARROW, pos, time);
                break;
            case EffectType.EFFECT_FLAMING_ARROW:
                animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_FLAMING_ARROW, pos, time);
                break;


			default:
			break;
		}

        // A w of -1 marks "no overlay" until setColor supplies a colour.
        overlayColor = new Vector4(0, 0, 0, -1);
		
		rotSpeed = 0;
		rotation = 0;
		
		bMoving = false;
	}
	
	//Projectile
	public AnimatedEffect(EffectType _type, Vector2 _fromLocation, Vector2 _toLocation, float _speed){
		type = _type;
		pos = _fromLocation;
		dest = _toLocation;
		speed = _speed;
		currentLocation = pos;
		// The projectile's animation time is fixed, so reaching dest, not the animation running
		// out, is what ends it.
		time = 1000;
		delay = 0;
		
		// dir is a unit vector; update scales it by speed per second to move currentLocation.
		dir = dest - pos;
		dir.Normalize();

		// When dir.y is negative the angle is replaced by 360 minus it (90 becomes 270), so
		// mirrored directions get different rotations.
		rotation = Utilities.getAngle(dir, new Vector2(1, 0));
		
		if (dir.y < 0){
			rotation = 360 - rotation;
		}

		switch (type){
			case AnimatedEffect.EffectType.EFFECT_SHURIKEN:
				// The controller sits at the origin because render translates to currentLocation
				// and rotates before drawing it.
				animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_SHURIKEN, new Vector2(0, 0), time);
			break;
			case AnimatedEffect.EffectType.EFFECT_FLAMING_SHURIKEN:
				animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_FLAMING_SHURIKEN, new Vector2(0, 0), time);
			break;
			case AnimatedEffect.EffectType.EFFECT_ARROW:
				animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_ARROW, new Vector2(0,0), time);
			break;
			case AnimatedEffect.EffectType.EFFECT_FLAMING_ARROW:
				animController = new AnimationControllerParticle(AnimatedEffect.EffectType.EFFECT_FLAMING_ARROW, new Vector2(0,0), time);
			break;
			default:
			break;
		}
		
		bMoving = true;
		rotSpeed = 0;
	}

    public override void setOffset(Vector2 _offset)
    {
        animController.setOffset(_offset);
    }
	/// <summary>
	/// rotation grows by rotSpeed per second in update. The given point becomes currentLocation,
	/// which render translates to whenever rotSpeed is nonzero.
	/// </summary>
	public override void setRotSpeed(float x, Vector2 pos){
		rotSpeed = x;
		currentLocation = pos;
	}

	//scale from animator
    public override void setScale(float scale)
    {
        animController.setScale(scale);
    }

    public override void setScale(float scaleX, float scaleY)
    {
        animController.setScale(scaleX, scaleY);
    }

    public void terminate(){
        animController.complete();
    }

    public override bool update()
    {
        // Finds the lane from y: moving effects use currentLocation directly, others use pos.y
        // plus currentLocation.y. A y of the card height plus 2.5 cell heights gives lane 2. Only
        // lanes 0 to 4 are checked.
        int tileIndex = (int)((bMoving ? currentLocation.y : pos.y + currentLocation.y) - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT;

        if (tileIndex >= 0 && tileIndex <= 4 && Global.window_game.frozenTime[tileIndex] > 0)
        {
            return false;
        }

        //kill the effect if the unit was killed
        if ( unitRef != null && unitRef.animController.currentAnimation.stateName != AnimationController.AnimState.ANIM_DEFEAT){
			if (rotation == 0){
				animController.setPos(unitRef.getActualCenterEstimate());
			}else{
				animController.setPos(Vector2.zero);
			}
		}else if (bHasUnitRef){
            animController.complete();
			return true;
		}
		
		//effects have delays, to seperate from the ally unit frame
		//they remain dormant until the delay expires
		if (delay > 0){
			// The frame in which delay reaches zero still returns false, so the animation first
			// advances on the next update.
			delay -= Time.deltaTime;
			return false;
		}else{
			//spinning effects
			if (rotSpeed != 0){
				rotation += rotSpeed * Time.deltaTime;
			}
			
			if (bMoving){
				animController.update();
				
				// Moves speed units per second along dir: speed 200 at deltaTime 0.02 moves 4
				// units.
				currentLocation += dir * speed * Time.deltaTime;
				
				// Arrival is judged by distance, within 25 units scaled by INTERFACE_SCALE_RATIO,
				// not by reaching dest exactly.
				if (Utilities.distance(currentLocation, dest) <= 25 * Global.INTERFACE_SCALE_RATIO){
					return true;
				}
			}else{
				animController.update();
				if (animController.finished()){
					return true;
				}
			}
		}
		
		return false;
	}

    public override void setColor(Vector4 _color)
    {
        overlayColor = _color;
    }

	public override void render(){
        // Daimyou and Shogun effects on a cavalry unit are drawn only while that unit's getDaimyou
        // returns true.
        if (type == AnimatedEffect.EffectType.EFFECT_DAIMYOU || type == AnimatedEffect.EffectType.EFFECT_SHOGUN)
        {
            if (unitRef != null)
            {

                if (unitRef is UnitCavalry)
                {
                    UnitCavalry cav = (UnitCavalry)unitRef;

                    if (!cav.getDaimyou())
                    {
                        return;
                    }
                }
            }
        }


        // Nothing is drawn while the start delay is still counting down.
        if (delay <= 0)
        {
            // Moving or spinning effects are drawn inside a pushed transform translated to
            // currentLocation and rotated; pop restores the previous transform.
            if (bMoving || rotSpeed != 0)
            {
                OpenGLUtils.push();
                OpenGLUtils.translate(currentLocation.x, currentLocation.y, 0);
                OpenGLUtils.rotate(rotation, 0, 0, 1);


                // The -1 alpha marker set at construction chooses the plain draw.
                if (overlayColor.w != -1)
                {
                    animController.render(overlayColor);
                }
                else
                {
                    animController.render();
                }
                OpenGLUtils.pop();
            }
            else
            {
                if (overlayColor.w != -1)
                {
                    animController.render(overlayColor);
                }
                else
                {
                    animController.render();
                }
            }
        }
	}

    public EffectType getType() {
        return type;
    }
}
