/*
 * Sits on a collider's GameObject and re-raises Unity's 2D collision and trigger enter and exit
 * messages as events. Each event also passes that collider, so a parent Item can tell which of its
 * colliders was hit.
 */
using System;
using UnityEngine;

namespace MixyCreeps
{
	public class ItemCollisionDispatcher : MonoBehaviour
	{
		public event Action<Collision2D, Collider2D> CollisionEnter2D;
		public event Action<Collider2D, Collider2D> TriggerEnter2D;
		public event Action<Collision2D, Collider2D> CollisionExit2D;
		public event Action<Collider2D, Collider2D> TriggerExit2D;

		private Collider2D col;

		private void Awake() {
			// Cached once; the first Collider2D on this object is the one reported with every
			// event.
			col = GetComponent<Collider2D>();
		}

		private void OnCollisionEnter2D(Collision2D collision) {
			CollisionEnter2D?.Invoke(collision, col);
		}

		private void OnTriggerEnter2D(Collider2D collider) {
			TriggerEnter2D?.Invoke(collider, col);
		}

		private void OnCollisionExit2D(Collision2D collision) {
			CollisionExit2D?.Invoke(collision, col);
		}

		private void OnTriggerExit2D(Collider2D collider) {
			TriggerExit2D?.Invoke(collider, col);
		}
	}
}
