/*
 * Shared base for scrolling level objects. On wake it attaches an ItemCollisionDispatcher to every
 * child collider. While enabled, it listens to their enter and exit events and forwards them to
 * whatever CreatureHitBox was touched. Pool obtain and free toggle the GameObject, which in turn
 * subscribes and unsubscribes those handlers. Each frame the item calls its own Destroy once it is
 * 20 units left of the view; subclasses decide whether that means pooling or real destruction.
 */
using System.Collections.Generic;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
	public abstract class Item : MonoBehaviour, Poolable
	{
		protected Theme theme;
		/// <summary>
		/// A set, so a GameObject with several colliders still gets one dispatcher and one
		/// subscription.
		/// </summary>
		private HashSet<ItemCollisionDispatcher> collisionDispatchers = new HashSet<ItemCollisionDispatcher>();
		private Collider2D[] colliders;

		protected virtual void Awake() {
			SetupCollisionDispatcher();
		}

		protected void SetupCollisionDispatcher() {
			colliders = GetComponentsInChildren<Collider2D>();
			foreach (var col in colliders) {
				var dispatcher = col.gameObject.GetComponent<ItemCollisionDispatcher>();
				// Reuses a dispatcher already on that object, such as one added by an earlier
				// call.
				if (dispatcher == null) {
					dispatcher = col.gameObject.AddComponent<ItemCollisionDispatcher>();
				}

				collisionDispatchers.Add(dispatcher);
			}
		}

		protected virtual void OnEnable() {
			foreach (var dispatcher in collisionDispatchers) {
				dispatcher.TriggerEnter2D += OnItemEntersTrigger;
				dispatcher.CollisionEnter2D += OnItemStartColliding;
				dispatcher.TriggerExit2D += OnItemExitsTrigger;
				dispatcher.CollisionExit2D += OnItemFinishColliding;
			}
		}

		protected virtual void OnDisable() {
			foreach (var dispatcher in collisionDispatchers) {
				// Destroyed Unity objects compare equal to null, so they are skipped rather than
				// touched.
				if (dispatcher == null) {
				} else {
					dispatcher.TriggerEnter2D -= OnItemEntersTrigger;
					dispatcher.CollisionEnter2D -= OnItemStartColliding;
					dispatcher.TriggerExit2D -= OnItemExitsTrigger;
					dispatcher.CollisionExit2D -= OnItemFinishColliding;
				}
			}
		}

		public virtual void SetTheme(Theme theme) {
			this.theme = theme;
			// The theme is stored first because ApplyTheme reads it.
			ApplyTheme();
		}

		protected abstract void ApplyTheme();

		protected virtual void Update() {
			var currentCameraRect = Camera.main.WorldSpaceCameraRect();

			if (transform.position.x < currentCameraRect.xMin - 20) {
				Destroy();
			}
		}

		protected virtual void OnItemStartColliding(Collision2D collision, Collider2D self) {
			// Collisions pass isCollision as true along with contact points; the trigger handlers
			// pass false and no contacts.
			OnStartReact(collision.collider.GetComponent<CreatureHitBox>(), true, self, collision.contacts);
		}

		protected virtual void OnItemEntersTrigger(Collider2D collider, Collider2D self) {
			OnStartReact(collider.GetComponent<CreatureHitBox>(), false, self);
		}

		protected virtual void OnItemFinishColliding(Collision2D collision, Collider2D self) {
			OnEndReact(collision.collider.GetComponent<CreatureHitBox>(), true, self, collision.contacts);
		}

		protected virtual void OnItemExitsTrigger(Collider2D collider, Collider2D self) {
			OnEndReact(collider.GetComponent<CreatureHitBox>(), false, self);
		}

		private void OnStartReact(
			CreatureHitBox creatureHitBox, 
			bool isCollision, 
			Collider2D self, 
			ContactPoint2D[] contacts = null
		) {
			// Contacts with anything lacking a CreatureHitBox are ignored.
			if (creatureHitBox == null) {
				return;
			}

			creatureHitBox.OnStartCollidingWith(this, isCollision, self, contacts);
		}

		private void OnEndReact(
			CreatureHitBox creatureHitBox,
			bool isCollision,
			Collider2D self,
			ContactPoint2D[] contacts = null) {
			if (creatureHitBox == null) {
				return;
			}

			creatureHitBox.OnEndCollidingWith(this, isCollision, self, contacts);
		}

		public abstract void Destroy();

		public abstract void TriggerBehaviour();

		public virtual void OnObtain() {
			// Activating fires OnEnable, which wires up the dispatcher events; deactivating in
			// OnFree unwires them.
			gameObject.SetActive(true);
		}

		public virtual void OnFree() {
			gameObject.SetActive(false);
		}

		public void Erase() {
		}
	}
}
