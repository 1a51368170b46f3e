/*
 * Projects a 2D screen position onto a plane, either along a camera's view ray or straight along
 * world +Z. If the ray runs parallel to the plane, both methods return the plane's point nearest
 * the world origin.
 */
using UnityEngine;

namespace TouchScript.Utils
{
    /// <summary>
    /// Static class with utility methods to work with projections.
    /// </summary>
    public static class ProjectionUtils
    {
        /// <summary>
        /// Projects position onto plane from camera.
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="camera">Camera.</param>
        /// <param name="projectionPlane">Projection plane.</param>
        /// <returns>Position projected to a plane.</returns>
        public static Vector3 CameraToPlaneProjection(Vector2 position, Camera camera, Plane projectionPlane)
        {
            float distance = 0.0f;
            var cameraRay = camera.ScreenPointToRay(position);
            var success = projectionPlane.Raycast(cameraRay, out distance);
            // Plane.Raycast gives false with distance 0 for a parallel ray. A plane behind the ray
            // gives false with a negative distance, and that case still reaches the else branch,
            // landing behind the origin.
            if (!success && Mathf.Approximately(distance, 0.0f))
            {
                // Point on the plane closest to the world origin, since GetDistanceToPoint(zero)
                // is the plane's signed offset.
                return -projectionPlane.normal * projectionPlane.GetDistanceToPoint(Vector3.zero);
            }
            else
            {
                return cameraRay.origin + cameraRay.direction * distance;
            }
        }

        /// <summary>
        /// Projects position onto plane from whereever.
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="projectionPlane">Projection plane.</param>
        /// <returns>Position projected to a plane.</returns>
        public static Vector3 ScreenToPlaneProjection(Vector2 position, Plane projectionPlane)
        {
            float distance = 0.0f;
            var ray = new Ray(position, Vector3.forward);
            var success = projectionPlane.Raycast(ray, out distance);
            if (!success && Mathf.Approximately(distance, 0.0f))
            {
                return -projectionPlane.normal * projectionPlane.GetDistanceToPoint(Vector3.zero);
            }
            else
            {
                // Direction is unit +Z, so this equals origin plus direction times distance; e.g.
                // a plane at z = 5 facing -Z maps (100, 200) to (100, 200, 5).
                return ray.origin + new Vector3(0, 0, distance);
            }
        }
    }
}
