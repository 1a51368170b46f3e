/*
 * Checks whether a touch's layer still hits a given target, or one of its children, at the touch's
 * current position. An overload runs the same check against the touch's own target.
 */
using TouchScript.Hit;
using TouchScript.Layers;
using UnityEngine;

namespace TouchScript.Utils
{
    /// <summary>
    /// Static class with useful methods for touches.
    /// </summary>
    public static class TouchUtils
    {

        /// <summary>
        /// Tells if touch has landed on a given target.
        /// </summary>
        /// <param name="touch"><see cref="TouchPoint"/> to test-</param>
        /// <param name="target">Target to test if the touch is over</param>
        /// <returns>true if a touch is certainly on a given target; otherwise false.</returns>
        public static bool IsTouchOnTarget(TouchPoint touch, Transform target)
        {
            // Comparing as UnityEngine.Object makes a destroyed layer or target count as null too.
            if (touch == null || (Object)touch.Layer == null || (Object)target == null) return false;

            TouchHit hit;
            // Runs the hit test again at the current position, so a touch that has moved off the
            // target returns false.
            if (touch.Layer.Hit(touch.Position, out hit) == TouchLayer.LayerHitResult.Hit)
            {
                // A hit on any descendant of target also counts as on target.
                if (target == hit.Transform || hit.Transform.IsChildOf(target)) return true;
            }

            return false;
        }

        /// <summary>
        /// Tells if touch has landed on its own target.
        /// </summary>
        /// <param name="touch"><see cref="TouchPoint"/> to test-</param>
        /// <returns>true if a touch is certainly on a touch's project target; otherwise false.</returns>
        public static bool IsTouchOnTarget(TouchPoint touch)
        {
            if (touch == null) return false;
            return IsTouchOnTarget(touch, touch.Target);
        }
    }
}
