/*
 * Spawns a burst of particles at one point and, on each draw call, advances and draws them until
 * all have faded. The owner drops the emitter once drawParticles returns 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class Emitter
{
    private int type;
    private int x;
    private int y;
    private int part_no;
    private int part_no2;
    private int life;
    private List<Particle> particles;


    public Emitter(int _x, int _y, int _type)
    {
        x = _x;
        y = _y;
        type = _type;

        part_no2 = 0;

        // Integer Random.Range excludes its top value, so type 1 gets 50 to 69 smoke particles
        // plus 25 to 34 flame particles. Any type other than 1, 2 or -1 gets none, so life starts
        // at 0.
        if (type == 1)
        {
            part_no = 50 + Random.Range(0, 20);
            part_no2 = 25 + Random.Range(0, 10);
        }

        if (type == 2)
        {
            part_no = 25 + Random.Range(0, 10);
        }

        if (type == -1)
        {
            part_no = 25 + Random.Range(0, 20);
        }

        life = part_no + part_no2;

        particles = new List<Particle>();
        for (int i = 0; i < part_no; i++)
        {
            if (type == 2)
            {
                particles.Add(new Particle(x, y, 3));
            }
            else
            {
                particles.Add(new Particle(x, y, type));
            }
        }

        for (int i = 0; i < part_no2; i++)
        {
            particles.Add(new Particle(x, y, 2));
        }
    }

    public int drawParticles()
    {
        int i = 0;
        while (i < life)
        {
            Particle particle = particles[i];

            // A zero alpha from move removes the particle, and the next particle shifts into slot
            // i, so i stays where it is.
            if (particle.move() == 0.0f)
            {
                particles.RemoveAt(i);
                life--;

                // Note: Do not increment.
            }
            else
            {
                particle.draw();
                i++;
            }
        }

        // Resets the shared material to the plain shader after the additive particle draws.
        OpenGLUtils.blendModeReplace();

        return life;
    }
}
