// Stand-in for DOTween's eases (DG.Tweening.Ease, EaseFunction, DG.Tweening.Core.Easing.EaseManager)
// and the loop and rotation modes: the standard curves, evaluated as a 0..1 progress.
using System;

namespace DG.Tweening
{
    /// <summary>Unset (the value of an Ease field nobody set) means the default ease, OutQuad.</summary>
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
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

        /// <summary>The eased progress (0 at the start, 1 at the end) after time of duration.</summary>
        public static float Evaluate(Ease easeType, EaseFunction customEase, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (customEase != null) return customEase(time, duration, overshootOrAmplitude, period);
            float t = duration > 0f ? Math.Clamp(time / duration, 0f, 1f) : 1f;
            float s = overshootOrAmplitude;
            switch (easeType)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * HalfPi);
                case Ease.OutSine: return MathF.Sin(t * HalfPi);
                case Ease.InOutSine: return (1f - MathF.Cos(t * MathF.PI)) / 2f;
                case Ease.InQuad: return In(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f) return t;
                    return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, 10f - 20f * t)) / 2f;
                case Ease.InCirc: return 1f - MathF.Sqrt(1f - t * t);
                case Ease.OutCirc: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f : (1f + MathF.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t))) / 2f;
                case Ease.InElastic: return 1f - Elastic(1f - t, s, period > 0f ? period : 0.3f);
                case Ease.OutElastic: return Elastic(t, s, period > 0f ? period : 0.3f);
                case Ease.InOutElastic:
                    float p = period > 0f ? period : 0.45f;
                    return t < 0.5f ? (1f - Elastic(1f - 2f * t, s, p)) / 2f : (1f + Elastic(2f * t - 1f, s, p)) / 2f;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: return 1f - Back(1f - t, s);
                case Ease.InOutBack:
                    float s2 = s * 1.525f;
                    return t < 0.5f ? Back(2f * t, s2) / 2f : 1f - Back(2f - 2f * t, s2) / 2f;
                case Ease.InBounce: return 1f - Bounce(1f - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
                default: return Out(t, 2);
            }
        }

        static float In(float t, int power) { return MathF.Pow(t, power); }

        static float Out(float t, int power) { return 1f - MathF.Pow(1f - t, power); }

        static float InOut(float t, int power)
        {
            return t < 0.5f ? MathF.Pow(2f * t, power) / 2f : 1f - MathF.Pow(2f - 2f * t, power) / 2f;
        }

        /// <summary>The back-in curve: pulls below 0 by an amount set by the overshoot before rising to 1.</summary>
        static float Back(float t, float s) { return t * t * ((s + 1f) * t - s); }

        /// <summary>A decaying sine settling on 1; an amplitude below 1 counts as 1.</summary>
        static float Elastic(float t, float amplitude, float period)
        {
            if (t <= 0f || t >= 1f) return t;
            float a = Math.Max(amplitude, 1f);
            float shift = period / (2f * MathF.PI) * MathF.Asin(1f / a);
            return a * MathF.Pow(2f, -10f * t) * MathF.Sin((t - shift) * 2f * MathF.PI / period) + 1f;
        }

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
