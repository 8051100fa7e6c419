/*
 * Moves a leaf across an 800 by 450 field by blending its own velocity with the wind passed in
 * each frame, and lets a cursor drag flick it. update reads the cursor first, folds the decaying
 * drag push into the wind, then moves and spins the leaf; render draws it at interface scale, and
 * alive reports whether it is still inside the field.
 */
using UnityEngine;

public class LeafParticle {
	private Vector2 prevPosition;
	private Vector2 dragSpeed;
	private bool bSelected;
	private Vector2 pos;
	private Vector2 velocity;
	private float rotation;
	private float scale;
	private float layer;
	private float layerModifier;
	private string textureName;
	
	public LeafParticle(Vector2 _pos, float _scale, int _layer, string _texture) {
		pos = new Vector2(_pos.x, _pos.y);
		rotation = Random.Range(0,360);
		scale = _scale;
		layer = _layer;
		// Deeper layers move and spin slower: layer 0 gives 1, layer 1 gives 1/1.7, about 0.59.
		layerModifier = 1f / (1f + layer*.7f);
		velocity = new Vector2(7f + Random.value*15f, 2f - Random.value*4);
		textureName = _texture;
	}
	
	public bool alive() {
		// Bounds are in unscaled units and padded by scale, so a leaf counts as gone only once
		// fully off screen.
		if(pos.x < 0 - scale || pos.x > 800 + scale || pos.y < 0 - scale || pos.y > 450 + scale) {
			return false;
		}
		
		return true;
	}
	
	protected void processInput(){
		bSelected = false;
		if( Global.dragging && 
			Global.cursorX >= (pos.x - scale)*Global.INTERFACE_SCALE_RATIO && 
			Global.cursorX <= (pos.x + scale)*Global.INTERFACE_SCALE_RATIO && 
			Global.cursorY >= (pos.y - scale)*Global.INTERFACE_SCALE_RATIO && 
			Global.cursorY <= (pos.y + scale)*Global.INTERFACE_SCALE_RATIO){

			dragSpeed += (new Vector2(Global.cursorX, Global.cursorY) - prevPosition)*10 * Global.INTERFACE_SCALE_RATIO;
			bSelected = true;
		}

		// This runs on every call, so the next drag delta is measured from the latest cursor
		// position.
		prevPosition = new Vector2(Global.cursorX, Global.cursorY);
	}
	
	public void update(Vector2 windSpeed) {
		processInput();
		
		windSpeed += dragSpeed;
		
		float dragMag = dragSpeed.magnitude;
		if(dragMag != 0) {
			dragSpeed *= .95f;
			// The test uses the magnitude from before the 0.95 decay.
			if(dragMag <= 1 * Global.INTERFACE_SCALE_RATIO) {
				dragSpeed = Vector2.zero;
			}
		}
		
		Vector2 gravity = new Vector2(0,0);
		
		float velLength = velocity.magnitude;
		float graLength = gravity.magnitude;
		float winLength = windSpeed.magnitude;
		float totalLength = velLength + graLength + winLength;
		
		// Each term becomes its share of the total; velocity 10 and wind 30 give 0.25 and 0.75.
		velLength /= totalLength;
		graLength /= totalLength;
		winLength /= totalLength;
		
		velocity *= velLength;
		velocity += (gravity * graLength);
		velocity += (windSpeed * winLength);
		velocity *= layerModifier;
		
		// Positions are stored unscaled and only scaled at render.
		velocity *= 1/Global.INTERFACE_SCALE_RATIO;
		
		pos.x += velocity.x*Time.deltaTime;
		pos.y += velocity.y*Time.deltaTime;
		rotation += velocity.magnitude*Time.deltaTime*layerModifier;
	}
	
	public void render() {
		OpenGLUtils.push();
		OpenGLUtils.translate(pos.x*Global.INTERFACE_SCALE_RATIO, pos.y*Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(scale*Global.INTERFACE_SCALE_RATIO, scale*Global.INTERFACE_SCALE_RATIO, 1);
		OpenGLUtils.rotate(rotation, 0, 0, 1);
		Global.graphics.renderObject(textureName);
		OpenGLUtils.pop();
	}
}
