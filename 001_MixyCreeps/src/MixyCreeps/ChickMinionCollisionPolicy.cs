/*
 * Kills the creature on any solid collision, hazard or door, and otherwise falls back to the base
 * handling. Separately from that choice, a Breakable item is broken at a point mirrored from the
 * hitbox.
 */
using UnityEngine;

namespace MixyCreeps {
    public class ChickMinionCollisionPolicy : CreatureCollisionPolicy {
        protected override void OnStartCollidingWithHandler(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts) {
            if(isCollision || item is Hazard || item is Door)
            {
                creatureMovement.Die(new CauseOfEndLevel(CauseType.Item, item));
                item.TriggerBehaviour();
            }

			// For any cases having no other particular actions
            else
            {
                base.OnStartCollidingWithHandler(hitbox, item, isCollision, itemCollider, contacts);
            }
            if (item is Breakable)
            {
                // Break happens to the colliding object, not the current object.
                Vector2 contact = new Vector2(hitbox.col2D.bounds.center.x, 2 * item.transform.position.y - hitbox.col2D.bounds.center.y);
                ((Breakable)item).Break(contact);
            }
        }
    }
}
