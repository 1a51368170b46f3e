// Stand-in for UnityEngine.Ray and UnityEngine.Plane: a half-line (origin, unit direction) and a
// plane (unit normal, signed distance from the origin) with the ray cast the TouchScript utils use.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Dot(normal, inPoint);
        }

        public float GetDistanceToPoint(Vector3 point) { return Dot(normal, point) + distance; }

        /// <summary>
        /// True with the distance along the ray when the ray hits the plane ahead of its origin; a
        /// parallel ray gives false and 0, a plane behind gives false and a negative distance.
        /// </summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Dot(ray.direction, normal);
            if (Mathf.Approximately(along, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = -GetDistanceToPoint(ray.origin) / along;
            return enter > 0f;
        }

        private static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    }
}
