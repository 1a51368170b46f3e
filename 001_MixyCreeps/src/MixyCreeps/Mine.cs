/*
 * Mine hazard whose triggering and breaking both lead to Explode. Explode spawns the explosion
 * prefab under the same parent at the mine's position, emits one particle, posts the explosion
 * sound and returns the mine to the theme pool.
 */
using Altator.MessageSystem;
using PathologicalGames;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
	public class Mine : Item, Breakable, Explosive, Hazard
	{
		public class Pool : Pool<Mine> 
		{
			public Pool() {
			}

			public Pool(int capacity) : base(capacity) {
			}

			protected override Mine NewObject() {
				return Instantiate(ItemDatabase.Instance.MinePrefab);
			}
		}
		
		public override void Destroy() {
			theme.Free(this);
		}

		protected override void ApplyTheme() {
			GetComponentInChildren<SpriteRenderer>().sprite = theme.Mine;
		}

		public override void TriggerBehaviour() {
			Explode();
		}

		public void Explode() {
			var explosion = Instantiate( ItemDatabase.Instance.ExplosionPrefab);
			// Placed beside the mine, not under it, so deactivating the freed mine does not hide
			// the explosion.
			explosion.transform.SetParent(transform.parent);
			explosion.transform.position = transform.position;
			explosion.Emit(1);
			EventManager.Instance.PostNotification(
				EventNames.TRIGGER_FX,
				this,
				FX_CLIP.MINE_EXPLODE);
			Destroy();
		}

		public void Break(Vector2 impactPosition) {
			Explode();
		}
	}
}
