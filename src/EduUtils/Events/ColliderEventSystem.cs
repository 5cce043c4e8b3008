/*
 * Forwards two of Unity's 2D physics messages to C# events, passing this component and the other
 * collider so that one handler can serve many objects.
 */
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Reports the 2D contacts of its GameObject: solid collisions through ColliderEntered,
    /// trigger overlaps through TriggerEntered.
    /// </summary>
    public class ColliderEventSystem : MonoBehaviour
    {
        public delegate void ColliderDelegate(ColliderEventSystem eventTarget, Collider2D other);

        public event ColliderDelegate ColliderEntered;
        public event ColliderDelegate TriggerEntered;

        /// <summary>
        /// Unity sends this only when at least one of the two objects has a Rigidbody2D.
        /// </summary>
        void OnCollisionEnter2D(Collision2D collision)
        {
            // The delegate is read into a local, so an unsubscribe between the check and the call
            // cannot leave it null.
            ColliderDelegate handlers = ColliderEntered;
            if (handlers != null)
            {
                handlers(this, collision.collider);
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            ColliderDelegate handlers = TriggerEntered;
            if (handlers != null)
            {
                handlers(this, other);
            }
        }
    }
}
