namespace EduUtils.Events
{
    /// <summary>
    /// Holds the switch for pointer move reporting. Press, release and click events never depend
    /// on it; nothing in the game reads move events, so the flag is only stored.
    /// </summary>
    public class MouseEventProccessor
    {
        static MouseEventProccessor instance;

        public bool captureMouseMouveEvents;

        /// <summary>
        /// Created on first use, never null.
        /// </summary>
        public static MouseEventProccessor Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MouseEventProccessor();
                }
                return instance;
            }
        }
    }
}
