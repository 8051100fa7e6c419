/*
 * Holds one straight segment of a lightning bolt and draws it as three quads centred on the
 * segment and turned to its angle: a wide faint glow, a narrower brighter glow and a thin
 * full-strength core. Position, half-length and angle are computed once in the constructor, so
 * render only sets blend colours and transforms.
 */
using UnityEngine;

/// <summary>
/// Elements that compose a lightning bolt.
/// </summary>
public class Beam {
    private Vector2 start;
    private Vector2 end;

    private float intensity;

    private Vector2 center;

    // Rotation in degrees
    private float rotation;
    private float half_length;

    public Beam(Vector2 _start, Vector2 _end, float _intensity){
        start = _start;
        end = _end;

        intensity = _intensity;

        Vector2 direction = end - start;
        // Measured before normalizing: a segment from (0,0) to (100,0) gets half_length 50 and
        // centre (50,0).
        half_length = direction.magnitude * 0.5f;
        direction.Normalize();
        
        center = (start + end) * 0.5f;

        //Rotations in degrees
        Vector2 horizontalVector = new Vector2(1, 0);
        rotation = Utilities.getAngle(horizontalVector, direction);
        // Mirrors the angle for directions pointing below the horizontal.
        if (direction.y < 0)
            rotation = 360 - rotation;
    }

    public void render(float brightness, bool bArcher) {
        if (bArcher) {
            // Outer glow alpha is 0.2 of intensity times brightness; archer beams tint it orange,
            // while the other passes stay white.
            OpenGLUtils.blendModeModulate(1.0f, 0.5f, 0.3f, intensity * brightness * 0.2f);
        } else {
            OpenGLUtils.blendModeModulate(1.0f, 1.0f, 1.0f, intensity * brightness * 0.2f);
        }
        
        OpenGLUtils.push();
            OpenGLUtils.translate(center.x, center.y, 0.0f);
            OpenGLUtils.rotate(rotation, 0.0f, 0.0f, 1.0f);
            // Glow lengths are padded past the endpoints and their widths scale with
            // INTERFACE_SCALE_RATIO; the core uses the bare half-length.
            OpenGLUtils.scale(half_length + 50.0f * Global.INTERFACE_SCALE_RATIO, 40.0f * Global.INTERFACE_SCALE_RATIO, 1.0f);
            Global.graphics.renderObject("lightning_beam_glow");
        OpenGLUtils.pop();

        // Secondary glow
        OpenGLUtils.blendModeModulate(1.0f, 1.0f, 1f, intensity * brightness * 0.4f);
        OpenGLUtils.push();
            OpenGLUtils.translate(center.x, center.y, 0.0f);
            OpenGLUtils.rotate(rotation, 0.0f, 0.0f, 1.0f);
            OpenGLUtils.scale(half_length + 30.0f * Global.INTERFACE_SCALE_RATIO, 25.0f * Global.INTERFACE_SCALE_RATIO, 1.0f);
            Global.graphics.renderObject("lightning_beam_glow");
        OpenGLUtils.pop();
        
        OpenGLUtils.blendModeModulate(1.0f, 1.0f, 1.0f, intensity * brightness);
        OpenGLUtils.push();
            OpenGLUtils.translate(center.x, center.y, 0.0f);
            OpenGLUtils.rotate(rotation, 0.0f, 0.0f, 1.0f);
            OpenGLUtils.scale(half_length, 2.0f * Global.INTERFACE_SCALE_RATIO, 1.0f);
            Global.graphics.renderObject("lightning_beam_center");
        OpenGLUtils.pop();

        // Reset shader
        OpenGLUtils.blendModeReplace();
    }
}
