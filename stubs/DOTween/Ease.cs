// Stand-in for DOTween's eases (DG.Tweening.Ease, EaseFunction, DG.Tweening.Core.Easing.EaseManager)
// and the loop and rotation modes: the curves the game names, evaluated as a 0..1 progress.
using System;

namespace DG.Tweening
{
    /// <summary>Unset (the value of an Ease field nobody set) means the default ease, OutQuad.</summary>
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad,
        InCubic,
        InExpo, OutExpo, InOutExpo,
        InBack, OutBack,
        OutBounce
    }

    public enum LoopType { Restart, Yoyo }

    /// <summary>Fast takes the shortest way to an absolute angle; a relative rotation turns by the whole amount.</summary>
    public enum RotateMode { Fast }

    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        const float HalfPi = MathF.PI / 2f;

        /// <summary>The eased progress (0 at the start, 1 at the end) after time of duration; customEase is ignored (every caller passes null).</summary>
        public static float Evaluate(Ease easeType, EaseFunction customEase, float time, float duration, float overshootOrAmplitude, float period)
        {
            float t = duration > 0f ? Math.Clamp(time / duration, 0f, 1f) : 1f;
            float s = overshootOrAmplitude;
            switch (easeType)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * HalfPi);
                case Ease.OutSine: return MathF.Sin(t * HalfPi);
                case Ease.InOutSine: return (1f - MathF.Cos(t * MathF.PI)) / 2f;
                case Ease.InQuad: return MathF.Pow(t, 2);
                case Ease.InCubic: return MathF.Pow(t, 3);
                case Ease.InExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f) return t;
                    return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, 10f - 20f * t)) / 2f;
                case Ease.InBack: return Back(t, s);
                case Ease.OutBack: return 1f - Back(1f - t, s);
                case Ease.OutBounce: return Bounce(t);
                default: return 1f - MathF.Pow(1f - t, 2);
            }
        }

        /// <summary>The back-in curve: pulls below 0 by an amount set by the overshoot before rising to 1.</summary>
        static float Back(float t, float s) { return t * t * ((s + 1f) * t - s); }

        /// <summary>Four falling parabolas, each bounce lower than the last, ending at 1.</summary>
        static float Bounce(float t)
        {
            const float k = 7.5625f, w = 2.75f;
            if (t < 1f / w) return k * t * t;
            if (t < 2f / w) { t -= 1.5f / w; return k * t * t + 0.75f; }
            if (t < 2.5f / w) { t -= 2.25f / w; return k * t * t + 0.9375f; }
            t -= 2.625f / w;
            return k * t * t + 0.984375f;
        }
    }
}
