// Stand-in for UnityEngine.Physics2D: the gravity the bodies fall by, the layer and collider pairs
// that never touch, and the queries (ray cast, area overlap) against the enabled colliders'
// world boxes. Queries include triggers, and a ray starting inside a collider hits it at distance 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        /// <summary>Bit j of ignoredLayers[i]: layers i and j do not touch.</summary>
        static readonly int[] ignoredLayers = new int[32];
        static readonly HashSet<long> ignoredPairs = new HashSet<long>();

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                ignoredLayers[layer1] |= 1 << layer2;
                ignoredLayers[layer2] |= 1 << layer1;
            }
            else
            {
                ignoredLayers[layer1] &= ~(1 << layer2);
                ignoredLayers[layer2] &= ~(1 << layer1);
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (ignoredLayers[layer1] & (1 << layer2)) != 0; }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            long key = Simulation2D.PairKey(collider1, collider2);
            if (ignore) ignoredPairs.Add(key);
            else ignoredPairs.Remove(key);
        }

        internal static bool Ignored(Collider2D a, Collider2D b)
        {
            return GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || ignoredPairs.Contains(Simulation2D.PairKey(a, b));
        }

        /// <summary>The nearest collider on the mask along the ray; a zero direction tests the origin point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D c in Simulation2D.colliders)
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Box b = c.WorldBox();
                float t;
                Vector2 normal;
                if (b.Contains(origin))
                {
                    t = 0f;
                    normal = -d;
                }
                else if (!b.Cast(origin, d, distance, out t, out normal)) continue;
                if (t < best.distance) best = new RaycastHit2D { collider = c, point = origin + d * t, normal = normal, distance = t };
            }
            return best.collider != null ? best : new RaycastHit2D();
        }

        /// <summary>The colliders on the mask whose boxes overlap the box with corners pointA and pointB.</summary>
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            var area = new Box(Mathf.Min(pointA.x, pointB.x), Mathf.Min(pointA.y, pointB.y), Mathf.Max(pointA.x, pointB.x), Mathf.Max(pointA.y, pointB.y));
            var found = new List<Collider2D>();
            foreach (Collider2D c in Simulation2D.colliders)
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Box b = c.WorldBox();
                if (b.OverlapX(area) > 0f && b.OverlapY(area) > 0f) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
