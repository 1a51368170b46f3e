/*
 * An inclusive range of whole numbers set in the inspector; Choose draws one number from it with
 * the engine's random generator, so a seeded level draws the same number.
 */
using System;
using UnityEngine;

namespace MixyCreeps
{
    [Serializable]
    public struct Range
    {
        [SerializeField] private int min;
        [SerializeField] private int max;

        public Range(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        public int Choose()
        {
            return UnityEngine.Random.Range(min, max + 1);
        }
    }
}
