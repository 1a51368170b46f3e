/*
 * Collision rules for a creature that breaks walls when it is fast enough and otherwise reacts to
 * them through OnCollision. Mines are broken and reacted to, explosions and spikes are ignored,
 * other hazards and doors kill it, and every item is triggered. The handler never calls the base,
 * so no squeeze check starts for this creature.
 */
using UnityEngine;

namespace MixyCreeps
{
    namespace MixyCreeps
    {
	    // This specific creeps has a lot of actions
        public class CuckooColisionPolicy : CreatureCollisionPolicy {
		    [SerializeField] ConditionType conditionType;
            [SerializeField] float conditionValue;

            private CuckkoClockBullet cuckooMovement;
            
	        public enum ConditionType {
		        None,
		        SpeedX,
		        SpeedY,
		        Speed
	        }

	        void Awake() {
		        cuckooMovement = GetComponentInChildren<CuckkoClockBullet>();

                // Replaces any inspector value with the bullet's fastSpeed, so the speed threshold
                // follows that component.
                conditionValue = cuckooMovement.fastSpeed;
	        }


            protected override void OnStartCollidingWithHandler(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts)
            {
                if(item is Wall && ConditionFulfilled())
                {
                    ((Wall)item).Break(Utilities.AverageContactPoint(contacts));
                }

                // The condition is evaluated again here, so the velocity is read twice on each
                // wall contact.
                if(item is Wall && !ConditionFulfilled())
                {
                    creatureMovement.OnCollision(item);
                }

                if (item is Hazard)
                {
                    if(item is Mine)
                    {
                        ((Mine)item).Break(Utilities.AverageContactPoint(contacts));
                        creatureMovement.OnCollision(item);
                    }

                    else if(!(item is Explosion || item is Spikes))
                    {
                        creatureMovement.Die(new CauseOfEndLevel(CauseType.Item, item));
                    }

                }

                else if (item is Door)
                {
                    
                    creatureMovement.Die(new CauseOfEndLevel(CauseType.Item, item));
                }
                    item.TriggerBehaviour();
            }

	        private bool ConditionFulfilled() {
		        switch(conditionType) {
			        case ConditionType.SpeedX:
				        // Thresholds compare signed components: with fastSpeed 10, a velocity x of
				        // 12 breaks the wall while -12, moving left, does not. None falls to
				        // false.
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
}
