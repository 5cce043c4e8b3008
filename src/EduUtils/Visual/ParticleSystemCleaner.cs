using EduUtils.Events;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// On an effect's root: once its particles have run (maxLifeTime after spawn) it raises
    /// ParticleSystemDone once and destroys the effect.
    /// </summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        float lifeTime = -1;
        float spawnTime;
        bool done;

        /// <summary>
        /// The longest duration + start lifetime of the ParticleSystems in the hierarchy;
        /// 1 second if there is none.
        /// </summary>
        public float maxLifeTime
        {
            get
            {
                if (lifeTime < 0)
                {
                    ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
                    lifeTime = systems.Length == 0 ? 1 : 0;
                    foreach (ParticleSystem ps in systems)
                    {
                        ParticleSystem.MainModule main = ps.main;
                        lifeTime = System.Math.Max(lifeTime, main.duration + main.startLifetime.constantMax);
                    }
                }
                return lifeTime;
            }
        }

        void Awake()
        {
            spawnTime = Time.time;
        }

        void Update()
        {
            if (done || Time.time <= spawnTime || Time.time - spawnTime < maxLifeTime)
            {
                return;
            }
            done = true;
            RaiseParticleSystemDone();
            Destroy(gameObject);
        }
    }
}
