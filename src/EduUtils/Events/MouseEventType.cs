namespace EduUtils.Events
{
    /// <summary>
    /// What happened to a mouse event target. The scripts use several names for each kind, so the
    /// aliases share a value.
    /// </summary>
    public enum MouseEventType
    {
        /// <summary>The button was pressed over the object.</summary>
        MouseDown = 0,
        MOUSE_DOWN = MouseDown,
        DOWN = MouseDown,
        OnMouse1Down = MouseDown,

        /// <summary>The button was released after a press on the object.</summary>
        MOUSE_UP = 1,
        ClickUp = MOUSE_UP,
        MOUSE_RELEASED = MOUSE_UP,

        /// <summary>Pressed and released on the same object.</summary>
        Click = 2,
        CLICK = Click,
        MOUSE_CLICKED = Click,
        LeftClick = Click
    }
}
