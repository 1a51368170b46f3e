// Stand-ins for UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D and PolygonCollider2D:
// shapes that take part in Simulation2D's contacts and in Physics2D's queries by their
// axis-aligned box in world space (the shape's corners or points through the transform).
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Bounds bounds
        {
            get
            {
                Box b = WorldBox();
                return new Bounds(new Vector3(b.Center.x, b.Center.y, transform.position.z), new Vector3(b.xMax - b.xMin, b.yMax - b.yMin, 0f));
            }
        }

        internal abstract Box WorldBox();

        /// <summary>The box enclosing local points (offset added) through this collider's transform.</summary>
        internal Box Enclose(Vector2[] local)
        {
            Box b = Box.Empty;
            foreach (Vector2 p in local) b.Add(transform.TransformPoint(offset + p));
            return b.xMin > b.xMax ? Box.At(transform.position) : b;
        }

        /// <summary>The Rigidbody2D this collider moves with: its own or the nearest parent's.</summary>
        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb.componentEnabled ? rb : null;
                }
                return null;
            }
        }

        internal override void EngineEnable() { Simulation2D.colliders.Add(this); }
        internal override void EngineDisable() { Simulation2D.colliders.Remove(this); }
        internal override void EngineDestroy() { Simulation2D.colliders.Remove(this); }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>The centre through the transform, the rotated and scaled half size around it.</summary>
        internal override Box WorldBox()
        {
            Transform t = transform;
            Vector2 c = t.TransformPoint(offset);
            Vector3 s = t.lossyScale;
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(size.x / 2 * s.x, 0f), ay = r * new Vector3(0f, size.y / 2 * s.y);
            float ex = Mathf.Abs(ax.x) + Mathf.Abs(ay.x), ey = Mathf.Abs(ax.y) + Mathf.Abs(ay.y);
            return new Box(c.x - ex, c.y - ey, c.x + ex, c.y + ey);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>The circle's centre through the transform, its radius scaled by the larger axis.</summary>
        internal override Box WorldBox()
        {
            Vector2 c = transform.TransformPoint(offset);
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return new Box(c.x - r, c.y - r, c.x + r, c.y + r);
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override Box WorldBox() { return Enclose(points); }
    }
}
