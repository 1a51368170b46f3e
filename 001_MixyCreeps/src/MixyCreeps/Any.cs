/*
 * Activates itself, shuffles the children, then activates the first N of them.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class Any : RandomnessOperator
    {
        public override void Activate()
        {
            base.Activate();

            children.Shuffle();
            // Unity's integer Range excludes its upper bound, so N runs from zero to all children;
            // with 3 children, N is 0 to 3.
            int activeQuantity = Random.Range(0, children.Length + 1);
            for (int i = 0; i < activeQuantity; i++)
            {
                children[i].Activate();
            }
        }
    }
}
