using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Mouse events whose target is the GameObject the component sits on.
    /// </summary>
    public class MouseEventSystem : GenericMouseEvent<GameObject>
    {
        protected override GameObject Target
        {
            get { return gameObject; }
        }
    }
}
