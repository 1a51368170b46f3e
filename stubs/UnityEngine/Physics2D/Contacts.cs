// Stand-ins for UnityEngine.Collision2D, ContactPoint2D and RaycastHit2D: what a collision message
// and a ray cast report. For the object receiving a collision, `collider` is the other object's
// collider, a contact's `otherCollider` is the receiver's own, and its normal points from the
// other collider into the receiver.
namespace UnityEngine
{
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }
}
