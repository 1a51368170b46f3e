/*
 * Kills the creature when it touches the camera's left collider, a hazard or a door, hands every
 * other item to the movement's OnCollision, and triggers each item. The base is skipped, so
 * squeeze detection is off for this creature.
 */
using UnityEngine;
namespace MixyCreeps {
    public class MutantVineCollisionPoicy : CreatureCollisionPolicy {
        protected override void OnStartCollidingWithHandler(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts) {

			// Special interaction with camera collider
            if(item is CameraCollision && itemCollider == CameraCollision.leftCollider)
            {
                creatureMovement.Die(new CauseOfEndLevel(CauseType.Item, item));
            }

			// Has sane interactions with rest of hazards
            else if(item is Hazard || item is Door)
            {
                creatureMovement.Die(new CauseOfEndLevel(CauseType.Item, item));
            }

            else
            {
                creatureMovement.OnCollision(item);
            }

            item.TriggerBehaviour();
        }
    }
}
