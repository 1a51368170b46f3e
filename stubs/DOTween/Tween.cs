// Stand-in for DOTween's tweens (DG.Tweening.Tween, Tweener, TweenCallback, DG.Tweening.Core.DOGetter
// and DOSetter) and the manager that advances every playing tween once a frame in the player loop,
// by the scaled frame time or, after SetUpdate(true), the unscaled one.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core.Easing;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// A tween plays after its delay for its duration times its loops, then calls OnComplete and is
    /// killed. Its position is the time played after the delay. One inside a Sequence is moved by it.
    /// </summary>
    public abstract class Tween
    {
        public float easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
        internal Ease easeType;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool isRelative, independentUpdate;
        internal TweenCallback onComplete;
        internal Object target;
        internal Sequence parent;
        /// <summary>Not killed; started: the start values were read; locked: it has been updated once.</summary>
        internal bool active = true, started, locked;
        float delayElapsed;
        /// <summary>Time played after the delay, 0..FullDuration.</summary>
        internal float position;

        internal Tween(Ease ease)
        {
            easeType = ease;
            TweenManager.tweens.Add(this);
        }

        /// <summary>One loop.</summary>
        internal abstract float Duration { get; }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : Duration * loops; } }

        /// <summary>Reads the start values.</summary>
        internal abstract void Begin();

        /// <summary>Shows the tween in the given loop at time t of its curve (a Yoyo loop runs it backward).</summary>
        internal abstract void Render(int loop, float t, bool callbacks);

        internal bool TargetGone { get { return !ReferenceEquals(target, null) && target == null; } }

        /// <summary>Moves to a position (time after the delay), reading the start values first.</summary>
        internal void Goto(float pos, bool callbacks)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            // Frame times summed in floats fall a hair short: within 0.1 ms of the end (or of a delay) counts as there.
            position = FullDuration - pos < 1e-4f ? FullDuration : Math.Max(pos, 0f);
            float d = Duration;
            int loop = 0;
            float t = d;
            if (d > 0f)
            {
                loop = (int)(position / d);
                t = position - loop * d;
                if (loops >= 0 && loop >= loops)
                {
                    loop = loops - 1;
                    t = d;
                }
            }
            else if (loops > 0) loop = loops - 1;
            bool backward = loopType == LoopType.Yoyo && loop % 2 == 1;
            Render(loop, backward ? d - t : t, callbacks);
        }

        internal bool AtEnd { get { return loops >= 0 && position >= FullDuration; } }

        /// <summary>One frame of a tween that is not in a Sequence.</summary>
        internal void Step(float dt)
        {
            if (TargetGone)
            {
                KillNow();
                return;
            }
            locked = true;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delay - delayElapsed > 1e-4f) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            Goto(position + dt, true);
            if (active && AtEnd) Finish();
        }

        internal void CompleteNow(bool withCallbacks)
        {
            if (!active || parent != null || loops < 0) return;
            locked = true;
            delayElapsed = delay;
            Goto(FullDuration, withCallbacks);
            if (active) Finish();
        }

        void Finish()
        {
            Fire(onComplete);
            KillNow();
        }

        internal virtual void KillNow()
        {
            active = false;
            TweenManager.tweens.Remove(this);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { PlayerLoop.LogException(e); }
        }
    }

    /// <summary>
    /// A tween of values: at its start it asks begin for the function that shows an eased progress
    /// (0 at the start values, 1 at the end values; eases with overshoot go beyond).
    /// </summary>
    public class Tweener : Tween
    {
        readonly float duration;
        readonly Func<Tweener, Action<float>> begin;
        Action<float> show;

        internal Tweener(Object target, float duration, Func<Tweener, Action<float>> begin) : base(Ease.OutQuad)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal override float Duration { get { return duration; } }

        internal override void Begin()
        {
            if (!TargetGone) Try(() => show = begin(this));
        }

        internal override void Render(int loop, float t, bool callbacks)
        {
            if (show == null || TargetGone) return;
            float p = EaseManager.Evaluate(easeType, null, t, duration, easeOvershootOrAmplitude, 0f);
            Try(() => show(p));
        }

        /// <summary>A value that throws stops the tween (killed, or skipped by its Sequence).</summary>
        void Try(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                PlayerLoop.LogException(e);
                show = null;
                if (parent == null) KillNow();
            }
        }
    }

    /// <summary>Holds the tweens not in a Sequence and advances them after the scripts' Update.</summary>
    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            PlayerLoop.UpdateHooks += Update;
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (t.active && t.parent == null) t.Step(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        internal static Tween[] OnTarget(Object target)
        {
            return tweens.Where(t => t.active && t.parent == null && ReferenceEquals(t.target, target)).ToArray();
        }
    }
}
