/*
 * Key event kinds; KeyboardEventSystem raises only DOWN.
 */
namespace EduUtils.Events
{
    public enum KeyboardEventType
    {
        DOWN
    }
}
