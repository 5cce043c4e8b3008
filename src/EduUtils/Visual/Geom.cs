using UnityEngine;

namespace EduUtils.Visual
{
    public static class Geom
    {
        /// <summary>
        /// Sends obj's body from from towards to at speed; gravity stays the body's own.
        /// </summary>
        public static void launchObj(GameObject obj, Vector3 from, Vector3 to, float speed)
        {
            obj.GetComponent<Rigidbody2D>().velocity = (to - from).normalized * speed;
        }
    }
}
