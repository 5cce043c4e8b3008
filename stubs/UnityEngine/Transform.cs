// Stand-in for Unity's Transform: the hierarchy and local/world position, rotation and scale; nothing is drawn.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 localPos;
        private Vector3 localEuler;
        private Vector3 scale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            // Keeps world position and rotation, as Unity does, but leaves localScale as it was,
            // where Unity also adjusts it to keep the world scale.
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = pos;
                rotation = rot;
                gameObject.Refresh();
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        internal Quaternion localRotation
        {
            get { return Quaternion.Euler(localEuler); }
            set { localEuler = value.eulerAngles; }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform == null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
                return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                N.Vector3 p = N.Vector3.Transform(N.Vector3.Zero, World());
                return new Vector3(p.X, p.Y, p.Z);
            }
            set
            {
                if (parentTransform == null)
                {
                    localPos = value;
                    return;
                }
                N.Matrix4x4.Invert(parentTransform.World(), out N.Matrix4x4 inverse);
                N.Vector3 p = N.Vector3.Transform(new N.Vector3(value.x, value.y, value.z), inverse);
                localPos = new Vector3(p.X, p.Y, p.Z);
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? Quaternion.Euler(localEuler) : Quaternion.Euler(ToEuler(WorldRotation())); }
            set
            {
                if (parentTransform == null)
                {
                    localEuler = value.eulerAngles;
                    return;
                }
                N.Quaternion local = N.Quaternion.Inverse(parentTransform.WorldRotation()) * FromEuler(value.eulerAngles);
                localEuler = ToEuler(local);
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public void Translate(Vector3 translation)
        {
            N.Vector3 d = N.Vector3.Transform(new N.Vector3(translation.x, translation.y, translation.z), WorldRotation());
            position = position + new Vector3(d.X, d.Y, d.Z);
        }

        public void Rotate(Vector3 eulers)
        {
            localEuler = ToEuler(FromEuler(localEuler) * FromEuler(eulers));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        private N.Matrix4x4 World()
        {
            N.Matrix4x4 local = N.Matrix4x4.CreateScale(scale.x, scale.y, scale.z)
                * N.Matrix4x4.CreateFromQuaternion(FromEuler(localEuler))
                * N.Matrix4x4.CreateTranslation(localPos.x, localPos.y, localPos.z);
            return parentTransform == null ? local : local * parentTransform.World();
        }

        private N.Quaternion WorldRotation()
        {
            N.Quaternion local = FromEuler(localEuler);
            return parentTransform == null ? local : parentTransform.WorldRotation() * local;
        }

        // Unity's order: z first, then x, then y.
        private static N.Quaternion FromEuler(Vector3 e)
        {
            const float rad = (float)(Math.PI / 180);
            return N.Quaternion.CreateFromYawPitchRoll(e.y * rad, e.x * rad, e.z * rad);
        }

        private static Vector3 ToEuler(N.Quaternion q)
        {
            float r02 = 2 * (q.X * q.Z + q.Y * q.W), r12 = 2 * (q.Y * q.Z - q.X * q.W), r22 = 1 - 2 * (q.X * q.X + q.Y * q.Y);
            float r10 = 2 * (q.X * q.Y + q.Z * q.W), r11 = 1 - 2 * (q.X * q.X + q.Z * q.Z);
            const float deg = (float)(180 / Math.PI);
            float x = (float)Math.Asin(Math.Clamp(-r12, -1f, 1f)) * deg;
            float y = (float)Math.Atan2(r02, r22) * deg;
            float z = (float)Math.Atan2(r10, r11) * deg;
            return new Vector3(Wrap(x), Wrap(y), Wrap(z));
        }

        private static float Wrap(float a)
        {
            // Rounds to three decimals, which Unity does not, so 359.9996 reads as 0.
            a = (float)Math.Round(a, 3);
            return a < 0 ? a + 360 : (a >= 360 ? a - 360 : a);
        }
    }
}
