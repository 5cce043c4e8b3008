using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Rotations about z for 2D objects whose front is +X.
    /// </summary>
    public static class TransformExtensions
    {
        public static void LookAt2D(this Transform t, Transform target)
        {
            t.set2DRotation(t.GetLookRotaion2D(target.position).z);
        }

        /// <summary>
        /// (0, 0, z): the angle in degrees (0..360) from +X to the target.
        /// </summary>
        public static Vector3 GetLookRotaion2D(this Transform t, Vector3 worldTarget)
        {
            Vector3 d = worldTarget - t.position;
            float z = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
            if (z < 0)
            {
                z += 360;
            }
            return new Vector3(0, 0, z);
        }

        public static void set2DRotation(this Transform t, float z)
        {
            t.rotation = Quaternion.Euler(0, 0, z);
        }
    }
}
