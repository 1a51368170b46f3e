/*
 * Builds a tree of weighted scene options: at Awake each operator collects the operators on its
 * direct child objects, and a root, whenever enabled, hides every operator below it and then calls
 * the overridable Activate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps
{
    public abstract class RandomnessOperator : MonoBehaviour
    {
        [SerializeField]
        private bool isRoot;

        [SerializeField]
        protected float weight = 1.0f;

        [SerializeField]
        protected RandomnessOperator[] children;

        public float Weight { get { return weight; } }

        /// <summary>
        /// Replaces any children set in the inspector with the operators found on direct child
        /// objects only.
        /// </summary>
        private void Awake()
        {
            List<RandomnessOperator> childList = new List<RandomnessOperator>();
            for (var i = 0; i < this.transform.childCount; i++)
            {
                Transform childrenTransform = this.transform.GetChild(i);
                RandomnessOperator child = childrenTransform.GetComponent<RandomnessOperator>();
                if (child != null)
                {                
                    childList.Add(child);
                }
            }
            children = childList.ToArray();
        }

        /// <summary>
        /// Filled once on first use, so operators added below the root afterwards are never hidden.
        /// </summary>
        private RandomnessOperator[] all;
        
        // a root operator deactivates all other operators when it activates
        private void OnEnable()
        {
            if (isRoot)
            {
                DeactivateAll();
                // Runs after hiding, so an override can show its chosen options again.
                Activate();
            }
        }

        private void DeactivateAll()
        {
            if (all == null)
            {
                // True includes inactive objects, and the result also contains this component
                // itself.
                all = GetComponentsInChildren<RandomnessOperator>(true);
            }
            foreach (RandomnessOperator randomnessOperator in all)
            {
                // Keeps the root's own object active.
                if (randomnessOperator != this)
                {
                    randomnessOperator.gameObject.SetActive(false);
                }
            }
        }

        public virtual void Activate() {
            this.gameObject.SetActive(true);
        }

    }
}
