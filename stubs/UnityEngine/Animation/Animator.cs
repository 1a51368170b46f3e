// Stand-in for UnityEngine.Animator: nothing is animated. Its bool parameters are real state, reset
// (as the engine resets an animator) by Rebind and when the animator is disabled. In place of the
// animation clips' events, the start gives a prefab's animator AddEvent entries (see there).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        /// <summary>Animators with events waiting for their delay.</summary>
        static readonly List<Animator> waiting = new List<Animator>();

        static Animator()
        {
            // Animators update after the scripts' Update, on scaled time.
            PlayerLoop.UpdateHooks += Tick;
        }

        [Serializable]
        class AnimationEventEntry
        {
            public string parameter;
            public bool value;
            public string methodName;
            public float delay;
        }

        class Pending
        {
            public AnimationEventEntry entry;
            public float remaining;
        }

        List<AnimationEventEntry> events = new List<AnimationEventEntry>();
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] List<Pending> pending = new List<Pending>();

        /// <summary>
        /// The host's stand-in for an animation event (not a Unity API): when bool parameter
        /// `parameter` becomes `value`, after `delay` seconds of scaled time the message
        /// `methodName` is sent to the scripts of this animator's GameObject, unless the parameter
        /// has changed back, the animator was rebound or disabled in between.
        /// </summary>
        public void AddEvent(string parameter, bool value, string methodName, float delay)
        {
            events.Add(new AnimationEventEntry { parameter = parameter, value = value, methodName = methodName, delay = delay });
        }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }

        public void SetBool(string name, bool value)
        {
            if (GetBool(name) == value) return;
            bools[name] = value;
            pending.RemoveAll(p => p.entry.parameter == name);
            if (!gameObject.IsLive || !isActiveAndEnabled) return;
            foreach (AnimationEventEntry e in events)
                if (e.parameter == name && e.value == value) pending.Add(new Pending { entry = e, remaining = e.delay });
            if (pending.Count > 0 && !waiting.Contains(this)) waiting.Add(this);
        }

        /// <summary>Back to the default state: every parameter false, no event waiting.</summary>
        public void Rebind()
        {
            bools.Clear();
            pending.Clear();
        }

        internal override void EngineDisable() { Rebind(); }

        static void Tick()
        {
            foreach (Animator animator in waiting.ToArray())
            {
                if (animator.destroyed || animator.pending.Count == 0)
                {
                    waiting.Remove(animator);
                    continue;
                }
                List<Pending> due = animator.pending.FindAll(p => (p.remaining -= Time.deltaTime) <= 0f);
                animator.pending.RemoveAll(due.Contains);
                foreach (Pending p in due)
                    if (!animator.destroyed && animator.GetBool(p.entry.parameter) == p.entry.value)
                        PlayerLoop.SendMessage(animator.gameObject, p.entry.methodName);
            }
        }
    }
}
