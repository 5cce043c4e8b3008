// Stand-in for DOTween's enums and easing: the Ease, loop, path and rotate values the game uses.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these eight eases exist here; DOTween's Ease also has Unset and the sine, cubic,
    /// elastic and other families.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InBack,
        OutBack,
        InOutBack,
        OutBounce
    }

    /// <summary>
    /// DOTween's LoopType also has Incremental; this stub has only Restart and Yoyo.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Ignore,
        TopDown2D
    }

    public enum RotateMode
    {
        Fast
    }

    internal static class Easing
    {
        // Robert Penner's equations, as DOTween uses them; k runs from 0 to 1.
        internal static float Evaluate(Ease ease, float k)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (ease)
            {
                case Ease.Linear:
                    return k;
                case Ease.InQuad:
                    return k * k;
                case Ease.OutQuad:
                    return k * (2 - k);
                case Ease.InOutQuad:
                    return k < 0.5f ? 2 * k * k : -1 + (4 - 2 * k) * k;
                case Ease.InBack:
                    return k * k * ((s + 1) * k - s);
                case Ease.OutBack:
                    k -= 1;
                    return k * k * ((s + 1) * k + s) + 1;
                case Ease.InOutBack:
                    k *= 2;
                    if (k < 1)
                    {
                        return 0.5f * k * k * ((s2 + 1) * k - s2);
                    }
                    k -= 2;
                    return 0.5f * (k * k * ((s2 + 1) * k + s2) + 2);
                default:
                    if (k < 1 / 2.75f)
                    {
                        return 7.5625f * k * k;
                    }
                    if (k < 2 / 2.75f)
                    {
                        k -= 1.5f / 2.75f;
                        return 7.5625f * k * k + 0.75f;
                    }
                    if (k < 2.5f / 2.75f)
                    {
                        k -= 2.25f / 2.75f;
                        return 7.5625f * k * k + 0.9375f;
                    }
                    k -= 2.625f / 2.75f;
                    return 7.5625f * k * k + 0.984375f;
            }
        }
    }
}
