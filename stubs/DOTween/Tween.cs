// Stand-in for DOTween's Tween, Tweener, Sequence and the static DOTween: a small tween engine the frame loop advances.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object id;
        internal Ease ease = Ease.OutQuad;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal float lookAhead = -1;
        internal bool active = true;
        internal bool playing = true;
        internal Func<float, Vector3> pathPoint;
        internal readonly Object target;
        internal readonly float duration;
        private readonly Func<Action<float>> setup;
        private Action<float> apply;
        private float elapsed;
        private bool appliedAtCreation;

        // setup reads the start values and returns the setter for an eased position (0 = start, 1 = end).
        // A zero-duration tween is set to its end value here, so the caller's next line sees it;
        // its completion (OnComplete, set later in the chain) comes on the first Tick.
        internal Tween(Object target, float duration, Func<Action<float>> setup, bool applyZeroAtOnce)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            DOTween.tweens.Add(this);
            if (duration <= 0 && applyZeroAtOnce)
            {
                Startup();
                apply(1f);
                appliedAtCreation = true;
            }
        }

        internal void Startup()
        {
            if (apply == null)
            {
                apply = setup();
            }
        }

        internal void Update(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0)
                {
                    return;
                }
                dt = -delay;
                delay = 0;
            }
            Startup();
            elapsed += dt;
            // A loop count of 0 makes the tween complete on its first update in this stub, unlike
            // DOTween, which treats 0 loops as 1.
            if (duration <= 0 || (loops >= 0 && elapsed >= duration * loops))
            {
                Stop(true);
                return;
            }
            int loop = (int)(elapsed / duration);
            float k = elapsed / duration - loop;
            apply(Easing.Evaluate(ease, loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - k : k));
        }

        internal float Percentage(bool includeLoops)
        {
            if (!active)
            {
                return 0;
            }
            return includeLoops ? elapsed / (duration * loops) : (elapsed % duration) / duration;
        }

        // Kill, or with complete: jump to the end of the last loop and call OnComplete.
        internal void Stop(bool complete)
        {
            if (!active)
            {
                return;
            }
            active = false;
            if (!complete)
            {
                return;
            }
            if (!appliedAtCreation)
            {
                Startup();
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
            }
            if (onComplete != null)
            {
                try
                {
                    onComplete();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Object target, float duration, Func<Action<float>> setup, bool applyZeroAtOnce = true)
            : base(target, duration, setup, applyZeroAtOnce)
        {
        }
    }

    public class Sequence : Tween
    {
        internal Sequence(Object target, float duration, Func<Action<float>> setup)
            : base(target, duration, setup, true)
        {
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        // Called by the engine once a frame. Tweens made during a callback wait for the next frame;
        // a tween whose target was destroyed stops without calling back.
        internal static void Tick(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active)
                {
                    continue;
                }
                if (t.target == null)
                {
                    t.active = false;
                }
                else if (t.playing)
                {
                    t.Update(dt);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        public static int KillAll(bool complete = false)
        {
            Tween[] all = tweens.FindAll(t => t.active).ToArray();
            foreach (Tween t in all)
            {
                t.Stop(complete);
            }
            tweens.RemoveAll(t => !t.active);
            return all.Length;
        }

        public static int PlayAll()
        {
            List<Tween> paused = tweens.FindAll(t => t.active && !t.playing);
            paused.ForEach(t => t.playing = true);
            return paused.Count;
        }

        // As DOTween: null, not an empty list, when no live tween has this id.
        public static List<Tween> TweensById(object id)
        {
            List<Tween> found = tweens.FindAll(t => t.active && Equals(t.id, id));
            return found.Count > 0 ? found : null;
        }
    }

    // A Catmull-Rom (or straight) path through the waypoints, walked at constant speed by arc length.
    internal sealed class PathCurve
    {
        private readonly Vector3[] points;
        private readonly bool curved;
        private readonly float[] lengths;

        internal PathCurve(Vector3 start, Vector3[] waypoints, bool curved, int resolution)
        {
            points = new Vector3[waypoints.Length + 1];
            points[0] = start;
            waypoints.CopyTo(points, 1);
            this.curved = curved;
            lengths = new float[(points.Length - 1) * Math.Max(1, resolution) + 1];
            int n = lengths.Length - 1;
            for (int i = 1; i <= n; i++)
            {
                lengths[i] = lengths[i - 1] + Vector3.Distance(Raw((float)i / n), Raw((float)(i - 1) / n));
            }
        }

        internal Vector3 At(float percentage)
        {
            int n = lengths.Length - 1;
            float want = Math.Clamp(percentage, 0f, 1f) * lengths[n];
            int i = 1;
            while (i < n && lengths[i] < want)
            {
                i++;
            }
            float segment = lengths[i] - lengths[i - 1];
            return Raw((i - 1 + (segment > 0 ? (want - lengths[i - 1]) / segment : 0)) / n);
        }

        private Vector3 Raw(float u)
        {
            int segments = points.Length - 1;
            if (segments == 0)
            {
                return points[0];
            }
            float x = Math.Clamp(u, 0f, 1f) * segments;
            int s = Math.Min((int)x, segments - 1);
            float f = x - s;
            Vector3 p0 = points[Math.Max(s - 1, 0)], p1 = points[s], p2 = points[s + 1], p3 = points[Math.Min(s + 2, segments)];
            if (!curved)
            {
                return p1 + (p2 - p1) * f;
            }
            return (p1 * 2 + (p2 - p0) * f + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (f * f) + (p3 - p0 + (p1 - p2) * 3) * (f * f * f)) * 0.5f;
        }
    }
}
