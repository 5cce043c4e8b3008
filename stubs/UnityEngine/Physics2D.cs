// Stand-in for Unity's 2D physics: bodies moved by velocity and gravity, box/circle overlaps, contact messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        private static readonly Vector2 defaultGravity = new Vector2(0f, -9.81f);
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>(new PairComparer());

        // Contacts within this distance still count as touching, so a body resting on a platform stays in contact.
        private const float Skin = 0.01f;

        public static Vector2 gravity { get; set; } = defaultGravity;

        // Called by Host.Reset: forgets the contact pairs and restores gravity.
        internal static void Clear()
        {
            contacts.Clear();
            gravity = defaultGravity;
        }

        // Called once a frame after FixedUpdate: moves bodies, pushes them out of solids, sends contact messages.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in Host.Live<Rigidbody2D>().ToList())
            {
                body.Step(dt);
            }
            List<Collider2D> colliders = Host.Live<Collider2D>().Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.Body, rb = b.Body;
                    if ((ra == null && rb == null) || ReferenceEquals(ra, rb) || !a.Overlaps(b, Skin))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!contacts.Contains((a, b)))
                    {
                        SendPair(a, b, true);
                    }
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        bool dynamicA = ra != null && ra.bodyType == RigidbodyType2D.Dynamic;
                        bool dynamicB = rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
                        // Two dynamic bodies (mass 1 each) share the way out.
                        if (dynamicA)
                        {
                            PushOut(a, ra, b, dynamicB ? 0.5f : 1f);
                        }
                        if (dynamicB)
                        {
                            PushOut(b, rb, a, 1f);
                        }
                    }
                }
            }
            foreach ((Collider2D, Collider2D) pair in contacts)
            {
                if (!now.Contains(pair))
                {
                    SendPair(pair.Item1, pair.Item2, false);
                }
            }
            contacts = now;
        }

        // Moves the body so that its collider leaves the other (by share of the overlap) along the shallower axis; velocity on that axis stops.
        private static void PushOut(Collider2D own, Rigidbody2D body, Collider2D other, float share)
        {
            Vector2 ca = own.WorldCenter, cb = other.WorldCenter, ha = own.WorldHalf, hb = other.WorldHalf;
            float px = ha.x + hb.x - Math.Abs(ca.x - cb.x);
            float py = ha.y + hb.y - Math.Abs(ca.y - cb.y);
            if (px <= 0f || py <= 0f)
            {
                return;
            }
            Vector3 p = body.transform.position;
            Vector2 v = body.velocity;
            if (px < py)
            {
                body.transform.position = new Vector3(p.x + (ca.x < cb.x ? -px : px) * share, p.y, p.z);
                body.velocity = new Vector2(0f, v.y);
            }
            else
            {
                body.transform.position = new Vector3(p.x, p.y + (ca.y < cb.y ? -py : py) * share, p.z);
                body.velocity = new Vector2(v.x, 0f);
            }
        }

        private static void SendPair(Collider2D a, Collider2D b, bool enter)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Notify(a, b, trigger, enter);
            Notify(b, a, trigger, enter);
        }

        private static void Notify(Collider2D self, Collider2D other, bool trigger, bool enter)
        {
            if (self == null)
            {
                return;
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter2D" : "Exit2D");
            self.gameObject.Send(message, trigger ? (object)other : new Collision2D(other));
        }

        private sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y)
            {
                return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            }

            public int GetHashCode((Collider2D, Collider2D) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        // Mass is 1: a force changes velocity over this frame, an impulse at once.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        }

        internal void Step(float dt)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            velocity += Physics2D.gravity * (gravityScale * dt);
            Vector3 p = transform.position;
            Vector2 v = velocity;
            transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
            if (angularVelocity != 0f)
            {
                transform.Rotate(0f, 0f, angularVelocity * dt);
            }
        }
    }

    // A 1x1 box unless a subclass says otherwise; scaled by the object's world scale, rotation ignored.
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual Vector2 LocalHalf => new Vector2(0.5f, 0.5f);

        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 p = transform.position, s = transform.lossyScale;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }

        // Half extents of the world box; for a circle both are its radius.
        internal Vector2 WorldHalf
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 h = LocalHalf;
                if (this is CircleCollider2D)
                {
                    float m = Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                    return new Vector2(h.x * m, h.y * m);
                }
                return new Vector2(h.x * Math.Abs(s.x), h.y * Math.Abs(s.y));
            }
        }

        // The Rigidbody2D on this object or its nearest parent (Unity's attachedRigidbody).
        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            Vector2 c = WorldCenter, h = WorldHalf;
            float dx = Math.Abs(point.x - c.x), dy = Math.Abs(point.y - c.y);
            return this is CircleCollider2D ? dx * dx + dy * dy <= h.x * h.x : dx <= h.x && dy <= h.y;
        }

        internal bool Overlaps(Collider2D other, float skin)
        {
            Vector2 a = WorldCenter, b = other.WorldCenter, ha = WorldHalf, hb = other.WorldHalf;
            float dx = Math.Abs(a.x - b.x), dy = Math.Abs(a.y - b.y);
            bool circleA = this is CircleCollider2D, circleB = other is CircleCollider2D;
            if (circleA && circleB)
            {
                float r = ha.x + hb.x + skin;
                return dx * dx + dy * dy <= r * r;
            }
            if (circleA || circleB)
            {
                Vector2 box = circleA ? hb : ha;
                float radius = (circleA ? ha.x : hb.x) + skin;
                float qx = Math.Max(dx - box.x, 0f), qy = Math.Max(dy - box.y, 0f);
                return qx * qx + qy * qy <= radius * radius;
            }
            return dx <= ha.x + hb.x + skin && dy <= ha.y + hb.y + skin;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2 LocalHalf => new Vector2(size.x * 0.5f, size.y * 0.5f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector2 LocalHalf => new Vector2(radius, radius);
    }

    // Its bounding box is taken as the 1x1 box of Collider2D.
    public class PolygonCollider2D : Collider2D
    {
    }

    // What the other side of a contact sends: its collider, object and transform.
    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }
}
