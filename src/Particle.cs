/*
 * Simulates and draws one sprite particle. The constructor picks colour, size, velocity and spin
 * by type, move advances the particle one frame and returns its alpha, and draw renders it with
 * additive blending. Types 1, 2 and 3 drift under damping and a constant +y pull while fading out.
 * Type -1 starts around its given point and is pulled back toward it.
 */
using UnityEngine;

public class Particle
{
    public int type;
    public float x;
    public float y;
    public float radius;
    public float[] rgba;
    /// <summary>
    /// For types 1 to 3, x and y are the velocity per second and z is the damping rate, between 2
    /// and 3 per second.
    /// </summary>
    public Vector3 direction;
    public float rot;
    public float rotDir;
    public float scale;
    public float angle;
    public Vector2 destination;


    public Particle(int _x, int _y, int _type)
    {
        // The base radius is 10 to 14 units before the interface scale, because the integer range
        // excludes 5.
        radius = (Random.Range(0, 5) + 10) * Global.INTERFACE_SCALE_RATIO;
        rgba = new float[4];

        type = _type;

        if (type == 1)
        {
            x = _x;
            y = _y;
            rgba[0] = (50 + Random.Range(0, 50)) / 255.0f;
            rgba[3] = (100 + Random.Range(0, 150)) / 255.0f;
            // Type 1 spreads wide, with horizontal speed within ±150 and vertical speed within
            // ±25, both scaled.
            direction = new Vector3(
                (Random.value - 0.5f) * 300 * Global.INTERFACE_SCALE_RATIO,
                (Random.value - 0.5f) * 50 * Global.INTERFACE_SCALE_RATIO,
                Random.Range(2.0f, 3.0f));
            rot = Random.Range(0, 360);
            rotDir = Random.value >= 0.5 ? 1 : -1;
            scale = Random.Range(0.75f, 1.0f);
        }

        if (type == 2)
        {
            x = _x;
            y = _y;
            rgba[0] = (200 + Random.Range(0, 50)) / 255.0f;
            rgba[3] = (100 + Random.Range(0, 150)) / 255.0f;
            // Type 2 moves toward +y at 15 to 150, with little sideways drift.
            direction = new Vector3(
                (Random.value - 0.5f) * 100 * Global.INTERFACE_SCALE_RATIO,
                Random.Range(0.1f, 1.0f) * 150.0f * Global.INTERFACE_SCALE_RATIO,
                Random.Range(2.0f, 3.0f));
            rot = Random.Range(0, 360);
            rotDir = Random.value >= 0.5 ? 1 : -1;
            scale = Random.Range(0.75f, 1.0f);
        }

        if (type == 3)
        {
            x = _x;
            y = _y;
            rgba[0] = (50 + Random.Range(0, 50)) / 255.0f;
            rgba[3] = (100 + Random.Range(0, 150)) / 255.0f;
            // Random.value - 1 lies in [-1, 0], so type 3 only heads toward -x, at up to 300.
            direction = new Vector3(
                (Random.value - 1) * 300 * Global.INTERFACE_SCALE_RATIO,
                (Random.value - 0.5f) * 150 * Global.INTERFACE_SCALE_RATIO,
                Random.Range(2.0f, 3.0f));
            rot = Random.Range(0, 360);
            rotDir = Random.value >= 0.5 ? 1 : -1;
            scale = Random.Range(0.75f, 1.0f);
        }

        if (type == -1)
        {
            rgba[1] = (150 + Random.Range(0, 100)) / 255.0f;
            rgba[3] = (100 + Random.Range(0, 150)) / 255.0f;
            destination = new Vector2(_x, _y);
            angle = (Random.value - 0.5f) * 2.0f * 3.14159f;
            radius *= 0.5f;

            float dist = 40.0f * Global.INTERFACE_SCALE_RATIO;
            // x and y each take their own factor between 0.5 and 2, so the start lies 20 to 80
            // scaled units from the destination along a skewed angle.
            x = _x + Mathf.Cos(angle) * dist * Utilities.constrain(Random.value * 2.0f, 0.5f, 2.0f);
            y = _y + Mathf.Sin(angle) * dist * Utilities.constrain(Random.value * 2.0f, 0.5f, 2.0f);
            scale = 1.0f;
            rot = 0.0f;
        }
    }

