/*
 * Projectile particle whose position, rotation and facing are set by a caller each frame rather
 * than computed here. It draws an AnimationControllerProjectile under a transform built from those
 * values. update pauses while the particle's lane is frozen and returns true once the animation
 * finishes; after that, nothing is drawn.
 */
using UnityEngine;

public class MovableAnimatedParticle : AnimatedEffectGeneric{
	AnimatedEffect.EffectType type;
    public AnimationControllerProjectile animController;

    float rotation,orientation ;
	
	bool bTerminate;

	public MovableAnimatedParticle(AnimatedEffect.EffectType _type, Vector2 _pos){
		pos = _pos;
		type = _type;
        animController = new AnimationControllerProjectile(type, new Vector2(), 1000);
		orientation = 1;

		rotation = 0;
		bTerminate = false;
    }

    public void updateOrientation(float o) { orientation = o; }
	
	public void updateTransform(Vector2 _pos, float r){
		pos = _pos;
		rotation = r;
	}

    /// <summary>
    /// True while time stands still in the lane under the particle.
    /// </summary>
    public bool frozen()
    {
        // The same lane calculation as AnimatedEffect, here using pos.y directly.
        int tileIndex = (int)(pos.y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT;

        return tileIndex >= 0 && tileIndex <= 4 && Global.window_game.frozenTime[tileIndex] > 0;
    }

    public override bool update()
    {

        if (frozen())
        {
            return false;
        }

		// Stays finished after the first completion without updating the controller again.
		if (bTerminate){
			return true;
		}



        animController.update();

        if (animController.finished())
        {
            bTerminate = true;
            return true;
        }

		
		return false;
	}
	
	public override void render(){
		if (!bTerminate){
			OpenGLUtils.push();
			OpenGLUtils.translate(pos.x,pos.y, 0);
			OpenGLUtils.rotate(rotation, 0, 0, 1);
            // An orientation of -1 flips the drawing horizontally.
            OpenGLUtils.scale(orientation, 1.0f, 1.0f);
            
            animController.render();
	
			OpenGLUtils.pop();
		}
		
	}
}
