using System;
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Sits on an Animator's object and raises Done(gameObject) once at the end of each clip
    /// started with Play: when the current state's normalized time reaches 1.
    /// </summary>
    public class ArbitraryEvent : MonoBehaviour
    {
        float lastTime;
        bool raised;

        public event Action<GameObject> Done;

        void Update()
        {
            float time = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;
            // The time only grows while a clip plays, so a drop means Play started one again.
            if (time < lastTime)
            {
                raised = false;
            }
            lastTime = time;
            if (!raised && time >= 1)
            {
                raised = true;
                OnDone();
            }
        }

        /// <summary>
        /// The clip-end call: raises Done with this GameObject.
        /// </summary>
        public void OnDone()
        {
            Action<GameObject> handlers = Done;
            if (handlers != null)
            {
                handlers(gameObject);
            }
        }
    }
}
