/*
 * Kills the creature on a solid collision with a wall and then still applies the base handling, so
 * OnCollision and the item trigger run for that wall too.
 */
using UnityEngine;
namespace MixyCreeps {
	public class FlappyHornCollisionPolicy : CreatureCollisionPolicy {
        protected override void OnStartCollidingWithHandler(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts) {
            if(isCollision && item is Wall)
            {
                creatureMovement.Die(new CauseOfEndLevel(CauseType.Item, item));
            }
            base.OnStartCollidingWithHandler(hitbox, item, isCollision, itemCollider, contacts);
        }
    }
}
