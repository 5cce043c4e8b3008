// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions: chain settings and tween control.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // For path tweens: the target faces lookAhead (a path percentage) further along the path.
        public static T SetLookAt<T>(this T t, float lookAhead) where T : Tween
        {
            t.lookAhead = lookAhead;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t.Stop(complete);
        }

        // Elapsed share of the whole tween (without its delay); 0 once it is killed, as in DOTween.
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            return t.Percentage(includeLoops);
        }

        public static void ForceInit(this Tween t)
        {
            t.Startup();
        }

        public static Vector3 PathGetPoint(this Tween t, float pathPercentage)
        {
            t.Startup();
            return t.pathPoint == null ? Vector3.zero : t.pathPoint(pathPercentage);
        }
    }
}
