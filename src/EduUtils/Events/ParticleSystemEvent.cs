using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Base of effect components that tell when their particles are done.
    /// </summary>
    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticlySystemDoneDelegate(ParticleSystemEvent target);

        public event ParticlySystemDoneDelegate ParticleSystemDone;

        protected void RaiseParticleSystemDone()
        {
            ParticlySystemDoneDelegate handlers = ParticleSystemDone;
            if (handlers != null)
            {
                handlers(this);
            }
        }
    }
}
