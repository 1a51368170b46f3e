/*
 * Link from one collider to a CreatureCollisionPolicy: Init, called from
 * CreatureController.AddHitBoxComponent, stores the collider and policy, and each start or end
 * notification is passed on together with this hit box, so a policy shared by several colliders
 * can tell which one was touched.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class CreatureHitBox : MonoBehaviour
    {
        public Collider2D col2D { get; private set; }

        private CreatureCollisionPolicy creatureCollisionPolicy;

        public void Init(Collider2D col2D, CreatureCollisionPolicy creatureCollisionPolicy)
        {
            this.col2D = col2D;
            this.creatureCollisionPolicy = creatureCollisionPolicy;
        }

        public void OnStartCollidingWith(Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts)
        {
            creatureCollisionPolicy.OnStartCollidingWith(this, item, isCollision, itemCollider, contacts);
        }

        internal void OnEndCollidingWith(Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts)
        {
            creatureCollisionPolicy.OnEndCollidingWith(this, item, isCollision, itemCollider, contacts);
        }
    }
}
