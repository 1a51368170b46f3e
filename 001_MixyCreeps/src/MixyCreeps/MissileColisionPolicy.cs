/*
 * Breaks Breakable items, dies on touching Ground and triggers every item it touches. It skips the
 * base, so other items cause no death or OnCollision, and no squeeze check runs.
 */
using UnityEngine;
namespace MixyCreeps {
    public class MissileColisionPolicy : CreatureCollisionPolicy {

        protected override void OnStartCollidingWithHandler(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts) {
            // Missile can break things
            if(item is Breakable)
            {
                Vector2 contact = new Vector2(hitbox.col2D.bounds.center.x, 2 * item.transform.position.y - hitbox.col2D.bounds.center.y);
                ((Breakable)item).Break(contact);
            }

			// It can die on ground
            else if(item is Ground)
            {
                creatureMovement.Die(new CauseOfEndLevel(CauseType.Item, item));
            }
            item.TriggerBehaviour();
        }
    }
}
