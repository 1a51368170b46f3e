// Stand-in for DOTween's Sequence (DG.Tweening.Sequence): a timeline of nested tweens and callbacks
// that it moves itself, with its own delay, ease (Linear unless set) and loops.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A nested tween fills a slot of its delay plus its duration times its loops (an infinite loop
    /// counts once). Join starts at the position of the last thing added, Append at the end. Once the
    /// Sequence has been updated it is locked: what is added later is ignored with a log line.
    /// </summary>
    public sealed class Sequence : Tween
    {
        struct Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        /// <summary>In time order; at the same position, in the order added (prepended callbacks first).</summary>
        readonly List<Item> items = new List<Item>();
        float duration, lastAt;
        /// <summary>The loop shown and the timeline position shown in it (-1: before its start).</summary>
        int loopShown;
        float cursor = -1f;

        internal Sequence() : base(Ease.Linear) { }

        internal override float Duration { get { return duration; } }

        internal override void Begin() { }

        public Sequence Append(Tween t) { return Add(duration, t, null); }

        public Sequence Join(Tween t) { return Add(lastAt, t, null); }

        public Sequence Insert(float atPosition, Tween t) { return Add(atPosition, t, null); }

        public Sequence AppendCallback(TweenCallback callback) { return Add(duration, null, callback); }

        public Sequence PrependCallback(TweenCallback callback)
        {
            if (Open(null)) items.Insert(0, new Item { at = 0f, callback = callback });
            return this;
        }

        bool Open(Tween t)
        {
            if (locked)
            {
                Debug.LogWarning("DOTween: this Sequence has already started and is locked: nothing was added to it");
                return false;
            }
            if (t != null && (t.parent != null || t.locked || !t.active))
            {
                Debug.LogWarning("DOTween: a tween that has started, was killed or is in a Sequence can't be added to a Sequence");
                return false;
            }
            return true;
        }

        Sequence Add(float at, Tween t, TweenCallback callback)
        {
            if (!Open(t)) return this;
            float end = at;
            if (t != null)
            {
                t.parent = this;
                t.locked = true;
                TweenManager.tweens.Remove(t);
                if (t.loops < 0) t.loops = 1;
                end = at + t.delay + t.FullDuration;
            }
            duration = Math.Max(duration, end);
            lastAt = at;
            int i = items.FindIndex(x => x.at > at);
            items.Insert(i < 0 ? items.Count : i, new Item { at = at, tween = t, callback = callback });
            return this;
        }

        internal override void Render(int loop, float t, bool callbacks)
        {
            while (loopShown < loop)
            {
                Move(loopType == LoopType.Yoyo && loopShown % 2 == 1 ? 0f : duration, callbacks);
                loopShown++;
                if (loopType == LoopType.Restart)
                {
                    Move(0f, false);
                    cursor = -1f;
                }
            }
            float p = EaseManager.Evaluate(easeType, null, t, duration, easeOvershootOrAmplitude, 0f);
            Move(Math.Clamp(p * duration, 0f, duration), callbacks);
        }

        /// <summary>
        /// Moves the timeline to a position: forward, the callbacks passed fire and the nested tweens
        /// reached are moved in time order (each reads its start values when first reached); backward,
        /// the nested tweens passed are rewound, in reverse order.
        /// </summary>
        void Move(float to, bool callbacks)
        {
            float from = cursor;
            cursor = to;
            if (to >= from)
            {
                foreach (Item it in items)
                {
                    if (!active) return;
                    if (it.tween == null)
                    {
                        if (callbacks && it.at > from && it.at <= to) Fire(it.callback);
                        continue;
                    }
                    Tween tw = it.tween;
                    float start = it.at + tw.delay;
                    if (!tw.active || to < start || tw.started && tw.AtEnd) continue;
                    tw.Goto(to - start, callbacks);
                    if (callbacks && tw.AtEnd) Fire(tw.onComplete);
                }
                return;
            }
            for (int i = items.Count - 1; i >= 0 && active; i--)
            {
                Tween tw = items[i].tween;
                if (tw != null && tw.active && tw.started && tw.position > 0f) tw.Goto(to - items[i].at - tw.delay, false);
            }
        }

        internal override void KillNow()
        {
            base.KillNow();
            foreach (Item it in items)
                if (it.tween != null && it.tween.active) it.tween.KillNow();
        }
    }
}
