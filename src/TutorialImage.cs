/*
 * Draws one named texture as a tutorial overlay, placed at its location plus an adjustable offset,
 * then rotated and scaled. Callers set the offset with setOffset and call render each frame, and
 * the blend mode is reset to replace after every draw.
 */
using UnityEngine;

public class TutorialImage {

	private Vector2 location;
	private float rotation;
	private Vector2 scale;

	private int pulseDir;
	private float pulseVal;

	private bool bPulse;

	private Vector2 offset;

	private string textureName;
	
	public TutorialImage(string _textureName, Vector2 _location, float _rotation, Vector2 _scale, bool _bPulse) {
		textureName = _textureName;
		location = _location;
		// The full constructor converts location and scale by the interface ratio, while the
		// two-argument one converts only its default size.
		location.x *= Global.INTERFACE_SCALE_RATIO;
		location.y *= Global.INTERFACE_SCALE_RATIO;
		rotation = _rotation;
		scale = _scale;
		scale.x *= Global.INTERFACE_SCALE_RATIO;
		scale.y *= Global.INTERFACE_SCALE_RATIO;
		bPulse = _bPulse;

		pulseDir = 1;
		pulseVal = 0;
		offset = new Vector2(0, 0);
	}

	public TutorialImage(string _textureName, Vector2 _location, float _rotation, Vector2 _scale) : this(_textureName, _location, _rotation, _scale, false)
	{
	}

	public TutorialImage(string _textureName, Vector2 _location) {
		textureName = _textureName;
		location = _location;
		rotation = 0;
		scale = new Vector2(40 * Global.INTERFACE_SCALE_RATIO, 40 * Global.INTERFACE_SCALE_RATIO);
		bPulse = false;

		pulseDir = 1;
		pulseVal = 0;
		offset = new Vector2(0, 0);
	}
	
	public void render() {
		if(bPulse) {
			// Moves half a unit per second and reverses at 0 or 0.5; for example, 0.48 with a 0.1
			// s frame becomes 0.53, then falls.
			pulseVal = Utilities.constrain(pulseVal + Global.FPStimeDelta * pulseDir * 0.5f, 0, 1);
			if(pulseVal <= 0 || pulseVal >= 0.5f) {
				pulseDir *= -1;
			}

			OpenGLUtils.blendModeAdditive(pulseVal, 0, 0, 1);
		}

		OpenGLUtils.push();
		OpenGLUtils.translate(location.x + offset.x, location.y + offset.y, 0);
		OpenGLUtils.rotate(rotation, 0, 0, 1);
		OpenGLUtils.scale(scale.x, scale.y, 1);
		Global.graphics.renderObject(textureName);
		OpenGLUtils.pop();

		OpenGLUtils.blendModeReplace();
	}

	public void setOffset(float x, float y) {
		offset.x = x;
		offset.y = y;
	}

	public void setOffset(float x, float y, bool specialAlignment) {
		setOffset(x, y);
		// Applies only above 100 scaled units on both axes: it mirrors location.x when offset.x is
		// under 400, then clamps offset.y to 200..350.
		if(specialAlignment && scale.x > 100 * Global.INTERFACE_SCALE_RATIO && scale.y > 100 * Global.INTERFACE_SCALE_RATIO) {
			if(offset.x < 400 * Global.INTERFACE_SCALE_RATIO) {
				location.x = -location.x;
			}
			if(offset.y < 200 * Global.INTERFACE_SCALE_RATIO) {
				offset.y = 200 * Global.INTERFACE_SCALE_RATIO;
			} else if(offset.y > 350 * Global.INTERFACE_SCALE_RATIO) {
				offset.y = 350 * Global.INTERFACE_SCALE_RATIO;
			}
		}
	}

	public Vector2 getLocation() {
		return location;
	}
}
