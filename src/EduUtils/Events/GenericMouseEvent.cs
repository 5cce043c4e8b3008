using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Turns the engine's mouse messages on its own GameObject into MouseEvent calls with a typed
    /// target. The object needs an enabled Collider2D to be picked; nothing is raised while this
    /// component is disabled or its object inactive.
    /// </summary>
    public class GenericMouseEvent<T> : MonoBehaviour where T : Object
    {
        public delegate void MouseDelegate(T target, MouseEventType type);

        public event MouseDelegate MouseEvent;

        /// <summary>
        /// The component of type T on this object; MouseEventSystem reports the GameObject itself.
        /// </summary>
        protected virtual T Target
        {
            get { return GetComponent<T>(); }
        }

        void OnMouseDown()
        {
            Raise(MouseEventType.MouseDown);
        }

        void OnMouseUp()
        {
            Raise(MouseEventType.MOUSE_UP);
        }

        void OnMouseUpAsButton()
        {
            Raise(MouseEventType.Click);
        }

        void Raise(MouseEventType type)
        {
            // The delegate is read once, so a handler may unsubscribe during the call.
            MouseDelegate handlers = MouseEvent;
            if (isActiveAndEnabled && handlers != null)
            {
                handlers(Target, type);
            }
        }
    }
}
