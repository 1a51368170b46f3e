/*
 * Tracks which items a creature is touching and turns each new contact into death, a movement
 * reaction or an item trigger, with subclasses overriding the handler per creature. The public
 * OnStart and OnEnd methods update the colliding set before calling the virtual handlers, so
 * overrides see the current set. The base handler also starts a coroutine that kills the creature
 * if it stays pinned between the camera's left edge and a wall for a set number of frames. Init
 * must supply the CreatureMovement that receives Die and OnCollision.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps
{
	public class CreatureCollisionPolicy : MonoBehaviour {
		[SerializeField] protected CreatureMovement creatureMovement;

        #region Squeeze Variables
        /// <summary>
        /// Number of frames the squeeze must persist before death. checkSqueezeEvery sets how often
        /// IsSqueezed is re-tested within them; for example, 2 tests on frames 0, 2, 4 and 6 of 8.
        /// </summary>
        [SerializeField] int totalFramesColision = 8;
        [SerializeField] int checkSqueezeEvery = 1;

        /// <summary>
        /// Holds the running squeeze coroutine. While it is non-null a check is in progress, and a
        /// second one cannot start.
        /// </summary>
        private IEnumerator squeezeCheck = null;
        #endregion

        protected HashSet<CollisionData> colliding = new HashSet<CollisionData>();

        /// <summary>
        /// Equality and hash use only the item, so the set holds one entry per item. Adding an item
        /// already present keeps the first contacts, and removal works with any contacts value.
        /// </summary>
        protected struct CollisionData
        {
            public Item item;
            public ContactPoint2D[] contacts;

            public override bool Equals(object obj)
            {
                return obj is CollisionData && ((CollisionData)obj).item == item;
            }

            public override int GetHashCode()
            {
                return item.GetHashCode();
            }
        }

        public void Init(CreatureMovement creatureMovement)
		{
            this.creatureMovement = creatureMovement;
        }

        /// <summary>
        /// When the creature collides with another item, this method takes care of handling the collision, not the OnCollision method of the movement policy,
        /// because each creature can interact with other creatures differently.
        /// </summary>
        public void OnStartCollidingWith(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts)
        {
            colliding.Add(new CollisionData { item = item, contacts = contacts });
            OnStartCollidingWithHandler(hitbox, item, isCollision, itemCollider, contacts);
        }

        protected virtual void OnStartCollidingWithHandler(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts)
        {
            // Start a coroutine to check if the player dies by squeeze
            if (IsSqueezed() && squeezeCheck == null)
            {
                squeezeCheck = RunSqueezeCheck();
                StartCoroutine(squeezeCheck);
            }

            if (item is Hazard)
            {
                // Dealing with specific interactions with hazards.
                if(squeezeCheck != null)
                {
                    // Stops the pending squeeze check so it cannot also kill the creature after
                    // this hazard death.
                    StopCoroutine(squeezeCheck);
                }
                creatureMovement.Die(new CauseOfEndLevel(CauseType.Item, item));
            }

            #region Colision logic depending the creature
            else
            {
                creatureMovement.OnCollision(item);
            }
            #endregion

            item.TriggerBehaviour();
        }


        public void OnEndCollidingWith(CreatureHitBox creatureHitBox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts)
		{
            colliding.Remove(new CollisionData { item = item, contacts = contacts });
            OnEndCollidingWithHandler(creatureHitBox, item, isCollision, itemCollider, contacts);
        }

        protected virtual void OnEndCollidingWithHandler(CreatureHitBox hitbox, Item item, bool isCollision, Collider2D itemCollider, ContactPoint2D[] contacts)
        {
        }

        IEnumerator RunSqueezeCheck()
        {
            int framesColision = 0;
            // Exits early as soon as a test finds no squeeze. Only a loop that ran all
            // totalFramesColision frames, 8 by default, reaches the death below.
            while (framesColision < totalFramesColision)
            {
                if (framesColision % checkSqueezeEvery == 0)
                {
                    if (!IsSqueezed())
                        break;
                }
                framesColision++;
                yield return null;
            }

            if (framesColision >= totalFramesColision)
            {
                creatureMovement.Die(new CauseOfEndLevel(CauseType.Squeezed, null));
            }
            squeezeCheck = null;
        }

        protected bool IsSqueezed()
        {
            bool colisionCamera = false;
            bool colisionPlatform = false;

            List<CollisionData> copyOfColliding = new List<CollisionData>(colliding); // in case some collider is destroyed during this iteration
            // Be careful with this in case some collider is destroyed between frames
            foreach(CollisionData collision in copyOfColliding)
            {
                if (!collision.item.gameObject.activeSelf)
                {
                    colliding.Remove(collision);
                    continue;
                }
                else if(collision.item is CameraCollision)
                {
                    colisionCamera = collision.contacts[0].otherCollider == CameraCollision.leftCollider;
                }
                else if (collision.item is Wall)
                {
                    foreach(ContactPoint2D contact in collision.contacts)
                    {
                        // Contact normals are unit vectors, so this accepts only normals within
                        // about 45 degrees of right: (1,0) passes and (0.5,0.87) does not.
                        if (Vector2.Dot(contact.normal, Vector2.right) > .7f)
                        {
                            colisionPlatform = true;
                            break;
                        }
                    }
                } 
            }
            return colisionCamera && colisionPlatform;
        }
    }
}
