// Stand-in for Unity's Camera: Camera.main by tag; screen and world coordinates are the same. Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Host.Live<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }
}
