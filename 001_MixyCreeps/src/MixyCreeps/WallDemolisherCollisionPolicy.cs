/*
 * Breaks walls when its condition holds, which with the default None is always, and then runs the
 * base handling for every item, so the item is triggered and squeeze checks stay active.
 */
using UnityEngine;
namespace MixyCreeps {
    public class WallDemolisherCollisionPolicy : CreatureCollisionPolicy {
        [SerializeField] ConditionType conditionType;
        [SerializeField] float conditionValue;

        public enum ConditionType
        {
            None,
            SpeedX,
            SpeedY,
            Speed,
            Attacking
        }

        protected override void OnStartCollidingWithHandler(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts) { 
            if(item is Wall && ConditionFulfilled()) {
                ((Wall)item).Break(Utilities.AverageContactPoint(contacts));
            }

            // Valid interactions with other type of items
            base.OnStartCollidingWithHandler(hitbox, item, isCollision, itemCollider, contacts);
        }

        /// <summary>
        /// Unlike the similar policies, None returns true here, while Attacking still falls to the
        /// default and returns false. Speed compares the velocity magnitude, so a velocity of (3,4)
        /// meets a conditionValue of 5.
        /// </summary>
        bool ConditionFulfilled()
        {
            switch (conditionType)
            {
                case ConditionType.None:
                    return true;
                case ConditionType.SpeedX:
                    return creatureMovement.TargetToFollow.GetComponent<Rigidbody2D>().velocity.x >= conditionValue;
                case ConditionType.SpeedY:
                    return creatureMovement.TargetToFollow.GetComponent<Rigidbody2D>().velocity.y >= conditionValue;
                case ConditionType.Speed:
                    return creatureMovement.TargetToFollow.GetComponent<Rigidbody2D>().velocity.magnitude >= conditionValue;
                default:
                    return false;
            }
        }
    }
}
