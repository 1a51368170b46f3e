/*
 * List and array helpers the game calls: Shuffle reorders in place, Random picks one element,
 * WeightedRandom picks one with a chance proportional to its weight, Last returns the final
 * element (throwing on an empty list, as LINQ's does) and IsEmpty tells whether there is none.
 * Draws come from the engine's random generator, so a seeded level stays the same.
 */
using System;
using System.Collections.Generic;

namespace MixyCreeps
{
    public static class ListExtensions
    {
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
        }

        public static T Random<T>(this IList<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Elements of weight 0 or less are never picked; with no positive weight, default.
        /// </summary>
        public static T WeightedRandom<T>(this IList<T> list, Func<T, float> weight)
        {
            float total = 0f;
            foreach (T item in list)
            {
                total += Math.Max(0f, weight(item));
            }

            float draw = UnityEngine.Random.Range(0f, total);
            T chosen = default(T);
            foreach (T item in list)
            {
                float w = weight(item);
                if (w <= 0f)
                    continue;

                chosen = item;
                if (draw <= w)
                    break;

                draw -= w;
            }

            return chosen;
        }

        public static T Last<T>(this IList<T> list)
        {
            if (list.Count == 0)
                throw new InvalidOperationException("Sequence contains no elements");

            return list[list.Count - 1];
        }

        public static bool IsEmpty<T>(this IList<T> list)
        {
            return list.Count == 0;
        }
    }
}