    public void draw()
    {
        OpenGLUtils.blendModeAdditive(rgba[0], rgba[1], rgba[2], rgba[3]);
        OpenGLUtils.push();
        OpenGLUtils.translate(x, y, 0);
        // The x and y scale is uniform, so the order of scale and rotate here does not change the
        // result.
        OpenGLUtils.scale(radius * scale, radius * scale, 1);
        OpenGLUtils.rotate(rot, 0, 0, 1);

        if (type == 2)
        {
            Global.graphics.renderObject("flame");
        }
        else
        {
            Global.graphics.renderObject("smoke");
        }

        OpenGLUtils.pop();
    }

    public float move()
    {
        if (type == 1 || type == 3)
        {
            Vector2 gravity = new Vector2(0, 10 * Global.INTERFACE_SCALE_RATIO);
            // Each frame keeps (1 - z·dt) of the velocity and then adds the pull. With z = 2.5 and
            // dt = 0.02, that keeps 95% per frame.
            direction.x = direction.x * (1.0f - direction.z * Time.deltaTime) + gravity.x * Time.deltaTime;
            direction.y = direction.y * (1.0f - direction.z * Time.deltaTime) + gravity.y * Time.deltaTime;
            
            x += direction.x * Time.deltaTime;
            y += direction.y * Time.deltaTime;

            radius += Random.value * Time.deltaTime;
            rgba[0] = Utilities.constrain(rgba[0] - Random.value * Time.deltaTime, 0, 1);
            // Types 1 and 3 lose on average a quarter of their alpha per second, half the rate of
            // type 2.
            rgba[3] = rgba[3] - Random.value * Time.deltaTime * 0.5f;
            if (rgba[3] < 0)
            {
                rgba[3] = 0;
            }

            scale += Time.deltaTime * 0.25f;
            rot += Time.deltaTime * 30 * rotDir;
        }

        if (type == 2)
        {
            Vector2 gravity = new Vector2(0, 10 * Global.INTERFACE_SCALE_RATIO);
            direction.x = direction.x * (1.0f - direction.z * Time.deltaTime) + gravity.x * Time.deltaTime;
            direction.y = direction.y * (1.0f - direction.z * Time.deltaTime) + gravity.y * Time.deltaTime;

            x += direction.x * Time.deltaTime;
            y += direction.y * Time.deltaTime;

            radius += Random.value * Time.deltaTime;
            rgba[0] = Utilities.constrain(rgba[0] - Random.value * Time.deltaTime, 0, 1);
            rgba[3] = rgba[3] - Random.value * Time.deltaTime;

            if (rgba[3] < 0)
            {
                rgba[3] = 0;
            }

            scale += Time.deltaTime * 0.25f;
            rot += Time.deltaTime * 30 * rotDir;
        }

        if (type == -1)
        {
            // This step is not scaled by deltaTime. Each call closes a tenth of the gap plus a
            // jitter in [-1, 1], so the strength of the pull depends on the frame rate.
            x = x + (destination.x - x) / 10 + Random.value * 2 - 1;
            y = y + (destination.y - y) / 10 + Random.value * 2 - 1;

            rgba[2] = rgba[2] + Random.value * Time.deltaTime;
            rgba[3] = rgba[3] - Random.value * Time.deltaTime;

            if (rgba[3] < 0)
            {
                rgba[3] = 0;
            }
        }

        // Alpha doubles as the particle's life, and 0 tells Emitter to remove it.
        return rgba[3];
    }
}
