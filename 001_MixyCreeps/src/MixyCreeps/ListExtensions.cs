/*
 * List and array helpers the game calls: Shuffle reorders in place, Random picks one element and
 * Last returns the final element (default when empty). Draws come from the engine's random
 * generator, so a seeded level stays the same.
 */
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

        public static T Last<T>(this IList<T> list)
        {
            return list.Count > 0 ? list[list.Count - 1] : default(T);
        }
    }
}
