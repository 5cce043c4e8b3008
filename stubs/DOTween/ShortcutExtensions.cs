// Stand-in for DOTween's shortcuts: the DO... tweens on Transform and SpriteRenderer that the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, false, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, true, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, false, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, true, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localScale, v => target.localScale = v, false, endValue);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localScale, v => target.localScale = v, true, endValue);
        }

        // RotateMode.Fast: each Euler angle turns the shortest way to its end value.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotate(target, duration, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue);
        }

        // Swings the local rotation by punch and back, fading out, and ends on the start rotation;
        // elasticity (0..1) scales the swings past the start.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localRotation.eulerAngles;
                return k =>
                {
                    float w = (float)Math.Sin(k * Math.PI * 2 * Math.Max(1, vibrato)) * (1 - k);
                    target.localRotation = Quaternion.Euler(start + punch * (w < 0 ? w * Math.Clamp(elasticity, 0f, 1f) : w));
                };
            });
        }

        // Moves straight to endValue while numJumps arcs of height jumpPower (at least one) lift y.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(1, numJumps);
            // snapping is ignored here; in DOTween, true rounds the moved values to whole numbers.
            return new Sequence(target, duration, () =>
            {
                Vector3 start = target.position;
                return k =>
                {
                    float u = k >= 1 ? 0 : k * jumps % 1;
                    Vector3 p = start + (endValue - start) * k;
                    p.y += jumpPower * 4 * u * (1 - u);
                    target.position = p;
                };
            });
        }

        // The path starts at the target's position when the tween starts. With SetLookAt the target
        // turns about z so that its x axis points lookAhead (a path percentage) further along.
        // A zero-duration path is not moved at creation: it serves only to be sampled.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            Tweener tween = null;
            tween = new Tweener(target, duration, () =>
            {
                // pathMode is ignored here and a look-at always turns about z; in DOTween the mode
                // decides how the look-at orients the target.
                PathCurve curve = new PathCurve(target.position, path, pathType == PathType.CatmullRom, resolution);
                tween.pathPoint = curve.At;
                return k =>
                {
                    target.position = curve.At(k);
                    if (tween.lookAhead >= 0)
                    {
                        float from = Math.Min(k, 1 - tween.lookAhead);
                        Vector3 d = curve.At(from + tween.lookAhead) - curve.At(from);
                        if (d.magnitude > 1e-5f)
                        {
                            target.eulerAngles = new Vector3(0, 0, (float)(Math.Atan2(d.y, d.x) * 180 / Math.PI));
                        }
                    }
                };
            }, false);
            return tween;
        }

        // Kills the tweens made on this component (the shortcuts' target); with complete, they end first.
        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in DOTween.tweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    t.Stop(complete);
                    count++;
                }
            }
            return count;
        }

        private static Tweener Vector(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = get();
                return k => set(start + (end - start) * k);
            });
        }

        // One axis (x, or y if y is true) moves; the others keep their current values.
        private static Tweener Axis(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, bool y, float end)
        {
            return new Tweener(target, duration, () =>
            {
                float start = y ? get().y : get().x;
                return k =>
                {
                    Vector3 v = get();
                    if (y)
                    {
                        v.y = start + (end - start) * k;
                    }
                    else
                    {
                        v.x = start + (end - start) * k;
                    }
                    set(v);
                };
            });
        }

        private static Tweener Rotate(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = get();
                Vector3 turn = new Vector3(Shortest(start.x, end.x), Shortest(start.y, end.y), Shortest(start.z, end.z));
                return k => set(start + turn * k);
            });
        }

        private static float Shortest(float from, float to)
        {
            float d = (to - from) % 360;
            return d > 180 ? d - 360 : (d < -180 ? d + 360 : d);
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.color.a;
                return k =>
                {
                    Color c = target.color;
                    c.a = start + (endValue - start) * k;
                    target.color = c;
                };
            });
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color s = target.color;
                return k => target.color = new Color(s.r + (endValue.r - s.r) * k, s.g + (endValue.g - s.g) * k,
                    s.b + (endValue.b - s.b) * k, s.a + (endValue.a - s.a) * k);
            });
        }
    }
}
