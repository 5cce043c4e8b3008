using EduUtils.Visual;

namespace EduUtils.Events
{
    /// <summary>
    /// Mouse events whose target is the ObjectSequence on the same GameObject.
    /// </summary>
    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
    {
    }
}
