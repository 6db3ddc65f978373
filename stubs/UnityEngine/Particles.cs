// Part of the stand-in for the Unity engine: ParticleEmitter and Particle. Particles are kept (position, energy), not drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>One particle: where it is and how long it has left to live.</summary>
    public struct Particle
    {
        public Vector3 position;
        public float energy;
    }

    /// <summary>Emits particles at its object's position; they age and die as frames pass.</summary>
    public class ParticleEmitter : Behaviour
    {
        [System.NonSerialized] List<Particle> m_particles = new List<Particle>();
        [System.NonSerialized] float m_toEmit;

        /// <summary>Emits continuously while set.</summary>
        public bool emit = true;
        public float minEmission = 50f, maxEmission = 50f, maxEnergy = 3f;

        public Particle[] particles
        {
            get { return m_particles.ToArray(); }
            set { m_particles = new List<Particle>(value); }
        }

        /// <summary>Emits a random number of particles between minEmission and maxEmission.</summary>
        public void Emit() { Emit((int)Random.Range(minEmission, maxEmission)); }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                m_particles.Add(new Particle { position = transform.position, energy = maxEnergy });
            }
        }

        /// <summary>Ages the particles by deltaTime, dropping dead ones, and emits for that time if emit is set.</summary>
        public void Simulate(float deltaTime)
        {
            for (int i = m_particles.Count - 1; i >= 0; i--)
            {
                Particle p = m_particles[i];
                p.energy -= deltaTime;
                if (p.energy <= 0) m_particles.RemoveAt(i);
                else m_particles[i] = p;
            }
            if (emit)
            {
                m_toEmit += deltaTime * Random.Range(minEmission, maxEmission);
                int n = Mathf.FloorToInt(m_toEmit);
                m_toEmit -= n;
                Emit(n);
            }
        }

        internal override void EngineFrame() { Simulate(Time.deltaTime); }
    }
}
