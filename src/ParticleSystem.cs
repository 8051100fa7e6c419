/*
 * Holds the live emitters and, on each drawEmitters call, draws every one and drops those whose
 * particles are all gone.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystem
{
    //
    // Properties
    //

    private int no;
    private List<Emitter> particle_systems;


    //
    // Constructors
    //

    public ParticleSystem()
    {
        particle_systems = new List<Emitter>();
        no = 0;
    }


    //
    // Methods
    //

    public void addSystem(int _x, int _y, int _type)
    {
        particle_systems.Add(new Emitter(_x, _y, _type));
        // no mirrors the list count and must be kept in step on every add and remove.
        no = particle_systems.Count;
    }

    public void drawEmitters()
    {
        int i = 0;
        while (i < no)
        {
            Emitter es = particle_systems[i];

            if (es.drawParticles() == 0)
            {
                // Removal shifts the next emitter into slot i, so i is not advanced.
                particle_systems.RemoveAt(i);
                no--;
            }
            else
            {
                i++;
            }
        }
    }
}
