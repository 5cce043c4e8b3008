// Stand-in for Unity's Application: the game always runs in play mode.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying => true;
    }
}
