// Stand-in for Unity's Input: keys, the Jump button, mouse buttons and the pointer, as the Host sets them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<string> held = new HashSet<string>();
        private static readonly HashSet<string> down = new HashSet<string>();
        private static readonly HashSet<string> up = new HashSet<string>();
        private static readonly List<(string name, bool pressed)> changes = new List<(string, bool)>();

        public static Vector3 mousePosition { get; internal set; }

        internal static void Change(string name, bool pressed)
        {
            changes.Add((name, pressed));
        }

        // A change made between frames holds as Down or Up for the one frame after it.
        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var (name, pressed) in changes)
            {
                if (pressed && held.Add(name))
                    down.Add(name);
                else if (!pressed && held.Remove(name))
                    up.Add(name);
            }
            changes.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            changes.Clear();
            mousePosition = new Vector3(0, 0, 0);
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        /// <summary>
        /// Any name counts as a button here; Unity throws an ArgumentException for a button name
        /// not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetMouseButton(int button) { return held.Contains("mouse" + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("mouse" + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains("mouse" + button); }
    }
}
