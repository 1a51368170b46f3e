/*
 * Static helpers: a coroutine runner that outlives every scene group (one hidden object kept with
 * DontDestroyOnLoad, made on first use), session-unique ids for owned essences, and the average
 * point of a collision's contacts.
 */
using System.Collections;
using UnityEngine;

namespace MixyCreeps
{
    public static class Utilities
    {
        private class CoroutineRunner : MonoBehaviour
        {
        }

        private static CoroutineRunner runner;
        private static int lastGUID;

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("Utilities");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<CoroutineRunner>();
            }

            return runner.StartCoroutine(routine);
        }

        public static int GetGUID()
        {
            return ++lastGUID;
        }

        /// <summary>
        /// Trigger contacts come as null (or empty): the callers (a wall or a mine breaking) then
        /// get Vector2.zero, a point they only pass on and do not use.
        /// </summary>
        public static Vector2 AverageContactPoint(ContactPoint2D[] contacts)
        {
            if (contacts == null || contacts.Length == 0)
                return Vector2.zero;

            Vector2 sum = Vector2.zero;
            foreach (ContactPoint2D contact in contacts)
            {
                sum += contact.point;
            }

            return sum / contacts.Length;
        }
    }
}
