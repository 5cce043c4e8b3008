// Stand-in for Unity's renderers, Animator, ParticleSystem and Light: they keep values, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[0];

        public int positionCount { get; set; }

        public void SetPositions(Vector3[] points)
        {
            positions = (Vector3[])points.Clone();
        }
    }

    public class Animator : Behaviour
    {
        // The state last asked for by Play, when, and how long every clip lasts.
        internal string state;
        internal float playTime;
        internal float clipLength = 1f;

        /// <summary>
        /// Ignores layer, and every clip lasts clipLength (1 s), unlike Unity's real clip lengths:
        /// 1.5 s after Play, normalizedTime reads 1.5.
        /// </summary>
        public void Play(string stateName, int layer)
        {
            state = stateName;
            playTime = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = state == null ? 0 : (Time.time - playTime) / clipLength };
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class ParticleSystem : Component
    {
        private float duration = 5f;
        private MinMaxCurve startLifetime = 5f;
        private MinMaxCurve startSize = 1f;

        public MainModule main => new MainModule(this);

        // A view on the system: setting a value writes it back to the system, as in Unity.
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return system.startLifetime; }
                set { system.startLifetime = value; }
            }

            public MinMaxCurve startSize
            {
                get { return system.startSize; }
                set { system.startSize = value; }
            }
        }

        // Only the constant mode.
        public struct MinMaxCurve
        {
            public float constant;

            public float constantMax => constant;

            public static implicit operator MinMaxCurve(float value)
            {
                return new MinMaxCurve { constant = value };
            }
        }
    }

    public class Light : Behaviour
    {
        public float spotAngle { get; set; } = 30f;
    }
}
