// Stand-ins for the coroutine types: Coroutine (a running routine the PlayerLoop resumes), the
// yield instructions the scripts use (WaitForSeconds on scaled time, WaitForEndOfFrame,
// WaitForFixedUpdate, and the custom ones - WaitForSecondsRealtime, WaitUntil, WaitWhile - that
// run as nested enumerators) and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { FixedUpdate, Update, EndOfFrame }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        object waitingOn;
        int yieldFrame;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Wait(object instruction)
        {
            waitingOn = instruction;
            yieldFrame = Time.frameCount;
            if (instruction is WaitForSeconds w) until = Time.time + w.seconds;
        }

        internal bool Ready(Phase phase)
        {
            switch (waitingOn)
            {
                case WaitForFixedUpdate _: return phase == Phase.FixedUpdate;
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForSeconds _: return phase == Phase.Update && Time.time >= until;
                case Coroutine other: return phase == Phase.Update && other.finished;
                case AsyncOperation op: return phase == Phase.Update && op.isDone;
                default: return phase == Phase.Update && Time.frameCount > yieldFrame;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        float end = -1f;
        public WaitForSecondsRealtime(float time) { seconds = time; }

        public override bool keepWaiting
        {
            get
            {
                // Once the wait is over, end stays set, so yielding the same instance again ends
                // at once; Unity's version resets its timer when a wait ends, so an instance can
                // be reused.
                if (end < 0) end = Time.realtimeSinceStartup + seconds;
                return Time.realtimeSinceStartup < end;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        /// <summary>
        /// A handler added after Complete has run is never called here, whereas Unity calls a
        /// handler added to a finished operation at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }
}
