/*
 * Stores items and their timestamps in two parallel lists, one index per entry, and returns the
 * items newer than a given time. The search scans back from the end, so it relies on items being
 * added in non-decreasing time order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Utils
{
    internal sealed class TimedSequence<T>
    {
        private List<T> points = new List<T>();
        private List<float> timestamps = new List<float>();

        public void Add(T element)
        {
            // Time.time is the game time at the start of the current frame.
            Add(element, Time.time);
        }

        public void Add(T element, float time)
        {
            points.Add(element);
            timestamps.Add(time);
        }

        public void Clear()
        {
            points.Clear();
            timestamps.Clear();
        }

        // Returns all elements appered since 'time' moment in order of occurance
        public IList<T> FindElementsLaterThan(float time)
        {
            var elements = new List<T>();
            // Stops at the first item not later than time, so older entries past it are never
            // reached.
            for (var i = points.Count - 1; i >= 0; i--)
            {
                if (timestamps[i] > time) elements.Add(points[i]);
                else break;
            }
            // Items are collected newest first, and reversing restores insertion order.
            elements.Reverse();
            return elements;
        }

        public IList<T> FindElementsLaterThan(float time, out float lastTime)
        {
            var elements = new List<T>();
            int i;
            for (i = points.Count - 1; i >= 0; i--)
            {
                if (timestamps[i] > time) elements.Add(points[i]);
                else break;
            }
            elements.Reverse();
            // lastTime is the earliest returned timestamp, or time itself when nothing matched;
            // e.g. stamps 1, 2, 3 with time 1.5 return the last two items and lastTime 2.
            if (i < points.Count - 1) lastTime = timestamps[i+1];
            else lastTime = time;
            return elements;
        }

        public IList<T> FindElementsLaterThan(float time, System.Predicate<T> predicate)
        {
            var elements = new List<T>();
            for (var i = points.Count - 1; i >= 0; i--)
            {
                if (timestamps[i] > time)
                {
                    // An item the predicate rejects does not end the scan; only an older timestamp
                    // does.
                    if (predicate(points[i])) elements.Add(points[i]);
                }
                else break;
            }
            elements.Reverse();
            return elements;
        }
    }
}
