/*
 * Converts world-space positions, directions and vectors into a transform's local space, which is
 * its parent's space; a transform with no parent gets the input back unchanged. The vector variant
 * climbs the parent chain recursively, undoing each parent's rotation and scale but never its
 * position.
 */
using UnityEngine;

namespace TouchScript.Utils
{
    /// <summary>
    /// Static class with transforms related methods.
    /// </summary>
    internal static class TransformUtils
    {
        /// <summary>
        /// Returns <see cref="Transform.localPosition"/> from global coordinates.
        /// </summary>
        /// <returns><see cref="Transform.localPosition"/>.</returns>
        /// <param name="transform">Transform</param>
        /// <param name="global">Global coordinates</param>
        public static Vector3 GlobalToLocalPosition(Transform transform, Vector3 global)
        {
            if (transform.parent == null) return global;
            return transform.parent.InverseTransformPoint(global);
        }

        /// <summary>
        /// Returns direction in <see cref="Transform"/> from global direction.
        /// </summary>
        /// <returns>Local direction.</returns>
        /// <param name="transform">Transform</param>
        /// <param name="global">Global direction.</param>
        public static Vector3 GlobalToLocalDirection(Transform transform, Vector3 global)
        {
            if (transform.parent == null) return global;
            return transform.parent.InverseTransformDirection(global);
        }

        /// <summary>
        /// Returns local vector in <see cref="Transform"/> from global vector.
        /// This method only cares about Rotation and Scale, not Position.
        /// </summary>
        /// <returns>Local vector.</returns>
        /// <param name="transform">Transform</param>
        /// <param name="global">Global vector.</param>
        public static Vector3 GlobalToLocalVector(Transform transform, Vector3 global)
        {
            Transform parent = transform.parent;

            if (parent == null) return global;

            var parentScale = parent.localScale;
            // The recursion runs first, so the vector is in this parent's own local space before
            // its rotation and scale are removed. Rotation is undone before scale because a local
            // vector is scaled first and then rotated.
            var local = GlobalToLocalVector(parent, global);
            local = Quaternion.Inverse(parent.localRotation) * local;
            // An axis with near-zero scale gives 0 instead of a division by zero; e.g. a root
            // parent with scale (2, 2, 2) and no rotation maps (4, 0, 0) to (2, 0, 0).
            local.x = Mathf.Approximately(parentScale.x, 0f) ? 0f : local.x/parentScale.x;
            local.y = Mathf.Approximately(parentScale.y, 0f) ? 0f : local.y/parentScale.y;
            local.z = Mathf.Approximately(parentScale.z, 0f) ? 0f : local.z/parentScale.z;

            return local;
        }
    }
}
