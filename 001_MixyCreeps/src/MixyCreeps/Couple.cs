/*
 * An unordered pair of essence ids. The constructor sorts the two ids, so ("water", "fire") and
 * ("fire", "water") both store fire then water. That makes Equals and GetHashCode ignore argument
 * order and lets a Couple serve as a dictionary key. Enumeration yields Parent1 then Parent2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps
{
    [Serializable]
    public class Couple : IEnumerable, IEnumerable<string>
    {
        [SerializeField]
        private string parent1;
        [SerializeField]
        private string parent2;

        public Couple(string parent1, string parent2)
        {
            List<string> couple = new List<string>() { parent1, parent2 };

            // Sorting with string CompareTo, which uses the current culture's ordering, puts the
            // smaller id first.
            couple.Sort((string a, string b) => { return a.CompareTo(b); });

            this.parent1 = couple[0];
            this.parent2 = couple[1];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            yield return Parent1;
            yield return Parent2;
        }

        public string Parent1 => parent1;
        public string Parent2 => parent2;
        public override string ToString()
        {
            return string.Format("{0} x {1}", Parent1, Parent2);
        }

        public override bool Equals(object obj)
        {
            Couple other = obj as Couple;

            if (other == null)
                return false;

            return other.Parent1 == Parent1 && other.Parent2 == Parent2;
        }

        /// <summary>
        /// Hashes the formatted "Parent1 x Parent2" text; couples that are Equal format identically
        /// and so hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public IEnumerator<string> GetEnumerator()
        {
            yield return Parent1;
            yield return Parent2;
        }
    }
}
