/*
 * Dies on any solid collision, whatever the item, and then applies the base handling, which
 * triggers the item and can start a squeeze check.
 */
using UnityEngine;
namespace MixyCreeps {
    public class WeakCreatureCollisionPolicy : CreatureCollisionPolicy {
        protected override void OnStartCollidingWithHandler(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts) {

            // They can die
            if (isCollision)
            {
                creatureMovement.Die(new CauseOfEndLevel(CauseType.Item, item));
            }
            base.OnStartCollidingWithHandler(hitbox, item, isCollision, itemCollider, contacts);
        }
    }
}
