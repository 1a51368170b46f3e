// Stand-in for DOTween's entry points (DG.Tweening.DOTween) and the tween setting and control
// extensions (SetEase, SetDelay, SetLoops, SetRelative, SetUpdate, OnComplete, Play, Complete,
// Kill, IsPlaying). Control calls on a null or killed tween do nothing.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Read by each tween when it is created (the Back overshoot).</summary>
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;

        public static Sequence Sequence() { return new Sequence(); }

        /// <summary>A tween of a value that lives only in the setter.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Shortcuts.Values(null, duration, () => new Vector3(startValue, 0f, 0f), v => setter(v.x), new Vector3(endValue, 0f, 0f));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Shortcuts.Values(null, duration, () => getter(), v => setter(v), endValue);
        }

        /// <summary>Shakes a value around its start (vibrato shakes a second, fading out), ending on it.</summary>
        public static Tweener Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato, float randomness)
        {
            return Shortcuts.Path(null, duration, () => getter(), v => setter(v), Shortcuts.ShakePath(duration, strength, vibrato, randomness));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return Set(t, x => x.easeType = ease); }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            return Set(t, x => { x.easeType = ease; x.easeOvershootOrAmplitude = overshoot; });
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { return Set(t, x => x.delay = delay); }

        /// <summary>-1 loops forever (inside a Sequence it plays once).</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return Set(t, x => x.loops = loops); }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            return Set(t, x => { x.loops = loops; x.loopType = loopType; });
        }

        /// <summary>The end value is added to the start value read when the tween starts.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { return Set(t, x => x.isRelative = isRelative); }

        /// <summary>true: the tween runs on unscaled time (it plays while timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return Set(t, x => x.independentUpdate = isIndependentUpdate);
        }

        /// <summary>Replaces the completion callback.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { return Set(t, x => x.onComplete = action); }

        static T Set<T>(T t, Action<Tween> change) where T : Tween
        {
            change(t);
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Tweens play as soon as they are created; Play has nothing left to start.</summary>
        public static T Play<T>(this T t) where T : Tween { return t; }

        /// <summary>Jumps to the end, calls OnComplete and kills the tween (not with infinite loops, not nested).</summary>
        public static void Complete(this Tween t) { t?.CompleteNow(false); }

        /// <summary>Kills the tween without completing it (a tween in a Sequence goes with its Sequence).</summary>
        public static void Kill(this Tween t)
        {
            if (t != null && t.active && t.parent == null) t.KillNow();
        }

        public static bool IsPlaying(this Tween t) { return t != null && t.active; }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Game files import this namespace and use nothing from it; a namespace exists in an assembly only through a type.</summary>
    internal static class Imported { }
}
