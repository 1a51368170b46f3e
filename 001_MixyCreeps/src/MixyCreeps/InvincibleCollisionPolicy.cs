/*
 * Only triggers each touched item; the creature never dies or reacts, and no squeeze check starts.
 */
using UnityEngine;

namespace MixyCreeps {
    public class InvincibleCollisionPolicy : CreatureCollisionPolicy {
        protected override void OnStartCollidingWithHandler(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts) {
            item.TriggerBehaviour();
        }
    }
}
