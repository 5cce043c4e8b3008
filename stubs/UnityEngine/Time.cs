// Stand-in for Unity's Time: a fixed 0.02 s frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            get { return Host.FrameTime; }
        }
    }
}
