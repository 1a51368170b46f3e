/*
 * Moves a float toward targets over time through a getter and setter pair. Entries queue up and
 * only the front one runs on each Update, so queued changes play one after another. Absolute
 * entries head for a fixed value and relative ones add an amount on top of the current value. In
 * integer mode both move in whole steps and carry fractions forward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps
{
    public class ValueAccumulator
    {
        private Func<float> getValue;
        private Action<float> setValue;
        private Queue<Accumulator> accumulators = new Queue<Accumulator>();

        public ValueAccumulator(Func<float> getValue, Action<float> setValue)
        {
            this.getValue = getValue;
            this.setValue = setValue;
        }

        public bool HasAccumulator { get { return accumulators.Count > 0; } }

        public void AddAbsoluteValue(float target, float duration, bool isInt = true)
        {
            accumulators.Enqueue(new AbsoluteAccumulator(target, duration, isInt));
        }

        public void AddRelativeValue(float target, float duration, bool isInt = true)
        {
            accumulators.Enqueue(new RelativeAccumulator(target, duration, isInt));
        }

        public void ClearAccumulators()
        {
            accumulators.Clear();
        }

        /// <summary>
        /// The caller supplies deltaTime and must call this each frame; a finished entry is removed
        /// in the same call and the next one starts on the following call.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (accumulators.Count > 0)
            {
                Accumulator accum = accumulators.Peek();
                if (accum.Update(getValue, setValue, deltaTime))
                {
                    accumulators.Dequeue();
                }
            }
        }

        abstract class Accumulator
        {
            protected float value;
            protected float duration;
            /// <summary>
            /// Set on the first Update, so Init reads the value when the entry reaches the front of
            /// the queue, not when it was added.
            /// </summary>
            protected bool started;
            protected float speed;
            protected bool isInt;
            protected float integerAccumulator;

            protected abstract void Init(Func<float> getValue);
            protected abstract bool Run(Func<float> getValue, Action<float> setValue, float deltaTime);

            public Accumulator(float value, float duration, bool isInt)
            {
                this.value = value;
                this.duration = duration;
                this.isInt = isInt;
                this.integerAccumulator = 0;
            }

            /// <summary>
            /// In integer mode, adds the fraction of toAdd to integerAccumulator and returns only
            /// the whole part, plus one step in dir once the carry reaches 1; at 0.5 per frame it
            /// returns 0, 1, 0, 1.
            /// </summary>
            protected float InteggerAdder(float toAdd, int dir)
            {
                if (isInt)
                {
                    integerAccumulator += toAdd - (int)toAdd;
                    toAdd = (int)toAdd;

                    if (Mathf.Abs(integerAccumulator) >= 1)
                    {
                        integerAccumulator -= dir;
                        toAdd += dir;
                    }
                }

                return toAdd;
            }

            public virtual bool Update(Func<float> getValue, Action<float> setValue, float deltaTime)
            {
                if (!started)
                {
                    started = true;
                    Init(getValue);
                }

                return Run(getValue, setValue, deltaTime);
            }


        }

        class AbsoluteAccumulator : Accumulator
        {

            public AbsoluteAccumulator(float value, float duration, bool isInt) :
                base(value, duration, isInt) { }

            protected override void Init(Func<float> getValue)
            {
                // Speed is fixed from the gap at the start: going from 0 to 10 over 2 seconds
                // gives 5 per second.
                speed = (value - getValue()) / duration;
            }

            protected override bool Run(Func<float> getValue, Action<float> setValue, float deltaTime)
            {
                bool finished = false;

                float currentValue = getValue();
                float targetValue = this.value;

                // Reaching the target, even on the first call, ends the entry after writing the
                // value back unchanged.
                if (currentValue == targetValue)
                {
                    finished = true;
                }
                else
                {
                    // Mathf.Sign returns 1 for 0, so dir is 1 or -1, and the clamp below works for
                    // rising and falling targets.
                    int dir = (int)Mathf.Sign(speed);
                    float toAdd = speed * deltaTime;

                    toAdd = InteggerAdder(toAdd, dir);

                    currentValue += toAdd;

                    // clamp to target value
                    if (currentValue * dir >= targetValue * dir)
                    {
                        currentValue = targetValue;
                        finished = true;
                    }
                }

                setValue(currentValue);

                return finished;
            }
        }

        class RelativeAccumulator : Accumulator
        {
            private float accumulated;
            private int direction;

            public RelativeAccumulator(float value, float duration, bool isInt) :
                base(value, duration, isInt)
            {
                // The sign is kept apart and value becomes a positive amount, so counting works
                // the same for adding and subtracting; an amount of 0 finishes on the first Update
                // without changing the value.
                this.direction = (int)Mathf.Sign(this.value);
                this.value = Mathf.Abs(value);
                this.isInt = isInt;
                this.accumulated = 0;
                this.integerAccumulator = 0;
            }

            protected override void Init(Func<float> getValue)
            {
                speed = this.value / duration;
            }

            protected override bool Run(Func<float> getValue, Action<float> setValue, float deltaTime)
            {
                bool finished = false;


                if (accumulated >= value)
                {
                    finished = true;
                }
                else
                {
                    float toAdd = speed * deltaTime;
                    float remaining = value - accumulated;

                    // Adding +3 over 1 second at 0.25-second frames gives steps of 0, 1, 1 and 1;
                    // the last step meets the remaining 1 and ends the entry.
                    toAdd = InteggerAdder(toAdd, 1);

                    accumulated += toAdd;

                    // clamp to target value
                    if (toAdd >= remaining)
                    {
                        toAdd = remaining;
                        finished = true;
                    }

                    // The value is read fresh each time, so changes made elsewhere are kept and
                    // only this entry's delta is added.
                    float currentValue = getValue();
                    setValue(currentValue + (toAdd * direction));
                }

                return finished;
            }
        }
    }
}
