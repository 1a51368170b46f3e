/*
 * Lets the creature survive everything: Breakable items are broken at a point mirrored from the
 * hitbox, all others just have their behaviour triggered, and no squeeze check starts.
 */
using UnityEngine;
namespace MixyCreeps
{
	public class GodCollisionPolicy : CreatureCollisionPolicy {
		
		protected override void OnStartCollidingWithHandler(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts) {
		
			if (item is Breakable)
			{
				Vector2 contact = new Vector2(hitbox.col2D.bounds.center.x, 2 * item.transform.position.y - hitbox.col2D.bounds.center.y);
				((Breakable)item).Break(contact);
			}
			else
			{
                item.TriggerBehaviour();
            }
        }
	}
}
