/*
 * Overrides the handler with nothing, so contacts are tracked but have no effect.
 */
using UnityEngine;
namespace MixyCreeps {
    public class IgnoreCollisionPolicy : CreatureCollisionPolicy {
        protected override void OnStartCollidingWithHandler(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts) {
        }
    }
}
