/*
 * Text label that counts toward a watched value. ValueAccumulator reads and writes value through
 * the lambdas given in Awake, Update advances it and shows value (negative as 0), and OnDone fires
 * when the counter goes from not done to done. SetWatchedValueGetter must be called before the
 * first Update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class ValueCounter : MonoBehaviour
    {
        int value;
        Text label;
        ValueAccumulator accumulator;

        public event Action OnDone;
        Func<float> getWatchedValue;

        /// <summary>
        /// Starts true so OnDone does not fire when the counter already matches on the first frame.
        /// </summary>
        bool wasDone = true;

        void FireOnDone()
        {
            if (OnDone != null)
                OnDone();
        }


        void Awake()
        {
            label = GetComponent<Text>();
            accumulator = new ValueAccumulator(

            () => value,

            x => value = (int)x
        );
        }

        public void SetWatchedValueGetter(Func<float> getter)
        {
            getWatchedValue = getter;
        }

        void Update()
        {
            accumulator.Update(Time.deltaTime);

            label.text = (value < 0 ? "0" : value.ToString());
            bool isDone = IsDone();
            if (isDone && !wasDone)
            {
                FireOnDone();
            }
            wasDone = isDone;
        }

        public void Synchronize()
        {
            accumulator.AddAbsoluteValue(getWatchedValue(), 0.1f);
        }

        public void Add(int value)
        {
            accumulator.AddRelativeValue(value,0.1f);
        }

        public bool IsDone()
        {
            // The int is compared as a float, so a watched value with a fraction never counts as
            // done.
            return value == getWatchedValue();
        }
    }
}
