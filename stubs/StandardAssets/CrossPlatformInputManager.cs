// Stand-in for Standard Assets' CrossPlatformInputManager: reads the keyboard through Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);

        // Only the "Horizontal" axis exists: -1 for left arrow or A, +1 for right arrow or D.
        public static float GetAxis(string name)
        {
            if (name != "Horizontal")
            {
                return 0f;
            }
            float h = 0f;
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                h -= 1f;
            }
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                h += 1f;
            }
            return h;
        }
    }
}
